/*
 * Test page that asks a report service for one report code picked at random, using the SalMali
 * value cached in session, and shows the rows in a grid or the service's messages.
 */
using ServiceReference1;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class TestService : System.Web.UI.Page
{
    /// <summary>
    /// "504252" appears twice, so Next(0, 9) picks it with a chance of 2 in 9; every other code has
    /// 1 in 9.
    /// </summary>
    string[] ReportCodes = { "504252", "504255", "504258", "504252", "504253", "504254", "504256", "504257", "504260" };
    protected void Page_Load(object sender, EventArgs e)
    {
        wsvc wsvc = new wsvc();
        var rndseed = new Random();
        var rnd = rndseed.Next(0, ReportCodes.Length);
        

        var result = wsvc.GetReportTestMarketer(GetCurrentDatabases(), ReportCodes[rnd], "", "", "", "");

       if (result.Result)
            {
                GridView1.DataSource = result.Data;
                GridView1.DataBind();
            }
            else
            {
                string message = "";
                foreach (ViewMessage err in result.ListMessage)
                {
                    // Each message and its ExpMessage are joined with <br/> tags and set as raw
                    // HTML below.
                    message += err.Message + "<br/>" + err.ExpMessage + "<br/>";
                }
                divMsg.InnerHtml = message;
            }
    }

    /// <summary>
    /// Returns SalMali from the first row of the current-databases result and caches it in session.
    /// On failure or zero rows it returns "" without caching, so the next call asks the service
    /// again.
    /// </summary>
    public string GetCurrentDatabases()
    {
        string salmali = "";
        if (Session["CurrentDatabase"] == null)
        {
            wsvc wsvc = new wsvc();
            ViewResult result = wsvc.GetCurrentDatabases();

            if (result.Result && result.Data.Rows.Count > 0)
            {
                salmali = result.Data.Rows[0]["SalMali"].ToString();
                Session["CurrentDatabase"] = salmali;
            }
        }
        else
        {
            salmali = Session["CurrentDatabase"].ToString();
        }
        return salmali;
    }
   
}
