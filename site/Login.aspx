<%@ Page Language="C#" Inherits="login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Login</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Label ID="lblUserName" runat="server" Text="User Name" AssociatedControlID="txtUserName" />
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtUserName" ErrorMessage="User name is required." />
    <br />
    <asp:Label ID="lblPassword" runat="server" Text="Password" AssociatedControlID="txtPassword" />
    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required." />
    <br />
    <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
    <asp:LinkButton ID="btnForgotUsername" runat="server" Text="Forgot user name" CausesValidation="false" />
    <asp:LinkButton ID="btnForgotPassword" runat="server" Text="Forgot password" CausesValidation="false" />
</form>
</body>
</html>
