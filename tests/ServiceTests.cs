using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OLUPSysTray;
using Settings = PollingConfig.Settings;
using Xunit;

namespace Tests
{
	// Services started from the tray form: they poll their input folder, run the engine and write
	// the results. The working directory is another folder, as a shortcut may leave it.
	public partial class ServiceTests : IDisposable
	{
		readonly string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly frmMain tray = frmMain.fmain;
		string config;
		// The upper limits Configure sets (none when null).
		string upperLimits;

		public ServiceTests()
		{
			SysTrayTests.Licence(SysTrayTests.Full);
			foreach (string folder in new[] { "in", "out", "move" })
				Directory.CreateDirectory(Path.Combine(tmp, folder));
			Environment.CurrentDirectory = Path.GetDirectoryName(Application.StartupPath);
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = Application.StartupPath;
			Directory.Delete(tmp, true);
			if (config == null)
				return;
			File.Delete(config);
			File.Delete(Path.Combine(Path.GetDirectoryName(config), "RunningConfiguration", Path.GetFileName(config)));
		}

		// A model's "key values" line.
		static string[] ModelLine(string model, string key)
		{
			return File.ReadAllLines(PollingConfigTests.Model(model)).First(l => l.StartsWith(key + " ")).Split(' ').Skip(1).ToArray();
		}

		// A sheet of a saved workbook, read through NPOI.
		static ISheet Sheet(string file, int index)
		{
			using (FileStream stream = File.OpenRead(file))
				return new HSSFWorkbook(stream).GetSheetAt(index);
		}

		// Saves a configuration of the given models as the editor would, and selects its mode.
		void Configure(bool olup, string name, string format, uint level, params string[] models)
		{
			Settings settings = new Settings();
			settings.Version = "1.0";
			settings.ModelFile = string.Join(",", models.Select(PollingConfigTests.Model));
			settings.SetMscpath = new string(',', models.Length - 1);
			settings.bSingle = false;
			settings.Input.Format = "ASCII";
			settings.Input.Directory = Path.Combine(tmp, "in");
			settings.Input.MoveToDir = Path.Combine(tmp, "move");
			settings.Input.PollingInterval = 1;
			settings.Output.Format = format;
			settings.Output.Directory = Path.Combine(tmp, "out");
			settings.Output.FilePrefix = "res";
			settings.Output.NumOfPCs = olup ? string.Join(",", models.Select(m => "2")) : "2";
			settings.Output.PcsPlot = settings.Output.NumOfPCs;
			settings.Output.ResultLevel = level;
			settings.Output.Ndecimalplaces = 4;
			settings.Output.iLimitIndex = 3;
			settings.Limit.LowerLimit = settings.SetMscpath;
			settings.Limit.UpperLimit = upperLimits ?? settings.SetMscpath;
			config = Path.Combine(Application.StartupPath, olup ? "PollingConfigurationsforOLUP" : "PollingConfigurationsforOLUC", name + ".xml");
			using (StreamWriter writer = new StreamWriter(config))
				new XmlSerializer(typeof(Settings)).Serialize(writer, settings);
			// Choosing the mode lists its configurations.
			Ui.Get<RadioButton>(tray, olup ? "chkClassification" : "Prediction").Checked = true;
			Ui.Get<RadioButton>(tray, olup ? "Prediction" : "chkClassification").Checked = true;
		}

		// Starts the selected configuration under the batch name; returns the messages shown.
		string[] Start(string name, string batch)
		{
			Ui.Get<ListBox>(tray, "lstRemList").SelectedItem = name;
			Ui.Get<TextBox>(tray, "BatchName").Text = batch;
			return Ui.Answer(() => Ui.Call(tray, "btnStart_Click")).ToArray();
		}

		void Stop(string name)
		{
			Ui.Get<ListBox>(tray, "lstCurList").SelectedItem = name;
			Ui.Answer(() => tray.btnStopService_Click(null, EventArgs.Empty));
		}

		// Waits until the service has moved the given number of input files away.
		void WaitForMoved(int files)
		{
			for (int i = 0; i < 1500 && Directory.GetFiles(Path.Combine(tmp, "move")).Length < files; i++)
				Ui.Wait();
			Assert.Equal(files, Directory.GetFiles(Path.Combine(tmp, "move")).Length);
		}

		[Fact]
		public void PredictionServiceWritesEachModelsResultsAndMovesTheInputAway()
		{
			Configure(true, "predsvc", "ASCII", 2, "protein.41M", "moisture.43D");
			string mean = string.Join("\t", ModelLine("protein.41M", "xmean"));
			File.WriteAllText(Path.Combine(tmp, "in", "first.txt"), mean + "\n" + mean.Replace("\t", ",") + "\n1 2 3\n");
			File.WriteAllText(Path.Combine(tmp, "in", "second.txt"), mean + "\n");
			File.WriteAllText(Path.Combine(tmp, "in", "unusable.txt"), "no numbers here\n");

			Assert.Equal(new[] { "Enter alphabets or alphanumerics only as a batch name" }, Start("predsvc", "2024"));
			Assert.Empty(Start("predsvc", "batchA"));
			Assert.True(File.Exists(Path.Combine(Application.StartupPath, "PollingConfigurationsforOLUP", "RunningConfiguration", "predsvc.xml")));
			Assert.Contains("predsvc", Ui.Get<ListBox>(tray, "lstCurList").Items.Cast<string>());
			Assert.StartsWith("predsvc", tray.statusBar.Panels[0].Text);
			WaitForMoved(3);
			Stop("predsvc");

			Assert.True(File.Exists(config));
			Assert.Equal(0, tray.statusBar.Panels.Count);
			string[] results = Directory.GetFiles(Path.Combine(tmp, "out"), "res_batchA_*.txt").OrderBy(f => f).ToArray();
			Assert.Equal(4, results.Length);
			// A sample at the model's X means is predicted as the model's Y mean.
			string protein = File.ReadAllText(results.First(f => f.Contains("_1_") && f.EndsWith("_first.txt.txt")));
			Assert.Contains("Y-Predicted", protein);
			Assert.Contains(float.Parse(ModelLine("protein.41M", "ymean")[0]).ToString("f4"), protein);
			Assert.Contains("Line 3: 3 values, the model takes 8", File.ReadAllText(Path.Combine(tmp, "out", "ResultSummary.txt")));
			Assert.Contains("Model File Name\t" + PollingConfigTests.Model("moisture.43D"), File.ReadAllText(results.First(f => f.Contains("_2_") && f.EndsWith("_second.txt.txt"))));
		}
		// Runs input files (the sample twice in each) through a started service and stops it;
		// returns the result files.
		string[] RunOnce(string name, string sample, int files = 1)
		{
			foreach (string f in Directory.GetFiles(Path.Combine(tmp, "out")).Concat(Directory.GetFiles(Path.Combine(tmp, "move"))))
				File.Delete(f);
			for (int i = 1; i <= files; i++)
				File.WriteAllText(Path.Combine(tmp, "in", "sample" + i + ".txt"), sample + "\n" + sample + "\n");
			Assert.Empty(Start(name, "batchB"));
			WaitForMoved(files);
			Stop(name);
			return Directory.GetFiles(Path.Combine(tmp, "out"), "res_*");
		}

		// The engine wrappers report a failed call as one: a missing model leaves no model loaded,
		// there are no results before a prediction or classification, and an engine that isn't in
		// the folder given isn't loaded.
		[Fact]
		public void EngineWrappersReportAFailedCallAsAFailure()
		{
			string missing = Path.Combine(tmp, "missing.41M");
			PollingConfig.Olux.ResultMatrix result;
			Olup32Dll predictor = new Olup32Dll(Application.StartupPath);
			Oluc32Dll classifier = new Oluc32Dll(Application.StartupPath);
			long[] codes = new long[4];
			Assert.Equal(new[] { "Error during file I/O", "Required setting/value undefined", "Error during file I/O", "Required setting/value undefined" }, Ui.Answer(() =>
			{
				codes[0] = predictor.SelectModelFile(missing);
				codes[1] = predictor.GetResultMatrix(PollingConfig.Olux.MatrixID.MID_YPREDICTED, out result);
				codes[2] = classifier.SelectModelFile(missing);
				codes[3] = classifier.GetResultMatrix(PollingConfig.Olux.MatrixID.MID_MEMBERS, out result);
			}));
			Assert.DoesNotContain(0L, codes);
			Assert.False(predictor.isModelFileLoaded());

			Olup32Dll elsewhere = new Olup32Dll(tmp);
			Assert.Equal(0u, elsewhere.GetModule());
			Assert.Equal((long)PollingConfig.Olux.DLL_NOT_LOADED, elsewhere.SetMscPath(""));
		}

		[Fact]
		public void StartRefusesAConfigurationWhoseModelIsMissing()
		{
			Configure(true, "nomodel", "ASCII", 0, "protein.41M", "missing.41M");
			Assert.Equal(new[] { "Selected model file in the configuration file does not exist at specified location" }, Start("nomodel", "batchC"));
			Assert.Empty(Ui.Get<ListBox>(tray, "lstCurList").Items);
			Assert.True(File.Exists(config));
			// Start stays enabled for another configuration.
			Assert.True(Ui.Get<Button>(tray, "btnStart").Enabled);
		}

		[Fact]
		public void EachOutputFormatWritesItsResultFile()
		{
			string mean = string.Join(" ", ModelLine("protein.41M", "xmean"));
			string ymean = float.Parse(ModelLine("protein.41M", "ymean")[0]).ToString("f4");

			// An XML result holds the matrices of its own level, not those of an earlier result.
			Configure(true, "formats", "XML", 2, "protein.41M");
			RunOnce("formats", mean);
			Configure(true, "formats", "XML", 1, "protein.41M");
			XDocument xml = XDocument.Load(RunOnce("formats", mean).Single());
			Assert.Equal(new[] { "Y-Predicted", "Scores", "Leverages" }, xml.Descendants("ResultMatrix").Where(m => m.Attribute("Name") != null).Select(m => (string)m.Attribute("Name")));
			Assert.Contains(ymean, xml.Descendants("Data").First().Value);

			Configure(true, "formats", "HTML", 0, "protein.41M");
			string html = File.ReadAllText(RunOnce("formats", mean).Single());
			Assert.Contains("Y-Predicted", html);
			Assert.Contains(ymean, html);
			Assert.True(File.Exists(Path.Combine(tmp, "out", "ResultSummary.txt")));

			// A workbook of two models: the second file's samples go into each model's block of the
			// Result Matrices sheet, each labelled with its number.
			Configure(true, "formats", "EXCEL", 2, "protein.41M", "moisture.43D");
			ISheet sheet = Sheet(RunOnce("formats", mean, 2).Single(), 2);
			Assert.Equal("Result Matrices", sheet.SheetName);
			string[] cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()).ToArray();
			Assert.Contains(ModelLine("protein.41M", "ymean")[0], cells);
			Assert.Contains("sample 2:sample2.txt", cells);

			// Two models of two Y variables, and a second file whose second of three samples is
			// missing: each sample of it goes into its own row of each model's block, its values in
			// the columns of the first file's sample (the same X), or the missing marks in their place;
			// in the workbook as in the grid.
			Configure(true, "formats", "EXCEL", 2, "fat.42M", "fat.42M");
			string fat = string.Join(" ", ModelLine("fat.42M", "xmean")), missing = string.Join(" ", ModelLine("fat.42M", "xmean").Select(x => "NaN"));
			foreach (string f in Directory.GetFiles(Path.Combine(tmp, "out")).Concat(Directory.GetFiles(Path.Combine(tmp, "move"))))
				File.Delete(f);
			File.WriteAllText(Path.Combine(tmp, "in", "a.txt"), fat + "\n");
			File.WriteAllText(Path.Combine(tmp, "in", "b.txt"), fat + "\n" + missing + "\n" + fat + "\n");
			Assert.Empty(Start("formats", "batchB"));
			WaitForMoved(2);
			Stop("formats");
			sheet = Sheet(Directory.GetFiles(Path.Combine(tmp, "out"), "res_*").Single(), 2);
			SamplesInTheirRows((r, c) => sheet.GetRow(r) == null || sheet.GetRow(r).GetCell(c) == null ? "" : sheet.GetRow(r).GetCell(c).ToString(), sheet.LastRowNum + 1);
			SamplesInTheirRows((r, c) => frmGrid.objfg.flxGrid[r, c] + "", Ui.Get<DataGridView>(frmGrid.objfg.flxGrid, "dgv").RowCount);
		}

		// Each of the 3 samples of the file b.txt has a row in each of the 2 model blocks, with
		// Y-Predicted to Y-Deviation (columns 4 to 15) as the first block's first sample has them,
		// or missing for the second sample.
		static void SamplesInTheirRows(Func<int, int, string> cell, int rows)
		{
			string[] first = Enumerable.Range(4, 12).Select(c => cell(22, c)).ToArray();
			for (int k = 1; k <= 3; k++)
			{
				int[] found = Enumerable.Range(0, rows).Where(r => cell(r, 1).StartsWith("sample " + k + ":") && cell(r, 1).Contains("b.txt")).ToArray();
				Assert.Equal(2, found.Length);
				foreach (int r in found)
					Assert.Equal(k == 2 ? Enumerable.Repeat("{missing value}", 12).ToArray() : first, Enumerable.Range(4, 12).Select(c => cell(r, c)).ToArray());
			}
		}
		[Fact]
		public void ClassificationServiceWritesEachClassModelsResults()
		{
			Configure(false, "classsvc", "ASCII", 4, "classA.11M", "classB.11M");
			string[] results = RunOnce("classsvc", string.Join(",", ModelLine("classA.11M", "xmean")));
			Assert.Equal(2, results.Length);
			string classA = File.ReadAllText(results.Single(f => f.Contains("_1_")));
			foreach (string matrix in new[] { "Members", "S0", "Si", "Si/S0", "OffsetTai", "OffsetHi" })
				Assert.Contains(matrix + "\tRow =", classA);
			Assert.Contains("Result Type\tClassification", classA);
			// A sample at class A's mean belongs to class A: its distance Si is 0.
			Assert.Contains("Members\tRow =2\tCol =1\tPC =6\r\nMatrix\r\n1.0000\t\r\n1.0000\t", classA);
		}
	}
}
