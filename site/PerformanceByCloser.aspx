<%@ Page Language="C#" Inherits="PerformanceByCloser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Performance</title></head>
<body>
<form id="form1" runat="server">
    <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    <div class="news"><%= TeamNews %></div>
    <div class="menu"><a href="Marcon.aspx">Home</a> | <a href="Performancereports.aspx">Performance</a></div>
    <asp:Chart ID="Chart1" runat="server" Width="400px" Height="300px">
        <Series><asp:Series Name="Series1" ChartType="Pie" XValueMember="Label" YValueMembers="DispCount" /></Series>
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <asp:GridView ID="gvDispositionSummaryCloser" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="gvDispositionSummaryCloser_RowDataBound" OnDataBound="gvDispositionSummaryCloser_DataBound" OnPreRender="gvDispositionSummaryCloser_PreRender">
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
