/*
 * A wrong password keeps the login page, with status 200 and its error message, and leaves
 * Setup.aspx closed; admin with "setup" is redirected to Setup.aspx.
 */
using System.Net;
using Xunit;

[Collection("site")]
public class SignInTests
{
    [Fact]
    public void OnlyTheUserInWebConfigIsSentToSetup()
    {
        var browser = new Browser();
        browser.SignIn("wrong");
        Assert.Equal(HttpStatusCode.OK, browser.Response.StatusCode);
        Assert.Contains(".نام کاربری یا رمز عبور اشتباه است", browser.Page);
        browser.Get("Setup.aspx");
        browser.AssertSentTo("Default.aspx");

        browser.SignIn("setup");
        browser.AssertSentTo("Setup.aspx");
    }
}
