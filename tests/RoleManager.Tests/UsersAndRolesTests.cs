/*
 * Checks the Users and Roles page: which user and role it opens on, how choosing a user sets the
 * role boxes, and how ticking a box or removing someone in the members grid changes membership.
 * Each test makes roles named with Site.Run, so its checks look only at its own roles.
 */
using Xunit;

[Collection("site")]
public class UsersAndRolesTests(Site site)
{
    const string Page = "UsersAndRoles.aspx";

    [Fact]
    public void OpensWithFirstUsersRolesAndFirstRolesMembers()
    {
        // The "0" prefix sorts this role before every other, which makes it the role the page
        // opens on.
        string first = "0" + Site.Run;
        site.CreateRole(first);
        // Ticking on a fresh page adds the role to the user that page opens on, and the asserts
        // below expect that user to be alice.
        site.Tick(site.Get(Page), first);
        string page = site.Get(Page);
        Assert.Contains("<option selected=\"selected\" value=\"alice\">", page);
        Assert.True(Site.Ticked(page, first));
        Assert.Contains($"<option selected=\"selected\" value=\"{first}\">", page);
        Assert.Equal(["alice"], Site.Listed(page));
    }

    [Fact]
    public void ChoosingAUserTicksExactlyTheirRoles()
    {
        string bobs = "R" + Site.Run + "Bobs", others = "R" + Site.Run + "Others";
        site.CreateRole(bobs);
        site.CreateRole(others);
        site.Tick(site.Choose(site.Get(Page), "UserList", "bob"), bobs);
        // Switching to alice and then back to bob makes the page rebuild bob's boxes from stored
        // membership.
        string page = site.Choose(site.Get(Page), "UserList", "alice");
        Assert.False(Site.Ticked(page, bobs));
        page = site.Choose(page, "UserList", "bob");
        Assert.True(Site.Ticked(page, bobs));
        Assert.False(Site.Ticked(page, others));
    }

    [Fact]
    public void TickingAddsAndUntickingRemovesTheMember()
    {
        string role = "R" + Site.Run + "Ticked";
        site.CreateRole(role);
        string page = site.Tick(site.Choose(site.Get(Page), "UserList", "carol"), role);
        Assert.Contains($"User carol was added to role {role}.", page);
        Assert.Equal(["carol"], Site.Listed(site.Choose(page, "RoleList", role)));
        // Tick sends the box as unset when it is already ticked, so this second click on the same
        // page removes carol.
        page = site.Tick(page, role);
        Assert.Contains($"User carol was removed from role {role}.", page);
        Assert.Empty(Site.Listed(site.Choose(page, "RoleList", role)));
    }

    [Fact]
    public void RemovingAMemberInTheGridClearsTheirBox()
    {
        string role = "R" + Site.Run + "Removed";
        site.CreateRole(role);
        string page = site.Tick(site.Choose(site.Get(Page), "UserList", "bob"), role);
        page = site.Click(Page, site.Choose(page, "RoleList", role), "bob");
        Assert.Contains($"User bob was removed from role {role}.", page);
        Assert.Empty(Site.Listed(page));
        Assert.False(Site.Ticked(page, role));
    }
}
