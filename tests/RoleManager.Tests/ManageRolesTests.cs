/*
 * Creates, refuses and deletes roles through the Manage Roles page of the shared site fixture.
 * Each result is checked both on the page the postback returns and, where it matters, on a fresh
 * GET. Every role name carries Site.Run, so names differ from one run to the next.
 */
using Xunit;

[Collection("site")]
public class ManageRolesTests(Site site)
{
    [Fact]
    public void CreatedRolesAreListed()
    {
        string editors = "R" + Site.Run + "Editors", authors = "R" + Site.Run + "Authors";
        string page = site.CreateRole(editors);
        Assert.Contains("The role was successfully created!", page);
        Assert.Contains(editors, Site.Listed(page));
        site.CreateRole(authors);
        // Superset, not Equal, because other tests in the collection add their own roles to the
        // same site.
        Assert.Superset(new HashSet<string> { editors, authors }, Site.Listed(site.Get("ManageRoles.aspx")).ToHashSet());
    }

    [Fact]
    public void BadNamesAreRefusedAndCreateNothing()
    {
        string existing = "R" + Site.Run + "Existing", bad = "R" + Site.Run + "Bad";
        site.CreateRole(existing);
        foreach (var (name, message) in new[] {
            (" " + bad, "The role name cannot contain leading or trailing spaces."),
            ("", "The role name cannot empty."),
            (bad + "-1", "The role name cannot contain non-alphanumeric characters."),
            (existing, "There already exists a role with this name.") })
        {
            Assert.Contains(message, site.CreateRole(name));
        }
        string[] listed = Site.Listed(site.Get("ManageRoles.aspx"));
        // A refused name must not reach the grid, so no listed role may begin with the bad prefix.
        Assert.DoesNotContain(listed, role => role.StartsWith(bad));
        // Single shows that creating the existing name a second time added no duplicate.
        Assert.Single(listed, existing);
    }

    [Fact]
    public void DeletingARoleAsksFirstThenUnlistsIt()
    {
        string name = "R" + Site.Run + "Doomed";
        string page = site.CreateRole(name);
        // Click posts the link's postback at once, acting as a user who accepts this prompt.
        Assert.Contains("return confirm(&#39;Are you sure you want to delete this role ?&#39;)", Site.Row(page, name));
        page = site.Click("ManageRoles.aspx", page, name);
        Assert.Contains("The role was successfully deleted!", page);
        Assert.DoesNotContain(name, Site.Listed(page));
        Assert.DoesNotContain(name, Site.Listed(site.Get("ManageRoles.aspx")));
    }

    [Fact]
    public void DeletingARoleWithMembersDropsTheirMemberships()
    {
        string name = "R" + Site.Run + "Staffed";
        site.CreateRole(name);
        site.Tick(site.Get("UsersAndRoles.aspx"), name);
        string page = site.Click("ManageRoles.aspx", site.Get("ManageRoles.aspx"), name);
        Assert.Contains("The role was successfully deleted!", page);
        Assert.DoesNotContain(name, Site.Listed(page));
        // Recreating the same name and choosing it shows whether memberships outlived the deleted
        // role: it should have no members and no tick for the user the page opens on.
        site.CreateRole(name);
        string users = site.Choose(site.Get("UsersAndRoles.aspx"), "RoleList", name);
        Assert.Empty(Site.Listed(users));
        Assert.False(Site.Ticked(users, name));
    }
}
