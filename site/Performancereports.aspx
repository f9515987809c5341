<%@ Page Language="C#" Inherits="Performancereports" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Performance</title></head>
<body>
<form id="form1" runat="server">
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="news"><%= TeamNews %></div>
    <div class="menu"><a href="Marcon.aspx">Home</a></div>
    <a href="Performance.aspx">My performance</a>
    <div id="Closer" runat="server"><a href="PerformanceByCloser.aspx">My performance as closer</a></div>
</form>
</body>
</html>
