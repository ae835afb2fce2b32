/*
 * Drives the frmMain configuration editor by calling its event handlers by name through Ui,
 * answering the message boxes and file dialogs they open. It checks both the controls the form
 * shows and the Settings XML it writes. Each test goes through the model tab, the output tab, the
 * input tab and then save, in that order, because every Next handler checks its own tab before it
 * moves on. frmMain keeps static per-model lists that outlive any one form, so the constructor
 * empties them. The Edit helper fills them from a saved file before it loads the editor modally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using PollingConfig;
using Xunit;

namespace Tests
{
	// Each test starts as the program does: the configuration folders exist (the installer makes
	// them), the static per-model lists are empty, and the working directory is another folder
	// (as a shortcut may leave it).
	public class PollingConfigTests : IDisposable
	{
		/// <summary>
		/// Every configuration folder and every expected path in the asserts is built from the test
		/// host's startup folder, so the folders must sit beside the running assembly.
		/// </summary>
		static readonly string Bin = Application.StartupPath;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own random temp folder,
		/// which Dispose deletes recursively.
		/// </summary>
		readonly string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// Holds the paths handed out by Config. File.Delete does not throw for a missing file, so
		/// a test that never saves still cleans up.
		/// </summary>
		readonly List<string> configs = new List<string>();

		public PollingConfigTests()
		{
			// CreateDirectory does nothing for a folder that already exists. This makes four
			// subfolders for each of the two modes, eight in all.
			foreach (string mode in new[] { "OLUP", "OLUC" })
				foreach (string sub in new[] { "Input", "Output", "RunningConfiguration", "Move" })
					Directory.CreateDirectory(Path.Combine(Bin, "PollingConfigurationsfor" + mode, sub));
			Directory.CreateDirectory(tmp);
			// With the working directory moved off Bin, a path the form resolved relative to it
			// would land in Bin's parent, and the path asserts would catch it.
			Environment.CurrentDirectory = Path.GetDirectoryName(Bin);
			// These lists hold one entry per listed model. Entries left by an earlier test would
			// shift the indexes and the comma-joined values a save writes.
			frmMain.arrNumComps.Clear();
			frmMain.arrLowerlimit.Clear();
			frmMain.arrUpperlimit.Clear();
			frmMain.arrPcsplot.Clear();
		}

		public void Dispose()
		{
			// Restores the working directory before the temp folder is removed.
			Environment.CurrentDirectory = Bin;
			Directory.Delete(tmp, true);
			configs.ForEach(File.Delete);
		}

		internal static string Model(string name)
		{
			// GetFullPath resolves the "..", and the form lists and saves the full path. That is
			// why asserts compare with Model(...) and not the bare file name.
			return Path.GetFullPath(Path.Combine(Bin, "..", "stubs", "models", name));
		}

		// A configuration's path; any file there is removed now and when the test ends.
		string Config(bool olup, string name)
		{
			// Deleting first makes File.Exists checks and the replace prompt start from a known
			// state.
			string path = Path.Combine(Bin, olup ? "PollingConfigurationsforOLUP" : "PollingConfigurationsforOLUC", name + ".xml");
			File.Delete(path);
			configs.Add(path);
			return path;
		}

		static Settings Read(string path)
		{
			// Uses the same XmlSerializer type the form saves with, so tests check the values that
			// were written, not what the controls held.
			using (StreamReader reader = new StreamReader(path))
				return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
		}

		static frmMain Open(bool olup)
		{
			frmMain form = new frmMain();
			// True works in the OLUP folder and false in the OLUC folder, as the save tests show.
			form.m_bOlux = olup;
			form.Show();
			// Lets the Load and Shown handlers run before a test touches any control.
			Application.DoEvents();
			return form;
		}

		internal static T C<T>(frmMain form, string name)
		{
			// Fetches a named control or field of the form as T, including private ones such as
			// txtModelInfo and allSettings.
			return Ui.Get<T>(form, name);
		}

		// Presses a button; its message boxes are answered and returned.
		internal static List<string> Click(frmMain form, string handler, DialogResult answer = DialogResult.OK)
		{
			return Ui.Answer(() => Ui.Call(form, handler), answer);
		}

		// Presses a button that opens a file or folder dialog and picks the path in it.
		static List<string> Pick(frmMain form, string handler, string path)
		{
			// The third argument handles the dialog the handler opens: it selects path and accepts
			// with OK.
			return Ui.Answer(() => Ui.Call(form, handler), DialogResult.OK, d => Ui.Pick(d, path));
		}

		internal static List<string> Add(frmMain form, string model)
		{
			// An empty result means the model was accepted. Otherwise the result holds the refusal
			// message.
			return Pick(form, "btnADD_Click", model);
		}

		static string[] Items(ListControl list)
		{
			// Anything that is not a ListBox is cast to ComboBox, so passing any other ListControl
			// would throw.
			IEnumerable<object> items = list is ListBox ? ((ListBox)list).Items.Cast<object>() : ((ComboBox)list).Items.Cast<object>();
			// Items are compared by ToString. For the model list that is the full path; for
			// cboModelName it is only the file name.
			return items.Select(o => o.ToString()).ToArray();
		}

		// Types a limit into its box and leaves it, as a user does before pressing anything else.
		static List<string> Limit(frmMain form, string box, string text)
		{
			C<TextBox>(form, box).Text = text;
			// Leave is called directly because no focus change happens here. It is the step that
			// checks the text: "1e" returns "Invalid input format".
			return Ui.Answer(() => Ui.Call(form, box + "_Leave"));
		}

		// Model tab Next, the file prefix, Output tab Next.
		static void ToInputTab(frmMain form, string prefix)
		{
			// A Next that shows any message does not advance the tab. Index 2 is the input tab.
			Assert.Empty(Click(form, "btnNextModel_Click"));
			C<TextBox>(form, "txtFileName").Text = prefix;
			Assert.Empty(Click(form, "btnNextOutput_Click"));
			Assert.Equal(2, C<TabControl>(form, "tabConfiguration").SelectedIndex);
		}

		internal static List<string> Save(frmMain form, string name, DialogResult answer = DialogResult.OK)
		{
			C<TextBox>(form, "txtConfigFileName").Text = name;
			return Click(form, "btnSaveSettings_Click", answer);
		}

		[Fact]
		public void WindowOpensOnTheModelTabWithNoModels()
		{
			// A bare form, without Open, so the defaults are checked without setting m_bOlux.
			using (frmMain form = new frmMain())
			{
				form.Show();
				Application.DoEvents();

				Assert.Equal(0, Ui.Get<TabControl>(form, "tabConfiguration").SelectedIndex);
				Assert.Equal(Tab.Model, Ui.Get<Tab>(form, "m_eCurTab"));
				Assert.Empty(form.lstModelFiles.Items);
			}
		}

		[Fact]
		public void AddModelListsAValidModelAndRefusesOthers()
		{
			// A file with a model extension but text content, which the form must reject.
			string junk = Path.Combine(tmp, "notes.41M");
			File.WriteAllText(junk, "not a model");
			using (frmMain form = Open(true))
			{
				Assert.Empty(Add(form, Model("protein.41M")));
				Assert.Equal(new[] { Model("protein.41M") }, Items(form.lstModelFiles));
				string info = C<TextBox>(form, "txtModelInfo").Text;
				Assert.Contains("MODEL FILE NAME \t:" + Model("protein.41M"), info);
				Assert.Contains("CALIBRATION METHOD \t:PCR", info);
				Assert.Contains("Y-VARIABLES\t\t:Protein", info);
				Assert.Contains("NUMBER OF X-VAR\t\t:8", info);

				// Three refusals in turn: content that is not a model, a model of another kind,
				// and a path already in the list. None of them grows the list.
				Assert.Equal(new[] { "Selected file is not a valid file" }, Add(form, junk));
				Assert.Equal(new[] { "Incompatible model File Selected" }, Add(form, Model("fat.42M")));
				Assert.Equal(new[] { "Selected model file already exists in the list." }, Add(form, Model("protein.41M")));
				Assert.Single(form.lstModelFiles.Items);

				// Adding a model selects it (index 1 here) and shows its info. NumOfPCs keeps one
				// value per model, starting at 3, so two models give "3,3".
				Assert.Empty(Add(form, Model("moisture.43D")));
				Assert.Equal(new[] { Model("protein.41M"), Model("moisture.43D") }, Items(form.lstModelFiles));
				Assert.Equal(new[] { "protein.41M", "moisture.43D" }, Items(C<ComboBox>(form, "cboModelName")));
				Assert.Equal(1, form.lstModelFiles.SelectedIndex);
				Assert.Contains("Y-VARIABLES\t\t:Moisture", C<TextBox>(form, "txtModelInfo").Text);
				Assert.Equal("3,3", C<Settings>(form, "allSettings").Output.NumOfPCs);
			}
		}

		// The engine wrappers report a failed call as one: a file that is no model leaves no model
		// loaded, and there are no results before a prediction or classification.
		[Fact]
		public void EngineWrappersReportAFailedCallAsAFailure()
		{
			string junk = Path.Combine(tmp, "notes.41M");
			File.WriteAllText(junk, "not a model");
			Olux.TModelInfo info;
			Olux.ResultMatrix result;
			Olup32Dll predictor = new Olup32Dll(Bin);
			// A non-zero return is a failure. DLL_NO_MODEL_LOADED then shows that nothing stayed
			// loaded.
			Assert.NotEqual(0, predictor.SelectModelFile(junk));
			Assert.Equal(Olux.DLL_NO_MODEL_LOADED, predictor.getCurrentModelInfo(out info));
			Assert.NotEqual(0, predictor.GetResultMatrix(Olux.MatrixID.MID_YPREDICTED, out result));

			Oluc32Dll classifier = new Oluc32Dll(Bin);
			// The codes are stored inside the lambda because Ui.Answer runs both calls while it
			// collects the classifier's message boxes in call order.
			long[] codes = new long[2];
			Assert.Equal(new[] { "Bad file type specified", "Required setting/value undefined" }, Ui.Answer(() =>
			{
				codes[0] = classifier.SelectModelFile(junk);
				codes[1] = classifier.GetResultMatrix(Olux.MatrixID.MID_MEMBERS, out result);
			}));
			// The long literal makes the search compare long values, which is what codes holds.
			Assert.DoesNotContain(0L, codes);
			Assert.False(classifier.isModelFileLoaded());
		}

		[Fact]
		public void SelectShowsTheModelSetMscPathOnlyForDModelsAndRemoveDropsIt()
		{
			// A byte copy under another name is accepted as a separate entry, so duplicates are
			// judged by path, not by content.
			string copy = Path.Combine(tmp, "protein2.41M");
			File.Copy(Model("protein.41M"), copy);
			using (frmMain form = Open(true))
			{
				foreach (string model in new[] { Model("protein.41M"), Model("moisture.43D"), copy })
					Assert.Empty(Add(form, model));
				TextBox info = C<TextBox>(form, "txtModelInfo"), msc = C<TextBox>(form, "txtSetMscPath");
				Button setPath = C<Button>(form, "btnSetPath");

				// btnSetPath is enabled only for the .43D model. The picked path is kept per
				// model: moving to protein blanks the box, and moving back restores tmp.
				form.lstModelFiles.SelectedIndex = 1;
				Assert.Contains("Moisture", info.Text);
				Assert.True(setPath.Enabled);
				Assert.Empty(Pick(form, "btnSetPath_Click", tmp));
				Assert.Equal(tmp, msc.Text);

				form.lstModelFiles.SelectedIndex = 0;
				Assert.Contains("Protein", info.Text);
				Assert.False(setPath.Enabled);
				Assert.Equal("", msc.Text);
				form.lstModelFiles.SelectedIndex = 1;
				Assert.Equal(tmp, msc.Text);

				form.lstModelFiles.SelectedIndex = 0;
				// Removing protein drops its entry from the per-model lists: arrPcsplot goes from
				// 3 to 2 entries, and NumOfPCs stays "3,3" for the two models left. Moisture's MSC
				// path moves with it to index 0.
				Assert.Empty(Click(form, "btnRemove_Click"));
				Assert.Equal(new[] { Model("moisture.43D"), copy }, Items(form.lstModelFiles));
				Assert.Equal(new[] { "moisture.43D", "protein2.41M" }, Items(C<ComboBox>(form, "cboModelName")));
				Assert.Equal(2, frmMain.arrPcsplot.Count);
				Assert.Equal("3,3", C<Settings>(form, "allSettings").Output.NumOfPCs);
				form.lstModelFiles.SelectedIndex = 0;
				Assert.Equal(tmp, msc.Text);

				// With no selection, Remove only reports an error.
				form.lstModelFiles.SelectedIndex = -1;
				Assert.Equal(new[] { "Model file not selected" }, Click(form, "btnRemove_Click"));
			}
		}

		[Fact]
		public void OutputTabKeepsEachModelsSettingsAndChecksPrefixAndLimits()
		{
			string path = Config(true, "limits");
			using (frmMain form = Open(true))
			{
				Add(form, Model("protein.41M"));
				Add(form, Model("moisture.43D"));
				form.lstModelFiles.SelectedIndex = 0;
				Assert.Empty(Click(form, "btnNextModel_Click"));
				TabControl tabs = C<TabControl>(form, "tabConfiguration");
				Assert.Equal(1, tabs.SelectedIndex);
				// The default output folder is joined with a backslash, the same way the form
				// builds it.
				Assert.Equal(Bin + @"\PollingConfigurationsforOLUP\Output", C<TextBox>(form, "txtOutputLocation").Text);
				Assert.Equal("ASCII", C<ListBox>(form, "lstOutputFormat").SelectedItem);
				Assert.Equal(6, C<NumericUpDown>(form, "numericDecimal").Value);
				Assert.True(C<RadioButton>(form, "rdBNumeric").Checked);
				Assert.Equal(2, form.numResultLevel.Value);

				// Number of PCs, PC to plot and limits belong to the model chosen in the combo.
				ComboBox model = C<ComboBox>(form, "cboModelName");
				NumericUpDown pcs = C<NumericUpDown>(form, "numPCs"), plot = C<NumericUpDown>(form, "numPcsPlot");
				// Shows PCs, PC to plot and lower..upper as one string. "3 3 .." is the default
				// with empty limits.
				Func<string> shown = () => pcs.Value + " " + plot.Value + " " + C<TextBox>(form, "txtLowerLimit").Text + ".." + C<TextBox>(form, "txtUpperLimit").Text;
				Assert.Equal("3 3 ..", shown());
				// Trace: model 0 gets 2 PCs, plot 1 and limits 5..15. Model 1 gets 4 PCs, keeps
				// plot 3 and gets 1..1. Switching back shows model 0's "2 1 5..15", and save later
				// catches model 1's equal limits.
				pcs.Value = 2;
				plot.Value = 1;
				Limit(form, "txtLowerLimit", "5");
				Limit(form, "txtUpperLimit", "15");
				model.SelectedIndex = 1;
				Assert.Equal("3 3 ..", shown());
				pcs.Value = 4;
				Limit(form, "txtLowerLimit", "1");
				Limit(form, "txtUpperLimit", "1");
				model.SelectedIndex = 0;
				Assert.Equal("2 1 5..15", shown());
				Assert.Equal(new[] { "Invalid input format" }, Limit(form, "txtUpperLimit", "1e"));
				Limit(form, "txtUpperLimit", "15");
				KeyPressEventArgs key = new KeyPressEventArgs('a');
				// A letter sets Handled, so the key is swallowed. The sender is passed as null.
				Ui.Call(form, "txtLowerLimit_KeyPress", null, key);
				Assert.True(key.Handled);

				// The base folder holds the configurations and is refused as output folder.
				Assert.Equal(new[] { "Please select a different location to save the result file" },
					Pick(form, "btnNextOutputBrowse_Click", Path.Combine(Bin, "PollingConfigurationsforOLUP")));
				// A refused pick also clears the output box.
				Assert.Equal("", C<TextBox>(form, "txtOutputLocation").Text);
				Assert.Empty(Pick(form, "btnNextOutputBrowse_Click", tmp));
				Assert.Equal(tmp, C<TextBox>(form, "txtOutputLocation").Text);

				// The prefix: letters only, at most 12, not empty.
				string[][] prefixes = {
					new[] { "run1", "Enter alphabets only as a file preFix" },
					new[] { "abcdefghijklm", "Enter upto 12 valid character" },
					new[] { "", "Enter File Prefix" } };
				// Each bad prefix shows its own message and keeps the Output tab (index 1).
				foreach (string[] prefix in prefixes)
				{
					C<TextBox>(form, "txtFileName").Text = prefix[0];
					Assert.Equal(new[] { prefix[1] }, Click(form, "btnNextOutput_Click"));
					Assert.Equal(1, tabs.SelectedIndex);
				}

				// Exactly 12 letters, the upper bound of the prefix rule, is accepted.
				C<TextBox>(form, "txtFileName").Text = "abcdefghijkl";
				C<ListBox>(form, "lstOutputFormat").SelectedItem = "XML";
				C<NumericUpDown>(form, "numericDecimal").Value = 3;
				// The radio text previews a number at the chosen precision: 3 decimals gives
				// "12345.123".
				Assert.Equal("12345.123", C<RadioButton>(form, "rdBNumeric").Text);
				C<RadioButton>(form, "rdBExponential").Checked = true;
				form.numResultLevel.Value = 1;
				CheckedListBox matrices = C<CheckedListBox>(form, "clstOutputMatrices");
				// Result level 1 checks these three matrices. The classification test shows that
				// level 4 checks six.
				Assert.Equal(new[] { "Y - Predicted", "Scores", "Leverages" }, matrices.CheckedItems.Cast<string>());
				Assert.Empty(Click(form, "btnNextOutput_Click"));
				Assert.Equal(2, tabs.SelectedIndex);

				// Save refuses lower >= upper and shows that model on the Output tab.
				Assert.Equal(new[] { "Lower limit cannot be greater than or equal to upper limit" }, Save(form, "limits"));
				Assert.Equal(1, tabs.SelectedIndex);
				Assert.Equal(1, model.SelectedIndex);
				Assert.False(File.Exists(path));
				Limit(form, "txtUpperLimit", "3");
				// Returns to the input tab by index before trying to save again.
				tabs.SelectedIndex = 2;
				Assert.Empty(Save(form, "limits"));
			}
			// Read only after the using block has disposed the form. Per-model fields join in list
			// order: protein's 2/1/5/15 first, then moisture's 4/3/1/3.
			Settings saved = Read(path);
			Assert.Equal(tmp, saved.Output.Directory);
			Assert.Equal("abcdefghijkl", saved.Output.FilePrefix);
			Assert.Equal("XML", saved.Output.Format);
			Assert.Equal(3u, saved.Output.Ndecimalplaces);
			Assert.True(saved.Output.bExponential);
			Assert.Equal(1u, saved.Output.ResultLevel);
			Assert.Equal("2,4", saved.Output.NumOfPCs);
			Assert.Equal("1,3", saved.Output.PcsPlot);
			Assert.Equal("5,1", saved.Limit.LowerLimit);
			Assert.Equal("15,3", saved.Limit.UpperLimit);
		}

		[Fact]
		public void InputTabAndSaveWriteTheConfigurationUnderAValidFreeName()
		{
			string path = Config(true, "moisture1");
			string running = Path.Combine(Bin, @"PollingConfigurationsforOLUP", "RunningConfiguration", "busy.xml");
			string input = Path.Combine(tmp, "in"), move = Path.Combine(tmp, "move");
			using (frmMain form = Open(true))
			{
				Add(form, Model("moisture.43D"));
				Pick(form, "btnSetPath_Click", tmp);
				ToInputTab(form, "moist");
				Assert.Equal(Bin + @"\PollingConfigurationsforOLUP\Input", C<TextBox>(form, "textInputdir").Text);
				Assert.Equal(Bin + @"\PollingConfigurationsforOLUP\Move", C<TextBox>(form, "textMovetoDir").Text);
				// The import formats must match the dll elements of UDI\DllInfo.xml, in the same
				// order.
				string[] formats = XDocument.Load(Path.Combine(Bin, "UDI", "DllInfo.xml")).Descendants("dll").Select(e => e.Value).ToArray();
				Assert.Equal(formats, Items(C<ListBox>(form, "lstImportFile")));

				Assert.Empty(Pick(form, "btnInputDir_Click", input));
				Assert.Empty(Pick(form, "btnmovetoDir_Click", move));
				C<TextBox>(form, "TypeTxt").Text = "NIR";
				C<TextBox>(form, "XUNITtxt").Text = "nm";
				C<TextBox>(form, "Firstxtxt").Text = "1100";
				C<TextBox>(form, "Lastxtxt").Text = "1800";
				C<TextBox>(form, "Pointstxt").Text = "8";
				C<NumericUpDown>(form, "rdPollingInterval").Value = 15;

				// Name rules; a name in RunningConfiguration is in use; an existing one is replaced
				// only on Yes.
				Assert.Equal(new[] { "Please enter a name for the configuration file." }, Save(form, ""));
				Assert.Equal(new[] { "Enter alphanumeric only as configuration file name" }, Save(form, "my job"));
				Assert.Equal(new[] { "Enter upto 12 character as configuration file name" }, Save(form, "moisturejob13"));
				// An empty file in RunningConfiguration makes "busy" count as in use. It is
				// deleted in finally so other tests never see it.
				File.WriteAllText(running, "");
				try
				{
					Assert.Equal(new[] { "The configuration file is already exists,Please choose another name" }, Save(form, "busy"));
				}
				finally
				{
					File.Delete(running);
				}
				// Answering No keeps "old" and leaves the form open. Answering Yes replaces the
				// file and disposes the form.
				File.WriteAllText(path, "old");
				Assert.Equal(new[] { "Do you want to replace existing file?" }, Save(form, "moisture1", DialogResult.No));
				Assert.Equal("old", File.ReadAllText(path));
				Assert.False(form.IsDisposed);
				Assert.Equal(new[] { "Do you want to replace existing file?" }, Save(form, "moisture1", DialogResult.Yes));
				Assert.True(form.IsDisposed);
			}
			Settings saved = Read(path);
			Assert.Equal("1.0", saved.Version);
			Assert.False(saved.bSingle);
			Assert.Equal(Model("moisture.43D"), saved.ModelFile);
			Assert.Equal(tmp, saved.SetMscpath);
			Assert.Equal(input, saved.Input.Directory);
			Assert.Equal(move, saved.Input.MoveToDir);
			Assert.Equal("ASCII", saved.Input.Format);
			Assert.Equal(15u, saved.Input.PollingInterval);
			// Joins the five spectral fields so they are checked in one assert.
			Assert.Equal("NIR nm 1100 1800 8", string.Join(" ", saved.Input.Type, saved.Input.XUnit, saved.Input.FirstX, saved.Input.LastX, saved.Input.Points));
		}

		[Fact]
		public void ClassificationModeTakesClassModelsAndSavesIntoTheOlucFolder()
		{
			// Both folders' paths are registered, so both are cleaned up and the OLUP one can be
			// shown to stay absent.
			string path = Config(false, "classes"), prediction = Config(true, "classes");
			using (frmMain form = Open(false))
			{
				Assert.Empty(Add(form, Model("classA.11M")));
				// Classification model info uses its own layout, and its duplicate message has no
				// full stop.
				Assert.Contains("Calibration Method :\tPCA", C<TextBox>(form, "txtModelInfo").Text);
				Assert.Contains("Selected file is not a valid file", Add(form, Model("fat.42M")));
				Assert.Empty(Add(form, Model("classB.11M")));
				Assert.Equal(new[] { "Selected model file already exists in the list" }, Add(form, Model("classB.11M")));
				form.lstModelFiles.SelectedIndex = 0;
				Assert.Contains("classA.11M", C<TextBox>(form, "txtModelInfo").Text);

				Assert.Empty(Click(form, "btnNextModel_Click"));
				// Classification shows a significance level in place of the limit boxes.
				Assert.True(C<GroupBox>(form, "grpSignificaneLevel").Visible);
				Assert.False(C<GroupBox>(form, "grpLimit").Visible);
				ComboBox significance = C<ComboBox>(form, "lstLimit");
				Assert.Equal("5.0%", significance.SelectedItem);
				// Moving from the default 5.0% to 0.5% is saved as iLimitIndex 1.
				significance.SelectedItem = "0.5%";
				form.numResultLevel.Value = 4;
				Assert.Equal(6, C<CheckedListBox>(form, "clstOutputMatrices").CheckedItems.Count);
				C<TextBox>(form, "txtFileName").Text = "cls";
				Assert.Empty(Click(form, "btnNextOutput_Click"));
				Assert.Empty(Save(form, "classes"));
			}
			Assert.False(File.Exists(prediction));
			Settings saved = Read(path);
			// ModelFile joins both paths in list order. NumOfPCs holds a single value, and the
			// input folder keeps its OLUC default because the input tab was never changed.
			Assert.Equal(Model("classA.11M") + "," + Model("classB.11M"), saved.ModelFile);
			Assert.Equal(1, saved.Output.iLimitIndex);
			Assert.Equal(4u, saved.Output.ResultLevel);
			Assert.Equal("2", saved.Output.NumOfPCs);
			Assert.Equal(Bin + @"\PollingConfigurationsforOLUC\Input", saved.Input.Directory);
		}

		// Opens a saved configuration in the editor as the tray program's Edit does, and runs
		// whileShown in the modal editor.
		static long Edit(string path, string name, Action<frmMain> whileShown)
		{
			Settings settings = Read(path);
			using (frmMain form = new frmMain())
			{
				form.SetConfgMode(true);
				form.Nextchange = false;
				frmMain.arrNumComps.Clear();
				frmMain.arrLowerlimit.Clear();
				frmMain.arrUpperlimit.Clear();
				frmMain.arrPcsplot.Clear();
				// Comma fields such as "2,4" split into one entry per model, filling the static
				// lists before setInfo loads the settings.
				frmMain.arrNumComps.AddRange(settings.Output.NumOfPCs.Split(','));
				frmMain.arrLowerlimit.AddRange(settings.Limit.LowerLimit.Split(','));
				frmMain.arrUpperlimit.AddRange(settings.Limit.UpperLimit.Split(','));
				frmMain.arrPcsplot.AddRange(settings.Output.PcsPlot.Split(','));
				long result = 0;
				// Message boxes shown while loading are captured. A non-zero result means the load
				// failed, and the editor is then never shown.
				List<string> messages = Ui.Answer(() => result = form.setInfo(settings, true));
				if (result != 0)
				{
					// errcode is static on frmMain, so callers that reach this branch must reset
					// it afterwards.
					Assert.Equal(10, frmMain.errcode);
					Assert.Contains("The required model file " + settings.ModelFile.Split(',')[0] + " could not be loaded. " +
						"Please check if the file exists in the path.", messages);
					return result;
				}
				Assert.Empty(messages);
				// Fills the input tab with the configuration's name and import format before the
				// dialog opens.
				form.inputtab(name, settings.Input.Format);
				Exception error = null;
				// ShowDialog blocks, so whileShown runs from the dialog handler while the form is
				// modal. The error is caught and stored, the form is closed either way, and the
				// error is rethrown once ShowDialog returns.
				Assert.Empty(Ui.Answer(() => form.ShowDialog(), DialogResult.OK, f =>
				{
					try
					{
						whileShown(form);
					}
					catch (Exception e)
					{
						error = e;
					}
					// A save in edit mode already hides the form, so Close is needed only when it
					// is still showing.
					if (form.Visible)
						form.Close();
				}));
				if (error != null)
					throw error;
				return result;
			}
		}

		[Fact]
		public void EditModeLoadsASavedConfigurationAndSaveAsWritesIt()
		{
			Settings settings = new Settings();
			settings.ModelFile = Model("protein.41M") + "," + Model("moisture.43D");
			// The MSC path is kept per model: it is empty for protein and tmp for moisture.
			settings.SetMscpath = "," + tmp;
			settings.bSingle = false;
			settings.Input.Format = "ASCII";
			settings.Input.Directory = Path.Combine(tmp, "in");
			settings.Input.MoveToDir = Path.Combine(tmp, "move");
			settings.Input.PollingInterval = 9;
			settings.Input.Type = "NIR";
			settings.Output.Format = "HTML";
			settings.Output.Directory = tmp;
			settings.Output.FilePrefix = "edit";
			settings.Output.NumOfPCs = "2,4";
			settings.Output.PcsPlot = "1,3";
			settings.Output.ResultLevel = 1;
			settings.Output.Ndecimalplaces = 4;
			settings.Output.bExponential = true;
			settings.Output.Filters.XVar = settings.Output.Filters.YVar = "ALL";
			settings.Limit.LowerLimit = "5,1";
			settings.Limit.UpperLimit = "15,3";
			string path = Config(true, "edited"), copy = Config(true, "copied");
			using (StreamWriter writer = new StreamWriter(path))
				new XmlSerializer(typeof(Settings)).Serialize(writer, settings);

			// Zero means setInfo loaded the file and the editor ran.
			Assert.Equal(0L, Edit(path, "edited", form =>
			{
				// In edit mode the save button reads "&Save As".
				Assert.Equal("&Save As", C<Button>(form, "btnSaveSettings").Text);
				Assert.Equal(settings.ModelFile.Split(','), Items(form.lstModelFiles));
				Assert.Contains("Protein", C<TextBox>(form, "txtModelInfo").Text);
				form.lstModelFiles.SelectedIndex = 1;
				Assert.Equal(tmp, C<TextBox>(form, "txtSetMscPath").Text);

				Assert.Empty(Click(form, "btnNextModel_Click"));
				Assert.Equal(tmp, C<TextBox>(form, "txtOutputLocation").Text);
				Assert.Equal("edit", C<TextBox>(form, "txtFileName").Text);
				Assert.Equal("HTML", C<ListBox>(form, "lstOutputFormat").SelectedItem);
				Assert.Equal(4, C<NumericUpDown>(form, "numericDecimal").Value);
				Assert.True(C<RadioButton>(form, "rdBExponential").Checked);
				Assert.Equal(1, form.numResultLevel.Value);
				ComboBox model = C<ComboBox>(form, "cboModelName");
				Func<string> shown = () => C<NumericUpDown>(form, "numPCs").Value + " " + C<NumericUpDown>(form, "numPcsPlot").Value + " " +
					C<TextBox>(form, "txtLowerLimit").Text + ".." + C<TextBox>(form, "txtUpperLimit").Text;
				// The combo follows the list selection made above, so model 1's values (4 PCs,
				// plot 3, limits 1..3) show first.
				Assert.Equal("4 3 1..3", shown());
				model.SelectedIndex = 0;
				Assert.Equal("2 1 5..15", shown());
				C<TextBox>(form, "txtFileName").Text = "again";
				Assert.Empty(Click(form, "btnNextOutput_Click"));

				Assert.Equal(settings.Input.Directory, C<TextBox>(form, "textInputdir").Text);
				Assert.Equal(settings.Input.MoveToDir, C<TextBox>(form, "textMovetoDir").Text);
				Assert.Equal("ASCII", C<ListBox>(form, "lstImportFile").SelectedItem);
				Assert.Equal(9, C<NumericUpDown>(form, "rdPollingInterval").Value);
				Assert.Equal("NIR", C<TextBox>(form, "TypeTxt").Text);
				// The name box is prefilled with the name passed to inputtab. Saving as "copied"
				// writes the second path and hides the form.
				Assert.Equal("edited", C<TextBox>(form, "txtConfigFileName").Text);
				Assert.Empty(Save(form, "copied"));
				Assert.False(form.Visible);
			}));
			Settings saved = Read(copy);
			Assert.Equal(settings.ModelFile, saved.ModelFile);
			Assert.Equal(settings.SetMscpath, saved.SetMscpath);
			Assert.Equal("again", saved.Output.FilePrefix);
			// Fields are joined so one assert covers them. bool formats as "True".
			Assert.Equal("HTML 4 True 1", string.Join(" ", saved.Output.Format, saved.Output.Ndecimalplaces, saved.Output.bExponential, saved.Output.ResultLevel));
			Assert.Equal("2,4 1,3 5,1 15,3", string.Join(" ", saved.Output.NumOfPCs, saved.Output.PcsPlot, saved.Limit.LowerLimit, saved.Limit.UpperLimit));
			Assert.Equal(9u, saved.Input.PollingInterval);
			Assert.Equal(settings.Input.Directory, saved.Input.Directory);

			// A configuration whose model is gone is refused with errcode 10.
			settings.ModelFile = Path.Combine(tmp, "gone.41M");
			using (StreamWriter writer = new StreamWriter(path))
				new XmlSerializer(typeof(Settings)).Serialize(writer, settings);
			try
			{
				// The empty action is never run, because the editor is not shown when loading
				// fails.
				Assert.Equal(10L, Edit(path, "edited", form => { }));
			}
			finally
			{
				// Resets the static errcode so later tests start from zero.
				frmMain.errcode = 0;
			}
		}
	}
}
