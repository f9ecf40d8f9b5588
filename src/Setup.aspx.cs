/*
 * Runs a setup page that registers this server with a remote sync service and stores database
 * connection settings for each customer branch. All state sits in a ServerValidate object that
 * moves between the web service result, Session["ServerValidate"] and an encrypted
 * ServerValidate.map file beside the page. Writes made by validation, branch approval and saving
 * go to both session and file. On first load an existing file fills the form. Otherwise the user
 * validates a customer code, approves branches (which refetches the customer from the service),
 * then saves a connection for the branch picked in the second list.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Management;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using localhost;

public partial class Setup : System.Web.UI.Page
{
    /// <summary>
    /// A new page instance is built per request, so this is null at the start of every postback;
    /// handlers that need the object read it back from session first.
    /// </summary>
    private ServerValidate _ServerValidate = null;
    private string PathDataMap
    {
        get
        {
            // Resolves to the folder holding this page, so the map file travels with the site
            // rather than a fixed disk path.
            return Server.MapPath(".") + "/ServerValidate.map";
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check and file load run only on the first GET; postbacks rely on the session
        // object already placed by LoadLicense or validation.
        if (!Page.IsPostBack)
        {
            if (Session["Authentication"] == null)
            {
                // Response.Redirect with one argument ends the response by throwing, so
                // LoadLicense is not reached for an unauthenticated visitor.
                Response.Redirect("~/Default.aspx");
            }

            LoadLicense();
        }
       
    }

    protected void logout_Click(object sender, EventArgs e)
    {
        Session["Authentication"] = null;
        Response.Redirect("~/Default.aspx");
    }

    /// <summary>
    /// Restores the page from the saved map file; if the file is missing or lists no branches, the
    /// form stays in its markup state so the customer code can be validated.
    /// </summary>
    private void LoadLicense()
    {
        if (System.IO.File.Exists(PathDataMap))
        {
            // The same numeric argument is passed here and to every CreateEncriptFile call on this
            // page, so reads and writes use one setting.
            _ServerValidate = (ServerValidate)Encription.CreateDecriptFile(PathDataMap, typeof(ServerValidate), 123456);
            Session["ServerValidate"] = _ServerValidate;
        }
        if (_ServerValidate != null && _ServerValidate.Customer.ListCustomerBranch.Count() > 0)
        {

            // Only the first branch's connection prefills the form, matching the first entry of
            // the selected list, which gets index 0 below.
            SyncCustomerBranch firstBranch = _ServerValidate.Customer.ListCustomerBranch.First();
            if (firstBranch.Connection != null)
            {
                cmbServerVersion.Text = firstBranch.Connection.ServerVersion;
                txtServerName.Text = firstBranch.Connection.IP;
                rbWindowsAuth.Checked = !firstBranch.Connection.PersistSecurity;
                rbSQLAuth.Checked = firstBranch.Connection.PersistSecurity;
                txtUserName.Text = firstBranch.Connection.UserName;
                txtPassword.Text = firstBranch.Connection.Password;
                // PersistSecurity true means SQL authentication, so the flag is negated: a
                // Windows-auth connection clears and locks the credential boxes.
                SetTypeAuth(!firstBranch.Connection.PersistSecurity);
                txtDatabaseName.Text = firstBranch.Connection.DatabaseName;
            }


            // A saved file implies prior validation, so the page jumps to the approved state and
            // hides the validate button.
            Button_UpdateDataMap.Visible = true;
            configPanel.Visible = true;
            Button_Save.Enabled = true;
            btnValidateCustomer.Visible = false;
            chListCustomerBranch.Enabled = false;
            button_ApprovedCustomerBranch.Visible = true;
            pictureBox_CompanyName.Visible = true;
            pictureBox_Active.Visible = true;
            button_ApprovedCustomerBranch.Enabled = true;
            textBox_CompanyActive.Text = ".شرکت شما تایید شده است";
            textBox_CompanyName.Text = "شرکت محترم " + _ServerValidate.Customer.CompanyName;

            foreach (var item in _ServerValidate.Customer.ListCustomerBranch)
            {
                // Each item's value is the branch Guid as text; ApprovedCustomerBranch,
                // SaveDataMap and the selection handler parse it back with Guid.Parse.
                chListCustomerBranch.Items.Add(new ListItem() { Text = item.CustomerBranchName + " [" + item.SoftwareName + "]", Value = item.CustomerBranchID.ToString(), Selected = item.Checked });
            }
            chListCustomerBranch.DataBind();

            // The second list holds only branches whose Checked flag is set; it chooses which
            // branch the connection form edits.
            chSelectedCustomerBranch.Items.Clear();
            foreach (var item in _ServerValidate.Customer.ListCustomerBranch.Where(T => T.Checked))
            {
                chSelectedCustomerBranch.Items.Add(new ListItem() { Text = item.CustomerBranchName + " [" + item.SoftwareName + "]", Value = item.CustomerBranchID.ToString() });
            }
            chSelectedCustomerBranch.DataBind();
            if (chSelectedCustomerBranch.Items.Count > 0)
            {
                chSelectedCustomerBranch.SelectedIndex = 0;
            }
            


            // The stored customer code is shown masked and locked so it cannot be changed once a
            // map file exists.
            txtCustomerCode.Enabled = false;
            txtCustomerCode.TextMode = TextBoxMode.Password;
            txtCustomerCode.Text = _ServerValidate.Customer.CustomerCode;
            pictureBox_CustomerCode.Visible = true;
        }
        
    }

    protected void Button_Save_Click(object sender, EventArgs e)
    {
        SaveDataMap();
    }

    protected void Button_UpdateDataMap_Click(object sender, EventArgs e)
    {
        ApprovedCustomerBranch();
    }

    /// <summary>
    /// flag true means Windows authentication: the user name and password are emptied and disabled.
    /// With false they are only enabled and keep their text.
    /// </summary>
    private void SetTypeAuth(bool flag)
    {
        if (flag)
        {
            txtUserName.Text = string.Empty;
            txtPassword.Text = string.Empty;
        }
        txtUserName.Enabled = !flag;
        txtPassword.Enabled = !flag;
    }

    protected void btnValidateCustomer_Click(object sender, EventArgs e)
    {
        ValidateServer();
    }

    /// <summary>
    /// Sends the typed customer code with this machine's identity to the service. Any exception,
    /// including a failed call, shows its message in txt_error.
    /// </summary>
    private void ValidateServer()
    {
        try
        {
            WebServiceSync webServiceSync = new WebServiceSync();
            _ServerValidate = webServiceSync.ServerCheckCompany(new ValidateServerLog() { ComputerID = ComputerID, ComputerIP = ComputerIP, CustomerCode = txtCustomerCode.Text, OSFullName = this.OSFullName, OSPlatform = this.OSPlatform, OSVersion = this.OSVersion, ComputerName = ComputerName, ServicePack = this.ServicePack });
            
            CompleteCheckCustomerCode();
        }
        catch (Exception ex)
        {
            txt_error.Visible = true;
            txt_error.Text = ex.Message;
        }

    }
    /// <summary>
    /// Picks one of four outcomes from IsActive and AllowWork. For example, IsActive true and
    /// AllowWork false takes the third branch: a cancel image and a red status line, with nothing
    /// stored.
    /// </summary>
    private void CompleteCheckCustomerCode()
    {
        // A null result leaves the page unchanged.
        if (_ServerValidate != null)
        {
            if (_ServerValidate.IsActive && _ServerValidate.AllowWork)
            {
                this.pictureBox_Active.ImageUrl = "~/Images/ok.png";
                this.pictureBox_Active.Visible = true;
                this.pictureBox_CompanyName.Visible = true;
                this.pictureBox_CustomerCode.Visible = true;
                this.button_ApprovedCustomerBranch.Enabled = true;
                this.button_ApprovedCustomerBranch.Visible = true;
                this.configPanel.Visible = true;
                


                this.textBox_CompanyActive.BackColor = Color.FromArgb(0, 180, 250);
                this.textBox_CompanyActive.Text =  ".شرکت شما تایید شده است" ;
                this.textBox_CompanyName.Text = "شرکت محترم " + _ServerValidate.Customer.CompanyName ;


               
                this.chListCustomerBranch.Items.Clear();
                foreach (var item in _ServerValidate.Customer.ListCustomerBranch)
                {
                    this.chListCustomerBranch.Items.Add(new ListItem() { Text = item.CustomerBranchName +" ["+ item.SoftwareName+"]", Value = item.CustomerBranchID.ToString(), Selected = item.Checked });
                }
                this.chListCustomerBranch.DataBind();

                Session["ServerValidate"] = _ServerValidate;
                // Only the fully approved case persists, so an inactive or blocked customer never
                // produces a map file.
                Encription.CreateEncriptFile(this.PathDataMap, _ServerValidate, typeof(ServerValidate), 123456);
            }
            else if (!_ServerValidate.IsActive && _ServerValidate.AllowWork)
            {
                this.pictureBox_Active.ImageUrl = "~/Images/cancel.png";
                this.pictureBox_Active.Visible = true;


                this.textBox_CompanyActive.BackColor = Color.FromArgb(255, 128, 128);
                this.textBox_CompanyActive.Text = ".شرکت شما هنوز تایید نشده است";
           
            }
            else if (_ServerValidate.IsActive && !_ServerValidate.AllowWork)
            {
                this.pictureBox_Active.ImageUrl = "~/Images/cancel.png";
                this.pictureBox_Active.Visible = true;


                this.textBox_CompanyActive.BackColor = Color.FromArgb(255, 128, 128);
                this.textBox_CompanyActive.Text = ".شما اجازه فعالیت ندارید" ;

            }
            else if (!_ServerValidate.IsActive && !_ServerValidate.AllowWork)
            {
                this.pictureBox_Active.ImageUrl = "~/Images/cancel.png";
                this.pictureBox_Active.Visible = true;

                this.textBox_CompanyActive.BackColor = Color.FromArgb(255, 128, 128);
                this.textBox_CompanyActive.Text = ".شرکت شما هنوز تایید نشده و اجازه فعالیت ندارید";
            }

        }
    }

    /// <summary>
    /// Copies the branch checkboxes into the session object, rebuilds the selected-branch list and,
    /// if any branch is checked, replaces the customer with fresh data from the service, then
    /// saves.
    /// </summary>
    private void ApprovedCustomerBranch()
    {
        try
        {
            // The page field is null on a postback, so the object from session is the one edited
            // and saved.
            _ServerValidate = (ServerValidate)Session["ServerValidate"];

            foreach (ListItem item in chListCustomerBranch.Items)
            {
                Guid CustomerBranchID = Guid.Parse(item.Value);
                // First throws if a list value matches no branch; the catch below then ends the
                // method before anything is saved.
                _ServerValidate.Customer.ListCustomerBranch.First(T => T.CustomerBranchID == CustomerBranchID).Checked = item.Selected;
            }
            chSelectedCustomerBranch.Items.Clear();
            foreach (var item in _ServerValidate.Customer.ListCustomerBranch.Where(T => T.Checked))
            {
                chSelectedCustomerBranch.Items.Add(new ListItem() { Text = item.CustomerBranchName + " [" + item.SoftwareName + "]", Value = item.CustomerBranchID.ToString() });
            }
            chSelectedCustomerBranch.DataBind();
            if (chSelectedCustomerBranch.Items.Count > 0)
            {
                chSelectedCustomerBranch.SelectedIndex = 0;
            }
            WebServiceSync webServiceSync = new WebServiceSync();
            // With no branch checked, no service call or save happens, though the selected list is
            // still rebuilt empty.
            if (_ServerValidate.Customer.ListCustomerBranch.Where(T => T.Checked).Count() > 0)
            {
                SyncCustomer SyncCustomer = webServiceSync.SelectCustomerReport(_ServerValidate.Customer.CustomerID,
                                                                                    _ServerValidate.Customer.ListCustomerBranch.Where(T => T.Checked).Select(T => T.CustomerBranchID).ToArray());
                // The service result replaces the whole customer, so connections already saved
                // locally are copied onto matching branch IDs to survive the swap; branches the
                // service does not return lose theirs.
                foreach (var row in _ServerValidate.Customer.ListCustomerBranch)
                {
                    if (SyncCustomer.ListCustomerBranch.Count(T => T.CustomerBranchID == row.CustomerBranchID) > 0)
                        SyncCustomer.ListCustomerBranch.First(T => T.CustomerBranchID == row.CustomerBranchID).Connection = row.Connection;
                }
                _ServerValidate.Customer = SyncCustomer;
                this.Button_Save.Enabled = true;
                Session["ServerValidate"] = _ServerValidate;
                Encription.CreateEncriptFile(this.PathDataMap, _ServerValidate, typeof(ServerValidate), 123456);
            }
            // Set even when nothing was checked or saved, as long as no exception came first.
            Application["DataMapChanged"] = true;
        }
        catch (Exception ex)
        {
            // The message is only read into a local, so a failure leaves the page without an error
            // shown.
            var errMsg = ex.Message;
        }
    }

    private string ComputerName
    {
        get
        {
            return Dns.GetHostName();
        }
    }
    /// <summary>
    /// Queries WMI for processor IDs; with several processors the loop keeps the last one, and with
    /// none the result is an empty string.
    /// </summary>
    private string ComputerID
    {
        get
        {
            string computerID = "";
            string queryString = "SELECT ProcessorId FROM Win32_Processor";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(queryString);
            ManagementObjectCollection moc = searcher.Get();
            foreach (ManagementObject mo in moc)
            {
                computerID = (String)mo["ProcessorId"];
            }
            return computerID;
        }
    }

    /// <summary>
    /// Sends the machine name, not an operating system name, under this property.
    /// </summary>
    private string OSFullName
    {
        get
        {
            return System.Environment.MachineName;
        }
    }
    private string OSVersion
    {
        get
        {
            return System.Environment.OSVersion.VersionString;
        }
    }
    private string OSPlatform
    {
        get
        {
            return System.Environment.OSVersion.Platform.ToString();
        }
    }
    private string ServicePack
    {
        get
        {
            return System.Environment.OSVersion.ServicePack;
        }
    }

    /// <summary>
    /// Keeps the last IPv4 address of the host; IPv6 entries are skipped, and "?" is returned when
    /// no IPv4 address exists.
    /// </summary>
    private string ComputerIP
    {
        get
        {
            string IPAddress = "?";
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    IPAddress = ip.ToString();
                }
            }
            return IPAddress;
        }
    }

    /// <summary>
    /// Checking Windows authentication clears and disables the credential boxes; SQL authentication
    /// enables them again.
    /// </summary>
    protected void rbWindowsAuth_CheckedChanged(object sender, EventArgs e)
    {
        SetTypeAuth(rbWindowsAuth.Checked);
    }
    protected void button_ApprovedCustomerBranch_Click(object sender, EventArgs e)
    {
        ApprovedCustomerBranch();
    }

    /// <summary>
    /// Stores the form's connection on the branch selected in the second list, then writes session
    /// and file.
    /// </summary>
    private void SaveDataMap()
    {

        try
        {
            // With nothing selected, SelectedValue is empty, Guid.Parse throws and the catch skips
            // the save.
            Guid CustomerBranchID = Guid.Parse(chSelectedCustomerBranch.SelectedValue);
            _ServerValidate = (ServerValidate)Session["ServerValidate"];
            // Replaces any earlier connection object for that branch rather than editing its
            // fields.
            _ServerValidate.Customer.ListCustomerBranch.First(T => T.CustomerBranchID == CustomerBranchID).Connection = new DBConnection()
            {
                ServerVersion = cmbServerVersion.Text,
                IP = txtServerName.Text,
                UserName = txtUserName.Text,
                Password = txtPassword.Text,
                DatabaseName = txtDatabaseName.Text,
                PersistSecurity = rbSQLAuth.Checked
            };
            Session["ServerValidate"] = _ServerValidate;
            Encription.CreateEncriptFile(this.PathDataMap, _ServerValidate, typeof(ServerValidate), 123456);
        }
        catch (Exception ex)
        {
            var errMsg = ex.Message;
        }
    }

    /// <summary>
    /// Loads the chosen branch's stored connection into the form. This local shadows the page field
    /// and comes straight from session.
    /// </summary>
    protected void chSelectedCustomerBranch_SelectedIndexChanged(object sender, EventArgs e)
    {
        ServerValidate _ServerValidate = (ServerValidate)Session["ServerValidate"];
        Guid CustomerBranchID = Guid.Parse(chSelectedCustomerBranch.SelectedValue);
        SyncCustomerBranch syncCustomerBranch = _ServerValidate.Customer.ListCustomerBranch.First(T => T.CustomerBranchID == CustomerBranchID);
        if (syncCustomerBranch.Connection != null)
        {
            cmbServerVersion.Text = syncCustomerBranch.Connection.ServerVersion;
            txtServerName.Text = syncCustomerBranch.Connection.IP;
            rbWindowsAuth.Checked = !syncCustomerBranch.Connection.PersistSecurity;
            rbSQLAuth.Checked = syncCustomerBranch.Connection.PersistSecurity;
            txtUserName.Text = syncCustomerBranch.Connection.UserName;
            txtPassword.Text = syncCustomerBranch.Connection.Password;
            SetTypeAuth(!syncCustomerBranch.Connection.PersistSecurity);
            txtDatabaseName.Text = syncCustomerBranch.Connection.DatabaseName;
        }
        else
        {
            // A branch with no connection yet resets the form to defaults: the first server
            // version and Windows authentication with empty fields.
            cmbServerVersion.SelectedIndex = 0;
            txtServerName.Text = "";
            rbWindowsAuth.Checked = true;
            rbSQLAuth.Checked = false;
            txtUserName.Text = "";
            txtPassword.Text = "";
            SetTypeAuth(rbWindowsAuth.Checked);
            txtDatabaseName.Text = "";
        }
    }


}
