// Stand-in for the ComponentOne Excel library (C1.C1Excel). It does only what this product calls:
// a workbook of .xls sheets, written and read through NPOI's HSSF, with cell values, row and cell
// styles (number format, font), column widths and row insertion.
// Limits of .xls that the callers run into are handled here: identical styles share one cell
// format (a workbook holds about 4000), and cells past column 255 or row 65535 are not written.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace C1.C1Excel
{
	// A workbook; a new one holds one empty sheet, "Sheet1".
	public class C1XLBook
	{
		// Last column and row index an .xls sheet can hold.
		internal const int MaxCol = 255, MaxRow = 65535;
		// HSSF gives every new cell the cell format at this index, the workbook's default.
		internal const short DefaultStyleIndex = 15;

		internal HSSFWorkbook wb;
		// Cell formats already in the workbook, by XLStyle.Key, so that equal styles share one.
		Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
		Font defaultFont = new Font("Arial", 10);
		XLSheetCollection sheets;

		public C1XLBook()
		{
			wb = new HSSFWorkbook();
			wb.CreateSheet("Sheet1");
			sheets = new XLSheetCollection(this);
		}

		public XLSheetCollection Sheets
		{
			get { return sheets; }
		}

		public Font DefaultFont
		{
			get { return defaultFont; }
		}

		// Replaces the book with the .xls file's content.
		public void Load(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				wb = new HSSFWorkbook(fs);
			}
			// The formats of the file are reused, so that loading and saving again and again does
			// not add a format each time.
			styles.Clear();
			for (short i = DefaultStyleIndex; i < wb.NumCellStyles; i++)
			{
				HSSFCellStyle cs = (HSSFCellStyle)wb.GetCellStyleAt(i);
				// Style records (the parents of cell formats) are not meant for cells.
				if (cs.ParentStyle == null)
					continue;
				IFont f = cs.GetFont(wb);
				string key = StyleKey(cs.GetDataFormatString(), f.FontName, f.FontHeightInPoints, f.IsBold, f.IsItalic);
				if (!styles.ContainsKey(key))
					styles[key] = cs;
			}
		}

		public void Save(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				wb.Write(fs);
			}
		}

		// Twips are 1/1440 inch; at 96 pixels an inch a pixel is 15 twips.
		public static int PixelsToTwips(int pixels)
		{
			return pixels * 15;
		}

		internal static string StyleKey(string format, string fontName, double points, bool bold, bool italic)
		{
			return (string.IsNullOrEmpty(format) ? "General" : format) + "|" + fontName + "|" + Math.Round(points * 20) + "|" + bold + "|" + italic;
		}

		// The workbook's cell format for an XLStyle, made on first use.
		internal ICellStyle GetCellStyle(XLStyle style)
		{
			IFont def = wb.GetFontAt(0);
			Font f = style.Font;
			string key = f == null ? StyleKey(style.Format, def.FontName, def.FontHeightInPoints, def.IsBold, def.IsItalic)
				: StyleKey(style.Format, f.Name, f.SizeInPoints, f.Bold, f.Italic);
			ICellStyle cs;
			if (styles.TryGetValue(key, out cs))
				return cs;
			cs = wb.CreateCellStyle();
			if (!string.IsNullOrEmpty(style.Format))
				cs.DataFormat = wb.CreateDataFormat().GetFormat(style.Format);
			if (f != null)
			{
				IFont xf = wb.CreateFont();
				xf.FontName = f.Name;
				xf.FontHeightInPoints = f.SizeInPoints;
				xf.IsBold = f.Bold;
				xf.IsItalic = f.Italic;
				cs.SetFont(xf);
			}
			styles[key] = cs;
			return cs;
		}
	}

	public class XLSheetCollection
	{
		C1XLBook book;

		internal XLSheetCollection(C1XLBook book)
		{
			this.book = book;
		}

		public XLSheet this[int index]
		{
			get
			{
				if (index < 0 || index >= book.wb.NumberOfSheets)
					throw new ArgumentOutOfRangeException("index");
				return new XLSheet(book, index);
			}
		}

		// Adds a sheet at the end, named "SheetN" with the first free N.
		public XLSheet Add()
		{
			int n = book.wb.NumberOfSheets + 1;
			while (book.wb.GetSheetIndex("Sheet" + n) >= 0)
				n++;
			book.wb.CreateSheet("Sheet" + n);
			return new XLSheet(book, book.wb.NumberOfSheets - 1);
		}
	}

	public class XLSheet
	{
		internal C1XLBook book;
		int index;

		internal XLSheet(C1XLBook book, int index)
		{
			this.book = book;
			this.index = index;
		}

		internal ISheet Sheet
		{
			get { return book.wb.GetSheetAt(index); }
		}

		public string Name
		{
			set { book.wb.SetSheetName(index, value); }
		}

		public XLCell this[int row, int col]
		{
			get { return new XLCell(this, row, col); }
		}

		public XLRowCollection Rows
		{
			get { return new XLRowCollection(this); }
		}

		public XLColumnCollection Columns
		{
			get { return new XLColumnCollection(this); }
		}

		// The row, made if missing; null past the last row an .xls sheet holds.
		internal IRow GetRow(int row, bool create)
		{
			if (row < 0 || row > C1XLBook.MaxRow)
				return null;
			ISheet s = Sheet;
			IRow r = s.GetRow(row);
			if (r == null && create)
				r = s.CreateRow(row);
			return r;
		}
	}

	public class XLCell
	{
		XLSheet sheet;
		int row, col;

		internal XLCell(XLSheet sheet, int row, int col)
		{
			this.sheet = sheet;
			this.row = row;
			this.col = col;
		}

		// The cell, made if missing; null where an .xls sheet ends, so writes there are dropped.
		ICell GetCell(bool create)
		{
			if (col < 0 || col > C1XLBook.MaxCol)
				return null;
			IRow r = sheet.GetRow(row, create);
			if (r == null)
				return null;
			ICell c = r.GetCell(col);
			if (c == null && create)
			{
				c = r.CreateCell(col);
				// A row style reaches the cells written after it.
				if (r.RowStyle != null)
					c.CellStyle = r.RowStyle;
			}
			return c;
		}

		public object Value
		{
			set
			{
				ICell c = GetCell(true);
				if (c == null)
					return;
				if (value == null)
				{
					c.SetCellType(CellType.Blank);
					return;
				}
				switch (Type.GetTypeCode(value.GetType()))
				{
					case TypeCode.Single:
						// Through its shortest text, so 1.1f is stored as 1.1 and not 1.10000002384.
						c.SetCellValue(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
						break;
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
						c.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
						break;
					case TypeCode.Boolean:
						c.SetCellValue((bool)value);
						break;
					default:
						c.SetCellValue(value.ToString());
						break;
				}
			}
		}

		public XLStyle Style
		{
			set
			{
				ICell c = GetCell(true);
				if (c != null)
					c.CellStyle = sheet.book.GetCellStyle(value);
			}
		}
	}

	public class XLRowCollection
	{
		XLSheet sheet;

		internal XLRowCollection(XLSheet sheet)
		{
			this.sheet = sheet;
		}

		// Rows up to the last one used.
		public int Count
		{
			get
			{
				ISheet s = sheet.Sheet;
				return s.PhysicalNumberOfRows == 0 ? 0 : s.LastRowNum + 1;
			}
		}

		public XLRow this[int index]
		{
			get { return new XLRow(sheet, index); }
		}

		// Adds an empty row below the last one.
		public XLRow Add()
		{
			int n = Count;
			sheet.GetRow(n, true);
			return new XLRow(sheet, n);
		}

		// Inserts an empty row at index; the rows from there down move one down.
		public XLRow Insert(int index)
		{
			ISheet s = sheet.Sheet;
			if (index < Count)
				s.ShiftRows(index, s.LastRowNum, 1);
			sheet.GetRow(index, true);
			return new XLRow(sheet, index);
		}
	}

	public class XLRow
	{
		XLSheet sheet;
		int index;

		internal XLRow(XLSheet sheet, int index)
		{
			this.sheet = sheet;
			this.index = index;
		}

		// Also given to the row's cells that have no style of their own (or had the row's
		// previous style), because an .xls row style does not reach cells that already exist.
		public XLStyle Style
		{
			set
			{
				IRow r = sheet.GetRow(index, true);
				if (r == null)
					return;
				ICellStyle old = r.RowStyle;
				ICellStyle cs = sheet.book.GetCellStyle(value);
				// Cells made since the row got this style have it already.
				if (old != null && old.Index == cs.Index)
					return;
				r.RowStyle = cs;
				foreach (ICell c in r.Cells)
				{
					short i = c.CellStyle.Index;
					if (i == C1XLBook.DefaultStyleIndex || (old != null && i == old.Index))
						c.CellStyle = cs;
				}
			}
		}
	}

	public class XLColumnCollection
	{
		XLSheet sheet;

		internal XLColumnCollection(XLSheet sheet)
		{
			this.sheet = sheet;
		}

		public XLColumn this[int index]
		{
			get { return new XLColumn(sheet, index); }
		}
	}

	public class XLColumn
	{
		XLSheet sheet;
		int index;

		internal XLColumn(XLSheet sheet, int index)
		{
			this.sheet = sheet;
			this.index = index;
		}

		// In twips. An .xls column width is in 1/256 of a character (about 7 pixels), at most 255
		// characters.
		public int Width
		{
			set
			{
				if (index < 0 || index > C1XLBook.MaxCol)
					return;
				int units = (int)Math.Round(value / 15.0 / 7.0 * 256);
				sheet.Sheet.SetColumnWidth(index, Math.Max(0, Math.Min(units, 255 * 256)));
			}
		}
	}

	// A number format and a font. It is held here and turned into a workbook format when it is
	// given to a row or cell; equal styles share one workbook format.
	public class XLStyle
	{
		public XLStyle(C1XLBook book)
		{
		}

		// An Excel number format, e.g. "0.000" or "0.00E+00"; empty means General.
		public string Format { get; set; }

		public Font Font { get; set; }

		// The Excel format for a .NET one: "fN" gives N decimals, "eN" N decimals and an exponent;
		// other formats are returned unchanged.
		public static string FormatDotNetToXL(string format)
		{
			int n;
			if (string.IsNullOrEmpty(format) || format.Length < 2 || !int.TryParse(format.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out n))
				return format;
			string dec = n > 0 ? "." + new string('0', n) : "";
			switch (char.ToLowerInvariant(format[0]))
			{
				case 'f':
					return "0" + dec;
				case 'e':
					return "0" + dec + "E+00";
				default:
					return format;
			}
		}

		// Names the number format, e.g. "Format: 0.000"; callers measure this text to size a column.
		public override string ToString()
		{
			return "Format: " + (string.IsNullOrEmpty(Format) ? "General" : Format);
		}
	}
}
