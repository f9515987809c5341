<%@ Page Language="C#" Inherits="test" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>test</title></head>
<body>
<form id="form1" runat="server">
    <asp:Button ID="Button1" runat="server" Text="Button" OnClick="Button1_Click" />
</form>
</body>
</html>
