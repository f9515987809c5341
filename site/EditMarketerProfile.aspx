<%@ Page Language="C#" Inherits="EditMarketerProfile" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Edit profile</title></head>
<body>
<form id="form1" runat="server">
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="menu"><a href="Marcon.aspx">Home</a></div>
    First name: <asp:TextBox ID="txtFName" runat="server" /><br />
    Last name: <asp:TextBox ID="txtLName" runat="server" /><br />
    Address: <asp:TextBox ID="txtAddress1" runat="server" /><br />
    Address 2: <asp:TextBox ID="txtAddress2" runat="server" /><br />
    City: <asp:TextBox ID="txtCity" runat="server" /><br />
    State: <asp:TextBox ID="txtState" runat="server" /><br />
    Zip: <asp:TextBox ID="txtZip" runat="server" /><br />
    Email: <asp:TextBox ID="txtEmail" runat="server" /><br />
    Telephone: <asp:TextBox ID="txtPhone" runat="server" /><br />
    Mobile: <asp:TextBox ID="txtMobile" runat="server" /><br />
    Fax: <asp:TextBox ID="txtFax" runat="server" /><br />
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
</form>
</body>
</html>
