/*
 * Checks the typed name and password with FormsAuthentication; on success keeps the name in the
 * session and redirects to Setup.aspx, otherwise shows an error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;

public partial class _Default : System.Web.UI.Page
{
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        if (FormsAuthentication.Authenticate(txtUserName.Text, txtPassword.Text))
        {
            Session["Authentication"] = txtUserName.Text;
            Response.Redirect("~/Setup.aspx");
        }
        else
        {
            lblMessage.Text = ".نام کاربری یا رمز عبور اشتباه است";
        }
    }
}
