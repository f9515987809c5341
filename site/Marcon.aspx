<%@ Page Language="C#" Inherits="Marcon" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Console</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <tsc:Timeout ID="Timeout1" runat="server" />
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="menu"><a href="Marcon.aspx">Home</a> | <a href="OpportunityFS.aspx">All opportunities</a> | <a href="callbacks.aspx">All callbacks</a> | <a href="CurrentOnlineUserList.aspx">Who is online</a></div>
    <asp:Panel ID="panelNews" runat="server" CssClass="news"><%= CCNews %></asp:Panel>
    <h3>Opportunities: <asp:Label ID="lblTOps" runat="server" /></h3>
    <ig:WebDataGrid ID="igDGOpportunity" runat="server" AutoGenerateColumns="False" DataKeyFields="ID" OnInitializeRow="igDGOpportunity_InitializeRow" OnItemCommand="igDGOpportunity_ItemCommand" OnDataBound="igDGOpportunity_DataBound">
        <Columns>
            <ig:TemplateDataField Key="ID" Header-Text=""><ItemTemplate><asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" CommandArgument='<%# Eval("ID") %>' Text="Details" /></ItemTemplate></ig:TemplateDataField>
            <ig:BoundDataField Key="Name" DataFieldName="Name" Header-Text="Name" />
            <ig:BoundDataField Key="Phone" DataFieldName="Phone" Header-Text="Area" />
            <ig:BoundDataField Key="Title" DataFieldName="Title" Header-Text="Presentation" />
            <ig:BoundDataField Key="LeadZone" DataFieldName="LeadZone" Header-Text="Zone" />
            <ig:BoundDataField Key="LeadTime" DataFieldName="LeadTime" Header-Text="Lead time" />
            <ig:BoundDataField Key="LastContact" DataFieldName="LastContact" Header-Text="Last contact" />
            <ig:BoundDataField Key="Status" DataFieldName="Status" Header-Text="Status" />
            <ig:BoundDataField Key="Reason" DataFieldName="Reason" Header-Text="Reason" />
            <ig:BoundDataField Key="CreatedOn" DataFieldName="CreatedOn" Header-Text="Created" />
            <ig:BoundDataField Key="Marketer" DataFieldName="Marketer" Header-Text="Marketer" Hidden="true" />
            <ig:BoundDataField Key="ConsiderContact" DataFieldName="ConsiderContact" />
            <ig:BoundDataField Key="LeadType" DataFieldName="LeadType" />
            <ig:BoundDataField Key="DispositionID" DataFieldName="DispositionID" />
            <ig:BoundDataField Key="ReasonID" DataFieldName="ReasonID" Hidden="true" />
        </Columns>
        <Behaviors>
            <ig:Sorting OnColumnSorted="Sorting_ColumnSorted" />
            <ig:Filtering OnDataFiltered="Filtering_ColumnFiltred" />
            <ig:Selection OnCellSelectionChanged="igDGOpportunity_CellSelectionChanged" OnRowSelectionChanged="igDGOpportunity_DeSelectedRows" OnColumnSelectionChanged="igDGOpportunity_DeSelectedColumns" />
            <ig:Activation OnActiveCellChanged="igDGOpportunity_ActiveCellChanged" />
        </Behaviors>
    </ig:WebDataGrid>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <h3>Callbacks: <asp:Label ID="lblTCallBacks" runat="server" /></h3>
            <ig:WebMonthCalendar ID="igMonthCalendarCallBacks" runat="server" OnSelectedDateChanged="igMonthCalendarCallBacks_SelectedDateChanged" />
            <ig:WebDataGrid ID="igDGCallBacks" runat="server" AutoGenerateColumns="False" DataKeyFields="ID" OnInitializeRow="igDGCallBacks_InitializeRow" OnItemCommand="igDGCallBacks_ItemCommand">
                <Columns>
                    <ig:TemplateDataField Key="ID" Header-Text=""><ItemTemplate><asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" CommandArgument='<%# Eval("ID") %>' Text="Details" /></ItemTemplate></ig:TemplateDataField>
                    <ig:BoundDataField Key="Name" DataFieldName="Name" Header-Text="Name" />
                    <ig:BoundDataField Key="Phone" DataFieldName="Phone" Header-Text="Area" />
                    <ig:BoundDataField Key="Title" DataFieldName="Title" Header-Text="Presentation" />
                    <ig:BoundDataField Key="LeadZone" DataFieldName="LeadZone" Header-Text="Zone" />
                    <ig:BoundDataField Key="LeadTime" DataFieldName="LeadTime" Header-Text="Lead time" />
                    <ig:BoundDataField Key="MTime" DataFieldName="MTime" Header-Text="My time" />
                    <ig:BoundDataField Key="Marketer" DataFieldName="Marketer" Header-Text="Marketer" Hidden="true" />
                    <ig:BoundDataField Key="LeadType" DataFieldName="LeadType" />
                    <ig:BoundDataField Key="DispositionID" DataFieldName="DispositionID" />
                    <ig:BoundDataField Key="ReasonID" DataFieldName="ReasonID" />
                </Columns>
                <Behaviors>
                    <ig:Sorting OnColumnSorted="igDGCallBacks_ColumnSorted" />
                    <ig:Selection OnCellSelectionChanged="igDGCallBacks_CellSelectionChanged" OnRowSelectionChanged="igDGCallBacks_DeSelectedRows" OnColumnSelectionChanged="igDGCallBacks_DeSelectedColumns" />
                    <ig:Activation OnActiveCellChanged="igDGCallBacks_ActiveCellChanged" />
                </Behaviors>
            </ig:WebDataGrid>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress2" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <asp:Chart ID="ChartUserStats" runat="server" Width="400px" Height="300px">
        <Series><asp:Series Name="Value" ChartType="Column" XValueMember="Presentation" YValueMembers="Value" /><asp:Series Name="Sales" ChartType="Column" XValueMember="Presentation" YValueMembers="Sales" /></Series>
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <asp:Chart ID="ChartTeamStats" runat="server" Width="400px" Height="300px">
        <Series><asp:Series Name="Value" ChartType="Column" XValueMember="Presentation" YValueMembers="Value" /><asp:Series Name="Sales" ChartType="Column" XValueMember="Presentation" YValueMembers="Sales" /></Series>
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <h3>My notes</h3>
    <asp:TextBox ID="txtUserNotes" runat="server" TextMode="MultiLine" Rows="5" Columns="60" OnTextChanged="txtUserNotes_TextChanged" />
    <asp:ImageButton ID="btnSaveNote" runat="server" AlternateText="Save notes" OnClick="btnSaveNote_Click" />
</form>
</body>
</html>
