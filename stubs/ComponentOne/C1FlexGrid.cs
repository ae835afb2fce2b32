// Stand-in for the ComponentOne FlexGrid control (C1.Win.C1FlexGrid). It does only what this product
// calls: a DataGridView inside shows the cells, selects and scrolls. Row 0 and column 0 are the fixed
// header row and column (grey; the row scrolls with the others, as Mono's grid freezes no rows), and
// are left out of saved files. Setting a cell grows the grid as needed. Each row can have a .NET number
// format, which is applied to its numeric cells when they are shown, copied or saved as displayed.
// StyleInfo is read only for fonts: tab-separated entries like "Fontstyle{Font:Tahoma, 8.25pt, style=Bold;}".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.C1Excel;

namespace C1.Win.C1FlexGrid
{
	public enum AllowDraggingEnum
	{
		None
	}

	public enum AllowSortingEnum
	{
		None
	}

	public enum AllowMergingEnum
	{
		None,
		Spill
	}

	public enum VisualStyle
	{
		System
	}

	[Flags]
	public enum FileFlags
	{
		None = 0,
		// Numbers are saved as shown, with their row's format.
		AsDisplayed = 1
	}

	public enum FileFormatEnum
	{
		// Tab-separated text, one line per row.
		TextCustom
	}

	public class C1FlexGrid : Control, ISupportInitialize
	{
		internal Grid dgv = new Grid();
		RowCollection rows;
		// From ColumnInfo: initial column count, fixed columns, default column width.
		int initCols = 10, fixedCols = 1, defaultWidth = 85;
		Dictionary<string, Font> styleFonts = new Dictionary<string, Font>();
		bool autoClipboard;

		public C1FlexGrid()
		{
			rows = new RowCollection(this);
			dgv.Dock = DockStyle.Fill;
			dgv.AllowUserToAddRows = false;
			dgv.AllowUserToDeleteRows = false;
			dgv.AllowUserToOrderColumns = false;
			dgv.ColumnHeadersVisible = false;
			dgv.RowHeadersVisible = false;
			dgv.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			dgv.BackgroundColor = SystemColors.Window;
			rows.DefaultSize = 17;
			dgv.CellFormatting += delegate(object s, DataGridViewCellFormattingEventArgs e)
			{
				if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
				{
					e.Value = GetText(e.RowIndex, e.ColumnIndex, true);
					e.FormattingApplied = true;
				}
			};
			dgv.KeyDown += dgv_KeyDown;
			// The grid fills the control, so mouse positions are the same in both.
			dgv.MouseDown += delegate(object s, MouseEventArgs e) { OnMouseDown(e); };
			dgv.MouseUp += delegate(object s, MouseEventArgs e) { OnMouseUp(e); };
			dgv.MouseMove += delegate(object s, MouseEventArgs e) { OnMouseMove(e); };
			Controls.Add(dgv);
			Reset();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		// Gets or sets a cell; setting one outside the grid first adds the rows and columns needed.
		public object this[int row, int col]
		{
			get { return row < dgv.RowCount && col < dgv.ColumnCount ? dgv.Rows[row].Cells[col].Value : null; }
			set
			{
				EnsureSize(row + 1, col + 1);
				dgv.Rows[row].Cells[col].Value = value;
			}
		}

		public RowCollection Rows
		{
			get { return rows; }
		}

		public bool AllowEditing
		{
			set { dgv.ReadOnly = !value; }
		}

		// Ctrl+C (or Ctrl+Insert) copies the selection's text to the clipboard.
		public bool AutoClipboard
		{
			set { autoClipboard = value; }
		}

		// Kept only: columns can't be dragged in this grid anyway.
		public AllowDraggingEnum AllowDragging { get; set; }

		// Kept only: columns are never sorted in this grid.
		public AllowSortingEnum AllowSorting { get; set; }

		// Kept only: long text is not spilled into empty neighbours.
		public AllowMergingEnum AllowMerging { get; set; }

		// Kept only: the grid always looks like a DataGridView.
		public VisualStyle VisualStyle { get; set; }

		// "count,fixed,_,_,_,width,..." — only the column count, fixed columns and width are used.
		public string ColumnInfo
		{
			set
			{
				string[] f = (value ?? "").Split(',');
				int n;
				if (f.Length > 0 && int.TryParse(f[0], out n) && n > 0)
					initCols = n;
				if (f.Length > 1 && int.TryParse(f[1], out n) && n >= 0)
					fixedCols = n;
				if (f.Length > 5 && int.TryParse(f[5], out n) && n > 0)
					defaultWidth = n;
				EnsureSize(0, initCols);
				for (int c = 0; c < dgv.ColumnCount; c++)
				{
					dgv.Columns[c].Width = defaultWidth;
					SetFixed(dgv.Columns[c], c < fixedCols);
				}
			}
		}

		// Named styles; only a font per name is read (see the top of this file).
		public string StyleInfo
		{
			set
			{
				styleFonts.Clear();
				foreach (string entry in (value ?? "").Split('\t', '\r', '\n'))
				{
					int b = entry.IndexOf('{'), e = entry.LastIndexOf('}');
					if (b <= 0 || e < b)
						continue;
					foreach (string item in entry.Substring(b + 1, e - b - 1).Split(';'))
					{
						string it = item.Trim();
						if (!it.StartsWith("Font:"))
							continue;
						string spec = it.Substring(5).Trim();
						Font font = null;
						try
						{
							font = (Font)new FontConverter().ConvertFromInvariantString(spec);
						}
						catch
						{
						}
						if (font != null)
							styleFonts[entry.Substring(0, b).Trim()] = font;
					}
				}
			}
		}

		// Gives a cell the font of a style named in StyleInfo; an unknown name changes nothing.
		public void SetCellStyle(int row, int col, string styleName)
		{
			Font font;
			if (styleName == null || !styleFonts.TryGetValue(styleName, out font))
				return;
			EnsureSize(row + 1, col + 1);
			dgv.Rows[row].Cells[col].Style.Font = font;
		}

		// Empties the grid back to its first size: the fixed row and the ColumnInfo columns.
		public void Clear()
		{
			dgv.Rows.Clear();
			dgv.Columns.Clear();
			Reset();
		}

		// Widens or narrows each column that holds text to fit that text as shown.
		public void AutoSizeCols()
		{
			using (Graphics g = dgv.CreateGraphics())
			{
				for (int c = 0; c < dgv.ColumnCount; c++)
				{
					int w = 0;
					for (int r = 0; r < dgv.RowCount; r++)
					{
						string t = GetText(r, c, true);
						if (t.Length > 0)
						{
							Font f = dgv.Rows[r].Cells[c].Style.Font ?? dgv.Font;
							w = Math.Max(w, TextRenderer.MeasureText(g, t, f).Width + 6);
						}
					}
					if (w > 0)
						dgv.Columns[c].Width = w;
				}
			}
		}

		// The selected block of cells (from the first to the last selected row and column), or the
		// current cell.
		public CellRange Selection
		{
			get
			{
				int r1 = int.MaxValue, c1 = int.MaxValue, r2 = -1, c2 = -1;
				foreach (DataGridViewCell cell in dgv.SelectedCells)
				{
					r1 = Math.Min(r1, cell.RowIndex);
					c1 = Math.Min(c1, cell.ColumnIndex);
					r2 = Math.Max(r2, cell.RowIndex);
					c2 = Math.Max(c2, cell.ColumnIndex);
				}
				if (r2 < 0 && dgv.CurrentCell != null)
				{
					r1 = r2 = dgv.CurrentCell.RowIndex;
					c1 = c2 = dgv.CurrentCell.ColumnIndex;
				}
				if (r2 < 0)
					r1 = c1 = -1;
				return new CellRange(this, r1, c1, r2, c2);
			}
		}

		// The selection's text. Setting it pastes tab-separated lines from the selection's top-left
		// cell, within the grid; a cell that already shows the pasted text keeps its value.
		public string Clip
		{
			get { return Selection.Clip; }
			set
			{
				CellRange sel = Selection;
				if (sel.r1 < 0 || value == null)
					return;
				List<List<string>> lines = ParseText(value);
				for (int i = 0; i < lines.Count && sel.r1 + i < dgv.RowCount; i++)
				{
					for (int j = 0; j < lines[i].Count && sel.c1 + j < dgv.ColumnCount; j++)
					{
						if (GetText(sel.r1 + i, sel.c1 + j, true) != lines[i][j])
							dgv.Rows[sel.r1 + i].Cells[sel.c1 + j].Value = lines[i][j];
					}
				}
			}
		}

		// Selects one cell and makes it current; with show, scrolls it into view. A cell outside the
		// grid or in a hidden row is ignored.
		public void Select(int row, int col, bool show)
		{
			if (row < 0 || col < 0 || row >= dgv.RowCount || col >= dgv.ColumnCount || !dgv.Rows[row].Visible)
				return;
			dgv.ClearSelection();
			// A hidden grid makes the cell current when it is shown: set now, Mono lays the scroll
			// bars out at the hidden grid's size.
			if (show && dgv.Visible)
				dgv.CurrentCell = dgv.Rows[row].Cells[col];
			dgv.Rows[row].Cells[col].Selected = true;
			if (!dgv.Visible)
				dgv.selected = dgv.Rows[row].Cells[col];
		}

		// The scrolled offset in pixels, as negative numbers, from the first scrolling row:
		// (0, Rows[first].Top - Rows[r].Top) scrolls row r to the top. (The fixed row scrolls too.)
		public Point ScrollPosition
		{
			set
			{
				try
				{
					dgv.HorizontalScrollingOffset = Math.Max(0, -value.X);
				}
				catch
				{
				}
				int first = FirstScrollingRow();
				if (first < 0)
					return;
				int target = -1;
				for (int r = first; r < dgv.RowCount; r++)
				{
					if (!dgv.Rows[r].Visible)
						continue;
					target = r;
					if (RowTop(r) - RowTop(first) >= -value.Y)
						break;
				}
				// The first scrolling row is shown with the fixed row above it.
				if (target == first)
					target = 0;
				if (target >= 0)
					dgv.ScrollToRow(target, RowTop(target));
			}
		}

		// Writes the scrollable cells (not the fixed row and column) to an .xls file. Numbers keep
		// their value and get their row's format.
		public void SaveExcel(string fileName, FileFlags flags)
		{
			C1XLBook book = new C1XLBook();
			XLSheet sheet = book.Sheets[0];
			int fr = rows.Fixed;
			for (int c = fixedCols; c < dgv.ColumnCount; c++)
				sheet.Columns[c - fixedCols].Width = C1XLBook.PixelsToTwips(dgv.Columns[c].Width);
			for (int r = fr; r < dgv.RowCount; r++)
			{
				string format = dgv.Rows[r].Tag as string;
				for (int c = fixedCols; c < dgv.ColumnCount; c++)
				{
					object v = dgv.Rows[r].Cells[c].Value;
					if (v == null)
						continue;
					XLCell cell = sheet[r - fr, c - fixedCols];
					cell.Value = v;
					if (!string.IsNullOrEmpty(format) && IsNumber(v))
					{
						XLStyle style = new XLStyle(book);
						style.Format = XLStyle.FormatDotNetToXL(format);
						cell.Style = style;
					}
				}
			}
			book.Save(fileName);
		}

		// Writes the scrollable cells as text: a tab between cells, a line per row; text holding a tab,
		// line break or quote is quoted.
		public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags)
		{
			StringBuilder sb = new StringBuilder();
			for (int r = rows.Fixed; r < dgv.RowCount; r++)
			{
				for (int c = fixedCols; c < dgv.ColumnCount; c++)
				{
					if (c > fixedCols)
						sb.Append('\t');
					sb.Append(Quote(GetText(r, c, (flags & FileFlags.AsDisplayed) != 0)));
				}
				sb.Append("\r\n");
			}
			File.WriteAllText(fileName, sb.ToString());
		}

		// A cell's text; shown, a number takes its row's format.
		internal string GetText(int row, int col, bool asDisplayed)
		{
			if (row < 0 || col < 0 || row >= dgv.RowCount || col >= dgv.ColumnCount)
				return "";
			object v = dgv.Rows[row].Cells[col].Value;
			if (v == null)
				return "";
			string format = dgv.Rows[row].Tag as string;
			if (asDisplayed && !string.IsNullOrEmpty(format) && IsNumber(v))
				return ((IFormattable)v).ToString(format, CultureInfo.CurrentCulture);
			return Convert.ToString(v, CultureInfo.CurrentCulture);
		}

		// Text with a tab, line break or quote goes in quotes, its quotes doubled, as spreadsheets read it.
		internal static string Quote(string text)
		{
			if (text.IndexOfAny(new char[] { '\t', '\r', '\n', '"' }) < 0)
				return text;
			return "\"" + text.Replace("\"", "\"\"") + "\"";
		}

		// Lines of tab-separated cells, as Quote writes them; a line ends at CR LF or LF.
		static List<List<string>> ParseText(string text)
		{
			List<List<string>> lines = new List<List<string>>();
			List<string> line = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (quoted)
				{
					if (ch != '"')
						cell.Append(ch);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						cell.Append(text[++i]);
					else
						quoted = false;
				}
				else if (ch == '"' && cell.Length == 0)
					quoted = true;
				else if (ch == '\t')
				{
					line.Add(cell.ToString());
					cell.Length = 0;
				}
				else if (ch == '\n' || (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n'))
				{
					if (ch == '\r')
						i++;
					line.Add(cell.ToString());
					cell.Length = 0;
					lines.Add(line);
					line = new List<string>();
				}
				else
					cell.Append(ch);
			}
			line.Add(cell.ToString());
			lines.Add(line);
			return lines;
		}

		static bool IsNumber(object v)
		{
			switch (Type.GetTypeCode(v.GetType()))
			{
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}

		// Adds rows and columns until there are at least that many.
		internal void EnsureSize(int rowCount, int colCount)
		{
			if (colCount > dgv.ColumnCount)
			{
				DataGridViewColumn[] cols = new DataGridViewColumn[colCount - dgv.ColumnCount];
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i] = new DataGridViewTextBoxColumn();
					cols[i].Width = defaultWidth;
					cols[i].SortMode = DataGridViewColumnSortMode.NotSortable;
					SetFixed(cols[i], dgv.ColumnCount + i < fixedCols);
				}
				dgv.Columns.AddRange(cols);
			}
			if (rowCount > dgv.RowCount)
			{
				int first = dgv.RowCount;
				dgv.Rows.Add(rowCount - first);
				if (first == 0)
					dgv.Rows[0].DefaultCellStyle.BackColor = SystemColors.Control;
			}
		}

		// Pixels from the top of row 0 to the top of the row, over the visible rows; rows past the
		// end count with the default height.
		internal int RowTop(int row)
		{
			int top = 0;
			for (int r = 0; r < row; r++)
			{
				if (r >= dgv.RowCount)
					top += dgv.RowTemplate.Height;
				else if (dgv.Rows[r].Visible)
					top += dgv.Rows[r].Height;
			}
			return top;
		}

		int FirstScrollingRow()
		{
			return rows.Fixed + rows.Frozen < dgv.RowCount ? rows.Fixed + rows.Frozen : -1;
		}

		void SetFixed(DataGridViewColumn col, bool isFixed)
		{
			col.Frozen = isFixed;
			col.DefaultCellStyle.BackColor = isFixed ? SystemColors.Control : Color.Empty;
		}

		// The first size: one fixed row and the ColumnInfo columns.
		void Reset()
		{
			EnsureSize(0, initCols);
			EnsureSize(rows.Fixed, 0);
		}

		void dgv_KeyDown(object sender, KeyEventArgs e)
		{
			if (autoClipboard && e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert))
			{
				string text = Selection.Clip;
				if (text.Length > 0)
					Clipboard.SetText(text);
				e.Handled = true;
			}
		}
	}

	// The DataGridView inside, with the scroll bar that Mono needs to scroll to a row.
	class Grid : DataGridView
	{
		static MethodInfo onScroll = typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
		// The cell Select chose while the grid was hidden: Mono's grid moves to the first cell when shown.
		internal DataGridViewCell selected;

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			DataGridViewCell cell = selected;
			selected = null;
			if (Visible && cell != null && cell.DataGridView == this)
				BeginInvoke(new MethodInvoker(delegate
				{
					ClearSelection();
					CurrentCell = cell;
					cell.Selected = true;
				}));
		}

		// Makes row the first one shown; offset is its top in pixels.
		internal void ScrollToRow(int row, int offset)
		{
			FirstDisplayedScrollingRowIndex = row;
			// Mono records the row but leaves the view where it was; its grid follows only the scroll
			// bar's Scroll event.
			ScrollBar bar = VerticalScrollBar;
			if (VerticalScrollingOffset == offset || !bar.Visible || onScroll == null)
				return;
			int old = bar.Value;
			bar.Value = Math.Max(bar.Minimum, Math.Min(offset, bar.Maximum - bar.LargeChange + 1));
			onScroll.Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, old, bar.Value, ScrollOrientation.VerticalScroll) });
		}
	}

	// Rows by index; a row past the end reads as an empty one and grows the grid when set.
	public class RowCollection
	{
		C1FlexGrid grid;

		internal RowCollection(C1FlexGrid grid)
		{
			this.grid = grid;
		}

		public Row this[int index]
		{
			get { return new Row(grid, index); }
		}

		// The header row.
		public int Fixed
		{
			get { return 1; }
		}

		// No rows are frozen below the header.
		public int Frozen
		{
			get { return 0; }
		}

		// Row height in pixels, for all rows; at least the font's height plus 5, as Mono's grid draws
		// no text in a lower row.
		public int DefaultSize
		{
			set
			{
				int h = Math.Max(value, grid.dgv.Font.Height + 5);
				grid.dgv.RowTemplate.Height = h;
				foreach (DataGridViewRow r in grid.dgv.Rows)
					r.Height = h;
			}
		}

		// Inserts count empty rows at index; the rows from there down move down.
		public void InsertRange(int index, int count)
		{
			if (count <= 0)
				return;
			grid.EnsureSize(index, 0);
			if (index == grid.dgv.RowCount)
				grid.dgv.Rows.Add(count);
			else
				grid.dgv.Rows.Insert(index, count);
		}
	}

	public class Row
	{
		C1FlexGrid grid;
		int index;

		internal Row(C1FlexGrid grid, int index)
		{
			this.grid = grid;
			this.index = index;
		}

		// A .NET number format such as "f3" or "e3" for the row's numeric cells.
		public string Format
		{
			set
			{
				grid.EnsureSize(index + 1, 0);
				grid.dgv.Rows[index].Tag = value;
				grid.dgv.InvalidateRow(index);
			}
		}

		public bool Visible
		{
			set
			{
				grid.EnsureSize(index + 1, 0);
				DataGridViewRow r = grid.dgv.Rows[index];
				if (r.Visible == value)
					return;
				// The current cell can't be in a hidden row.
				if (!value && grid.dgv.CurrentCell != null && grid.dgv.CurrentCell.RowIndex == index)
					grid.dgv.CurrentCell = null;
				r.Visible = value;
			}
		}

		// Pixels from the top of the grid's first row, unscrolled.
		public int Top
		{
			get { return grid.RowTop(index); }
		}
	}

	// A block of cells, from row r1, column c1 to row r2, column c2.
	public struct CellRange
	{
		C1FlexGrid grid;
		internal int r1, c1, r2, c2;

		internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
		{
			this.grid = grid;
			this.r1 = r1;
			this.c1 = c1;
			this.r2 = r2;
			this.c2 = c2;
		}

		// The cells' text as shown: a tab between cells, CR LF between rows; text holding a tab, line
		// break or quote is quoted.
		public string Clip
		{
			get
			{
				if (grid == null || r1 < 0)
					return "";
				StringBuilder sb = new StringBuilder();
				for (int r = r1; r <= r2; r++)
				{
					if (r > r1)
						sb.Append("\r\n");
					for (int c = c1; c <= c2; c++)
					{
						if (c > c1)
							sb.Append('\t');
						sb.Append(C1FlexGrid.Quote(grid.GetText(r, c, true)));
					}
				}
				return sb.ToString();
			}
		}
	}
}
