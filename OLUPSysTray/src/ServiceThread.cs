using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1Chart;
using OLUPSysTray.Export;
using PollingConfig;

namespace OLUPSysTray
{
	/// <summary>
	/// One started configuration: it polls the input folder, runs each sample through the engine
	/// and hands the results to the writers, the grid and the plot.
	/// </summary>
	public class ServiceThread
	{
		#region Variable Declarations

		// The latest ResultInfo of each model, at the model's index in m_arrLstModelFiles.
		public static ArrayList arrRifo = new ArrayList();
		// The model files of the configuration, shared by all services.
		public static ArrayList m_arrLstModelFiles = new ArrayList();
		// The series of the charts built since the plot was last cleared; 0 clears the plot panel.
		public static int seriesCount = 0;
		public static bool plotLoaded = false;
		// The chart of each model, by model file.
		private static Hashtable m_htCharts = new Hashtable();
		// The latest samples shown while "View all points" is off.
		private const int m_nViewPoints = 25;
		// Charts are no lower than this; more of them make the plot panel scroll.
		private const int m_nMinChartHeight = 220;

		public Settings m_rSettings;
		public string m_sConfigPath;
		public ArrayList m_arrLstMSCPaths = new ArrayList();
		public StatusBar sbar;
		public Olux m_iOlux1;
		public bool m_bOlup;

		// The service's own predictor; classification uses the shared m_iOlux1.
		private Olup32Dll m_iOlup32Dll = new Olup32Dll(Application.StartupPath);
		private string m_sServiceName;
		private string m_sBatchNo;
		private string m_sUserName;
		private StatusBarPanel m_rStatusPanel;
		private Thread m_rThread;
		private volatile bool m_bStop;
		// No file has been written yet: the next result starts the grid and the workbook afresh.
		private bool m_bFirstFile = true;

		#endregion

		/// <summary>
		/// Reads the configuration as the editor saved it, and splits its comma lists.
		/// </summary>
		public void LoadConfiguration(string sConfigPath)
		{
			m_sConfigPath = sConfigPath;
			XmlSerializer XmSerialiser = new XmlSerializer(typeof(Settings));
			using (StreamReader reader = new StreamReader(sConfigPath))
			{
				m_rSettings = (Settings)XmSerialiser.Deserialize(reader);
			}
			m_arrLstModelFiles.Clear();
			if (m_rSettings.ModelFile != null)
				m_arrLstModelFiles.AddRange(m_rSettings.ModelFile.Split(','));
			m_arrLstMSCPaths.Clear();
			m_arrLstMSCPaths.AddRange((m_rSettings.SetMscpath + "").Split(','));
		}

		// Hands the MSC path to the predictor; each model's own path is set again when it runs.
		public long SetMscPath(string sMscPath)
		{
			return m_iOlup32Dll.SetMscPath(sMscPath);
		}

		public void SetServiceName(string sServiceName)
		{
			m_sServiceName = sServiceName;
		}

		public void SetLoginInfo(string sBatchNo, string sUserName)
		{
			m_sBatchNo = sBatchNo;
			m_sUserName = sUserName;
		}

		#region Status bar

		public void addStatus()
		{
			m_rStatusPanel = new StatusBarPanel();
			m_rStatusPanel.AutoSize = StatusBarPanelAutoSize.Contents;
			m_rStatusPanel.Text = m_sServiceName + ": Running";
			sbar.Panels.Add(m_rStatusPanel);
		}

		public void removeStatus()
		{
			sbar.Panels.Remove(m_rStatusPanel);
			sbar.Invalidate();
		}

		#endregion

		#region Thread

		// threadPool holds the services already running; this one is added after it starts.
		public void Start(ArrayList threadPool)
		{
			m_bStop = false;
			m_rThread = new Thread(new ThreadStart(Poll));
			m_rThread.IsBackground = true;
			m_rThread.Start();
		}

		// The thread ends after the file in hand.
		public void Stop()
		{
			m_bStop = true;
		}

		public bool isAlive()
		{
			return m_rThread != null && m_rThread.IsAlive;
		}

		// Every polling interval, each file in the input folder is processed and moved away.
		private void Poll()
		{
			while (!m_bStop)
			{
				string[] arrFiles = new string[0];
				try
				{
					arrFiles = Directory.GetFiles(m_rSettings.Input.Directory);
					Array.Sort(arrFiles);
				}
				catch (IOException)
				{
				}
				foreach (string sFile in arrFiles)
				{
					if (m_bStop)
						break;
					m_rStatusPanel.Text = m_sServiceName + ": " + Path.GetFileName(sFile);
					ProcessFile(sFile);
					// A file of the same name moved earlier is replaced.
					string sMoved = m_rSettings.Input.MoveToDir + "\\" + Path.GetFileName(sFile);
					if (File.Exists(sMoved))
						File.Delete(sMoved);
					File.Move(sFile, sMoved);
				}
				m_rStatusPanel.Text = m_sServiceName + ": Running";
				for (int i = 0; i < m_rSettings.Input.PollingInterval * 10 && !m_bStop; i++)
					Thread.Sleep(100);
			}
		}

		#endregion

		#region Processing

		// Runs every sample of the file through each model of the configuration.
		private void ProcessFile(string sFile)
		{
			string[] arrLines = File.ReadAllLines(sFile);
			string sName = Path.GetFileName(sFile);
			for (int i = 0; i < m_arrLstModelFiles.Count; i++)
			{
				ResultInfo rResultInfo = Predict(i, arrLines);
				// A file without a single sample the model can take has no results.
				if (rResultInfo.m_nSelectedSamples == 0)
					continue;
				while (arrRifo.Count <= i)
					arrRifo.Add(null);
				arrRifo[i] = Accumulate((ResultInfo)arrRifo[i], rResultInfo);
				Write(rResultInfo, i, sName);
				m_bFirstFile = false;
				// The plot shows predictions only.
				if (m_bOlup)
					Plot(i, rResultInfo, sName);
			}
		}

		// The matrices of each result level, in the order the editor lists them.
		private static readonly Olux.MatrixID[] arrPredictionMatrices = { Olux.MatrixID.MID_YPREDICTED, Olux.MatrixID.MID_TAI, Olux.MatrixID.MID_HI, Olux.MatrixID.MID_YDEVIATION };
		private static readonly int[] arrPredictionCounts = { 1, 3, 4 };
		private static readonly Olux.MatrixID[] arrClassificationMatrices = { Olux.MatrixID.MID_MEMBERS, Olux.MatrixID.MID_S0, Olux.MatrixID.MID_SI, Olux.MatrixID.MID_SI_S0, Olux.MatrixID.MIDOFFSET_TAICLASS, Olux.MatrixID.MIDOFFSET_HICLASS };
		private static readonly int[] arrClassificationCounts = { 0, 1, 3, 5, 6 };

		// One line a sample, its values separated by tabs, commas or blanks. A line the model
		// can't take is reported and left out.
		private ResultInfo Predict(int nModel, string[] arrLines)
		{
			Olux iOlux = m_bOlup ? m_iOlup32Dll : m_iOlux1;
			string[] arrPCs = (m_rSettings.Output.NumOfPCs + "").Split(',');
			uint nPCs = Convert.ToUInt32(arrPCs[Math.Min(nModel, arrPCs.Length - 1)]);
			uint nLevel = m_rSettings.Output.ResultLevel;

			if (!m_bOlup)
				iOlux.SetNumModels(1);
			iOlux.SelectModelFile(m_arrLstModelFiles[nModel].ToString());
			if (m_bOlup && nModel < m_arrLstMSCPaths.Count && m_arrLstMSCPaths[nModel].ToString() != "")
				m_iOlup32Dll.SetMscPath(m_arrLstMSCPaths[nModel].ToString());
			iOlux.SetCompsUsed(nPCs);
			Olux.TOptions rOptions = new Olux.TOptions();
			rOptions.ResultLevel = (ushort)nLevel;
			iOlux.SetOptions(rOptions);
			Olux.TModelInfo rModelInfo;
			iOlux.getCurrentModelInfo(out rModelInfo);

			Olux.MatrixID[] arrMatrices = m_bOlup ? arrPredictionMatrices : arrClassificationMatrices;
			int[] arrCounts = m_bOlup ? arrPredictionCounts : arrClassificationCounts;
			int nMatrices = nLevel < arrCounts.Length ? arrCounts[nLevel] : 0;
			ArrayList[] arrSampleResults = new ArrayList[nMatrices];
			for (int m = 0; m < nMatrices; m++)
				arrSampleResults[m] = new ArrayList();

			StringBuilder sbErrors = new StringBuilder();
			uint nSamples = 0;
			for (int nLine = 0; nLine < arrLines.Length; nLine++)
			{
				string[] arrValues = arrLines[nLine].Split(new char[] { '\t', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (arrValues.Length == 0)
					continue;
				float[] arrfSample = new float[arrValues.Length];
				bool bNumbers = true;
				for (int v = 0; v < arrValues.Length && bNumbers; v++)
					bNumbers = float.TryParse(arrValues[v], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out arrfSample[v]);
				if (!bNumbers || arrValues.Length != rModelInfo.NumXVars)
				{
					sbErrors.Append("Line " + (nLine + 1) + ": " + (bNumbers ? arrValues.Length + " values, the model takes " + rModelInfo.NumXVars : "not a number") + ". ");
					continue;
				}
				long lRetVal = m_bOlup ? iOlux.Predict(arrfSample, (uint)arrfSample.Length) : iOlux.Classify(arrfSample, (uint)arrfSample.Length);
				if (lRetVal != Olux.DLL_OK)
				{
					sbErrors.Append("Line " + (nLine + 1) + ": error " + lRetVal + ". ");
					continue;
				}
				for (int m = 0; m < nMatrices; m++)
				{
					Olux.ResultMatrix rMatrix;
					iOlux.GetResultMatrix(arrMatrices[m], out rMatrix);
					arrSampleResults[m].Add(rMatrix);
				}
				nSamples++;
			}

			ResultInfo rResultInfo = new ResultInfo();
			for (int m = 0; m < nMatrices && nSamples > 0; m++)
				rResultInfo.m_rOLResultMatrix[m] = new ResultInfo.OLResultMatrix(Join(arrSampleResults[m]));
			rResultInfo.m_nSelectedSamples = nSamples;
			iOlux.getXVarNames(out rResultInfo.m_sXVariables);
			if (iOlux.getYVarNames(out rResultInfo.m_sYVariables) != Olux.DLL_OK || rResultInfo.m_sYVariables == null)
				rResultInfo.m_sYVariables = new string[0];
			rResultInfo.m_iLimitIndex = m_rSettings.Output.iLimitIndex;
			rResultInfo.m_strErrorinPredictedsample = sbErrors.ToString();

			ResultInfo.GeneralInfo rGeneral = rResultInfo.m_rGeneralInfo;
			rGeneral.Version = m_rSettings.Version;
			rGeneral.ResultType = m_bOlup ? "Prediction " : "Classification";
			rGeneral.Date = DateTime.Now;
			rGeneral.Configname = m_sConfigPath;
			rGeneral.ServiceName = m_sServiceName;
			rGeneral.login.Username = m_sUserName;
			rGeneral.login.BatchNo = m_sBatchNo;
			rGeneral.settings.sModelname = m_arrLstModelFiles[nModel].ToString();
			rGeneral.settings.PCs = nPCs;
			rGeneral.settings.ResultLevel = nLevel;
			rGeneral.settings.nDecimalPlaces = m_rSettings.Output.Ndecimalplaces;
			rGeneral.settings.bExponential = m_rSettings.Output.bExponential;
			rGeneral.settings.sFileprefix = m_rSettings.Output.FilePrefix;
			rGeneral.settings.sOutputFormate = m_rSettings.Output.Format;
			rGeneral.settings.sPollingInverval = m_rSettings.Input.PollingInterval.ToString();
			rGeneral.settings.sType = m_rSettings.Input.Type;
			rGeneral.settings.sUnitx = m_rSettings.Input.XUnit;
			rGeneral.settings.sFirstx = m_rSettings.Input.FirstX;
			rGeneral.settings.sLastx = m_rSettings.Input.LastX;
			rGeneral.settings.sPoints = m_rSettings.Input.Points;
			return rResultInfo;
		}

		// Joins the matrices of single samples into one: plane by plane, the rows of each sample
		// in turn.
		private static Olux.ResultMatrix Join(ArrayList arrMatrices)
		{
			Olux.ResultMatrix rFirst = (Olux.ResultMatrix)arrMatrices[0];
			Olux.ResultMatrix rJoined = new Olux.ResultMatrix();
			rJoined.sMatrixName = rFirst.sMatrixName;
			rJoined.nColumns = rFirst.nColumns;
			rJoined.nPlanes = rFirst.nPlanes;
			rJoined.nRows = 0;
			foreach (Olux.ResultMatrix rMatrix in arrMatrices)
				rJoined.nRows += rMatrix.nRows;
			rJoined.arrfResult = new float[rJoined.nPlanes * rJoined.nRows * rJoined.nColumns];
			int nIndex = 0;
			for (uint p = 0; p < rJoined.nPlanes; p++)
			{
				foreach (Olux.ResultMatrix rMatrix in arrMatrices)
				{
					uint nPlaneSize = rMatrix.nRows * rMatrix.nColumns;
					Array.Copy(rMatrix.arrfResult, p * nPlaneSize, rJoined.arrfResult, nIndex, nPlaneSize);
					nIndex += (int)nPlaneSize;
				}
			}
			return rJoined;
		}

		// The model's results over all files so far: the plot numbers the samples over the files.
		private static ResultInfo Accumulate(ResultInfo rEarlier, ResultInfo rResultInfo)
		{
			if (rEarlier == null)
				return rResultInfo;
			ResultInfo rAll = new ResultInfo();
			rAll.m_rGeneralInfo = rResultInfo.m_rGeneralInfo;
			rAll.m_nSelectedSamples = rEarlier.m_nSelectedSamples + rResultInfo.m_nSelectedSamples;
			rAll.m_sXVariables = rResultInfo.m_sXVariables;
			rAll.m_sYVariables = rResultInfo.m_sYVariables;
			rAll.m_iLimitIndex = rResultInfo.m_iLimitIndex;
			rAll.m_strErrorinPredictedsample = rEarlier.m_strErrorinPredictedsample + rResultInfo.m_strErrorinPredictedsample;
			for (int m = 0; m < rAll.m_rOLResultMatrix.Length; m++)
			{
				ResultInfo.OLResultMatrix rOld = rEarlier.m_rOLResultMatrix[m];
				ResultInfo.OLResultMatrix rNew = rResultInfo.m_rOLResultMatrix[m];
				if (rOld == null || rNew == null)
					rAll.m_rOLResultMatrix[m] = rNew == null ? rOld : rNew;
				else
					rAll.m_rOLResultMatrix[m] = new ResultInfo.OLResultMatrix(Join(new ArrayList(new object[] { ToMatrix(rOld), ToMatrix(rNew) })));
			}
			return rAll;
		}

		private static Olux.ResultMatrix ToMatrix(ResultInfo.OLResultMatrix rMatrix)
		{
			Olux.ResultMatrix rResult = new Olux.ResultMatrix();
			rResult.sMatrixName = rMatrix.sMatrixName;
			rResult.nRows = rMatrix.m_nRow;
			rResult.nColumns = rMatrix.m_nCol;
			rResult.nPlanes = rMatrix.m_nPln;
			rResult.arrfResult = new float[rMatrix.m_nPln * rMatrix.m_nRow * rMatrix.m_nCol];
			int nIndex = 0;
			for (uint p = 0; p < rMatrix.m_nPln; p++)
				for (uint r = 0; r < rMatrix.m_nRow; r++)
					for (uint c = 0; c < rMatrix.m_nCol; c++)
						rResult.arrfResult[nIndex++] = rMatrix.getData(r, c, p);
			return rResult;
		}

		#endregion

		#region Results

		// Writes the result file in the configured format, and hands the result to the grid and
		// the plot. The writers take the sample name from behind the fourth '_' of the file name.
		private void Write(ResultInfo rResultInfo, int nModel, string sInputFile)
		{
			bool bFirst = m_bFirstFile;
			bool bSingle = m_arrLstModelFiles.Count == 1;
			string sFileName = m_rSettings.Output.Directory + "\\" + m_rSettings.Output.FilePrefix + "_" + m_sBatchNo + "_" + (nModel + 1) + "_" +
				rResultInfo.m_rGeneralInfo.Date.ToString("yyyyMMddHHmmss") + "_" + sInputFile;

			switch (m_rSettings.Output.Format)
			{
				case "EXCEL":
					EXCELFormat.setOlup(m_bOlup);
					EXCELFormat.setComputation(bFirst, !bFirst && bSingle, m_arrLstModelFiles.Count);
					EXCELFormat.setSingleModel(bSingle);
					EXCELFormat.Export(rResultInfo, sFileName + ".xls", sInputFile);
					break;
				case "XML":
					XMLResult.setOlup(m_bOlup);
					XMLResult.Serialize(rResultInfo, sFileName + ".xml");
					break;
				case "HTML":
					HTMLFormat.setOlup(m_bOlup);
					HTMLFormat.HTMLExport(rResultInfo, sFileName + ".html");
					break;
				default:
					ASCIIFormat.setOlup(m_bOlup);
					ASCIIFormat.Serialize(rResultInfo, sFileName + ".txt");
					break;
			}

			frmGrid.setOlup(m_bOlup);
			frmGrid.setComputation(bFirst, !bFirst && bSingle, m_arrLstModelFiles.Count);
			frmGrid.setSingleModel(bSingle);
			frmGrid.Export(rResultInfo, sFileName + ".xls");
			frmGrid.setResultInfo(rResultInfo, m_bOlup, sFileName);
			frmPlot.setResultInfo(rResultInfo, m_bOlup, sFileName);
		}

		#endregion

		#region Plot

		// Adds the file's samples to the model's chart: the response of each Y variable at the PC to
		// plot, against the sample number counted over the files.
		private void Plot(int nModel, ResultInfo rResultInfo, string sInputFile)
		{
			if (nModel == 0)
			{
				frmPlot.sampleNames.Add(sInputFile);
				frmPlot.nSamples.Add(rResultInfo.m_nSelectedSamples);
			}
			C1Chart rChart = GetChart(nModel, rResultInfo);
			ResultInfo.OLResultMatrix rPredicted = rResultInfo.m_rOLResultMatrix[0];
			if (rPredicted == null)
				return;
			ChartDataSeriesCollection rSeriesList = rChart.ChartGroups[0].ChartData.SeriesList;
			int nLimits = (frmPlot.lowerLmt ? 1 : 0) + (frmPlot.upperLmt ? 1 : 0);
			uint nPlane = Convert.ToUInt32(frmPlot.pcsPlot[nModel]) - 1;
			double dLower = Limit(m_rSettings.Limit.LowerLimit, nModel, double.MinValue);
			double dUpper = Limit(m_rSettings.Limit.UpperLimit, nModel, double.MaxValue);
			ChartDataSeries rCrossed = rSeriesList[nLimits];
			for (uint c = 0; c < rPredicted.m_nCol; c++)
			{
				ChartDataSeries rSeries = rSeriesList[nLimits + 1 + (int)c];
				for (uint r = 0; r < rPredicted.m_nRow; r++)
				{
					int nSample = rSeries.X.Length + 1;
					float fValue = rPredicted.getData(r, c, nPlane);
					rSeries.X[nSample - 1] = nSample;
					rSeries.Y[nSample - 1] = fValue;
					if (fValue < dLower || fValue > dUpper)
					{
						rCrossed.Y[rCrossed.X.Length] = fValue;
						rCrossed.X[rCrossed.X.Length] = nSample;
					}
				}
			}
			// The limit lines run from the first sample to the last.
			int nLast = rSeriesList[nLimits + 1].X.Length;
			for (int l = 0; l < nLimits; l++)
			{
				ChartDataSeries rLimit = rSeriesList[l];
				double dLimit = rLimit.Tag.ToString() == "lowerlimit" ? dLower : dUpper;
				if (dLimit == double.MinValue || dLimit == double.MaxValue)
					continue;
				rLimit.X[0] = 1;
				rLimit.X[1] = nLast;
				rLimit.Y[0] = dLimit;
				rLimit.Y[1] = dLimit;
			}
			ShowAllPlotPoints();
		}

		// The model's value in a comma list of limits; an empty value is no limit.
		private static double Limit(string sList, int nModel, double dNone)
		{
			string[] arrValues = (sList + "").Split(',');
			if (nModel >= arrValues.Length || arrValues[nModel].Trim() == "")
				return dNone;
			return double.Parse(arrValues[nModel], CultureInfo.InvariantCulture);
		}

		// The model's chart, made on its first result: the limit lines (when any model has that
		// limit), the crossed points, then the response of each Y variable. frmPlot counts on this
		// order.
		private C1Chart GetChart(int nModel, ResultInfo rResultInfo)
		{
			string sModel = m_arrLstModelFiles[nModel].ToString();
			if (seriesCount == 0)
			{
				// A plot of an earlier run is cleared.
				m_htCharts.Clear();
				frmPlot.objfp.activeChart = null;
				OnPlotPanel(new MethodInvoker(frmPlot.objfp.plotPanel.Controls.Clear));
				frmPlot.pcsPlot.Clear();
				string[] arrPcs = (m_rSettings.Output.PcsPlot + "").Split(',');
				string[] arrNumPcs = (m_rSettings.Output.NumOfPCs + "").Split(',');
				for (int i = 0; i < m_arrLstModelFiles.Count; i++)
				{
					string sPcs = i < arrPcs.Length ? arrPcs[i].Trim() : "";
					frmPlot.pcsPlot.Add(Convert.ToInt32(sPcs != "" ? sPcs : arrNumPcs[Math.Min(i, arrNumPcs.Length - 1)]));
					frmPlot.lowerLmt |= !double.IsNaN(Limit(m_rSettings.Limit.LowerLimit, i, double.NaN));
					frmPlot.upperLmt |= !double.IsNaN(Limit(m_rSettings.Limit.UpperLimit, i, double.NaN));
				}
			}
			C1Chart rChart = (C1Chart)m_htCharts[sModel];
			if (rChart != null)
				return rChart;

			rChart = new C1Chart();
			rChart.Name = sModel;
			rChart.Header.Text = Path.GetFileName(sModel) + " (PC " + frmPlot.pcsPlot[nModel] + ")";
			rChart.ChartArea.AxisX.Text = "Sample No";
			rChart.ChartArea.AxisY.Text = "Y-Predicted";
			ChartDataSeriesCollection rSeriesList = rChart.ChartGroups[0].ChartData.SeriesList;
			if (frmPlot.lowerLmt)
				AddSeries(rSeriesList, "lowerlimit", Color.Red, LinePatternEnum.Dash, SymbolShapeEnum.None);
			if (frmPlot.upperLmt)
				AddSeries(rSeriesList, "upperlimit", Color.Red, LinePatternEnum.Dash, SymbolShapeEnum.None);
			AddSeries(rSeriesList, "crossedpoints", Color.Red, LinePatternEnum.None, SymbolShapeEnum.Dot).SymbolStyle.Size = 10;
			Color[] arrColors = { Color.Blue, Color.Green, Color.DarkOrange, Color.Purple };
			for (int c = 0; c < rResultInfo.m_sYVariables.Length; c++)
				AddSeries(rSeriesList, rResultInfo.m_sYVariables[c], arrColors[c % arrColors.Length], LinePatternEnum.Solid, SymbolShapeEnum.Dot);
			seriesCount += (frmPlot.lowerLmt ? 1 : 0) + (frmPlot.upperLmt ? 1 : 0) + 1 + rResultInfo.m_sYVariables.Length;

			frmPlot rPlot = frmPlot.objfp;
			rChart.Click += new EventHandler(rPlot.arrChart_Click);
			rChart.MouseEnter += new EventHandler(rPlot.arrChart_MouseEnter);
			rChart.MouseLeave += new EventHandler(rPlot.arrChart_MouseLeave);
			rChart.ShowTooltip += new ShowTooltipEventHandler(rPlot.arrChart_ShowTooltip);
			rChart.KeyPress += new KeyPressEventHandler(rPlot.arrChart_KeyPress);
			rChart.MouseDown += new MouseEventHandler(rPlot.arrChart_MouseDown);
			m_htCharts[sModel] = rChart;
			// The first chart is the one the context menu acts on until the mouse enters another.
			if (rPlot.activeChart == null)
				rPlot.activeChart = rChart;
			OnPlotPanel(delegate
			{
				rPlot.plotPanel.Controls.Add(rChart);
				ChartResize();
			});
			plotLoaded = true;
			return rChart;
		}

		private static ChartDataSeries AddSeries(ChartDataSeriesCollection rSeriesList, string sTag, Color rColor, LinePatternEnum ePattern, SymbolShapeEnum eShape)
		{
			ChartDataSeries rSeries = rSeriesList.AddNewSeries();
			rSeries.Tag = sTag;
			rSeries.LineStyle.Color = rColor;
			rSeries.LineStyle.Pattern = ePattern;
			rSeries.SymbolStyle.Color = rColor;
			rSeries.SymbolStyle.Shape = eShape;
			return rSeries;
		}

		// Changes the plot panel's children on the thread that owns its window, without waiting;
		// before it has one, here.
		private static void OnPlotPanel(MethodInvoker rChange)
		{
			Panel pnlPlot = frmPlot.objfp.plotPanel;
			if (pnlPlot.IsHandleCreated)
				pnlPlot.BeginInvoke(rChange);
			else
				rChange();
		}

		// Each chart's X axis shows every sample with "View all points" set, else the latest
		// m_nViewPoints.
		public static void ShowAllPlotPoints()
		{
			foreach (C1Chart rChart in new ArrayList(m_htCharts.Values))
			{
				int nLimits = (frmPlot.lowerLmt ? 1 : 0) + (frmPlot.upperLmt ? 1 : 0);
				int nCount = rChart.ChartGroups[0].ChartData.SeriesList[nLimits + 1].X.Length;
				rChart.ChartArea.AxisX.Min = frmPlot.viewChecked ? 1 : Math.Max(1, nCount - m_nViewPoints + 1);
				rChart.ChartArea.AxisX.Max = Math.Max(nCount, 2);
				rChart.ChartArea.AxisY.AutoMin = true;
				rChart.ChartArea.AxisY.AutoMax = true;
			}
		}

		// The charts one below the other across the plot panel, in the order of the models.
		public static void ChartResize()
		{
			// The plot form lays itself out while it is made, before objfp is set.
			if (frmPlot.objfp == null)
				return;
			Panel pnlPlot = frmPlot.objfp.plotPanel;
			int nCharts = pnlPlot.Controls.Count;
			if (nCharts == 0)
				return;
			int nHeight = Math.Max(m_nMinChartHeight, pnlPlot.ClientSize.Height / nCharts);
			int nWidth = pnlPlot.ClientSize.Width;
			if (nHeight * nCharts > pnlPlot.ClientSize.Height && !pnlPlot.VerticalScroll.Visible)
				nWidth -= SystemInformation.VerticalScrollBarWidth;
			for (int i = 0; i < nCharts; i++)
				pnlPlot.Controls[i].SetBounds(0, pnlPlot.AutoScrollPosition.Y + i * nHeight, nWidth, nHeight);
		}

		#endregion
	}
}
