<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Setup.aspx.cs" Inherits="Setup" %>

<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <meta charset="utf-8" />
    <title>تنظیمات</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="logout" runat="server" Text="خروج" OnClick="logout_Click" />
        <p>
            کد مشتری: <asp:TextBox ID="txtCustomerCode" runat="server" />
            <asp:Image ID="pictureBox_CustomerCode" runat="server" ImageUrl="~/Images/ok.png" Visible="false" />
            <asp:Button ID="btnValidateCustomer" runat="server" Text="بررسی" OnClick="btnValidateCustomer_Click" />
            <asp:Label ID="txt_error" runat="server" ForeColor="Red" Visible="false" />
        </p>
        <p>
            <asp:TextBox ID="textBox_CompanyName" runat="server" ReadOnly="true" />
            <asp:Image ID="pictureBox_CompanyName" runat="server" ImageUrl="~/Images/ok.png" Visible="false" /><br />
            <asp:TextBox ID="textBox_CompanyActive" runat="server" ReadOnly="true" />
            <asp:Image ID="pictureBox_Active" runat="server" Visible="false" />
        </p>
        <asp:CheckBoxList ID="chListCustomerBranch" runat="server" />
        <asp:Button ID="button_ApprovedCustomerBranch" runat="server" Text="تایید شعبه‌ها" Visible="false" Enabled="false" OnClick="button_ApprovedCustomerBranch_Click" />
        <asp:Panel ID="configPanel" runat="server" Visible="false">
            <asp:RadioButtonList ID="chSelectedCustomerBranch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="chSelectedCustomerBranch_SelectedIndexChanged" />
            نسخه سرور:
            <asp:DropDownList ID="cmbServerVersion" runat="server">
                <asp:ListItem>SQL Server 2008</asp:ListItem>
                <asp:ListItem>SQL Server 2008 R2</asp:ListItem>
                <asp:ListItem>SQL Server 2012</asp:ListItem>
                <asp:ListItem>SQL Server 2014</asp:ListItem>
                <asp:ListItem>SQL Server 2016</asp:ListItem>
                <asp:ListItem>SQL Server 2017</asp:ListItem>
                <asp:ListItem>SQL Server 2019</asp:ListItem>
            </asp:DropDownList><br />
            نام سرور: <asp:TextBox ID="txtServerName" runat="server" /><br />
            <asp:RadioButton ID="rbWindowsAuth" runat="server" GroupName="Auth" Checked="true" AutoPostBack="true" Text="Windows" OnCheckedChanged="rbWindowsAuth_CheckedChanged" />
            <asp:RadioButton ID="rbSQLAuth" runat="server" GroupName="Auth" AutoPostBack="true" Text="SQL Server" OnCheckedChanged="rbWindowsAuth_CheckedChanged" /><br />
            نام کاربری: <asp:TextBox ID="txtUserName" runat="server" /><br />
            رمز عبور: <asp:TextBox ID="txtPassword" runat="server" /><br />
            نام پایگاه داده: <asp:TextBox ID="txtDatabaseName" runat="server" /><br />
            <asp:Button ID="Button_Save" runat="server" Text="ذخیره" Enabled="false" OnClick="Button_Save_Click" />
            <asp:Button ID="Button_UpdateDataMap" runat="server" Text="به‌روزرسانی" Visible="false" OnClick="Button_UpdateDataMap_Click" />
        </asp:Panel>
    </form>
</body>
</html>
