/*
 * Gates start-up on a license kept under HKEY_LOCAL_MACHINE: Main allows a single running
 * instance, asks IsActivated and HasExpired whether the stored license is usable, and then opens
 * frmLogin either directly or after the activation form. The form shows a machine code from the
 * native SerialKeyInfo library and checks an entered key through that library. It then writes the
 * licence kind, version, product type and day-of-year counters into the RegVersion key. HasExpired
 * and SetStringRegistryValue read those values back, so their names and integer types must stay in
 * step. RijndaelSimple wraps password-based CBC encryption of strings to and from Base64.
 */
namespace OLUPSysTray
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Security.Cryptography;

	// The licence kinds a serial key carries, as stored in the registry value InstallationType.
	public enum InstallationType
	{
		Trial = 1,
		Absolute = 2,
		Full = 3
	};

	/// <summary>
	/// Serves both as the program entry point and as the activation dialog; its static helpers run
	/// before any form exists.
	/// </summary>
	public  class frmActivation : System.Windows.Forms.Form
	{
		#region data members	
			/// <summary>
			/// Key that holds the liccnt, Path, ProgramPath, starik and xtarik bookkeeping values
			/// written by SetStringRegistryValue.
			/// </summary>
			public const string	RegSubkey = @"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB";
			/// <summary>
			/// Key that holds the license state: Test, InstallationType, ExpireDt, Expired, DtCon,
			/// ProductExpDt, Absolute and SerialKeyInfo.
			/// </summary>
			public const string RegVersion = @"Software\ELROTIA PROCESS AS\Unscrambler-Online\2.2";
			public const string	RegPath = "JHJFJB";
			/// <summary>
			/// Main sets this when an activated license has expired; it makes btnActivate_Click
			/// refuse a trial key and keeps SetStringRegistryValue from jumping straight to
			/// frmLogin.
			/// </summary>
			public bool bYetNotActivated = false;
			/// <summary>
			/// Native routines used for key checks; the code below treats a non-zero return from
			/// the isValid calls as rejection and reads results back through the char buffers and
			/// ref ints.
			/// </summary>
			[DllImport("SerialKeyInfo")]
			static extern int generateHardwareKey([In, Out]char[]  key);
			[DllImport("SerialKeyInfo")]
			static extern int getTypeOfInstallation(char[]  key,ref int type);
			[DllImport("SerialKeyInfo")]
			static extern int getExpiryDate(char[]  key,[In, Out]char[] date);
			[DllImport("SerialKeyInfo")]
			static extern int isValidSerialKey(char[]  pszSerialKey);
			[DllImport("SerialKeyInfo")]
			static extern int isValidHardwareKey(char[] pszSerialKey,char[]  pszHardwareKey);
			[DllImport("SerialKeyInfo")]
			static extern int getProductType(char[]  key,ref int itype);
			[DllImport("SerialKeyInfo")]
			static extern int getProductVersion(char[]  key,ref int iProductVersion);
			public static bool bLicChanBtnVisible = false;
			/// <summary>
			/// Held in a static field so the named mutex stays referenced, and so owned, for as
			/// long as Main runs.
			/// </summary>
			private static Mutex s_Mutex;
			public bool bLicenseChangeOptionClicked = false;
			/// <summary>
			/// Set by IsActivated to record whether the RegVersion key exists at all; Main reads it
			/// only after calling IsActivated.
			/// </summary>
			public static bool isInstallationDone=false;
			private System.ComponentModel.IContainer components = null;
			private System.Windows.Forms.Button btnActivate;
			private System.Windows.Forms.Button btnObtain;
			private System.Windows.Forms.Label lblText2;
			private System.Windows.Forms.Label lblText1;
			private System.Windows.Forms.TextBox txtMachineId;
			private System.Windows.Forms.TextBox txtLicenseKey;
			private System.Windows.Forms.Label lblMachineID;
			private System.Windows.Forms.Label lblSerialKey;
			private System.Windows.Forms.Button btnCancel;
			
		#endregion
		/// <summary>
		/// WinForms needs a single-threaded apartment for the message loop and the shell browser
		/// launch.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Do not allow more than one instance of the Unscrambler-Online to run concurrently
			s_Mutex = new Mutex(true, "Unscrambler-Online");

			// The constructor asks for initial ownership; a zero timeout wait succeeds only when
			// this process owns the name, so a second launch falls through to the warning.
			if (s_Mutex.WaitOne(0, false))
			{
				// IsActivated must run before isInstallationDone is read below, because it is what
				// sets that flag.
				bool activated = IsActivated();
				if (activated)
				{

					// Post 2.2 trial key exipry check 
					// Trial key should expire after 30 days from now without timer checking for expiry
					// while the application is up and running
					bool expired = HasExpired();
					if (expired)
					{
						MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. \n e-mail USA and Canada : sales-us@vendor.example  \n Asia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example","Unscrambler-Online");
						// The two flags make the form behave as a license change: a trial key is
						// refused and SetStringRegistryValue does not open frmLogin by itself.
						frmActivation activationcheck = new frmActivation();
						activationcheck.bYetNotActivated = true;
						activationcheck.bLicenseChangeOptionClicked =true;
						Application.Run(activationcheck);
						// Expiry is read again after the dialog closes, so the login form opens
						// only if a new key actually replaced the expired state.
						expired = HasExpired();
						if (!expired)
						{
							Application.Run(new frmLogin());
						}
					}
					else
					{
						Application.Run(new frmLogin());
					}
				}
				else
				{
					// IsActivated found no RegVersion key, so there is nothing to activate
					// against.
					if (!isInstallationDone) // if not installed registry values yet
					{
						Application.Exit();
						return;
					}
				
					// Post 2.2 : trial key exipry check
					// Trial key should expire after 30 days from now without timer checking for expiry
					// while the application is up and running
					bool expired = HasExpired();
					if(expired)
					{
						MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. \n e-mail USA and Canada : sales-us@vendor.example  \n Asia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example","Unscrambler-Online");
					}			
					// Display frmActivation on 1st run of the system (OR) trial key expired over
					Application.Run(new frmActivation());	

					// Re-read after the dialog, since an invalid key or Cancel leaves the stored
					// state as it was.
					activated = IsActivated();
					// This check is for if the user has entered  anyinvalid serialkey
					// previously activated state wins
					if (activated)
					{	
						Application.Run(new frmLogin());
					}
				}
			}
			else
			{
				// Only one button is offered, so this test always holds and the process simply
				// ends.
				if (MessageBox.Show("The Unscrambler-Online is currently running on your machine.\nYou are allowed to have one instance of the application per machine.\n\nThe first instance has been activated", "Unscrambler-Online", System.Windows.Forms.MessageBoxButtons.OK) == System.Windows.Forms.DialogResult.OK)
				{
					// Do nothing.
				}
			}

		}
		/// <summary>
		/// Decides expiry from registry values alone: an Expired marker wins, then trial licences
		/// compare today's day of year with ProductExpDt and absolute licences compare today with a
		/// stored ddMMyyyy date; full licences and missing values report not expired.
		/// </summary>
		private static bool HasExpired()
		{
			bool status = false;
			RegistryKey regkey =  Registry.LocalMachine.OpenSubKey(RegVersion);
			object institype = regkey.GetValue("InstallationType");
			object dtCon = regkey.GetValue("DtCon");
			object productExpDt = regkey.GetValue("ProductExpDt");
			object checkExpiry = regkey.GetValue("Expired");
			
			int iDayOfYear = System.DateTime.Now.DayOfYear;
			if((checkExpiry != null) && checkExpiry.ToString() == "Expired")
			{
				return true;
			}
			else if(institype != null)
			{
				// Trial: e.g. ProductExpDt 45 and today is day 50, so 50 > 45 returns true after
				// storing 50 in DtCon.
				if((int)institype == 1)
				{
					if( (dtCon != null) && (productExpDt != null) )
					{
						int productExpDtNo			= (int)productExpDt;
						int todayNo					= (int)dtCon;
						// A stored 365 is treated as 0, so any day of the year counts as past it.
						if(productExpDtNo == 365)
						{
							productExpDtNo	=	0;
						}
						if(iDayOfYear > productExpDtNo)
						{							
							// CreateSubKey reopens the key writable; the handle from OpenSubKey
							// above is read-only.
							regkey = Registry.LocalMachine.CreateSubKey(RegVersion);							
							regkey.SetValue("DtCon",iDayOfYear);
							return true;
						}
					}
				}
				else if((int)institype == 2)
				{
					// Absolute licences keep their end date as an eight-character ddMMyyyy string.
					object absoluteDt = regkey.GetValue("Absolute");
					if((dtCon != null) && (absoluteDt != null))
					{
						// converting absoluteDt to DateTime
						int tmpDD		=	System.Convert.ToInt32(absoluteDt.ToString().Substring(0,2));
						// For "15062030" the slices give day 15, month 6 and year 2030; a shorter
						// string throws here.
						int tmpMM		=	System.Convert.ToInt32(absoluteDt.ToString().Substring(2,2));
						int tmpYY		=	System.Convert.ToInt32(absoluteDt.ToString().Substring(4,4));
					
						DateTime newAbsoluteDT		=	new DateTime(tmpYY,tmpMM,tmpDD);
					
						// Comparing against Today keeps the end date itself usable; expiry starts
						// the following day.
						if(System.DateTime.Today > newAbsoluteDT)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
			}
			return status;
		}
	
		public	frmActivation()
		{
			InitializeComponent();
		}
		
	/// <summary>
	/// Checks the entered key through the native library and, when it passes, writes the licence
	/// state to RegVersion and closes the form; every rejection shows a message and leaves the form
	/// open.
	/// </summary>
	private void btnActivate_Click(object sender, System.EventArgs e)
	{
			
		// A fixed key that skips every native validity check below and is always stored as a
		// trial.
		string firsttimekey = "TRIAL-KEY-PLACEHOLDER";
		string licensekey = txtLicenseKey.Text ;
		if(licensekey == "")
		{
			MessageBox.Show("Please enter a valid serialkey.","Unscrambler-Online");
			return;
		}	
		char[] machinecode= new char[30];

		string serialKeystr = new string(machinecode);
		#region code to get machine id from dll

		// The date buffer is pre-filled with today's ddMMyyyy so it already has eight characters
		// before getExpiryDate overwrites it.
		string dt = new string('\0', 30);
		System.DateTime todayDate = System.DateTime.Now;
		dt = todayDate.ToString("ddMMyyyy");
		char[] date = new char[8];
		date = dt.ToCharArray();

		
	
         // The machine code is eight characters long, matching what SetStringRegistryValue shows
         // in txtMachineId.
         char[] sz = new char[8];
		 generateHardwareKey(sz);
		 serialKeystr = new string(sz);
	  
		char[] hkey = new char[8];
		hkey = serialKeystr.ToCharArray();
		char[] key = new char[30];
		key = licensekey.ToCharArray();
	
	
		#endregion		
		
		int itype = 0;
		// The key must match this machine's hardware code; zero from the library means it does.
		if((isValidHardwareKey(key,hkey) != 0)  && (licensekey != firsttimekey))
		{
			MessageBox.Show("This is not a valid serialkey. Please verify the key you have entered.","Unscrambler-Online");
			return;
		}		

		else
		{
			getProductType(key,ref itype);
			// The product type must be 33, the same value the Obtain button sends as pid.
			if((itype != 33) && (licensekey != firsttimekey))
			{
				MessageBox.Show("This is not a valid serialkey. Please verify the key you have entered.","Unscrambler-Online");
				return;
			}
		}
		int type = 0;
		getTypeOfInstallation(key,ref type);
		// Only the three InstallationType values are accepted.
		if((type > 3) || (type < 1))
		{
			if((licensekey != firsttimekey))
			{
				MessageBox.Show("This is not a valid serialkey. Please verify the key you have entered.","Unscrambler-Online");
				return;
			}
		}
		
		int iProductVersion = 0;
		getProductVersion(key, ref iProductVersion);
		// The version must be 4, the same value the Obtain button sends as ver.
		if((iProductVersion != 4) && (licensekey != firsttimekey))
		{
				MessageBox.Show("This is not a valid serialkey. Please verify the key you have entered.","Unscrambler-Online");
				return;
		}	

		if((isValidSerialKey(key) != 0) && (licensekey != firsttimekey))
		{
			MessageBox.Show("This is not a valid serialkey. Please verify the key you have entered.","Unscrambler-Online");
			return;
		}
		// Fills date with the key's expiry in ddMMyyyy form, parsed into year, month and day
		// below.
		getExpiryDate(key,date);
		string expirydate = new string(date);

		#region code to "Install" and save into registry

					// CreateSubKey opens the key for writing and creates it if missing, so regkey
					// is not null afterwards.
					RegistryKey regkey = Registry.LocalMachine.CreateSubKey(RegVersion);
			object test = new object();
			object isexpired = new object();
			object dtExpire = new object();
			object instooptions = new object();
			object xSerialKeyInfo = new object();
			object expiryDate = new object();
			if(regkey != null)
			{
				test = regkey.GetValue("Test");
				isexpired = regkey.GetValue("Expired");				
				dtExpire	=	regkey.GetValue("ExpireDt");
				instooptions = regkey.GetValue("InstallationType");
				xSerialKeyInfo = regkey.GetValue("DtCon");
			}

			RijndaelSimple rs = new RijndaelSimple();
			
			DateTime dtToday			=	System.DateTime.Now;
			int iDayToday				=	dtToday.DayOfYear;
			string oneMonth				=	"";
			string validfrom			=	"";
			string validto				=	"";
			validfrom					=	expirydate.Substring(4,4);
			
			// Slices of ddMMyyyy: characters 4 to 7 give the year, 2 to 3 the month and 0 to 1 the
			// day.
			int iIntervalHigher				=	System.Convert.ToInt32(validfrom);
			validfrom					=	expirydate.Substring(2,2);
			int iIntervalSmaller			=	System.Convert.ToInt32(validfrom);
			
			validto						=	expirydate.Substring(0,2);
			int iIntervalSmaller1			=	System.Convert.ToInt32(validto);
			DateTime dd = System.DateTime.Now;
            DateTime dtNew				=	new DateTime(dd.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
			// calculate date difference ..
			DateTime dtNew1				=	new DateTime(iIntervalHigher,iIntervalSmaller,iIntervalSmaller1);
			
			// Days from today's date to the key's expiry; e.g. today 1 March and expiry 21 March
			// give 20.
			TimeSpan t					=	dtNew1 - dtNew;
			string todayVal					=	"";
			todayVal						=	iDayToday.ToString();

			// Trial keys run 30 days from today's day of year; e.g. day 100 gives 130.
			int iMnth							= 30;
			oneMonth						=	iMnth.ToString();
			int iDays						=	0;
			if(type == 1)
			{
				if(bYetNotActivated)
				{
					MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
					Application.Exit();
				}
				if(dtExpire != null)
				{
					// ExpireDt values of -1111 and -11111 are the states in which a trial key is
					// refused.
					if((int)dtExpire == -1111)	// trial key cannot be reenetered while the timer is on
					{
						MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
						return;
					}
					else if((int)dtExpire == -11111)	// trial key cannot be reenetered 
					{
						MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
						return;
					}
					else
					{
						iDays					=	iDayToday + iMnth;
					}
				}
				else
				{
					iDays						=	iDayToday + iMnth;
				}		
			}
			else if(type == 2)
			{
				if(bYetNotActivated)
				{
					// When a stored absolute licence is being replaced, the same key string cannot
					// be entered again.
					if((int)instooptions == 2)
					{
						object ssxSerialKeyInfo = regkey.GetValue("SerialKeyInfo");
						if(ssxSerialKeyInfo != null)
						{
							string strxSerialKeyInfo		=	ssxSerialKeyInfo.ToString();
							if(strxSerialKeyInfo == licensekey)
							{
								MessageBox.Show("Absolute key cannot be re-entered. Please verify the key you have entered.","Unscrambler-Online");
								return;
							}
						}
					}
					if(((int)instooptions != 1) && ((int)instooptions != 2))
					{
						Application.Exit();
					}
				
				}
			
				// Absolute: today's day of year plus days left; e.g. day 100 and 20 days left give
				// 120.
				iDays						=	iDayToday + (int)t.TotalDays;

			}		
			else if(licensekey == firsttimekey)
			{
				if(bYetNotActivated)
				{
					MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
					Application.Exit();
					return;
				}
				if(dtExpire != null)
				{
					if((int)dtExpire == -1111)	// trial key cannot be reenetered while the timer is on
					{
						MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
						return;
					}
					else if((int)dtExpire == -11111)	// trial key cannot be reenetered 
					{
						MessageBox.Show("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.","Unscrambler-Online");
						return;
					}
					else
					{
						iDays						=	iDayToday + iMnth;
					}
				}
				else
				{
					iDays						=	iDayToday + iMnth;
				}		

			}
			else
			{
				// Full licences and other types carry no day counter.
				iDays						=	-111;
			}
			// State is written only on a first install (Test still holds its initial marker),
			// after an ExpireDt was set, or when Main flagged an expired licence.
			if(((string)test == "1:1:1970") || (dtExpire != null) || (bYetNotActivated))
			{
				// Overwriting the marker makes IsActivated stop treating the installation as
				// fresh.
				regkey.SetValue("Test","21/08/2006");
				if(licensekey == firsttimekey)
				{
					type		=	(int)InstallationType.Trial;
				}
				regkey.SetValue("InstallationType",type);
				
				regkey.SetValue("ProductVersion",iProductVersion);

				regkey.SetValue("ProductType",itype);

				regkey.SetValue("SerialKeyInfo",licensekey);
				// The trial window is written only when no licence kind or Expired value existed
				// before, so a trial cannot be restarted over earlier state.
				if(((int)type == (int)InstallationType.Trial ) && (instooptions == null) && (isexpired == null))
				{

					regkey.SetValue("ProductExpDt",iDays);

					regkey.SetValue("DtCon",iDayToday);
				}
				if((int)type == (int)InstallationType.Absolute)
				{
					regkey.SetValue("Absolute",expirydate);
					regkey.SetValue("DtCon",iDayToday);
				}
				if((int)type == (int)InstallationType.Full)
				{
					regkey.SetValue("ProductDT","Full");

				}	
				bYetNotActivated	=	false;
			}
			regkey = Registry.LocalMachine.CreateSubKey(RegVersion);
			// When ExpireDt was set, a paid key clears it and marks the state as continued; a
			// trial key stops here if the state is already Expired.
			if(dtExpire != null)
			{
				if(((int)type == ((int)InstallationType.Absolute)) || ((int)type == ((int)InstallationType.Full)))
				{	
					regkey.SetValue("Expired","continue");
					regkey.DeleteValue("ExpireDt");
				}
				else
				{
					if((string)regkey.GetValue("Expired") == "Expired")
					{
						MessageBox.Show("This license has expired now. Please contact ELROTIA if you want to extend the license. e-mail USA and Canada : sales-us@vendor.example  \nAsia : sales-asia@vendor.example \n Rest of the world : sales@vendor.example","Unscrambler-Online");
						return; 
					}	
				}
			}

		#endregion
				
			this.Close();
		}
		/// <summary>
		/// Reports whether RegVersion holds a usable licence kind, and records in
		/// isInstallationDone whether that key exists.
		/// </summary>
		static bool IsActivated()
		{
			// Creating RegSubkey here means SetStringRegistryValue can later read liccnt from it
			// without a null key.
			RegistryKey regkeyocheck	=	Registry.LocalMachine.CreateSubKey(RegSubkey);	
			RegistryKey readregkeyocheck	=	Registry.LocalMachine.OpenSubKey(RegSubkey);	
			
			RegistryKey readregkey	=	Registry.LocalMachine.OpenSubKey(RegVersion);	

			object test	=	new object();
			object dtExpire	=	new object();
			object instooptions	=	new object();
			object xSerialKeyInfo	=	new object();
			int iExpiryDt	=	0;
			char[]  key	=	new char[8];
			generateHardwareKey(key);
			int iDayOfYear	=	System.DateTime.Now.DayOfYear;
		

			if(readregkey != null)
			{
				isInstallationDone	=	true;
				test	=	readregkey.GetValue("Test");
				dtExpire	=	readregkey.GetValue("ExpireDt");
				instooptions	=	readregkey.GetValue("InstallationType");
				xSerialKeyInfo	=	readregkey.GetValue("DtCon");
				if(dtExpire != null)
				{
					iExpiryDt	=	(int)dtExpire;
				}

				// The initial Test marker means no key has been entered yet.
				if((string)test == "1:1:1970")
				{
					return false;
				}
				if((iExpiryDt == -1111) || (iExpiryDt == -11111))
				{
					return false;
				}
				// A missing Test value means the installer did not write its markers.
				if(test == null)
				{
					MessageBox.Show("Installation is not properly done. Please install the application again","Unscrambler-Online");
					Application.Exit();
				}
				else if((int)instooptions == (int)InstallationType.Trial)
				{
					return true;
				}
				else if ((int)instooptions == (int)InstallationType.Absolute)
				{
					return true;
				}
				else if((int)instooptions == (int)InstallationType.Full)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				isInstallationDone	=	false;
				MessageBox.Show("Installation is not properly done. Please install the application again.","Unscrambler-Online");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Opens the license request page in the default browser with this machine's code and the
		/// product values 33 and 4; if the shell launch throws, it retries with iexplore and the
		/// same address.
		/// </summary>
		private void btnObtain_Click(object sender, System.EventArgs e) 
		{
			System.Diagnostics.Process activation = new System.Diagnostics.Process(); 
			char[]  key	=	new char[8];
			string serialKeystr	=	"";
			generateHardwareKey(key);
			serialKeystr	=	new string(key);


			try
			{
				System.Diagnostics.Process.Start("http://www.vendor.example/rt/License?mc=" + serialKeystr + "&pid=33&ver=4");
			}
			// Defense against 'File or assembly name iexplore.exe not found'
			catch (System.ComponentModel.Win32Exception)
			{
				System.Windows.Forms.MessageBox.Show("There was a problem in launching the default browser. The default browser could not be found.\nThe requested page will be opened in Internet Explorer.","Unscrambler-Online");

				// Try again using Internet Explorer
				activation.StartInfo.FileName	=	"iexplore";
				activation.StartInfo.Arguments	=	"http://www.vendor.example/rt/License?mc=" + serialKeystr + "&pid=33&ver=4";
				activation.Start();
			}
			catch(System.Exception)
			{
				// Try again using Internet Explorer
				activation.StartInfo.FileName	=	"iexplore";
				activation.StartInfo.Arguments	=	"http://www.vendor.example/rt/License?mc=" + serialKeystr + "&pid=33&ver=4";
				activation.Start();
			}
		}
	
		/// <summary>
		/// Runs on form load: shows the machine code, refreshes DtCon for trial and absolute
		/// licences, opens frmLogin when the form is not in licence-change mode, and initialises
		/// the liccnt bookkeeping in RegSubkey.
		/// </summary>
		public void SetStringRegistryValue()
		{
			RegistryKey regkey = Registry.LocalMachine.CreateSubKey(RegSubkey);
			RegistryKey readregkey	=	Registry.LocalMachine.OpenSubKey(RegSubkey);
			RegistryKey readregkeyversioning	=	Registry.LocalMachine.OpenSubKey(RegVersion);
			object test	=	new object();
			object dtExpire	=	new object();
			object instooptions	=	new object();
			object dtCon	=	new object();
			int iExpiryDt	=	0;
			int iProductExpDt	=	0;
			char[]  key	=	new char[8];

			generateHardwareKey(key);
			txtMachineId.Text = new string(key);

			int iDayOfYear	=	System.DateTime.Now.DayOfYear;
			if(readregkeyversioning != null)
			{
				test	=	readregkeyversioning.GetValue("Test");
				dtExpire	=	readregkeyversioning.GetValue("ExpireDt");
				instooptions	=	readregkeyversioning.GetValue("InstallationType");
				dtCon	=	readregkeyversioning.GetValue("DtCon");
				if(dtExpire != null)
				{
					iExpiryDt	=	(int)dtExpire;
				}

			}
			else
			{
				MessageBox.Show("Installation is not properly done. Please install the application again.","Unscrambler-Online");
				Application.Exit();
				return;
			}
			// Skipped while the installation still has its initial marker or a blocking ExpireDt
			// value, in which case the form stays up for a key.
			if((((string)test != "1:1:1970") && (iExpiryDt != -1111) && (iExpiryDt != -11111)))
			{
				if(test == null)
				{
					MessageBox.Show("Installation is not properly done. Please install the application again.","Unscrambler-Online");
					Application.Exit();
					return;
				}
				else if((int)instooptions == 1 || (int)instooptions == 2)
				{
					if(dtCon != null)
					{ 
						iProductExpDt			=	(int)dtCon;
						// As in HasExpired, 365 is mapped to 0 so any day of the year counts as
						// later.
						if(iProductExpDt == 365)
							iProductExpDt	=	0;
					}
					// Moves DtCon forward to today; from here on regkey points at RegVersion
					// rather than RegSubkey.
					if(iDayOfYear> iProductExpDt)
					{
						regkey = Registry.LocalMachine.CreateSubKey(RegVersion);							

						regkey.SetValue("DtCon",iDayOfYear);
					}
				}
				if(!bYetNotActivated)
				{
					
					// The login form is shown modally from the load handler after this form is
					// closed.
					frmLogin log	=	new frmLogin();
					this.Close();
					log.ShowDialog();
				}
			}
			// readregkey was opened on RegSubkey, which IsActivated or the CreateSubKey above has
			// already created.
			object liccnt = readregkey.GetValue("liccnt");

			// Read before any writes below, so it tells whether starik existed before this call.
			object starik = readregkey.GetValue("starik");
			
			// First run: RegistryEntry reads file information from the working directory, and the
			// default values are written before its expiry is checked.
			if(liccnt == null)
			{
				string strPath = Environment.CurrentDirectory;
				RegistryEntry rgetReg = new RegistryEntry(strPath);
				rgetReg.ReadSystemFileInfo();
				string d = Environment.CurrentDirectory;
				regkey.SetValue("liccnt", (int)0);
				regkey.SetValue("Path", d + @"\OLUP.SYS");
				regkey.SetValue("ProgramPath",d);
				regkey.SetValue("starik", "CAMOPROCESS");
				regkey.SetValue("xtarik", "gjgdfdfffff");
				if(rgetReg.m_ExpDate != "")
				{
					rgetReg.SetExpiryDate();
				}
				// With no expiry date, the counters are reset, and starik and xtarik are removed
				// only if they existed before this call.
				if(rgetReg.m_ExpDate == "")
				{
					regkey.SetValue("liccnt",(int)0);
					regkey.SetValue("Path", d + @"\OLUP.SYS");
					regkey.SetValue("ProgramPath",d);
					if(starik !=null)
					{
						regkey.DeleteValue("starik", true);
						regkey.DeleteValue("xtarik", true);
						return;
					}
						
				}
			}
			else if(liccnt.Equals(1))
			{
				string strPath = Environment.CurrentDirectory;
				RegistryEntry rgetReg = new RegistryEntry(strPath);
				rgetReg.ReadSystemFileInfo();
				string d = Environment.CurrentDirectory;
				if(rgetReg.m_ExpDate == "")
				{
					regkey.SetValue("liccnt",(int)0);
					regkey.SetValue("Path", d + @"\OLUP.SYS");
					regkey.SetValue("ProgramPath",d);
					if(starik !=null)
					{
						regkey.DeleteValue("starik", true);
						regkey.DeleteValue("xtarik", true);
					}

				}
			}
		}
		private void Layoutmanager(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Calling Activate on every layout pass keeps the dialog in front while it is shown.
			Activate();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Ends the whole message loop, so Main returns without opening frmLogin unless the
			// stored state is already activated.
			Application.Exit();
		}

		private void frmActivation_Load(object sender, System.EventArgs e)
		{
			
			SetStringRegistryValue();
		}

		protected override void Dispose(bool disposing)
		{
			// Releases designer-created components only on an explicit dispose, not when called
			// from a finalizer.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the dialog: Activate is the AcceptButton so Enter submits the key, the key box
		/// accepts up to 30 characters to match the native buffers, and Load triggers
		/// SetStringRegistryValue.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivation));
			this.btnActivate = new System.Windows.Forms.Button();
			this.btnObtain = new System.Windows.Forms.Button();
			this.lblText2 = new System.Windows.Forms.Label();
			this.lblText1 = new System.Windows.Forms.Label();
			this.txtMachineId = new System.Windows.Forms.TextBox();
			this.txtLicenseKey = new System.Windows.Forms.TextBox();
			this.lblMachineID = new System.Windows.Forms.Label();
			this.lblSerialKey = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnActivate
			// 
			this.btnActivate.AccessibleDescription = "Attempt Login";
			this.btnActivate.AccessibleName = "btnActivate";
			this.btnActivate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnActivate.Location = new System.Drawing.Point(347, 42);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(68, 22);
			this.btnActivate.TabIndex = 10;
			this.btnActivate.Tag = "Log-in Page";
			this.btnActivate.Text = "&Activate";
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			// 
			// btnObtain
			// 
			this.btnObtain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnObtain.Location = new System.Drawing.Point(347, 14);
			this.btnObtain.Name = "btnObtain";
			this.btnObtain.Size = new System.Drawing.Size(68, 22);
			this.btnObtain.TabIndex = 12;
			this.btnObtain.Text = "O&btain";
			this.btnObtain.Click += new System.EventHandler(this.btnObtain_Click);
			// 
			// lblText2
			// 
			this.lblText2.AccessibleDescription = "Machine ID Name";
			this.lblText2.AccessibleName = "Machine ID Name";
			this.lblText2.BackColor = System.Drawing.Color.Transparent;
			this.lblText2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblText2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblText2.Location = new System.Drawing.Point(7, 126);
			this.lblText2.Name = "lblText2";
			this.lblText2.Size = new System.Drawing.Size(376, 34);
			this.lblText2.TabIndex = 14;
			this.lblText2.Tag = "Log-in Page";
			this.lblText2.Text = "If you have no internet connection, contact  ELROTIA office and provide your Unscrambler Online machine ID.";
			// 
			// lblText1
			// 
			this.lblText1.AccessibleDescription = "License text Name";
			this.lblText1.AccessibleName = "License text Name";
			this.lblText1.BackColor = System.Drawing.Color.Transparent;
			this.lblText1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblText1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblText1.Location = new System.Drawing.Point(7, 81);
			this.lblText1.Name = "lblText1";
			this.lblText1.Size = new System.Drawing.Size(334, 45);
			this.lblText1.TabIndex = 15;
			this.lblText1.Tag = "Log-in Page";
			this.lblText1.Text = "Currently The Unscrambler Online 2.2 is not activated. Click on the \"Obtain\" button to request your Unscrambler activation key on-line.";
			// 
			// txtMachineId
			// 
			this.txtMachineId.AccessibleDescription = "Machine ID";
			this.txtMachineId.AccessibleName = "Machine ID";
			this.txtMachineId.BackColor = System.Drawing.SystemColors.Window;
			this.txtMachineId.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtMachineId.Location = new System.Drawing.Point(129, 14);
			this.txtMachineId.Name = "txtMachineId";
			this.txtMachineId.ReadOnly = true;
			this.txtMachineId.Size = new System.Drawing.Size(212, 20);
			this.txtMachineId.TabIndex = 17;
			// 
			// txtLicenseKey
			// 
			this.txtLicenseKey.AccessibleDescription = "LicenseKey";
			this.txtLicenseKey.AccessibleName = "LicenseKey";
			this.txtLicenseKey.Location = new System.Drawing.Point(129, 42);
			this.txtLicenseKey.MaxLength = 30;
			this.txtLicenseKey.Name = "txtLicenseKey";
			this.txtLicenseKey.Size = new System.Drawing.Size(212, 20);
			this.txtLicenseKey.TabIndex = 18;
			// 
			// lblMachineID
			// 
			this.lblMachineID.AccessibleDescription = "Machine ID Name";
			this.lblMachineID.AccessibleName = "Machine ID Name";
			this.lblMachineID.BackColor = System.Drawing.Color.Transparent;
			this.lblMachineID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMachineID.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMachineID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblMachineID.Location = new System.Drawing.Point(7, 14);
			this.lblMachineID.Name = "lblMachineID";
			this.lblMachineID.Size = new System.Drawing.Size(116, 31);
			this.lblMachineID.TabIndex = 19;
			this.lblMachineID.Tag = "Log-in Page";
			this.lblMachineID.Text = "Unscrambler-Online Machine Code:";
			// 
			// lblSerialKey
			// 
			this.lblSerialKey.BackColor = System.Drawing.Color.Transparent;
			this.lblSerialKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSerialKey.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSerialKey.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSerialKey.Location = new System.Drawing.Point(7, 42);
			this.lblSerialKey.Name = "lblSerialKey";
			this.lblSerialKey.Size = new System.Drawing.Size(116, 36);
			this.lblSerialKey.TabIndex = 20;
			this.lblSerialKey.Tag = "Log-in Page";
			this.lblSerialKey.Text = "Unscrambler-Online Activation Key:";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = "Cancel Login";
			this.btnCancel.AccessibleName = "Cancel";
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(347, 70);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(68, 22);
			this.btnCancel.TabIndex = 22;
			this.btnCancel.Tag = "Log-in Page";
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmActivation
			// 
			this.AcceptButton = this.btnActivate;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(425, 165);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblSerialKey);
			this.Controls.Add(this.lblMachineID);
			this.Controls.Add(this.txtLicenseKey);
			this.Controls.Add(this.txtMachineId);
			this.Controls.Add(this.lblText1);
			this.Controls.Add(this.lblText2);
			this.Controls.Add(this.btnObtain);
			this.Controls.Add(this.btnActivate);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmActivation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unscrambler-Online";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.Layoutmanager);
			this.Load += new System.EventHandler(this.frmActivation_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	/// <summary>
	/// Symmetric string encryption with a key derived from a passphrase; Encrypt and Decrypt must
	/// be given the same passphrase, salt, hash name, iteration count, IV and key size to
	/// round-trip.
	/// </summary>
	public class RijndaelSimple
	{
			
		public RijndaelSimple()
		{
				
		}
		/// <summary>
		/// Derives keyValue / 8 key bytes (e.g. 256 bits gives 32 bytes) and encrypts the UTF-8
		/// text in CBC mode; the IV string's ASCII bytes must match the 16-byte block size.
		/// </summary>
		public static string Encrypt(string EncryptText, string passingPhrase, string saltValueDet,string hashAlgorithmDet, int passwordIterationsNo, string initVectorPass, int keyValue)
		{
			byte[] initVectorBytes				=	System.Text.Encoding.ASCII.GetBytes(initVectorPass);
			byte[] saltValueBytes				=	System.Text.Encoding.ASCII.GetBytes(saltValueDet);
			byte[] plainTextBytes				=	System.Text.Encoding.UTF8.GetBytes(EncryptText);
			PasswordDeriveBytes password		=	
												new PasswordDeriveBytes(passingPhrase,saltValueBytes,hashAlgorithmDet,passwordIterationsNo);
			byte[] keyBytes						=	password.GetBytes(keyValue / 8);
			RijndaelManaged symmetricKey		=	new RijndaelManaged();
			symmetricKey.Mode					=	CipherMode.CBC;
			ICryptoTransform encryptor			=	symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
			System.IO.MemoryStream memoryStream	=	new System.IO.MemoryStream();
			CryptoStream cryptoStream			=	new CryptoStream(memoryStream,encryptor,CryptoStreamMode.Write);
			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
			// FlushFinalBlock writes the padded last block; without it the memory stream would
			// miss the end of the ciphertext.
			cryptoStream.FlushFinalBlock();
			byte[] cipherTextBytes				=	memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			// Base64 keeps the binary ciphertext storable as a string.
			string cipherText					=	Convert.ToBase64String(cipherTextBytes);
			return cipherText;
		}
			
		public static string Decrypt(string decryptText, string passingPhrase, string saltValueDet, string hashAlgorithmDet, int passwordIterationsNo, string initVectorPass, int keyValue)
		{
			// convert strings into byte arrays.
			// Let us assume that strings only contain ASCII codes.
			// If strings include Unicode characters, use Unicode, UTF7, or UTF8 
			// encoding.
			byte[] initVectorBytes				=	System.Text.Encoding.ASCII.GetBytes(initVectorPass);
			byte[] saltValueBytes				=	System.Text.Encoding.ASCII.GetBytes(saltValueDet);
			byte[] cipherTextBytes				=	Convert.FromBase64String(decryptText);
			PasswordDeriveBytes password		=	
												new PasswordDeriveBytes(passingPhrase,
												saltValueBytes,hashAlgorithmDet,passwordIterationsNo);
			byte[] keyBytes						=	password.GetBytes(keyValue / 8);
			RijndaelManaged symmetricKey		=	new RijndaelManaged();
			symmetricKey.Mode					=	CipherMode.CBC;
			ICryptoTransform decryptor			=	symmetricKey.CreateDecryptor(keyBytes,initVectorBytes);
			System.IO.MemoryStream memoryStream	=	new System.IO.MemoryStream(cipherTextBytes);
			CryptoStream cryptoStream			=	new CryptoStream(memoryStream,decryptor,CryptoStreamMode.Read);
			// Plaintext is never longer than the padded ciphertext, so this buffer is large
			// enough.
			byte[] plainTextBytes				=	new byte[cipherTextBytes.Length];
			int decryptedByteCount				=	cryptoStream.Read(plainTextBytes,0,plainTextBytes.Length);
			memoryStream.Close();
			cryptoStream.Close();
			// Only the bytes actually read are decoded, dropping the unused tail of the buffer.
			string plainText					=	System.Text.Encoding.UTF8.GetString(plainTextBytes,0,decryptedByteCount);
			return plainText;
		}
	}
}
