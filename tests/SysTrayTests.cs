using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using OLUPSysTray;
using Xunit;

namespace Tests
{
	// The start sequence, licence checks, login and tray form of OLUPSysTray. The registry is a
	// folder of the test run's own (MONO_REGISTRY_PATH, set by build.sh).
	public class SysTrayTests
	{
		// An activated full licence, as activation would leave it.
		internal static readonly object[] Full = { "Test", "21/08/2006", "InstallationType", 3, "ProductDT", "Full", "ProductType", 33, "ProductVersion", 4 };

		// Installs afresh (the installer stand-in), then sets the given licence values.
		internal static void Licence(params object[] values)
		{
			Registry.LocalMachine.DeleteSubKeyTree(frmActivation.RegVersion, false);
			Registry.LocalMachine.DeleteSubKeyTree(frmActivation.RegSubkey, false);
			Installer.Installer.Main();
			// The licence count the login form leaves (0: not used up).
			Registry.LocalMachine.CreateSubKey(frmActivation.RegSubkey).SetValue("liccnt", 0);
			RegistryKey key = Registry.LocalMachine.CreateSubKey(frmActivation.RegVersion);
			for (int i = 0; i < values.Length; i += 2)
				key.SetValue((string)values[i], values[i + 1]);
			key.Close();
		}


		// Logs in with the login form's OK. The tray form opens beside the hidden login, not as its
		// dialog, so the click returns with it shown (a dialog would be hidden here to end it).
		static frmMain LogIn(frmLogin login)
		{
			Ui.Get<TextBox>(login, "txtUserName").Text = "operator1";
			Assert.Empty(Ui.Answer(() => login.btnOK_Click(null, EventArgs.Empty), DialogResult.OK, f => f.Hide()));
			Assert.True(frmMain.fmain.Visible);
			return frmMain.fmain;
		}

		static void RunMain(Action<Form> onForm, List<string> messages)
		{
			messages.AddRange(Ui.Answer(() => Ui.Call(typeof(frmActivation), "Main"), DialogResult.OK, onForm));
		}

		// Runs the program's code in an application domain of its own, where Application.Exit closes
		// only that domain's forms; returns what it left as "result".
		static object Apart(CrossAppDomainDelegate run)
		{
			AppDomain domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(run);
				return domain.GetData("result");
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void StartRefusesWithoutInstallationAndShowsActivationWithTheMachineCode()
		{
			Registry.LocalMachine.DeleteSubKeyTree(frmActivation.RegVersion, false);
			bool activated = true;
			List<string> messages = Ui.Answer(() => activated = (bool)Ui.Call(typeof(frmActivation), "IsActivated"));
			Assert.False(activated);
			Assert.Contains("Installation is not properly done", messages[0]);

			Licence();
			string machineCode = null;
			messages.Clear();
			RunMain(f => { machineCode = Ui.Get<TextBox>(f, "txtMachineId").Text; f.Close(); }, messages);
			Assert.Empty(messages);
			Assert.Matches("^[0-9A-Z]{8}$", machineCode);
		}

		[Fact]
		public void ActivationRefusesEveryKeyAndObtainOpensTheLicencePage()
		{
			Licence();
			using (frmActivation form = new frmActivation())
			{
				form.Show();
				TextBox key = Ui.Get<TextBox>(form, "txtLicenseKey");
				Assert.Equal(new[] { "Please enter a valid serialkey." }, Ui.Answer(() => Ui.Call(form, "btnActivate_Click")));
				key.Text = "ABCDE-12345-FGHIJ";
				Assert.Contains("not a valid serialkey", Ui.Answer(() => Ui.Call(form, "btnActivate_Click"))[0]);
				Assert.Null(Registry.LocalMachine.OpenSubKey(frmActivation.RegVersion).GetValue("InstallationType"));

				string log = Environment.GetEnvironmentVariable("BROWSER_LOG");
				File.WriteAllText(log, "");
				// Mono can't open an address itself here, so the form falls back on the browser it names.
				Assert.Contains("default browser could not be found", Ui.Answer(() => Ui.Call(form, "btnObtain_Click"))[0]);
				for (int i = 0; i < 100 && File.ReadAllText(log) == ""; i++)
					Ui.Wait();
				Assert.Contains("License?mc=" + Ui.Get<TextBox>(form, "txtMachineId").Text + "&pid=33&ver=4", File.ReadAllText(log));
			}
		}

		[Fact]
		public void ExpiredTrialAndAbsoluteLicencesShowTheExpiredMessageAndActivation()
		{
			int today = DateTime.Now.DayOfYear;
			object[][] expired =
			{
				new object[] { "Test", "21/08/2006", "InstallationType", 1, "DtCon", today - 1, "ProductExpDt", today - 1 },
				new object[] { "Test", "21/08/2006", "InstallationType", 2, "DtCon", today, "Absolute", DateTime.Today.AddDays(-1).ToString("ddMMyyyy") },
			};
			foreach (object[] licence in expired)
			{
				Licence(licence);
				if (licence[3].Equals(2))
				{
					// The trial key is refused over it, and the licence stays as it was.
					Assert.Contains("Trial key cannot be re-entered over trial/absolute key. Please verify the key you have entered.", (string[])Apart(TypeTrialKey));
					RegistryKey key = Registry.LocalMachine.OpenSubKey(frmActivation.RegVersion);
					Assert.Equal(2, key.GetValue("InstallationType"));
					Assert.Null(key.GetValue("ProductExpDt"));
				}
				List<string> messages = new List<string>();
				List<Form> forms = new List<Form>();
				RunMain(f => { forms.Add(f); f.Close(); }, messages);
				Assert.Contains("This license has expired now", messages[0]);
				Assert.IsType<frmActivation>(Assert.Single(forms));
			}
		}

		// Starts the program and types the trial key into the activation form it opens.
		static void TypeTrialKey()
		{
			List<string> messages = new List<string>();
			RunMain(f =>
			{
				if (f is frmActivation)
				{
					Ui.Get<TextBox>(f, "txtLicenseKey").Text = "TRIAL-KEY-PLACEHOLDER";
					messages.AddRange(Ui.Answer(() => Ui.Call(f, "btnActivate_Click")));
				}
				else
					f.Close();
			}, messages);
			AppDomain.CurrentDomain.SetData("result", messages.ToArray());
		}

		[Fact]
		public void LoginChecksTheUserNameThenOpensTheTrayForm()
		{
			Licence(Full);
			using (frmLogin login = new frmLogin())
			{
				login.Show();
				TextBox user = Ui.Get<TextBox>(login, "txtUserName");
				List<string> messages = new List<string>();
				foreach (string name in new[] { "", "bob smith", "2024" })
				{
					user.Text = name;
					messages.AddRange(Ui.Answer(() => login.btnOK_Click(null, EventArgs.Empty)));
				}
				Assert.Equal(new[] { "Enter user name", "Enter alphabets or alphanumerics only as a user name.", "Enter alphabets or alphanumerics only as a user name." }, messages);
				LogIn(login).Hide();
			}
		}

		[Fact]
		public void ExitFromTheTrayFormEndsTheProgram()
		{
			Licence(Full);
			Assert.Equal(true, Apart(RunToExit));
		}

		// Starts the program, logs in and clicks Exit.
		static void RunToExit()
		{
			bool exited = false;
			AppDomain.CurrentDomain.SetData("result", RunToEnd(f =>
			{
				if (f is frmLogin)
					LogIn((frmLogin)f);
				else if (f == frmMain.fmain && !exited)
				{
					exited = true;
					Ui.Call(f, "btnExit_Click");
				}
				return exited;
			}));
		}

		// Starts the program and hands its windows to onForm, which returns true once it has asked
		// the program to end. Main should then return; if it doesn't within two seconds, its loop is
		// ended from here and the result is false.
		static bool RunToEnd(Func<Form, bool> onForm)
		{
			bool ending = false;
			int ticks = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (ending && ++ticks == 40)
					EndLoop();
			};
			timer.Start();
			Ui.Answer(() => Ui.Call(typeof(frmActivation), "Main"), DialogResult.OK, f => ending |= onForm(f));
			timer.Stop();
			return ending && ticks < 40;
		}

		// Ends the running loop. Under Mono, Application.Exit can't end a loop whose form went while a
		// dialog's loop ran, so the loop's context lets go of that form first.
		static void EndLoop()
		{
			object thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic).GetProperty("Current").GetValue(null, null);
			Ui.Get<ApplicationContext>(thread, "context").MainForm = null;
			Application.Exit();
		}

		[Fact]
		public void RightClickOnLoginOffersLicenceChangeWhoseCancelEndsTheProgram()
		{
			Licence("Test", "21/08/2006", "InstallationType", 1, "DtCon", DateTime.Now.DayOfYear, "ProductExpDt", DateTime.Now.DayOfYear + 10);
			Assert.Equal(new object[] { "Change License...", true, true }, (object[])Apart(ChangeLicenceAndCancel));
		}

		// Starts the program, chooses Change License on the login form and clicks Cancel on the
		// activation form it opens.
		static void ChangeLicenceAndCancel()
		{
			string item = null;
			bool yetNotActivated = false;
			bool ended = RunToEnd(f =>
			{
				if (f is frmLogin)
				{
					// The menu's popup would wait for a real click; with no control to show it on, the
					// handler stops there with the menu set up, and its item is clicked once this returns.
					Assert.Throws<ArgumentException>(() => Ui.Call(f, "frmLogin_MouseDown", null, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0)));
					MenuItem change = f.ContextMenu.MenuItems[0];
					item = change.Text;
					f.BeginInvoke(new MethodInvoker(change.PerformClick));
					return false;
				}
				yetNotActivated = Ui.Get<bool>(f, "bYetNotActivated");
				Ui.Call(f, "btnCancel_Click");
				return true;
			});
			AppDomain.CurrentDomain.SetData("result", new object[] { item, yetNotActivated, ended });
		}

		[Fact]
		public void TrayFormHidesWhenMinimisedAndKeepsRunningServices()
		{
			Licence(Full);
			frmMain tray;
			using (frmLogin login = new frmLogin())
			{
				login.Show();
				tray = LogIn(login);
			}
			Ui.Minimise(tray);
			for (int i = 0; i < 100 && tray.Visible; i++)
				Ui.Wait();
			Assert.False(tray.Visible);
			Assert.True(Ui.Get<MenuItem>(tray, "mnuRestore").Enabled);
			Ui.Call(tray, "mnuRestore_Click");
			for (int i = 0; i < 100 && !tray.Visible; i++)
				Ui.Wait();
			Assert.True(tray.Visible);
			Assert.Equal(FormWindowState.Normal, tray.WindowState);
			Assert.False(Ui.Get<MenuItem>(tray, "mnuRestore").Enabled);

			ListBox running = Ui.Get<ListBox>(tray, "lstCurList");
			running.Items.Add("service");
			try
			{
				Assert.Equal(new[] { "Please stop the running services using Stop button" }, Ui.Answer(() => Ui.Call(tray, "mnuExit_Click")));
			}
			finally
			{
				running.Items.Clear();
				tray.Hide();
			}
		}

		[Fact]
		public void PredictionAndClassificationListTheirOwnConfigurations()
		{
			Licence(Full);
			string olup = Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUP", "listedp.xml");
			string oluc = Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUC", "listedc.xml");
			File.WriteAllText(olup, "");
			File.WriteAllText(oluc, "");
			try
			{
				frmMain tray = frmMain.fmain;
				ListBox list = Ui.Get<ListBox>(tray, "lstRemList");
				Ui.Get<RadioButton>(tray, "chkClassification").Checked = true;
				Assert.True(list.Items.Contains("listedc"));
				Assert.False(list.Items.Contains("listedp"));
				Ui.Get<RadioButton>(tray, "Prediction").Checked = true;
				Assert.True(list.Items.Contains("listedp"));
				Assert.False(list.Items.Contains("listedc"));
			}
			finally
			{
				File.Delete(olup);
				File.Delete(oluc);
			}
		}

		[Fact]
		public void NewEditAndDeleteWorkOnTheConfigurationsOfTheChosenMode()
		{
			Licence(Full);
			frmMain tray = frmMain.fmain;
			ListBox list = Ui.Get<ListBox>(tray, "lstRemList");
			string path = Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUC", "newclasses.xml");
			File.Delete(path);
			Ui.Get<RadioButton>(tray, "chkClassification").Checked = true;
			try
			{
				bool prediction = true;
				Assert.Empty(Ui.Answer(() => Ui.Call(tray, "btnAddNewConf_Click"), DialogResult.OK, f =>
				{
					PollingConfig.frmMain editor = (PollingConfig.frmMain)f;
					prediction = editor.m_bOlux;
					Assert.Empty(PollingConfigTests.Add(editor, PollingConfigTests.Model("classA.11M")));
					Assert.Empty(PollingConfigTests.Click(editor, "btnNextModel_Click"));
					PollingConfigTests.C<TextBox>(editor, "txtFileName").Text = "cls";
					Assert.Empty(PollingConfigTests.Click(editor, "btnNextOutput_Click"));
					Assert.Empty(PollingConfigTests.Save(editor, "newclasses"));
				}));
				Assert.False(prediction);
				Assert.True(File.Exists(path));
				Assert.True(list.Items.Contains("newclasses"));

				list.SelectedItem = "newclasses";
				string[] models = null;
				Ui.Answer(() => Ui.Call(tray, "edCnfg_Click"), DialogResult.OK, f =>
				{
					models = ((PollingConfig.frmMain)f).lstModelFiles.Items.Cast<string>().ToArray();
					f.Close();
				});
				Assert.Equal(new[] { PollingConfigTests.Model("classA.11M") }, models);

				list.SelectedItem = "newclasses";
				Assert.Equal(new[] { "Are you sure to delete \"newclasses\"" }, Ui.Answer(() => Ui.Call(tray, "btnDel_Click"), DialogResult.Yes));
				Assert.False(File.Exists(path));
				Assert.False(list.Items.Contains("newclasses"));
			}
			finally
			{
				File.Delete(path);
				Ui.Get<RadioButton>(tray, "Prediction").Checked = true;
			}
		}

		[Fact]
		public void ProductInfoShowsTheLicenceOfATrialInstallation()
		{
			Licence("Test", "21/08/2006", "InstallationType", 1, "SerialKeyInfo", "TRIAL-KEY-PLACEHOLDER");
			frmMain tray = frmMain.fmain;
			tray.Show();
			Form shown = null;
			Ui.Answer(() => tray.btnLicinfo_Click(null, EventArgs.Empty), DialogResult.OK, f =>
			{
				shown = f;
				// OK acts on the active form, so it is clicked once the dialog is active.
				for (int i = 0; i < 100 && Form.ActiveForm != f; i++)
					Ui.Wait();
				Ui.Get<Button>(f, "btnLicOk").PerformClick();
			});
			Assert.IsType<LicenseInformation>(shown);
			// The tray form works again after the dialog.
			Assert.True(tray.Enabled);
			tray.Hide();
		}
	}
}
