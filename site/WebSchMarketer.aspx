<%@ Page Language="C#" Inherits="WebSchMarketer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Marketer schedule</title></head>
<body>
<form id="form1" runat="server">
    <ig:WebScheduleInfo ID="WebScheduleInfo1" runat="server" OnActivityAdding="WebScheduleInfo1_ActivityAdding" OnActivityAdded="WebScheduleInfo1_ActivityAdded" OnVarianceAdding="WebScheduleInfo1_VarianceAdding" />
    <ig:WebScheduleGenericDataProvider ID="WebScheduleGenericDataProvider1" runat="server" WebScheduleInfoID="WebScheduleInfo1">
        <AppointmentBinding DataMember="Appointments" DataKeyMember="ID" ResourceKeyMember="ResourceKey" />
        <ResourceBinding DataMember="Resources" DataKeyMember="ID" />
        <VarianceBinding DataMember="Appointments" DataKeyMember="ID" ResourceKeyMember="ResourceKey" />
    </ig:WebScheduleGenericDataProvider>
    <ig:WebScheduleGenericDataProvider ID="WebScheduleGenericDataProvider2" runat="server" />
    <ig:WebMonthView ID="WebMonthView1" runat="server" WebScheduleInfoID="WebScheduleInfo1" />
    <asp:Button ID="Button1" runat="server" Text="Button" OnClick="Button1_Click" />
</form>
</body>
</html>
