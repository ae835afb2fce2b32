using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OLUPSysTray.Export;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.C1Excel;

namespace OLUPSysTray
{
	/// <summary>
	/// Code to handle the display of Plot 
	/// </summary>
	public class frmPlot : System.Windows.Forms.Form
	{
		public const string HelpFile="UnscramblerOnline.chm";
		public System.Windows.Forms.Panel plotPanel;
        public bool m_bNoModelFile;
        public bool m_bSglMdlSecSampOnwds;
		private System.Windows.Forms.Panel ToolTipPanel;
		private System.Windows.Forms.Label TooltipLabel;
		private System.Windows.Forms.SaveFileDialog sfileDialog;
		public static string strSamplename;
		public static int tempCalc=0;
		/// <summary>
		/// Variable to indicate whether the computation has been done for the first time or not
		/// </summary>
		public static bool bFirstComputation = true;
		/// <summary>
		///Variable to hold the total number of samples from the first file 
		/// </summary>
		public static int nTotalNumSampfstfil;
        public static int samplecount;
		/// <summary>
		///Bool variable to indicate whether the configuration has a single model file 
		/// </summary>
		public static bool bSingleModel=false;
		/// <summary>
		///Variable to hold the result info object 
		/// </summary>
        public static ResultInfo Rifo;
		/// <summary>
		/// Instance of the plot form
		/// </summary>
		public static frmPlot objfp = new frmPlot();
        
        public static bool m_bOlxpoll;
		/// <summary>
		/// Array List to hold the Models comming from the property file
		/// </summary>
		public static ArrayList arrmodel = new ArrayList();

		/// <summary>
		/// Variable used to hold the old plot
		/// </summary>
		public static string oldChartName;
		public static int prevnSamples;

		/// <summary>
		/// Variable to hold the upper row index of the summary table
		/// </summary>
		public static int temprow = 0;
		/// <summary>
		/// Variable to hold the lower row index of the summary table
		/// </summary>
		public static int temprow1 = 0;
		/// <summary>
		/// Variable to hold the error information row index of the summary table
		/// </summary>
		public static int temprow2 = 0;
		/// <summary>
		/// Variable to hold the warning information row index of the summary table
		/// </summary>
		public static int temprow3=0;
		/// <summary>
		/// Variable to hold the secret model information row index of the summary table
		/// </summary>
		public static int temprow4=0;
		/// <summary>
		/// Variable used to serve as an index for the final desicion function
		/// </summary>
		public static int nsinglesample=1;
		/// <summary>
		/// Bool variable to indicate if the result form is closed or not
		/// </summary>
		public static bool closed=false;

		/// <summary>
		/// Arraylist to hold the sample names from the second file 
		/// </summary>
		public static ArrayList sampleNames=new ArrayList();
		/// <summary>
		/// Arraylist to hold the number of samples from the second file
		/// </summary>
		public static ArrayList nSamples=new ArrayList();
		/// <summary>
		/// Arraylist to hold the y deviation values
		/// </summary>
		public static ArrayList yDev=new ArrayList();
		/// <summary>
		/// Arraylist to hold all sample names
		/// </summary>
		public static ArrayList allSamples=new ArrayList();
		/// <summary>
		/// Arraylist to hold the predicted and calculated components
		/// </summary>
		public static ArrayList pcsPlot=new ArrayList();
		/// <summary>
		/// Bool variable to verify the presence of upper lmit
		/// </summary>
		public static bool upperLmt=false;
		/// <summary>
		/// Bool variable to verify the presence of lower lmit
		/// </summary>
		public static bool lowerLmt=false;
		
		public C1.Win.C1Chart.C1Chart activeChart;
        private System.Windows.Forms.ContextMenuStrip mnu;
		/// <summary>
		/// Bool variable to indicate if the View all points setting is set
		/// </summary>
		public static bool viewChecked=false;
		/// <summary>
		/// Menu item to set the View All Points
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem itemViewAllPoints;
		private System.Windows.Forms.ToolStripMenuItem gView;
		private System.Windows.Forms.ToolStripMenuItem saveplot;
		private System.Windows.Forms.ToolStripMenuItem saveallplot;
		public static C1Chart cc;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The one instance is shown again after it closes (or is closed unshown by a new start).
			// Mono marks a control disposed even by Dispose(false), so the base is not called.
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlot));
            this.plotPanel = new System.Windows.Forms.Panel();
            this.ToolTipPanel = new System.Windows.Forms.Panel();
            this.TooltipLabel = new System.Windows.Forms.Label();
            this.sfileDialog = new System.Windows.Forms.SaveFileDialog();
            this.ToolTipPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // plotPanel
            // 
            this.plotPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.plotPanel.AutoScroll = true;
            this.plotPanel.BackColor = System.Drawing.SystemColors.Menu;
            this.plotPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plotPanel.Location = new System.Drawing.Point(4, 5);
            this.plotPanel.Name = "plotPanel";
            this.plotPanel.Size = new System.Drawing.Size(775, 486);
            this.plotPanel.TabIndex = 26;
            this.plotPanel.Tag = "Plot Control";
            this.plotPanel.Resize += new System.EventHandler(this.plotPanel_Resize);
            // 
            // ToolTipPanel
            // 
            this.ToolTipPanel.BackColor = System.Drawing.SystemColors.Info;
            this.ToolTipPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ToolTipPanel.Controls.Add(this.TooltipLabel);
            this.ToolTipPanel.Location = new System.Drawing.Point(725, 473);
            this.ToolTipPanel.Name = "ToolTipPanel";
            this.ToolTipPanel.Size = new System.Drawing.Size(99, 22);
            this.ToolTipPanel.TabIndex = 29;
            this.ToolTipPanel.Visible = false;
            // 
            // TooltipLabel
            // 
            this.TooltipLabel.AutoSize = true;
            this.TooltipLabel.Location = new System.Drawing.Point(4, 4);
            this.TooltipLabel.Name = "TooltipLabel";
            this.TooltipLabel.Size = new System.Drawing.Size(39, 13);
            this.TooltipLabel.TabIndex = 0;
            this.TooltipLabel.Text = "Tooltip";
            // 
            // sfileDialog
            // 
            this.sfileDialog.Title = "Save Plot";
            // 
            // frmPlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(783, 499);
            this.Controls.Add(this.ToolTipPanel);
            this.Controls.Add(this.plotPanel);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmPlot";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "Plot Control";
            this.Text = "Unscrambler-Online";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPlot_FormClosed);
            this.Activated += new System.EventHandler(this.frmPlot_Activated);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmPlot_MouseDown);
            this.Load += new System.EventHandler(this.frmPlot_Load);
            this.ToolTipPanel.ResumeLayout(false);
            this.ToolTipPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Constructor for the class frmPlot
		/// </summary>
		public frmPlot()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Called by ServiceThread.Write to pass the result information and the Filename
        /// </summary>
        /// <param name="rs">Result Info Object</param>
        /// <param name="bpoll">Bool variable indicating if the Event is generated through polling</param>
        /// <param name="filename">File Name that was to be processed</param>
        public static void setResultInfo(ResultInfo rs, bool bpoll,string filename)
		{
			try
			{
                m_bOlxpoll = bpoll;
				Rifo = rs;
				Control.CheckForIllegalCrossThreadCalls=false;
			}	
			catch
			{
			}
		}

		#region Event Handlers for the Plot
        /// <summary>
        /// Click Event handler for the chart control . Called when the chart is clicked
        /// </summary>
        /// <param name="sender">Object that generated the Event</param>
        /// <param name="e">Standard Event Args</param>
        public void arrChart_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Hidden first so a click that hits no point leaves no stale values on screen.
                ToolTipPanel.Visible = false;
                if (sender is C1Chart)
                {
                    Point ptMouse = Control.MousePosition;
                    C1Chart cc = (C1Chart)sender;

                    ptMouse = cc.PointToClient(ptMouse);
                    double x = 0;
                    double y = 0;
                    int nSeries = 0, nPoint = 0;
                    int nHitSeries = 0, nDistance = 0;
                    int n = 0, m = 0;
                    // n is the series under the cursor and m its distance in pixels; -1 in either
                    // means no data point is near enough.
                    cc.ChartGroups[0].CoordToSeriesIndex(ptMouse.X, ptMouse.Y, C1.Win.C1Chart.PlotElementEnum.Points, ref n, ref m);
                    if ((n == -1) || (m == -1))
                        return;
                    else
                    {
                        ChartDataSeries c = cc.ChartGroups[0].ChartData.SeriesList[n];
                        // Limit lines are drawn as series but hold no sample data, so clicks on
                        // them show nothing.
                        if ((c.Tag.ToString() == "lowerlimit") || (c.Tag.ToString() == "upperlimit"))
                            return;
                        if (cc.ChartGroups[0].CoordToSeriesIndex(ptMouse.X, ptMouse.Y, C1.Win.C1Chart.PlotElementEnum.Points, ref nHitSeries, ref nDistance))
                        {
                            if (nDistance >= 4)
                                return;
                            cc.ChartGroups[0].ChartData.SeriesList[nSeries].Group.CoordToDataCoord(ptMouse.X, ptMouse.Y, ref x, ref y);
                            // The X axis carries sample numbers, so the nearest whole sample is
                            // taken. Example: 3.5 becomes 4 and 2.49 becomes 2.
                            int nSample = (int)Math.Round(x, 0, MidpointRounding.AwayFromZero);
                            // Limit series are not counted as model responses, so the series index
                            // is reduced by the number of limit lines present; what remains, minus
                            // one, is the column used below. Example: both limits shown and series
                            // 3 clicked gives n = 1, so column 0.
                            if (upperLmt && lowerLmt)
                                n = n - 2;
                            else if ((upperLmt && !lowerLmt) || (!upperLmt && lowerLmt))
                                n = n - 1;
                            int modelindx = 0;
                            // The last model whose name matches the chart wins; with no match
                            // modelindx stays 0 and component count 0 is used.
                            for (int nModel = 0; nModel < ServiceThread.m_arrLstModelFiles.Count; nModel++)
                            {
                                if (cc.Name == ((ResultInfo)ServiceThread.arrRifo[nModel]).m_rGeneralInfo.settings.sModelname)
                                {
                                    modelindx = nModel;
                                }

                            }
                            // yDev is rebuilt on every click and holds only the clicked chart's
                            // model, one entry per row of result matrix 3, indexed like the sample
                            // numbers.
                            yDev.Clear();
                            for (int nModel = 0; nModel < ServiceThread.arrRifo.Count; nModel++)
                            {
                                if (ServiceThread.arrRifo[nModel] != null)
                                {
                                    if (cc.Name == ((ResultInfo)ServiceThread.arrRifo[nModel]).m_rGeneralInfo.settings.sModelname)
                                    {
                                        // With more than one response column, the column comes
                                        // from the clicked series; otherwise column 0 is used
                                        // whatever series was hit.
                                        if (((ResultInfo)ServiceThread.arrRifo[nModel]).m_rOLResultMatrix[3].m_nCol > 1)
                                        {
                                            for (int nRow = 0; nRow < ((ResultInfo)ServiceThread.arrRifo[nModel]).m_rOLResultMatrix[3].m_nRow; nRow++)
                                            {
                                                // pcsPlot holds a 1-based component count, and the
                                                // third index of getData is 0-based. Example: a
                                                // stored 3 reads layer 2.
                                                uint pcs = Convert.ToUInt32(pcsPlot[modelindx]);
                                                yDev.Add(((ResultInfo)ServiceThread.arrRifo[nModel]).m_rOLResultMatrix[3].getData((uint)nRow, (uint)(n - 1), pcs - 1));
                                            }
                                        }
                                        else
                                        {
                                            for (int nRow = 0; nRow < ((ResultInfo)ServiceThread.arrRifo[nModel]).m_rOLResultMatrix[3].m_nRow; nRow++)
                                            {
                                                uint pcs = Convert.ToUInt32(pcsPlot[modelindx]);
                                                yDev.Add(((ResultInfo)ServiceThread.arrRifo[nModel]).m_rOLResultMatrix[3].getData((uint)nRow, 0, pcs - 1));
                                            }
                                        }
                                    }
                                }
                            }
                            // Sample names are expanded by their counts so that sample number k
                            // maps to allSamples[k - 1]. Example: names [A, B] with counts [2, 3]
                            // give A, A, B, B, B.
                            allSamples.Clear();
                            for (int modelindexct = 0; modelindexct < ServiceThread.m_arrLstModelFiles.Count; modelindexct++)
                            {
                                try
                                {
                                    if (ServiceThread.arrRifo[modelindexct] != null)
                                    {
                                        if (cc.Name == ((ResultInfo)ServiceThread.arrRifo[modelindexct]).m_rGeneralInfo.settings.sModelname)
                                        {
                                            for (int s = 0; s < nSamples.Count; s++)
                                            {
                                                for (int i = 0; i < Convert.ToInt32(nSamples[s]); i++)
                                                {
                                                    allSamples.Add(sampleNames[s]);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // The panel is placed in form coordinates, not chart coordinates. If
                            // it would run past the plot panel's right edge it is pulled back by
                            // the overflow plus 20 px. Example: X 750, width 99, panel 775 gives
                            // 750 - 74 - 20 = 656.
                            Point p = Control.MousePosition;
                            p = this.PointToClient(p);

                            if ((p.X + this.ToolTipPanel.Width) > this.plotPanel.Width)
                            {
                                p.X = p.X - ((p.X + this.ToolTipPanel.Width) - this.plotPanel.Width);
                                p.X = p.X - 20;
                            }
                            ToolTipPanel.Location = new Point(p.X, p.Y);
                            // A click left of the first sample rounds to 0; treating it as sample
                            // 1 keeps every nSample - 1 index from going negative.
                            if (nSample == 0)
                                nSample = 1;
                            // This resolves the series actually under the cursor, overwriting
                            // nSeries (0 until now) so the predicted value below is read from
                            // that series.
                            cc.ChartGroups[0].CoordToDataIndex(ptMouse.X, ptMouse.Y, CoordinateFocusEnum.XandYCoord, ref nSeries, ref nPoint, ref nDistance);
                            if (nDistance >= 4)
                                return;
                            // Any index outside yDev, allSamples or the series throws, and the
                            // outer catch leaves the panel hidden, as set at the top of this
                            // method.
                            TooltipLabel.Text = string.Format("Sample No = {0:#}\nSample Name = {1}\nY-Predicted = {2:#.############}\nY-Deviation = {3:#.############}", nSample, allSamples[nSample - 1].ToString(), double.Parse(cc.ChartGroups[0].ChartData.SeriesList[nSeries].Y[nSample - 1].ToString()), yDev[nSample - 1].ToString());

                            // TooltipLabel is AutoSize, so its size after the new text sets the
                            // panel size, with a 5 px margin.
                            ToolTipPanel.Width = TooltipLabel.Width + 5;
                            ToolTipPanel.Height = TooltipLabel.Height + 5;
                            ToolTipPanel.Visible = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Mouse Enter event handler for chart control used to highlight the chart border on MouseEnter
        /// </summary>
        /// <param name="sender">Object generating the event</param>
        /// <param name="e">Standard event Args</param>
        public  void arrChart_MouseEnter(object sender, System.EventArgs e)
		{
            if (sender is C1Chart)
            {
                // The chart under the mouse becomes the target of the context menu actions.
                activeChart = (C1Chart)sender;
                activeChart.Style.Border.BorderStyle = BorderStyleEnum.Solid;
                activeChart.Style.Border.Color = Color.LightSkyBlue;
            }
		}
        /// <summary>
        /// Mouse Leave event handler for chart control used to reset the chart border on MouseLeave event
        /// </summary>
        /// <param name="sender">Object generating the event</param>
        /// <param name="e">Standard event Args</param>
		public void arrChart_MouseLeave(object sender, System.EventArgs e)
		{
			//first set active chart to null
			activeChart = null;
            if (sender is C1Chart)
            {
                // activeChart is kept pointing at the chart just left rather than null. Moving
                // onto the context menu raises this event, and GridView and SavePlot still need
                // that chart.
                activeChart = (C1Chart)sender;
                activeChart.Style.Border.Color = SystemColors.Control;
                activeChart.Style.Border.Thickness = 0;
            }
		}
        /// <summary>
        /// ShowTooltip event handler for chart control
        /// </summary>
        /// <param name="sender">Object that generates the event</param>
        /// <param name="e">Standard tooltip event args</param>
		public void arrChart_ShowTooltip(object sender, ShowTooltipEventArgs e)
		{
			// The hover tooltip is suppressed while the click panel is shown, so the two never
			// overlap.
			if(!ToolTipPanel.Visible)
			{
				if(sender is ChartDataSeries)
				{
					ChartDataSeries chartDataSeries = (ChartDataSeries)sender;
					// Crossed-point series are skipped here as well as the limit lines.
					if((chartDataSeries.Tag.ToString() == "lowerlimit") || (chartDataSeries.Tag.ToString() == "upperlimit") || (chartDataSeries.Tag.ToString() == "crossedpoints"))
					{
						return;
					}
					Point p = Control.MousePosition;
					if(activeChart!=null)
					{
						p = activeChart.PointToClient(p);
					}
				
					double x=0;
					double y=0;
					if(chartDataSeries.Group.CoordToDataCoord(p.X, p.Y, ref x, ref y))
					{
						// The total sample count bounds the hover index to 1..sum; Y is 0-based,
						// hence idxx - 1.
						int sum=0;
						for(int i=0;i<nSamples.Count;i++)
						{
							sum=sum+Convert.ToInt32(nSamples[i]);
						}
						int idxx = (int)(Math.Round(x,0,MidpointRounding.AwayFromZero));				
						if((idxx<=sum) && (idxx>0))
						{
							e.TooltipText = string.Format("Sample No = {0:#}\nY-Predicted = {1:#.#######}", idxx, double.Parse(chartDataSeries.Y[idxx-1].ToString()));
						}
					}
				}
			}

		}
        /// <summary>
        /// KeyPress event handler for the chart control
        /// </summary>
        /// <param name="sender">Object generating the event</param>
        /// <param name="e">Standard keypress event args</param>
		public void arrChart_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(sender is C1Chart)
			{
				// Esc (27) puts both axes back on automatic range, major, minor and origin.
				if(e.KeyChar ==27)
				{
					C1Chart cc = (C1Chart)sender;
					cc.ChartArea.AxisX.AutoMajor = true;
					cc.ChartArea.AxisX.AutoMax = true;
					cc.ChartArea.AxisX.AutoMin = true;
					cc.ChartArea.AxisX.AutoMinor = true;
					cc.ChartArea.AxisX.AutoOrigin = true;

					cc.ChartArea.AxisY.AutoMajor = true;
					cc.ChartArea.AxisY.AutoMax = true;
					cc.ChartArea.AxisY.AutoMin = true;
					cc.ChartArea.AxisY.AutoMinor = true;
					cc.ChartArea.AxisY.AutoOrigin = true;                      
				}
			}

		}
		#endregion
		
		#region Tooltip visible - true or false based on settings
		/// <summary>
		/// Called when the chartgroup is set to true or false 
		/// </summary>
		public static void HideTooltipPanel()
		{
			// This acts on the shared objfp instance, not on whichever form called it.
			objfp.ToolTipPanel.Visible=false;
		}
		#endregion
		#region Methods for the plot right click popup menu 
		/// <summary>
		/// Method called to set the view all points option
		/// </summary>
		/// <param name="sender">Object which generated the event</param>
		/// <param name="e">Standard event argument holding the event</param>
		private void ViewPoints(object sender,EventArgs e)
		{
			ToolStripMenuItem rItem = (ToolStripMenuItem)sender;
			
			// Checked still holds the state from before this click, as the menu is built with it
			// and does not toggle it. So an unchecked item turns the option on. Turning it off
			// only clears the flag; nothing is redrawn.
			if(!rItem.Checked)
			{ 
				viewChecked = true;
				ServiceThread.ShowAllPlotPoints();
			}
			else
			{
				viewChecked=false;
			}
		}
		private void plotPanel_Resize(object sender, System.EventArgs e)
		{
			ServiceThread.ChartResize();
		}
		private void frmPlot_Load(object sender, EventArgs e)
		{
			objfp.Text="Unscrambler-Online";
			ServiceThread.ChartResize();
			ToolTipPanel.Visible = false;
		}

		private void btnGridView_Click(object sender, System.EventArgs e)
		{
		
		}

		private void frmPlot_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}
		/// <summary>
		/// Method called during the right click event on the plot to to display the grid view
		/// </summary>
		/// <param name="sender">Object which generated the event</param>
		/// <param name="e">Standard event argument holding the event</param>
		private void GridView(object sender,EventArgs e)
		{
			int modelindex=0;
			int num = 0;
			if(activeChart != null)
			{
				// modelindex is 1-based and stays 0 when the chart name matches no model file.
				for(int i=0;i<ServiceThread.m_arrLstModelFiles.Count;i++)
				{
					if(activeChart.Name ==ServiceThread.m_arrLstModelFiles[i].ToString())
					{
						modelindex = i+1;
					}
				}
				for(int i=0;i<nSamples.Count;i++)
				{
					num=num + Convert.ToInt32(nSamples[i]);
				}
				if(frmGrid.objfg.WindowState==FormWindowState.Minimized)
					frmGrid.objfg.WindowState=FormWindowState.Normal;
				// The first sample visible on the X axis decides which grid row is selected.
				int idx1 = Convert.ToInt32(activeChart.ChartArea.AxisX.Min);
				
				// The row is selected and scrolled to only when the grid is not maximized, and only
				// for the chart of a listed model file.
				if(frmGrid.objfg.WindowState != FormWindowState.Maximized && modelindex > 0)
				{
					
					if(modelindex==1)
					{
						Control.CheckForIllegalCrossThreadCalls=false;
						// Example: model 1 with the axis starting at sample 5 selects row 1 * 21 +
						// 1 + 4 = 26.
						frmGrid.objfg.flxGrid.Select((modelindex*21+1)+(idx1-1),1,true);
						int idx=(modelindex*21+1)+(idx1-1);
						// The scroll offset is measured from the first row below the fixed and
						// frozen rows.
						int idxx=frmGrid.objfg.flxGrid.Rows.Fixed+frmGrid.objfg.flxGrid.Rows.Frozen;
						int top=frmGrid.objfg.flxGrid.Rows[idx].Top-frmGrid.objfg.flxGrid.Rows[idxx].Top;
						//the scroll position must be negative
						frmGrid.objfg.flxGrid.ScrollPosition=new Point(0,-top);
					}
					else
					{
						frmGrid.objfg.flxGrid.Select((modelindex*21+num*(modelindex-1)+(modelindex)+(modelindex-1))+(idx1-1),1,true);
						int idx=(modelindex*21+num*(modelindex-1)+(modelindex)+(modelindex-1))+(idx1-1);
						int idxx=frmGrid.objfg.flxGrid.Rows.Fixed+frmGrid.objfg.flxGrid.Rows.Frozen;
						int top=frmGrid.objfg.flxGrid.Rows[idx].Top-frmGrid.objfg.flxGrid.Rows[idxx].Top;
						//the scroll position must be negative
						frmGrid.objfg.flxGrid.ScrollPosition=new Point(0,-top);
					}
				}
				HideTooltipPanel();
				objfp.Visible=false;
				frmGrid.objfg.flxGrid.Visible=true;
				// ShowDialog blocks until the grid closes; the plot is made visible again only
				// when frmGrid.plotviewClick is set.
				frmGrid.objfg.ShowDialog();
				objfp.Activate();
				if(frmGrid.plotviewClick==true)
				{ 
					objfp.Visible = true;   
				}

			}
		}
		private void SavePlot(object sender,EventArgs e)
		{
			sfileDialog.Filter = "WMF (*.wmf)|*.wmf|Bitmap (*.bmp)|*.bmp|GIF (*.GIF)|*.gif|JPEG (*.JPEG)|*.jpeg|PNG (*.PNG)|*.png";
			// Reset so that a cancelled dialog leaves FileName empty and nothing is written.
			sfileDialog.FileName="";
			sfileDialog.ShowDialog();
			if(sfileDialog.FileName!="")
			{
				// FilterIndex is 1-based and follows the order of the filter string above.
				switch(sfileDialog.FilterIndex)
				{
					case 1:
						activeChart.SaveImage(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Wmf);
						break;
					case 2:
						activeChart.SaveImage(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 3:
						activeChart.SaveImage(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case 4:
						activeChart.SaveImage(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 5:
						activeChart.SaveImage(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Png);
						break;
				}
			}
		}
		private void SaveAllPlot(object sender,EventArgs e)
		{
			sfileDialog.Filter = "WMF (*.wmf)|*.wmf|Bitmap (*.bmp)|*.bmp|GIF (*.GIF)|*.gif|JPEG (*.JPEG)|*.jpeg|PNG (*.PNG)|*.png";
			sfileDialog.FileName="";
			sfileDialog.ShowDialog();
			// Captures the whole plot panel with every chart on it, rather than the single active
			// chart.
			Bitmap bmp = new Bitmap(plotPanel.Width,plotPanel.Height);
			plotPanel.DrawToBitmap(bmp,new Rectangle(0,0,plotPanel.Width,plotPanel.Height));
			// Mono leaves the child controls out of DrawToBitmap: each chart is drawn at its place.
			foreach(Control c in plotPanel.Controls)
				c.DrawToBitmap(bmp,c.Bounds);
			if(sfileDialog.FileName!="")
			{
				switch(sfileDialog.FilterIndex)
				{
					case 1:
						bmp.Save(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Wmf);
						break;
					case 2:
						bmp.Save(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 3:
						bmp.Save(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case 4:
						bmp.Save(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 5:
						bmp.Save(sfileDialog.FileName,System.Drawing.Imaging.ImageFormat.Png);
						break;
				}
			}		
			bmp.Dispose();
		}

        /// <summary>
        /// Method called during the right click event on the chart control to set the method call
        /// </summary>
        /// <param name="sender">Object which generated the event</param>
        /// <param name="e">Standard event argument holding the event</param>
		public void arrChart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(sender is C1Chart)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// The menu is rebuilt on every right-click so the View all points tick always
					// matches viewChecked; the last one goes.
					if(mnu!=null)
						mnu.Dispose();
					mnu = new ContextMenuStrip(); 
					gView=new ToolStripMenuItem();
					gView.Name ="Grid View";
					gView.Text ="Grid View";
					gView.Click += new EventHandler(GridView);
					gView.Enabled=true;
					mnu.Items.Add(gView);
					itemViewAllPoints = new ToolStripMenuItem();
					itemViewAllPoints.Name = "View all points"; 
					itemViewAllPoints.Text = "View all points";
					itemViewAllPoints.Click += new EventHandler(ViewPoints);
					itemViewAllPoints.Checked=viewChecked;
					itemViewAllPoints.Enabled=true;
					mnu.Items.Add(itemViewAllPoints);
					saveplot = new ToolStripMenuItem();
					saveplot.Name="Save Plot";
					saveplot.Text="Save Plot...";
					saveplot.Click +=new EventHandler(SavePlot);
					saveplot.Enabled=true;
					mnu.Items.Add(saveplot);
					saveallplot = new ToolStripMenuItem();
					saveallplot.Name="Save All Plots";
					saveallplot.Text="Save All Plots...";
					saveallplot.Click +=new EventHandler(SaveAllPlot);
					saveallplot.Enabled=true;
					mnu.Items.Add(saveallplot);
					mnu.Show((Control)sender,new Point(e.X,e.Y));
					this.ContextMenu=null;
				}
			}
		}

        /// <summary>
        /// Method to handle help and F1/Shift+F1 events
        /// </summary>
        /// <param name="sender">Object generating the Help Event</param>
        /// <param name="hlpevent">Standard Help Event Args</param>
		private void HelpHandler(object sender, HelpEventArgs hlpevent)
		{
			string tagValue;
			// ActiveControl or its Tag may be null; the empty-keyword fallback still opens help.
			try
			{
				tagValue = this.ActiveControl.Tag.ToString();
			}
			catch
			{
				tagValue = "";
			}
			// The keyword topic is shown and then the help index is opened.
			Help.ShowHelp(this, frmPlot.HelpFile,HelpNavigator.KeywordIndex, tagValue); 
			Help.ShowHelpIndex(this, frmPlot.HelpFile);
			// Marked handled so the form's default help processing does not run as well.
			hlpevent.Handled = true;
		}
		

		#endregion

		private void frmPlot_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The tooltip panel is hidden before the form goes, then frmMain is notified.
			HideTooltipPanel();
			objfp.Visible=false;
			frmMain.fmain.plotVisible();
		}
		private void frmPlot_Activated(object sender, EventArgs e)
		{
			try
			{
				if(frmMain.fmain.Focused)
					objfp.Activate();
				objfp.Activate();
			}
			catch
			{}
		}
	}
}
