// Stand-in for the product's installer. It leaves on this machine what the installer would:
// the registry key of the installed version with Test = "1:1:1970" (installed, not activated),
// the licence key, and the configuration folders beside the programs. It sets no licence.
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using OLUPSysTray;

namespace Installer
{
	public class Installer
	{
		public static void Main()
		{
			RegistryKey version = Registry.LocalMachine.CreateSubKey(frmActivation.RegVersion);
			if (version.GetValue("Test") == null)
				version.SetValue("Test", "1:1:1970");
			version.Close();
			Registry.LocalMachine.CreateSubKey(frmActivation.RegSubkey).Close();

			foreach (string mode in new string[] { "OLUP", "OLUC" })
				foreach (string folder in new string[] { "Input", "Output", "RunningConfiguration", "Move" })
					Directory.CreateDirectory(Path.Combine(Path.Combine(Application.StartupPath, "PollingConfigurationsfor" + mode), folder));
		}
	}
}
