using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;

public partial class Roles_UsersAndRoles : System.Web.UI.Page
{    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            BindUsersToUserList();
            BindRolesToList();
            // Roles are bound before this runs, because it walks the checkbox items that
            // BindRolesToList creates.
            CheckRolesForSelectedUser();
            // RoleList is bound just before this, so its SelectedValue is ready when the role's
            // members are loaded.
            DisplayUsersBelongingToRole();
        }
    }

    private void BindRolesToList()
    {
        // Get the list of roles for the application
        string[] roleNames = Roles.GetAllRoles();

        // Bind the roles to the list of CheckBoxes
        UsersRoleList.DataSource = roleNames;
        UsersRoleList.DataBind();

        // Bind the roles to RoleList, as well
        RoleList.DataSource = roleNames;
        RoleList.DataBind();
    }

    private void BindUsersToUserList()
    {
        // Get the list of users in the system
        MembershipUserCollection users = Membership.GetAllUsers();

        // Bind the set of users to UserList
        UserList.DataSource = users;
        UserList.DataBind();
    }

    protected void UserList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Update which CheckBoxes are checked depending on what roles the selected user belongs to
        CheckRolesForSelectedUser();
    }

    private void CheckRolesForSelectedUser()
    {
        // Get the list of roles to which the selected user belongs
        string username = UserList.SelectedValue;
        // This runs with whatever user is selected in UserList, so the page depends on that list
        // supplying a selection on first load.
        string[] selectedUserRoles = Roles.GetRolesForUser(username);

        // Iterate through the UsersRoleList Repeater's Items
        foreach (RepeaterItem ri in UsersRoleList.Items)
        {
            // Programmatically reference the RoleCheckBox
            CheckBox RoleCheckBox = ri.FindControl("RoleCheckBox") as CheckBox;

            // The checked state is set or cleared for every role, so ticks from the previously
            // selected user never carry over.
            if (selectedUserRoles.Contains(RoleCheckBox.Text))
                RoleCheckBox.Checked = true;
            else
                RoleCheckBox.Checked = false;
        }
    }

    protected void RoleCheckBox_CheckChanged(object sender, EventArgs e)
    {
        // Get a reference to the CheckBox that committed the event
        CheckBox RoleCheckBox = sender as CheckBox;

        // Determine what user and role are affected
        string username = UserList.SelectedValue;
        string roleName = RoleCheckBox.Text;

        // Add or remove the user from the role, dependent on if the RoleCheckBox
        // is checked or not
        if (RoleCheckBox.Checked)
        {
            // This uses the user selected in UserList, not a value stored with the checkbox, so
            // that list must not change between render and postback.
            Roles.AddUserToRole(username, roleName);
            // Both names are HTML-encoded before they go into markup that the label renders
            // unescaped.
            this.ErrorMessage.Text = String.Format("<div class='response-msg success ui-corner-all'><span>Sucess message</span>" +
                                                   "User {0} was added to role {1}.</div>",
                                                   HttpUtility.HtmlEncode(username), HttpUtility.HtmlEncode(roleName));
            this.ErrorMessage.Visible = true;
        }
        else
        {
            Roles.RemoveUserFromRole(username, roleName);
            this.ErrorMessage.Text = String.Format("<div class='response-msg success ui-corner-all'><span>Sucess message</span>" +
                                                   "User {0} was removed from role {1}.</div>",
                                                   HttpUtility.HtmlEncode(username), HttpUtility.HtmlEncode(roleName));
            this.ErrorMessage.Visible = true;
        }

        // The member grid is refreshed because the change may affect the role shown in it.
        DisplayUsersBelongingToRole();
    }

    protected void RoleList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Simply display the users in the selected role
        DisplayUsersBelongingToRole();
    }

    private void DisplayUsersBelongingToRole()
    {
        string roleName = RoleList.SelectedValue;
        string[] users = Roles.GetUsersInRole(roleName);

        RolesUserList.DataSource = users;
        RolesUserList.DataBind();

        // If there are any users, we're going to make the RolesUserList's header and footer
        // table sections visible
        if (RolesUserList.Rows.Count > 0)
        {
            RolesUserList.UseAccessibleHeader = true;
            RolesUserList.HeaderRow.TableSection = TableRowSection.TableHeader;
            RolesUserList.FooterRow.TableSection = TableRowSection.TableFooter;
        }
    }

    protected void RolesUserList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Get the role name and username
        string roleName = RoleList.SelectedValue;
        // The name comes from the row's label, since the grid is bound to plain strings and has no
        // data key.
        Label UsernameBeingDeleted = RolesUserList.Rows[e.RowIndex].FindControl("UserNameLabel") as Label;

        Roles.RemoveUserFromRole(UsernameBeingDeleted.Text, roleName);
        // The grid is rebound before the message is shown; the label read above still holds the name.
        DisplayUsersBelongingToRole();
        NoticeMessage.Text =
            String.Format("<div class='response-msg success ui-corner-all'><span>Sucess message</span>" +
                          "User {0} was removed from role {1}.</div>",
                          HttpUtility.HtmlEncode(UsernameBeingDeleted.Text), HttpUtility.HtmlEncode(roleName));
        NoticeMessage.Visible = true;
        // The checkboxes are refreshed in case the user removed here is the one selected in
        // UserList.
        CheckRolesForSelectedUser();
    }
}
