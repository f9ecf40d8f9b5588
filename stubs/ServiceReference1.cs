// Stand-in for the service reference `ServiceReference1`: the report web service, which runs the
// accounting reports against the customer's database and can't be had here. It answers the current
// Persian year as the financial year, and a report as one row of what it was asked for.
using System;
using System.Data;
using System.Globalization;

namespace ServiceReference1
{
    public class ViewMessage
    {
        public string Message { get; set; }
        public string ExpMessage { get; set; }
    }

    public class ViewResult
    {
        public bool Result { get; set; }
        public DataTable Data { get; set; }
        public ViewMessage[] ListMessage { get; set; }
    }

    public class wsvc
    {
        public ViewResult GetCurrentDatabases()
        {
            DataTable table = new DataTable("CurrentDatabases");
            table.Columns.Add("SalMali");
            table.Rows.Add(new PersianCalendar().GetYear(DateTime.Now).ToString());
            return new ViewResult() { Result = true, Data = table };
        }

        public ViewResult GetReportTestMarketer(string salMali, string reportCode, string param1, string param2, string param3, string param4)
        {
            DataTable table = new DataTable("Report");
            foreach (string column in new[] { "SalMali", "ReportCode", "Param1", "Param2", "Param3", "Param4" })
            {
                table.Columns.Add(column);
            }
            table.Rows.Add(salMali, reportCode, param1, param2, param3, param4);
            return new ViewResult() { Result = true, Data = table };
        }
    }
}
