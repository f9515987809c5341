<%@ Page Language="C#" Inherits="PrintSales" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Print sale</title></head>
<body>
<form id="form1" runat="server">
    <h2><asp:Label ID="lblPageheading" runat="server" Text="Sale" /></h2>
    Type: <asp:Label ID="lblSaleType" runat="server" /><br />
    Amount: <asp:Label ID="lblSaleAmount" runat="server" /><br />
    Name: <asp:Label ID="lblSaleToName" runat="server" /><br />
    Tel: <asp:Label ID="lblTel" runat="server" /><br />
    Address: <asp:Label ID="blSaleToAddress" runat="server" /><br />
    Alt: <asp:Label ID="lblAlt" runat="server" /><br />
    Apt: <asp:Label ID="lblApt" runat="server" /><br />
    Fax: <asp:Label ID="lblFax" runat="server" /><br />
    State: <asp:Label ID="lblState" runat="server" /><br />
    Email: <asp:Label ID="lblEmail" runat="server" /><br />
    Country: <asp:Label ID="lblCountry" runat="server" /><br />
    Website: <asp:Label ID="lblWebsite" runat="server" /><br />
    Client: <asp:Label ID="lblClientID" runat="server" /><br />
    Call center: <asp:Label ID="lblcallcentre" runat="server" /><br />
    Customer: <asp:Label ID="lblCustomerID" runat="server" /><br />
    Team: <asp:Label ID="lblteam" runat="server" /><br />
    Source: <asp:Label ID="lblSource" runat="server" /><br />
    Marketer: <asp:Label ID="lblMarketer" runat="server" /><br />
    Lead type: <asp:Label ID="lblType" runat="server" /><br />
    Closer: <asp:Label ID="lblCloser" runat="server" /><br />
    Lead: <asp:Label ID="lblLeadID" runat="server" /><br />
    Start date: <asp:Label ID="lblStartDate" runat="server" /><br />
    <asp:Label ID="Label20" runat="server" /><br />
    <asp:Label ID="Label22" runat="server" /><br />
</form>
</body>
</html>
