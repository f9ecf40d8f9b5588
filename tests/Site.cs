/*
 * An xUnit collection fixture starts the site once for all classes marked [Collection("site")] and
 * kills it after them. Browser follows no redirects itself, so tests can check a 302 and its
 * Location. Each Get or Post stores the response and its body, and the next Post takes its hidden
 * fields from that body.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Starts the site with `make run` on ports of its own, and stops all that it started.
public class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8181/";
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    readonly Process make;

    public Site()
    {
        // The ports must match Url; the process is kept so Dispose can kill it.
        make = Process.Start(new ProcessStartInfo("make", "run PORT=8181 FCGI_PORT=9181") { WorkingDirectory = Root })!;
        using var client = new HttpClient();
        // Polls once a second for up to five minutes; a refused connection surfaces from .Result
        // as an AggregateException and only means the site is not up yet.
        for (var until = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
        {
            try { if (client.GetAsync(Url + "Default.aspx").Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
            // If make has exited, the site cannot come up, so waiting stops at once.
            if (make.HasExited || DateTime.Now > until) throw new Exception("the site did not start");
        }
    }

    /// <summary>
    /// Walks up from the test output folder to the first folder holding a Makefile.
    /// </summary>
    static string FindRoot(string dir) => File.Exists(Path.Combine(dir, "Makefile")) ? dir : FindRoot(Path.GetDirectoryName(dir)!);

    /// <summary>
    /// Kills the whole tree, so processes that make started end too, not only make.
    /// </summary>
    public void Dispose() => make.Kill(entireProcessTree: true);
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// A browser's part: keeps the cookies and posts a page's hidden fields back with the given ones.
public class Browser
{
    readonly HttpClient client = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Url) };
    public HttpResponseMessage Response = null!;
    public string Page = "";

    public string Get(string path) => Read(client.GetAsync(path).Result);

    public string Post(string path, params (string Name, string Value)[] fields)
    {
        // Matches only hidden inputs whose attributes come in the order type, name, id, value;
        // values are HTML-decoded because the page escapes them and FormUrlEncodedContent encodes
        // them again.
        var hidden = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .Select(m => (Name: m.Groups[1].Value, Value: WebUtility.HtmlDecode(m.Groups[2].Value)));
        // Hidden fields go first and the given ones after; a given name that is also hidden is
        // sent twice.
        var form = hidden.Concat(fields).Select(f => new KeyValuePair<string, string>(f.Name, f.Value));
        return Read(client.PostAsync(path, new FormUrlEncodedContent(form)).Result);
    }

    public string SignIn(string password)
    {
        Get("Default.aspx");
        return Post("Default.aspx", ("txtUserName", "admin"), ("txtPassword", password), ("btnLogin", "ورود"));
    }

    public void AssertSentTo(string page)
    {
        Assert.Equal(HttpStatusCode.Found, Response.StatusCode);
        Assert.EndsWith("/" + page, Response.Headers.Location!.ToString());
    }

    string Read(HttpResponseMessage response)
    {
        Response = response;
        return Page = response.Content.ReadAsStringAsync().Result;
    }
}
