<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ManageRoles.aspx.cs" Inherits="Roles_ManageRoles" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manage Roles</title></head>
<body>
<form id="form1" runat="server">
<h1>Manage Roles</h1>
<asp:Label ID="ErrorMessage" runat="server" Visible="false" EnableViewState="false" />
<asp:Label ID="NoticeMessage" runat="server" Visible="false" EnableViewState="false" />
<p>Role name: <asp:TextBox ID="RoleName" runat="server" />
<asp:Button ID="CreateRoleButton" runat="server" Text="Create Role" OnClick="CreateRole_Click" /></p>
<asp:GridView ID="RoleList" runat="server" AutoGenerateColumns="false"
    OnRowDeleting="RoleList_RowDeleting" OnRowDataBound="RoleList_RowDataBound">
<Columns>
<asp:TemplateField HeaderText="Role">
<ItemTemplate><asp:Label ID="RoleNameLabel" runat="server" Text='<%# Container.DataItem %>' /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate><asp:LinkButton ID="DeleteButton" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</form>
</body>
</html>
