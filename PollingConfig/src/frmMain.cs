/*
 * Runs a three-page wizard that builds a Settings object describing a folder-polling job, then
 * serializes it as XML into a mode-specific folder under the program directory. m_bOlux selects
 * the mode. Prediction loads models through m_iOlup32Dll. Classification loads them through
 * m_iOluc32Dll and m_Olux, which points at the same object once a classification model is chosen.
 * Added model files are kept in parallel lists indexed by model, and the Output tab reads and
 * writes per-model PC counts, limits and plot values at the combo index. For editing, the public
 * SetConfgMode, setInfo and inputtab fill the controls from a loaded Settings instead of the
 * defaults that frmMain_Load sets, and btnSaveSettings_Click checks, joins and writes everything.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace PollingConfig
{
	// The wizard's pages, in the order they are added to tabConfiguration.
	public enum Tab
	{
		/// <summary>
		/// The same numbers are compared with tabConfiguration.SelectedIndex in the tab handler,
		/// numPCs_ValueChanged and lstModelFiles_SelectedIndexChanged, so renumbering a member
		/// changes which page those checks match.
		/// </summary>
		Model = 0,
		Output = 1,
		Input = 2
	};

	/// <summary>
	/// One instance holds a whole configuration: control state, the loaded model libraries, and
	/// allSettings, which is what gets written to disk. The static lists below are shared with any
	/// other instance of the form.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region Variable Declarations

		#region Public Variable Decalarations

		/// <summary>
		/// Written by SplitModelName with the bare file name of the last path passed to it. Callers
		/// read it right after the call to add the matching combo entry.
		/// </summary>
		public string splitModelName;
		/// <summary>
		/// Set by btnADD_Click to the optimal PC count of the first model added in prediction mode,
		/// stored as text.
		/// </summary>
		public static string strNumComps = null;
        /// <summary>
        /// These lists are static, so every frmMain instance shares them. In prediction mode they
        /// are cleared only when the first model file is added.
        /// </summary>
        public static ArrayList arrNumComps = new ArrayList();
        /// <summary>
        /// Per-model lower limits as text, where "" means no limit. Slots start as "" in
        /// btnADD_Click and are filled by txtLowerLimit_Leave at the combo index.
        /// </summary>
        public static ArrayList arrLowerlimit = new ArrayList();
        /// <summary>
        /// Per-model upper limits, kept the same way as arrLowerlimit and filled through
        /// txtUpperLimit_Leave.
        /// </summary>
        public static ArrayList arrUpperlimit = new ArrayList();
        /// <summary>
        /// Per-model PC to plot. Each slot is seeded with the model's optimal PC count and then
        /// updated by numPcsPlot's ValueChanged and Leave handlers.
        /// </summary>
        public static ArrayList arrPcsplot = new ArrayList();
        
		/// <summary>
		/// Once true, lstModelFiles_SelectedIndexChanged picks the model file and its stored PC
		/// values through the combo index instead of the list index.
		/// </summary>
		public bool bSelectByCombo=false;
		/// <summary>
		/// Set by btnNextModel_Click. loadFilterSettings then reloads the selected model and
		/// restores its PC values, and numPCs_ValueChanged reads it in edit mode.
		/// </summary>
		public bool Nextchange=false;
		/// <summary>
		/// Filled by loadFilterSettings from the model file name split on dots. The last part
		/// becomes sExtn, which the tab handler reads.
		/// </summary>
		string[] sModelNameParts;
		string sExtn;
		/// <summary>
		/// Result of the last filter read in loadFilterSettings. btnNextModel_Click moves to the
		/// Output tab only when it is true.
		/// </summary>
		bool m_bFiltSuccess;
        /// <summary>
        /// Compiled help file that HelpHandler opens for every help request on the form.
        /// </summary>
        public const string HelpFile = "UnscramblerOnline.chm";

		#endregion

		#region Private Variable Decalarations

		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabModel;
		private System.Windows.Forms.Button btnNextModelTab;
		private System.Windows.Forms.GroupBox grpNumModelFiles;
		private System.Windows.Forms.RadioButton rbtMultiple;
		private System.Windows.Forms.RadioButton rbtSingle;
        private TabPage tabOutput;
		private ResourceManager m_rLocalization;
		private System.Windows.Forms.TextBox txtModelInfo;
		private System.Windows.Forms.GroupBox grpSelectedModelFile;
        private System.Windows.Forms.Button btnModelBrowse;
		private System.Windows.Forms.TextBox txtModelFileName;
        private System.Windows.Forms.Label lblModelFileName;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericDecimal;
		private System.Windows.Forms.RadioButton rdBExponential;
		private System.Windows.Forms.RadioButton rdBNumeric;
		private System.Windows.Forms.GroupBox grpOutputMatrices;
		private System.Windows.Forms.CheckedListBox clstOutputMatrices;
		private System.Windows.Forms.Button btnPreviousOutputTab;
		private System.Windows.Forms.Button btnNextOutputTab;
		private System.Windows.Forms.GroupBox grpOutputFile;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Label lblOutputFilePrefix;
        private System.Windows.Forms.Button btnNextOutputBrowse;
		private System.Windows.Forms.TextBox txtOutputLocation;
		private System.Windows.Forms.TabPage tabInput;
		private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSaveSettings;
		private System.Windows.Forms.TextBox txtConfigFileName;
		private System.Windows.Forms.Button btnPreviousInputTab;
		private System.Windows.Forms.TabControl tabConfiguration;
        private System.Windows.Forms.NumericUpDown rdPollingInterval;
		private System.Windows.Forms.TextBox txtPollnterval;
        private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblInputFileFormat;
		private System.Windows.Forms.ListBox lstImportFile;
		private System.Windows.Forms.Button btnmovetoDir;
		private System.Windows.Forms.TextBox textMovetoDir;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnInputDir;
		private System.Windows.Forms.TextBox textInputdir;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox Pointstxt;
		private System.Windows.Forms.TextBox Lastxtxt;
		private System.Windows.Forms.TextBox Firstxtxt;
		private System.Windows.Forms.TextBox XUNITtxt;
		private System.Windows.Forms.TextBox TypeTxt;
		private System.Windows.Forms.Button browsebuttonforclassification;
		private System.Windows.Forms.TextBox txtModelFileNameclassification;
		private System.Windows.Forms.GroupBox grpSelectedModelFileclassification;
		private System.Windows.Forms.GroupBox grpSignificaneLevel;
        private System.Windows.Forms.Label LblLimit;
        private System.Windows.Forms.Button btnProductInfoModelTab;
        private System.Windows.Forms.Button btnProductInfoOutputTab;
        private System.Windows.Forms.Button btnProductInfoInputTab;
        private System.Windows.Forms.ComboBox lstLimit;
        private System.Windows.Forms.Label lblOutputFolderPath;
		public System.Windows.Forms.NumericUpDown numResultLevel;
		private System.Windows.Forms.Label lblResultLevel;
        private System.Windows.Forms.GroupBox grpExtraSettings;
		private System.Windows.Forms.Label lblNoOfPCs;
		private System.Windows.Forms.NumericUpDown numPCs;
		private System.Windows.Forms.Label lblComponents;
		private System.Windows.Forms.Label lblSamples;
		private System.Windows.Forms.TextBox txtFilterComponnets;
		private System.Windows.Forms.TextBox txtFilterSamples;
		private System.Windows.Forms.ListBox lstOutputFormat;
        private System.Windows.Forms.Label lblOutputFileFormat;
		private System.Windows.Forms.Button btnPreviousModelTab;
		private System.Windows.Forms.Button btnNextInputTab;
		private GroupBox grpSelectMultipleModelFile;
		private Button btnRemove;
		private Button btnADD;
		/// <summary>
		/// Public. Its items are the ordered model paths, and the ModelFile setting is joined from
		/// them when the Model tab is left.
		/// </summary>
		public ListBox lstModelFiles;
        private GroupBox grpFilters;
        private TextBox txtFilterXVariables;
        private Label lblXVariables;
        private TextBox txtFilterYVariables;
        private Label lblYVariables;
		private ComboBox cboModelName;
		private ListBox lstModelName;
		private GroupBox grpModelInfo;
		private Label lblSetMSCPath;
		private TextBox txtSetMscPath;
		private Button btnSetPath;
		/// <summary>
		/// Set to 10 by setInfo when a prediction model is refused or cannot be loaded. The code
		/// here never sets it back to 0.
		/// </summary>
		public static long errcode;
		private GroupBox grpLimit;
		private Label lblUpper;
		private Label lblLower;
		private TextBox txtUpperLimit;
		private TextBox txtLowerLimit;
		private Label lblPcstoPlot;
		private NumericUpDown numPcsPlot;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#endregion

		#region Public Methods

		#region Constructor and Destructor

		/// <summary>
		/// Every culture currently uses the same US English resource set.
		/// </summary>
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//

            string str = CultureInfo.CurrentCulture.EnglishName;
            switch (str)
            {
                case "English (United States)":
                    m_rLocalization = new ResourceManager("PollingConfig.Localization.OLUP-EN-US", Assembly.GetExecutingAssembly());
                    break;
                     default:
                    m_rLocalization = new ResourceManager("PollingConfig.Localization.OLUP-EN-US", Assembly.GetExecutingAssembly());
                    break;
            }

			// Builds every control and wires the event handlers. m_rLocalization is already set
			// when this runs.
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose call, when disposing is true.
			// base.Dispose then releases the form's controls.
			if(  disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabModel = new System.Windows.Forms.TabPage();
            this.grpSelectMultipleModelFile = new System.Windows.Forms.GroupBox();
            this.lblSetMSCPath = new System.Windows.Forms.Label();
            this.txtSetMscPath = new System.Windows.Forms.TextBox();
            this.btnSetPath = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnADD = new System.Windows.Forms.Button();
            this.lstModelFiles = new System.Windows.Forms.ListBox();
            this.grpSelectedModelFile = new System.Windows.Forms.GroupBox();
            this.grpSelectedModelFileclassification = new System.Windows.Forms.GroupBox();
            this.lblModelFileName = new System.Windows.Forms.Label();
            this.txtModelFileName = new System.Windows.Forms.TextBox();
            this.btnModelBrowse = new System.Windows.Forms.Button();
            this.browsebuttonforclassification = new System.Windows.Forms.Button();
            this.grpNumModelFiles = new System.Windows.Forms.GroupBox();
            this.rbtMultiple = new System.Windows.Forms.RadioButton();
            this.rbtSingle = new System.Windows.Forms.RadioButton();
            this.txtModelFileNameclassification = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnPreviousModelTab = new System.Windows.Forms.Button();
            this.grpModelInfo = new System.Windows.Forms.GroupBox();
            this.txtModelInfo = new System.Windows.Forms.TextBox();
            this.btnProductInfoModelTab = new System.Windows.Forms.Button();
            this.btnNextModelTab = new System.Windows.Forms.Button();
            this.tabOutput = new System.Windows.Forms.TabPage();
            this.grpLimit = new System.Windows.Forms.GroupBox();
            this.lblUpper = new System.Windows.Forms.Label();
            this.lblLower = new System.Windows.Forms.Label();
            this.txtUpperLimit = new System.Windows.Forms.TextBox();
            this.txtLowerLimit = new System.Windows.Forms.TextBox();
            this.grpExtraSettings = new System.Windows.Forms.GroupBox();
            this.numPcsPlot = new System.Windows.Forms.NumericUpDown();
            this.lblPcstoPlot = new System.Windows.Forms.Label();
            this.cboModelName = new System.Windows.Forms.ComboBox();
            this.lblNoOfPCs = new System.Windows.Forms.Label();
            this.numPCs = new System.Windows.Forms.NumericUpDown();
            this.lblSamples = new System.Windows.Forms.Label();
            this.lstModelName = new System.Windows.Forms.ListBox();
            this.btnProductInfoOutputTab = new System.Windows.Forms.Button();
            this.lblComponents = new System.Windows.Forms.Label();
            this.txtFilterComponnets = new System.Windows.Forms.TextBox();
            this.grpOutputMatrices = new System.Windows.Forms.GroupBox();
            this.numResultLevel = new System.Windows.Forms.NumericUpDown();
            this.lblResultLevel = new System.Windows.Forms.Label();
            this.clstOutputMatrices = new System.Windows.Forms.CheckedListBox();
            this.btnPreviousOutputTab = new System.Windows.Forms.Button();
            this.btnNextOutputTab = new System.Windows.Forms.Button();
            this.grpOutputFile = new System.Windows.Forms.GroupBox();
            this.lblOutputFileFormat = new System.Windows.Forms.Label();
            this.txtFilterSamples = new System.Windows.Forms.TextBox();
            this.lstOutputFormat = new System.Windows.Forms.ListBox();
            this.lblOutputFolderPath = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numericDecimal = new System.Windows.Forms.NumericUpDown();
            this.rdBExponential = new System.Windows.Forms.RadioButton();
            this.rdBNumeric = new System.Windows.Forms.RadioButton();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblOutputFilePrefix = new System.Windows.Forms.Label();
            this.btnNextOutputBrowse = new System.Windows.Forms.Button();
            this.txtOutputLocation = new System.Windows.Forms.TextBox();
            this.grpSignificaneLevel = new System.Windows.Forms.GroupBox();
            this.LblLimit = new System.Windows.Forms.Label();
            this.lstLimit = new System.Windows.Forms.ComboBox();
            this.grpFilters = new System.Windows.Forms.GroupBox();
            this.txtFilterXVariables = new System.Windows.Forms.TextBox();
            this.lblXVariables = new System.Windows.Forms.Label();
            this.txtFilterYVariables = new System.Windows.Forms.TextBox();
            this.lblYVariables = new System.Windows.Forms.Label();
            this.tabInput = new System.Windows.Forms.TabPage();
            this.btnNextInputTab = new System.Windows.Forms.Button();
            this.btnProductInfoInputTab = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnmovetoDir = new System.Windows.Forms.Button();
            this.textMovetoDir = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnInputDir = new System.Windows.Forms.Button();
            this.textInputdir = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnSaveSettings = new System.Windows.Forms.Button();
            this.txtConfigFileName = new System.Windows.Forms.TextBox();
            this.btnPreviousInputTab = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rdPollingInterval = new System.Windows.Forms.NumericUpDown();
            this.txtPollnterval = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.Pointstxt = new System.Windows.Forms.TextBox();
            this.Lastxtxt = new System.Windows.Forms.TextBox();
            this.Firstxtxt = new System.Windows.Forms.TextBox();
            this.XUNITtxt = new System.Windows.Forms.TextBox();
            this.TypeTxt = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lstImportFile = new System.Windows.Forms.ListBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblInputFileFormat = new System.Windows.Forms.Label();
            this.tabConfiguration = new System.Windows.Forms.TabControl();
            this.tabModel.SuspendLayout();
            this.grpSelectMultipleModelFile.SuspendLayout();
            this.grpSelectedModelFile.SuspendLayout();
            this.grpSelectedModelFileclassification.SuspendLayout();
            this.grpNumModelFiles.SuspendLayout();
            this.grpModelInfo.SuspendLayout();
            this.tabOutput.SuspendLayout();
            this.grpLimit.SuspendLayout();
            this.grpExtraSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPcsPlot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPCs)).BeginInit();
            this.grpOutputMatrices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numResultLevel)).BeginInit();
            this.grpOutputFile.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericDecimal)).BeginInit();
            this.grpSignificaneLevel.SuspendLayout();
            this.grpFilters.SuspendLayout();
            this.tabInput.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdPollingInterval)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(584, 366);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Model";
            // 
            // tabModel
            // 
            this.tabModel.BackColor = System.Drawing.SystemColors.Control;
            this.tabModel.Controls.Add(this.grpSelectMultipleModelFile);
            this.tabModel.Controls.Add(this.grpSelectedModelFile);
            this.tabModel.Controls.Add(this.btnPreviousModelTab);
            this.tabModel.Controls.Add(this.grpModelInfo);
            this.tabModel.Controls.Add(this.btnProductInfoModelTab);
            this.tabModel.Controls.Add(this.btnNextModelTab);
            this.tabModel.Location = new System.Drawing.Point(4, 22);
            this.tabModel.Name = "tabModel";
            this.tabModel.Size = new System.Drawing.Size(545, 337);
            this.tabModel.TabIndex = 3;
            this.tabModel.Tag = "Number of Model Files";
            this.tabModel.Text = "Model";
            // 
            // grpSelectMultipleModelFile
            // 
            this.grpSelectMultipleModelFile.Controls.Add(this.lblSetMSCPath);
            this.grpSelectMultipleModelFile.Controls.Add(this.txtSetMscPath);
            this.grpSelectMultipleModelFile.Controls.Add(this.btnSetPath);
            this.grpSelectMultipleModelFile.Controls.Add(this.btnRemove);
            this.grpSelectMultipleModelFile.Controls.Add(this.btnADD);
            this.grpSelectMultipleModelFile.Controls.Add(this.lstModelFiles);
            this.grpSelectMultipleModelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectMultipleModelFile.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpSelectMultipleModelFile.Location = new System.Drawing.Point(8, 6);
            this.grpSelectMultipleModelFile.Name = "grpSelectMultipleModelFile";
            this.grpSelectMultipleModelFile.Size = new System.Drawing.Size(522, 157);
            this.grpSelectMultipleModelFile.TabIndex = 28;
            this.grpSelectMultipleModelFile.TabStop = false;
            this.grpSelectMultipleModelFile.Tag = "Select Model File";
            this.grpSelectMultipleModelFile.Text = "Select Model File(s)";
            // 
            // lblSetMSCPath
            // 
            this.lblSetMSCPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSetMSCPath.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblSetMSCPath.Location = new System.Drawing.Point(9, 135);
            this.lblSetMSCPath.Name = "lblSetMSCPath";
            this.lblSetMSCPath.Size = new System.Drawing.Size(80, 16);
            this.lblSetMSCPath.TabIndex = 28;
            this.lblSetMSCPath.Text = "Set MSC Path:";
            // 
            // txtSetMscPath
            // 
            this.txtSetMscPath.BackColor = System.Drawing.SystemColors.HighlightText;
            this.txtSetMscPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSetMscPath.Location = new System.Drawing.Point(95, 130);
            this.txtSetMscPath.Name = "txtSetMscPath";
            this.txtSetMscPath.Size = new System.Drawing.Size(343, 21);
            this.txtSetMscPath.TabIndex = 5;
            // 
            // btnSetPath
            // 
            this.btnSetPath.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetPath.Enabled = false;
            this.btnSetPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnSetPath.Location = new System.Drawing.Point(444, 129);
            this.btnSetPath.Name = "btnSetPath";
            this.btnSetPath.Size = new System.Drawing.Size(68, 22);
            this.btnSetPath.TabIndex = 3;
            this.btnSetPath.Text = "Bro&wse";
            this.btnSetPath.UseVisualStyleBackColor = true;
            this.btnSetPath.Click += new System.EventHandler(this.btnSetPath_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.SystemColors.Control;
            this.btnRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemove.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRemove.Location = new System.Drawing.Point(444, 48);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(68, 22);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Tag = "Select Model File";
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnADD
            // 
            this.btnADD.BackColor = System.Drawing.SystemColors.Control;
            this.btnADD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnADD.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnADD.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnADD.Location = new System.Drawing.Point(444, 20);
            this.btnADD.Name = "btnADD";
            this.btnADD.Size = new System.Drawing.Size(68, 22);
            this.btnADD.TabIndex = 1;
            this.btnADD.Tag = "Select Model File";
            this.btnADD.Text = "&Add";
            this.btnADD.UseVisualStyleBackColor = true;
            this.btnADD.Click += new System.EventHandler(this.btnADD_Click);
            // 
            // lstModelFiles
            // 
            this.lstModelFiles.HorizontalScrollbar = true;
            this.lstModelFiles.ItemHeight = 15;
            this.lstModelFiles.Location = new System.Drawing.Point(6, 20);
            this.lstModelFiles.Name = "lstModelFiles";
            this.lstModelFiles.Size = new System.Drawing.Size(432, 94);
            this.lstModelFiles.TabIndex = 11;
            this.lstModelFiles.Tag = "Select Model File";
            this.lstModelFiles.SelectedIndexChanged += new System.EventHandler(this.lstModelFiles_SelectedIndexChanged);
            // 
            // grpSelectedModelFile
            // 
            this.grpSelectedModelFile.BackColor = System.Drawing.SystemColors.Control;
            this.grpSelectedModelFile.Controls.Add(this.grpSelectedModelFileclassification);
            this.grpSelectedModelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectedModelFile.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpSelectedModelFile.Location = new System.Drawing.Point(8, 9);
            this.grpSelectedModelFile.Name = "grpSelectedModelFile";
            this.grpSelectedModelFile.Size = new System.Drawing.Size(515, 130);
            this.grpSelectedModelFile.TabIndex = 7;
            this.grpSelectedModelFile.TabStop = false;
            this.grpSelectedModelFile.Tag = "Select Model File";
            this.grpSelectedModelFile.Text = "Select Model File(s)";
            this.grpSelectedModelFile.Visible = false;
            this.grpSelectedModelFile.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            // 
            // grpSelectedModelFileclassification
            // 
            this.grpSelectedModelFileclassification.BackColor = System.Drawing.SystemColors.Control;
            this.grpSelectedModelFileclassification.Controls.Add(this.lblModelFileName);
            this.grpSelectedModelFileclassification.Controls.Add(this.txtModelFileName);
            this.grpSelectedModelFileclassification.Controls.Add(this.btnModelBrowse);
            this.grpSelectedModelFileclassification.Controls.Add(this.browsebuttonforclassification);
            this.grpSelectedModelFileclassification.Controls.Add(this.grpNumModelFiles);
            this.grpSelectedModelFileclassification.Controls.Add(this.txtModelFileNameclassification);
            this.grpSelectedModelFileclassification.Controls.Add(this.label7);
            this.grpSelectedModelFileclassification.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectedModelFileclassification.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpSelectedModelFileclassification.Location = new System.Drawing.Point(8, 9);
            this.grpSelectedModelFileclassification.Name = "grpSelectedModelFileclassification";
            this.grpSelectedModelFileclassification.Size = new System.Drawing.Size(515, 130);
            this.grpSelectedModelFileclassification.TabIndex = 18;
            this.grpSelectedModelFileclassification.TabStop = false;
            this.grpSelectedModelFileclassification.Tag = "Select Model File";
            this.grpSelectedModelFileclassification.Text = "Select Model File(s)";
            // 
            // lblModelFileName
            // 
            this.lblModelFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModelFileName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblModelFileName.Location = new System.Drawing.Point(8, 32);
            this.lblModelFileName.Name = "lblModelFileName";
            this.lblModelFileName.Size = new System.Drawing.Size(88, 16);
            this.lblModelFileName.TabIndex = 12;
            this.lblModelFileName.Text = "Model File Name";
            this.lblModelFileName.Visible = false;
            // 
            // txtModelFileName
            // 
            this.txtModelFileName.BackColor = System.Drawing.SystemColors.Window;
            this.txtModelFileName.Location = new System.Drawing.Point(102, 32);
            this.txtModelFileName.Name = "txtModelFileName";
            this.txtModelFileName.ReadOnly = true;
            this.txtModelFileName.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.txtModelFileName.Size = new System.Drawing.Size(312, 21);
            this.txtModelFileName.TabIndex = 14;
            this.txtModelFileName.Tag = "Select Model File";
            this.txtModelFileName.Visible = false;
            this.txtModelFileName.TextChanged += new System.EventHandler(this.txtModelFileName_TextChanged);
            // 
            // btnModelBrowse
            // 
            this.btnModelBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.btnModelBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnModelBrowse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnModelBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnModelBrowse.Location = new System.Drawing.Point(426, 32);
            this.btnModelBrowse.Name = "btnModelBrowse";
            this.btnModelBrowse.Size = new System.Drawing.Size(68, 22);
            this.btnModelBrowse.TabIndex = 13;
            this.btnModelBrowse.Tag = "Select Model File";
            this.btnModelBrowse.Text = "S&elect";
            this.btnModelBrowse.UseVisualStyleBackColor = true;
            this.btnModelBrowse.Visible = false;
            this.btnModelBrowse.Click += new System.EventHandler(this.btnModelBrowse_Click);
            // 
            // browsebuttonforclassification
            // 
            this.browsebuttonforclassification.BackColor = System.Drawing.SystemColors.Control;
            this.browsebuttonforclassification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browsebuttonforclassification.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browsebuttonforclassification.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.browsebuttonforclassification.Location = new System.Drawing.Point(426, 32);
            this.browsebuttonforclassification.Name = "browsebuttonforclassification";
            this.browsebuttonforclassification.Size = new System.Drawing.Size(68, 22);
            this.browsebuttonforclassification.TabIndex = 13;
            this.browsebuttonforclassification.Tag = "Select Model File";
            this.browsebuttonforclassification.Text = "Sele&ct";
            this.browsebuttonforclassification.UseVisualStyleBackColor = false;
            this.browsebuttonforclassification.Click += new System.EventHandler(this.browsebuttonforclassification_Click);
            // 
            // grpNumModelFiles
            // 
            this.grpNumModelFiles.Controls.Add(this.rbtMultiple);
            this.grpNumModelFiles.Controls.Add(this.rbtSingle);
            this.grpNumModelFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpNumModelFiles.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpNumModelFiles.Location = new System.Drawing.Point(340, 73);
            this.grpNumModelFiles.Name = "grpNumModelFiles";
            this.grpNumModelFiles.Size = new System.Drawing.Size(154, 45);
            this.grpNumModelFiles.TabIndex = 9;
            this.grpNumModelFiles.TabStop = false;
            this.grpNumModelFiles.Tag = "Number of Model Files";
            this.grpNumModelFiles.Text = "Number of Model Files";
            this.grpNumModelFiles.Visible = false;
            this.grpNumModelFiles.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            // 
            // rbtMultiple
            // 
            this.rbtMultiple.BackColor = System.Drawing.SystemColors.Control;
            this.rbtMultiple.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtMultiple.ForeColor = System.Drawing.SystemColors.InfoText;
            this.rbtMultiple.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbtMultiple.Location = new System.Drawing.Point(65, 15);
            this.rbtMultiple.Name = "rbtMultiple";
            this.rbtMultiple.Size = new System.Drawing.Size(80, 24);
            this.rbtMultiple.TabIndex = 1;
            this.rbtMultiple.Tag = "Number of Model Files";
            this.rbtMultiple.Text = "&Multiple";
            this.rbtMultiple.UseVisualStyleBackColor = false;
            this.rbtMultiple.Visible = false;
            this.rbtMultiple.CheckedChanged += new System.EventHandler(this.rbtMultiple_CheckedChanged);
            // 
            // rbtSingle
            // 
            this.rbtSingle.BackColor = System.Drawing.SystemColors.Control;
            this.rbtSingle.Checked = true;
            this.rbtSingle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtSingle.ForeColor = System.Drawing.SystemColors.InfoText;
            this.rbtSingle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbtSingle.Location = new System.Drawing.Point(6, 15);
            this.rbtSingle.Name = "rbtSingle";
            this.rbtSingle.Size = new System.Drawing.Size(80, 24);
            this.rbtSingle.TabIndex = 0;
            this.rbtSingle.TabStop = true;
            this.rbtSingle.Tag = "Number of Model Files";
            this.rbtSingle.Text = "&Single";
            this.rbtSingle.UseVisualStyleBackColor = false;
            this.rbtSingle.Visible = false;
            this.rbtSingle.CheckedChanged += new System.EventHandler(this.rbtSingle_CheckedChanged);
            // 
            // txtModelFileNameclassification
            // 
            this.txtModelFileNameclassification.BackColor = System.Drawing.SystemColors.Window;
            this.txtModelFileNameclassification.Location = new System.Drawing.Point(102, 32);
            this.txtModelFileNameclassification.Name = "txtModelFileNameclassification";
            this.txtModelFileNameclassification.ReadOnly = true;
            this.txtModelFileNameclassification.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.txtModelFileNameclassification.Size = new System.Drawing.Size(312, 21);
            this.txtModelFileNameclassification.TabIndex = 14;
            this.txtModelFileNameclassification.Tag = "Select Model File";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(8, 32);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 16);
            this.label7.TabIndex = 12;
            this.label7.Text = "Model File Name";
            // 
            // btnPreviousModelTab
            // 
            this.btnPreviousModelTab.Enabled = false;
            this.btnPreviousModelTab.Location = new System.Drawing.Point(388, 304);
            this.btnPreviousModelTab.Name = "btnPreviousModelTab";
            this.btnPreviousModelTab.Size = new System.Drawing.Size(68, 22);
            this.btnPreviousModelTab.TabIndex = 26;
            this.btnPreviousModelTab.Text = "< &Back";
            this.btnPreviousModelTab.UseVisualStyleBackColor = true;
            // 
            // grpModelInfo
            // 
            this.grpModelInfo.Controls.Add(this.txtModelInfo);
            this.grpModelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpModelInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpModelInfo.Location = new System.Drawing.Point(8, 169);
            this.grpModelInfo.Name = "grpModelInfo";
            this.grpModelInfo.Size = new System.Drawing.Size(522, 124);
            this.grpModelInfo.TabIndex = 25;
            this.grpModelInfo.TabStop = false;
            this.grpModelInfo.Tag = "Model Information";
            this.grpModelInfo.Text = "Model Information";
            // 
            // txtModelInfo
            // 
            this.txtModelInfo.BackColor = System.Drawing.SystemColors.Window;
            this.txtModelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtModelInfo.Location = new System.Drawing.Point(3, 17);
            this.txtModelInfo.Multiline = true;
            this.txtModelInfo.Name = "txtModelInfo";
            this.txtModelInfo.ReadOnly = true;
            this.txtModelInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtModelInfo.Size = new System.Drawing.Size(516, 104);
            this.txtModelInfo.TabIndex = 15;
            this.txtModelInfo.Tag = "Model Information";
            this.txtModelInfo.WordWrap = false;
            this.txtModelInfo.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            // 
            // btnProductInfoModelTab
            // 
            this.btnProductInfoModelTab.BackColor = System.Drawing.SystemColors.Window;
            this.btnProductInfoModelTab.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnProductInfoModelTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnProductInfoModelTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnProductInfoModelTab.Location = new System.Drawing.Point(314, 304);
            this.btnProductInfoModelTab.Name = "btnProductInfoModelTab";
            this.btnProductInfoModelTab.Size = new System.Drawing.Size(68, 22);
            this.btnProductInfoModelTab.TabIndex = 23;
            this.btnProductInfoModelTab.Text = "&Prod. Info";
            this.btnProductInfoModelTab.UseVisualStyleBackColor = false;
            this.btnProductInfoModelTab.Visible = false;
            this.btnProductInfoModelTab.Click += new System.EventHandler(this.btnProductInfoModelTab_Click);
            // 
            // btnNextModelTab
            // 
            this.btnNextModelTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnNextModelTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextModelTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnNextModelTab.Location = new System.Drawing.Point(462, 304);
            this.btnNextModelTab.Name = "btnNextModelTab";
            this.btnNextModelTab.Size = new System.Drawing.Size(68, 22);
            this.btnNextModelTab.TabIndex = 4;
            this.btnNextModelTab.Text = "&Next >";
            this.btnNextModelTab.UseVisualStyleBackColor = true;
            this.btnNextModelTab.Click += new System.EventHandler(this.btnNextModel_Click);
            // 
            // tabOutput
            // 
            this.tabOutput.BackColor = System.Drawing.SystemColors.Control;
            this.tabOutput.Controls.Add(this.grpLimit);
            this.tabOutput.Controls.Add(this.grpExtraSettings);
            this.tabOutput.Controls.Add(this.btnProductInfoOutputTab);
            this.tabOutput.Controls.Add(this.lblComponents);
            this.tabOutput.Controls.Add(this.txtFilterComponnets);
            this.tabOutput.Controls.Add(this.grpOutputMatrices);
            this.tabOutput.Controls.Add(this.btnPreviousOutputTab);
            this.tabOutput.Controls.Add(this.btnNextOutputTab);
            this.tabOutput.Controls.Add(this.grpOutputFile);
            this.tabOutput.Controls.Add(this.grpSignificaneLevel);
            this.tabOutput.Controls.Add(this.grpFilters);
            this.tabOutput.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.tabOutput.Location = new System.Drawing.Point(4, 22);
            this.tabOutput.Name = "tabOutput";
            this.tabOutput.Size = new System.Drawing.Size(545, 337);
            this.tabOutput.TabIndex = 2;
            this.tabOutput.Tag = "PC Settings";
            this.tabOutput.Text = "Output";
            // 
            // grpLimit
            // 
            this.grpLimit.Controls.Add(this.lblUpper);
            this.grpLimit.Controls.Add(this.lblLower);
            this.grpLimit.Controls.Add(this.txtUpperLimit);
            this.grpLimit.Controls.Add(this.txtLowerLimit);
            this.grpLimit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpLimit.Location = new System.Drawing.Point(335, 9);
            this.grpLimit.Name = "grpLimit";
            this.grpLimit.Size = new System.Drawing.Size(195, 76);
            this.grpLimit.TabIndex = 22;
            this.grpLimit.TabStop = false;
            this.grpLimit.Text = "Limit";
            // 
            // lblUpper
            // 
            this.lblUpper.AutoSize = true;
            this.lblUpper.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUpper.Location = new System.Drawing.Point(10, 50);
            this.lblUpper.Name = "lblUpper";
            this.lblUpper.Size = new System.Drawing.Size(66, 13);
            this.lblUpper.TabIndex = 3;
            this.lblUpper.Text = "Upper Limit :";
            // 
            // lblLower
            // 
            this.lblLower.AutoSize = true;
            this.lblLower.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLower.Location = new System.Drawing.Point(10, 27);
            this.lblLower.Name = "lblLower";
            this.lblLower.Size = new System.Drawing.Size(66, 13);
            this.lblLower.TabIndex = 2;
            this.lblLower.Text = "Lower Limit :";
            // 
            // txtUpperLimit
            // 
            this.txtUpperLimit.Location = new System.Drawing.Point(83, 47);
            this.txtUpperLimit.Name = "txtUpperLimit";
            this.txtUpperLimit.Size = new System.Drawing.Size(105, 20);
            this.txtUpperLimit.TabIndex = 1;
            this.txtUpperLimit.Tag = "Plot Control";
            this.txtUpperLimit.Leave += new System.EventHandler(this.txtUpperLimit_Leave);
            this.txtUpperLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUpperLimit_KeyPress);
            // 
            // txtLowerLimit
            // 
            this.txtLowerLimit.Location = new System.Drawing.Point(83, 21);
            this.txtLowerLimit.Name = "txtLowerLimit";
            this.txtLowerLimit.Size = new System.Drawing.Size(105, 20);
            this.txtLowerLimit.TabIndex = 0;
            this.txtLowerLimit.Tag = "Plot Control";
            this.txtLowerLimit.Leave += new System.EventHandler(this.txtLowerLimit_Leave);
            this.txtLowerLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLowerLimit_KeyPress);
            // 
            // grpExtraSettings
            // 
            this.grpExtraSettings.Controls.Add(this.numPcsPlot);
            this.grpExtraSettings.Controls.Add(this.lblPcstoPlot);
            this.grpExtraSettings.Controls.Add(this.cboModelName);
            this.grpExtraSettings.Controls.Add(this.lblNoOfPCs);
            this.grpExtraSettings.Controls.Add(this.numPCs);
            this.grpExtraSettings.Controls.Add(this.lblSamples);
            this.grpExtraSettings.Controls.Add(this.lstModelName);
            this.grpExtraSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpExtraSettings.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpExtraSettings.Location = new System.Drawing.Point(8, 247);
            this.grpExtraSettings.Name = "grpExtraSettings";
            this.grpExtraSettings.Size = new System.Drawing.Size(521, 47);
            this.grpExtraSettings.TabIndex = 33;
            this.grpExtraSettings.TabStop = false;
            this.grpExtraSettings.Tag = "PC Settings";
            this.grpExtraSettings.Text = "PC Settings";
            // 
            // numPcsPlot
            // 
            this.numPcsPlot.BackColor = System.Drawing.SystemColors.Window;
            this.numPcsPlot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPcsPlot.Location = new System.Drawing.Point(454, 16);
            this.numPcsPlot.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPcsPlot.Name = "numPcsPlot";
            this.numPcsPlot.ReadOnly = true;
            this.numPcsPlot.Size = new System.Drawing.Size(42, 20);
            this.numPcsPlot.TabIndex = 28;
            this.numPcsPlot.Tag = "PC Settings";
            this.numPcsPlot.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPcsPlot.ValueChanged += new System.EventHandler(this.numPcsPlot_ValueChanged);
            this.numPcsPlot.Leave += new System.EventHandler(this.numPcsPlot_Leave);
            // 
            // lblPcstoPlot
            // 
            this.lblPcstoPlot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPcstoPlot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPcstoPlot.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPcstoPlot.Location = new System.Drawing.Point(383, 18);
            this.lblPcstoPlot.Name = "lblPcstoPlot";
            this.lblPcstoPlot.Size = new System.Drawing.Size(65, 16);
            this.lblPcstoPlot.TabIndex = 27;
            this.lblPcstoPlot.Tag = "PC Settings";
            this.lblPcstoPlot.Text = "PC to Plot:";
            // 
            // cboModelName
            // 
            this.cboModelName.FormattingEnabled = true;
            this.cboModelName.Location = new System.Drawing.Point(52, 16);
            this.cboModelName.Name = "cboModelName";
            this.cboModelName.Size = new System.Drawing.Size(175, 23);
            this.cboModelName.TabIndex = 26;
            this.cboModelName.SelectedIndexChanged += new System.EventHandler(this.cboModelName_SelectedIndexChanged);
            // 
            // lblNoOfPCs
            // 
            this.lblNoOfPCs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoOfPCs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNoOfPCs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNoOfPCs.Location = new System.Drawing.Point(233, 18);
            this.lblNoOfPCs.Name = "lblNoOfPCs";
            this.lblNoOfPCs.Size = new System.Drawing.Size(88, 16);
            this.lblNoOfPCs.TabIndex = 15;
            this.lblNoOfPCs.Tag = "PC Settings";
            this.lblNoOfPCs.Text = "Number of  PCs:";
            // 
            // numPCs
            // 
            this.numPCs.BackColor = System.Drawing.SystemColors.Window;
            this.numPCs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPCs.Location = new System.Drawing.Point(323, 15);
            this.numPCs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPCs.Name = "numPCs";
            this.numPCs.ReadOnly = true;
            this.numPCs.Size = new System.Drawing.Size(42, 20);
            this.numPCs.TabIndex = 1;
            this.numPCs.Tag = "PC Settings";
            this.numPCs.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPCs.ValueChanged += new System.EventHandler(this.numPCs_ValueChanged);
            // 
            // lblSamples
            // 
            this.lblSamples.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSamples.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSamples.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSamples.Location = new System.Drawing.Point(6, 21);
            this.lblSamples.Name = "lblSamples";
            this.lblSamples.Size = new System.Drawing.Size(40, 16);
            this.lblSamples.TabIndex = 4;
            this.lblSamples.Tag = "Filters";
            this.lblSamples.Text = "Model:";
            // 
            // lstModelName
            // 
            this.lstModelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstModelName.ItemHeight = 15;
            this.lstModelName.Location = new System.Drawing.Point(52, 18);
            this.lstModelName.Name = "lstModelName";
            this.lstModelName.Size = new System.Drawing.Size(157, 19);
            this.lstModelName.TabIndex = 25;
            // 
            // btnProductInfoOutputTab
            // 
            this.btnProductInfoOutputTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnProductInfoOutputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnProductInfoOutputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnProductInfoOutputTab.Location = new System.Drawing.Point(314, 304);
            this.btnProductInfoOutputTab.Name = "btnProductInfoOutputTab";
            this.btnProductInfoOutputTab.Size = new System.Drawing.Size(68, 22);
            this.btnProductInfoOutputTab.TabIndex = 9;
            this.btnProductInfoOutputTab.Text = "&Prod. Info";
            this.btnProductInfoOutputTab.UseVisualStyleBackColor = true;
            this.btnProductInfoOutputTab.Visible = false;
            this.btnProductInfoOutputTab.Click += new System.EventHandler(this.btnProductInfoOutputTab_Click);
            // 
            // lblComponents
            // 
            this.lblComponents.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComponents.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComponents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblComponents.Location = new System.Drawing.Point(133, 309);
            this.lblComponents.Name = "lblComponents";
            this.lblComponents.Size = new System.Drawing.Size(52, 17);
            this.lblComponents.TabIndex = 5;
            this.lblComponents.Tag = "Filters";
            this.lblComponents.Text = "Optimal PC:";
            this.lblComponents.Visible = false;
            // 
            // txtFilterComponnets
            // 
            this.txtFilterComponnets.BackColor = System.Drawing.SystemColors.Control;
            this.txtFilterComponnets.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFilterComponnets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFilterComponnets.Location = new System.Drawing.Point(185, 309);
            this.txtFilterComponnets.Name = "txtFilterComponnets";
            this.txtFilterComponnets.ReadOnly = true;
            this.txtFilterComponnets.Size = new System.Drawing.Size(32, 13);
            this.txtFilterComponnets.TabIndex = 7;
            this.txtFilterComponnets.Tag = "Filters";
            this.txtFilterComponnets.Text = "0";
            this.txtFilterComponnets.Visible = false;
            // 
            // grpOutputMatrices
            // 
            this.grpOutputMatrices.Controls.Add(this.numResultLevel);
            this.grpOutputMatrices.Controls.Add(this.lblResultLevel);
            this.grpOutputMatrices.Controls.Add(this.clstOutputMatrices);
            this.grpOutputMatrices.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpOutputMatrices.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpOutputMatrices.Location = new System.Drawing.Point(335, 88);
            this.grpOutputMatrices.Name = "grpOutputMatrices";
            this.grpOutputMatrices.Size = new System.Drawing.Size(194, 157);
            this.grpOutputMatrices.TabIndex = 29;
            this.grpOutputMatrices.TabStop = false;
            this.grpOutputMatrices.Tag = "Result Matrices";
            this.grpOutputMatrices.Text = "Result Matrices";
            // 
            // numResultLevel
            // 
            this.numResultLevel.BackColor = System.Drawing.SystemColors.Window;
            this.numResultLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numResultLevel.Location = new System.Drawing.Point(94, 23);
            this.numResultLevel.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numResultLevel.Name = "numResultLevel";
            this.numResultLevel.ReadOnly = true;
            this.numResultLevel.Size = new System.Drawing.Size(42, 20);
            this.numResultLevel.TabIndex = 40;
            this.numResultLevel.Tag = "PC Settings";
            this.numResultLevel.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numResultLevel.ValueChanged += new System.EventHandler(this.numResultLevel_ValueChanged);
            // 
            // lblResultLevel
            // 
            this.lblResultLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResultLevel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblResultLevel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblResultLevel.Location = new System.Drawing.Point(6, 25);
            this.lblResultLevel.Name = "lblResultLevel";
            this.lblResultLevel.Size = new System.Drawing.Size(93, 16);
            this.lblResultLevel.TabIndex = 41;
            this.lblResultLevel.Tag = "Level of Detail";
            this.lblResultLevel.Text = "Level of Detail:";
            // 
            // clstOutputMatrices
            // 
            this.clstOutputMatrices.CheckOnClick = true;
            this.clstOutputMatrices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.clstOutputMatrices.Location = new System.Drawing.Point(7, 54);
            this.clstOutputMatrices.Name = "clstOutputMatrices";
            this.clstOutputMatrices.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.clstOutputMatrices.Size = new System.Drawing.Size(180, 94);
            this.clstOutputMatrices.TabIndex = 39;
            this.clstOutputMatrices.Tag = "Result Matrices";
            this.clstOutputMatrices.ThreeDCheckBoxes = true;
            this.clstOutputMatrices.Validating += new System.ComponentModel.CancelEventHandler(this.clstOutputMatrices_Validating);
            this.clstOutputMatrices.EnabledChanged += new System.EventHandler(this.clstOutputMatrices_EnabledChanged);
            // 
            // btnPreviousOutputTab
            // 
            this.btnPreviousOutputTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnPreviousOutputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPreviousOutputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnPreviousOutputTab.Location = new System.Drawing.Point(388, 304);
            this.btnPreviousOutputTab.Name = "btnPreviousOutputTab";
            this.btnPreviousOutputTab.Size = new System.Drawing.Size(68, 22);
            this.btnPreviousOutputTab.TabIndex = 8;
            this.btnPreviousOutputTab.Text = "< &Back";
            this.btnPreviousOutputTab.UseVisualStyleBackColor = true;
            this.btnPreviousOutputTab.Click += new System.EventHandler(this.btnPrevOutput_Click);
            // 
            // btnNextOutputTab
            // 
            this.btnNextOutputTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnNextOutputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextOutputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnNextOutputTab.Location = new System.Drawing.Point(462, 304);
            this.btnNextOutputTab.Name = "btnNextOutputTab";
            this.btnNextOutputTab.Size = new System.Drawing.Size(68, 22);
            this.btnNextOutputTab.TabIndex = 6;
            this.btnNextOutputTab.Text = "&Next >";
            this.btnNextOutputTab.UseVisualStyleBackColor = true;
            this.btnNextOutputTab.Click += new System.EventHandler(this.btnNextOutput_Click);
            // 
            // grpOutputFile
            // 
            this.grpOutputFile.Controls.Add(this.lblOutputFileFormat);
            this.grpOutputFile.Controls.Add(this.txtFilterSamples);
            this.grpOutputFile.Controls.Add(this.lstOutputFormat);
            this.grpOutputFile.Controls.Add(this.lblOutputFolderPath);
            this.grpOutputFile.Controls.Add(this.groupBox3);
            this.grpOutputFile.Controls.Add(this.txtFileName);
            this.grpOutputFile.Controls.Add(this.lblOutputFilePrefix);
            this.grpOutputFile.Controls.Add(this.btnNextOutputBrowse);
            this.grpOutputFile.Controls.Add(this.txtOutputLocation);
            this.grpOutputFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpOutputFile.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpOutputFile.Location = new System.Drawing.Point(8, 9);
            this.grpOutputFile.Name = "grpOutputFile";
            this.grpOutputFile.Size = new System.Drawing.Size(320, 236);
            this.grpOutputFile.TabIndex = 22;
            this.grpOutputFile.TabStop = false;
            this.grpOutputFile.Tag = "Output File Information";
            this.grpOutputFile.Text = "Output File Information";
            // 
            // lblOutputFileFormat
            // 
            this.lblOutputFileFormat.AutoSize = true;
            this.lblOutputFileFormat.Location = new System.Drawing.Point(4, 21);
            this.lblOutputFileFormat.Name = "lblOutputFileFormat";
            this.lblOutputFileFormat.Size = new System.Drawing.Size(72, 15);
            this.lblOutputFileFormat.TabIndex = 35;
            this.lblOutputFileFormat.Tag = "Output File Format";
            this.lblOutputFileFormat.Text = "File Format:";
            // 
            // txtFilterSamples
            // 
            this.txtFilterSamples.Location = new System.Drawing.Point(282, 123);
            this.txtFilterSamples.Name = "txtFilterSamples";
            this.txtFilterSamples.Size = new System.Drawing.Size(32, 21);
            this.txtFilterSamples.TabIndex = 34;
            this.txtFilterSamples.Text = "ALL";
            this.txtFilterSamples.Visible = false;
            // 
            // lstOutputFormat
            // 
            this.lstOutputFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lstOutputFormat.HorizontalScrollbar = true;
            this.lstOutputFormat.Location = new System.Drawing.Point(84, 21);
            this.lstOutputFormat.Name = "lstOutputFormat";
            this.lstOutputFormat.Size = new System.Drawing.Size(230, 56);
            this.lstOutputFormat.TabIndex = 27;
            this.lstOutputFormat.Tag = "Output File Format";
            this.lstOutputFormat.SelectedIndexChanged += new System.EventHandler(this.lstOutputFormat_SelectedIndexChanged);
            // 
            // lblOutputFolderPath
            // 
            this.lblOutputFolderPath.BackColor = System.Drawing.SystemColors.Control;
            this.lblOutputFolderPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOutputFolderPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOutputFolderPath.Location = new System.Drawing.Point(4, 94);
            this.lblOutputFolderPath.Name = "lblOutputFolderPath";
            this.lblOutputFolderPath.Size = new System.Drawing.Size(80, 21);
            this.lblOutputFolderPath.TabIndex = 6;
            this.lblOutputFolderPath.Tag = "Output Folder Path";
            this.lblOutputFolderPath.Text = "Output Folder:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.numericDecimal);
            this.groupBox3.Controls.Add(this.rdBExponential);
            this.groupBox3.Controls.Add(this.rdBNumeric);
            this.groupBox3.ForeColor = System.Drawing.SystemColors.InfoText;
            this.groupBox3.Location = new System.Drawing.Point(7, 150);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(307, 78);
            this.groupBox3.TabIndex = 30;
            this.groupBox3.TabStop = false;
            this.groupBox3.Tag = "Numeric Format";
            this.groupBox3.Text = "Numeric Format";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(162, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 16);
            this.label5.TabIndex = 3;
            this.label5.Tag = "Numeric Format";
            this.label5.Text = "Decimals:";
            // 
            // numericDecimal
            // 
            this.numericDecimal.BackColor = System.Drawing.SystemColors.Window;
            this.numericDecimal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericDecimal.Location = new System.Drawing.Point(221, 22);
            this.numericDecimal.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numericDecimal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericDecimal.Name = "numericDecimal";
            this.numericDecimal.ReadOnly = true;
            this.numericDecimal.Size = new System.Drawing.Size(42, 20);
            this.numericDecimal.TabIndex = 6;
            this.numericDecimal.Tag = "Numeric Format";
            this.numericDecimal.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericDecimal.ValueChanged += new System.EventHandler(this.numericDecimal_ValueChanged);
            // 
            // rdBExponential
            // 
            this.rdBExponential.Location = new System.Drawing.Point(8, 50);
            this.rdBExponential.Name = "rdBExponential";
            this.rdBExponential.Size = new System.Drawing.Size(112, 24);
            this.rdBExponential.TabIndex = 12;
            this.rdBExponential.Tag = "Numeric Format";
            this.rdBExponential.Text = "1.234568e+06";
            this.rdBExponential.CheckedChanged += new System.EventHandler(this.rdBExponential_CheckedChanged);
            // 
            // rdBNumeric
            // 
            this.rdBNumeric.Location = new System.Drawing.Point(8, 20);
            this.rdBNumeric.Name = "rdBNumeric";
            this.rdBNumeric.Size = new System.Drawing.Size(112, 24);
            this.rdBNumeric.TabIndex = 11;
            this.rdBNumeric.Tag = "Numeric Format";
            this.rdBNumeric.Text = "12345.6789111";
            this.rdBNumeric.CheckedChanged += new System.EventHandler(this.rdBNumeric_CheckedChanged);
            // 
            // txtFileName
            // 
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtFileName.Location = new System.Drawing.Point(84, 120);
            this.txtFileName.MaxLength = 12;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(156, 20);
            this.txtFileName.TabIndex = 5;
            this.txtFileName.Tag = "Output File Information";
            this.txtFileName.Text = "File";
            // 
            // lblOutputFilePrefix
            // 
            this.lblOutputFilePrefix.BackColor = System.Drawing.SystemColors.Control;
            this.lblOutputFilePrefix.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOutputFilePrefix.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOutputFilePrefix.Location = new System.Drawing.Point(6, 122);
            this.lblOutputFilePrefix.Name = "lblOutputFilePrefix";
            this.lblOutputFilePrefix.Size = new System.Drawing.Size(72, 16);
            this.lblOutputFilePrefix.TabIndex = 3;
            this.lblOutputFilePrefix.Tag = "Output File Prefix";
            this.lblOutputFilePrefix.Text = "File Prefix:";
            // 
            // btnNextOutputBrowse
            // 
            this.btnNextOutputBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.btnNextOutputBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextOutputBrowse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnNextOutputBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnNextOutputBrowse.Location = new System.Drawing.Point(246, 93);
            this.btnNextOutputBrowse.Name = "btnNextOutputBrowse";
            this.btnNextOutputBrowse.Size = new System.Drawing.Size(68, 22);
            this.btnNextOutputBrowse.TabIndex = 3;
            this.btnNextOutputBrowse.Tag = "Output File Information";
            this.btnNextOutputBrowse.Text = "Bro&wse";
            this.btnNextOutputBrowse.UseVisualStyleBackColor = true;
            this.btnNextOutputBrowse.Click += new System.EventHandler(this.btnNextOutputBrowse_Click);
            // 
            // txtOutputLocation
            // 
            this.txtOutputLocation.AccessibleRole = System.Windows.Forms.AccessibleRole.ListItem;
            this.txtOutputLocation.BackColor = System.Drawing.SystemColors.Window;
            this.txtOutputLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtOutputLocation.Location = new System.Drawing.Point(84, 94);
            this.txtOutputLocation.Name = "txtOutputLocation";
            this.txtOutputLocation.ReadOnly = true;
            this.txtOutputLocation.Size = new System.Drawing.Size(156, 20);
            this.txtOutputLocation.TabIndex = 4;
            this.txtOutputLocation.Tag = "Output File Information";
            // 
            // grpSignificaneLevel
            // 
            this.grpSignificaneLevel.Controls.Add(this.LblLimit);
            this.grpSignificaneLevel.Controls.Add(this.lstLimit);
            this.grpSignificaneLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSignificaneLevel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpSignificaneLevel.Location = new System.Drawing.Point(335, 9);
            this.grpSignificaneLevel.Name = "grpSignificaneLevel";
            this.grpSignificaneLevel.Size = new System.Drawing.Size(194, 77);
            this.grpSignificaneLevel.TabIndex = 31;
            this.grpSignificaneLevel.TabStop = false;
            this.grpSignificaneLevel.Tag = "Significance Level";
            this.grpSignificaneLevel.Text = "Significance Level";
            // 
            // LblLimit
            // 
            this.LblLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblLimit.ForeColor = System.Drawing.SystemColors.InfoText;
            this.LblLimit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblLimit.Location = new System.Drawing.Point(20, 38);
            this.LblLimit.Name = "LblLimit";
            this.LblLimit.Size = new System.Drawing.Size(56, 16);
            this.LblLimit.TabIndex = 0;
            this.LblLimit.Tag = "Significance Level";
            this.LblLimit.Text = "Limits  %";
            // 
            // lstLimit
            // 
            this.lstLimit.Items.AddRange(new object[] {
            "0.1%",
            "0.5%",
            "1.0%",
            "5.0%",
            "10.0%",
            "25.0%"});
            this.lstLimit.Location = new System.Drawing.Point(82, 33);
            this.lstLimit.MaxDropDownItems = 6;
            this.lstLimit.Name = "lstLimit";
            this.lstLimit.Size = new System.Drawing.Size(58, 23);
            this.lstLimit.TabIndex = 21;
            this.lstLimit.Text = "5%";
            this.lstLimit.Leave += new System.EventHandler(this.lstLimit_Leave);
            this.lstLimit.SelectedIndexChanged += new System.EventHandler(this.lstLimit_SelectedIndexChanged);
            this.lstLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstLimit_KeyPress);
            // 
            // grpFilters
            // 
            this.grpFilters.Controls.Add(this.txtFilterXVariables);
            this.grpFilters.Controls.Add(this.lblXVariables);
            this.grpFilters.Controls.Add(this.txtFilterYVariables);
            this.grpFilters.Controls.Add(this.lblYVariables);
            this.grpFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpFilters.ForeColor = System.Drawing.SystemColors.InfoText;
            this.grpFilters.Location = new System.Drawing.Point(334, 10);
            this.grpFilters.Name = "grpFilters";
            this.grpFilters.Size = new System.Drawing.Size(195, 76);
            this.grpFilters.TabIndex = 36;
            this.grpFilters.TabStop = false;
            this.grpFilters.Tag = "Filters";
            this.grpFilters.Text = "Filters";
            this.grpFilters.Visible = false;
            // 
            // txtFilterXVariables
            // 
            this.txtFilterXVariables.BackColor = System.Drawing.SystemColors.Window;
            this.txtFilterXVariables.Location = new System.Drawing.Point(95, 18);
            this.txtFilterXVariables.Name = "txtFilterXVariables";
            this.txtFilterXVariables.ReadOnly = true;
            this.txtFilterXVariables.Size = new System.Drawing.Size(93, 21);
            this.txtFilterXVariables.TabIndex = 2;
            this.txtFilterXVariables.Tag = "Filters";
            this.txtFilterXVariables.Text = "ALL";
            this.txtFilterXVariables.Visible = false;
            // 
            // lblXVariables
            // 
            this.lblXVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblXVariables.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblXVariables.Location = new System.Drawing.Point(7, 21);
            this.lblXVariables.Name = "lblXVariables";
            this.lblXVariables.Size = new System.Drawing.Size(93, 16);
            this.lblXVariables.TabIndex = 0;
            this.lblXVariables.Tag = "Filters";
            this.lblXVariables.Text = "X Variables:";
            this.lblXVariables.Visible = false;
            // 
            // txtFilterYVariables
            // 
            this.txtFilterYVariables.BackColor = System.Drawing.SystemColors.Window;
            this.txtFilterYVariables.Location = new System.Drawing.Point(95, 47);
            this.txtFilterYVariables.Name = "txtFilterYVariables";
            this.txtFilterYVariables.ReadOnly = true;
            this.txtFilterYVariables.Size = new System.Drawing.Size(93, 21);
            this.txtFilterYVariables.TabIndex = 3;
            this.txtFilterYVariables.Tag = "Filters";
            this.txtFilterYVariables.Text = "ALL";
            this.txtFilterYVariables.Visible = false;
            // 
            // lblYVariables
            // 
            this.lblYVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblYVariables.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblYVariables.Location = new System.Drawing.Point(7, 47);
            this.lblYVariables.Name = "lblYVariables";
            this.lblYVariables.Size = new System.Drawing.Size(82, 16);
            this.lblYVariables.TabIndex = 1;
            this.lblYVariables.Tag = "Filters";
            this.lblYVariables.Text = "Y Variables:";
            // 
            // tabInput
            // 
            this.tabInput.BackColor = System.Drawing.SystemColors.Control;
            this.tabInput.Controls.Add(this.btnNextInputTab);
            this.tabInput.Controls.Add(this.btnProductInfoInputTab);
            this.tabInput.Controls.Add(this.groupBox1);
            this.tabInput.Controls.Add(this.groupBox2);
            this.tabInput.Controls.Add(this.btnPreviousInputTab);
            this.tabInput.Controls.Add(this.groupBox4);
            this.tabInput.Controls.Add(this.groupBox5);
            this.tabInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabInput.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.tabInput.Location = new System.Drawing.Point(4, 22);
            this.tabInput.Name = "tabInput";
            this.tabInput.Size = new System.Drawing.Size(545, 337);
            this.tabInput.TabIndex = 4;
            this.tabInput.Tag = "Input";
            this.tabInput.Text = "Input";
            // 
            // btnNextInputTab
            // 
            this.btnNextInputTab.Enabled = false;
            this.btnNextInputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextInputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnNextInputTab.Location = new System.Drawing.Point(462, 304);
            this.btnNextInputTab.Name = "btnNextInputTab";
            this.btnNextInputTab.Size = new System.Drawing.Size(68, 22);
            this.btnNextInputTab.TabIndex = 35;
            this.btnNextInputTab.Text = "&Next >";
            this.btnNextInputTab.UseVisualStyleBackColor = true;
            // 
            // btnProductInfoInputTab
            // 
            this.btnProductInfoInputTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnProductInfoInputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnProductInfoInputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnProductInfoInputTab.Location = new System.Drawing.Point(314, 304);
            this.btnProductInfoInputTab.Name = "btnProductInfoInputTab";
            this.btnProductInfoInputTab.Size = new System.Drawing.Size(68, 22);
            this.btnProductInfoInputTab.TabIndex = 34;
            this.btnProductInfoInputTab.Text = "&Prod. Info";
            this.btnProductInfoInputTab.UseVisualStyleBackColor = true;
            this.btnProductInfoInputTab.Visible = false;
            this.btnProductInfoInputTab.Click += new System.EventHandler(this.btnProductInfoInputTab_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnmovetoDir);
            this.groupBox1.Controls.Add(this.textMovetoDir);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnInputDir);
            this.groupBox1.Controls.Add(this.textInputdir);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.groupBox1.Location = new System.Drawing.Point(8, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(522, 95);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Tag = "File Information";
            this.groupBox1.Text = "File Information";
            // 
            // btnmovetoDir
            // 
            this.btnmovetoDir.BackColor = System.Drawing.SystemColors.Control;
            this.btnmovetoDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnmovetoDir.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnmovetoDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnmovetoDir.Location = new System.Drawing.Point(443, 40);
            this.btnmovetoDir.Name = "btnmovetoDir";
            this.btnmovetoDir.Size = new System.Drawing.Size(68, 22);
            this.btnmovetoDir.TabIndex = 2;
            this.btnmovetoDir.Tag = "Input File Information";
            this.btnmovetoDir.Text = "Bro&wse";
            this.btnmovetoDir.UseVisualStyleBackColor = true;
            this.btnmovetoDir.Click += new System.EventHandler(this.btnmovetoDir_Click);
            // 
            // textMovetoDir
            // 
            this.textMovetoDir.BackColor = System.Drawing.SystemColors.Window;
            this.textMovetoDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textMovetoDir.Location = new System.Drawing.Point(108, 43);
            this.textMovetoDir.Name = "textMovetoDir";
            this.textMovetoDir.ReadOnly = true;
            this.textMovetoDir.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textMovetoDir.Size = new System.Drawing.Size(325, 21);
            this.textMovetoDir.TabIndex = 17;
            this.textMovetoDir.Tag = "Input File Information";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(8, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 16);
            this.label2.TabIndex = 15;
            this.label2.Tag = "Input File Information";
            this.label2.Text = "Move To Directory:";
            // 
            // btnInputDir
            // 
            this.btnInputDir.BackColor = System.Drawing.SystemColors.Control;
            this.btnInputDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInputDir.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnInputDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnInputDir.Location = new System.Drawing.Point(443, 12);
            this.btnInputDir.Name = "btnInputDir";
            this.btnInputDir.Size = new System.Drawing.Size(68, 22);
            this.btnInputDir.TabIndex = 1;
            this.btnInputDir.Tag = "Input File Information";
            this.btnInputDir.Text = "Bro&wse";
            this.btnInputDir.UseVisualStyleBackColor = true;
            this.btnInputDir.Click += new System.EventHandler(this.btnInputDir_Click);
            // 
            // textInputdir
            // 
            this.textInputdir.BackColor = System.Drawing.SystemColors.Window;
            this.textInputdir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textInputdir.Location = new System.Drawing.Point(108, 17);
            this.textInputdir.Name = "textInputdir";
            this.textInputdir.ReadOnly = true;
            this.textInputdir.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textInputdir.Size = new System.Drawing.Size(325, 21);
            this.textInputdir.TabIndex = 14;
            this.textInputdir.Tag = "Input File Information";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(8, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 12;
            this.label1.Tag = "Input File Information";
            this.label1.Text = "Input Directory:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.btnSaveSettings);
            this.groupBox2.Controls.Add(this.txtConfigFileName);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.SystemColors.InfoText;
            this.groupBox2.Location = new System.Drawing.Point(211, 242);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(319, 52);
            this.groupBox2.TabIndex = 32;
            this.groupBox2.TabStop = false;
            this.groupBox2.Tag = "Save Service Configuration";
            this.groupBox2.Text = "Save Service Configuration";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(2, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(129, 16);
            this.label4.TabIndex = 34;
            this.label4.Tag = "File Save Infomation";
            this.label4.Text = "Configuration File Name:";
            // 
            // btnSaveSettings
            // 
            this.btnSaveSettings.BackColor = System.Drawing.SystemColors.Control;
            this.btnSaveSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveSettings.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnSaveSettings.Location = new System.Drawing.Point(240, 22);
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Size = new System.Drawing.Size(68, 22);
            this.btnSaveSettings.TabIndex = 4;
            this.btnSaveSettings.Tag = "File Save Infomation";
            this.btnSaveSettings.Text = "&Save";
            this.btnSaveSettings.UseVisualStyleBackColor = true;
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            // 
            // txtConfigFileName
            // 
            this.txtConfigFileName.Location = new System.Drawing.Point(135, 22);
            this.txtConfigFileName.MaxLength = 12;
            this.txtConfigFileName.Name = "txtConfigFileName";
            this.txtConfigFileName.Size = new System.Drawing.Size(100, 21);
            this.txtConfigFileName.TabIndex = 3;
            this.txtConfigFileName.Tag = "File Save Infomation";
            // 
            // btnPreviousInputTab
            // 
            this.btnPreviousInputTab.BackColor = System.Drawing.SystemColors.Control;
            this.btnPreviousInputTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPreviousInputTab.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnPreviousInputTab.Location = new System.Drawing.Point(388, 304);
            this.btnPreviousInputTab.Name = "btnPreviousInputTab";
            this.btnPreviousInputTab.Size = new System.Drawing.Size(68, 22);
            this.btnPreviousInputTab.TabIndex = 5;
            this.btnPreviousInputTab.Text = "< &Back";
            this.btnPreviousInputTab.UseVisualStyleBackColor = true;
            this.btnPreviousInputTab.Click += new System.EventHandler(this.btnPrevInput_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.rdPollingInterval);
            this.groupBox4.Controls.Add(this.txtPollnterval);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.ForeColor = System.Drawing.SystemColors.InfoText;
            this.groupBox4.Location = new System.Drawing.Point(8, 242);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(197, 52);
            this.groupBox4.TabIndex = 33;
            this.groupBox4.TabStop = false;
            this.groupBox4.Tag = "Polling Settings";
            this.groupBox4.Text = "Polling Settings";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label3.Location = new System.Drawing.Point(3, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 21);
            this.label3.TabIndex = 21;
            this.label3.Tag = "Polling Interval";
            this.label3.Text = "Polling Interval(Sec.):";
            // 
            // rdPollingInterval
            // 
            this.rdPollingInterval.BackColor = System.Drawing.SystemColors.Window;
            this.rdPollingInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdPollingInterval.Location = new System.Drawing.Point(131, 19);
            this.rdPollingInterval.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.rdPollingInterval.Name = "rdPollingInterval";
            this.rdPollingInterval.ReadOnly = true;
            this.rdPollingInterval.Size = new System.Drawing.Size(42, 20);
            this.rdPollingInterval.TabIndex = 31;
            this.rdPollingInterval.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // txtPollnterval
            // 
            this.txtPollnterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPollnterval.Location = new System.Drawing.Point(120, 19);
            this.txtPollnterval.MaxLength = 3;
            this.txtPollnterval.Name = "txtPollnterval";
            this.txtPollnterval.Size = new System.Drawing.Size(40, 21);
            this.txtPollnterval.TabIndex = 22;
            this.txtPollnterval.Tag = "Polling Interval";
            this.txtPollnterval.Text = "2";
            this.txtPollnterval.Visible = false;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.Pointstxt);
            this.groupBox5.Controls.Add(this.Lastxtxt);
            this.groupBox5.Controls.Add(this.Firstxtxt);
            this.groupBox5.Controls.Add(this.XUNITtxt);
            this.groupBox5.Controls.Add(this.TypeTxt);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.lstImportFile);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.lblInputFileFormat);
            this.groupBox5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox5.ForeColor = System.Drawing.SystemColors.InfoText;
            this.groupBox5.Location = new System.Drawing.Point(8, 104);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(522, 135);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            this.groupBox5.Tag = "Spectral Information";
            this.groupBox5.Text = "Spectral Information";
            // 
            // Pointstxt
            // 
            this.Pointstxt.BackColor = System.Drawing.SystemColors.Window;
            this.Pointstxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Pointstxt.Location = new System.Drawing.Point(399, 108);
            this.Pointstxt.Name = "Pointstxt";
            this.Pointstxt.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.Pointstxt.Size = new System.Drawing.Size(112, 21);
            this.Pointstxt.TabIndex = 29;
            this.Pointstxt.Tag = "Input File Information";
            // 
            // Lastxtxt
            // 
            this.Lastxtxt.BackColor = System.Drawing.SystemColors.Window;
            this.Lastxtxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Lastxtxt.Location = new System.Drawing.Point(399, 84);
            this.Lastxtxt.Name = "Lastxtxt";
            this.Lastxtxt.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.Lastxtxt.Size = new System.Drawing.Size(112, 21);
            this.Lastxtxt.TabIndex = 28;
            this.Lastxtxt.Tag = "Input File Information";
            // 
            // Firstxtxt
            // 
            this.Firstxtxt.BackColor = System.Drawing.SystemColors.Window;
            this.Firstxtxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Firstxtxt.Location = new System.Drawing.Point(399, 60);
            this.Firstxtxt.Name = "Firstxtxt";
            this.Firstxtxt.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.Firstxtxt.Size = new System.Drawing.Size(112, 21);
            this.Firstxtxt.TabIndex = 27;
            this.Firstxtxt.Tag = "Input File Information";
            // 
            // XUNITtxt
            // 
            this.XUNITtxt.BackColor = System.Drawing.SystemColors.Window;
            this.XUNITtxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XUNITtxt.Location = new System.Drawing.Point(399, 36);
            this.XUNITtxt.Name = "XUNITtxt";
            this.XUNITtxt.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.XUNITtxt.Size = new System.Drawing.Size(112, 21);
            this.XUNITtxt.TabIndex = 26;
            this.XUNITtxt.Tag = "Input File Information";
            // 
            // TypeTxt
            // 
            this.TypeTxt.BackColor = System.Drawing.SystemColors.Window;
            this.TypeTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TypeTxt.Location = new System.Drawing.Point(399, 10);
            this.TypeTxt.Name = "TypeTxt";
            this.TypeTxt.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.TypeTxt.Size = new System.Drawing.Size(112, 21);
            this.TypeTxt.TabIndex = 25;
            this.TypeTxt.Tag = "Input File Information";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(343, 113);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(64, 16);
            this.label12.TabIndex = 39;
            this.label12.Tag = "File Save Infomation";
            this.label12.Text = "#POINTS";
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(343, 89);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(64, 16);
            this.label11.TabIndex = 38;
            this.label11.Tag = "File Save Infomation";
            this.label11.Text = "LASTX";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(343, 65);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(64, 16);
            this.label10.TabIndex = 37;
            this.label10.Tag = "File Save Infomation";
            this.label10.Text = "FIRSTX";
            // 
            // lstImportFile
            // 
            this.lstImportFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstImportFile.HorizontalScrollbar = true;
            this.lstImportFile.ItemHeight = 15;
            this.lstImportFile.Location = new System.Drawing.Point(108, 20);
            this.lstImportFile.Name = "lstImportFile";
            this.lstImportFile.Size = new System.Drawing.Size(198, 109);
            this.lstImportFile.TabIndex = 18;
            this.lstImportFile.Tag = "Input File Information";
            this.lstImportFile.SelectedIndexChanged += new System.EventHandler(this.lstImportFile_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(343, 41);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 16);
            this.label9.TabIndex = 36;
            this.label9.Tag = "File Save Infomation";
            this.label9.Text = "XUNIT";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(343, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 16);
            this.label8.TabIndex = 35;
            this.label8.Tag = "File Save Infomation";
            this.label8.Text = "TYPE";
            // 
            // lblInputFileFormat
            // 
            this.lblInputFileFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputFileFormat.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblInputFileFormat.Location = new System.Drawing.Point(8, 19);
            this.lblInputFileFormat.Name = "lblInputFileFormat";
            this.lblInputFileFormat.Size = new System.Drawing.Size(152, 16);
            this.lblInputFileFormat.TabIndex = 19;
            this.lblInputFileFormat.Text = "Input File Format:";
            // 
            // tabConfiguration
            // 
            this.tabConfiguration.Controls.Add(this.tabModel);
            this.tabConfiguration.Controls.Add(this.tabOutput);
            this.tabConfiguration.Controls.Add(this.tabInput);
            this.tabConfiguration.ItemSize = new System.Drawing.Size(42, 18);
            this.tabConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.SelectedIndex = 0;
            this.tabConfiguration.Size = new System.Drawing.Size(553, 363);
            this.tabConfiguration.TabIndex = 0;
            this.tabConfiguration.Tag = "Number of Model Files";
            this.tabConfiguration.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            this.tabConfiguration.SelectedIndexChanged += new System.EventHandler(this.tabConfiguration_SelectedIndexChanged);
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(546, 359);
            this.Controls.Add(this.tabConfiguration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "Unscrambler-Online";
            this.Text = "Unscrambler-Online";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.tabModel.ResumeLayout(false);
            this.grpSelectMultipleModelFile.ResumeLayout(false);
            this.grpSelectMultipleModelFile.PerformLayout();
            this.grpSelectedModelFile.ResumeLayout(false);
            this.grpSelectedModelFileclassification.ResumeLayout(false);
            this.grpSelectedModelFileclassification.PerformLayout();
            this.grpNumModelFiles.ResumeLayout(false);
            this.grpModelInfo.ResumeLayout(false);
            this.grpModelInfo.PerformLayout();
            this.tabOutput.ResumeLayout(false);
            this.tabOutput.PerformLayout();
            this.grpLimit.ResumeLayout(false);
            this.grpLimit.PerformLayout();
            this.grpExtraSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPcsPlot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPCs)).EndInit();
            this.grpOutputMatrices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numResultLevel)).EndInit();
            this.grpOutputFile.ResumeLayout(false);
            this.grpOutputFile.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericDecimal)).EndInit();
            this.grpSignificaneLevel.ResumeLayout(false);
            this.grpFilters.ResumeLayout(false);
            this.grpFilters.PerformLayout();
            this.tabInput.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdPollingInterval)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabConfiguration.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// WinForms and the file and folder dialogs require a single-threaded apartment.
		/// </summary>
		[STAThread]
		private static void Main()
		{
            // Starts a new configuration. Nothing here calls SetConfgMode or setInfo, so
            // m_bEditConfg stays false and m_bOlux keeps its initial true, which means prediction
            // mode. Run returns when the form closes, for example after a successful save.
            System.Windows.Forms.Application.Run(new frmMain());
		}
		#region validOutTab
		public void clstOutputMatrices_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Never cancels, so focus can always leave the matrix list.
			e.Cancel = false;
		}
		#endregion
		
		#region Variable/Object Decalarations

		/// <summary>
		/// Supplies TITLE, the caption used by most message boxes in this form.
		/// </summary>
		utillity m_Utility = new utillity();

		/// <summary>
		/// The configuration being built. Handlers and validOutTab copy control values into it,
		/// setInfo replaces it with a loaded one, and btnSaveSettings_Click serializes it.
		/// </summary>
		Settings allSettings = new Settings();

		/// <summary>
		/// Static, so the writer and serializer of the last save are shared by every instance. Each
		/// save creates new ones before use.
		/// </summary>
		private static System.IO.TextWriter XmTextwriter;

		private static System.Xml.Serialization.XmlSerializer XmSerialiser;

        /// <summary>
        /// The model libraries are loaded from the program folder, whatever the working directory.
        /// </summary>
        Olup32Dll m_iOlup32Dll = new Olup32Dll(Application.StartupPath);
		/// <summary>
		/// Classification library. Once a classification model is chosen, m_Olux is set to this
		/// same object, and calls through either field act on the same model.
		/// </summary>
		Oluc32Dll m_iOluc32Dll = new Oluc32Dll(Application.StartupPath);
		/// <summary>
		/// Re-entry guard for tabConfiguration_SelectedIndexChanged. True means the next call runs
		/// the leave-tab checks.
		/// </summary>
		bool m_bFirstTimeTab = true;
        /// <summary>
        /// Appended to by btnADD_Click with added paths and by btnRemove_Click with the removed
        /// position.
        /// </summary>
        public ArrayList filelist = new ArrayList();
		/// <summary>
		/// Starts as Tab.Model, the default enum value, which matches the first page shown.
		/// </summary>
		private Tab m_eCurTab;
        /// <summary>
        /// One MSC folder per model, with "" when none is set. btnSetPath_Click replaces the
        /// selected model's entry, and the tab handler joins the list into SetMscpath.
        /// </summary>
        private ArrayList MSCPaths = new ArrayList();		
        /// <summary>
        /// True selects prediction and false selects classification. setInfo overwrites it with its
        /// bOlup argument.
        /// </summary>
        public bool m_bOlux = true;
		/// <summary>
		/// Starts as its own instance. btnADD_Click, btnModelBrowse_Click,
		/// browsebuttonforclassification_Click and setInfo point it at m_iOluc32Dll.
		/// </summary>
		private Olux m_Olux = new Olux();
		/// <summary>
		/// Input format names read from UDI\DllInfo.xml in frmMain_Load. The list becomes
		/// lstImportFile's DataSource.
		/// </summary>
		public ArrayList alFileFormat2D = new ArrayList();
		/// <summary>
		/// Starts true, so combo changes before the first Next do not reload a model through the
		/// combo handler's first branch.
		/// </summary>
		public bool bSyncingCombo = true;
        /// <summary>
        /// lstModelFiles, cboModelName, MSCPaths and the static arrNumComps, arrLowerlimit,
        /// arrUpperlimit and arrPcsplot are parallel. Entry i of each belongs to model i, so every
        /// add and remove must touch all of them at the same index.
        /// </summary>
        private ArrayList m_arrLstModelFiles = new ArrayList();
		/// <summary>
		/// Comma-and-space list of MSC paths, built by btnSetPath_Click.
		/// </summary>
		string strMSCPath;
		#endregion

		#region Functions Decalarations

		#region Toolbars
		/// <summary>
		/// Checks the Output tab and copies valid values into allSettings. It returns true only
		/// when the output folder and the prefix are both set, the prefix has at most 12 characters
		/// with none of the refused ones, and numPCs is 30 or less. An empty folder or prefix shows
		/// its message without returning early, so one call can report both problems.
		/// </summary>
		private bool validOutTab()
		{
			// validate OutPut folder
            if (txtOutputLocation.Text != "")
			{
				// Valid values are copied into allSettings as a side effect of validation.
				allSettings.Output.Directory = txtOutputLocation.Text;
			}
			else
			{
				// An empty folder only warns here. The check at the end returns false for it.
				MessageBox.Show("Please select output file location.", m_Utility.TITLE);
			}
			
			// validate file prefix name
            if (txtFileName.Text != "")
			{
                // txtFileName's MaxLength is already 12, so this catches text that arrives by
                // other routes.
                if (txtFileName.Text.Length > 12)
                {
                    MessageBox.Show("Enter upto 12 valid character", m_Utility.TITLE);
                    return false;
                }
                else
                {
                    char[] prefixChars = txtFileName.Text.ToCharArray();
                    // The output prefix must be letters only: digits, space and the listed
                    // punctuation are all refused.
                    char[] refusedChars = new char[] { ' ', '?', '.', ',', '!', '#', '@', '$', '%', '^', '&', '*', '(', ')', '_', '-', '?', '<', '>', ':', '/', '+', '~', '`', 
                                            '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '[', ']', '{', '}', '|', '\\', '=',',','\"' };
                    // Checks each prefix character against every refused one and stops at the
                    // first hit. "Data" passes, "Data1" is refused at the '1', and "my file" is
                    // refused at the space.
                    for (int i = 0; i < prefixChars.Length; i++)
                    {                        
                        for (int j = 0; j < refusedChars.Length; j++)
                        {
                            if (prefixChars[i] == refusedChars[j])
                            {
                                MessageBox.Show("Enter alphabets only as a file preFix", m_Utility.TITLE);
                                return false;
                            }
                        }
                    }
                }
				// Stored only after every character has passed the scan above.
				allSettings.Output.FilePrefix = txtFileName.Text;
			}
			else
			{
                MessageBox.Show("Enter File Prefix", m_Utility.TITLE);
			}
			// More than 30 PCs is refused on both the Output tab and the forward tab check.
			if (numPCs.Value > 30)
			{
				MessageBox.Show("Calculation cannot be done for PC > 30","Unscrambler-Online");
				return false;
			}
            // An empty folder or prefix has already shown its message above. This is where that
            // becomes a false result.
            if (txtOutputLocation.Text != "" && txtFileName.Text != "")
			{
				return true;
			}
			return false;
		}
		
		#endregion

		#region Tab Changes
        /// <summary>
        /// Leaves the Output tab going forward. In multiple-model mode the user may cancel at a
        /// notice. The PC limit and validOutTab must then pass before the tab advances. Whether or
        /// not the tab moved, the output format then decides whether the Input tab's folder and
        /// save buttons are enabled.
        /// </summary>
        private void btnNextOutput_Click(object sender, EventArgs e)
        {
            // bMultipleModel is set by numPCs_ValueChanged and is true only while numPCs reads 0.
            if (allSettings.Output.bMultipleModel)
            {
                // Cancel keeps the user on the Output tab.
                if (MessageBox.Show("By default the results are provided for optimal PCs." +
                    "Use Number of PCs option to obtain the result for any required PCs.", "Unscrambler-Online", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
            }
          
            if (numPCs.Value > 30)
            {
                MessageBox.Show("Calculation cannot be done for PC > 30", "Unscrambler-Online");
                return;
            }

            // The tab advances before the EXCEL handling below, so that handling can still disable
            // the Input tab's buttons after the move.
            if (validOutTab())
            {
                tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex + 1;
            }


            // With the "EXCEL" format, passes that throw nothing leave the Input buttons in
            // whatever state they had. Only an exception reaches the retry and the message below.
            if (allSettings.Output.Format == "EXCEL")
            {
                try
                {

                    // WaitForPendingFinalizers blocks until pending finalizers have run. The next
                    // Collect then reclaims the objects those finalizers released.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                }
                catch (Exception)
                {
                    try
                    {
                        // A second set of passes. If it also throws, all three Input buttons are
                        // disabled. If it completes, the message still shows but Save stays
                        // enabled.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                    }
                    catch (Exception )
                    {
                        MessageBox.Show
                        (
                            "Check if Excel is installed on your system or" +
                            "\nChange your control panel Regional Options " +
                            "\nto match the English version of Excel", "Unscrambler-Online"
                        );
                        btnInputDir.Enabled = false;
                        btnmovetoDir.Enabled = false;
                btnSaveSettings.Enabled = false;
                return;
                    }

                    MessageBox.Show
                    (
                        "Check if Excel is installed on your system or" +
                        "\nChange your control panel Regional Options " +
                        "\nto match the English version of Excel", "Unscrambler-Online"
                    );

                   btnInputDir.Enabled = false;
                    btnmovetoDir.Enabled = false;
                    btnSaveSettings.Enabled = true;
                    return;

                }
            }
            else
            {
                // Any other format re-enables all three Input buttons, undoing a disable left by
                // an earlier "EXCEL" attempt.
                if (allSettings.Output.Format != "EXCEL")
                {
                    btnInputDir.Enabled = true;
                    btnmovetoDir.Enabled = true;
                    btnSaveSettings.Enabled = true;
                }
            }
        }
		#endregion
		
		#region Get Settings from Scan File/Service
		/// <summary>
		/// Fills the Output tab from the model the mode's library currently holds. This covers the
		/// PC range and values, the limit boxes, the result level, the default folders of a new
		/// configuration, and the X, Y, sample and component filters. Prediction works through
		/// m_iOlup32Dll and classification through m_Olux. btnNextModel_Click and the tab handler
		/// call it when the Model tab is left, and m_bFiltSuccess reports whether the filter read
		/// worked.
		/// </summary>
		private void loadFilterSettings()
		{
			string sXVar;
			string sYVar;
			string sSamp;
			string sComp;
			string sModelPath;
			
			uint iComps = 0;
		  
			// Prediction branch, working through m_iOlup32Dll and the shared per-model lists.
			if (m_bOlux==true)
			{
				// Set at the start of both branches so the tab handler does not call this again.
				// Only txtModelFileName_TextChanged clears it.
				filtersettings_loaded = true;

				Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
				// sModelPath feeds the file name that is shown in lstModelName after both
				// branches.
				m_iOlup32Dll.GetSelectedModelFile(out sModelPath);

                // Indexes the per-model limit lists by the combo selection, so cboModelName must
                // already point at a model. btnNextModel_Click sets it from lstModelFiles first.
                txtLowerLimit.Text = arrLowerlimit[cboModelName.SelectedIndex].ToString();
                txtUpperLimit.Text = arrUpperlimit[cboModelName.SelectedIndex].ToString();
				// The model's PC to plot is read before numPCs changes: a lower numPCs lowers
				// numPcsPlot's maximum, and numPcsPlot_ValueChanged stores the lowered value.
				object oPcsPlot = arrPcsplot[cboModelName.SelectedIndex];
				
				// Both branches give the same minimum, so numPCs never goes below 1 whatever the
				// list size.
				if (lstModelFiles.Items.Count > 1)
				{
                    numPCs.Minimum = 1;
				}
				else
				{
					numPCs.Minimum = 1;
					
				}
				// Reads the current model's counts. NumComps becomes numPCs' upper bound below,
				// unless edit mode keeps the saved range.
				m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
				if (m_bEditConfg == false)
				{
					// Edit mode keeps the numPCs range from the loaded configuration rather than
					// the model's component count.
					numPCs.Maximum = stModelInfo.NumComps;
				}
				
				// After Next, the list selection is loaded again. The PC range and counts below
				// then come from the model the user selected, not from whichever model the library
				// loaded last.
				if (Nextchange == true)
				{
					m_iOlup32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString());
					m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
					txtFilterComponnets.Text = Convert.ToString(stModelInfo.CompsOpt);
					// Maximum is set before Value, because a Value above Maximum throws
					// ArgumentOutOfRangeException.
					numPCs.Maximum = stModelInfo.NumComps;
					// Restores the count stored for this model when it was added or last edited,
					// indexed by list position.
					numPCs.Value = Convert.ToDecimal(arrNumComps[lstModelFiles.SelectedIndex]);
                    // Set after numPCs, whose ValueChanged handler has already moved numPcsPlot's
                    // maximum to the new PC count.
                    numPcsPlot.Value = Convert.ToDecimal(oPcsPlot);
					
				}

				// New configurations start at detail level 2. Edit mode keeps the saved level and
				// only caps the maximum at 2, which lowers a higher value to 2.
				if (m_bEditConfg == false)
				{
					numResultLevel.Value = 2;
				}
				else
				{
					numResultLevel.Maximum = 2;
				}
                iComps = stModelInfo.CompsUsed;
                
                // Only shows a message. Nothing in this method changes numPCs when CompsUsed is 0.
                if (iComps==0)
                {
                    MessageBox.Show("Prediction can not be done for Optimal PC equals 0\nPC is set to 1", "Unscrambler-Online");
                }
                
				// GetResultFilter fills all four filter strings. The method carries on to the
				// shared code below whether or not the call reports DLL_OK.
				if (Olux.DLL_OK != m_iOlup32Dll.GetResultFilter(out sXVar, out sYVar, out sSamp, out sComp))
				{
					m_bFiltSuccess = false;
					
					// Assigns the current index to itself, which leaves the user on the same tab.
					tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex;  
					MessageBox.Show("Filter settings failed", m_Utility.TITLE);
				}
				else
				{
					m_bFiltSuccess = true;
				}
				// New configurations start with Output, Input and Move folders under the mode's
				// base folder: OLUP for prediction, OLUC otherwise.
				if (m_bEditConfg == false)
				{
					txtOutputLocation.Text = Application.StartupPath + @"\PollingConfigurationsforOLUP\Output";
					textInputdir.Text = Application.StartupPath + @"\PollingConfigurationsforOLUP\Input";
					textMovetoDir.Text = Application.StartupPath + @"\PollingConfigurationsforOLUP\Move";
				}
				
			}
			else
			{
				
				// Classification branch. numPCs is disabled, and the limit and PC-to-plot controls
				// are hidden.
				Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
				
				filtersettings_loaded = true;
				numPCs.Enabled = false;
                grpLimit.Visible = false;
                lblPcstoPlot.Visible = false;
                numPcsPlot.Visible = false;
				m_Olux.GetSelectedModelFile(out sModelPath);
                if (m_bEditConfg ==false)
                {
                    // New classification configurations default to index 3, "5.0%". Edit mode
                    // keeps the saved choice.
                    lstLimit.SelectedIndex = 3;
                }
                 
				if (lstModelFiles.Items.Count > 1)
				{
				    numPCs.Minimum = 1;
				}
				else
				{
					numPCs.Minimum = 1;
					
				}
				m_Olux.getCurrentModelInfo(out stModelInfo);

				// Here the maximum follows NumComps in edit mode too. The prediction branch skips
				// that step in edit mode unless Nextchange is set.
				numPCs.Maximum = stModelInfo.NumComps;
				
        iComps = stModelInfo.CompsUsed;
        
        if (iComps==0)
        {
            MessageBox.Show("Prediction can not be done for Optimal PC equals 0\nPC is set to 1", "Unscrambler-Online");
        }
				if (m_bEditConfg == false)
				{
					txtOutputLocation.Text = Application.StartupPath + @"\PollingConfigurationsforOLUC\Output";
					textInputdir.Text = Application.StartupPath + @"\PollingConfigurationsforOLUC\Input";
					textMovetoDir.Text = Application.StartupPath + @"\PollingConfigurationsforOLUC\Move";
				}

				// On success the matrix ticks are applied again for the current level. A component
				// count of "0" becomes "1", so numPCs, with its minimum of 1, can take it below.
				if (Olux.DLL_OK != m_Olux.GetResultFilter(out sXVar, out sYVar, out sSamp, out sComp))
				{
					m_bFiltSuccess = false;
					
					tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex;  
					MessageBox.Show("Filter settings failed", m_Utility.TITLE);
				}
				else
				{
					m_bFiltSuccess = true;
					clstOutputMatrices_Check();
					if (sComp == "0")
					{
						sComp = "1";
					}
				}
			}
			// Both modes end here. The model's file name is shown, and its extension is kept for
			// the tab handler's MSC check.
			lstModelName.Items.Clear();
			string[] sPathParts = sModelPath.Split('\\');
			// The file name alone: "C:\m\a.42M" gives "a.42M".
			string sModelfile = sPathParts[sPathParts.Length - 1];
			lstModelName.Items.Add(sModelfile);
			
			sModelNameParts = sModelfile.Split('.');
            // Keeps the text after the last dot without the dot. "a.42M" gives sExtn "42M".
            sExtn = sModelNameParts[sModelNameParts.Length-1];
			string strSavedFilter;
			
			strSavedFilter = allSettings.Output.Filters.XVar;
			// A saved filter of "ALL" falls back to the model's own filter. In edit mode, a custom
			// saved filter is kept as it was.
			if (strSavedFilter == "ALL")
			{
				txtFilterXVariables.Text = sXVar;
			}
			else
			{
			    if(m_bEditConfg ==false)
			    {
			        txtFilterXVariables.Text = sXVar;  
			    }
			    else
			    {
                    txtFilterXVariables.Text = strSavedFilter;  
			    }
				
			}
			strSavedFilter = allSettings.Output.Filters.YVar;
			if (strSavedFilter == "ALL")
			{
				txtFilterYVariables.Text = sYVar;
			}
            else
            {
                if(m_bEditConfg ==false)
                {
                    txtFilterYVariables.Text = sYVar;
                }
                else
                {
                    txtFilterYVariables.Text = strSavedFilter;
                }
            }
			// The sample and component filters always come from the model's filter, in edit mode
			// as well.
			txtFilterSamples.Text = sSamp;
			txtFilterComponnets.Text = sComp;
			
			// Classification sets numPCs from the filter's component count. sComp must be numeric
			// text, or Convert.ToInt32 throws FormatException. A changed value raises
			// numPCs_ValueChanged, which stores the count as well.
			if (m_bOlux == false)
			{
				numPCs.Value = Convert.ToInt32(sComp);
				allSettings.Output.NumOfPCs = Convert.ToString(numPCs.Value);
			}
            // Only a single model in a new configuration takes its PC count from the model filter.
            // Classification refuses a count of 0 and disables the output prefix and folder
            // inputs.
            if (lstModelFiles.Items.Count == 1 && m_bEditConfg == false)
            {
                if (m_bOlux == false)
                {
                    if (Convert.ToInt32(sComp) == 0)
                    {
                        MessageBox.Show("Calculation can not be done for  PC = 0", "Unscrambler-Online");
                        btnNextOutputBrowse.Enabled = false;
                        txtFileName.Enabled = false;
                        return;
                    }

                }

                // Reached when the count can be used. The output folder and prefix inputs are
                // re-enabled, and numPCs takes the model's count: "3" sets it to 3.
                btnNextOutputBrowse.Enabled = true;
                txtFileName.Enabled = true;
                numPCs.Value = Convert.ToInt32(sComp);
               
            }
			// Samp and Comp are copied last, after any change of sComp from "0" to "1" above.
			allSettings.Output.Filters.Samp = sSamp;
			allSettings.Output.Filters.Comp = sComp;
		}
		#endregion
		
		#region Button Events
		
        /// <summary>
        /// Leaves the Model tab. It requires a list selection and a model loaded in the mode's
        /// library. It then runs loadFilterSettings and moves to the Output tab only when the
        /// filter read succeeded.
        /// </summary>
        private void btnNextModel_Click(object sender, EventArgs e)
        {
            // Nextchange makes loadFilterSettings reload the selected model and restore its saved
            // PC values.
            Nextchange = true;
            // bSyncingCombo is true until the first Next and around this assignment, so
            // cboModelName_SelectedIndexChanged skips its first branch while the combo is
            // synchronised with the list.
            bSyncingCombo = true;
            // Runs before the selection check, so with nothing selected the combo is cleared to -1
            // as well. The combo handler's Output-tab branch does not run either, because the
            // Model tab is still showing.
            cboModelName.SelectedIndex = lstModelFiles.SelectedIndex;
            bSyncingCombo = false;
            if (lstModelFiles.SelectedIndex < 0)
            {
                MessageBox.Show("Please select model file", m_Utility.TITLE);
                return;
            }
            if (m_bOlux == true)
            {
                if (m_iOlup32Dll.isModelFileLoaded() == false)
                {
                    MessageBox.Show("Select model file", m_Utility.TITLE);
                    tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex;
                    return;
                }
                loadFilterSettings();
                if (m_bFiltSuccess == true)
                {
                    // Moving the tab raises tabConfiguration_SelectedIndexChanged for leaving
                    // Model. filtersettings_loaded is now true, so the handler does not load the
                    // filters again, but it does rebuild ModelFile and SetMscpath.
                    tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex + 1;
                }
            }
            else
            {
                if (m_iOluc32Dll.isModelFileLoaded() == false)
                {
                    MessageBox.Show("Select model file", m_Utility.TITLE);
                    tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex;
                    return;
                }
                loadFilterSettings();
                if (m_bFiltSuccess == true)
                {
                    tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex + 1;
                }
            }
        }
		
		/// <summary>
		/// Moving back raises the tab handler. Its Output case checks only when moving forward, so
		/// no validation blocks the step back.
		/// </summary>
		private void btnPrevOutput_Click(object sender, System.EventArgs e)
		{
            tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex - 1;
		}
		
	    /// <summary>
	    /// Leaving the Input tab runs no checks in the tab handler.
	    /// </summary>
	    private void btnPrevInput_Click(object sender, System.EventArgs e)
		{
			tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex - 1;
		}
		
		/// <summary>
		/// Wired to rbtMultiple only, so it runs when rbtMultiple gains or loses its check. Losing
		/// it means rbtSingle is now checked, which the first branch handles. In both branches the
		/// relevant model is loaded again and shown in txtModelInfo.
		/// </summary>
		private void rbtMultiple_CheckedChanged(object sender, System.EventArgs e)
		{
			// Single mode. The single-file groups are hidden here, and each non-empty single-file
			// box is loaded again into its library.
			if (rbtSingle.Checked == true)
			{
				grpSelectedModelFile.Visible = false;
				grpSelectedModelFileclassification.Visible = false;
				grpSelectMultipleModelFile.Visible = true;
				allSettings.bSingle = true;
                if (txtModelFileNameclassification.Text != "")
                {
                    if (Olux.DLL_OK != m_iOluc32Dll.SelectModelFile(txtModelFileNameclassification.Text))
                    {
                        MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                        txtModelFileNameclassification.Text = "";
                        return;
                    }
                    Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                    m_iOluc32Dll.getCurrentModelInfo(out stModelInfo);
                    DumpModelInfo(m_iOluc32Dll);
                }
                // Runs after the classification reload above. When both boxes hold a file, this
                // one's details are what txtModelInfo shows last.
                if (txtModelFileName.Text != "")
                {
                    if (m_bOlux == true)
                    {
                        if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(txtModelFileName.Text))
                        {
                            MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                            txtModelFileName.Text = "";
                            return;
                        }

                        Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                        m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
                        DumpModelInfo(m_iOlup32Dll);
                    }
                    else
                    {
                        if (Olux.DLL_OK != m_iOluc32Dll.SelectModelFile(txtModelFileName.Text))
                        {
                            MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                            txtModelFileName.Text = "";
                            return;
                        }
                        Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                        m_iOluc32Dll.getCurrentModelInfo(out stModelInfo);
                        DumpModelInfo(m_iOluc32Dll);
                    }
                }
            }
			else
			{
				if (rbtMultiple.Checked == true)
				{
					grpSelectMultipleModelFile.Visible = true;
					grpSelectedModelFile.Visible = false;
					grpSelectedModelFileclassification.Visible = false;
					allSettings.bSingle = false;
					// Multiple mode loads the selected list entry, or the first one when nothing
					// is selected, into the mode's library.
					if (m_bOlux == true)
					{
						// With an empty list, the model is marked as not loaded, so the Model
						// tab's Next refuses to move on.
						if (lstModelFiles.Items.Count == 0)
						{
							m_iOlup32Dll.SetModelFileLoaded(false);
							txtModelInfo.Text = "";
							return;
						}

						if (lstModelFiles.SelectedIndex == -1)
						{
							// Selecting raises lstModelFiles_SelectedIndexChanged, which already
							// loads the file. The call below then loads it once more.
							lstModelFiles.SelectedIndex = 0;
						}
						if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
						{
							MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                            txtModelFileName.Text = "";
							return;
						}
						Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
						m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
						DumpModelInfo(m_iOlup32Dll);
					}
					else
					{
						if (lstModelFiles.Items.Count == 0)
						{
							m_iOluc32Dll.SetModelFileLoaded(false);
							txtModelInfo.Text = "";
							return;
						}

						if (lstModelFiles.SelectedIndex == -1)
						{
							lstModelFiles.SelectedIndex = 0;
						}
						if (Olux.DLL_OK != m_iOluc32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
						{
							MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
							txtModelFileName.Text = "";
							return;
						}
						Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
						m_iOluc32Dll.getCurrentModelInfo(out stModelInfo);
						DumpModelInfo(m_iOluc32Dll);
					}
				}
			}
		}
		#endregion
		
		#region Form Load Event
		/// <summary>
		/// In new-configuration mode, fills the input formats, result matrices, output formats and
		/// numeric format with this mode's defaults, then loads the first listed model if there is
		/// one. Edit mode only hides the text polling box and leaves the lists for Outputtab to
		/// fill.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// The saved polling interval comes from rdPollingInterval. This text box stays hidden
			// in both modes.
			txtPollnterval.Visible = false;
			if (m_bEditConfg == false)
			{
			   // Every <dll> element's text in UDI\DllInfo.xml is one input format, listed in file
			   // order.
			   XmlTextReader DllInfoXmReader = 
			        new XmlTextReader(Application.StartupPath + @"\UDI\DllInfo.xml");
			    // With no resolver, external DTDs and entities in the file are not fetched.
			    DllInfoXmReader.XmlResolver = null;
			    while (DllInfoXmReader.Read())
                {                    
                    XmlNodeType xmlNodeType = DllInfoXmReader.NodeType;
					if (xmlNodeType == XmlNodeType.Element)
					{
						string str = DllInfoXmReader.Name;
						switch (str)
						{
							case "dll":
								// ReadString returns the element's text content, so each <dll>
								// element adds one format name.
								alFileFormat2D.Add(DllInfoXmReader.ReadString());
								break;
						}
					}
				}
				DllInfoXmReader.Close();
				// lstImportFile is data-bound here. Outputtab adds to Items directly, which
				// WinForms allows only while DataSource is unset, so edit mode must not run this
				// block.
				lstImportFile.DataSource = alFileFormat2D;
				if (m_bOlux == true)
				{
					// The item order is fixed. clstOutputMatrices_Check ticks these by index, and
					// item 0 is ticked at every prediction level.
					clstOutputMatrices.Items.Add("Y - Predicted");
					clstOutputMatrices.Items.Add("Scores");
					clstOutputMatrices.Items.Add("Leverages");
					clstOutputMatrices.Items.Add("Y Deviation");
					for (int i = 0; i <= 3; i++)
					{
						clstOutputMatrices.SetItemChecked(i, true);
					}
                    // Prediction detail levels range from 0 to 2 and classification levels from 1
                    // to 4.
                    allSettings.Output.ResultLevel = 0;
                    numResultLevel.Minimum = 0;
					// Lowering Maximum from the designer's 4 to 2 clamps Value to 2. That raises
					// numResultLevel_ValueChanged, which stores ResultLevel 2 in place of the 0
					// above and ticks all four items.
					numResultLevel.Maximum = 2;
					browsebuttonforclassification.Enabled = false;
					txtModelFileNameclassification.Enabled = false;
                    LblLimit.Visible = false;
                    grpSignificaneLevel.Visible = false;
					
				}
				else
				{
					// Classification items are indexed the same way by clstOutputMatrices_Check,
					// which handles six entries in this mode.
					clstOutputMatrices.Items.Add("Members");
					clstOutputMatrices.Items.Add("S0");
					clstOutputMatrices.Items.Add("SI");
					clstOutputMatrices.Items.Add("SI/S0");
					clstOutputMatrices.Items.Add("TaiClass");
					clstOutputMatrices.Items.Add("HiClass");
					clstOutputMatrices.SetItemChecked(0, true);
                    allSettings.Output.ResultLevel = 1;
					numResultLevel.Minimum = 1;
					// The designer value of 4 already fits this range, so no ValueChanged is
					// raised and only "Members" is ticked.
					numResultLevel.Maximum = 4;
					btnModelBrowse.Enabled = false;
					txtModelFileName.Enabled = false;
					grpFilters.Visible = false;
					lblXVariables.Visible = false;
					lblYVariables.Visible = false;
					txtFilterXVariables.Visible = false;
					txtFilterYVariables.Visible = false;
				}

				// The order EXCEL, XML, ASCII, HTML must match the index switch in Outputtab.
				// ASCII, at index 2, is the default.
				lstOutputFormat.Items.Add("EXCEL");
				lstOutputFormat.Items.Add("XML");
				lstOutputFormat.Items.Add("ASCII");
				lstOutputFormat.Items.Add("HTML");
				// SetSelected raises lstOutputFormat_SelectedIndexChanged, which stores "ASCII" in
				// Output.Format.
				lstOutputFormat.SetSelected(2, true);
				allSettings.Output.bExponential = false;
				allSettings.Output.Ndecimalplaces = 6;
				// Checking rdBNumeric raises its CheckedChanged handler, which also sets
				// bExponential to false.
				rdBNumeric.Checked = true;
                // On a fresh start the model list is empty, so this marks no model as loaded and
                // clears the info box.
                multiplefiles();
			}
			
		}

		#endregion
        
        /// <summary>
        /// Shows the multiple-file group and loads the selected model, selecting the first entry
        /// when none is selected.
        /// </summary>
        public void multiplefiles()
        {
            grpSelectMultipleModelFile.Visible = true;
            grpSelectedModelFile.Visible = false;
            grpSelectedModelFileclassification.Visible = false;
            allSettings.bSingle = false;
            if (m_bOlux == true)
            {
                // An empty list marks the mode's library as having no model. Next and the tab
                // handler then refuse to leave the Model tab.
                if (lstModelFiles.Items.Count == 0)
                {
                    m_iOlup32Dll.SetModelFileLoaded(false);
                    txtModelInfo.Text = "";
                    return;
                }

                if (lstModelFiles.SelectedIndex == -1)
                {
                    lstModelFiles.SelectedIndex = 0;
                }
                if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
                {
                    MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                    txtModelFileName.Text = "";
                    return;
                }
                Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
                DumpModelInfo(m_iOlup32Dll);
            }
            else
            {
                if (lstModelFiles.Items.Count == 0)
                {
                    m_iOluc32Dll.SetModelFileLoaded(false);
                    txtModelInfo.Text = "";
                    return;
                }

                if (lstModelFiles.SelectedIndex == -1)
                {
                    lstModelFiles.SelectedIndex = 0;
                }
                if (Olux.DLL_OK != m_iOluc32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
                {
                    MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                    txtModelFileName.Text = "";
                    return;
                }
                Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                m_iOluc32Dll.getCurrentModelInfo(out stModelInfo);
                DumpModelInfo(m_iOluc32Dll);
            }
        }

		#region Controls Events
		/// <summary>
		/// Single-file chooser for txtModelFileName. Prediction loads the file into m_iOlup32Dll,
		/// and classification loads it into m_iOluc32Dll through m_Olux. txtModelInfo then shows
		/// the model, and a file the library refuses clears the box.
		/// </summary>
		private void btnModelBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog frm = new OpenFileDialog();
			frm.Multiselect = false;
			// Prediction accepts 41, 42 and 43 model files. The classification dialogs also accept
			// .11D and .11M.
			frm.Filter = "Model File|*.41D;*.42D;*.43D;*.41M;*.42M;*.43M;||";
			frm.Title = "Select Single Model File";
			frm.ShowDialog();
			// ShowDialog's result is ignored; an empty FileName means the dialog was cancelled.
			if (frm.FileName == "")
			{
				return;
			}
			// Setting the text raises txtModelFileName_TextChanged, which clears
			// filtersettings_loaded, so the filters are read again when the Model tab is left.
			txtModelFileName.Text = frm.FileName;
			if (m_bOlux == true)
			{
				if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(txtModelFileName.Text))
				{
					MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
					txtModelFileName.Text = "";
					return;
				}

				Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
				m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
				DumpModelInfo(m_iOlup32Dll);
			}
			else
			{
				// SetNumModels(1) comes before SelectModelFile. Every classification load in this
				// form uses this order.
				m_iOluc32Dll.SetNumModels(1);
			
				// m_Olux and m_iOluc32Dll refer to the same object from here on, so later m_Olux
				// calls act on the classification model.
				m_Olux = m_iOluc32Dll;
				if (Olux.DLL_OK != m_Olux.SelectModelFile(txtModelFileName.Text))
				{
					MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
					txtModelFileName.Text = "";
					return;
				}

				if (m_Olux.isModelFileLoaded() == false)
				{
					MessageBox.Show(m_rLocalization.GetString("Model file not selected"));
					return;
				}
				DumpModelInfo(m_Olux);
			}
			
		}
		/// <summary>
		/// Adds one model file to the list. The file is first checked in a throwaway library
		/// instance. The first file also resets the shared per-model lists. Later files must match
		/// the loaded model's X-variable count and must not already be listed. Each accepted file
		/// gets a slot in every parallel list, and selecting it at the end refreshes the model
		/// display.
		/// </summary>
		private void btnADD_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog frm = new OpenFileDialog();
			frm.CheckPathExists = true;
			frm.CheckFileExists = true;
			frm.Multiselect = false;
			
			if (m_bOlux == true)
			{
				frm.Filter = "Model File|*.41D;*.42D;*.43D;*.41M;*.42M;*.43M;||";
			}
			else
			{
				frm.Filter = "Model File|*.41D;*.42D;*.43D;*.11D;*.41M;*.42M;*.43M;*.11M;||";
			}

			frm.Title = "Select Model File(s)";
			frm.CheckFileExists = true;
			frm.RestoreDirectory = true;
			// ShowDialog's result is not checked. A cancelled dialog leaves FileName empty, and
			// the method returns.
			frm.ShowDialog();
			string sNewModelFile = frm.FileName;
			if (sNewModelFile == "")
			{
				return;
			}
			if (m_bOlux == true)
			{
				// A separate instance is used only to validate the chosen file, so the model
				// loaded in m_iOlup32Dll is untouched unless the file is accepted.
				Olup32Dll stOlup32Dll = new Olup32Dll(Application.StartupPath);
				if (Olux.DLL_OK != stOlup32Dll.SelectModelFile(sNewModelFile))
				{
					MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
					return;
				}
				else if (stOlup32Dll.isModelFileLoaded() == false)
				{
					MessageBox.Show("Model file not selected", m_Utility.TITLE);
					return;
				}



				// Adding the first model resets the shared per-model lists so that index 0 lines
				// up with lstModelFiles.
				if (lstModelFiles.Items.Count == 0)
				{
					// The first file is loaded into the main library, so the X-variable counts of
					// later additions are compared against it.
					m_iOlup32Dll.SelectModelFile(sNewModelFile);
					lstModelFiles.Items.Add(sNewModelFile);
                    // Inserting at 0 gives the first model its MSC slot.
                    MSCPaths.Insert(0, "");
                    arrNumComps.Clear();
                    arrLowerlimit.Clear();
                    arrUpperlimit.Clear();
                    arrPcsplot.Clear();
                    SplitModelName(sNewModelFile);
					cboModelName.Items.Add(splitModelName);
					filelist.Add(sNewModelFile);
					// Limit slots start empty, so the Leave handlers can assign by index.
					arrLowerlimit.Add("");
					arrUpperlimit.Add("");
					Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
					m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);

					//logic to load the pc's values from the file.
					if (m_bEditConfg == true)
					{
						if (lstModelFiles.Items.Count == 1)
						{
							// An optimal PC count of 0 is stored as 1, because numPCs and
							// numPcsPlot have a minimum of 1.
							if (stModelInfo.CompsOpt == 0)
							{
								stModelInfo.CompsOpt = 1;
							}
							
                            arrNumComps.Add(stModelInfo.CompsOpt);
							
							allSettings.Output.NumOfPCs = Convert.ToString(stModelInfo.CompsOpt);

							// The range is widened only when the optimal count exceeds it. The
							// Value assignment then raises numPCs_ValueChanged.
							if (numPCs.Maximum < Convert.ToDecimal(stModelInfo.CompsOpt))
							{
								numPCs.Maximum = stModelInfo.NumComps;
								numPCs.Value = Convert.ToDecimal(stModelInfo.CompsOpt);
							}
                            arrPcsplot.Add(stModelInfo.CompsOpt);
						}
					}
					strNumComps = Convert.ToString(stModelInfo.CompsOpt);
					
					if (m_bEditConfg == false)
					{
						if (stModelInfo.CompsOpt == 0)
						{
							stModelInfo.CompsOpt = 1;
						}
                        arrNumComps.Add(stModelInfo.CompsOpt);
                        arrPcsplot.Add(stModelInfo.CompsOpt);
                        // NumOfPCs starts as the single count, for example "3". Each later
                        // accepted model appends its own count to it.
                        allSettings.Output.NumOfPCs = Convert.ToString(stModelInfo.CompsOpt);
					}
				}
				else
				{
					Olux.TModelInfo stModelInfo1 = new Olux.TModelInfo();
					Olux.TModelInfo stModelInfo2 = new Olux.TModelInfo();
					// stModelInfo1 describes the model that m_iOlup32Dll currently holds, which
					// follows the list selection. stModelInfo2 describes the candidate.
					m_iOlup32Dll.getCurrentModelInfo(out stModelInfo1);
					stOlup32Dll.getCurrentModelInfo(out stModelInfo2);
					// A new model is accepted only if it has the same number of X variables as the
					// model currently loaded in m_iOlup32Dll. Otherwise the file is refused with
					// no list changes.
					if (stModelInfo1.NumXVars == stModelInfo2.NumXVars)
					{
						bool comp = false;
						for (int i = 0; i < lstModelFiles.Items.Count; i++)
						{
							// Duplicates are detected by exact path string. The same file reached
							// through a different spelling of the path is not caught.
							if (lstModelFiles.Items[i].ToString() == sNewModelFile)
							{
								comp = true;
								MessageBox.Show("Selected model file already exists in the list.", m_Utility.TITLE);
								break;
							}
						}
						if (comp == false)
						{
							lstModelFiles.Items.Add(sNewModelFile);
							MSCPaths.Add("");
							SplitModelName(sNewModelFile);
							cboModelName.Items.Add(splitModelName);
							arrLowerlimit.Add("");
							arrUpperlimit.Add("");
							if (stModelInfo2.CompsOpt == 0)
							{
								stModelInfo2.CompsOpt = 1;
							}
							arrNumComps.Add(stModelInfo2.CompsOpt);
                            arrPcsplot.Add(stModelInfo2.CompsOpt);
							
							// Appends the new model's PC count to the comma list. For example, "3"
							// followed by a model with CompsOpt 5 gives "3,5". When NumOfPCs is
							// null it stays null.
							string strNumOfPCs = allSettings.Output.NumOfPCs;
							if (strNumOfPCs != null)
							{
								strNumOfPCs = strNumOfPCs + "," + stModelInfo2.CompsOpt;
							}
							allSettings.Output.NumOfPCs = strNumOfPCs;
						}
					}
					else
					{
						MessageBox.Show("Incompatible model File Selected", m_Utility.TITLE);
						return;
					}
				}
				// Shows the candidate's details, also when it was refused as a duplicate.
				DumpModelInfo(stOlup32Dll);
				
			}
			else
			{   
				
				// Throwaway classification instance, used to check the file before any list is
				// touched.
				Oluc32Dll stOluc32Dll = new Oluc32Dll(Application.StartupPath);
                stOluc32Dll.SetNumModels(1);
				if (Olux.DLL_OK != stOluc32Dll.SelectModelFile(sNewModelFile))
				{
					MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
					return;
				}
				else if (stOluc32Dll.isModelFileLoaded() == false)
				{
					MessageBox.Show("Model file not selected", m_Utility.TITLE);
					return;
				}
				
				if (lstModelFiles.Items.Count == 0)
				{
					// The first classification file is loaded into m_iOluc32Dll, with m_Olux
					// pointing at it, and later files are compared against it.
					m_iOluc32Dll.SetNumModels(1);
					m_Olux = m_iOluc32Dll;
					if (Olux.DLL_OK != m_Olux.SelectModelFile(sNewModelFile))
					{
						MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
						txtModelFileName.Text = "";
						return;
					}

					if (m_Olux.isModelFileLoaded() == false)
					{
						MessageBox.Show(m_rLocalization.GetString("Model file not selected"));
						return;
					}
					lstModelFiles.Items.Add(sNewModelFile);
					MSCPaths.Insert(0, "");
					SplitModelName(sNewModelFile);
					cboModelName.Items.Add(splitModelName);
					filelist.Add(sNewModelFile);
				}
				else
				{
					Olux.TModelInfo stModelInfo1 = new Olux.TModelInfo();
					Olux.TModelInfo stModelInfo2 = new Olux.TModelInfo();


					m_iOluc32Dll.getCurrentModelInfo(out stModelInfo1);
					stOluc32Dll.getCurrentModelInfo(out stModelInfo2);
					if (stModelInfo1.NumXVars == stModelInfo2.NumXVars)
					{
						bool comp = false;
						for (int i = 0; i < lstModelFiles.Items.Count; i++)
						{
							if (lstModelFiles.Items[i].ToString() == sNewModelFile)
							{
								comp = true;
								MessageBox.Show("Selected model file already exists in the list", m_Utility.TITLE);
								break;
							}
						}
						if (comp == false)
						{
							lstModelFiles.Items.Add(sNewModelFile);
							MSCPaths.Add("");
							SplitModelName(sNewModelFile);
							cboModelName.Items.Add(splitModelName);
							filelist.Add(sNewModelFile);
						}
						// After each add, m_iOluc32Dll keeps whichever of the two models has fewer
						// components. With 8 loaded and 5 added, it switches to the 5-component
						// file, and later compatibility checks compare against that one.
						if (stModelInfo1.NumComps > stModelInfo2.NumComps)
						{
							m_iOluc32Dll.SelectModelFile(sNewModelFile);
						}
					}
					else
					{
						MessageBox.Show("Incompatible model file selected", m_Utility.TITLE);	
						return;
					}
				}
				// Shows the model m_Olux holds. After a later add, that may be the loaded model
				// with fewer components rather than the file just chosen.
				DumpModelInfo(m_Olux);	
			}
			// Selecting the file raises lstModelFiles_SelectedIndexChanged, which loads it and
			// refreshes the model information. For a duplicate, IndexOf returns the existing
			// entry.
			lstModelFiles.SelectedIndex = lstModelFiles.Items.IndexOf(sNewModelFile);
		}
		#endregion
        /// <summary>
        /// Stores the bare file name in splitModelName as well as returning it; callers read the
        /// field.
        /// </summary>
        string SplitModelName(string str)
        {
            // Path.GetFileName keeps everything after the last directory separator: "C:\m\a.42M"
            // gives "a.42M".
            splitModelName = Path.GetFileName(str);
            return splitModelName;
        }

		#region Model Text Info
        /// <summary>
        /// Rewrites txtModelInfo for a prediction model, one field per line: file name, calibration
        /// method, X and Y variable names, component counts and variable counts.
        /// </summary>
        private void DumpModelInfo(Olup32Dll iOlup32Dll)
        { 
            Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
            iOlup32Dll.getCurrentModelInfo(out stModelInfo);
            string[] sXVarNames;
            iOlup32Dll.getXVarNames(out sXVarNames);
            string[] sYVarNames;
            iOlup32Dll.getYVarNames(out sYVarNames);
            bool delimiter = false;
            string sModelfile = "";
            iOlup32Dll.GetSelectedModelFile(out sModelfile);
            // Assigning rather than appending replaces whatever the box showed for the previous
            // model.
            txtModelInfo.Text = "MODEL FILE NAME \t:" + sModelfile;    
            txtModelInfo.Text += "\r\nCALIBRATION METHOD \t:" + iOlup32Dll.getCalibrationMethod();
            txtModelInfo.Text += "\r\nX-VARIABLES \t\t:";
            delimiter = false;
            // Joins the variable names with commas and no trailing comma: ["a", "b"] gives "a,b".
            foreach (string str in sXVarNames)
            {
                if (delimiter == true)
                {
                    txtModelInfo.Text += ",";
                }
                delimiter = true;
                txtModelInfo.Text += str;
            }
            txtModelInfo.Text += "\r\nY-VARIABLES\t\t:";
            delimiter = false;
            foreach (string str in sYVarNames)
            {
                if (delimiter == true)
                {
                    txtModelInfo.Text += ",";
                }
                delimiter = true;
                txtModelInfo.Text += str;
            }
            txtModelInfo.Text += "\r\nCOMPONENTS\t\t:" + stModelInfo.NumComps.ToString();
            txtModelInfo.Text += "\r\nOPTIMAL PCs\t\t:" + stModelInfo.CompsOpt.ToString();
            txtModelInfo.Text += "\r\nNUMBER OF X-VAR\t\t:" + stModelInfo.NumXVars;
            txtModelInfo.Text += "\r\nNUMBER OF Y-VAR\t\t:" + stModelInfo.NumYVars;
            // The pretreatment line is shown only when the model has pretreatment variables.
            if (stModelInfo.NumPretreatmentVars != 0)
            {
                txtModelInfo.Text += "\r\nNUMBER OF PRETREATMENT VARIABLES\t:" + stModelInfo.NumPretreatmentVars;
            }
        
        }

		/// <summary>
		/// Classification version of the model summary. Labels come from m_rLocalization, and a
		/// missing key makes GetString return null, which concatenates as empty text. Variable
		/// names are not listed in this version.
		/// </summary>
		private void DumpModelInfo(Olux iOlux)
		{
			Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
			iOlux.getCurrentModelInfo(out stModelInfo);
			string[] sXVarNames;
			iOlux.getXVarNames(out sXVarNames);
			string[] sYVarNames;
			iOlux.getYVarNames(out sYVarNames);
			string sModelfile = "";
			iOlux.GetSelectedModelFile(out sModelfile);
			txtModelInfo.Text = m_rLocalization.GetString("MODEL FILE NAME") + " : " + sModelfile;
			txtModelInfo.Text += "\r\n\r\n" + m_rLocalization.GetString("CALIBRATION METHOD :") + "\t" + iOlux.getCalibrationMethod();
			txtModelInfo.Text += "\r\n" + m_rLocalization.GetString("COMPONENTS") + "\t\t:" + stModelInfo.NumComps.ToString();
            txtModelInfo.Text += "\r\nOptimal PCs\t\t:" + stModelInfo.CompsOpt.ToString();
			txtModelInfo.Text += "\r\n" + m_rLocalization.GetString("NUMBER OF X-VAR") + "\t\t:" + stModelInfo.NumXVars;
			txtModelInfo.Text += "\r\n" + m_rLocalization.GetString("NUMBER OF Y-VAR") + "\t\t:" + stModelInfo.NumYVars;
			if (stModelInfo.NumPretreatmentVars != 0)
			{
				txtModelInfo.Text += "\r\nNUMBER OF PRETREATMENT VARIABLES\t:" + stModelInfo.NumPretreatmentVars;
			}
		}

		#endregion
		
		#region Output Tab Functions
        /// <summary>
        /// Runs for user changes and for values set in code, such as the clamping in frmMain_Load
        /// or the assignment in Outputtab.
        /// </summary>
        private void numResultLevel_ValueChanged(object sender, System.EventArgs e)
        {
            clstOutputMatrices_Check();
        }
 
		/// <summary>
		/// Resets every matrix tick, then ticks the ones the detail level includes, cumulatively.
		/// Prediction mode (m_bOlux true) resets items 0-3 and classification resets items 0-5, so
		/// the list must already hold 4 or 6 entries or SetItemChecked throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private void clstOutputMatrices_Check()
		{
			// This first loop runs in both modes. Classification then clears all six items, so
			// items 4 and 5 are reset too.
			for (int i = 0; i < 4; i++)
			{
				clstOutputMatrices.SetItemChecked(i, false);
			}
			if (m_bOlux == false)
			{
				for (int i = 0; i < 6; i++)
				{
					clstOutputMatrices.SetItemChecked(i, false);

				}
			}
			// The +1 makes the countdown below visit every level from the chosen one down to 0.
			// Prediction, level 2: iDetailLevel is 3, the loop visits 2, 1 and 0, and items 3, 2,
			// 1 and 0 are ticked. Level 0 ticks only item 0.
			int iDetailLevel = (int)(numResultLevel.Value) + 1;
			// The level is stored here, so any change of numResultLevel also updates allSettings.
			allSettings.Output.ResultLevel = (uint)numResultLevel.Value;
			if (m_bOlux == true)
			{

				while (--iDetailLevel >= 0)
				{
					switch (iDetailLevel)
					{
						case 2:
							clstOutputMatrices.SetItemChecked(3, true);
							break;
						case 1:
							clstOutputMatrices.SetItemChecked(2, true);
							clstOutputMatrices.SetItemChecked(1, true);
							break;
						case 0:
							clstOutputMatrices.SetItemChecked(0, true);
							break;
						default:
							break;

					}

				}
			}
			else
			{
				// Classification levels run from 1 to 4, and level 0 has no case. Level 1 ticks
				// only "Members" (item 0). Level 4 visits 4 down to 0 and ticks all six items.
				while (--iDetailLevel >= 0)
				{
					switch (iDetailLevel)
					{
						case 4:
							clstOutputMatrices.SetItemChecked(5, true);
							break;
						case 3:
							clstOutputMatrices.SetItemChecked(4, true);
							clstOutputMatrices.SetItemChecked(3, true);
							break;
						case 2:
							clstOutputMatrices.SetItemChecked(2, true);
							clstOutputMatrices.SetItemChecked(1, true);
							break;

						case 1:
							clstOutputMatrices.SetItemChecked(0, true);
							break;
						default:
							break;

					}

				}

			}
		}

		/// <summary>
		/// Chooses the output folder, starting in the mode's default Output folder. A cancelled
		/// dialog keeps the previous text, which is still checked against the base folders below.
		/// </summary>
		private void btnNextOutputBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			if (m_bOlux == true)
			{
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUP\Output";
			}
			else
			{    
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUC\Output";
			}

			if (fbd.ShowDialog() == DialogResult.OK)
			{
				txtOutputLocation.Text = fbd.SelectedPath; 
			}

            // The base folder itself holds the saved configuration XML files, so it cannot be used
            // as the output folder.
            if (txtOutputLocation.Text == Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUP") ||
                txtOutputLocation.Text == Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUC"))
            {
                MessageBox.Show("Please select a different location to save the result file","Unscrambler-Online");
                txtOutputLocation.Text = "";
                txtOutputLocation.Focus();
                return;
            }
			fbd.Dispose();
        }
        #endregion
		
		#region Input Tab Functions
        /// <summary>
        /// Chooses the folder that is polled for input files, starting in the mode's default Input
        /// folder. A cancelled dialog keeps the previous path.
        /// </summary>
        private void btnInputDir_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			if (m_bOlux == true)
			{
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUP\Input";
			}
			else
			{
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUC\Input";
			}
			if (fbd.ShowDialog() == DialogResult.OK)
			{
				textInputdir.Text = fbd.SelectedPath; 
			}
			fbd.Dispose();
		}
		
		/// <summary>
		/// Chooses the folder stored as MoveToDir, starting in the mode's default Move folder. A
		/// cancelled dialog keeps the previous path.
		/// </summary>
		private void btnmovetoDir_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			if (m_bOlux == true)
			{
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUP\Move";
			}
			else
			{
				fbd.SelectedPath = Application.StartupPath + @"\PollingConfigurationsforOLUC\Move";
			}
			if (fbd.ShowDialog() == DialogResult.OK)
			{
				textMovetoDir.Text = fbd.SelectedPath; 
			}
			fbd.Dispose();
		}
		
		/// <summary>
		/// Checks the Input tab and the stored limits, fills the remaining fields of allSettings,
		/// writes it as &lt;name&gt;.xml into the mode's base folder, and closes the form. The
		/// checks run in this order: existing-name prompt, RunningConfiguration clash, both folders
		/// set, each lower limit below its upper limit, name characters and name length. Any
		/// failure shows a message and returns without writing. The RunningConfiguration subfolder
		/// must exist too, because GetFiles is called on it.
		/// </summary>
		private void btnSaveSettings_Click(object sender, System.EventArgs e)
		{
			// Cleared on each refusal, and each refusal also returns.
			bool boolConFile = true;
			DirectoryInfo diConFile = new DirectoryInfo(Application.StartupPath + @"\PollingConfigurationsforOLUP");
			DirectoryInfo diConFilec = new DirectoryInfo(Application.StartupPath + @"\PollingConfigurationsforOLUC");
			FileInfo[] fiConFiles;
			if (m_bOlux == true)
			{
				// The mode's base folder must exist, because GetFiles throws
				// DirectoryNotFoundException otherwise.
				fiConFiles = diConFile.GetFiles("*.xml");
			}
			else
			{
				fiConFiles = diConFilec.GetFiles("*.xml");
			}

			// The overwrite prompt applies only to new configurations. In edit mode "Save As" can
			// replace an existing file without asking.
			if (m_bEditConfg == false)
			{
			    // Compares names without extension, exactly and case-sensitively: "Run1" matches
			    // Run1.xml but not run1.xml.
			    foreach (FileInfo fiFile in fiConFiles)
			    {
				    if (Path.GetFileNameWithoutExtension(fiFile.FullName) == txtConfigFileName.Text)
				    {
					    if (MessageBox.Show("Do you want to replace existing file?", m_Utility.TITLE, MessageBoxButtons.YesNo) != DialogResult.Yes)
					    {
						    return;
					    }
				    }
			    }
			}
			diConFile = new DirectoryInfo(Application.StartupPath + @"\PollingConfigurationsforOLUP\RunningConfiguration");
			diConFilec = new DirectoryInfo(Application.StartupPath + @"\PollingConfigurationsforOLUC\RunningConfiguration");
			if (m_bOlux == true)
			{
				fiConFiles = diConFile.GetFiles("*.xml");
			}
			else
			{
				fiConFiles = diConFilec.GetFiles("*.xml");
			}

			// A name already in RunningConfiguration is always refused, in edit mode as well. Only
			// the split text before the first dot is compared.
			foreach (FileInfo fiFile in fiConFiles)
			{
                // Split on dots: "Line3.backup.xml" gives "Line3", which is then compared with the
                // entered name.
                string[] sNameParts = fiFile.Name.Split('.');
				if (sNameParts[0].Equals(txtConfigFileName.Text))
				{
					txtConfigFileName.Text = "";
					MessageBox.Show("The configuration file is already exists,Please choose another name", "Unscrambler-Online");
					boolConFile = false;
					return;
				}
			}

			// Both folders are required. When either is empty, the else branch names the input
			// folder first.
			if (textInputdir.Text != "" && textMovetoDir.Text != "")
			{
				allSettings.Input.MoveToDir = textMovetoDir.Text;
				allSettings.Input.Directory = textInputdir.Text;
				allSettings.Input.Type = TypeTxt.Text;
				allSettings.Input.XUnit = XUNITtxt.Text;
				allSettings.Input.Points = Pointstxt.Text;
				allSettings.Input.FirstX = Firstxtxt.Text;
				allSettings.Input.LastX = Lastxtxt.Text;
				
				// Checks only models that have both limits. Lower must be strictly below upper:
				// "2" and "10" pass, "5" and "5" fail. The form then jumps to the Output tab and
				// selects the offending model.
				for (int i = 0; i < arrLowerlimit.Count; i++)
				{
                    if (arrUpperlimit[i].ToString() != "" && arrLowerlimit[i].ToString() != "")
                    {
                        if (arrLowerlimit[i] == arrUpperlimit[i] || Convert.ToDouble(arrLowerlimit[i]) >= Convert.ToDouble(arrUpperlimit[i].ToString()))
                        {
                            MessageBox.Show("Lower limit cannot be greater than or equal to upper limit", "Unscrambler-Online");
                            tabConfiguration.SelectedIndex = (int)Tab.Output;
                            txtLowerLimit.SelectAll();
                            cboModelName.SelectedIndex = i;
                            txtLowerLimit.Focus();
                            return;
                        }
                    }
				}
                // The join keeps one slot per model, empty ones included. ["1", "", "3"] becomes
                // "1,,3", so positions still line up with ModelFile.
                string LowerLimit = null;
                foreach (object o in arrLowerlimit)
                {
                    if (LowerLimit == null)
                    {
                        LowerLimit = o.ToString();
                    }
                    else
                    {
                        LowerLimit = LowerLimit + "," + o;
                    }
                }
                allSettings.Limit.LowerLimit = LowerLimit;
				
                // Joined like the lower limits, so slot i of LowerLimit and of UpperLimit belongs
                // to the same model.
                string UpperLimit = null;
                foreach (object o in arrUpperlimit)
                {
                    if (UpperLimit == null)
                    {
                        UpperLimit = o.ToString();
                    }
                    else
                    {
                        UpperLimit = UpperLimit + "," + o;
                    }
                }
                allSettings.Limit.UpperLimit = UpperLimit;

                // PC-to-plot values joined in model order: [2, 3] gives "2,3", and an empty list
                // leaves the result null.
                string PcsPlot = null;
                foreach (object o in arrPcsplot)
                {
                    if (PcsPlot == null)
                    {
                        PcsPlot = o.ToString();
                    }
                    else
                    {
                        PcsPlot = PcsPlot + "," + o;
                    }
                }

                allSettings.Output.PcsPlot = PcsPlot;
               
				ValidateFiltersForSpecialChars(txtFilterXVariables.Text.Trim());
				ValidateFiltersForSpecialChars(txtFilterYVariables.Text.Trim());
				ValidateFilterFormat(txtFilterXVariables.Text.Trim());
				ValidateFilterFormat(txtFilterYVariables.Text.Trim());
				allSettings.Output.Filters.XVar = txtFilterXVariables.Text.Trim();
				allSettings.Output.Filters.YVar = txtFilterYVariables.Text.Trim();

				// The polling interval is in seconds. rdPollingInterval's minimum keeps it at 2 or
				// more.
				allSettings.Input.PollingInterval = (uint)rdPollingInterval.Value;
				
				// A fixed version string, written into every configuration saved here.
				allSettings.Version = "1.0";
				// The timestamp uses month-day-year, then hour-minute-second and milliseconds, in
				// local time.
				allSettings.TimeStamp = DateTime.Now.ToString("MM-dd-yyyy--HH-mm-ss.fff");
				
				// Both candidate paths are built, and the mode decides which one is written. In
				// prediction mode "Line3" becomes <program
				// folder>\PollingConfigurationsforOLUP\Line3.xml.
				string sOluppath = Application.StartupPath + @"\PollingConfigurationsforOLUP\" + txtConfigFileName.Text + ".xml";
				string sOlucpath = Application.StartupPath + @"\PollingConfigurationsforOLUC\" + txtConfigFileName.Text + ".xml";
				if (txtConfigFileName.Text != "")
				{
                    char[] nameChars = txtConfigFileName.Text.ToCharArray();
                    // These characters are refused in the configuration name because it becomes
                    // the file name stem. Unlike the output prefix, digits are allowed here.
                    char[] refusedChars = new char[] { ' ', ' ', '.', '!', '#', '@', '$', '%', '^', '&', '*', '(', ')', '_', '-', '?', '<', '>', ':', '/', '+', '~', 
                                            '`', '[', ']', '{', '}', ';', '\\', '=',',','|','\"','|'};
                    // Same scan as the prefix check in validOutTab. The first refused character
                    // clears the box and stops the save.
                    for (int i = 0; i < nameChars.Length; i++)
                    {
                        for (int j = 0; j < refusedChars.Length; j++)
                        {
                            if (nameChars[i] == refusedChars[j])
                            {
                                txtConfigFileName.Text = "";
                                MessageBox.Show("Enter alphanumeric only as configuration file name", m_Utility.TITLE);
                                txtConfigFileName.Focus();
                                boolConFile = false;
                                return;
                            }
                        }
                    }
					// txtConfigFileName's MaxLength is also 12, so this limit applies to text that
					// arrives by other routes.
					if (txtConfigFileName.Text.Length > 12)
					{
						MessageBox.Show("Enter upto 12 character as configuration file name", m_Utility.TITLE);
						boolConFile = false;
						return;
					}

					if (boolConFile == false)
					{
					}
					else
					{
						if (m_bOlux == true)
						{
							// The configuration is written to the mode's base folder as
							// <name>.xml. The form closes only after the file is closed.
							XmTextwriter = new System.IO.StreamWriter(sOluppath);
						}
						else
						{
							XmTextwriter = new System.IO.StreamWriter(sOlucpath);
						}
						// XmlSerializer writes the public fields and properties of Settings, so
						// every such member ends up in the saved file.
						XmSerialiser = new System.Xml.Serialization.XmlSerializer(typeof(Settings));
						XmSerialiser.Serialize(XmTextwriter, allSettings);
						XmTextwriter.Close();
						// Closing ends the wizard. When the form was started from Main,
						// Application.Run then returns.
						Close();

					}
				}
				else
				{
					MessageBox.Show("Please enter a name for the configuration file.", m_Utility.TITLE);
					txtConfigFileName.Focus();

				}

			}
			else
			{
				if (textInputdir.Text == "")
				{
					MessageBox.Show("Please select a valid input directory path.", m_Utility.TITLE);
                    return;
				}
				else
				{
                    // A missing move folder shows its message, and the method ends with nothing
                    // written.
                    MessageBox.Show("Please select a valid move directory path", m_Utility.TITLE);
                   
				}
			
			}
		}
		
		/// <summary>
		/// Accepts any filter text.
		/// </summary>
		private bool ValidateFilterFormat(string filterString)
		{
		    return true;
		}
		
		/// <summary>
		/// Returns false for null or empty text, and true for "ALL" in any letter case. Other text
		/// passes only if it contains a digit followed directly by "-,": "1-,3" passes and "1-3"
		/// does not.
		/// </summary>
		private bool ValidateFiltersForSpecialChars(string filterString)
		{
			if (!string.IsNullOrEmpty(filterString))
			{
				if (filterString.Equals("ALL", System.StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
				return Regex.IsMatch(filterString,@"[0-9]-,");
			}
			return false;
		}
		
		/// <summary>
		/// The selected input format is copied into the settings as soon as it changes.
		/// </summary>
		private void lstImportFile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Stores the format name exactly as it appears in the list, which is the text read
			// from DllInfo.xml.
			allSettings.Input.Format = lstImportFile.SelectedItem.ToString();
		}
		#endregion
		
		#region Tab Control Events
		
		/// <summary>
		/// Runs on every page change, including changes made in code by the Next and Back buttons.
		/// Leaving the Model tab also rebuilds the ModelFile and SetMscpath settings.
		/// </summary>
		private void tabConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex inside this handler raises it again. The flag makes that
			// nested call skip the checks and only record the new tab, and the flag is set back to
			// true on the way out.
			if (m_bFirstTimeTab == true)
			{
				m_bFirstTimeTab = false;
				int count = 1;
				// m_eCurTab is only updated at the end, so it names the tab being left, not the
				// one being entered.
				switch (m_eCurTab)
				{
					// Leaving the Input tab, for example with Back, runs no checks.
					case Tab.Input:      
						break;
					
					case Tab.Model:
                        // Keeps the combo on the list's model. This raises
                        // cboModelName_SelectedIndexChanged, which reloads the model through the
                        // combo index once bSyncingCombo is false or the Output tab is showing.
                        cboModelName.SelectedIndex = lstModelFiles.SelectedIndex;
                        if (lstModelFiles.SelectedIndex < 0)
                        {
                            MessageBox.Show("Please select model file.",m_Utility.TITLE);
                            tabConfiguration.SelectedIndex = (int)Tab.Model;
                            return;
                        }
						if ((m_iOluc32Dll.isModelFileLoaded() == false) && (m_bOlux == false))
						{
                            MessageBox.Show("Please select model file.", m_Utility.TITLE);
							tabConfiguration.SelectedIndex = (int)Tab.Model;
							return;
						}
						if ((m_iOlup32Dll.isModelFileLoaded() == false) && (m_bOlux == true))
						{
                            MessageBox.Show("Please select model file.", m_Utility.TITLE);
							tabConfiguration.SelectedIndex = (int)Tab.Model;
							return;
						}
						// Reached when the user clicked another tab header instead of Next, or
						// after txtModelFileName changed.
						if (filtersettings_loaded == false)
						{

							loadFilterSettings();
                            filtersettings_loaded = true;

						}
                        // Jumping from Model straight to Input must still pass validOutTab, whose
                        // own messages show before this one.
                        if ((tabConfiguration.SelectedIndex == (int)Tab.Input) && (validOutTab() == false))
                        {
                            tabConfiguration.SelectedIndex = (int)Tab.Model;
                            MessageBox.Show("Please select the tabs according to the order.",m_Utility.TITLE);
                            return;
                        }
                        count = 1;
                        // Starting from null works because C# concatenation treats null as empty:
                        // one file gives just its path, and three give "a,b,c".
                        allSettings.ModelFile = null;
                        // Builds a comma list in list order, for example "a.41D,b.43M". MSCPaths
                        // is joined the same way below, so both lists must stay the same length
                        // and order.
                        foreach (string str in lstModelFiles.Items)
                        {
                            if (allSettings.bSingle == false)
                            {
                                allSettings.ModelFile += str;
                                if (count != lstModelFiles.Items.Count)
                                {
                                    allSettings.ModelFile += ",";
                                }
                                count++;
                            }
                        }
                        count = 1;
                        allSettings.SetMscpath = null;
                        foreach (string str in MSCPaths)
                        {
                            if (allSettings.bSingle == false)
                            {
                                allSettings.SetMscpath += str;
                                if (count != MSCPaths.Count)
                                {
                                    allSettings.SetMscpath += ",";
                                }
                                count++;
                            }
                        }
                        // Single mode ignores the list and stores the file from the mode's
                        // single-file box.
                        if (allSettings.bSingle == true)
                        {
                            if (m_bOlux == true)
                            {
                                allSettings.ModelFile = txtModelFileName.Text;
                                
                            }
                            else
                            {
                                allSettings.ModelFile = txtModelFileNameclassification.Text;
                            
                            }
                        }

                        break;

                    case Tab.Output:
                        // Tab values mirror tab indexes (see the cast at the end), so this holds
                        // only when moving forward from the Output tab.
                        if (((int)m_eCurTab) < tabConfiguration.SelectedIndex)
                        {
                            if (validOutTab() == false)
                            {

                                tabConfiguration.SelectedIndex = tabConfiguration.SelectedIndex - 1;
                                return;
                            }
                           
                            // sExtn has no leading dot (see loadFilterSettings), so it is compared
                            // against "41M" and not ".41M". MSC paths stay disabled for these
                            // model files.
                            if (sExtn == "41M" || sExtn == "42M" || sExtn == "43M")
                            {
                                btnSetPath.Enabled = false;
                            }
                            else
                            {
                                        btnSetPath.Enabled = true;
                            }
                        }
						break;
					
					
					default:
						break;
				}
			}
			
			m_bFirstTimeTab = true;
			// The cast ties the Tab enum to tab positions: Model, Output and Input must stay in
			// the same order as the pages in tabConfiguration.
			m_eCurTab = (Tab)(tabConfiguration.SelectedIndex);
		}
		/// <summary>
		/// Besides frmMain_Load, this flag changes the behaviour of loadFilterSettings,
		/// btnADD_Click, btnSaveSettings_Click and the PC restore in
		/// lstModelFiles_SelectedIndexChanged.
		/// </summary>
		bool m_bEditConfg = false;
		/// <summary>
		/// Call this before the form loads. Edit mode skips the defaults in frmMain_Load and keeps
		/// the saved values.
		/// </summary>
		public void SetConfgMode(bool bedit)
		{
		    m_bEditConfg = bedit;
            if (m_bEditConfg == true)
            {
                // Edit mode relabels the button, and btnSaveSettings_Click then skips its replace
                // prompt.
                btnSaveSettings.Text = "&Save As";
            }
            else
            {
                btnSaveSettings.Text = "&Save";
            }
		}
        /// <summary>
        /// Cleared by txtModelFileName_TextChanged and set by loadFilterSettings. The tab handler
        /// loads the filters while it is false.
        /// </summary>
        bool filtersettings_loaded = false;
		
		#endregion
		
        #region "Set Settings from Logon Form"

        /// <summary>
        /// Returns 0 on success and 10 when the model file cannot be used. Prediction failures also
        /// set errcode to 10.
        /// </summary>
        public long setInfo(Settings sfile, bool bOlup)
        {
            string fname = null;
            // The mode is stored first, because handlers raised by the control changes below read
            // m_bOlux.
            m_bOlux = bOlup;
            // From here allSettings holds the loaded configuration, and handlers raised below
            // write back into it.
            allSettings = sfile;
            if (sfile.bSingle == true)
            {
                rbtSingle.Checked = true;
                rbtMultiple.Checked = false;
                rbtMultiple.Enabled = false;
                grpSelectMultipleModelFile.Visible = false;
                // Both branches set the classification group visible, but only classification also
                // makes its parent grpSelectedModelFile visible.
                if (bOlup == true)
                {
                    grpSelectedModelFileclassification.Visible = true;
                    txtModelFileNameclassification.Enabled = false;
                    browsebuttonforclassification.Enabled = false;
                    grpSignificaneLevel.Visible = false;
                }
                else
                {
                    grpSelectedModelFileclassification.Visible = true;
                    txtModelFileNameclassification.Visible = true;
                    browsebuttonforclassification.Visible = true;
                    grpSelectedModelFile.Visible = true;
                    btnModelBrowse.Enabled = false;
                    txtModelFileName.Enabled = false;
                    grpSignificaneLevel.Visible = true;
                    grpFilters.Visible = false;
                }
                allSettings.bSingle = true;
                // Single mode keeps the whole ModelFile text as one path.
                fname = sfile.ModelFile.ToString();
			}
			else
			{
                if (bOlup == false)
                {
                    grpSignificaneLevel.Visible = true;
                    grpFilters.Visible = false;
                }
                else
                {
                    grpSignificaneLevel.Visible = false;
                }
			    // This must come before lstModelFiles is filled. Unchecking rbtSingle raises its
			    // CheckedChanged, which clears both model lists.
			    rbtMultiple.Checked = true;
			    rbtSingle.Enabled = false;
			    grpSelectMultipleModelFile.Visible = true;
			    grpSelectedModelFile.Visible = false;
			    allSettings.bSingle = false;
			    // ModelFile and SetMscpath are comma lists, one entry per model in the same order.
			    // Both must be non-null for a multiple-model configuration.
			    string[] selectedfile = sfile.ModelFile.Split(',');
			    // Each comma-separated path becomes a list entry and a combo entry in the same
			    // order, so index i matches in both.
			    for (int i = 0; i < selectedfile.Length; i++)
			    {
				    lstModelFiles.Items.Add(selectedfile[i]);
                    SplitModelName(selectedfile[i]);
                    cboModelName.Items.Add(splitModelName);
			    }
			    // The saved MSC list replaces anything already in MSCPaths, giving one slot per
			    // model when the saved counts match.
			    string[] msc = sfile.SetMscpath.Split(',');
			    MSCPaths.Clear();
			    for (int i = 0; i < msc.Length; i++)
			    {
				    MSCPaths.Add(msc[i]);
			    }
			    int index = 0;
			    fname = selectedfile[index];
			    // Selecting the first file raises lstModelFiles_SelectedIndexChanged, which sets
			    // Fileindex to 0. Outputtab reads NumOfPCs at that index.
			    lstModelFiles.SelectedItem = lstModelFiles.Items[index];
                if (m_bOlux == true)
                {
                    // A stored text of "null" means no limit and is shown as an empty box.
                    if (allSettings.Limit.LowerLimit.ToString() == "null")
                    {
                        txtLowerLimit.Text = "";
                    }
                    else
                    {
                        txtLowerLimit.Text = allSettings.Limit.LowerLimit.ToString(); 
                    }
                    if (allSettings.Limit.UpperLimit.ToString() == "null")
                    {
                        txtUpperLimit.Text = "";
                    }
                    else
                    {
                        txtUpperLimit.Text = allSettings.Limit.UpperLimit.ToString();
                    }
                }
			}
			if (m_bOlux == true)
			{
				txtModelFileName.Text = fname;
                // Path.GetExtension includes the dot, so "a.11M" gives ".11M". The comparison
                // below is case-sensitive.
                string sFileExt = Path.GetExtension(fname);

                if (sFileExt.Equals(".11M") || sFileExt.Equals(".11D"))
                {                                                           
                    MessageBox.Show("PCA model files are not supported for prediction.", m_Utility.TITLE);
                    errcode = 10;
                    return 10;
                }
				if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(txtModelFileName.Text))
				{
					MessageBox.Show("The required model file " + fname + " could not be loaded. " +
                                     "Please check if the file exists in the path.", m_Utility.TITLE);
                    errcode = 10;
                    return 10;
				}
				Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
				m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);

				DumpModelInfo(m_iOlup32Dll);
			}
			else
			{
                txtModelFileNameclassification.Text = fname;

				// Same classification load order as elsewhere: one model, m_Olux pointed at
				// m_iOluc32Dll, then select.
				m_iOluc32Dll.SetNumModels(1);
				m_Olux = m_iOluc32Dll;
				if (Olux.DLL_OK != m_Olux.SelectModelFile(txtModelFileNameclassification.Text))	
				{
					MessageBox.Show("The required model file " + fname + " could not be loaded. " +
                                     "Please check if the file exists in the path.", m_Utility.TITLE);
					return 10;
				}
                Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                m_iOluc32Dll.getCurrentModelInfo(out stModelInfo);
				DumpModelInfo(m_Olux);
			}
			// Reached only after the model loaded. Fills the Output and Input controls from
			// allSettings.
			Outputtab(m_bOlux);
            return 0;
        }
		
		#endregion
		
		#region "Set Output Tab Settings"
		/// <summary>
		/// Edit-mode counterpart of frmMain_Load. It adds the input formats, result matrices and
		/// output formats, then sets every Output-tab control and the spectral fields from
		/// allSettings. The lists are appended to, so this relies on frmMain_Load having skipped
		/// them in edit mode.
		/// </summary>
		private void Outputtab(bool bOlup)
		{
			ArrayList alInputFormat = new ArrayList();
			// Fills lstImportFile.Items directly. This needs lstImportFile to be unbound (see
			// frmMain_Load).
			XmlTextReader DllInfoReader = new XmlTextReader(Application.StartupPath + @"\UDI\DllInfo.xml");
			DllInfoReader.XmlResolver = null;
				
		    while (DllInfoReader.Read())
            {                
                XmlNodeType xmlNodeType = DllInfoReader.NodeType;
				if (xmlNodeType == XmlNodeType.Element)
				{
					string str = DllInfoReader.Name;
					switch (str)
					{
						case "dll":
							// Adds each format straight to Items. inputtab later finds the saved
							// format's position by reading the same file in the same order.
							lstImportFile.Items.Add(DllInfoReader.ReadString());
							break;
					}
				}
			}
			DllInfoReader.Close();
            // Same item order as frmMain_Load, so the indexes used by clstOutputMatrices_Check
            // mean the same here.
            if (bOlup == true)
            {
                clstOutputMatrices.Items.Add("Y - Predicted");
                clstOutputMatrices.Items.Add("Scores");
                clstOutputMatrices.Items.Add("Leverages");
                clstOutputMatrices.Items.Add("Y Deviation");
            }
            else
            {
                clstOutputMatrices.Items.Add("Members");
                clstOutputMatrices.Items.Add("S0");
                clstOutputMatrices.Items.Add("SI");
                clstOutputMatrices.Items.Add("SI/S0");
                clstOutputMatrices.Items.Add("TaiClass");
                clstOutputMatrices.Items.Add("HiClass");
            }
			lstOutputFormat.Items.Add("EXCEL");
			lstOutputFormat.Items.Add("XML");
			lstOutputFormat.Items.Add("ASCII");
			lstOutputFormat.Items.Add("HTML");
			
			//number format
			if (allSettings.Output.bExponential == true)
			{
				rdBExponential.Checked = true;
			}
			else
			{
				rdBNumeric.Checked = true;
			}
			// Ndecimalplaces must lie between 1 and 7, numericDecimal's range, or the assignment
			// throws ArgumentOutOfRangeException. A changed value raises
			// numericDecimal_ValueChanged, which builds the same previews as the code below.
			numericDecimal.Value = allSettings.Output.Ndecimalplaces;
						
			// Builds the preview from the decimal count. 6 gives "12345.123456" and "1.12345E+04",
			// and 3 gives "12345.123" and "1.12E+04".
			string temp = "12345.";
			for (int i = 1; i <= allSettings.Output.Ndecimalplaces; i++)
			{
				temp += i.ToString();
			}
			rdBNumeric.Text = temp;	
			temp = "1.";		
			for (int i = 1; i <= allSettings.Output.Ndecimalplaces - 1; i++)
			{
				temp += i.ToString();
			}
			temp += "E+04";
			rdBExponential.Text = temp;
            int index = 0;
			//output file information settings
            switch (allSettings.Output.Format)
			{
                case "EXCEL":
                    index = 0;
					break;
                case "XML":
                    index = 1;
					break;
                case "ASCII":
                    index = 2;
					break;
                case "HTML":
                    index = 3;
					break;
					
			}
            // SetSelected raises lstOutputFormat_SelectedIndexChanged, which writes the selected
            // name back to Output.Format.
            lstOutputFormat.SetSelected(index, true);
			txtOutputLocation.Text = allSettings.Output.Directory;
			txtFileName.Text = allSettings.Output.FilePrefix;
            //output matrix settings
			if (bOlup == true)
			{
				// Clears every tick before the saved level is applied.
				for (int i = 0; i < 4; i++)
				{
					clstOutputMatrices.SetItemChecked(i, false);
				}
				btnModelBrowse.Enabled = true;
				txtModelFileName.Enabled = true;
			}
			else
			{
				for (int i = 0; i < 6; i++)
				{
					clstOutputMatrices.SetItemChecked(i, false);
				}
				btnModelBrowse.Enabled = false;
				txtModelFileName.Enabled = false;
			}
			// Unlike clstOutputMatrices_Check, this level is not incremented before the countdown.
			// A saved prediction level of 2 visits only 1 and 0 here, which ticks items 0, 1 and
			// 2.
			int iDetailLevel = (int)allSettings.Output.ResultLevel;

            // Level 0 gets no pass in the countdown below, so item 0 is ticked here.
            if (iDetailLevel == 0)
            {
                clstOutputMatrices.SetItemChecked(0, true);
            }
			if (bOlup == true)
			{
				// Fileindex must be inside the comma list of PC counts, or Convert and the indexer
				// throw.
				string[] NumComponents = allSettings.Output.NumOfPCs.Split(',');
				numPCs.Value = Convert.ToInt32(NumComponents[allSettings.Fileindex]);
			}
			// iLimitIndex must be -1 to 5 for the six limit entries. The change raises
			// lstLimit_SelectedIndexChanged, which stores the index back.
			lstLimit.SelectedIndex = allSettings.Output.iLimitIndex;
			// The spectral fields on the Input tab are shown as saved, with no checks.
			TypeTxt.Text = allSettings.Input.Type;
			XUNITtxt.Text = allSettings.Input.XUnit;
			Firstxtxt.Text = allSettings.Input.FirstX;
			Lastxtxt.Text = allSettings.Input.LastX;
			Pointstxt.Text = allSettings.Input.Points;
			
			if (bOlup == false)
			{
				// In classification, level 1 reaches only case 0 in the countdown below, which
				// ticks nothing, so item 0 is ticked here.
				if (iDetailLevel == 1)
				{
					clstOutputMatrices.SetItemChecked(0, true);
				}
				// The range is set before Value because NumericUpDown throws
				// ArgumentOutOfRangeException for a Value outside Minimum..Maximum.
				numResultLevel.Maximum = 4;
				numResultLevel.Minimum = 1;
           
			}
			// When this changes the value it raises ValueChanged, which reruns
			// clstOutputMatrices_Check before the countdown below adds its own ticks.
			numResultLevel.Value = iDetailLevel;
           
			if (bOlup == true)
			{

				while (--iDetailLevel >= 0)
				{
					switch (iDetailLevel)
					{
						case 2:
							clstOutputMatrices.SetItemChecked(3, true);
							break;
						case 1:
							clstOutputMatrices.SetItemChecked(2, true);
							clstOutputMatrices.SetItemChecked(1, true);
							break;
						case 0:
							clstOutputMatrices.SetItemChecked(0, true);
							break;
						default:
							break;

					}

				}
			}
			else
			{
				while (--iDetailLevel >= 0)
				{
					switch (iDetailLevel)
					{
						case 4:
							clstOutputMatrices.SetItemChecked(5, true);
							break;
						case 3:
							clstOutputMatrices.SetItemChecked(4, true);
							clstOutputMatrices.SetItemChecked(3, true);
							break;
						case 2:
							clstOutputMatrices.SetItemChecked(2, true);
							clstOutputMatrices.SetItemChecked(1, true);
							break;

						case 1:
							clstOutputMatrices.SetItemChecked(0, true);
							break;
						default:
							break;

					}

				}

			}
			
		}
		#endregion
		
        #region "Change Input format tab"
		/// <summary>
		/// Selects the saved input format and fills the Input tab from allSettings. filename goes
		/// into the configuration name box.
		/// </summary>
		public void inputtab(string filename, string format)
		{
			// Counts the <dll> elements read and steps back once on a match, giving the format's
			// zero-based position. For formats A, B, C and "B", the count reaches 2 and then drops
			// to 1.
			int index = 0;
			XmlTextReader DllInfoXmReader = 
			       new XmlTextReader(Application.StartupPath + @"\UDI\DllInfo.xml");
			DllInfoXmReader.XmlResolver = null;
			while (DllInfoXmReader.Read())
			{                
                XmlNodeType xmlNodeType = DllInfoXmReader.NodeType;
				if (xmlNodeType == XmlNodeType.Element)
				{
					if (DllInfoXmReader.Name == "dll")
					{
						string str = DllInfoXmReader.ReadString();
						index++;
						if (str == format)
						{
							index --;
							break;
						}
					}
				}
			}
			DllInfoXmReader.Close();
            // When the format is not found, index equals the number of formats, and SetSelected
            // throws ArgumentOutOfRangeException.
            lstImportFile.SetSelected(index, true);
            textInputdir.Text = allSettings.Input.Directory;
            textMovetoDir.Text = allSettings.Input.MoveToDir;
            // rdPollingInterval's minimum is 2, and its maximum is left at the NumericUpDown
            // default of 100. A saved interval outside 2 to 100 throws
            // ArgumentOutOfRangeException.
            rdPollingInterval.Value = allSettings.Input.PollingInterval;
            // In edit mode this name is still checked against RunningConfiguration at save time,
            // but not against the existing files in the base folder.
            txtConfigFileName.Text = filename;
        }
		#endregion
		
		/// <summary>
		/// Removes the selected model from every parallel list at the same index. In prediction
		/// mode it then rebuilds NumOfPCs from the remaining counts. With nothing selected it only
		/// shows a message.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstModelFiles.SelectedIndex >= 0)
			{
				// The MSC box is cleared, because its path belonged to the removed model.
				txtSetMscPath.Text = "";

                // Reads SelectedIndex before the item is removed, because removing the selected
                // item clears the selection to -1.
                MSCPaths.RemoveAt(lstModelFiles.SelectedIndex);
				// itemValue + 1 is the removed position. Removing index 2 of 4 strips slot 2 from
				// every parallel list and leaves itemValue 1 selected. The last line of the block
				// then moves the selection to the new last item.
				int itemValue = lstModelFiles.SelectedIndex - 1;
				lstModelFiles.Items.RemoveAt(lstModelFiles.SelectedIndex);
                cboModelName.Items.RemoveAt(itemValue + 1);
                // Only prediction mode keeps per-model limit and plot lists, so only then are they
                // trimmed here.
                if (m_bOlux == true)
                {
                    arrLowerlimit.RemoveAt(itemValue + 1);
                    arrUpperlimit.RemoveAt(itemValue + 1);
                    arrPcsplot.RemoveAt(itemValue + 1);
                }
				// Appends the removed position, as a number, to filelist.
				filelist.Add((itemValue + 1));
                if (itemValue >= 0)
                {
                    lstModelFiles.SelectedIndex = itemValue;
                }
                if (m_bOlux == true)
                {
                    // After the slot is dropped, the remaining counts are joined again: removing
                    // model 1 from [3, 5, 2] gives "3,2".
                    if (arrNumComps.Count >= 1)
                    {
						arrNumComps.RemoveAt(itemValue + 1);
                    }
                    string Numcomps = null;
                    foreach (object o in arrNumComps)
                    {
                        if (Numcomps == null)
                        {
                            Numcomps = o.ToString();
                        }
                        else
                        {
                            Numcomps = Numcomps + "," + o;
                        }
                    }
                    allSettings.Output.NumOfPCs = Numcomps;
                }
                lstModelFiles.SelectedIndex = lstModelFiles.Items.Count - 1;
            }
			else
			{
                MessageBox.Show("Model file not selected", m_Utility.TITLE);
			}
			// An emptied list also clears the model summary.
			if (lstModelFiles.Items.Count == 0)
			{
				txtModelInfo.Text = "";
			}
		}
		private void numericDecimal_ValueChanged(object sender, System.EventArgs e)
		{
			allSettings.Output.Ndecimalplaces = (uint)numericDecimal.Value;
			// decimalplaces drives both previews. numericDecimal's range of 1 to 7 keeps at least
			// one decimal digit and each appended digit a single character: 7 gives
			// "12345.1234567".
			string temp = "12345.";
			for (int i = 1; i <= allSettings.Output.Ndecimalplaces; i++)
			{
				temp += i.ToString();
			}
			rdBNumeric.Text = temp;
			temp = "1.";
			for (int i = 1; i <= allSettings.Output.Ndecimalplaces - 1; i++)
			{
				temp += i.ToString();
			}
			temp += "E+04";
			rdBExponential.Text = temp;
		}
		
		/// <summary>
		/// The two radios share groupBox3, so one choice raises both handlers, and each sets
		/// bExponential to the same value.
		/// </summary>
		private void rdBExponential_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdBExponential.Checked == true)
			{
				allSettings.Output.bExponential = true;
			}
			else
			{
				allSettings.Output.bExponential = false;
			}
		}

		private void rdBNumeric_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdBNumeric.Checked == true)
			{
				allSettings.Output.bExponential = false;
			}
			else
			{
				allSettings.Output.bExponential = true;
			}
		}
		
		/// <summary>
		/// Control tags such as "Select Model File" act as help index keywords for the compiled
		/// help file.
		/// </summary>
		private void HelpHandler(object sender, HelpEventArgs hlpevent)
		{
			string tag;
			try
			{
			    // A null ActiveControl or Tag throws here. The catch falls back to an empty
			    // keyword.
			    tag = ActiveControl.Tag.ToString();
			}
			catch
			{
				tag = "";
			}
			Help.ShowHelp(this, HelpFile, HelpNavigator.KeywordIndex, tag);
			Help.ShowHelpIndex(this, HelpFile);
			// Marking the event handled stops the default help processing.
			hlpevent.Handled = true;

		}
		private void rbtSingle_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on every change of rbtSingle's check, including when setInfo checks rbtMultiple
			// and rbtSingle loses its check.
			lstModelFiles.Items.Clear();
			// Clears both model lists; the other parallel lists are left as they are.
			cboModelName.Items.Clear();
			grpSelectMultipleModelFile.Visible = true;
		}

        private void btnSetPath_Click(object sender, System.EventArgs e)
        {
            
            // Chooses the MSC folder for the selected model, starting in the program folder. A
            // model must be selected when OK is pressed, because its index is used to replace the
            // entry.
            FolderBrowserDialog frm = new FolderBrowserDialog();
            frm.SelectedPath = Application.StartupPath;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                txtSetMscPath.Text = frm.SelectedPath;

                // Replaces the entry for the selected model in place. MSCPaths must already hold
                // an entry at that index; btnADD_Click and lstModelFiles_SelectedIndexChanged pad
                // it with "".
                MSCPaths.RemoveAt(lstModelFiles.SelectedIndex);
                MSCPaths.Insert(lstModelFiles.SelectedIndex, txtSetMscPath.Text.Trim());
            }
            // Builds a ", " separated list with a leading space. For ["", "D:\x"] it gives " ,
            // D:\x". Leaving the Model tab later overwrites SetMscpath with a plain "," join.
            strMSCPath = " ";
            foreach(string sMSCpath in MSCPaths)
            {
                strMSCPath = strMSCPath + sMSCpath + ", ";
            }
            if (strMSCPath.EndsWith(", "))
            {
                strMSCPath = strMSCPath.Substring(0, strMSCPath.Length - 2);
            }
            allSettings.SetMscpath = strMSCPath;
            frm.Dispose();
        }

        /// <summary>
        /// Loads the model behind the current selection and updates the Model tab's MSC and limit
        /// controls and the model summary. In prediction mode it also restores per-model PC values
        /// while the Output tab is showing and shows the model's component filter. In
        /// classification mode it reloads only when more than one model is listed, and it drops a
        /// file the library refuses. cboModelName_SelectedIndexChanged also calls it directly.
        /// </summary>
        private void lstModelFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // -1 means no selection, as after the selected entry is removed. The path button is
            // then disabled.
            if (lstModelFiles.SelectedIndex == -1)
            {
                btnSetPath.Enabled = false;
            }
            if (lstModelFiles.SelectedIndex >= 0)
            {
                if (m_bOlux == true)
                {
                    string filestring = lstModelFiles.SelectedItem.ToString();
                    string sFileExt = Path.GetExtension(filestring);
                    // PCA model files (.11M, .11D) are skipped in prediction mode; setInfo rejects
                    // them with a message.
                    if (sFileExt.Equals(".11M") || sFileExt.Equals(".11D"))
                    {
                        return;
                    }

                    // On the Output tab the model is chosen by the combo, so the combo index picks
                    // which listed file is loaded.
                    if (bSelectByCombo == true && cboModelName.SelectedIndex >= 0)
                    {
                        if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(Convert.ToString(lstModelFiles.Items[cboModelName.SelectedIndex])))
                        {
                            MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                            return;
                        }
                    }
                    else
                    {
                        if (Olux.DLL_OK != m_iOlup32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
                        {
                            MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
                            return;
                        }
                    }
                    // On the Model tab the list selection wins. The file is loaded again from the
                    // list item, replacing a load through the combo index.
                    if (tabConfiguration.SelectedIndex == (int)Tab.Model)

                    {
                        m_iOlup32Dll.SelectModelFile(lstModelFiles.SelectedItem.ToString());
                    }
                    Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                    // Fileindex records the list position, and Outputtab reads the PC count at
                    // that position.
                    allSettings.Fileindex = lstModelFiles.SelectedIndex;
                    m_iOlup32Dll.getCurrentModelInfo(out stModelInfo);
                    string fileext = Path.GetExtension(lstModelFiles.SelectedItem.ToString());
                    // Model files with an M extension take no MSC path. MSCPaths is padded with ""
                    // whenever it is shorter than the file list, so the index below is valid.
                    if (fileext.Equals(".41M") || fileext.Equals(".42M") || fileext.Equals(".43M"))
                    {
                        txtSetMscPath.Enabled = false;
                        lblSetMSCPath.Enabled = false;
                        btnSetPath.Enabled = false;
                        if (MSCPaths.Count < lstModelFiles.Items.Count)
                        {
                            MSCPaths.Insert(lstModelFiles.SelectedIndex, "");
                        }
                        txtSetMscPath.Text = MSCPaths[lstModelFiles.SelectedIndex].ToString();

                    }
                    else
                    {
                        txtSetMscPath.Enabled = true;
                        lblSetMSCPath.Enabled = true;
                        btnSetPath.Enabled = true;
                        if (MSCPaths.Count < lstModelFiles.Items.Count)
                        {
                            MSCPaths.Insert(lstModelFiles.SelectedIndex, "");
                        }
                        txtSetMscPath.Text = MSCPaths[lstModelFiles.SelectedIndex].ToString();
                    }
                    // Limits are disabled for .42M and .42D models and enabled for the others.
                    if (fileext.Equals(".42M") || fileext.Equals(".42D"))
                    {
                        txtLowerLimit.Enabled = false;
                        txtUpperLimit.Enabled = false;
                    }
                    else
                    {
                        txtLowerLimit.Enabled = true;
                        txtUpperLimit.Enabled = true;
                    
                           
                        
                      }
                        // When the combo has a selection, its entry's extension decides the limit
                        // boxes instead, overriding the check just above.
                        if (cboModelName.SelectedItem != null)
                        {

                            string str = cboModelName.SelectedItem.ToString();
                            // The combo item is a bare file name, so its last four characters are
                            // the extension with the dot, for example ".42M".
                            str = str.Substring(str.Length - 4, 4);
                            if (str == ".42M" || str == ".42D")
                            {
                                txtLowerLimit.Enabled = false;
                                txtUpperLimit.Enabled = false;
                            }
                            else
                            {
                                txtLowerLimit.Enabled = true;
                                txtUpperLimit.Enabled = true;
                            
                            }

                        }
                    // Shows whichever model m_iOlup32Dll now holds.
                    DumpModelInfo(m_iOlup32Dll);
                    // PC values are restored only while the Output tab (index 1) is showing. Edit
                    // mode reads them from the saved comma list and new configurations from
                    // arrNumComps.
                    if ((cboModelName.SelectedIndex >= 0) && (tabConfiguration.SelectedIndex == (int)Tab.Output))
                    {
                        // Edit mode takes counts from the saved NumOfPCs comma list. New
                        // configurations take them from arrNumComps.
                        if (m_bEditConfg == true)
                        {
                            try
                            {
                                // An index outside the list or a value outside the numPCs range
                                // throws. The empty catch below leaves numPCs as it was.
                                string[] NumComponents = allSettings.Output.NumOfPCs.Split(',');
                                if (bSelectByCombo == true)
                                {
                                    object oPcsPlot = arrPcsplot[cboModelName.SelectedIndex];
                                    if (stModelInfo.NumComps < Convert.ToDecimal(NumComponents[cboModelName.SelectedIndex]))
                                    {

                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(NumComponents[cboModelName.SelectedIndex]);
                                    }
                                    else
                                    {
                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(NumComponents[cboModelName.SelectedIndex]);
                                    }
                                    txtLowerLimit.Text = arrLowerlimit[cboModelName.SelectedIndex].ToString();
                                    txtUpperLimit.Text = arrUpperlimit[cboModelName.SelectedIndex].ToString();
                                    numPcsPlot.Value = Convert.ToDecimal(oPcsPlot);
                                    
                                }
                                else
                                {
                                    if (stModelInfo.NumComps < Convert.ToDecimal(NumComponents[lstModelFiles.SelectedIndex]))
                                    {
                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(NumComponents[lstModelFiles.SelectedIndex]);
                                    }
                                    else
                                    {
                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(NumComponents[lstModelFiles.SelectedIndex]);
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                          
                            try
                            {

                                // When the stored count fits the model, the maximum is only
                                // raised, so a larger range left by another model stays in place.
                                if (bSelectByCombo == true)

                                {
                                    object oPcsPlot = arrPcsplot[cboModelName.SelectedIndex];
                                    if (stModelInfo.NumComps < Convert.ToDecimal(arrNumComps[cboModelName.SelectedIndex]))
                                    {
                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(arrNumComps[cboModelName.SelectedIndex]);
                                    }
                                    else
                                    {
                                        if (numPCs.Maximum < stModelInfo.NumComps)
                                        {
                                            numPCs.Maximum = stModelInfo.NumComps;

                                        }
                                        numPCs.Value = Convert.ToDecimal(arrNumComps[cboModelName.SelectedIndex]);
                                    }
                                    txtLowerLimit.Text = arrLowerlimit[cboModelName.SelectedIndex].ToString();
                                    txtUpperLimit.Text = arrUpperlimit[cboModelName.SelectedIndex].ToString();
                                    numPcsPlot.Value = Convert.ToDecimal(oPcsPlot);
                                }
                                else
                                {
                                    if (stModelInfo.NumComps < Convert.ToDecimal(arrNumComps[lstModelFiles.SelectedIndex]))
                                    {
                                        numPCs.Maximum = stModelInfo.NumComps;
                                        numPCs.Value = Convert.ToDecimal(arrNumComps[lstModelFiles.SelectedIndex]);
                                    }
                                    else
                                    {
                                        if (numPCs.Maximum < stModelInfo.NumComps)
                                        {
                                            numPCs.Maximum = stModelInfo.NumComps;

                                        }
                                        numPCs.Value = Convert.ToDecimal(arrNumComps[lstModelFiles.SelectedIndex]);
                                    }
                                    
                                }


                            }
                            catch
                            {


                            }
                        }
                    }
                    
                    string sXVar;
                    string sYVar;
                    string sSamp;
                    string sComp;

                    m_iOlup32Dll.GetResultFilter(out sXVar, out sYVar, out sSamp, out sComp);
                    // Only the fourth value from GetResultFilter is shown; the other three are
                    // discarded.
                    txtFilterComponnets.Text = sComp;
                }
                else
                {
                    // With a single classification model nothing is reloaded, because the model
                    // loaded through m_Olux is already that file.
                    if (lstModelFiles.Items.Count > 1)
                    {
                        // SetNumModels(1) precedes each load, as in the other classification
                        // loads.
                        m_Olux.SetNumModels(1);
                        if (Olux.DLL_OK != m_Olux.SelectModelFile(lstModelFiles.SelectedItem.ToString()))
                        {
                            MessageBox.Show("Incompatible model file", m_Utility.TITLE);
                            int selectedindex = lstModelFiles.SelectedIndex;
                            // Removes the refused entry from the list and from the combo at the
                            // same index.
                            lstModelFiles.Items.RemoveAt(lstModelFiles.SelectedIndex);
                            cboModelName.Items.RemoveAt(selectedindex);
                            // After a failed load the previous entry is selected. Failing at index
                            // 0 selects -1, which means no selection.
                            lstModelFiles.SelectedIndex = selectedindex - 1;
                            return;
                        }
                        Olux.TModelInfo stModelInfo = new Olux.TModelInfo();
                        allSettings.Fileindex = lstModelFiles.SelectedIndex;
                        m_Olux.getCurrentModelInfo(out stModelInfo);
                        string fileext = Path.GetExtension(lstModelFiles.SelectedItem.ToString());
                        // In classification mode, .11M also counts as an M-type file that takes no
                        // MSC path.
                        if (fileext.Equals(".41M") || fileext.Equals(".42M") || fileext.Equals(".43M") || fileext.Equals(".11M"))
                        {
                            txtSetMscPath.Enabled = false;
                            lblSetMSCPath.Enabled = false;
                            btnSetPath.Enabled = false;
                            if (MSCPaths.Count < lstModelFiles.Items.Count)
                            {
                                MSCPaths.Insert(lstModelFiles.SelectedIndex, "");
                            }
                            txtSetMscPath.Text = MSCPaths[lstModelFiles.SelectedIndex].ToString();

                        }
                        else 
                        {
                            txtSetMscPath.Enabled = true;
                            lblSetMSCPath.Enabled = true;
                            btnSetPath.Enabled = true;
                            if (MSCPaths.Count < lstModelFiles.Items.Count)
                            {
                                // Here a missing slot is padded with the current box text rather
                                // than "".
                                MSCPaths.Insert(lstModelFiles.SelectedIndex, txtSetMscPath.Text.Trim());
                            }
                            txtSetMscPath.Text = MSCPaths[lstModelFiles.SelectedIndex].ToString();
                        }
                    
                        DumpModelInfo(m_Olux);
                    }

                }
            }

        }
		/// <summary>
		/// Cancels whatever validation event it handles, keeping focus on that control.
		/// </summary>
		private void clstOutputMatrices_checkitem(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;

		}

		/// <summary>
		/// Single-file classification chooser. It also accepts .11 files, loads the chosen file
		/// into m_iOluc32Dll through m_Olux, and shows its summary.
		/// </summary>
		private void browsebuttonforclassification_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog frm = new OpenFileDialog();
			frm.Multiselect = false;
			frm.Filter = "Model File|*.41D;*.42D;*.43D;*.11D;*.41M;*.42M;*.43M;*.11M;||";
            frm.Title = "Select Single Model File";
			frm.ShowDialog();
			if (frm.FileName == "")
			{
				return;
			}
			txtModelFileNameclassification.Text = frm.FileName;

			m_iOluc32Dll.SetNumModels(1);
			m_Olux = m_iOluc32Dll;
			if (Olux.DLL_OK != m_Olux.SelectModelFile(txtModelFileNameclassification.Text))
			{
                MessageBox.Show("Selected file is not a valid file", m_Utility.TITLE);
				txtModelFileNameclassification.Text = "";
				return;
			}
			if (m_Olux.isModelFileLoaded() == false)
			{
				MessageBox.Show(m_rLocalization.GetString("Model file not selected"));
				return;
			}
			DumpModelInfo(m_Olux);
		}

		private void btnProductInfoInputTab_Click(object sender, System.EventArgs e)
		{
			// Shows the Information dialog modally. The Output and Model tab buttons do the same.
			Information info = new Information();
			info.ShowDialog();
		}

		private void btnProductInfoOutputTab_Click(object sender, System.EventArgs e)
		{ 
			Information info = new Information();
			info.ShowDialog();
		}

		private void btnProductInfoModelTab_Click(object sender, System.EventArgs e)
		{
			Information info = new Information();
			info.ShowDialog();
		}

		private void lstLimit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Stores the chosen index, for example 3 for "5.0%". Outputtab restores it from
            // iLimitIndex.
            allSettings.Output.iLimitIndex = lstLimit.SelectedIndex;
			// After a choice, focus moves to Next so that further keys do not change the
			// selection.
			if (lstLimit.Focused == true)
			{
                btnNextOutputTab.Focus();
			}
		}

		private void clstOutputMatrices_EnabledChanged(object sender, System.EventArgs e)
		{
		
		}

		private void lstLimit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Swallows typed keys, so the limit can only be chosen from the list.
			e.Handled = true;
            if (lstLimit.Focused == true)
            {
                btnNextOutputTab.Focus();
            }
		}

        private void txtModelFileName_TextChanged(object sender, EventArgs e)
        {
            // Clearing the flag makes the tab handler call loadFilterSettings the next time the
            // Model tab is left.
            filtersettings_loaded = false;

        }

        private void lstLimit_Leave(object sender, EventArgs e)
        {
            // An empty entry falls back to index 3, "5.0%".
            if (lstLimit.Text == "")
            {
                lstLimit.SelectedIndex = 3;
            }
        }

        private void lstOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the format name, which btnNextOutput_Click and Outputtab compare with
            // "EXCEL", "XML", "ASCII" and "HTML".
            allSettings.Output.Format = lstOutputFormat.SelectedItem.ToString();
        }

        private void numPCs_ValueChanged(object sender, EventArgs e)
        {
            // Only prediction mode on the Output tab writes the per-model list, at the combo
            // index.
            if (m_bOlux == true && numPCs.Value != 0 && tabConfiguration.SelectedIndex == (int)Tab.Output)
            {
                if ((tabConfiguration.SelectedIndex == (int)Tab.Output) && m_bEditConfg == true && Nextchange == false)
                {
                    if (numPCs.Value == Convert.ToDecimal(arrNumComps[cboModelName.SelectedIndex]))
                    {
                        numPCs.Value = Convert.ToDecimal(arrNumComps[cboModelName.SelectedIndex]);
                    }
                }
                // Replaces this model's PC count in place. The combo index must be valid while the
                // Output tab is shown.
                arrNumComps.RemoveAt(cboModelName.SelectedIndex);
                arrNumComps.Insert(cboModelName.SelectedIndex, numPCs.Value);
            }
            // Rejoins the counts in model order. For [3, 5] with model 1 changed to 4, this gives
            // "3,4".
            string Numcomps = null;
            foreach (object o in arrNumComps)
            {
                if (Numcomps == null)
                {
                    Numcomps = o.ToString();
                }
                else
                {
                    Numcomps = Numcomps + "," + o;
                }
            }

            if (m_bOlux == true)
            {
                if (m_bEditConfg == false)
                {
                    allSettings.Output.NumOfPCs = Numcomps;
                }
                else
                {
                    allSettings.Output.NumOfPCs = Numcomps;
                }
            }
            else
            {
                // Classification stores a single PC count, not a per-model list.
                allSettings.Output.NumOfPCs = Convert.ToString(numPCs.Value);
            }
            // bMultipleModel is true only when numPCs reads 0, and that is what makes
            // btnNextOutput_Click show its notice.
            if (numPCs.Value == 0)
            {
                allSettings.Output.bMultipleModel = true;

            }
            else
            {
                allSettings.Output.bMultipleModel = false;
            }
            // If numPcsPlot is above the new maximum, NumericUpDown lowers it to the maximum. That
            // raises numPcsPlot_ValueChanged, which updates arrPcsplot.
            numPcsPlot.Maximum = numPCs.Value;
            
        }

        private void cboModelName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // bSelectByCombo tells lstModelFiles_SelectedIndexChanged to resolve the model through
            // the combo index. Nothing shown resets it, so once set it stays true for the life of the form.
            if (bSyncingCombo == false)
            {
                bSelectByCombo = true;
                lstModelFiles_SelectedIndexChanged(sender, e);
            }
            // On the Output tab this branch runs even while syncing. With bSyncingCombo false,
            // both branches run and the model is loaded twice.
            if (tabConfiguration.SelectedIndex == (int)Tab.Output)
            {
                bSelectByCombo = true;
                lstModelFiles_SelectedIndexChanged(sender, e);
            }
        }

        private void txtLowerLimit_KeyPress(object sender, KeyPressEventArgs e)
        {

            limitKeypress(e);
        }
        private void limitKeypress(KeyPressEventArgs e)
        {
            // Blocks letters, punctuation, symbols and space; digits and control keys such as
            // Backspace pass through.
            if ((char.IsLetter(e.KeyChar)) || (char.IsPunctuation(e.KeyChar)) || (char.IsSymbol(e.KeyChar)) || (e.KeyChar == '=') || (e.KeyChar == '>') || (e.KeyChar == ' '))
            {
                e.Handled = true;
            }
            // Re-allows sign characters and the dot after the check above. ',' is punctuation and
            // stays blocked, so '.' is the only decimal separator that can be typed.
            if (e.KeyChar == '-' || e.KeyChar == '+' || e.KeyChar == '.')
            {
                e.Handled = false;
            }
        }

        private void txtUpperLimit_KeyPress(object sender, KeyPressEventArgs e)
        {
            limitKeypress(e);
        }

        private void txtLowerLimit_Leave(object sender, EventArgs e)
        {
            // An empty box is allowed and is stored as "" for this model. A value that does not
            // parse keeps focus in the box and is not stored.
            if (txtLowerLimit.Text != "")
            {
                try
                {
                    double result = Convert.ToDouble(txtLowerLimit.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid input format", "Unscrambler-Online");
                    txtLowerLimit.SelectAll();
                    txtLowerLimit.Focus();
                    return;
                }
                if (txtLowerLimit.Text.Contains(" "))
                {
                    MessageBox.Show("Invalid input format", "Unscrambler-Online");
                    txtLowerLimit.SelectAll();
                    txtLowerLimit.Focus();
                    return;
                }
            }
            // Limits are kept as text per model, at the combo index, and are joined only when the
            // configuration is saved.
            arrLowerlimit[cboModelName.SelectedIndex] = txtLowerLimit.Text;
        }

        private void txtUpperLimit_Leave(object sender, EventArgs e)
        {
            if (txtUpperLimit.Text != "")
            {

                try
                {
                    double result = Convert.ToDouble(txtUpperLimit.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid input format", "Unscrambler-Online");
                    txtUpperLimit.SelectAll();
                    txtUpperLimit.Focus();
                    return;
                }

                if (txtUpperLimit.Text.Contains(" "))
                {
                    MessageBox.Show("Invalid input format", "Unscrambler-Online");
                    txtUpperLimit.SelectAll();
                    txtUpperLimit.Focus();
                    return;
                }
            }
            // Stored for the combo's model. With no combo selection the index is -1, and the
            // ArrayList indexer throws ArgumentOutOfRangeException.
            arrUpperlimit[cboModelName.SelectedIndex] = txtUpperLimit.Text;
        }

        private void numPcsPlot_Leave(object sender, EventArgs e)
        {
            // Records the value again when focus leaves the box, at the combo index like the
            // limits.
            arrPcsplot[cboModelName.SelectedIndex] = numPcsPlot.Value;
        }

        /// <summary>
        /// Keeps the plot maximum at the current PC count and records the value for the model
        /// selected in the combo.
        /// </summary>
        private void numPcsPlot_ValueChanged(object sender, EventArgs e)
        {
            numPcsPlot.Maximum = numPCs.Value;
            arrPcsplot[cboModelName.SelectedIndex] = numPcsPlot.Value;
        }

		#endregion

		#endregion
	}
}
