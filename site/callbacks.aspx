<%@ Page Language="C#" Inherits="callbacks" %>
<!DOCTYPE html>
<html>
<head runat="server" id="Head1"><title>All callbacks</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="menu"><a id="A1" runat="server" href="Marcon.aspx">Home</a> | <a id="A2" runat="server" href="OpportunityFS.aspx">All opportunities</a></div>
    <asp:Panel ID="panelNews" runat="server" CssClass="news"><%= TeamNews %></asp:Panel>
    <h3><asp:Label ID="lblheader" runat="server" Text="All callbacks" /></h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ig:WebDataGrid ID="igDGCallBacks" runat="server" AutoGenerateColumns="False" DataKeyFields="ID" OnInitializeRow="igDGCallBacks_InitializeRow" OnItemCommand="igDGCallBacks_ItemCommand">
                <Columns>
                    <ig:TemplateDataField Key="ID" Header-Text=""><ItemTemplate><asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" CommandArgument='<%# Eval("ID") %>' Text="Details" /></ItemTemplate></ig:TemplateDataField>
                    <ig:BoundDataField Key="Name" DataFieldName="Name" Header-Text="Name" />
                    <ig:BoundDataField Key="CallbackDate" DataFieldName="CallbackDate" Header-Text="Date" />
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
                <Behaviors><ig:Sorting OnColumnSorted="igDGCallBacks_ColumnSorted" /></Behaviors>
            </ig:WebDataGrid>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress2" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>
