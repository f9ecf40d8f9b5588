/*
 * Loads TestService.aspx twice and checks, on each load, that the first row's first cell is the
 * current Persian year and its second cell is one of eight report codes.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class TestServiceTests
{
    [Fact]
    public void TheGridShowsThisPersianYearAndOneOfThePageReportCodesOnEachLoad()
    {
        var codes = new[] { "504252", "504253", "504254", "504255", "504256", "504257", "504258", "504260" };
        var year = new PersianCalendar().GetYear(DateTime.Now).ToString();
        var browser = new Browser();
        for (var load = 0; load < 2; load++)
        {
            // Matches the first pair of adjacent cells on the page, taken as the grid's first data
            // row.
            var row = Regex.Match(browser.Get("TestService.aspx"), "<td>([^<]*)</td><td>([^<]*)</td>");
            Assert.Equal(year, row.Groups[1].Value);
            Assert.Contains(row.Groups[2].Value, codes);
        }
    }
}
