<%@ Page Language="C#" Inherits="MarketerSchedule" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Marketer schedule</title></head>
<body>
<form id="form1" runat="server">
    <ig:WebScheduleInfo ID="WebScheduleInfoMarketer" runat="server" OnActivityAdding="WebScheduleInfo1_ActivityAdding" OnActivityAdded="WebScheduleInfo1_ActivityAdded" OnVarianceAdding="WebScheduleInfo1_VarianceAdding" />
    <ig:WebScheduleGenericDataProvider ID="WebScheduleGenericDataProvider1" runat="server">
        <AppointmentBinding ResourceKeyMember="ResourceKey" />
    </ig:WebScheduleGenericDataProvider>
    <ig:WebMonthView ID="WebMonthView1" runat="server" WebScheduleInfoID="WebScheduleInfoMarketer" />
    <asp:Button ID="Button1" runat="server" Text="Button" OnClick="Button1_Click" />
</form>
</body>
</html>
