using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Text.RegularExpressions;
using System.Web.Configuration;

public partial class Roles_ManageRoles : System.Web.UI.Page
{    
    protected void Page_Load(object sender, EventArgs e)
    {
        // The grid is bound only on the first request; later postbacks keep it from view state
        // until a create or delete rebinds it explicitly.
        if (!Page.IsPostBack)
            DisplayRolesInGrid();
    }

    /// <summary>
    /// Attempts to create a new role with the name specified in the RoleName TextBox
    /// </summary>
    protected void CreateRole_Click(object sender, EventArgs e)
    {
        // Trim the RoleName.Text value to remove any leading or trailing white space
        string roleName = RoleName.Text.Trim();

        // Verify that the specified role name doesn't have any leading or trailing
        // white space.  This is necessary because SQL Server doesn't perform a strict
        // equality comparison when violating primary key
        if (RoleName.Text.Length != roleName.Length)
        {
            // The check compares the raw and trimmed lengths, so "Admin " (6 vs 5) is rejected
            // rather than silently stored as "Admin".
            ErrorMessage.Text = "<div class='response-msg error ui-corner-all'><span>Error message</span>" +
                                "The role name cannot contain leading or trailing spaces.</div>";
            ErrorMessage.Visible = true;
            return;
        }

        // Make sure the role name isn't empty
        if (RoleName.Text.Length == 0)
        {
            // The raw text is checked here, but a value that is only spaces already failed the
            // trim check above, so only a truly empty box reaches this branch.
            ErrorMessage.Text = "<div class='response-msg error ui-corner-all'><span>Error message</span>" +
                                "The role name cannot empty.</div>";
            ErrorMessage.Visible = true;
            return;
        }

        // Make sure the role name contains only valid characters - only user name can use special characters
        if (!Regex.IsMatch(roleName, @"^([A-Za-z0-9]+)$"))
        {
            // The pattern requires one or more ASCII letters or digits with nothing else, so names
            // with spaces, commas or accented letters are refused.
            ErrorMessage.Text = "<div class='response-msg error ui-corner-all'><span>Error message</span>" +
                                "The role name cannot contain non-alphanumeric characters.</div>";
            ErrorMessage.Visible = true;
            return;
        }

        // Make sure that the role with the name name doesn't already exists
        if (Roles.RoleExists(roleName))
        {
            // Checking first gives a friendly message, because Roles.CreateRole throws when the
            // role already exists.
            ErrorMessage.Text = "<div class='response-msg error ui-corner-all'><span>Error message</span>" +
                                "There already exists a role with this name.</div>";
            ErrorMessage.Visible = true;
            return;
        }

        // If we reach here, the role name is valid
        Roles.CreateRole(roleName);
        ErrorMessage.Text = "<div class='response-msg success ui-corner-all'><span>Sucess message</span>" +
                            "The role was successfully created!</div>";
        ErrorMessage.Visible = true;
        // Rebind the roles to the DataGrid
        DisplayRolesInGrid();
    }

    private void DisplayRolesInGrid()
    {
        // Bind the roles to the RoleList GridView
        RoleList.DataSource = Roles.GetAllRoles();
        RoleList.DataBind();

        // If there are any roles, we're going to make the RoleList's header and footer
        // table sections visible
        if (RoleList.Rows.Count > 0)
        {
            // HeaderRow and FooterRow are touched only after rows exist, since with no rows they
            // can be null.
            RoleList.UseAccessibleHeader = true;
            RoleList.HeaderRow.TableSection = TableRowSection.TableHeader;
            RoleList.FooterRow.TableSection = TableRowSection.TableFooter;
        }
    }

    /// <summary>
    /// Deleting a role also deletes its user memberships: throwOnPopulatedRole is false, so the
    /// provider deletes a role that still has members instead of throwing.
    /// </summary>
    protected void RoleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Determine the name of the role being deleted
        Label RoleNameLabel = RoleList.Rows[e.RowIndex].FindControl("RoleNameLabel") as Label;

        // Delete the role
        Roles.DeleteRole(RoleNameLabel.Text, false);
        NoticeMessage.Text = "<div class='response-msg success ui-corner-all'><span>Sucess message</span>" +
                             "The role was successfully deleted!</div>";
        NoticeMessage.Visible = true;
        // Rebind the roles to the RoleList GridView
        DisplayRolesInGrid();
    }

    protected void RoleList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Attach a client-side confirmation prompt to the Delete button
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The cast assumes every data row has a DeleteButton LinkButton; returning false from
            // confirm cancels the postback.
            LinkButton deleteButton = (LinkButton)e.Row.FindControl("DeleteButton");
            deleteButton.Attributes.Add("onClick",
               "javascript:return confirm('Are you sure you want to delete this role ?')");
        }
    }
}
