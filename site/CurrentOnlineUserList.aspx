<%@ Page Language="C#" Inherits="CurrentOnlineUserList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Who is online</title></head>
<body>
<form id="form1" runat="server">
    <div class="menu"><a href="Marcon.aspx">Home</a> | <asp:LinkButton ID="btnRefresh" runat="server" Text="Refresh" OnClick="RafreshGridData" /></div>
    <ig:WebDataGrid ID="gvUserList" runat="server" AutoGenerateColumns="False" DataKeyFields="UserName">
        <Columns>
            <ig:BoundDataField Key="UserName" DataFieldName="UserName" Header-Text="User" />
            <ig:BoundDataField Key="activetime" DataFieldName="activetime" Header-Text="Logged in" />
            <ig:BoundDataField Key="clientip" DataFieldName="clientip" Header-Text="From" />
        </Columns>
        <Behaviors><ig:Sorting OnColumnSorted="SortGridData" /></Behaviors>
    </ig:WebDataGrid>
</form>
</body>
</html>
