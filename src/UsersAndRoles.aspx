<%@ Page Language="C#" AutoEventWireup="true" CodeFile="UsersAndRoles.aspx.cs" Inherits="Roles_UsersAndRoles" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Users and Roles</title></head>
<body>
<form id="form1" runat="server">
<h1>Users and Roles</h1>
<asp:Label ID="ErrorMessage" runat="server" Visible="false" EnableViewState="false" />
<asp:Label ID="NoticeMessage" runat="server" Visible="false" EnableViewState="false" />
<h2>By user</h2>
<p>User: <asp:DropDownList ID="UserList" runat="server" AutoPostBack="true" DataTextField="UserName"
    DataValueField="UserName" OnSelectedIndexChanged="UserList_SelectedIndexChanged" /></p>
<asp:Repeater ID="UsersRoleList" runat="server">
<ItemTemplate>
<asp:CheckBox ID="RoleCheckBox" runat="server" AutoPostBack="true" Text='<%# Container.DataItem %>'
    OnCheckedChanged="RoleCheckBox_CheckChanged" /><br />
</ItemTemplate>
</asp:Repeater>
<h2>By role</h2>
<p>Role: <asp:DropDownList ID="RoleList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RoleList_SelectedIndexChanged" /></p>
<asp:GridView ID="RolesUserList" runat="server" AutoGenerateColumns="false" OnRowDeleting="RolesUserList_RowDeleting">
<Columns>
<asp:TemplateField HeaderText="User">
<ItemTemplate><asp:Label ID="UserNameLabel" runat="server" Text='<%# Container.DataItem %>' /></ItemTemplate>
</asp:TemplateField>
<asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
