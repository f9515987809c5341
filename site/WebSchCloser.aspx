<%@ Page Language="C#" Inherits="ASP.WebSchCloser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Closer schedule</title></head>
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
</form>
</body>
</html>
