using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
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
		public static int seriesCount = 0;
		public static bool plotLoaded = false;

		public Settings m_rSettings;
		public string m_sConfigPath;
		public ArrayList m_arrLstMSCPaths = new ArrayList();
		public StatusBar sbar;
		public Olux m_iOlux1;
		public bool m_bOluxforpolling;

		// The service's own predictor; classification uses the shared m_iOlux1.
		private Olup32Dll m_iOlup32Dll = new Olup32Dll(Application.StartupPath);
		private string m_sServiceName;
		private string m_sBatchNo;
		private string m_sUserName;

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

		public long SetMscPath(string sMscPath)
		{
			return m_iOlup32Dll.SetMscPath(sMscPath);
		}

		public void getServiceName(string sServiceName)
		{
			m_sServiceName = sServiceName;
		}

		public void SetLoginInfo(string sBatchNo, string sUserName)
		{
			m_sBatchNo = sBatchNo;
			m_sUserName = sUserName;
		}

		public void addStatus()
		{
		}

		public void removeStatus()
		{
		}

		public void Start(ArrayList threadPool)
		{
		}

		public void Stop()
		{
		}

		public bool isAlive()
		{
			return false;
		}

		public static void ShowAllPlotPoints()
		{
		}

		public static void ChartResize()
		{
		}
	}
}
