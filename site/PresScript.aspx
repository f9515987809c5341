<%@ Page Language="C#" Inherits="PresScript" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Presentation</title></head>
<body>
<form id="form1" runat="server">
    <%= GetPresentationScript(int.Parse(Request.QueryString["PId"])) %>
</form>
</body>
</html>
