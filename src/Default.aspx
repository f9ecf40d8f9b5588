<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>

<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <meta charset="utf-8" />
    <title>ورود</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            نام کاربری: <asp:TextBox ID="txtUserName" runat="server" /><br />
            رمز عبور: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /><br />
            <asp:Button ID="btnLogin" runat="server" Text="ورود" OnClick="btnLogin_Click" />
            <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
        </div>
    </form>
</body>
</html>
