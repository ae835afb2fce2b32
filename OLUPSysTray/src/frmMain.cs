/*
 * Runs the main window and tray icon of a polling service manager: configurations are XML files in
 * one of two folders under the startup path, and m_bOlup chooses the prediction folder (true) or
 * the classification folder (false). The Available list shows file names without the extension.
 * Start moves a file into that folder's RunningConfiguration subfolder, then starts a
 * ServiceThread and adds it to threadPool. Stop finds the thread by config path, stops it, waits
 * for it to end and moves the file back. Several handlers disable all editing buttons when the
 * registry value liccnt reads "1". Exit, the tray Exit item and closing are refused while any
 * service is listed as running.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.IO;
using PollingConfig;
using System.Runtime.InteropServices;
using System.Configuration;

namespace OLUPSysTray
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Flags for EnableMenuItem: MF_BYPOSITION makes the second argument a zero-based position
		/// rather than a command id, and MF_ENABLED is zero, so OR-ing it in adds no bits and the
		/// item is simply enabled.
		/// </summary>
		private const int MF_BYPOSITION = 0x400;
		private const int MF_REMOVE = 0x1000;
		private const int MF_DISABLED = 0x2;
		private const int MF_ENABLED = 0;
		/// <summary>
		/// Relative help file name, opened by HelpHandler with each control's Tag as the keyword.
		/// </summary>
		public const string HelpFile = "UnscramblerOnline.chm";
		/// <summary>
		/// Specifies number of software components installed for Unscrambler
		/// </summary>
		public enum Status
		{
			/// <summary>
			/// OLUP 32 bit DLL
			/// </summary>
			Olup32Dll = 0,
			/// <summary>
			/// OLUX used while processing input data
			/// </summary>
			Olux,
			/// <summary>
			/// Online Predictor
			/// </summary>
			OnlinePredictor,
			/// <summary>
			/// Online Classifier
			/// </summary>
			OnlineClassifier,
			/// <summary>
			/// File
			/// </summary>
			File
		}
		/// <summary>
		/// Window and menu handles are passed as int, so each caller converts handles with ToInt32
		/// before the call.
		/// </summary>
		[DllImport("user32.Dll")]
		public static extern IntPtr EnableMenuItem(int hMenu,int nPosition,int wFlags);
		[DllImport("User32.Dll")]
		public static extern IntPtr GetSystemMenu(int hWnd,bool bRevert);
		[DllImport("User32.Dll")]
		public static extern IntPtr GetMenuItemCount(int hMenu);
		[DllImport("User32.Dll")]
		public static extern IntPtr DrawMenuBar(int hwnd);

		/// <summary>
		/// Disables the last two entries of the window's system menu by position. With n items the
		/// positions are n-1 and n-2; for a standard seven-item menu that is 6 and 5, which are
		/// Close and the separator above it. DrawMenuBar then repaints the menu.
		/// </summary>
		public void DisableCloseButton(int hWnd)
		{
			IntPtr hMenu=GetSystemMenu(hWnd,false);
			IntPtr menuItemCount=GetMenuItemCount(hMenu.ToInt32());
			EnableMenuItem(hMenu.ToInt32(),menuItemCount.ToInt32()-1,MF_BYPOSITION | MF_DISABLED);
			EnableMenuItem(hMenu.ToInt32(),menuItemCount.ToInt32()-2,MF_BYPOSITION | MF_DISABLED);
			DrawMenuBar(hWnd);
		}		

		/// <summary>
		/// Mirror of DisableCloseButton using MF_ENABLED on the same two positions. Called when the
		/// running list is empty, after Start, and when the window is restored from the tray.
		/// </summary>
		public void EnableCloseButton(int hWnd)
		{
			IntPtr hMenu=GetSystemMenu(hWnd,false);
			IntPtr menuItemCount=GetMenuItemCount(hMenu.ToInt32());
			EnableMenuItem(hMenu.ToInt32(),menuItemCount.ToInt32()-1,MF_BYPOSITION | MF_ENABLED);
			EnableMenuItem(hMenu.ToInt32(),menuItemCount.ToInt32()-2,MF_BYPOSITION | MF_ENABLED);
			DrawMenuBar(hWnd);
		}

		/// <summary>
		/// Every ServiceThread that Start has launched. Stop looks threads up here by m_sConfigPath
		/// and removes them. The list is also passed to ServiceThread.Start.
		/// </summary>
		public ArrayList threadPool = new ArrayList();
        
		private System.Windows.Forms.ContextMenu cmSystemTray;
		private System.Windows.Forms.NotifyIcon niSystemTray;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.Label userLbl;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnAddNewConf;
		private System.Windows.Forms.Button edCnfg;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.ListBox lstRemList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListBox lstCurList;
		private System.Windows.Forms.Label lblCurList;
		public System.Windows.Forms.Button btnStart;
		public System.Windows.Forms.Button btnStopService;
		public System.Windows.Forms.StatusBar statusBar;
		/// <summary>
		/// Stored by SetUserName. Only m_userName is passed on to started services.
		/// </summary>
		private string m_password;
		/// <summary>
		/// Chooses the folder for every list, move and delete: true uses
		/// PollingConfigurationsforOLUP, false uses PollingConfigurationsforOLUC. The two radio
		/// button handlers set it.
		/// </summary>
		public bool m_bOlup = true;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox BatchName;
		private Olup32Dll m_iOlup32Dll;
		private Oluc32Dll m_iOluc32Dll;
		private Olux m_iOluX;
		private System.Windows.Forms.Label labBatchName;
		private System.Windows.Forms.Button btnLicinfo;
		private System.Windows.Forms.Button btnExit;
		public static System.Threading.Thread t2;
		private System.Windows.Forms.MenuItem mnuRestore;
		private System.Windows.Forms.RadioButton chkClassification;
		private System.Windows.Forms.RadioButton Prediction;
		public System.Windows.Forms.Button btnPlot;
		/// <summary>
		/// Input directories and formats of running services, kept as two separate lists. Start
		/// refuses a service when its directory is in inputDir and its format is in inputFormat,
		/// even if those entries came from two different services.
		/// </summary>
		ArrayList inputDir = new ArrayList();
		ArrayList inputFormat = new ArrayList();
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Passed with the batch name to SetLoginInfo on each started service.
		/// </summary>
		private string m_userName;
		/// <summary>
		/// Holds the most recently created ServiceThread. Start and Edit each replace it.
		/// </summary>
		private ServiceThread rServiceThread;
		/// <summary>
		/// Static so that Application.Exit is reached from OnClosing only once.
		/// </summary>
		private static bool m_bExiting=false;
		/// <summary>
		/// Native calls from SerialKeyInfo, used only by btnLicinfo_Click. The key is passed as an
		/// ANSI char array, and the date buffer comes back filled in place.
		/// </summary>
		[DllImport("SerialKeyInfo",CharSet = CharSet.Ansi)]
		private static extern int getExpiryDate(char[] key, [In,Out] char[] date);
		[DllImport("SerialKeyInfo",CharSet = CharSet.Ansi)]
		private static extern int getTypeOfInstallation(char[] key, ref int type);

		/// <summary>
		/// Loads the two native DLLs by paths relative to the current working directory, not the
		/// startup path, and does not check the returned handles. Controls must exist before
		/// PollForNewConfiguration fills lstRemList.
		/// </summary>
		public frmMain()
		{
			LoadLibrary(".\\OLUP32.DLL");
			LoadLibrary(".\\OLUC32.DLL");
			
			InitializeComponent();

			PollForNewConfiguration();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Mono's NotifyIcon does not join the container it is given, so the tray icon is
				// disposed here; left shown, it fails in its finalizer after the program ends.
				niSystemTray.Dispose();
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Builds every control and wires the event handlers. Each control's Tag is the help
		/// keyword HelpHandler looks up. MaximizeBox and MinimizeBox are read from the application
		/// config through AppSettingsReader, which throws when either key is missing. Only the
		/// Restore tray item starts disabled, and it doubles as the flag that the window is hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			AppSettingsReader configurationAppSettings= new AppSettingsReader();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.cmSystemTray = new System.Windows.Forms.ContextMenu();
			this.mnuRestore = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.niSystemTray = new System.Windows.Forms.NotifyIcon(this.components);
			this.userLbl = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkClassification = new System.Windows.Forms.RadioButton();
			this.Prediction = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.lstRemList = new System.Windows.Forms.ListBox();
			this.btnDel = new System.Windows.Forms.Button();
			this.edCnfg = new System.Windows.Forms.Button();
			this.btnAddNewConf = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnStopService = new System.Windows.Forms.Button();
			this.btnStart = new System.Windows.Forms.Button();
			this.lblCurList = new System.Windows.Forms.Label();
			this.lstCurList = new System.Windows.Forms.ListBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.labBatchName = new System.Windows.Forms.Label();
			this.BatchName = new System.Windows.Forms.TextBox();
			this.btnLicinfo = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnPlot = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmSystemTray
			// 
			this.cmSystemTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuRestore,
																						 this.mnuExit});
			// 
			// mnuRestore
			// 
			this.mnuRestore.Enabled = false;
			this.mnuRestore.Index = 0;
			this.mnuRestore.Text = "Restore";
			this.mnuRestore.Click += new System.EventHandler(this.mnuRestore_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 1;
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// niSystemTray
			// 
			this.niSystemTray.ContextMenu = this.cmSystemTray;
			this.niSystemTray.Icon = ((System.Drawing.Icon)(resources.GetObject("niSystemTray.Icon")));
			this.niSystemTray.Text = "Unscrambler-Online";
			this.niSystemTray.Visible = true;
			this.niSystemTray.DoubleClick += new System.EventHandler(this.niSystemTray_DoubleClick);
			// 
			// userLbl
			// 
			this.userLbl.Location = new System.Drawing.Point(40, 320);
			this.userLbl.Name = "userLbl";
			this.userLbl.Size = new System.Drawing.Size(100, 23);
			this.userLbl.TabIndex = 13;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox1.Controls.Add(this.chkClassification);
			this.groupBox1.Controls.Add(this.Prediction);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lstRemList);
			this.groupBox1.Controls.Add(this.btnDel);
			this.groupBox1.Controls.Add(this.edCnfg);
			this.groupBox1.Controls.Add(this.btnAddNewConf);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(336, 258);
			this.groupBox1.TabIndex = 32;
			this.groupBox1.TabStop = false;
			this.groupBox1.Tag = "Configuration Settings";
			this.groupBox1.Text = "Configuration Settings";
			this.groupBox1.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
			// 
			// chkClassification
			// 
			this.chkClassification.Location = new System.Drawing.Point(208, 33);
			this.chkClassification.Name = "chkClassification";
			this.chkClassification.Size = new System.Drawing.Size(104, 16);
			this.chkClassification.TabIndex = 2;
			this.chkClassification.Text = "&Classification";
			this.chkClassification.CheckedChanged += new System.EventHandler(this.chkClassification_CheckedChanged);
			// 
			// Prediction
			// 
			this.Prediction.Checked = true;
			this.Prediction.Location = new System.Drawing.Point(32, 31);
			this.Prediction.Name = "Prediction";
			this.Prediction.Size = new System.Drawing.Size(104, 16);
			this.Prediction.TabIndex = 1;
			this.Prediction.TabStop = true;
			this.Prediction.Text = "&Prediction";
			this.Prediction.CheckedChanged += new System.EventHandler(this.Prediction_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(101, 90);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 15;
			this.label1.Text = "Available Services";
			// 
			// lstRemList
			// 
			this.lstRemList.Location = new System.Drawing.Point(104, 114);
			this.lstRemList.Name = "lstRemList";
			this.lstRemList.Size = new System.Drawing.Size(208, 134);
			this.lstRemList.Sorted = true;
			this.lstRemList.TabIndex = 6;
			this.lstRemList.Tag = "Available Services";
			// 
			// btnDel
			// 
			this.btnDel.BackColor = System.Drawing.SystemColors.Window;
			this.btnDel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnDel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnDel.Location = new System.Drawing.Point(16, 202);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(80, 24);
			this.btnDel.TabIndex = 5;
			this.btnDel.Tag = @"Configuration Settings";
			this.btnDel.Text = "&Delete";
			this.btnDel.UseVisualStyleBackColor = false;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// edCnfg
			// 
			this.edCnfg.BackColor = System.Drawing.SystemColors.Window;
			this.edCnfg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.edCnfg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.edCnfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.edCnfg.ForeColor = System.Drawing.SystemColors.WindowText;
			this.edCnfg.Location = new System.Drawing.Point(16, 166);
			this.edCnfg.Name = "edCnfg";
			this.edCnfg.Size = new System.Drawing.Size(80, 24);
			this.edCnfg.TabIndex = 4;
			this.edCnfg.Tag = @"Configuration Settings";
			this.edCnfg.Text = "&Edit ";
			this.edCnfg.UseVisualStyleBackColor = false;
			this.edCnfg.Click += new System.EventHandler(this.edCnfg_Click);
			// 
			// btnAddNewConf
			// 
			this.btnAddNewConf.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddNewConf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAddNewConf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnAddNewConf.Location = new System.Drawing.Point(16, 130);
			this.btnAddNewConf.Name = "btnAddNewConf";
			this.btnAddNewConf.Size = new System.Drawing.Size(80, 24);
			this.btnAddNewConf.TabIndex = 3;
			this.btnAddNewConf.Tag = "Configuration Settings";
			this.btnAddNewConf.Text = "&New ";
			this.btnAddNewConf.UseVisualStyleBackColor = true;
			this.btnAddNewConf.Click += new System.EventHandler(this.btnAddNewConf_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox2.Controls.Add(this.btnPlot);
			this.groupBox2.Controls.Add(this.btnStopService);
			this.groupBox2.Controls.Add(this.btnStart);
			this.groupBox2.Controls.Add(this.lblCurList);
			this.groupBox2.Controls.Add(this.lstCurList);
			this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox2.Location = new System.Drawing.Point(344, 114);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(336, 184);
			this.groupBox2.TabIndex = 33;
			this.groupBox2.TabStop = false;
			this.groupBox2.Tag = @"Service Settings";
			this.groupBox2.Text = "Service Settings";
			this.groupBox2.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
			// 
			// btnStopService
			// 
			this.btnStopService.BackColor = System.Drawing.SystemColors.Control;
			this.btnStopService.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnStopService.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnStopService.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnStopService.Location = new System.Drawing.Point(16, 92);
			this.btnStopService.Name = "btnStopService";
			this.btnStopService.Size = new System.Drawing.Size(80, 24);
			this.btnStopService.TabIndex = 10;
			this.btnStopService.Tag = @"Service Settings";
			this.btnStopService.Text = "S&top";
			this.btnStopService.UseVisualStyleBackColor = true;
			this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
			// 
			// btnStart
			// 
			this.btnStart.BackColor = System.Drawing.SystemColors.Control;
			this.btnStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnStart.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnStart.Location = new System.Drawing.Point(16, 56);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(80, 24);
			this.btnStart.TabIndex = 9;
			this.btnStart.Tag = @"Service Settings";
			this.btnStart.Text = "&Start";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// lblCurList
			// 
			this.lblCurList.Location = new System.Drawing.Point(101, 16);
			this.lblCurList.Name = "lblCurList";
			this.lblCurList.Size = new System.Drawing.Size(96, 16);
			this.lblCurList.TabIndex = 19;
			this.lblCurList.Text = "Running Services";
			// 
			// lstCurList
			// 
			this.lstCurList.Location = new System.Drawing.Point(104, 40);
			this.lstCurList.Name = "lstCurList";
			this.lstCurList.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.lstCurList.Size = new System.Drawing.Size(208, 134);
			this.lstCurList.Sorted = true;
			this.lstCurList.TabIndex = 20;
			this.lstCurList.Tag = "Running Services";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 340);
			this.statusBar.Name = "statusBar";
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(694, 48);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 16;
			// 
			// groupBox3
			// 
			this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox3.Controls.Add(this.labBatchName);
			this.groupBox3.Controls.Add(this.BatchName);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox3.Location = new System.Drawing.Point(344, 40);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(336, 74);
			this.groupBox3.TabIndex = 30;
			this.groupBox3.TabStop = false;
			this.groupBox3.Tag = @"File Setting";
			this.groupBox3.Text = "File Setting";
			// 
			// labBatchName
			// 
			this.labBatchName.Location = new System.Drawing.Point(16, 33);
			this.labBatchName.Name = "labBatchName";
			this.labBatchName.Size = new System.Drawing.Size(80, 16);
			this.labBatchName.TabIndex = 24;
			this.labBatchName.Text = "Batch Name:";
			// 
			// BatchName
			// 
			this.BatchName.AccessibleDescription = "Batch Name";
			this.BatchName.AccessibleName = "Batch Name";
			this.BatchName.Location = new System.Drawing.Point(104, 33);
			this.BatchName.Name = "BatchName";
			this.BatchName.Size = new System.Drawing.Size(208, 20);
			this.BatchName.TabIndex = 7;
			this.BatchName.Tag = "Batch Name";
			this.BatchName.Leave += new System.EventHandler(this.BatchName_Leave);
			this.BatchName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BatchName_KeyPress);
			// 
			// btnLicinfo
			// 
			this.btnLicinfo.BackColor = System.Drawing.SystemColors.Control;
			this.btnLicinfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnLicinfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLicinfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnLicinfo.Location = new System.Drawing.Point(600, 310);
			this.btnLicinfo.Name = "btnLicinfo";
			this.btnLicinfo.Size = new System.Drawing.Size(80, 24);
			this.btnLicinfo.TabIndex = 12;
			this.btnLicinfo.Tag = @"Service Settings";
			this.btnLicinfo.Text = "Prod.&Info.";
			this.btnLicinfo.UseVisualStyleBackColor = true;
			this.btnLicinfo.Click += new System.EventHandler(this.btnLicinfo_Click);
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.Control;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnExit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnExit.Location = new System.Drawing.Point(514, 310);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(80, 24);
			this.btnExit.TabIndex = 11;
			this.btnExit.Tag = @"Service Settings";
			this.btnExit.Text = "E&xit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnPlot
			// 
			this.btnPlot.Location = new System.Drawing.Point(16, 129);
			this.btnPlot.Name = "btnPlot";
			this.btnPlot.Size = new System.Drawing.Size(80, 23);
			this.btnPlot.TabIndex = 21;
			this.btnPlot.Tag = @"Plot Control";
			this.btnPlot.Text = "Plot";
			this.btnPlot.UseVisualStyleBackColor = true;
			this.btnPlot.Click += new System.EventHandler(this.btnPlot_Click);
			// 
			// frmMain
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(694, 388);
			this.ContextMenu = this.cmSystemTray;
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnLicinfo);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.userLbl);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = ((bool)(configurationAppSettings.GetValue("frmMain.MaximizeBox", typeof(System.Boolean))));
			this.MinimizeBox = ((bool)(configurationAppSettings.GetValue("frmMain.MinimizeBox", typeof(System.Boolean))));
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Tag = "What is Unscrambler-Online ?";
			this.Text = "Unscrambler-Online";
			this.SizeChanged += new System.EventHandler(this.frmMain_SizeChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}

		

		/// <summary>
		/// Adds each *.xml file of the active folder to the Available list as the part of its name
		/// before the first dot, skipping names already listed; for example "batchA.v2.xml" is
		/// listed as "batchA". When the active folder is missing, both base folders are created as
		/// needed, each with Input, Output, RunningConfiguration and Move subfolders. The list is
		/// not filled in that same call.
		/// </summary>
		private void PollForNewConfiguration()
		{
			if(m_bOlup==true)
			{
				try
				{
					DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
					FileInfo[] fi=di.GetFiles("*.xml");
					foreach(FileInfo file in fi)
					{
						// The duplicate check makes repeated calls, after New and Edit, add only
						// files not yet listed.
						if(!lstRemList.Items.Contains(file.Name.Split('.')[0]))
						{
							lstRemList.Items.Add(file.Name.Split('.')[0]);
						}
						// Runs once per file, so with no files the current selection is left as it
						// was.
						lstRemList.SelectedIndex=0;

					}
				}
				catch(DirectoryNotFoundException)
				{
					// Each base folder is checked on its own, so one that already exists keeps its
					// contents.
					DirectoryInfo di1=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
					DirectoryInfo di2=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
					if(!di1.Exists)
					{
						DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
						if(!di.Exists)
						{
							di.CreateSubdirectory("Input");
							di.CreateSubdirectory("Output");
							di.CreateSubdirectory("RunningConfiguration");
							di.CreateSubdirectory("Move");
						}

					}
					if(!di2.Exists)
					{
						DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
						if(!di.Exists)
						{
							di.CreateSubdirectory("Input");
							di.CreateSubdirectory("Output");
							di.CreateSubdirectory("RunningConfiguration");
							di.CreateSubdirectory("Move");
						}

					}

				}
				
				
			}
			else
			{
				try
				{
					// Same scan as the prediction branch, over the classification folder.
					DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
					FileInfo[] fi=di.GetFiles("*.xml");
					foreach(FileInfo file in fi)
					{
						if(!lstRemList.Items.Contains(file.Name.Split('.')[0]))
						{
							lstRemList.Items.Add(file.Name.Split('.')[0]);
						}
						lstRemList.SelectedIndex=0;

					}
				}
				catch(DirectoryNotFoundException)
				{
					DirectoryInfo di1=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
					DirectoryInfo di2=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
					if(!di1.Exists)
					{
						DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
						if(!di.Exists)
						{
							di.CreateSubdirectory("Input");
							di.CreateSubdirectory("Output");
							di.CreateSubdirectory("RunningConfiguration");
							di.CreateSubdirectory("Move");
						}

					}
					if(!di2.Exists)
					{
						DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
						if(!di.Exists)
						{
							di.CreateSubdirectory("Input");
							di.CreateSubdirectory("Output");
							di.CreateSubdirectory("RunningConfiguration");
							di.CreateSubdirectory("Move");
						}

					}

				}		
			}
		}

		/// <summary>
		/// Minimising hides the window so only the tray icon remains, and enables Restore. Restore
		/// being enabled then means the window is hidden and must be shown again.
		/// </summary>
		private void frmMain_SizeChanged(object sender, System.EventArgs e)
		{
			if(FormWindowState.Minimized==this.WindowState)
			{
				this.Hide();
				this.mnuRestore.Enabled=true;
			}
			else
			{
				// Under Mono, showing the hidden window minimises it again, so it is hidden above;
				// once it is back to normal it is shown.
				if(this.mnuRestore.Enabled)
					this.Show();
				this.mnuRestore.Enabled=false;
			}

		}

		/// <summary>
		/// Brings the window back from the tray. The close button is re-enabled only when nothing
		/// is running.
		/// </summary>
		private void niSystemTray_DoubleClick(object sender, System.EventArgs e)
		{
			this.Show();
			this.WindowState=FormWindowState.Normal;
			if(this.lstCurList.Items.Count==0)
				this.EnableCloseButton(this.Handle.ToInt32());
		}

		/// <summary>
		/// Same steps as a double-click on the tray icon.
		/// </summary>
		private void mnuRestore_Click(object sender, System.EventArgs e)
		{
			this.Show();
			this.WindowState=FormWindowState.Normal;
			if(this.lstCurList.Items.Count==0)
				this.EnableCloseButton(this.Handle.ToInt32());
		}

		/// <summary>
		/// Quits only when the running list is empty; otherwise the user must stop the services
		/// first.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			if(this.lstCurList.Items.Count>0)
				MessageBox.Show("Please stop the running services using Stop button","Unscrambler-Online");
			else
				Application.Exit();
		}

		/// <summary>
		/// Moves every available name into the running list without starting any thread or moving
		/// any file.
		/// </summary>
		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(string item in lstRemList.Items)
			{
				lstCurList.Items.Add(item);
			}
			lstRemList.Items.Clear();
		}

		/// <summary>
		/// Reverse of btnAddAll_Click: list entries only.
		/// </summary>
		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			foreach(string item in lstCurList.Items)
			{
				lstRemList.Items.Add(item);
			}
			lstCurList.Items.Clear();
		}

		/// <summary>
		/// Moves the single selected name between the lists; no thread is started.
		/// </summary>
		private void btnAddOne_Click(object sender, System.EventArgs e)
		{
			if(lstRemList.SelectedIndex<0)
			{
				MessageBox.Show("Please select configuration file from running services","Unscrambler-Online");
				return;
			}

			lstCurList.Items.Add(lstRemList.SelectedItem.ToString());
			lstRemList.Items.RemoveAt(lstRemList.SelectedIndex);
		}

		/// <summary>
		/// Reverse of btnAddOne_Click; moves the list entry only.
		/// </summary>
		private void btnRemoveOne_Click(object sender, System.EventArgs e)
		{
			if(lstCurList.SelectedIndex<0)
			{
				MessageBox.Show("Please select configuration file from available services","Unscrambler-Online");
				return;
			}

			lstRemList.Items.Add(lstCurList.SelectedItem.ToString());
			lstCurList.Items.RemoveAt(lstCurList.SelectedIndex);
		}

		/// <summary>
		/// Validates the batch name, checks the licence state, then starts one ServiceThread per
		/// selected configuration. For each one it applies the MSC path, checks the model files and
		/// input clash, moves the XML into RunningConfiguration and starts the thread. An early
		/// return skips the EnableCloseButton call at the end. COMExceptions from the native
		/// wrappers are shown in a message box.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			char[] nameChars=BatchName.Text.ToCharArray(0,BatchName.Text.Length);
			// Any of these characters, including space, rejects the name outright.
			char[] refusedChars={' ','.','!','#','@','$','%','^','&','*','(',')','_','-','?','<','>',':','/','+','~','`','[',']','{','}'};
			char[] digits={'1','2','3','4','5','6','7','8','9','0'};
			int digitCount=0;
			for(int i=0;i<nameChars.Length;i++)
			{
				for(int j=0;j<refusedChars.Length;j++)
				{
					if(nameChars[i]==refusedChars[j])
					{
						MessageBox.Show("Enter alphabets or alphanumerics only as a batch name","Unscrambler-Online");
						return;
					}
				}
				for(int k=0;k<digits.Length;k++)
				{
					if(nameChars[i]==digits[k])
					{
						digitCount++;
					}
				}
			}
			// Rejects names made only of digits. An empty name also fails, since 0 digits equals
			// length 0; "1234" is refused and "ab12" passes.
			if(digitCount==nameChars.Length)
			{
				MessageBox.Show("Enter alphabets or alphanumerics only as a batch name","Unscrambler-Online");
				return;
			}

			try
			{
				if(lstRemList.SelectedIndex<0)
				{
					MessageBox.Show("Please select configuration file from available services","Unscrambler-Online");
					return;
				}
				//clearing previous data assosciated with plot
				if(lstCurList.Items.Count==0)
				{
					if(frmPlot.objfp.activeChart!=null)
						frmPlot.objfp.Close();
				
					frmGrid.objfg = new frmGrid();
					ServiceThread.arrRifo = new ArrayList();
					frmPlot.arrmodel.Clear();
					ServiceThread.m_arrLstModelFiles.Clear();
					frmPlot.allSamples.Clear();
					frmPlot.nSamples.Clear();
					frmPlot.sampleNames.Clear();
					frmGrid.plotSummary=false;
					frmPlot.viewChecked=false;
					frmPlot.lowerLmt=false;
					frmPlot.upperLmt=false;
					frmPlot.pcsPlot.Clear();
					ServiceThread.seriesCount=0;
				}


				// The plot button stays hidden while services run. Stop shows it again through
				// plotVisible.
				btnPlot.Visible=false;
				
				string servicename=lstRemList.SelectedItem.ToString();
				rServiceThread=new ServiceThread();
				Olup32Dll iOlup32DLL=new Olup32Dll(Application.StartupPath); 
				//To check trial/spp version
				Olux olux1=new Oluc32Dll(Application.StartupPath);
				// This object is handed to every started thread as m_iOlux1.
				m_iOluX=olux1;
				// The key is created first so that the read-only OpenSubKey returns a key. The
				// value liccnt is read as a string.
				Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB" ); 
				RegistryKey m_regLicCnt=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB");
				object licpurcount=m_regLicCnt.GetValue("liccnt");
				uint osvalue=iOlup32DLL.GetModule();
				uint ouvalue=olux1.GetModule();
				// A liccnt of "1", or a zero from either module query, disables configuration,
				// Start and Stop and ends the start.
				if(licpurcount.ToString()== "1" || osvalue==0 || ouvalue==0)
				{
					btnAddNewConf.Enabled=false;
					edCnfg.Enabled=false;
					btnDel.Enabled=false;
					btnStart.Enabled=false;
					btnStopService.Enabled=false;
					return;
				}

				if(lstRemList.SelectedItems.Count>0)
				{

					// The selection is copied because the loop removes items from lstRemList,
					// which would change SelectedItems while it is enumerated.
					object [] selectedlistitems=new object[lstRemList.SelectedItems.Count];
					//Copy the items from listbox to the new array
					lstRemList.SelectedItems.CopyTo(selectedlistitems,0);
					
					foreach(object tempserviceitem in selectedlistitems)
					{

						// A fresh thread object is made for each configuration, and
						// LoadConfiguration fills its m_rSettings.
						rServiceThread=new ServiceThread();
						//Reading the configuration file for single/multiple task
						if(m_bOlup==true)
						{
							// The file can be deleted outside the program after the list was
							// filled, so its existence is checked before loading.
							if(File.Exists(Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml"))
							{
								rServiceThread.LoadConfiguration(Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml");
							}
							else
							{
								string configPath=Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml";
								MessageBox.Show("The service "+configPath+" has already been deleted.","Unscrambler-Online");
								return;
							}
						}
						else
						{
							if(File.Exists(Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml"))
							{
								rServiceThread.LoadConfiguration(Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml");
							}
							else
							{
								string configPath=Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml";
								MessageBox.Show("The service "+configPath+" has already been deleted.","Unscrambler-Online");
								return ;
							}
						}
						long mscResult;
						if(rServiceThread.m_rSettings.SetMscpath!="")
						{
							// Only the first MSC path is applied. OLXERR_NO_MSCMODEL is reported, but
							// starting continues.
							mscResult=rServiceThread.SetMscPath(rServiceThread.m_arrLstMSCPaths[0].ToString());
							if(mscResult==(long)Olux.ErrorCode.OLXERR_NO_MSCMODEL)
							{
								MessageBox.Show("MSC model is not found in this path "+rServiceThread.m_arrLstMSCPaths[0].ToString(),"Unscrambler-Online");
							}
						}
						// Without a model file the start ends silently.
						if(rServiceThread.m_rSettings.ModelFile==null)
							return;
				
						rServiceThread.SetServiceName(servicename);
					
						// Blocks a second service that would poll a directory and format already
						// in use.
						if(this.inputDir.Contains(rServiceThread.m_rSettings.Input.Directory) && this.inputFormat.Contains(rServiceThread.m_rSettings.Input.Format))
						{
							MessageBox.Show(tempserviceitem+" cannot run with same input and output directory at the same time","Unscrambler-Online");
							return;
						}
						// A file of the same name already in RunningConfiguration would make
						// File.Move fail, so this item is skipped with a message and the loop
						// moves to the next one.
						if(m_bOlup==true && File.Exists(Application.StartupPath+"\\PollingConfigurationsforOLUP\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml")==true)
						{
							MessageBox.Show("The file "+tempserviceitem+".xml already exist in the RunningConfiguration folder.","Unscrambler-Online");
						}
						else if(m_bOlup==false && File.Exists(Application.StartupPath+"\\PollingConfigurationsforOLUC\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml")==true)
						{
							MessageBox.Show("The file "+tempserviceitem+".xml already exist in the RunningConfiguration folder.","Unscrambler-Online");
						}
						else
						{

							// In single-model mode the model file must exist; otherwise the whole
							// start stops.
							if(rServiceThread.m_rSettings.bSingle==true && File.Exists(rServiceThread.m_rSettings.ModelFile)==false)
							{
								MessageBox.Show("Selected model file in the configuration file does not exist at specified location","Unscrambler-Online");
								return;
							}
						
						
							// Start sequence: record the input, move the list entry and the XML
							// file, hand the thread the batch name, status bar, shared module
							// object and mode, then start it. The radio button of the other mode
							// is disabled so the mode cannot change while services run.
							if(File.Exists(rServiceThread.m_rSettings.ModelFile)==true)
							{
								inputDir.Add(rServiceThread.m_rSettings.Input.Directory);
								inputFormat.Add(rServiceThread.m_rSettings.Input.Format);
								lstCurList.Items.Add(tempserviceitem);
								lstRemList.Items.Remove(tempserviceitem);
								if(m_bOlup==true)
								{
									File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUP\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml");
								}
								else
								{
									File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUC\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml");
								}
								rServiceThread.SetLoginInfo(this.BatchName.Text,m_userName);
								rServiceThread.sbar=this.statusBar;
								rServiceThread.addStatus();
								rServiceThread.m_iOlux1=m_iOluX;
								rServiceThread.m_bOlup=m_bOlup;
								
								if(m_bOlup==true)
								{
									chkClassification.Enabled=false;
								}
								else
								{
									Prediction.Enabled=false;
								}
								// Start is disabled only once a service starts: a refused start leaves it enabled.
								btnStart.Enabled=false;
								// Start receives the pool before this thread is added to it.
								rServiceThread.Start(threadPool);
								threadPool.Add(rServiceThread);
							}
							else if(rServiceThread.m_rSettings.bSingle==false)
							{
								// Multi-model mode checks every path in the static model list
								// shared by ServiceThread before starting.
								for(int temp=0;temp<ServiceThread.m_arrLstModelFiles.Count;temp++)
								{
									if(File.Exists(ServiceThread.m_arrLstModelFiles[temp].ToString())==false)
									{
										MessageBox.Show("Selected model file in the configuration file does not exist at specified location","Unscrambler-Online");
										return;
									}
								}
								if(m_bOlup==true)
								{
									chkClassification.Enabled=false;
								}
								else
								{
									Prediction.Enabled=false;
								}
								inputDir.Add(rServiceThread.m_rSettings.Input.Directory);
								inputFormat.Add(rServiceThread.m_rSettings.Input.Format);
								lstCurList.Items.Add(tempserviceitem);
								lstRemList.Items.Remove(tempserviceitem);
								if(m_bOlup==true)
								{
									File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUP\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml");
								}
								else
								{
									File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUC\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml");
								}
								rServiceThread.SetLoginInfo(this.BatchName.Text,m_userName);
								rServiceThread.sbar=this.statusBar;
								rServiceThread.addStatus();
								rServiceThread.m_iOlux1=m_iOluX;
								rServiceThread.m_bOlup=m_bOlup;
								btnStart.Enabled=false;
								rServiceThread.Start(threadPool);
								threadPool.Add(rServiceThread);
							}
						}
					}
				}
				else
				{
					MessageBox.Show("Please select configuration file from available services","Unscrambler-Online");
					return;
				}
			}
								
			catch (System.Runtime.InteropServices.COMException cex)
			{
				MessageBox.Show(cex.Message);
			}
			// Reached after a successful loop or a caught COMException, and enables the close
			// button even with services running.
			this.EnableCloseButton(this.Handle.ToInt32());
		}		
		
		/// <summary>
		/// Called when Stop button is pressed; stops the selected running tasks
		/// </summary>
		public void btnStopService_Click(object sender, System.EventArgs e)
		{
			// When prediction services are being stopped, the plot and grid windows are hidden
			// first.
			if(lstCurList.SelectedItems.Count>0 && m_bOlup && lstCurList.Items.Count>0 )
			{
				frmPlot.objfp.Visible=false;
			if(frmGrid.objfg.Visible)
				frmGrid.objfg.Visible=false;
				
			}

			if(lstCurList.SelectedItems.Count<=0)
			{
				MessageBox.Show("Please select configuration file from running services","Unscrambler-Online");
				return;
			}
			// Start is enabled again before the loop, so it stays enabled even if nothing matches.
			btnStart.Enabled=true;

			// Copied for the same reason as in Start: the loop removes entries from lstCurList.
			object [] selectedlistitems=new object[lstCurList.SelectedItems.Count];
			//Copy the items from listbox to the new array
			lstCurList.SelectedItems.CopyTo(selectedlistitems,0);
			

			
			foreach(object tempserviceitem in selectedlistitems)
			{
				ArrayList tempRemoveList=new ArrayList();
				// A thread matches by the base-folder config path it was loaded from, not by the
				// RunningConfiguration path. A matching thread has its status removed, its input
				// entries freed and Stop called, and is queued for removal.
				foreach(ServiceThread tempThread in this.threadPool)	
				{
					if(m_bOlup==true)
					{
						string configPath=Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml";
						if(tempThread.m_sConfigPath==configPath)
						{
							tempThread.removeStatus();
							// ArrayList.Remove drops only the first equal entry, so a directory
							// still used by another service stays listed.
							inputDir.Remove(tempThread.m_rSettings.Input.Directory);
							inputFormat.Remove(tempThread.m_rSettings.Input.Format);
							tempThread.Stop();
							tempRemoveList.Add(tempThread);

						}												
					}
					else
					{
						string configPath=Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml";
						if(tempThread.m_sConfigPath==configPath)
						{
							tempThread.removeStatus();
							inputDir.Remove(tempThread.m_rSettings.Input.Directory);
							inputFormat.Remove(tempThread.m_rSettings.Input.Format);
							tempThread.Stop();
							tempRemoveList.Add(tempThread);

						}
					}
					// The entry being stopped is still listed here, so a count of one or less
					// means it is the last one, and both modes become selectable again.
					if(lstCurList.Items.Count<=1)
					{
						chkClassification.Enabled=true;
						Prediction.Enabled=true;
					}
				}
				// Each stopped thread leaves the pool, and then the UI thread blocks until it
				// ends. It polls once per polling interval; an interval of 5 sleeps 5000 ms
				// between checks.
				foreach(ServiceThread tempThread in tempRemoveList)
				{
					threadPool.Remove(tempThread);
					while(tempThread.isAlive())
					{
						System.Threading.Thread.Sleep((int)tempThread.m_rSettings.Input.PollingInterval*1000);
					}
				}
				// Moves the XML back to the base folder. Any failure, for example an existing file
				// of that name, is ignored, and the list entry is still moved back.
				try
				{
					if(m_bOlup==true)
					{
						File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUP\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+tempserviceitem.ToString()+".xml");
					}
					else
					{
						File.Move(Application.StartupPath+"\\PollingConfigurationsforOLUC\\RunningConfiguration\\"+tempserviceitem.ToString()+".xml",Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+tempserviceitem.ToString()+".xml");
					}
					
				}
				catch
				{
				}
				lstRemList.Items.Add(tempserviceitem);
				lstCurList.Items.Remove(tempserviceitem);
			}
			// The close button is enabled only once every service has stopped.
			if(lstCurList.Items.Count==0)
				EnableCloseButton(this.Handle.ToInt32());

			// Same liccnt check as Start, applied after stopping, so the stop itself still
			// completes.
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB" ); 
			RegistryKey m_regLicCnt=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB");
			object licpurcount=m_regLicCnt.GetValue("liccnt");
			if(licpurcount.ToString()== "1")
			{
				btnAddNewConf.Enabled=false;
				edCnfg.Enabled=false;
				btnDel.Enabled=false;
				btnStart.Enabled=false;
				btnStopService.Enabled=false;
				return;
			}
				/* to show plot button when there is no running service */
			if( lstCurList.Items.Count==0 && m_bOlup==true)
			{
				plotVisible();
				
			}
			

		}
		
		//to show plot button
		public void plotVisible()
		{
			// The button shows only when neither the plot nor the grid window is open, a chart
			// exists and result data has been collected.
			if(!frmPlot.objfp.Visible && !frmGrid.objfg.Visible && frmPlot.objfp.activeChart!=null && ServiceThread.arrRifo.Count!=0)
			{
				btnPlot.Visible=true;
				
			}
			else 
			{
				btnPlot.Visible=false;
			}		
			// Repaints through the static fmain instance rather than through this.
			fmain.Update();		
		}

		/// <summary>
		/// Forces the en-US culture on the UI thread, then opens the configuration dialog modally
		/// in new mode for the current mode and rescans the folder afterwards. The liccnt check
		/// comes after the dialog, and arrNumComps is cleared only when the buttons stay enabled.
		/// </summary>
		private void btnAddNewConf_Click(object sender, System.EventArgs e)
		{
			if(System.Threading.Thread.CurrentThread.CurrentCulture.LCID!=new System.Globalization.CultureInfo("en-US").LCID)
				System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			
			PollingConfig.frmMain frm=new PollingConfig.frmMain();
			frm.m_bOlux=m_bOlup;
			frm.SetConfgMode(false);
			frm.ShowDialog(this);
			PollForNewConfiguration();			
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB" ); 
			RegistryKey m_regLicCnt=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB");
			object licpurcount=m_regLicCnt.GetValue("liccnt");
			if(licpurcount.ToString()== "1")
			{
				btnAddNewConf.Enabled=false;
				edCnfg.Enabled=false;
				btnDel.Enabled=false;
				btnStart.Enabled=false;
				btnStopService.Enabled=false;
				return;
			}
			PollingConfig.frmMain.arrNumComps.Clear();
		}

		/// <summary>
		/// Edits exactly one available configuration. It loads the XML into a new ServiceThread and
		/// fills the dialog's static lists from comma-separated settings. Then it passes the
		/// settings to setInfo and shows the dialog unless an error code of 10 was set. Zero or
		/// several selected items only produce a message.
		/// </summary>
		private void edCnfg_Click(object sender, System.EventArgs e)
		{
			if(lstRemList.SelectedItems.Count<=0)
			{
				MessageBox.Show("Please select the configuration file for editing.","Unscrambler-Online");
			}
			else if(lstRemList.SelectedItems.Count>1)
			{
				MessageBox.Show("Please select one configuration file at a time for editing.","Unscrambler-Online");
			}

			else if(lstRemList.SelectedItems.Count==1)
			{
				// Set only by the single-model setInfo call. A result of 10 disables the buttons
				// like a liccnt of "1".
				long errvalue = 0;
				{
					PollingConfig.frmMain frm=new PollingConfig.frmMain();
					frm.SetConfgMode(true);
					string configfilename=null;
					rServiceThread=new ServiceThread();
					if(m_bOlup==true)
					{
						configfilename=Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+lstRemList.SelectedItem.ToString()+".xml";
						rServiceThread.LoadConfiguration(configfilename);
					}
					else
					{
						configfilename=Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+lstRemList.SelectedItem.ToString()+".xml";
						rServiceThread.LoadConfiguration(configfilename);
					}
					frm.Nextchange=false;
					// The dialog's lists are static and shared, so they are cleared before each
					// edit to drop values from the previous one.
					PollingConfig.frmMain.arrNumComps.Clear();
					PollingConfig.frmMain.arrLowerlimit.Clear();
					PollingConfig.frmMain.arrUpperlimit.Clear();
					PollingConfig.frmMain.arrPcsplot.Clear();
					if(File.Exists(configfilename))
					{
						//Logic to visible the numofpcs in number of pcs display of config form
						String sNumOfPCs = rServiceThread.m_rSettings.Output.NumOfPCs;
						String []arrpcsValue;
						// Each comma-separated value becomes one entry, so "2,3,5" adds "2", "3"
						// and "5". The limits and the plotted components follow the same rule, in
						// prediction mode only.
						arrpcsValue=sNumOfPCs.Split(new Char [] { ',' } );
						for(int i=0;i<=arrpcsValue.Length-1;i++)
						{
							PollingConfig.frmMain.arrNumComps.Add(arrpcsValue[i]);
						}
						if(m_bOlup==true)
						{
							//Logic to visible the lower limit in number of pcs display of config form
							String sLowerLimit = rServiceThread.m_rSettings.Limit.LowerLimit;
							String []arrlimitValue;
							arrlimitValue=sLowerLimit.Split(new Char [] { ',' } );
							for(int i=0;i<arrlimitValue.Length;i++)
							{
								PollingConfig.frmMain.arrLowerlimit.Add(arrlimitValue[i]);
							}
							//Logic to visible the upperlimit in number of pcs display of config form
							String sUpperLimit = rServiceThread.m_rSettings.Limit.UpperLimit;
							String []arrupperValue;
							arrupperValue=sUpperLimit.Split(new Char [] { ',' } );
							for(int j=0;j<arrupperValue.Length;j++)
							{
								PollingConfig.frmMain.arrUpperlimit.Add(arrupperValue[j]);
							}
							//Logic to visible the selected plot pcs in num of pcs display of config form
							String sPcsPlot = rServiceThread.m_rSettings.Output.PcsPlot;
							String []arrpcsplotValue;
							arrpcsplotValue=sPcsPlot.Split(new Char [] { ',' } );
							for(int k=0;k<arrpcsplotValue.Length;k++)
							{
								PollingConfig.frmMain.arrPcsplot.Add(arrpcsplotValue[k]);
							}
						}
						String modelFile=null;
						// A single-model configuration whose model file is missing is not opened
						// for editing.
						if ((rServiceThread.m_rSettings.bSingle==true))
						{
							modelFile=rServiceThread.m_rSettings.ModelFile.ToString();
							if(File.Exists(modelFile)==true)
							{
								errvalue = frm.setInfo(rServiceThread.m_rSettings,m_bOlup);
							}							
							else
							{
								MessageBox.Show("Selected model file in the configuration file does not exist at specified location.","Unscrambler-Online");
								return;
							} 
						}
						else
						{
							// Multi-model settings skip the existence check, and the setInfo
							// result is not kept.
							if(ServiceThread.m_arrLstModelFiles.Count>0)						
							modelFile = ServiceThread.m_arrLstModelFiles[0].ToString();
							frm.setInfo(rServiceThread.m_rSettings,m_bOlup);
						}
							
						Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB" ); 
						RegistryKey m_regLicCnt=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB");
						object licpurcount=m_regLicCnt.GetValue("liccnt");
						if(licpurcount.ToString()=="1" || errvalue == 10)
						{					
							btnAddNewConf.Enabled=false;
							edCnfg.Enabled=false;
							btnDel.Enabled=false;
							btnStart.Enabled=false;
							btnStopService.Enabled=false;
							return;
						}
						// A static error code of 10 skips the dialog. It is reset to 0 afterwards,
						// so the next edit starts clean.
						if(PollingConfig.frmMain.errcode != 10)
						{
							frm.inputtab(lstRemList.SelectedItem.ToString(),rServiceThread.m_rSettings.Input.Format);
							frm.ShowDialog(this);
							PollForNewConfiguration();
						}
						PollingConfig.frmMain.errcode = 0;
						
					}//main if

				}
			}

		}
		//Refreshes the list of available configuration files, adding any
		//file that is not yet listed (for example after a rename in the edit window).
		private void PollForOldConfiguration()
		{
			DirectoryInfo di;
			if(m_bOlup==true)
			{
				di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
			}
			else
			{
				di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
			}
			// Unlike PollForNewConfiguration, a missing folder is not caught here, and the
			// selection is left unchanged.
			FileInfo[] fi=di.GetFiles("*.xml");
			foreach(FileInfo file in fi)
			{
				if(!lstRemList.Items.Contains(file.Name.Split('.')[0]))
				{
					lstRemList.Items.Add(file.Name.Split('.')[0]);
				}
			}
		}
		/// <summary>
		/// Keeps the login details. The user name goes to each started service.
		/// </summary>
		public void SetUserName(string username, string password)
		{
			m_userName=username;
			m_password=password;
		}

		/// <summary>
		/// Checks liccnt first, then asks before deleting each selected configuration file. Unless
		/// nothing is selected or the list is empty, the list is then emptied and refilled from
		/// disk, so declined or failed deletions stay listed.
		/// </summary>
		private void btnDel_Click(object sender, System.EventArgs e)
		{
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB" ); 
			RegistryKey m_regLicCnt=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ELROTIA PROCESS AS\Unscrambler-Online\UO\JHJFJB");
			object licpurcount=m_regLicCnt.GetValue("liccnt");
			if(licpurcount.ToString()== "1")
			{
				btnAddNewConf.Enabled=false;
				edCnfg.Enabled=false;
				btnDel.Enabled=false;
				btnStart.Enabled=false;
				btnStopService.Enabled=false;
				return;
			}
			for(int i=0;i<lstRemList.SelectedItems.Count;i++)
			{
				if(MessageBox.Show("Are you sure to delete "+'"'+lstRemList.SelectedItems[i].ToString()+'"',"Unscrambler-Online",MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
					if(m_bOlup==true)
					{
						File.Delete(Application.StartupPath+"\\PollingConfigurationsforOLUP\\"+lstRemList.SelectedItems[i].ToString()+".xml");
					}
					else
					{
						File.Delete(Application.StartupPath+"\\PollingConfigurationsforOLUC\\"+lstRemList.SelectedItems[i].ToString()+".xml");
					}
				}
			}
			if(lstRemList.SelectedItems.Count==0 && lstRemList.Items.Count!=0)
			{
				MessageBox.Show("Please select a configuration file","Unscrambler-Online");
				return;
			}
			if(lstRemList.Items.Count==0)
			{
				MessageBox.Show("No configuration file present in available services","Unscrambler-Online");
				return;
			}

				
			// Removing the first item count times empties the list before the rescan.
			int count=lstRemList.Items.Count;
			for(int i=0;i<count;i++)
			{
				lstRemList.Items.RemoveAt(0);
			}
			PollForOldConfiguration();
		}

		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Hides the plot button through the static instance, and enables the close button when
		/// nothing is running.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			//to hide the plot button
			fmain.btnPlot.Visible=false;
			if(lstCurList.Items.Count==0)
				EnableCloseButton(this.Handle.ToInt32());

			
		}

		/// <summary>
		/// Uses the Tag of the focused control as the help keyword. An empty keyword is used when
		/// there is no focused control or it has no Tag. Handled stops the request from also
		/// reaching the group box or form handlers, which are attached to the same method.
		/// </summary>
		private void HelpHandler(object sender, HelpEventArgs hlpevent)
		{
			string str;
			
			try
			{
				str=this.ActiveControl.Tag.ToString();
			}
			catch(Exception)
			{
				str="";
			}
			Help.ShowHelp(this,HelpFile,HelpNavigator.KeywordIndex,str);
			Help.ShowHelpIndex(this, HelpFile );
			
			hlpevent.Handled=true;
		}

		/// <summary>
		/// Runs when Prediction is checked and when it is unchecked. Both times it sets the static
		/// model-load flags and clears the list, but it refills the list from the prediction folder
		/// only when Prediction ended up checked.
		/// </summary>
		private void Prediction_CheckedChanged(object sender, System.EventArgs e)
		{
			Olux.OLUPmodelfileload=true;
			Olux.OLUCmodelfileload=false;
			lstRemList.Items.Clear();
			m_bOlup=Prediction.Checked;
			
			DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUP");
			FileInfo[] fi=di.GetFiles("*.xml");
			if(m_bOlup ==true)
			{
				foreach(FileInfo file in fi)
				{
					lstRemList.Items.Add(file.Name.Split('.')[0]);
					lstRemList.SelectedIndex=0;
				}
			}
		}
		
		/// <summary>
		/// Reads the stored serial key and asks the native library for the installation type and an
		/// 8-character expiry date. A key equal to the fixed string shows the dialog with no expiry
		/// text. Any other key has its date parsed as ddmmyyyy: characters 0-1 are the day, 2-3 the
		/// month and 4-7 the year. When the installation type is 1, one month is added to that
		/// date.
		/// </summary>
		public void btnLicinfo_Click(object sender, System.EventArgs e)
		{
			RegistryKey key;
			object keyValue=new object() ;
			key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\ELROTIA PROCESS AS\Unscrambler-Online\2.2");
			if(key != null)
			{
				keyValue = key.GetValue("SerialKeyInfo");
			}
			if(keyValue != null)
			{
				String provKey=(String)keyValue;
				char duration=System.Convert.ToChar(0);
				String dateStr=new String(duration,8);
				char[] bufDate=new char[8];
				int iType=0;
				getTypeOfInstallation(provKey.ToCharArray(),  ref iType);	
				getExpiryDate(provKey.ToCharArray(), bufDate);
				
				if(provKey=="TRIAL-KEY-PLACEHOLDER")
				{
					//trial version
					LicenseInformation licinfo=new LicenseInformation();
					licinfo.SetLicInfo(provKey,frmLogin.bLicChanBtnVisible,"");
					licinfo.ShowDialog();
					return;
				}
				else
				{
					//for other versions
					dateStr =new String(bufDate);
					// Remove(0,4) keeps the last four characters (year); Remove(4,4) then
					// Remove(0,2) keeps characters 2-3 (month); Remove(2,6) keeps the first two
					// (day).
					String licyear=dateStr.Remove(0,4);
					int ExpiryYear=System.Convert.ToInt32(licyear);
					String licmonth=dateStr.Remove(4,4);
					String licmonth1= licmonth.Remove(0,2);
					int ExpiryMonth=System.Convert.ToInt32(licmonth1);
					String licday=dateStr.Remove(2,6);
					int ExpiryDay=System.Convert.ToInt32(licday);
					
					// Today's date is only a starting value, since both branches below replace it.
					DateTime dtExpiry=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
					if(iType!=1)
					{
						DateTime dtexp=new DateTime(ExpiryYear,ExpiryMonth,ExpiryDay);
						dtExpiry=dtexp;
					}
					else
					{
						DateTime Ndtexp=new DateTime(ExpiryYear,ExpiryMonth,ExpiryDay);
						dtExpiry=Ndtexp.AddMonths(1);
					}
					char dummy=System.Convert.ToChar(0);
					String ExpiryDate=new String(dummy,15);
					ExpiryDate=dtExpiry.ToLongDateString();
					LicenseInformation licinfo=new LicenseInformation();
					licinfo.SetLicInfo(provKey,frmLogin.bLicChanBtnVisible,ExpiryDate);
					licinfo.ShowDialog();
					return;
				}
			}
			else
			{
				MessageBox.Show("Your installation is not done properly","Unscrambler-Online");
			}	
		}

		/// <summary>
		/// Same rule as the tray Exit item.
		/// </summary>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			if(this.lstCurList.Items.Count>0)
				MessageBox.Show("Please stop the running services using Stop button","Unscrambler-Online");
			else
				Application.Exit();
		}

		/// <summary>
		/// Blocks every typed key that is not a letter or digit, except Backspace. Pasted text is
		/// not filtered here; BatchName_Leave and Start check it.
		/// </summary>
		private void BatchName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//TO restrict user to type punctuation and  symbol as a batch name.
			if(!char.IsLetterOrDigit(e.KeyChar))
			{
				e.Handled=true;
			}
			if(e.KeyChar=='\b')
			{
				e.Handled=false;
			}
		}

		private void frmMain_FormClosing(object sender,FormClosingEventArgs e)
		{

		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// While services run, closing a window in normal state is cancelled.
			if(this.lstCurList.Items.Count>0&&this.WindowState==FormWindowState.Normal)
			{
				MessageBox.Show("Please stop the running services using Stop button","Unscrambler-Online");
				e.Cancel=true;
				return;
			}
			// Closing a Normal window with nothing running ends the whole application, tray icon
			// included. Other states fall through to the base handler. Application.Exit closes
			// this form again; unlike .NET, Mono does not stop that second call, so it is made once.
			if(!m_bExiting&&this.WindowState!=FormWindowState.Minimized&&this.lstCurList.Items.Count==0 && this.WindowState==FormWindowState.Normal)
			{
				m_bExiting=true;
				Application.Exit();
			}
			base.OnClosing(e);
		}

		/// <summary>
		/// Clears the whole name if any character is punctuation or a symbol. Spaces are neither,
		/// so they pass here and are rejected by Start.
		/// </summary>
		private void BatchName_Leave(object sender, System.EventArgs e)
		{
			for(int i=0;i<BatchName.Text.Length; i++)
			{
				if(System.Char.IsPunctuation(BatchName.Text,i)==true || System.Char.IsSymbol(BatchName.Text,i)==true)
				{
					BatchName.Text="";					
					MessageBox.Show("Enter  alphabets or alphanumeric only as a batch name", "Unscrambler-Online");
					BatchName.Focus();
					break;
				}
				
			}
		}

		/// <summary>
		/// m_bOlup ends false whether this button was checked or unchecked. The static flags are
		/// set and the list is refilled from the classification folder every time it runs.
		/// </summary>
		private void chkClassification_CheckedChanged(object sender, System.EventArgs e)
		{
			lstRemList.Items.Clear();
			m_bOlup=chkClassification.Checked;
			Olux.OLUPmodelfileload=false;
			Olux.OLUCmodelfileload=true;
			if(m_bOlup==true)
			{
				m_bOlup=false;
			}
			
			DirectoryInfo di=new DirectoryInfo(Application.StartupPath+"\\PollingConfigurationsforOLUC");
			FileInfo[] fi=di.GetFiles("*.xml");
			if(m_bOlup ==false)
			{
				foreach(FileInfo file in fi)
				{
					lstRemList.Items.Add(file.Name.Split('.')[0]);
					lstRemList.SelectedIndex=0;
				}
			}
		}

		/// <summary>
		/// Turns off cross-thread control checks for the whole application before showing the plot
		/// window modally.
		/// </summary>
		public static void showgrid()
		{
			Control.CheckForIllegalCrossThreadCalls = false;
			frmPlot.objfp.ShowDialog();
		}

		/// <summary>
		/// Shows the plot without blocking, after ServiceThread loads all points, but only if it is
		/// hidden and a plot was loaded. The button is hidden either way.
		/// </summary>
		private void btnPlot_Click(object sender, System.EventArgs e)
		{
			if(frmPlot.objfp.Visible==false && ServiceThread.plotLoaded)
			{
				ServiceThread.ShowAllPlotPoints();
				frmPlot.objfp.Text="Unscrambler-Online";
				frmPlot.objfp.Show();
			}
			this.btnPlot.Visible=false;		
		}

		private void btnGrid_Click(object sender, System.EventArgs e)
		{
			frmGrid.objfg.ShowDialog();
		}		

		/// <summary>
		/// Created when the class is first used, which runs the constructor: DLL loading, control
		/// setup and the folder scan. Load, plotVisible and other code reach the form through this
		/// instance.
		/// </summary>
		public static frmMain fmain=new frmMain();
		/// <summary>
		/// ANSI path marshalling, with the Win32 error saved for Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("kernel32",CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern uint LoadLibrary([ MarshalAs( UnmanagedType.LPStr ) ] string LibFileName );


	}



}
