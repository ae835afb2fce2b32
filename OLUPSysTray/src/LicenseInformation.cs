/*
 * Builds a fixed-size, screen-centred dialog with Help, About and License sections; the caller
 * constructs it, fills in the serial key through SetLicInfo, and the OK button closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OLUPSysTray 
{
	/// <summary>
	/// Dialog that shows the About and Help text together with the licence serial key.
	/// </summary>
	public class LicenseInformation : System.Windows.Forms.Form
	{
		/// <summary>
		/// The help, date and licence labels are children of the form itself, not of the group
		/// boxes. They sit within the boxes' bounds and are added to Controls before the boxes, so
		/// they draw on top.
		/// </summary>
		private System.Windows.Forms.Label lblLicenseinfo;
		private System.Windows.Forms.Button btnLicOk;
		private System.Windows.Forms.GroupBox grpLicenceeinfo;
		private System.Windows.Forms.Label lblDtInfo;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label AboutProduct;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox picCamoLogo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// All controls exist only after InitializeComponent, so SetLicInfo must come after
		/// construction.
		/// </summary>
		public LicenseInformation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Replaces the label's entire text on each call, so calling it again does not append.
		/// </summary>
		public void SetLicInfo(string szLicInfo, bool bLicchangebtnVisble, string szExpDt)
		{
			// Only szLicInfo is used; the other two parameters have no effect on the dialog.
			lblLicenseinfo.Text = "Unscrambler-Online serial key \n"  + szLicInfo + "\n \nFor any query please contact support@northwind.example or\nsupport@northwind-nordic.example";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form disposes the child controls added in InitializeComponent, whether or
			// not components was set.
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseInformation));
            this.lblLicenseinfo = new System.Windows.Forms.Label();
            this.btnLicOk = new System.Windows.Forms.Button();
            this.grpLicenceeinfo = new System.Windows.Forms.GroupBox();
            this.lblDtInfo = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AboutProduct = new System.Windows.Forms.Label();
            this.picCamoLogo = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCamoLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLicenseinfo
            // 
            this.lblLicenseinfo.Location = new System.Drawing.Point(24, 184);
            this.lblLicenseinfo.Name = "lblLicenseinfo";
            this.lblLicenseinfo.Size = new System.Drawing.Size(304, 64);
            this.lblLicenseinfo.TabIndex = 0;
            // 
            // btnLicOk
            // 
            this.btnLicOk.Location = new System.Drawing.Point(360, 12);
            this.btnLicOk.Name = "btnLicOk";
            this.btnLicOk.Size = new System.Drawing.Size(72, 20);
            this.btnLicOk.TabIndex = 1;
            this.btnLicOk.Text = "O&K";
            this.btnLicOk.Click += new System.EventHandler(this.btnLicOk_Click);
            // 
            // grpLicenceeinfo
            // 
            this.grpLicenceeinfo.Location = new System.Drawing.Point(8, 144);
            this.grpLicenceeinfo.Name = "grpLicenceeinfo";
            this.grpLicenceeinfo.Size = new System.Drawing.Size(344, 112);
            this.grpLicenceeinfo.TabIndex = 3;
            this.grpLicenceeinfo.TabStop = false;
            this.grpLicenceeinfo.Text = "License";
            // 
            // lblDtInfo
            // 
            this.lblDtInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDtInfo.Location = new System.Drawing.Point(24, 168);
            this.lblDtInfo.Name = "lblDtInfo";
            this.lblDtInfo.Size = new System.Drawing.Size(296, 16);
            this.lblDtInfo.TabIndex = 4;
            // 
            // lblHelp
            // 
            this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp.Location = new System.Drawing.Point(48, 32);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(296, 16);
            this.lblHelp.TabIndex = 5;
            this.lblHelp.Text = "Press F1 to get online product help at any point of  time";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.AboutProduct);
            this.groupBox1.Controls.Add(this.picCamoLogo);
            this.groupBox1.Location = new System.Drawing.Point(8, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(344, 88);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "About";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(40, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "All Rights Reserved";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(40, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(224, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Copyright 2008 NORTHWIND ANALYTICS,";
            // 
            // AboutProduct
            // 
            this.AboutProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AboutProduct.Location = new System.Drawing.Point(40, 16);
            this.AboutProduct.Name = "AboutProduct";
            this.AboutProduct.Size = new System.Drawing.Size(224, 16);
            this.AboutProduct.TabIndex = 5;
            this.AboutProduct.Text = "Unscrambler-Online 2.2";
            // 
            // picCamoLogo
            // 
            this.picCamoLogo.Image = ((System.Drawing.Image)(resources.GetObject("picCamoLogo.Image")));
            this.picCamoLogo.Location = new System.Drawing.Point(8, 16);
            this.picCamoLogo.Name = "picCamoLogo";
            this.picCamoLogo.Size = new System.Drawing.Size(16, 16);
            this.picCamoLogo.TabIndex = 9;
            this.picCamoLogo.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(344, 48);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Help";
            // 
            // LicenseInformation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(440, 262);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.lblDtInfo);
            this.Controls.Add(this.btnLicOk);
            this.Controls.Add(this.lblLicenseinfo);
            this.Controls.Add(this.grpLicenceeinfo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Information";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCamoLogo)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void btnLicOk_Click(object sender, System.EventArgs e)
		{
			// Closes whichever form is active at the time of the click, which is normally this
			// dialog. Mono enables the forms a dialog disabled only when it closes, not when it hides.
			System.Windows.Forms.Form.ActiveForm.Close();
		}
		private void btnLicCancel_Click(object sender, System.EventArgs e)
		{
           // Ends the whole application, not just this dialog.
           Application.Exit();	
		}
	}
} //  namespace END
