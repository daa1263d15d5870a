-- The store of Mono's SqliteRoleProvider and SqliteMembershipProvider; start.sh makes roles.db from it.
CREATE TABLE Roles (
  Rolename VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  PRIMARY KEY (Rolename, ApplicationName));

CREATE TABLE UsersInRoles (
  Username VARCHAR(255) NOT NULL,
  Rolename VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  PRIMARY KEY (Username, Rolename, ApplicationName));

CREATE TABLE Users (
  pId CHAR(36) NOT NULL PRIMARY KEY,
  Username VARCHAR(255) NOT NULL,
  ApplicationName VARCHAR(255) NOT NULL,
  Email VARCHAR(255),
  Comment VARCHAR(255),
  Password VARCHAR(255) NOT NULL,
  PasswordQuestion VARCHAR(255),
  PasswordAnswer VARCHAR(255),
  IsApproved BOOLEAN NOT NULL,
  LastActivityDate DATETIME NOT NULL,
  LastLoginDate DATETIME,
  LastPasswordChangedDate DATETIME NOT NULL,
  CreationDate DATETIME NOT NULL,
  IsLockedOut BOOLEAN NOT NULL,
  LastLockedOutDate DATETIME,
  FailedPasswordAttemptCount INTEGER NOT NULL DEFAULT 0,
  FailedPasswordAttemptWindowStart DATETIME,
  FailedPasswordAnswerAttemptCount INTEGER NOT NULL DEFAULT 0,
  FailedPasswordAnswerAttemptWindowStart DATETIME,
  UNIQUE (Username, ApplicationName));

-- Nothing in the site creates users, so a few are seeded.
INSERT INTO Users (pId, Username, ApplicationName, Email, Password, IsApproved, IsLockedOut,
                   CreationDate, LastActivityDate, LastPasswordChangedDate) VALUES
  ('6f1c2a3e-0001-4000-8000-000000000001', 'alice', '/', 'alice@example.com', '', 1, 0, '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00'),
  ('6f1c2a3e-0002-4000-8000-000000000002', 'bob', '/', 'bob@example.com', '', 1, 0, '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00'),
  ('6f1c2a3e-0003-4000-8000-000000000003', 'carol', '/', 'carol@example.com', '', 1, 0, '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00');

-- The role provider deletes only the role's row; its memberships go with it.
CREATE TRIGGER RoleMembershipsGo AFTER DELETE ON Roles BEGIN
  DELETE FROM UsersInRoles WHERE Rolename = old.Rolename AND ApplicationName = old.ApplicationName;
END;
