/*
 * Runs against the live site through Browser. Setup.aspx redirects to Default.aspx before sign-in,
 * opens with the customer-code button after it, and redirects again after a posted logout. A
 * posted customer code that the sync service refuses shows the refusal text and cancel image, with
 * no error field or configuration panel, and writes no ServerValidate.map under src.
 */
using System.Net;
using Xunit;

[Collection("site")]
public class SetupTests
{
    [Fact]
    public void SetupOpensOnlyForTheSignedInUntilLogout()
    {
        var browser = new Browser();
        browser.Get("Setup.aspx");
        browser.AssertSentTo("Default.aspx");

        browser.SignIn("setup");
        browser.Get("Setup.aspx");
        Assert.Equal(HttpStatusCode.OK, browser.Response.StatusCode);
        Assert.Contains("id=\"btnValidateCustomer\"", browser.Page);

        // Post sends back the hidden fields of the page fetched last, so the Get above must come
        // first.
        browser.Post("Setup.aspx", ("logout", "خروج"));
        browser.AssertSentTo("Default.aspx");
        browser.Get("Setup.aspx");
        browser.AssertSentTo("Default.aspx");
    }

    [Fact]
    public void TheSyncServiceRefusesTheCustomerCode()
    {
        var browser = new Browser();
        browser.SignIn("setup");
        // Fetched first so the post below carries this page's hidden form state.
        browser.Get("Setup.aspx");
        browser.Post("Setup.aspx", ("txtCustomerCode", "12345"), ("btnValidateCustomer", "بررسی"));

        Assert.Contains("value=\".شرکت شما هنوز تایید نشده و اجازه فعالیت ندارید\"", browser.Page);
        Assert.Contains("src=\"Images/cancel.png\"", browser.Page);
        Assert.DoesNotContain("id=\"txt_error\"", browser.Page);
        Assert.DoesNotContain("id=\"configPanel\"", browser.Page);
        Assert.False(File.Exists(Path.Combine(Site.Root, "src", "ServerValidate.map")));
    }
}
