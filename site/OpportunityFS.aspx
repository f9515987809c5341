<%@ Page Language="C#" Inherits="OpportunityFS" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>All opportunities</title></head>
<body>
<form id="form1" runat="server">
    <tsc:Timeout ID="Timeout1" runat="server" />
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="menu"><a href="Marcon.aspx">Home</a> | <a href="callbacks.aspx">All callbacks</a> | <a href="CurrentOnlineUserList.aspx">Who is online</a></div>
    <div class="news"><%= TeamNews %></div>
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
            <ig:Paging PageSize="20" OnPageIndexChanged="Paging_IndexChanged" />
        </Behaviors>
    </ig:WebDataGrid>
</form>
</body>
</html>
