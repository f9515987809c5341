<%@ Page Language="C#" Inherits="Engaged" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Engaged</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <div class="header">
        <asp:Label ID="lblMarketer" runat="server" /> | <asp:Label ID="lblTeam" runat="server" /> | <asp:Label ID="lblCallCenter" runat="server" /> | <asp:Label ID="lblMTimeZone" runat="server" />
        <asp:LinkButton ID="lnkbtnPerformance" runat="server" Text="Performance" OnClick="lnkbtnPerformance_Click" />
        <asp:LinkButton ID="lnkbtnEditMarketerProfile" runat="server" Text="Edit profile" OnClick="lnkbtnEditMarketerProfile_Click" />
        <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
    </div>
    <div class="lead">
        <asp:Label ID="lblName" runat="server" /><asp:Label ID="lblCustomerID" runat="server" /><br />
        <asp:Label ID="lblAddress1" runat="server" /> <asp:Label ID="lblAddress2" runat="server" /><br />
        <asp:Label ID="lblCity" runat="server" />, <asp:Label ID="lblState" runat="server" /> <asp:Label ID="lblZip" runat="server" /><br />
        Phone: <asp:Label ID="lblPhone" runat="server" /> <asp:ImageButton ID="btneditPhone" runat="server" AlternateText="Edit phone" OnClick="btneditPhone_Click" />
        <asp:Label ID="lblAltPh" runat="server" Text="Alt phone:" /> <asp:Label ID="lblAltPhone" runat="server" /> <asp:ImageButton ID="btnAddAltPhone" runat="server" AlternateText="Edit alt phone" OnClick="btnAddAltPhone_Click" /><br />
        Zone: <asp:Label ID="lblLeadZone" runat="server" /> Local time: <asp:Label ID="lblLeadTime" runat="server" />
    </div>
    <h2><asp:Label ID="lblPresentationTitle" runat="server" /></h2>
    <asp:Button ID="btnPresentation" runat="server" Text="Presentation" OnClick="btnPresentation_Click" />
    <asp:Button ID="btnRebuttal" runat="server" Text="Rebuttal" OnClick="btnRebuttal_Click" />
    <asp:Button ID="btnTerms" runat="server" Text="Terms" OnClick="btnTerms_Click" />
    <asp:Button ID="btnCloser" runat="server" Text="Closer" OnClick="btnCloser_Click" />
    <asp:Button ID="btnWebLink" runat="server" OnClick="btnWebLink_Click1" />
    <asp:HyperLink ID="hlinkWebLink" runat="server" Target="_blank" Visible="false" />
    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Full screen" OnClick="ImageButton1_Click" />
    <asp:Panel ID="panelPresentation" runat="server"><%= Session["PresScript"] %></asp:Panel>
    <asp:TreeView ID="tvReasons" runat="server" OnSelectedNodeChanged="tvReasons_SelectedNodeChanged" />
    Notes: <asp:TextBox ID="txtOppNotes" runat="server" TextMode="MultiLine" />
    <asp:ImageButton ID="btnSaveNote" runat="server" AlternateText="Save notes" />
    <asp:CheckBox ID="ChkAutoEngage" runat="server" Text="Auto engage" AutoPostBack="true" OnCheckedChanged="ChkAutoEngage_CheckedChanged" />
    <h3>History</h3>
    <ig:WebDataGrid ID="igDGCRMTrans" runat="server" AutoGenerateColumns="False" DataKeyFields="ID" OnItemCommand="igDGCRMTrans_ItemCommand">
        <Columns>
            <ig:TemplateDataField Key="ID" Header-Text=""><ItemTemplate><asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" CommandArgument='<%# Eval("ID") %>' Text="Details" /></ItemTemplate></ig:TemplateDataField>
            <ig:BoundDataField Key="CreatedOn" DataFieldName="CreatedOn" Header-Text="Date" />
            <ig:BoundDataField Key="EventDescription" DataFieldName="EventDescription" Header-Text="Event" />
            <ig:BoundDataField Key="Reason" DataFieldName="Reason" Header-Text="Reason" />
        </Columns>
    </ig:WebDataGrid>
    <h3>Opportunities</h3>
    <ig:WebDataGrid ID="objGrid" runat="server" AutoGenerateColumns="False" DataKeyFields="ID" OnInitializeRow="igDGOpportunity_InitializeRow" OnItemCommand="igDGOpportunity_ItemCommand" OnDataBound="igDGOpportunity_DataBound">
        <Columns>
            <ig:TemplateDataField Key="ID" Header-Text=""><ItemTemplate><asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" CommandArgument='<%# Eval("ID") %>' Text="Details" /></ItemTemplate></ig:TemplateDataField>
            <ig:BoundDataField Key="Name" DataFieldName="Name" Header-Text="Name" />
            <ig:BoundDataField Key="Phone" DataFieldName="Phone" Header-Text="Area" />
            <ig:BoundDataField Key="Title" DataFieldName="Title" Header-Text="Presentation" />
            <ig:BoundDataField Key="LeadZone" DataFieldName="LeadZone" Header-Text="Zone" />
            <ig:BoundDataField Key="LeadTime" DataFieldName="LeadTime" Header-Text="Lead time" />
            <ig:BoundDataField Key="Status" DataFieldName="Status" Header-Text="Status" />
            <ig:BoundDataField Key="Reason" DataFieldName="Reason" Header-Text="Reason" />
            <ig:BoundDataField Key="LastContact" DataFieldName="LastContact" Header-Text="Last contact" />
            <ig:BoundDataField Key="CreatedOn" DataFieldName="CreatedOn" Header-Text="Created" />
            <ig:BoundDataField Key="Marketer" DataFieldName="Marketer" Header-Text="Marketer" Hidden="true" />
            <ig:BoundDataField Key="LeadType" DataFieldName="LeadType" />
            <ig:BoundDataField Key="DispositionID" DataFieldName="DispositionID" />
            <ig:BoundDataField Key="ReasonID" DataFieldName="ReasonID" />
        </Columns>
        <Behaviors><ig:Sorting OnColumnSorted="Sorting_ColumnSorted" /></Behaviors>
    </ig:WebDataGrid>
    <h3>Callbacks</h3>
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
        <Behaviors><ig:Sorting OnColumnSorted="igDGCallBacks_ColumnSorted" /></Behaviors>
    </ig:WebDataGrid>

    <ig:WebDialogWindow ID="igDetailsDialog" runat="server" WindowState="Hidden" Header-CaptionText="Disposition">
        <asp:Panel ID="panelamount" runat="server" Visible="false">Amount: <asp:TextBox ID="txtAmount" runat="server" /></asp:Panel>
        <asp:Panel ID="panelcallback" runat="server" Visible="false">Call back on: <ig:WebDateTimeEditor ID="igDTCallBack" runat="server" />
            <asp:Button ID="btnCheckMarketerSchedule" runat="server" Text="My schedule" OnClick="btnCheckMarketerSchedule_Click" /></asp:Panel>
        <asp:Panel ID="panelcallbackcloser" runat="server" Visible="false">Closer: <asp:DropDownList ID="ddlCloser" runat="server" /> on <ig:WebDateTimeEditor ID="igDTCallBack1" runat="server" />
            <asp:Button ID="btnShowAppoinment" runat="server" Text="Closer's schedule" OnClick="btnShowAppoinment_Click" /></asp:Panel>
        <asp:Panel ID="panelOpStatus" runat="server" Visible="false"><asp:CheckBox ID="chkOPStatus" runat="server" Text="Keep active" /></asp:Panel>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="igWarningDialog" runat="server" WindowState="Hidden" Header-CaptionText="Warning">
        <asp:Label ID="lblWarningLabel" runat="server" />
        <asp:Button ID="btnYes" runat="server" Text="Yes" OnClick="btnYes_Click" />
        <asp:Button ID="btnNo" runat="server" Text="No" OnClick="btnNo_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogWarning" runat="server" WindowState="Hidden" Header-CaptionText="Warning">
        <asp:Label ID="lblWarning" runat="server" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogWarningDNC" runat="server" WindowState="Hidden" Header-CaptionText="Do Not Call">
        Add this lead to the Do Not Call list?
        <asp:Button ID="btnDNCWarnYes" runat="server" Text="Yes" OnClick="btnDNCWarnYes_Click" />
        <asp:Button ID="btnDNCWarnNo" runat="server" Text="No" OnClick="btnDNCWarnNo_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogPrintingSales" runat="server" WindowState="Hidden" Header-CaptionText="Sale" OnLoad="WebDialogPrintingSales_Load">
        <asp:Label ID="lblPrintSaleReport" runat="server" />
        <asp:Button ID="btnPrintSaleYes" runat="server" Text="Yes" OnClick="btnPrintSaleYes_Click" />
        <asp:Button ID="btnPrintSaleNo" runat="server" Text="No" OnClick="btnPrintSaleNo_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogPrintingSalesreport" runat="server" WindowState="Hidden" Header-CaptionText="Sale report" OnStateChanged="WebDialogPrintingSalesreport_StateChanged">
        <asp:Panel ID="Printpanel" runat="server">
            <h2><asp:Label ID="lblPageheading" runat="server" /></h2>
            <asp:Label ID="lblRSaleType" runat="server" /><br />
            <asp:Label ID="lblRSaleToName" runat="server" /><br />
            <asp:Label ID="lblRSaleToAddress" runat="server" /><br />
            <asp:Label ID="lblRCity" runat="server" /><br />
            <asp:Label ID="lbRlTel" runat="server" /><br />
            <asp:Label ID="lblRAlt" runat="server" /><br />
            <asp:Label ID="lblRFax" runat="server" /><br />
            <asp:Label ID="lblREmail" runat="server" /><br />
            <asp:Label ID="lblRWebsite" runat="server" /><br />
            <asp:Label ID="lblRType" runat="server" /><br />
            <asp:Label ID="lblRSource" runat="server" /><br />
            <asp:Label ID="lblRLeadID" runat="server" /><br />
            <asp:Label ID="lblRClientID" runat="server" /><br />
            <asp:Label ID="lblRCustomerID" runat="server" /><br />
            <asp:Label ID="lblRMarketer" runat="server" /><br />
            <asp:Label ID="lblRCloser" runat="server" /><br />
            <asp:Label ID="lblRTeam" runat="server" /><br />
            <asp:Label ID="lblRcallcentre" runat="server" /><br />
            <asp:Label ID="lblRSaleDate" runat="server" /><br />
            <asp:Label ID="Label20" runat="server" Text="Notes:" /> <asp:Label ID="Label22" runat="server" />
        </asp:Panel>
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
        <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="igCRMTransDetailsDialog" runat="server" WindowState="Hidden" Header-CaptionText="History detail">
        <asp:Label ID="lblDispCaption" runat="server" />: <asp:Label ID="lblDisp" runat="server" /><br />
        <asp:Label ID="lblReasonCaption" runat="server" />: <asp:Label ID="lblReason" runat="server" /><br />
        Call center: <asp:Label ID="lblCallCenter1" runat="server" /><br />
        Created on: <asp:Label ID="lblCreatedOn" runat="server" /> by <asp:Label ID="lblCreatedby" runat="server" />
        <asp:Label ID="lblDispID" runat="server" Visible="false" /><asp:Label ID="lblReasonId" runat="server" Visible="false" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogAddEditPhone" runat="server" WindowState="Hidden" Header-CaptionText="Phone">
        <ig:WebMaskEditor ID="txtAddPhone" runat="server" InputMask="(###) ###-####" />
        <asp:Label ID="lblMessagePhoneAdd" runat="server" Text="Enter a 10-digit phone number." Visible="false" />
        <asp:Button ID="btnAddPhone" runat="server" Text="Save" OnClick="btnAddPhone_Click" />
        <asp:Button ID="btnCancelPhone" runat="server" Text="Cancel" OnClick="btnCancelPhone_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogAddEdiAltPhone" runat="server" WindowState="Hidden" Header-CaptionText="Alt phone">
        <ig:WebMaskEditor ID="txtAddAltPhone" runat="server" InputMask="(###) ###-####" />
        <asp:Label ID="lblMessageAltPhone" runat="server" Text="Enter a 10-digit phone number." Visible="false" />
        <asp:Button ID="btnSaveAltPhone" runat="server" Text="Save" OnClick="btnSaveAltPhone_Click" />
        <asp:Button ID="btnAddEditAltCancel" runat="server" Text="Cancel" OnClick="btnAddEditAltCancel_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebDialogAppoinments" runat="server" WindowState="Hidden" Header-CaptionText="Closer appointments" OnLoad="WebDialogAppoinments_Load">
        <ig:WebScheduleInfo ID="WebScheduleInfo1" runat="server" OnActivityAdding="WebScheduleInfo1_ActivityAdding" OnActivityAdded="WebScheduleInfo1_ActivityAdded" OnVarianceAdding="WebScheduleInfo1_VarianceAdding" />
        <asp:Button ID="Button1" runat="server" Text="Close" OnClick="Button1_Click" />
    </ig:WebDialogWindow>
    <ig:WebDialogWindow ID="WebdialogAppoinmentMarketer" runat="server" WindowState="Hidden" Header-CaptionText="My appointments">
        <ig:WebScheduleInfo ID="WebScheduleInfoMarketer" runat="server" OnActivityAdding="WebScheduleInfoMarketer_ActivityAdding" OnActivityAdded="WebScheduleInfoMarketer_ActivityAdded" OnVarianceAdding="WebScheduleInfoMarketer_VarianceAdding" />
        <ig:WebMonthView ID="WebMonthViewMarketer" runat="server" WebScheduleInfoID="WebScheduleInfoMarketer" OnLoad="WebMonthViewMarketer_Load" />
        <asp:Button ID="ButtonMarketer" runat="server" Text="Close" OnClick="ButtonMarketer_Click" />
    </ig:WebDialogWindow>
    <tsc:Timeout ID="Timeout1" runat="server" />
</form>
</body>
</html>
