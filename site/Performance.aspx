<%@ Page Language="C#" Inherits="Performance" %>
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
    <div class="menu"><a href="Marcon.aspx">Home</a> | <a href="Performancereports.aspx">Performance</a></div>
    <asp:Chart ID="Chart1" runat="server" Width="400px" Height="300px">
        <Series><asp:Series Name="Series1" ChartType="Pie" XValueMember="Label" YValueMembers="DispCount" /></Series>
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <asp:GridView ID="gvDispositionSummary" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="gvDispositionSummary_RowDataBound" OnPreRender="gvDispositionSummary_PreRender">
        <Columns>
            <asp:BoundField DataField="DispID" />
            <asp:BoundField DataField="ReasonID" />
            <asp:BoundField DataField="Label" HeaderText="Disposition" />
            <asp:BoundField DataField="CountDisp" HeaderText="Count" />
            <asp:BoundField DataField="DispPercent" HeaderText="%" />
            <asp:BoundField DataField="Reason" HeaderText="Reason" />
            <asp:BoundField DataField="CountReasons" HeaderText="Count" />
            <asp:BoundField DataField="ReasonPercent" HeaderText="%" />
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
