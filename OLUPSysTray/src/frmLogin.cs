/*
 * Runs the login dialog that keeps the main window behind a user-name check and a license state
 * held in the registry. On Load, SetStringRegistryValue checks that the install keys exist,
 * advances the stored day-of-year counter, and seeds or resets the entries under RegSubkey on
 * first run or when liccnt is 1. Pressing OK (or Enter, since btnOK is the AcceptButton) validates
 * the name, reads the license type, dates and product values from RegVersion, and writes expiry
 * marks when a check fails. Only then are the name and password handed to frmMain.fmain. A
 * right-click offers a license change through frmActivation, except for installation type 3.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;

using System.Windows.Forms;
using System.Threading;                 //Added for calling External Installation with Thread Class
using System.Text;                      //Added for Date Comparison

using System.Data;                      //Added Data ADO.Net 
using System.Data.SqlClient;            //Added for SQL server support
using System.Data.OleDb;                //Added for OLEDB [Access in My case) support
using System.Security.Cryptography;     //Added for Encryption and Decryption

using Microsoft.Win32;

#endregion

namespace OLUPSysTray
{
	/// <summary>
	/// Login form. It is hidden rather than closed once the name passes validation, so it stays
	/// alive while the main form or a follow-up login dialog runs.
	/// </summary>
	public class frmLogin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Help file opened by HelpHandler, which uses the active control's Tag as the keyword to
		/// look up.
		/// </summary>
		public const string HelpFile = "UnscramblerOnline.chm";
        /// <summary>
        /// HKLM key holding liccnt, Path, ProgramPath and the two values seeded on first run; both
        /// btnOK_Click and SetStringRegistryValue create it before they read it.
        /// </summary>
        public const string RegSubkey = @"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB";
        /// <summary>
        /// HKLM key holding InstallationType, DtCon, ProductExpDt, ProductType, ProductVersion,
        /// Test and the Expired/ExpireDt marks; frmLogin_MouseDown opens the same path through a
        /// literal string, so the two must change together.
        /// </summary>
        public const string RegVersion = @"Software\ELROTIA PROCESS AS\Unscrambler-Online\2.2";   // for registry version keep it constant
        public const string RegPath = "JHJFJB";

        public static bool bLicChanBtnVisible = false;
        private System.Windows.Forms.Button btnLicenseChange;
        private System.Windows.Forms.Label lblText3;
        private System.ComponentModel.IContainer components;

        #region Local variables for Grouping of controls defined here

        //Labels
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
		/// <summary>
		/// Public so code outside the form can read or set the user name.
		/// </summary>
		public System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassword;
        
        //Buttons
        private System.Windows.Forms.Button btnCancel;

        #endregion

		#region Local Variables

		System.Windows.Forms.Label MachineId;
		
		System.Windows.Forms.Button btnOK;
		#endregion

		public frmLogin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region All Controls Defined here
		/// <summary>
		/// Builds the controls from the form's resources and wires the handlers; setting
		/// AcceptButton to btnOK is what makes Enter in either text box run btnOK_Click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.MachineId = new System.Windows.Forms.Label();
            this.btnLicenseChange = new System.Windows.Forms.Button();
            this.lblText3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Tag = "Log-in Page";
            // 
            // lblPassword
            // 
            this.lblPassword.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Tag = "Log-in Page";
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Tag = "Log-in Page";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Tag = "Log-in Page";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Tag = "Log-in Page";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // MachineId
            // 
            resources.ApplyResources(this.MachineId, "MachineId");
            this.MachineId.Name = "MachineId";
            // 
            // btnLicenseChange
            // 
            resources.ApplyResources(this.btnLicenseChange, "btnLicenseChange");
            this.btnLicenseChange.Name = "btnLicenseChange";
            this.btnLicenseChange.Click += new System.EventHandler(this.btnLicenseChange_Click);
            // 
            // lblText3
            // 
            resources.ApplyResources(this.lblText3, "lblText3");
            this.lblText3.BackColor = System.Drawing.Color.Transparent;
            this.lblText3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblText3.Name = "lblText3";
            this.lblText3.Tag = "Log-in Page";
            // 
            // frmLogin
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblText3);
            this.Controls.Add(this.btnLicenseChange);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLogin";
            this.Tag = "Log-in Page";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmLogin_MouseDown);
            this.Load += new System.EventHandler(this.frmLogin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Controls' event declaration here
		// Sent after btnOK is clicked		
		/// <summary>
		/// this function is called when the user clicks OK button on the Login screen or
		/// when the user presses ENTER key while entering the password.
		/// It verifies the user name, checks the license state stored in the registry
		/// and, when the license is valid, shows the main screen.
		/// </summary>
		/// <param name="sender">default parameter</param>
		/// <param name="e">default parameter</param>
		public void btnOK_Click(object sender, System.EventArgs e)
		{        
            string strUserName = this.txtUserName.Text;
            string strNewPasswd = this.txtPassword.Text;
            
            //Added 22-03-2004
            Registry.LocalMachine.CreateSubKey(RegSubkey);
            // The key was created just above, so OpenSubKey returns a read-only handle here rather
            // than null.
            RegistryKey rOLUP = Registry.LocalMachine.OpenSubKey(RegSubkey);
            Object oLicCount = rOLUP.GetValue("liccnt");
            
            // ToString lets a liccnt of 1 match whether it is stored as a number or as text; this
            // check stops the login before the user name is even looked at.
            if(oLicCount.ToString() =="1")
            {
                MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. e-mail USA and Canada : sales-us@vendor.example  \nAsia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example","Unscrambler-Online");
                return;
            }
			//end added 22-03-2004

            if (strUserName == "")
            {
                MessageBox.Show("Enter user name", "Unscrambler-Online");
                return;
            }

            // restrict the use of special characters as a user name

            char[] ch = strUserName.ToCharArray(0, strUserName.Length);
            // Any one of these characters anywhere in the name rejects it at once; letters and
            // digits pass.
            char[] SpecialCh = { ' ', '.', '!', '#', '@', '$', '%', '^', '&', '*', '(', ')', '_', '-', '?', '<', '>', ':', '/', '+', '~', '`', '[', ']', '{', '}', ';', '|', '\\', '=', ',', '|', '\"' };
            char[] Number    = { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };

            // Counts the digits in the name; a name made only of digits is refused below, so
            // "abc1" passes while "123" does not.
            int user_count = 0;

            for (int count = 0; count < ch.Length; count++)
            {
                for (int spcount = 0; spcount < SpecialCh.Length; spcount++)
                {
                    if (ch[count] == SpecialCh[spcount])
                    {
                        MessageBox.Show("Enter alphabets or alphanumerics only as a user name.", "Unscrambler-Online"); return;
                    }
                }
                for (int numCount = 0; numCount < Number.Length; numCount++ )
                {
                    if (ch[count] == Number[numCount])
                    {
                        user_count = user_count + 1;
                    }
                }

            }
            // Empty names were already refused above, so this equality can only hold for a
            // non-empty name that is all digits.
            if (user_count == ch.Length)
            {
                MessageBox.Show("Enter alphabets or alphanumerics only as a user name.", "Unscrambler-Online"); return;
            }

            //no error is found, all variables can be accessed by the new screen
            this.Hide();
            
            RegistryKey rU0;

            // Read-only handle; it is null when the key is missing, and then every value below
            // keeps its default.
            rU0 = Registry.LocalMachine.OpenSubKey(RegVersion);

            // If RegVersion is missing, these placeholders stay non-null but the int values stay
            // 0, so no license branch below matches and the main form is not shown.
            Object strAbsoluteDate = new Object();
            Object strDtCon   = new Object();
            Object strLicenseType = new Object();
            Object strExpiryDate = new Object();
            Object strProType = new Object();
            Object strProVersion = new Object();

            int iExpiryDate = 0;
            int iistrLicenseType = 0;
            int iDate = 0;
            int iProType = 0;
            int iProVersion = 0;

            RijndaelSimple rDecrypt = new RijndaelSimple();

            string AbsDate = null;

            // Each registry value is cast straight to int, so it must be stored as a DWORD; any
            // other kind would throw InvalidCastException.
            if (rU0 != null)
            {
                strDtCon = rU0.GetValue("DtCon");
                strLicenseType = rU0.GetValue("InstallationType");
                strExpiryDate = rU0.GetValue("ProductExpDt");
                strProType = rU0.GetValue("ProductType");
                strProVersion = rU0.GetValue("ProductVersion");

                if (strDtCon != null)
                {
                    iDate = (int)strDtCon;
                }

                if (strLicenseType != null)
                {
                    iistrLicenseType = (int)strLicenseType;

                    // Type 2 takes its date from "Absolute"; every other type takes it from
                    // "ProductDT", and for type 3 that value is compared with "Full" further down.
                    if (iistrLicenseType == 2)
                    {
                        strAbsoluteDate = rU0.GetValue("Absolute");

                    }
                    else
                    {
                        strAbsoluteDate = rU0.GetValue("ProductDT");

                    }
                }

                if (strAbsoluteDate != null)
                {
                    AbsDate = strAbsoluteDate.ToString();
                }

                if (strExpiryDate != null)
                {
                    iExpiryDate = (int)strExpiryDate;

                }

                if (strProType != null)
                {
                    iProType = (int)strProType;

                }

                if (strProVersion != null)
                {
                    iProVersion = (int)strProVersion;

                }


            }


            DateTime now = DateTime.Now;

            DateTime Now = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day);



            DateTime s = DateTime.Now;
            // Day of the year, 1 to 366; it is compared with the stored DtCon counter and the
            // ProductExpDt day number.
            int CurDay = s.DayOfYear;



            if (iistrLicenseType == 2) // for Absolute type licensing 
            {

                // AbsDate is expected to be eight digits: removing the first four leaves
                // characters 4–7 as the year.
                string strY = AbsDate.Remove(0, 4);
                int intY = Convert.ToInt32(strY);

                // Keeping the first four characters and then dropping two leaves characters 2–3 as
                // the month.
                string strM = AbsDate.Remove(4, 4);
                string M = strM.Remove(0, 2);
                int intM = Convert.ToInt32(M);

                // Keeping only the first two characters gives the day.
                string strD = AbsDate.Remove(2, 6);
                int intD = Convert.ToInt32(strD);


                DateTime AbsoluteDate = new DateTime(intY, intM, intD);

                DateTime currentDate = DateTime.Now;

                DateTime TodayDate = new DateTime(currentDate.Year, DateTime.Now.Month, DateTime.Now.Day);

                //difference in dates 
                TimeSpan dateDiff = AbsoluteDate - TodayDate;

                // Both dates carry no time of day, so the span is a whole number of days; a
                // negative value means the absolute date lies before today.
                if (dateDiff.TotalDays < 0) // checking whether the absolute expiry date has passed
                {

                    //Added For Licensing Expired message even if the License Expired in probational licensing

                    RegistryKey r1 = Registry.LocalMachine.CreateSubKey(RegVersion);
                    // These marks are read back by SetStringRegistryValue, which skips the DtCon
                    // update when ExpireDt is -1111 or -11111.
                    r1.SetValue("Expired", "Expired");
                    r1.SetValue("ExpireDt", -11111);


                    //End Added

                    MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. e-mail USA and Canada : sales-us@vendor.example  \nAsia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example", "Unscrambler-Online");

                    // A fresh login dialog is shown modally while this form stays hidden; this
                    // handler returns only after that dialog closes.
                    frmLogin fLogin = new frmLogin();
                    fLogin.ShowDialog();
                    return;
                }


            }

            if (iistrLicenseType == 2)
            {

                // Handles the turn of the year: early in a new year, when the expiry day number
                // runs past 365, the day is shifted onto the same scale. For example, day 10 with
                // an expiry of 380 becomes 375, which can still be compared with a DtCon of 360
                // from late in the previous year.
                if (CurDay < 30 && iExpiryDate > 365)
                    CurDay = 365 + CurDay;

                // DtCon holds the latest day-of-year written by SetStringRegistryValue; a current
                // day below it means the clock has moved backwards.
                if (CurDay < iDate)
                {


                    MessageBox.Show("Unscrambler-Online will not run because the system date has been changed.", "Unscrambler-Online");
                    Application.Exit();
                    return;
                }


            }

            if (iistrLicenseType == 1)
            {


                if (CurDay < 30 && iExpiryDate > 365)
                    CurDay = 365 + CurDay;

                if (CurDay < iDate)
                {


                    MessageBox.Show("Unscrambler-Online will not run because the system date has been changed.", "Unscrambler-Online");
                    Application.Exit();
                    return;
                }



                if (strExpiryDate != null)
                {

                    // Type 1 counts as expired once the day passes the expiry day, or when more
                    // than 30 days seem to remain, or when an Expired mark already exists. For
                    // example, with an expiry of 100, day 75 leaves 25 days and passes, while day
                    // 60 leaves 40 and fails.
                    if (CurDay > iExpiryDate || iExpiryDate - CurDay > 30 || rU0.GetValue("Expired") != null)
                    {

                        rU0 = Registry.LocalMachine.CreateSubKey(RegVersion);  // open for writing 
                        rU0.SetValue("Expired", "Expired");  // so that OLUPSYSTRAY starts as the license has expired
                        // This value differs from the -11111 written for absolute expiry;
                        // SetStringRegistryValue checks for both.
                        rU0.SetValue("ExpireDt", -1111);

                        MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. e-mail USA and Canada : sales-us@vendor.example  \nAsia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example", "Unscrambler-Online");

                        frmLogin fLogin = new frmLogin();
                        fLogin.ShowDialog();
                        return;



                    }
                }
            }

            if (strLicenseType != null)
            {
                // && binds tighter than ||, so this reads as type 1, type 2, or (type 3 with
                // AbsDate equal to "Full"). For type 3, AbsDate comes from "ProductDT".
                if (iistrLicenseType == 1 || iistrLicenseType == 2 || iistrLicenseType == 3 && AbsDate == "Full")
                {
                    // Type 1 always opens the main form; types 2 and 3 open it only when
                    // ProductType is 33 and ProductVersion is 4.
                    if ((iProType == 33 && iProVersion == 4) || iistrLicenseType == 1)
                    {
                        // even if the value of passwd is empty, it will be passed on
                        try
                        {
                            // in any other case this form is ready to be displayed		
                            frmMain.fmain.SetUserName(strUserName, strNewPasswd);
                            // Any exception from SetUserName or Show is swallowed, and the login
                            // form stays hidden.
                            frmMain.fmain.Show();

                        }
                        catch
                        {
                            //do nothing.
                        }
                    }
                }
            }
        }

        #endregion

        #region Execute/Exit the Assembly Download Form using MENU items

        private void frmLogin_Load(object sender, System.EventArgs e)
		{
            // Runs on every Load, so the install checks and the DtCon update happen before the
            // user can press OK.
            SetStringRegistryValue();		// used to store the path value from program code to the registry
		}

		/// <summary>
		/// new helphandler has been added for this form
		/// this is to take the text into account from the Tag property
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="hlpevent"></param>
		private void HelpHandler(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			string strText;
			try
			{
				// Throws, and falls back to an empty keyword, when there is no active control or
				// its Tag is null.
				strText = this.ActiveControl.Tag.ToString();
			}
			catch
			{
				strText = "";
			}
			
            Help.ShowHelp(this, HelpFile, HelpNavigator.KeywordIndex, strText);			
			// Marking the event handled stops the request from going on to the parent's help
			// handling.
			hlpevent.Handled = true;
		}
        #endregion

        private void btnLicenseChange_Click(object sender, System.EventArgs e)
        {
        }

        private void frmLogin_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {
                // Opens the same key as RegVersion, but for writing; it creates the key if it is
                // missing.
                RegistryKey r1 = Registry.LocalMachine.CreateSubKey(@"Software\ELROTIA PROCESS AS\Unscrambler-Online\2.2");
                object Installtype = new object();
                Installtype = r1.GetValue("InstallationType");
                // Installation type 3 gets no context menu, and any menu attached earlier is
                // removed.
                if (Installtype.ToString().Equals("3"))
                {
                    ContextMenu = null;
                    return;
                }
                
                // A new menu is built on every right-click and set as the form's ContextMenu,
                // replacing the one from the previous click.
                ContextMenu myContextMenu = new ContextMenu();
                myContextMenu.MenuItems.Add("Change License...",new EventHandler(ChangeLicense));
                
                this.ContextMenu = myContextMenu;

                myContextMenu.Show(sender as Control, new Point(e.X, e.Y));
            }
        }

        private void ChangeLicense(object sender, System.EventArgs e)
        {
            // bYetNotActivated and bLicenseChangeOptionClicked are fields of frmActivation; only
            // their assignment is visible here.
            frmActivation frmact = new frmActivation();
            // Both flags are set before Show, so they are in place when the form opens.
            frmact.bYetNotActivated = true;
            frmact.bLicenseChangeOptionClicked = true;   //frmLogin has sent license key chang option clicked =true to frmActivation
            // Shown beside this form, not as its dialog: under Mono, Application.Exit in a dialog
            // (Cancel, a refused key) closes every form but ends only the dialog's loop, and this
            // form's loop would go on with no window. This form waits disabled, as a dialog's owner.
            this.Enabled = false;
            frmact.FormClosed += new FormClosedEventHandler(frmact_FormClosed);
            frmact.Show(this);
            
        }

        /// <summary>
        /// Runs however the activation form closes, so this form never stays disabled.
        /// </summary>
        private void frmact_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Enabled = true;
        }


        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Ends the whole application, not just this dialog.
            Application.Exit();
        }


        /// <summary>
        /// this function will store string path  in the registry, which will used on systray to 
        /// start Start/Stop the online updations
        /// needed by systray ,need to have the path in the registry.
        /// </summary>	
        public void SetStringRegistryValue()
        {
            // Writable handle that also creates the key; the read-only handle opened next is used
            // for the lookups.
            RegistryKey rOLUP = Registry.LocalMachine.CreateSubKey(RegSubkey);

            RegistryKey rOLUP_Read = Registry.LocalMachine.OpenSubKey(RegSubkey);

            // When this key is missing the install counts as broken: a message is shown and the
            // application exits.
            RegistryKey rVer = Registry.LocalMachine.OpenSubKey(RegVersion);

            Object oTest = new Object();
            Object oExpireDt = new Object();

            Object oInstallationType = new Object();
            Object oDtCon = new Object();

            int iExpireDt = 0;
            int iDtCon = 0;

            int intDay = DateTime.Now.DayOfYear;

            if (rVer != null)
            {
                oTest = rVer.GetValue("Test");
                oExpireDt = rVer.GetValue("ExpireDt");

                oInstallationType = rVer.GetValue("InstallationType");
                oDtCon = rVer.GetValue("DtCon");

                if (oExpireDt != null)
                {
                    iExpireDt = (int)oExpireDt;
                }

            }
            else
            {
                MessageBox.Show("Installation is not properly done. Please install the application again.", "Unscrambler-Online");
                Application.Exit();
                return;
            }

            // The DtCon bookkeeping is skipped when Test holds the fixed string or ExpireDt
            // carries either expiry mark; a missing Test value outside those cases also counts as
            // a broken install.
            if ((string)oTest != "1:1:1970" && iExpireDt != -1111 && iExpireDt != -11111)
            {
                if (oTest == null)
                {
                    MessageBox.Show("Installation is not properly done. Please install the application again.", "Unscrambler-Online");
                    Application.Exit();
                    return;
                }

                //SET Registry for intDay
                if ((int)oInstallationType == 1 || (int)oInstallationType == 2)
                {
                    if (oDtCon != null)
                    {
                        iDtCon = (int)oDtCon;
                    }

                    // A stored 365 is reset to 0 so the counter can start again in a new year. For
                    // example, a stored 365 and today's day 5 writes 5, while a stored 200 and
                    // today's day 150 writes nothing.
                    if (iDtCon == 365)
                    {
                        iDtCon = 0;
                    }

                    // DtCon only ever moves forward, which is what the clock-rollback check in
                    // btnOK_Click relies on.
                    if (intDay > iDtCon)
                    {
                        rVer = Registry.LocalMachine.CreateSubKey(RegVersion);
                        rVer.SetValue("DtCon", intDay);

                    }
                }
            }


            // Both values are read before anything is written, so the later test on oValueStr
            // reflects the state before this call.
            Object oRegCnt = rOLUP_Read.GetValue("liccnt");
            Object oValueStr = rOLUP_Read.GetValue("starik");

            // No liccnt means the values were never seeded: defaults are written from the current
            // working directory, so the stored paths depend on where the process was started.
            if (oRegCnt == null)
            {
                string appPath = Environment.CurrentDirectory;
                RegistryEntry objRegEntry = new RegistryEntry(appPath);
                objRegEntry.ReadSystemFileInfo();

                string str = Environment.CurrentDirectory;
                rOLUP.SetValue("liccnt", 0);
                rOLUP.SetValue("Path", str + @"\OLUP.SYS");
                rOLUP.SetValue("ProgramPath", str);

                rOLUP.SetValue("starik", "CAMOPROCESS");
                rOLUP.SetValue("xtarik", "gjgdfdfffff");

                // A non-empty m_ExpDate hands the expiry setup to RegistryEntry.SetExpiryDate. An
                // empty one rewrites the paths and, only if the two seeded values already existed
                // before this call, removes them.
                if (objRegEntry.m_ExpDate != "")
                {
                    objRegEntry.SetExpiryDate();
                }
                if (objRegEntry.m_ExpDate == "") //to write registry entries ,if they are missing in the registry .
                {
                    rOLUP.SetValue("liccnt", 0);
                    rOLUP.SetValue("Path", str + @"\OLUP.SYS");
                    rOLUP.SetValue("ProgramPath", str);

                    if (oValueStr != null)
                    {
                        rOLUP.DeleteValue("starik", true);
                        rOLUP.DeleteValue("xtarik", true);
                    }
                }
            }
            else if (oRegCnt.Equals(1))
            {
                string appPath = Environment.CurrentDirectory;
                RegistryEntry objRegEntry = new RegistryEntry(appPath);
                objRegEntry.ReadSystemFileInfo();

                string str = Environment.CurrentDirectory;
                // With no expiry date found, liccnt is reset to 0, which clears the expired state
                // that btnOK_Click refuses at its first check.
                if (objRegEntry.m_ExpDate == "") //to write registry entries ,if they are missing in the registry .
                {
                    rOLUP.SetValue("liccnt", 0);
                    rOLUP.SetValue("Path", str + @"\OLUP.SYS");
                    rOLUP.SetValue("ProgramPath", str);

                    if (oValueStr != null)
                    {
                        rOLUP.DeleteValue("starik", true);
                        rOLUP.DeleteValue("xtarik", true);
                    }
                }
            }
        }
	}

}	/* end of OLUPSysTray */
