using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.C1Chart;
using NPOI.SS.UserModel;
using OLUPSysTray;
using OLUPSysTray.Export;
using Xunit;

namespace Tests
{
	// The plot and the grid as a started service fills them.
	public partial class ServiceTests
	{
		// Samples from..from+count-1 of a model: its X means moved up (odd) or down (even) by k thousandths.
		static string Samples(string model, int from, int count)
		{
			float[] mean = ModelLine(model, "xmean").Select(float.Parse).ToArray();
			return string.Concat(Enumerable.Range(from, count).Select(k => string.Join(" ", mean.Select((x, i) => (x + (k % 2 == 0 ? -1 : 1) * k * 0.001f * (i + 1)).ToString("r"))) + "\n"));
		}

		// Runs a prediction service of protein (upper limit at its Y mean) and moisture over two
		// files of 20 and 10 samples, stops it and opens the plot with the Plot button.
		frmPlot ShowPlot()
		{
			upperLimits = ModelLine("protein.41M", "ymean")[0] + ",";
			Configure(true, "plotsvc", "ASCII", 2, "protein.41M", "moisture.43D");
			File.WriteAllText(Path.Combine(tmp, "in", "a_first.txt"), Samples("protein.41M", 0, 20));
			File.WriteAllText(Path.Combine(tmp, "in", "b_second.txt"), Samples("protein.41M", 20, 10));
			Assert.Empty(Start("plotsvc", "batchP"));
			WaitForMoved(2);
			Stop("plotsvc");
			// The stop shows the Plot button (the tray form itself is hidden here).
			Assert.True(Ui.Get<bool>(tray.btnPlot, "is_visible"));
			Ui.Call(tray, "btnPlot_Click");
			for (int i = 0; i < 10; i++)
				Ui.Wait();
			return frmPlot.objfp;
		}

		static double[] Values(ChartDataArray values)
		{
			return Enumerable.Range(0, values.Length).Select(i => Convert.ToDouble(values[i])).ToArray();
		}

		// Puts the mouse on the chart's point (x, y), found from the chart's pixel-to-data mapping.
		static void MouseTo(C1Chart chart, double x, double y)
		{
			double x0 = 0, y0 = 0, x1 = 0, y1 = 0;
			chart.ChartGroups[0].CoordToDataCoord(0, 0, ref x0, ref y0);
			chart.ChartGroups[0].CoordToDataCoord(100, 100, ref x1, ref y1);
			Cursor.Position = chart.PointToScreen(new Point((int)Math.Round((x - x0) * 100 / (x1 - x0)), (int)Math.Round((y - y0) * 100 / (y1 - y0))));
			for (int i = 0; i < 5; i++)
				Ui.Wait();
		}

		[Fact]
		public void PlotShowsEachModelsResponsesOverTheFilesAndDetailsOfAPoint()
		{
			frmPlot plot = ShowPlot();
			try
			{
				C1Chart[] charts = plot.plotPanel.Controls.Cast<C1Chart>().ToArray();
				Assert.Equal(new[] { "protein.41M", "moisture.43D" }.Select(PollingConfigTests.Model), charts.Select(c => c.Name));
				Assert.True(charts[1].Top >= charts[0].Bottom);
				// The limit lines (any model's), the crossed points, then the response: Y-Predicted at the
				// PC to plot, of the 30 samples of both files.
				ChartDataSeriesCollection series = charts[0].ChartGroups[0].ChartData.SeriesList;
				ResultInfo protein = (ResultInfo)ServiceThread.arrRifo[0];
				float[] y = Enumerable.Range(0, 30).Select(k => protein.m_rOLResultMatrix[0].getData((uint)k, 0, 1)).ToArray();
				double limit = double.Parse(ModelLine("protein.41M", "ymean")[0]);
				Assert.Equal(new object[] { "upperlimit", "crossedpoints", "Protein" }, new[] { series[0].Tag, series[1].Tag, series[2].Tag });
				Assert.Equal(Enumerable.Range(1, 30).Select(n => (double)n), Values(series[2].X));
				Assert.Equal(y.Select(v => (double)v), Values(series[2].Y));
				Assert.Equal(new[] { limit, limit }, Values(series[0].Y));
				Assert.Equal(Enumerable.Range(1, 30).Where(n => y[n - 1] > limit).Select(n => (double)n), Values(series[1].X));
				// The latest 25 samples are shown.
				Assert.Equal(6, charts[0].ChartArea.AxisX.Min);

				// Hovering sample 27 (of the second file) shows its number and value.
				plot.arrChart_MouseEnter(charts[0], EventArgs.Empty);
				string tip = null;
				charts[0].ShowTooltip += (s, e) => tip = e.TooltipText;
				MouseTo(charts[0], 27, y[26]);
				Assert.Equal("Sample No = 27\nY-Predicted = " + y[26], tip);
				// Its window belongs to the thread that shows the plot, which draws it beside the mouse.
				Assert.False(Ui.Get<Control>(Ui.Get<ToolTip>(charts[0], "tip"), "tooltip_window").InvokeRequired);
				// A click on it shows its name and Y-Deviation too.
				plot.arrChart_Click(charts[0], EventArgs.Empty);
				Assert.Equal(string.Format("Sample No = 27\nSample Name = b_second.txt\nY-Predicted = {0:#.############}\nY-Deviation = {1}", double.Parse(y[26].ToString()), protein.m_rOLResultMatrix[3].getData(26, 0, 1)),
					Ui.Get<Label>(plot, "TooltipLabel").Text);
				Assert.True(Ui.Get<Panel>(plot, "ToolTipPanel").Visible);

				// Esc shows the axes' own range again, from before the first sample; View all points
				// shows the samples from the first.
				plot.arrChart_KeyPress(charts[0], new KeyPressEventArgs((char)27));
				Assert.True(charts[0].ChartArea.AxisX.Min < 1);
				Ui.Call(plot, "ViewPoints", new ToolStripMenuItem(), EventArgs.Empty);
				Assert.Equal(1, charts[0].ChartArea.AxisX.Min);
			}
			finally
			{
				plot.Close();
			}
		}
	

		// Chooses the file type (0-based) in an open file dialog and saves under that name.
		static void SaveAs(Form dialog, int type, string file)
		{
			Ui.Get<ComboBox>(Ui.Get<object>(dialog, "owner"), "fileTypeComboBox").SelectedIndex = type;
			Ui.Pick(dialog, file);
		}

		[Fact]
		public void PlotMenuSavesTheChartsAndShowsTheFirstSampleShownInTheGrid()
		{
			frmPlot plot = ShowPlot();
			try
			{
				C1Chart[] charts = plot.plotPanel.Controls.Cast<C1Chart>().ToArray();
				plot.arrChart_MouseEnter(charts[1], EventArgs.Empty);
				// Save Plot writes the chart under the mouse in each format offered (Mono writes WMF as PNG).
				string[] types = { "wmf", "bmp", "gif", "jpeg", "png" };
				string[] magic = { "89-50-4E-47", "42-4D", "47-49-46-38", "FF-D8", "89-50-4E-47" };
				for (int i = 0; i < types.Length; i++)
				{
					string file = Path.Combine(tmp, "plot." + types[i]);
					Ui.Answer(() => Ui.Call(plot, "SavePlot"), onForm: d => SaveAs(d, i, file));
					Assert.StartsWith(magic[i], BitConverter.ToString(File.ReadAllBytes(file)));
					using (Image image = Image.FromFile(file))
						Assert.Equal(charts[1].Size, image.Size);
				}
				// Save All Plots writes the panel with both charts in it: their blue responses show.
				string all = Path.Combine(tmp, "all.png");
				Ui.Answer(() => Ui.Call(plot, "SaveAllPlot"), onForm: d => SaveAs(d, 4, all));
				using (Bitmap image = new Bitmap(all))
				{
					Assert.Equal(plot.plotPanel.Size, image.Size);
					foreach (C1Chart chart in charts)
						Assert.Contains(Enumerable.Range(chart.Left, chart.Width).SelectMany(x => Enumerable.Range(chart.Top, chart.Height).Select(y => image.GetPixel(x, y))), c => c.ToArgb() == Color.Blue.ToArgb());
				}

				// Grid View selects the row of the first sample the chart shows (6 of 30) in the
				// model's block of the grid (the second model's first: the grid scrolls to it as it is
				// first shown); the grid's Plot View goes back to a plot that works.
				string[] selected = new string[2];
				foreach (int m in new[] { 1, 0 })
				{
					plot.arrChart_MouseEnter(charts[m], EventArgs.Empty);
					Ui.Answer(() => Ui.Call(plot, "GridView"), onForm: f =>
					{
						for (int i = 0; i < 5; i++)
							Ui.Wait();
						selected[m] = frmGrid.objfg.flxGrid.Selection.Clip;
						// The grid's scroll bar runs down its right side.
						DataGridView cells = Ui.Get<DataGridView>(frmGrid.objfg.flxGrid, "dgv");
						ScrollBar bar = Ui.Get<ScrollBar>(cells, "verticalScrollBar");
						Assert.True(bar.Left > cells.Width / 2);
						// The selected row is the top one.
						Assert.Equal(cells.SelectedCells[0].RowIndex, cells.FirstDisplayedScrollingRowIndex);
						Ui.Call(f, "PlotView");
					});
				}
				Assert.Matches(@"^sample 6:.*_1_\d+_a_first\.txt\.xls$", selected[0]);
				Assert.Equal("sample 6:a_first.txt ", selected[1]);
				Assert.True(plot.Visible && plot.Enabled && tray.Enabled);
			}
			finally
			{
				plot.Close();
			}
		}
	

		[Fact]
		public void GridShowsEachModelsBlockAndCopiesAndSavesIt()
		{
			frmPlot plot = ShowPlot();
			plot.Close();
			frmGrid grid = frmGrid.objfg;
			var flx = grid.flxGrid;
			// A block per model: its general information, then the 4 matrices of level 2 with a
			// row per sample of both files (the second model's block below the first one's 30 rows).
			foreach (int top in new[] { 0, 53 })
			{
				Assert.Equal(new object[] { "Date", "Operator", "Batch", "ServiceName", "Service Information", null, null }, Enumerable.Range(2, 7).Select(r => flx[top + r, 1]));
				Assert.Equal(PollingConfigTests.Model(top == 0 ? "protein.41M" : "moisture.43D"), flx[top + 7, 3]);
				Assert.Equal(new[] { "Y-Predicted", "Scores", "Leverages", "Y-Deviation" }, Enumerable.Range(4, 12).Select(c => flx[top + 20, c]).OfType<string>());
				Assert.Equal(30, Enumerable.Range(top + 22, 32).Count(r => (flx[r, 1] + "").StartsWith("sample ")));
			}

			// Copy puts the selected cells on the clipboard as shown.
			flx.Select(22, 4, true);
			Ui.Call(grid, "CopyGrid");
			Assert.Equal(((ResultInfo)ServiceThread.arrRifo[0]).m_rOLResultMatrix[0].getData(0, 0, 0).ToString("f4"), Clipboard.GetText());

			// Save Grid As: the cells as a workbook, the grid as shown as text, a file per stored result.
			string[] types = { "xls", "txt", "xml", "html" };
			for (int i = 0; i < types.Length; i++)
				Ui.Answer(() => Ui.Call(grid, "SaveGrid"), onForm: d => SaveAs(d, i, Path.Combine(tmp, "grid." + types[i])));
			ISheet sheet = Sheet(Path.Combine(tmp, "grid.xls"), 0);
			Assert.Equal("Model Name, Location", sheet.GetRow(6).GetCell(1).StringCellValue);
			Assert.Equal(PollingConfigTests.Model("moisture.43D"), sheet.GetRow(53 + 6).GetCell(2).StringCellValue);
			string[] text = File.ReadAllLines(Path.Combine(tmp, "grid.txt"));
			Assert.Equal(flx.Selection.Clip, text[21].Split('\t')[3]);
			for (int m = 0; m < 2; m++)
			{
				XDocument xml = XDocument.Load(Path.Combine(tmp, "grid" + (m + 1) + ".xml"));
				Assert.Equal(new[] { "Y-Predicted", "Scores", "Leverages", "Y-Deviation" }, xml.Descendants("ResultMatrix").Where(r => r.Attribute("Name") != null).Select(r => (string)r.Attribute("Name")));
				Assert.Contains(((ResultInfo)ServiceThread.arrRifo[m]).m_rGeneralInfo.settings.sModelname, File.ReadAllText(Path.Combine(tmp, "grid" + (m + 1) + ".html")));
			}
		}
	}
}
