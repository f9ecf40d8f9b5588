// Stand-in for the web reference `localhost`: the vendor's sync service, which can't be had here.
// The service is the licence check (IsActive, AllowWork), so this stand-in always refuses, whatever the code.
using System;

namespace localhost
{
    public class ValidateServerLog
    {
        public string ComputerID { get; set; }
        public string ComputerIP { get; set; }
        public string CustomerCode { get; set; }
        public string OSFullName { get; set; }
        public string OSPlatform { get; set; }
        public string OSVersion { get; set; }
        public string ComputerName { get; set; }
        public string ServicePack { get; set; }
    }

    public class DBConnection
    {
        public string ServerVersion { get; set; }
        public string IP { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        public bool PersistSecurity { get; set; }
    }

    public class SyncCustomerBranch
    {
        public Guid CustomerBranchID { get; set; }
        public string CustomerBranchName { get; set; }
        public string SoftwareName { get; set; }
        public bool Checked { get; set; }
        public DBConnection Connection { get; set; }
    }

    public class SyncCustomer
    {
        public Guid CustomerID { get; set; }
        public string CustomerCode { get; set; }
        public string CompanyName { get; set; }
        public SyncCustomerBranch[] ListCustomerBranch { get; set; }
    }

    public class ServerValidate
    {
        public bool IsActive { get; set; }
        public bool AllowWork { get; set; }
        public SyncCustomer Customer { get; set; }
    }

    public class WebServiceSync
    {
        public ServerValidate ServerCheckCompany(ValidateServerLog log)
        {
            return new ServerValidate() { IsActive = false, AllowWork = false };
        }

        public SyncCustomer SelectCustomerReport(Guid customerID, Guid[] customerBranchIDs)
        {
            throw new InvalidOperationException("The sync service refused the request.");
        }
    }
}
