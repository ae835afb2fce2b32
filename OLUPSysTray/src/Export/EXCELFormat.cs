/*
 * Writes model results into an Excel workbook through C1Excel, keeping every layout cursor in
 * static fields so that each call continues where the previous one stopped. Callers set the mode
 * with setOlup, setSingleModel and setComputation, then call Export. A first computation resets
 * the counters, stores the workbook path and fills three sheets; later calls reload that path and
 * either append a sample or add another model's header block and sample rows. MultiModelFileCall
 * writes one sample into rows Export has just inserted and saved, and a first computation also
 * appends a text summary beside the workbook.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using C1.C1Excel;
using System.Windows.Forms;
using System.Globalization;
using PollingConfig;
using System.Drawing;

namespace OLUPSysTray.Export
{
    /******************************************************************
     ************* Class to updating the Export of result from GUI to Excel File **********
     ******************************************************************/
    public class EXCELFormat
    {
        /// <summary>
        /// Nested holder for the missing-value sentinel. It has no other members and is only read
        /// through XLConstants.XLMISSING when each value is written.
        /// </summary>
        private static class XLConstants
        {
            /// <summary>
            /// Cells holding exactly this value are written as the text {missing value} instead of
            /// a number. The comparison is exact float equality.
            /// </summary>
            public const float XLMISSING = Olux.MISSING;
        }

        /// <summary>
        /// While this is true, Export rebuilds the workbook from scratch. setComputation sets it before
        /// each call.
        /// </summary>
        public static bool bFirstComputation = true;
        /// <summary>
        /// Set only through setComputation, and it matters only while bFirstComputation is false:
        /// true then sends Export to the single-model append branch, and false sends it to the
        /// multi-model branch. When both flags are true, only the first-computation branch runs,
        /// because the append branch also requires bFirstComputation to be false.
        /// </summary>
        static private bool bCompnSecSampOnwar = false;
        /// <summary>
        /// Chooses which ResultLevel table sets the number of matrices, and what the Calculation
        /// Type cell shows. It is set through setOlup.
        /// </summary>
        static private bool m_bOlup;
        /// <summary>
        /// Number of model slots in the multi-model layout. Only slots 0 to 4 have a case in
        /// Export.
        /// </summary>
        static private int iModelCount = 0;
        /// <summary>
        /// Counts the models that already have a header block. A first computation sets it back to
        /// 1.
        /// </summary>
        static private int imulModel = 1;
        /// <summary>
        /// Model slot that receives the next sample. It cycles from 0 to iModelCount - 1.
        /// </summary>
        static private int iMulRow = 0;
        /// <summary>
        /// Read only by a first computation. True builds the single-model layout, whose third-sheet
        /// header starts at row 0. False builds the multi-model layout, whose header starts at row
        /// 1, and records nTotalNumSampfstfil for the slot base rows. Later calls do not look at
        /// this flag; they follow bCompnSecSampOnwar instead.
        /// </summary>
        public static bool bSingleModel = false;
        /// <summary>
        /// The row below the last matrix block written. The next model's header block and the next
        /// single-model sample both start from it.
        /// </summary>
        static private int nRowNumMultiModel = 0;
        /// <summary>
        /// Workbook path stored by the first computation. Every later call loads and saves this
        /// file, whatever sFileName it is given.
        /// </summary>
        static private string strFilename = null;
        /// <summary>
        /// Sample number used in single-sample labels of the single-model layout. A first
        /// computation resets it to 1.
        /// </summary>
        static private int iCountSample = 1;
        /// <summary>
        /// Start row of the current model slot's insertion. A first computation resets it to 23.
        /// </summary>
        static private int iRowInsert1stmodl = 23;

        /// <summary>
        /// Visit counter shared by the five slot cases of the multi-model sample path. A first
        /// computation sets it to 1. Each case compares it with its slot index plus 2. A slot's
        /// first visit therefore takes the branch that computes the start row from a fixed base,
        /// and later visits take the branch that follows the slot's temprow counter.
        /// </summary>
        static private int nSampleCtMultiMle = 0;
        /// <summary>
        /// Sample name cut from the model file name when a multi-model header block is written.
        /// This class assigns it but does not read it again.
        /// </summary>
        public static string strSamplename;
        /// <summary>
        /// Row cursor of MultiModelFileCall. It is public and static, so after a call it still
        /// holds the row that call reached. Each call sets it again from its own start row before
        /// writing.
        /// </summary>
        public static int tempCalc;
        /// <summary>
        /// temprow to temprow4 hold the next insertion row of model slots 0 to 4. Each is 0 until
        /// its slot has been filled once.
        /// </summary>
        public static int temprow = 0;
        /// <summary>
        /// On each later visit, slot s moves down by (s + 1) times the selected samples. That is
        /// its own new rows plus the rows each earlier slot inserted above it in the same round.
        /// Slot 1 therefore moves two sets per visit: one before inserting and one after writing.
        /// </summary>
        public static int temprow1 = 0;
        /// <summary>
        /// Slot 2's counter. Each later visit moves it down three sets of selected samples: two
        /// before inserting, for the rows slots 0 and 1 added above it, and one after writing.
        /// </summary>
        public static int temprow2 = 0;
        /// <summary>
        /// Slot 3's counter. Each later visit moves it down four sets of selected samples: three
        /// before inserting and one after writing.
        /// </summary>
        public static int temprow3 = 0;
        /// <summary>
        /// Slot 4's counter. Each later visit moves it down five sets of selected samples: four
        /// before inserting and one after writing.
        /// </summary>
        public static int temprow4 = 0;
        /// <summary>
        /// Sample count of the first multi-model file. It is added into every slot's base row.
        /// </summary>
        public static int nTotalNumSampfstfil = 0;
        /// <summary>
        /// Sample number used in the single-sample labels that MultiModelFileCall writes. With
        /// several samples selected, the label uses the matrix row instead, and this value is
        /// ignored. A first computation resets it to 1.
        /// </summary>
        public static int nsinglesample = 1;
        /// <summary>
        /// Copy of nSampleCtMultiMle taken just after that counter is raised at the start of each
        /// slot visit. This class does not read it back.
        /// </summary>
        public static int samplecount = 0;
        /// <summary>
        /// Scratch values, overwritten for each formatted cell.
        /// </summary>
        public static C1.C1Excel.XLStyle style;
        public static System.Drawing.Font font;
        public static System.Drawing.Size sz;

        /// <summary>
        /// Has nothing to set up. Every member is static, and all state lives in the static fields
        /// above, so the class is used without creating an instance.
        /// </summary>
        public EXCELFormat()
        {
        }        
        /*-----Function for the multiple model-----*/
        private static void MultiModelFileCall(OLUPSysTray.Export.ResultInfo rResultInfo, string sFileName, int iRowInsert1stmodl, string strInputFileName)
        {
            // Writes one sample's results for one model into the rows already inserted at
            // iRowInsert1stmodl on the third sheet, then saves the file. The parameter hides the
            // field of the same name, so only the value passed in is used here.
            int k = iRowInsert1stmodl;
            // row starts at the first inserted row and grows by one for every matrix row written.
            // It ends up in nRowNumMultiModel and is also the sheet row that X-Residuals values go
            // to.
            uint row = Convert.ToUInt32(k);
            uint col = 0;
            // tempCalc is the next target row and stays within the inserted rows.
            tempCalc = k;

            //for the sample,time,
            col = 3;
            // max holds the last ModPower column index. Matrices handled by the final else branch
            // write max columns to the right, until a row folds max into col and clears it.
            uint max = 0;
            // Rows per sample in the last Offset matrix seen. It carries over from one matrix to
            // the next, so an OffsetHi that follows an OffsetTai starts past OffsetTai's values.
            uint MaxNoRowSamplesres = 0;
            // Column count of the last multi-column Y-Deviation or Y-Predicted row. Both the reset
            // after each row and the adjustment after each plane read it.
            uint nYColCount = 0;
            // Stays 0 when ResultLevel is outside the table. The matrix loop then does not run,
            // and the call only reloads the file and saves it again.
            uint nMatrixCount = 0;
            string sFormatString = null;
            // Number format for value cells: "e" or "f" followed by the decimal places. For 3
            // places this gives e3 or f3.
            if (rResultInfo.m_rGeneralInfo.settings.bExponential)
            {
                // In .NET terms, e3 formats 1234.0 as 1.234e+003 and f3 formats it as 1234.000.
                // FormatDotNetToXL turns this pattern into an Excel format for the row style.
                sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            else
            {
                sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            // Only backslashes split the path, so a name written with forward slashes stays as one
            // part.
            string[] items = sFileName.Split(new char[] { '\\' });
            string Modelfilename = items[items.Length - 1];
            // A new book object is loaded from disk so that it contains the empty rows Export
            // inserted and saved just before this call. Writing into the caller's book object
            // would not see the saved state.
            C1XLBook book = new C1XLBook();
            // This loads strFilename, not sFileName, so every sample goes into the workbook set up
            // by the first computation.
            book.Load(strFilename);
            // Index 2 is the Result Matrices sheet named by the first computation. Every value in
            // this method goes to that sheet.
            XLSheetCollection allSheets = book.Sheets;
            new XLStyle(book);
            // Number of result matrices written, by mode and ResultLevel. With m_bOlup, levels 2,
            // 1 and 0 give 4, 3 and 1; otherwise levels 4, 3, 2 and 1 give 6, 5, 3 and 1. Any
            // other level leaves 0, and no matrix is written.
            if (m_bOlup)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2: nMatrixCount = 4;
                        break;
                    case 1: nMatrixCount = 3;
                        break;
                    case 0: nMatrixCount = 1;
                        break;
                }
            }
            else
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4: nMatrixCount = 6;
                        break;
                    case 3: nMatrixCount = 5;
                        break;
                    case 2: nMatrixCount = 3;
                        break;
                    case 1: nMatrixCount = 1;
                        break;
                }
            }

            // Matrices are written in the same order as the header block gave their titles, so the
            // column positions line up with it.
            for (int i = 0; i < nMatrixCount; i++)
            {
                // l is this sample's first inserted row. It fixes the point where tempCalc wraps,
                // so every matrix of the sample starts again on the same inserted rows instead of
                // running past them.
                int l = iRowInsert1stmodl;
                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                {
                    // OffsetHi starts past the per-sample Offset values written by an earlier
                    // matrix. MaxNoRowSamplesres is still 0 until an Offset matrix has set it.
                    col = MaxNoRowSamplesres + col;
                    col = col - 1;
                }

                // X-Residuals is written separately below, row by row from column 1. All other
                // matrices go through the plane, row and column walk in this branch.
                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "X-Residuals")
                {
                    #region Normal PLS
                    for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                    {
                        // col steps on by one per plane, so planes of one matrix sit side by side
                        // in the same rows.
                        col = col + 1;
                        float[,] temp;
                        // getPlnData fills temp with one plane as a two-dimensional array, read
                        // below as temp[row, column].
                        rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);

                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                        {
                            // Y-Deviation and Leverages skip PCs - 1 columns first, leaving room
                            // after the PCs columns the matrix before them used.
                            col = col + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                        }

                        // RowNo addresses the Y-Deviation, Y-Predicted, Scores and Leverages
                        // cells, the sample label and the time. The Offset, ModPower,
                        // OffsetModelDist and other cells address tempCalc directly. For a
                        // multi-row matrix the two move together unless tempCalc wraps inside the
                        // matrix.
                        int RowNo = 0;
                        for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                        {
                            // Wrap tempCalc back to the first inserted row once it passes the
                            // m_nSelectedSamples rows inserted for this sample. With start 30 and
                            // 2 samples it runs 30, 31 and then returns to 30.
                            if (tempCalc == l + rResultInfo.m_nSelectedSamples)
                            {
                                tempCalc = tempCalc - Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                            }
                            // A multi-row matrix takes one sheet row per matrix row, starting from
                            // tempCalc. A single-row matrix always goes to the first inserted row.
                            if (rResultInfo.m_rOLResultMatrix[i].m_nRow > 1)
                            {
                                if (nR == 0)
                                {
                                    RowNo = tempCalc;
                                }
                                else
                                {
                                    RowNo = RowNo + 1;
                                }
                            }
                            else
                            {
                                // A single-row matrix ignores tempCalc for its row and always uses
                                // the first inserted row. tempCalc still advances by one after the
                                // row.
                                RowNo = iRowInsert1stmodl;
                            }
                            // Column 2 receives the time of writing, not a time taken from the
                            // result.
                            allSheets[2][RowNo, 2].Value = DateTime.Now.ToString("HH:mm:ss");
                            // Each branch maps one matrix row to sheet columns. The Offset, Scores
                            // and Leverages branches also advance nR themselves, so one pass of
                            // the outer loop can consume several matrix rows.
                            for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                            {
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                                {
                                    // Rows per sample for the Offset matrices. m_nSelectedSamples
                                    // must not be 0, or the division throws.
                                    MaxNoRowSamplesres = rResultInfo.m_rOLResultMatrix[i].m_nRow / rResultInfo.m_nSelectedSamples;
                                    // For a one-column plane with m_nRow 8 and 4 selected samples,
                                    // MaxNoRowSamplesres is 2. Matrix rows 0 and 1 go to two
                                    // neighbouring columns of one sheet row, and the outer loop
                                    // continues with matrix row 2.
                                    for (int k1 = 0; k1 < MaxNoRowSamplesres; k1++)
                                    {
                                        // temp is read with the nR that the k1 loop has advanced,
                                        // so every row this loop consumes must exist in the plane.
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            // The missing marker is stored as text, so this cell
                                            // holds a string where its neighbours hold numbers. No
                                            // number format or column width is applied for it.
                                            allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col)].Value = temp[nR, nC];
                                            // Graphics.FromHwnd(IntPtr.Zero) gives a screen
                                            // drawing surface, used here only to measure text. It
                                            // is disposed right after the measurement, so each
                                            // numeric cell creates and frees one.
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            // Assigning a row's Style sets it for the whole sheet
                                            // row. Every numeric row therefore carries the number
                                            // format of the last value written to it.
                                            allSheets[2].Rows[Convert.ToInt16(tempCalc)].Style = style;
                                            font = book.DefaultFont;
                                            // The measured text is style.ToString(), not the
                                            // cell's value. The resulting width depends on the
                                            // style object and the book's default font, not on the
                                            // number.
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            // PixelsToTwips converts the measured pixel width into
                                            // twips, the unit that column widths use.
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        col = col + 1;
                                        nR++;
                                    }
                                    // nR steps back by one because the for loop adds one again.
                                    // Without this, the matrix row after the consumed ones would
                                    // be skipped.
                                    nR = nR - 1;
                                    // col returns to the first column of the Offset block, so the
                                    // next sheet row starts under the same columns.
                                    col -= MaxNoRowSamplesres;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    // For a multi-column Y-Deviation, col advances one per value,
                                    // and nYColCount keeps the column count so col can go back
                                    // after the row.
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        allSheets[2][RowNo, Convert.ToInt16(col)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        allSheets[2][RowNo, Convert.ToInt16(col)].Value = temp[nR, nC];
                                        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                        style = new XLStyle(book);
                                        style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                        allSheets[2].Rows[Convert.ToInt16(RowNo)].Style = style;
                                        font = book.DefaultFont;
                                        sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                        graphics.Dispose();
                                        allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                    }
                                    col = col + 1;
                                    // After the last column of the row, nYColCount equals m_nCol,
                                    // which is the amount the reset after the row subtracts.
                                    nYColCount = nC + 1;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        allSheets[2][RowNo, Convert.ToInt16(col)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        allSheets[2][RowNo, Convert.ToInt16(col)].Value = temp[nR, nC];
                                        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                        style = new XLStyle(book);
                                        style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                        allSheets[2].Rows[Convert.ToInt16(RowNo)].Style = style;
                                        font = book.DefaultFont;
                                        sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                        graphics.Dispose();
                                        allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                    }
                                    col = col + 1;
                                    nYColCount = nC + 1;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                {
                                    // col moves on by one per ModPower value. max keeps the last
                                    // column index, so after the row col goes back by max + 1, and
                                    // the next matrix is pushed right by max.
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col++)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                        style = new XLStyle(book);
                                        style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                        allSheets[2].Rows[Convert.ToInt16(tempCalc)].Style = style;
                                        font = book.DefaultFont;
                                        sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                        graphics.Dispose();
                                        allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                    }
                                    max = nC;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                {

                                    // Scores and Leverages hold PCs rows per sample. They are
                                    // spread over PCs columns of one sheet row, then nR and col
                                    // are stepped back.
                                    for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][RowNo, Convert.ToInt16(col)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][RowNo, Convert.ToInt16(col)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(RowNo)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        nR++;
                                        col++;
                                    }
                                    nR--;
                                    col -= rResultInfo.m_rGeneralInfo.settings.PCs;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                {
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col++)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                        style = new XLStyle(book);
                                        style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                        allSheets[2].Rows[Convert.ToInt16(tempCalc)].Style = style;
                                        font = book.DefaultFont;
                                        sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                        graphics.Dispose();
                                        allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                    }
                                }
                                else
                                {
                                    // Other matrices are written max columns to the right, where
                                    // max is the last ModPower column index or 0.
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col + max)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        // Unlike the other value branches of this method, this
                                        // branch sets no number format and no column width.
                                        allSheets[2][Convert.ToInt16(tempCalc), Convert.ToInt16(col + max)].Value = temp[nR, nC];
                                    }
                                }
                                // Offset, Scores and Leverages rows get no sample label. Other
                                // matrices label the row; with several samples selected the number
                                // comes from the row index, otherwise from nsinglesample.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetTai" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetHi" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Scores" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Leverages")
                                {
                                    // m_nSelectedSamples is converted to int for the test. A count
                                    // of 0 or 1 takes the single-sample label.
                                    if (Convert.ToInt32(rResultInfo.m_nSelectedSamples) > 1)
                                    {
                                        // The parentheses make nR + 1 a number before it joins the
                                        // string. With two samples, the rows read sample 1 and
                                        // sample 2, each followed by the input file name.
                                        allSheets[2][RowNo, 1].Value = "sample " + (nR + 1) + ":" + strInputFileName;

                                    }
                                    else
                                    {
                                        // Export keeps nsinglesample the same for every model of
                                        // one round, so each model's row for the same sample
                                        // carries the same number.
                                        allSheets[2][RowNo, 1].Value = "sample " + nsinglesample + ":" + strInputFileName;
                                    }
                                }
                            }

                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                            {
                                // col goes back by max + 1, the number of ModPower columns just
                                // written. With 4 columns, max is 3 and col returns 4.
                                col = col - max - 1;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                            {
                                // OffsetModelDist moved col once per column, so subtracting m_nCol
                                // returns col to the block's first column.
                                col = col - rResultInfo.m_rOLResultMatrix[i].m_nCol;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                            {
                                col = col - nYColCount;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                            {
                                col = col - nYColCount;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                            {
                                // The offsets keep the column.
                            }
                            else
                            {
                                // The ModPower offset is folded into col once, and max is cleared
                                // so later rows are not shifted again.
                                col = col + max;
                                max = 0;
                            }
                            // tempCalc advances once per matrix row, whatever the number of columns.
                            tempCalc++;
                            // row counts every matrix row of every plane from the start row, so it
                            // ends past all the rows walked in this call.
                            row++;
                        }

                        // Y-Deviation planes jump PCs - 1 columns before their data. This step
                        // brings col back, so the next plane, after its own +1 and jump, lands one
                        // column to the right for a single-column plane, or nYColCount columns to
                        // the right for a multi-column plane.
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                        {
                            if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                            {
                                col = col + nYColCount - rResultInfo.m_rGeneralInfo.settings.PCs;
                            }
                            else
                            {
                                col = col - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                            }
                        }

                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                        {
                            if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                            {
                                // col ends on the plane's last column, so the next plane's +1
                                // starts right after it.
                                col = col + nYColCount - 1;
                            }
                        }

                    }
                    // Row below this model's data. getRowNo hands it out, and the next header
                    // block starts from it.
                    nRowNumMultiModel = Convert.ToInt32(row);
                    #endregion
                }
                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "X-Residuals")
                {
                    #region X_residuals PLS
                    for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                    {
                        // Only the last X-Residuals plane is written; the earlier ones are
                        // skipped.
                        if (iPln == rResultInfo.m_rOLResultMatrix[i].m_nPln - 1)
                        {
                            float[,] temp;
                            rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                            // Every row of the last plane is written, within the matrix's m_nRow
                            // and m_nCol bounds.
                            for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                            {
                                // X-Residuals always starts at column 1 of the sheet row held in
                                // row, not at tempCalc. row has moved one step for every matrix
                                // row written earlier in the call.
                                col = 1;
                                for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                {
                                    if (temp[nR, nC] == XLConstants.XLMISSING)
                                    {
                                        // Row and column indexes pass through Convert.ToInt16, so
                                        // an index above 32767 throws OverflowException instead of
                                        // writing.
                                        allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                    }
                                    else
                                    {
                                        allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                        style = new XLStyle(book);
                                        style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                        allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                        font = book.DefaultFont;
                                        sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                        graphics.Dispose();
                                        allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                    }
                                    // A long X-Residuals row goes on in the next sheet row once
                                    // col reaches 256. col is reset to 1 and the increment below
                                    // makes the continuation start at column 2.
                                    if (col == 256)
                                    {
                                        col = 1;
                                        row++;
                                    }
                                    col++;
                                }
                                // row moves on after each matrix row, so each matrix row starts on
                                // a fresh sheet row.
                                row = row + 1;
                            }
                            // One empty row follows the X-Residuals plane.
                            row++;
                        }
                    }
                    #endregion
                }
            }
            // This is the last save of the call. The caller does not save its own copy afterwards,
            // so the rows it inserted and the values written here both stay.
            book.Save(strFilename);
        }
        /*---------Function for getting the olux option-----------*/        
        public static bool setOlup(bool bOlup)
        {
            // Stores the mode flag and returns it unchanged.
            m_bOlup = bOlup;
            return m_bOlup;
        }
        /*---------Function for getting the Excel app-----------*/        
        public static void getExcelapp()
        {                                    
        }

        /*---------Function for getting the multiple model option-----------*/        
        public static void setComputation(bool bFirst, bool bSecComptn, int nModelCount)
        {            
            // These flags choose Export's branch. bFirstComputation rebuilds the workbook;
            // otherwise bCompnSecSampOnwar adds a sample to the single-model layout, and with both
            // false the multi-model layout is extended. iModelCount is the number of model slots.
            bFirstComputation = bFirst;
            bCompnSecSampOnwar = bSecComptn;
            iModelCount = nModelCount;            
        }

        /*---------Function for getting the Model file available option-----------*/        
        public static bool setSingleModel(bool bSingle)
        {
            // Stores the flag and returns it. True selects the single-model layout on the next
            // first computation.
            bSingleModel = bSingle;
            return bSingleModel;
        }
        /*---------Function for getting the row number-----------*/        
        public static int getRowNo(int nRowNum)
        {
            // The argument is overwritten, so only nRowNumMultiModel is returned.
            nRowNum = nRowNumMultiModel;
            return nRowNum;
        }
        /*---------Function for getting the Current file-----------*/        
        public static string getfilename(string strCurrFilename)
        {
            // The argument is overwritten, so only strFilename is returned. It is null until a
            // first computation has run.
            strCurrFilename = strFilename;
            return strCurrFilename;
        }

        /**********************************************************
         *  Function to updating the Export of result from GUI to Excel File
         *  Input parameter: ResultInfo - battery of results received in singleresult event code 
         *  Input parameter: sFileName - Filename with extension .
         * ********************************************************/
        public static void Export(OLUPSysTray.Export.ResultInfo rResultInfo, string sFileName, string strInputFileName)
        {
            // Multi-model path. It relies on strFilename from an earlier first computation and on
            // the workbook already existing there.
            if (!bFirstComputation && !bCompnSecSampOnwar)
            {
                // The workbook is reloaded from strFilename on every call. In this branch,
                // sFileName is only split for its last part and passed on to MultiModelFileCall.
                C1XLBook book = new C1XLBook();
                book.Load(strFilename);
                XLSheetCollection allSheets = book.Sheets;
                XLStyle stylebold = new XLStyle(book);
                // Bold style for the Selected limit header of a Members matrix.
                stylebold.Font = new Font("Tahoma", 9, FontStyle.Bold);
                // Once every model has its header block (imulModel has reached iModelCount), each
                // call adds one sample to the block of model slot iMulRow, cycling through the
                // slots. Before that, each call writes the header block of the next model instead.
                // The two ifs test opposite sides of imulModel, which only the second one changes,
                // so at most one of them runs in a call.
                if (imulModel >= iModelCount)
                {
                    // nsinglesample rises here on every call, and cases 1 to 4 take one back, so
                    // the single-sample number only advances once per round of models. With three
                    // models the calls give +1, then +1-1, then +1-1: one step per sample.
                    nsinglesample += 1;
                    // iMulRow is wrapped back to 0 after the switch, so on entry it is normally
                    // below iModelCount and exactly one slot case runs.
                    if (iMulRow < iModelCount)
                    {
                        // nSampleCtMultiMle is raised here and lowered again at the top of every
                        // case, so it only grows in a slot's first-visit branch. Case n compares
                        // it with n + 2. Starting from 1 after a first computation, with two
                        // models it becomes 2 after slot 0 and 3 after slot 1. In the next round
                        // slot 0 sees 3 (not below 2) and slot 1 sees 3 (not below 3), so both
                        // switch to their temprow counters.
                        nSampleCtMultiMle = nSampleCtMultiMle + 1;
                        samplecount = nSampleCtMultiMle;
                        // Model slots 0 to 4 each have their own case, base row and temprow
                        // counter. iMulRow picks the slot for this sample and goes back to 0 after
                        // the last model.
                        switch (iMulRow)
                        {
                            case 0:
                                nSampleCtMultiMle = nSampleCtMultiMle - 1;
                                // Start row of slot 0's sample area: 22 plus the first file's
                                // samples plus the rows this slot has already gained. With
                                // nTotalNumSampfstfil 2 and temprow 0 this is 24.
                                iRowInsert1stmodl = 22 + nTotalNumSampfstfil + temprow;
                                // iRowInsert is the insertion cursor and moves with each inserted
                                // row. iRowInsert1stmodl keeps the start row that is handed to
                                // MultiModelFileCall.
                                int iRowInsert = 0;
                                // The first file's data starts at row 22. If its 2 samples take
                                // one sheet row each, they fill rows 22 and 23, and slot 0's first
                                // insertion at 24 lies directly below them.
                                if (nSampleCtMultiMle < 2)
                                {
                                    // Post-increment: the rows are inserted from the old value,
                                    // and the field is stepped back by one before
                                    // MultiModelFileCall. Both therefore use the same start row,
                                    // 24 in the example above.
                                    iRowInsert = iRowInsert1stmodl++;
                                }
                                else
                                {
                                    // Later visits insert at temprow, the row just below the
                                    // samples this slot received last time. No slot inserts rows
                                    // above slot 0, so it needs no extra shift.
                                    iRowInsert = temprow;
                                }
                                // One sheet row per selected sample. A position past the current
                                // row count appends a row; otherwise a row is inserted there, and
                                // the rows below move down.
                                for (int iSamples = 1; iSamples <= rResultInfo.m_nSelectedSamples; iSamples++)
                                {
                                    XLRowCollection rows = allSheets[2].Rows;
                                    // An inserted row pushes down every row below it, including
                                    // the rows of later slots. This is why the later slots' base
                                    // rows and temprow counters add the sample counts of the slots
                                    // before them.
                                    if (iRowInsert > allSheets[2].Rows.Count)
                                    {
                                        rows.Add();
                                    }
                                    else
                                    {
                                        rows.Insert(iRowInsert);
                                    }
                                    // The cursor moves by one per sample so the new rows form one
                                    // block. With start 24 and 3 samples, rows go in at 24, 25 and
                                    // 26.
                                    iRowInsert++;
                                }
                                // The inserted rows must be on disk before MultiModelFileCall
                                // runs, because it loads its own copy of the workbook from
                                // strFilename and saves over the file. This book is not saved
                                // again later in the call, so the save made there is the one that
                                // stays.
                                book.Save(strFilename);
                                if (nSampleCtMultiMle < 2)
                                {
                                    iRowInsert1stmodl = iRowInsert1stmodl - 1;
                                    MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl, strInputFileName);
                                    // The next insertion row for slot 0 is just below the samples
                                    // written now. With start 24 and 2 samples it is 26.
                                    temprow = iRowInsert1stmodl + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    nSampleCtMultiMle = nSampleCtMultiMle + 1;
                                }
                                else
                                {
                                    // Later visits write at temprow, the same row the insertions
                                    // above started from.
                                    MultiModelFileCall(rResultInfo, sFileName, temprow, strInputFileName);
                                    // temprow moves below the block just written. With temprow 26
                                    // and 2 samples it becomes 28.
                                    temprow = temprow + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                }
                                // The next sample goes to the next slot. The check after the
                                // switch sends iMulRow back to 0 after the last model.
                                iMulRow = iMulRow + 1;
                                break;
                            case 1:
                                nsinglesample = nsinglesample - 1;
                                nSampleCtMultiMle = nSampleCtMultiMle - 1;
                                // Insertion cursor for slot 1. It starts from the computed base on
                                // the first visit and from the shifted temprow1 on later visits.
                                int iRowInsert1st = 0;
                                // Slot 1 starts below slot 0. The base is 45, 23 rows on from slot
                                // 0's 22, plus the first file's samples twice, the selected
                                // samples once and this slot's own growth. With
                                // nTotalNumSampfstfil 2, 1 selected sample and temprow1 0 this is
                                // 45 + 4 + 1 = 50.
                                iRowInsert1stmodl = 45 + nTotalNumSampfstfil * 2 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) + temprow1;
                                if (nSampleCtMultiMle < 3)
                                {
                                    // On slot 1's first visit, the computed row is both the
                                    // insertion point and, after the step back below, the write
                                    // row. With the example base of 50, both are 50.
                                    iRowInsert1st = iRowInsert1stmodl++;
                                }
                                else
                                {
                                    // On later visits the insertion row is temprow1 moved down by
                                    // one set of selected samples, and temprow1 keeps that value.
                                    iRowInsert1st = temprow1 + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    temprow1 = iRowInsert1st;
                                }
                                for (int iSamples = 1; iSamples <= rResultInfo.m_nSelectedSamples; iSamples++)
                                {
                                    XLRowCollection rows = allSheets[2].Rows;
                                    if (iRowInsert1st > allSheets[2].Rows.Count)
                                    {
                                        rows.Add();
                                    }
                                    else
                                    {
                                        rows.Insert(iRowInsert1st);
                                    }
                                    iRowInsert1st++;
                                }
                                // This save holds only the new empty rows. The values for slot 1
                                // are added by the reload and save inside MultiModelFileCall.
                                book.Save(strFilename);
                                if (nSampleCtMultiMle < 3)
                                {
                                    iRowInsert1stmodl = iRowInsert1stmodl - 1;
                                    MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl, strInputFileName);
                                    // temprow1 becomes the row below the samples just written.
                                    // With start 50 and 1 sample it is 51.
                                    temprow1 = iRowInsert1stmodl + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    nSampleCtMultiMle = nSampleCtMultiMle + 1;
                                }
                                else
                                {
                                    // With temprow1 at 51 and 1 sample, the rows went in at 52,
                                    // the values are written at 52, and temprow1 ends at 53.
                                    MultiModelFileCall(rResultInfo, sFileName, temprow1, strInputFileName);
                                    temprow1 = temprow1 + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                }
                                iMulRow = iMulRow + 1;
                                break;
                            case 2:
                                nsinglesample = nsinglesample - 1;
                                nSampleCtMultiMle = nSampleCtMultiMle - 1;
                                // Insertion cursor for slot 2. Unlike slots 0 and 1, its first
                                // visit uses the computed row directly, without the post-increment
                                // and step-back pair.
                                int iRowInsert2 = 0;
                                // Slot 2: base 68, plus the first file's samples three times, the
                                // selected samples twice and temprow2. With 2, 1 and 0 this is 68
                                // + 6 + 2 = 76. This case has no post-increment, so the computed
                                // row is used as it stands.
                                iRowInsert1stmodl = 68 + nTotalNumSampfstfil * 3 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 2 + temprow2;
                                if (nSampleCtMultiMle < 4)
                                {
                                    iRowInsert2 = iRowInsert1stmodl;
                                }
                                else
                                {
                                    // With temprow2 at 77 and 1 sample, rows go in at 79 and
                                    // temprow2 becomes 79; after the write it is 80.
                                    iRowInsert2 = temprow2 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 2;
                                    temprow2 = iRowInsert2;
                                }
                                for (int iSamples = 1; iSamples <= rResultInfo.m_nSelectedSamples; iSamples++)
                                {
                                    XLRowCollection rows = allSheets[2].Rows;
                                    if (iRowInsert2 > allSheets[2].Rows.Count)
                                    {
                                        rows.Add();
                                    }
                                    else
                                    {
                                        rows.Insert(iRowInsert2);
                                    }
                                    iRowInsert2++;
                                }
                                book.Save(strFilename);
                                if (nSampleCtMultiMle < 4)
                                {
                                    // On the first visit, values go to the computed base (76 in
                                    // the example) and temprow2 becomes 77.
                                    MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl, strInputFileName);
                                    temprow2 = iRowInsert1stmodl + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    nSampleCtMultiMle = nSampleCtMultiMle + 1;
                                }
                                else
                                {
                                    MultiModelFileCall(rResultInfo, sFileName, temprow2, strInputFileName);
                                    temprow2 = temprow2 + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                }
                                iMulRow = iMulRow + 1;
                                break;
                            case 3:
                                nsinglesample = nsinglesample - 1;
                                nSampleCtMultiMle = nSampleCtMultiMle - 1;
                                // Insertion cursor for slot 3. It is handled like slot 2, with a
                                // larger base and three sets of samples added before inserting on
                                // later visits.
                                int iRowInsert3 = 0;
                                // Slot 3: base 91, plus four times the first file's samples, three
                                // times the selected samples and temprow3. With 2, 1 and 0 this is
                                // 91 + 8 + 3 = 102.
                                iRowInsert1stmodl = 91 + nTotalNumSampfstfil * 4 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 3 + temprow3;
                                // Only the first visit uses the sum above as a row. Later visits
                                // follow temprow3 alone, so the sum that includes temprow3 is not
                                // used as a row then.
                                if (nSampleCtMultiMle < 5)
                                {
                                    iRowInsert3 = iRowInsert1stmodl;
                                }
                                else
                                {
                                    // With temprow3 at 103 and 1 sample, rows go in at 106 and
                                    // temprow3 becomes 106; after the write it is 107.
                                    iRowInsert3 = temprow3 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 3;
                                    temprow3 = iRowInsert3;
                                }
                                for (int iSamples = 1; iSamples <= rResultInfo.m_nSelectedSamples; iSamples++)
                                {
                                    XLRowCollection rows = allSheets[2].Rows;
                                    if (iRowInsert3 > allSheets[2].Rows.Count)
                                    {
                                        rows.Add();
                                    }
                                    else
                                    {
                                        rows.Insert(iRowInsert3);
                                    }
                                    iRowInsert3++;
                                }
                                book.Save(strFilename);
                                if (nSampleCtMultiMle < 5)
                                {
                                    // On the first visit, values go to the computed base (102 in
                                    // the example) and temprow3 becomes 103.
                                    MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl, strInputFileName);
                                    temprow3 = iRowInsert1stmodl + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    nSampleCtMultiMle = nSampleCtMultiMle + 1;
                                }
                                else
                                {
                                    MultiModelFileCall(rResultInfo, sFileName, temprow3, strInputFileName);
                                    temprow3 = temprow3 + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                }
                                iMulRow = iMulRow + 1;
                                break;
                            case 4:
                                nsinglesample = nsinglesample - 1;
                                nSampleCtMultiMle = nSampleCtMultiMle - 1;
                                // Insertion cursor for slot 4, the last slot that has a case. On
                                // later visits it shifts by four sets of samples before inserting.
                                int iRowInsert4 = 0;
                                // Slot 4: base 114, plus five times the first file's samples, four
                                // times the selected samples and temprow4. With 2, 1 and 0 this is
                                // 114 + 10 + 4 = 128.
                                iRowInsert1stmodl = 114 + nTotalNumSampfstfil * 5 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 4 + temprow4;
                                if (nSampleCtMultiMle < 6)
                                {
                                    iRowInsert4 = iRowInsert1stmodl;
                                }
                                else
                                {
                                    // With temprow4 at 129 and 1 sample, rows go in at 133 and
                                    // temprow4 becomes 133; after the write it is 134.
                                    iRowInsert4 = temprow4 + Convert.ToInt32(rResultInfo.m_nSelectedSamples) * 4;
                                    temprow4 = iRowInsert4;
                                }
                                for (var iSamples = 1; iSamples <= rResultInfo.m_nSelectedSamples; iSamples++)
                                {
                                    XLRowCollection rows = allSheets[2].Rows;
                                    if (iRowInsert4 > allSheets[2].Rows.Count)
                                    {
                                        rows.Add();
                                    }
                                    else
                                    {
                                        rows.Insert(iRowInsert4);
                                    }
                                    iRowInsert4++;
                                }
                                book.Save(strFilename);
                                if (nSampleCtMultiMle < 6)
                                {
                                    // On the first visit, values go to the computed base (128 in
                                    // the example) and temprow4 becomes 129.
                                    MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl, strInputFileName);
                                    temprow4 = iRowInsert1stmodl + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                    nSampleCtMultiMle = nSampleCtMultiMle + 1;
                                }
                                else
                                {
                                    MultiModelFileCall(rResultInfo, sFileName, temprow4, strInputFileName);
                                    temprow4 = temprow4 + Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                                }
                                iMulRow = iMulRow + 1;
                                break;
                        }
                    }
                    // After the last model slot the cycle starts again at slot 0 for the next
                    // sample.
                    if (iMulRow >= iModelCount)
                    {
                        iMulRow = 0;
                    }
                }
                // Header block for one more model, written below the last block. k is the row left
                // by the previous matrices, and imulModel counts the models that have a block.
                if (imulModel < iModelCount)
                {
                    // k is the row where the previous block's matrices stopped. Every cell of this
                    // block is placed relative to it, from k + 1 downwards.
                    int k = nRowNumMultiModel;
                    uint row = 0;
                    string sFormatString = null;
                    if (rResultInfo.m_rGeneralInfo.settings.bExponential)
                    {
                        sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    else
                    {
                        sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    // The path is split to get its last part, which is the source of the sample
                    // name below.
                    string[] items = sFileName.Split(new char[] { '\\' });
                    string Modelfilename = items[items.Length - 1];
                    string ModelfilenameSample = Modelfilename;
                    string Modelfilename1 = items[items.Length - 1];
                    int nUnderscoreCount = 0;
                    string strResultsample = "";
                    // Everything after the fourth underscore of the file name becomes the sample
                    // name. With fewer than four underscores the whole name is used. For
                    // a_b_c_d_run.xls the name is run.xls, stored as "run " after the replace
                    // below.
                    for (int i = 0; i <= ModelfilenameSample.Length - 1; i++)
                    {
                        // Characters are checked one at a time, and the loop stops as soon as the
                        // fourth underscore is counted.
                        if (ModelfilenameSample.Substring(i, 1) == "_")
                        {
                            nUnderscoreCount++;
                        }

                        if (nUnderscoreCount == 4)
                        {
                            // Remove(0, i + 1) drops everything up to and including the fourth
                            // underscore.
                            strResultsample = ModelfilenameSample.Remove(0, i + 1);
                            break;
                        }
                    }
                    // An empty result means fewer than four underscores, or a fourth underscore as
                    // the last character. In both cases the whole file name is used.
                    if (strResultsample == "")
                    {
                        // Modelfilename1 is the same last path part as Modelfilename, with its
                        // extension kept.
                        strSamplename = Modelfilename1;
                    }
                    else
                    {
                        strSamplename = strResultsample.Replace(".xls", " ");
                    }
                    // This count decides how many entries of m_rOLResultMatrix the block reads.
                    // Every branch of Export uses the same ResultLevel table.
                    int nMatrixCount = 0;
                    if (m_bOlup)
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 2: nMatrixCount = 4;
                                break;
                            case 1: nMatrixCount = 3;
                                break;
                            case 0: nMatrixCount = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 4: nMatrixCount = 6;
                                break;
                            case 3: nMatrixCount = 5;
                                break;
                            case 2: nMatrixCount = 3;
                                break;
                            case 1: nMatrixCount = 1;
                                break;
                        }
                    }

                    // Header rows k+1 to k+18 repeat the first multi-model file's layout, which
                    // starts at row 1, shifted down by k. Matrix titles go to row k+20 and data
                    // starts at row k+22.
                    allSheets[2][k + 1, 0].Value = rResultInfo.m_rGeneralInfo.Version;
                    allSheets[2][k + 2, 0].Value = "Date";
                    // In MM/dd/yyyy the / is replaced by the current culture's date separator.
                    // Only the single-model first computation sets the thread culture, so here it
                    // is whatever culture the thread already holds.
                    allSheets[2][k + 2, 1].Value = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
                    allSheets[2][k + 3, 0].Value = "Operator";
                    allSheets[2][k + 3, 1].Value = rResultInfo.m_rGeneralInfo.login.Username;
                    allSheets[2][k + 4, 0].Value = "Batch";
                    allSheets[2][k + 4, 1].Value = rResultInfo.m_rGeneralInfo.login.BatchNo;
                    allSheets[2][k + 5, 0].Value = "ServiceName";
                    allSheets[2][k + 5, 1].Value = rResultInfo.m_rGeneralInfo.ServiceName;

                    allSheets[2][k + 6, 0].Value = "Service Information";
                    allSheets[2][k + 6, 1].Value = "Calculation Type";

                    if (m_bOlup)
                    {
                        // Calculation Type shows ResultType in m_bOlup mode and the fixed text
                        // Classification otherwise, the same as in the first file's header.
                        allSheets[2][k + 6, 2].Value = rResultInfo.m_rGeneralInfo.ResultType;
                    }
                    else
                    {
                        allSheets[2][k + 6, 2].Value = "Classification";
                    }                                        
                    allSheets[2][k + 7, 1].Value = "Model Name, Location";
                    allSheets[2][k + 7, 2].Value = rResultInfo.m_rGeneralInfo.settings.sModelname;
                    allSheets[2][k + 8, 1].Value = "Selected PC";
                    allSheets[2][k + 8, 2].Value = rResultInfo.m_rGeneralInfo.settings.PCs;
                    allSheets[2][k + 9, 1].Value = "Result Level";
                    allSheets[2][k + 9, 2].Value = rResultInfo.m_rGeneralInfo.settings.ResultLevel;
                    allSheets[2][k + 10, 1].Value = "OutputFileInformation";
                    // The block records strFilename, the workbook from the first computation, not
                    // the sFileName of this call.
                    allSheets[2][k + 10, 2].Value = strFilename;
                    allSheets[2][k + 11, 1].Value = "Numerical Precision";
                    allSheets[2][k + 11, 2].Value = rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces;
                    // This label gets no value beside it, in every layout.
                    allSheets[2][k + 12, 1].Value = "MSC/EMSC path";
                    allSheets[2][k + 13, 1].Value = "Polling Interval";
                    allSheets[2][k + 13, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPollingInverval;                    
                    allSheets[2][k + 14, 0].Value = "X-Variable";
                    allSheets[2][k + 14, 1].Value = "Type:";
                    allSheets[2][k + 14, 2].Value = rResultInfo.m_rGeneralInfo.settings.sType;
                    allSheets[2][k + 15, 1].Value = "Unit:";
                    allSheets[2][k + 15, 2].Value = rResultInfo.m_rGeneralInfo.settings.sUnitx;
                    allSheets[2][k + 16, 1].Value = "FirstX";
                    allSheets[2][k + 16, 2].Value = rResultInfo.m_rGeneralInfo.settings.sFirstx;
                    allSheets[2][k + 17, 1].Value = "LastX";
                    allSheets[2][k + 17, 2].Value = rResultInfo.m_rGeneralInfo.settings.sLastx;
                    allSheets[2][k + 18, 1].Value = "#Points:";
                    allSheets[2][k + 18, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPoints;
                    // row is set below the header, but each plane resets it to k + 22. Its running
                    // value only matters when X-Residuals is written.
                    row = Convert.ToUInt32(k + 19);
                    uint col = 0;
                    col = 3;
                    // These cursors start fresh for every header block, so only k carries the
                    // previous model's position into this one.
                    uint max = 0;
                    int iRow = 0;
                    int iCol = 0;
                    uint nYColCount = 0;
                    uint MaxNoRowSamplesres = 0;
                    uint first = 0;
                    // Each matrix is titled on row k + 20 and written from k + 22, using the same
                    // title and column rules as the first file.
                    for (int i = 0; i < nMatrixCount; i++)
                    {
                        first = col;
                        // Title row for this block, two rows below the last X-variable line.
                        int rowx = k + 20;
                        // iCol is the fallback title column: 4 plus max plus the matrix index.
                        iCol = 4 + (int)max + i;
                        // These matrices take their title in the column after first, and first
                        // moves along with each one.
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si/S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModelDistance" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "DiscrPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si")
                        {
                            allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                        {
                            // The Y-Deviation title moves PCs columns on, matching the PCs - 1
                            // skip plus the +1 step its data takes.
                            first += rResultInfo.m_rGeneralInfo.settings.PCs;
                            allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first++)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                        {
                            col = max + col;
                            allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                        {
                            // The OffsetHi title goes MaxNoRowSamplesres columns to the right,
                            // past the Offset values before it. col then steps back one, so the +1
                            // per plane brings it back to the title.
                            col = MaxNoRowSamplesres + col;
                            allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            col = MaxNoRowSamplesres + col;
                            allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            allSheets[2][rowx, iRow = iRow + 1].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                        {
                            // Scores is titled in the next column, and col is set one before it so
                            // the data lands under the title. Leverages is titled after the PCs
                            // Score columns. Both get PC-1 to PC-n labels on the row below.
                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores")
                            {
                                allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                                col = first - 1;
                            }
                            else
                            {
                                first = first + rResultInfo.m_rGeneralInfo.settings.PCs;
                                allSheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            }
                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                            {
                                // PC labels go on row k + 21, one per column, starting at the
                                // title column.
                                allSheets[2][Convert.ToInt16(rowx + 1), Convert.ToInt16(first++)].Value = "PC-" + (k1 + 1);
                            }
                            // first is cleared after the labels, and the next matrix sets it from
                            // col again.
                            first = 0;
                        }
                        else
                        {
                            allSheets[2][rowx, iCol].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }

                        // The Sample and Time titles are rewritten for every matrix, always in the
                        // same cells.
                        allSheets[2][rowx, 1].Value = "Sample";
                        allSheets[2][rowx, 2].Value = "Time";
                        row = row + 1;
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "X-Residuals")
                        {
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                col = col + 1;
                                float[,] temp;
                                rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                {
                                    col = col + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                                }

                                // Every plane's data starts again at k+22, so planes differ by
                                // column, not by row.
                                row = Convert.ToUInt32(k + 22);
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    // One PC-n label per plane for Y-Deviation and Y-Predicted, on
                                    // the row above the data.
                                    allSheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "PC-" + (iPln + 1);
                                }

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Members")
                                {
                                    string header = new string('\0', 4);
                                    // Members planes 0 to 5 are labelled by their limit
                                    // percentage. Any later plane keeps the initial four NUL
                                    // characters.
                                    switch (iPln)
                                    {
                                        case 0: header = ".10%";
                                            break;
                                        case 1: header = ".50%";
                                            break;
                                        case 2: header = "1%";
                                            break;
                                        case 3: header = "5%";
                                            break;
                                        case 4: header = "10%";
                                            break;
                                        case 5: header = "25%";
                                            break;
                                    }

                                    // The plane at m_iLimitIndex is marked Selected, and its whole
                                    // header row is set bold.
                                    if (iPln == rResultInfo.m_iLimitIndex)
                                    {
                                        // The header text puts a line feed between Selected and
                                        // the limit percentage.
                                        allSheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "Selected \n" + header;
                                        allSheets[2].Rows[Convert.ToInt16(row - 1)].Style = stylebold;
                                    }
                                    else
                                    {
                                        allSheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = header;
                                    }
                                }

                                for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                {

                                    allSheets[2][Convert.ToInt16(row), 2].Value = DateTime.Now.ToString("HH:mm:ss");

                                    for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                    {

                                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                                        {
                                            // Rows per sample for the Offset matrices.
                                            // m_nSelectedSamples must not be 0, or the division
                                            // throws.
                                            MaxNoRowSamplesres = rResultInfo.m_rOLResultMatrix[i].m_nRow / rResultInfo.m_nSelectedSamples;
                                            // For a one-column plane with m_nRow 9 and 3 selected
                                            // samples, MaxNoRowSamplesres is 3, so three matrix
                                            // rows share one sheet row across three columns.
                                            for (int k1 = 0; k1 < MaxNoRowSamplesres; k1++)
                                            {
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                col = col + 1;
                                                nR++;
                                            }
                                            nR = nR - 1;
                                            col -= MaxNoRowSamplesres;
                                        }

                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }

                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }

                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                        {

                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            max = nC;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                        {
                                            // Scores and Leverages are spread over PCs columns of
                                            // one sheet row. nR is advanced here and stepped back
                                            // after the loop.
                                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                                            {
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                nR++;
                                                col++;
                                            }
                                            nR--;
                                            col -= rResultInfo.m_rGeneralInfo.settings.PCs;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }

                                        }
                                        else
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                        }
                                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetTai" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetHi" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Scores" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Leverages")
                                        {
                                            // In this layout the sample label is numbered by
                                            // matrix row.
                                            allSheets[2][Convert.ToInt16(row), 1].Value = "sample " + (nR + 1) + ":" + strInputFileName;
                                        }
                                    }
                                    // Step col back after the row by what each matrix type
                                    // advanced, so the next row starts in the same column. The
                                    // exception is the leftover max, which is folded in once.
                                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                    {
                                        col = col - max - 1;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                    {
                                        col = col - rResultInfo.m_rOLResultMatrix[i].m_nCol;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                                    {
                                        // The offsets keep the column.
                                    }
                                    else
                                    {
                                        col = col + max;
                                        max = 0;
                                    }
                                    row = row + 1;
                                }

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount - rResultInfo.m_rGeneralInfo.settings.PCs;
                                    }
                                    else
                                    {
                                        col = col - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                                    }
                                }

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount - 1;
                                    }
                                }

                                // One empty row follows each plane.
                                row = row + 1;
                            }
                            // The next model's header block starts from this row.
                            nRowNumMultiModel = Convert.ToInt32(row);
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "X-Residuals")
                        {
                            // Only the last X-Residuals plane is written. Its rows wrap to the
                            // next sheet row once column 256 is reached.
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                if (iPln == rResultInfo.m_rOLResultMatrix[i].m_nPln - 1)
                                {
                                    float[,] temp;
                                    rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                                    for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                    {
                                        col = 1;
                                        for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            if (col == 256)
                                            {
                                                col = 1;
                                                row++;
                                            }
                                            col++;
                                        }
                                        row = row + 1;
                                    }
                                    // One empty row follows the X-Residuals plane.
                                    // nRowNumMultiModel is not moved by X-Residuals, so the next
                                    // block starts from the row the last other matrix left.
                                    row = row + 1;
                                }
                            }
                        }
                    }
                    // This model now has its header block. Once imulModel reaches iModelCount,
                    // later calls add samples instead.
                    imulModel++;
                    // Saved here only; the sample path above did not run in this call.
                    book.Save(strFilename);
                }
            }

            // A later sample with a single model. Results are written from row k - 1, where k is
            // the row the previous sample left in nRowNumMultiModel.
            if (bCompnSecSampOnwar && !bFirstComputation)
            {
                // k is the row the previous call left in nRowNumMultiModel. The planes below write
                // from k - 1, the empty row left after the previous sample's last plane, so
                // samples follow each other without a gap.
                int k = nRowNumMultiModel;
                uint row = 0;
                string sFormatString = null;
                if (rResultInfo.m_rGeneralInfo.settings.bExponential)
                {
                    sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                }
                else
                {
                    sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                }
                string[] items = sFileName.Split(new char[] { '\\' });
                string path = null;
                // path is the folder of sFileName with a trailing backslash.
                for (int i = 0; i < items.Length - 1; i++)
                {
                    path = path + items[i];
                    path = path + "\\";
                }
                string Modelfilename = items[items.Length - 1];

                // The book is reloaded from strFilename. This branch writes no header block, only
                // data rows under the titles already in the file.
                C1XLBook book = new C1XLBook();
                book.Load(strFilename);
                XLSheetCollection allSheets = book.Sheets;
                XLStyle stylebold = new XLStyle(book);
                stylebold.Font = new Font("Tahoma", 9, FontStyle.Bold);

                // The same ResultLevel table as the first computation, so each call reads the same
                // number of matrices, provided ResultLevel has not changed.
                int nMatrixCount = 0;
                if (m_bOlup)
                {
                    switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                    {
                        case 2: nMatrixCount = 4;
                            break;
                        case 1: nMatrixCount = 3;
                            break;
                        case 0: nMatrixCount = 1;
                            break;
                    }
                }
                else
                {
                    switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                    {
                        case 4: nMatrixCount = 6;
                            break;
                        case 3: nMatrixCount = 5;
                            break;
                        case 2: nMatrixCount = 3;
                            break;
                        case 1: nMatrixCount = 1;
                            break;
                    }
                }
                uint col = 0;
                col = 3;
                // max, MaxNoRowSamplesres and nYColCount start at 0 for every sample, so no column
                // state carries over between calls.
                uint max = 0;
                uint MaxNoRowSamplesres = 0;
                uint nYColCount = 0;
                // Sample number for single-sample labels. It is reset to 1 on a first computation,
                // so the second sample reads 2.
                iCountSample += 1;
                // row starts at k, but each plane resets it to k - 1. The starting value and the
                // step per matrix only matter for X-Residuals, which writes from row as it stands.
                row = Convert.ToUInt32(k);
                for (int i = 0; i < nMatrixCount; i++)
                {
                    row = row + 1;
                    // OffsetHi moves col past the previous Offset matrix's values, as in the first
                    // computation, but no title is written here.
                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                    {
                        col = MaxNoRowSamplesres + col;
                        col = col - 1;
                    }

                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "X-Residuals")
                    {
                        for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                        {
                            col = col + 1;
                            float[,] temp;
                            rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                            {
                                col = col + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                            }
                            // Each plane starts again at k - 1, so the planes and matrices of this
                            // sample share rows and differ by column.
                            row = Convert.ToUInt32(k - 1);
                            for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                            {
                                // Each sheet row gets the time of this call in column 2, and later
                                // planes on the same rows overwrite it with their own time.
                                allSheets[2][Convert.ToInt16(row), 2].Value = DateTime.Now.ToString("HH:mm:ss");
                                for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                                    {
                                        // Rows per sample for the Offset matrices.
                                        // m_nSelectedSamples must not be 0, or the division
                                        // throws.
                                        MaxNoRowSamplesres = rResultInfo.m_rOLResultMatrix[i].m_nRow / rResultInfo.m_nSelectedSamples;
                                        for (int k1 = 0; k1 < MaxNoRowSamplesres; k1++)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            col = col + 1;
                                            nR++;
                                        }
                                        nR = nR - 1;
                                        col -= MaxNoRowSamplesres;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        col = col + 1;
                                        nYColCount = nC + 1;
                                    }

                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        col = col + 1;
                                        nYColCount = nC + 1;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        max = nC;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                    {
                                        // Scores and Leverages fold PCs matrix rows into one sheet
                                        // row here as well. With PCs 2, matrix rows 0 and 1 fill
                                        // two columns of the first sheet row.
                                        for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            nR++;
                                            col++;
                                        }
                                        nR--;
                                        col -= rResultInfo.m_rGeneralInfo.settings.PCs;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                    }
                                    else
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            // Unlike the Offset and ModPower cases, the width here
                                            // is set on the column that received the value, col +
                                            // max.
                                            allSheets[2].Columns[Convert.ToInt16(col + max)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                    }
                                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetTai" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "OffsetHi" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Scores" && rResultInfo.m_rOLResultMatrix[i].sMatrixName != "Leverages")
                                    {
                                        // With several samples selected the label counts matrix
                                        // rows; with one sample it uses iCountSample.
                                        if (rResultInfo.m_nSelectedSamples > 1)
                                        {
                                            // With several samples selected, the label counts
                                            // matrix rows, so each call's rows read sample 1,
                                            // sample 2 and so on from the start again.
                                            allSheets[2][Convert.ToInt16(row), 1].Value = "sample " + (nR + 1) + ":" + strInputFileName;

                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), 1].Value = "sample " + iCountSample + ":" + strInputFileName;
                                        }
                                    }
                                }
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                {
                                    col = col - max - 1;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                {
                                    col = col - rResultInfo.m_rOLResultMatrix[i].m_nCol;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    col = col - nYColCount;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    col = col - nYColCount;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                                {
                                    // The offsets keep the column.
                                }
                                else
                                {
                                    col = col + max;
                                    max = 0;
                                }
                                row = row + 1;
                            }
                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                            {
                                if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    col = col + nYColCount - rResultInfo.m_rGeneralInfo.settings.PCs;
                                }
                                else
                                {
                                    col = col - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                                }
                            }

                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                            {
                                if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                {
                                    col = col + nYColCount - 1;
                                }
                            }
                            // The row after each plane stays empty. The next call starts at k - 1
                            // and writes into it.
                            row = row + 1;
                        }
                        // Row after this sample's data. The next call starts from here.
                        nRowNumMultiModel = Convert.ToInt32(row);
                    }
                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "X-Residuals")
                    {
                        // Only the last X-Residuals plane is written, with rows wrapping after
                        // column 256.
                        for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                        {
                            if (iPln == rResultInfo.m_rOLResultMatrix[i].m_nPln - 1)
                            {
                                float[,] temp;
                                rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                                for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                {
                                    col = 1;
                                    for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                    {
                                        if (temp[nR, nC] == XLConstants.XLMISSING)
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                        }
                                        else
                                        {
                                            allSheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                            style = new XLStyle(book);
                                            style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                            allSheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                            font = book.DefaultFont;
                                            sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                            graphics.Dispose();
                                            allSheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                        }
                                        if (col == 256)
                                        {
                                            col = 1;
                                            row++;
                                        }
                                        col++;
                                    }
                                    row = row + 1;
                                }
                                row = row + 1;
                            }
                        }
                    }
                }
                // The book is saved once, at the end. If any write above throws, nothing from this
                // call reaches the file.
                book.Save(strFilename);
            }

            // First computation. It resets every counter, stores the workbook path in strFilename
            // for later calls, builds the workbook from the top and writes the text summary. Later
            // calls load strFilename, so they depend on this having run once.
            if (bFirstComputation)
            {
                // Every counter used by the later branches goes back to its starting value.
                // Calling Export with bFirst true again therefore starts a new layout instead of
                // continuing the old one.
                iCountSample = 1;
                imulModel = 1;
                nSampleCtMultiMle = 1;
                // This value is held until a slot first computes its own base. Every slot case
                // overwrites it before using it as a row.
                iRowInsert1stmodl = 23;
                temprow = 0;
                temprow1 = 0;
                temprow2 = 0;
                temprow3 = 0;
                temprow4 = 0;
                nsinglesample = 1;
                // strBuild collects the summary text in both layouts. It is written to
                // ResultSummary.txt after the workbook has been saved.
                StringBuilder strBuild = new StringBuilder();

                // Every later call loads and saves this path, not its own sFileName.
                strFilename = sFileName;
                int index = 0;
                // path becomes the folder of sFileName with a trailing backslash. With no
                // backslash it stays null, and ResultSummary.txt goes to the current directory,
                // because null + string is just the string.
                string[] items = sFileName.Split(new char[] { '\\' });
                string path = null;
                for (int i = 0; i < items.Length - 1; i++)
                {
                    path = path + items[i];
                    path = path + "\\";
                }
                string Modelfilename = items[items.Length - 1];
                string ModelfilenameSample = Modelfilename;

                int nUnderscoreCount = 0;
                string strResultsample = "";
                for (index = 0; index <= ModelfilenameSample.Length - 1; index++)
                {
                    if (ModelfilenameSample.Substring(index, 1) == "_")
                        nUnderscoreCount++;
                    if (nUnderscoreCount == 4)
                    {
                       strResultsample = ModelfilenameSample.Remove(0, index + 1);
                        break;
                    }
                }
                // bSingleModel selects the single-model layout, whose third-sheet block starts at
                // row 0. The other branch starts one row lower and records the first file's sample
                // count for the multi-model slots.
                if (bSingleModel == true)
                {
                    // The thread keeps the en-US culture after this call, so later formatting on
                    // it follows en-US. This includes the '/' date separator in MM/dd/yyyy.
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
                    // The new C1XLBook starts empty in memory. It is either filled from the
                    // existing file or saved empty first, so the file exists from here on.
                    C1XLBook book = new C1XLBook();
                    // A missing workbook is first written out empty. An existing one is loaded,
                    // and its sheets are kept.
                    if (File.Exists(strFilename))
                    {
                        book.Load(strFilename);
                    }
                    else
                    {
                        book.Save(strFilename);
                    }
                    // Two more sheets are added, so indexes 0 to 2 below exist as long as the book
                    // starts with at least one sheet. A loaded book keeps its sheets and gains two
                    // more.
                    for (int i = 0; i < 2; i++)
                        book.Sheets.Add();
                    // Sheets 0 to 2 are renamed and overwritten whatever they held. If the loaded
                    // book already had three sheets, the two added sheets sit after them and this
                    // code does not name them.
                    XLSheet sheetcommon = book.Sheets[0];
                    sheetcommon.Name = "General Information";
                    XLSheet sheetvariable = book.Sheets[1];
                    sheetvariable.Name = "Variables";
                    XLSheet sheetresultmat = book.Sheets[2];
                    sheetresultmat.Name = "Result Matrices";
                    XLSheetCollection sheets = book.Sheets;
                    // Bold Tahoma 9 style. Only the Selected Members header cell receives it.
                    XLStyle stylesample = new XLStyle(book);
                    stylesample.Font = new Font("Tahoma", 9, FontStyle.Bold);
                    // Each summary line is a label, one or two tabs, the value and CRLF.
                    strBuild.Append("Result Summary");
                    strBuild.Append("\r\n");
                    strBuild.Append("Version");
                    strBuild.Append("\t\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Version);
                    strBuild.Append("\r\n");                    
                    strBuild.Append("Result Type");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.ResultType);
                    strBuild.Append("\r\n");                    
                    strBuild.Append("Operator");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.login.Username);
                    strBuild.Append("\r\n");
                    strBuild.Append("OutPut Format");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sOutputFormate);
                    strBuild.Append("\r\n");
                    strBuild.Append("Date and Time");
                    strBuild.Append("\t\t");
                    // Date and time are joined with three spaces, MM/dd/yyyy then HH:mm:ss, under
                    // the en-US culture set above.
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy") + "   " + rResultInfo.m_rGeneralInfo.Date.ToString("HH:mm:ss"));
                    strBuild.Append("\r\n");
                    strBuild.Append("Raw Data File");
                    strBuild.Append("\t\t");
                    // Raw Data File is the last path part without its final four characters, such
                    // as .xls. A name shorter than four characters throws
                    // ArgumentOutOfRangeException.
                    strBuild.Append(items[items.Length - 1].Remove(items[items.Length - 1].Length - 4, 4));
                    strBuild.Append("\r\n");
                    strBuild.Append("Batch Name");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.login.BatchNo);
                    strBuild.Append("\r\n");
                    strBuild.Append("Model File Name");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
                    strBuild.Append("\r\n");
                    strBuild.Append("Selected PC");
                    strBuild.Append("\t\t");
                    // Numbers go through Append's numeric overloads, which format them with the
                    // thread's en-US culture.
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
                    strBuild.Append("\r\n");
                    strBuild.Append("Result Level");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
                    strBuild.Append("\r\n");
                    strBuild.Append("XVariables");
                    strBuild.Append("\t");
                    // XVariables records only the count. The YVariables line also lists the names.
                    strBuild.Append(rResultInfo.m_sXVariables.Length);
                    strBuild.Append("\r\n");
                    strBuild.Append("YVariables");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_sYVariables.Length);
                    strBuild.Append("\t");
                    // Y-variable names follow the count on the same line, each followed by a tab.
                    for (int i = 0; i < rResultInfo.m_sYVariables.Length; i++)
                    {
                        strBuild.Append(rResultInfo.m_sYVariables[i]);
                        strBuild.Append("\t");
                    }
                    strBuild.Append("\r\n");
                    strBuild.Append("Configuration File");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Configname);
                    strBuild.Append("\r\n");
                    strBuild.Append("File Prefix");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sFileprefix);
                    strBuild.Append("\r\n");
                    // The warning line only appears when an error text is present for a predicted
                    // sample.
                    if (rResultInfo.m_strErrorinPredictedsample != "")
                    {
                        // A null text also passes the != "" test and gives a WARNING line with
                        // nothing after the tab, because appending a null string adds nothing.
                        strBuild.Append("WARNING:-");
                        strBuild.Append("\t");
                        strBuild.Append(rResultInfo.m_strErrorinPredictedsample);                        
                        strBuild.Append("\r\n");
                    }
                    // Format for every value cell: "e" or "f" plus the decimal places, a .NET
                    // standard numeric format that FormatDotNetToXL turns into an Excel format.
                    // For 3 places this is e3 or f3.
                    string sFormatString = null;
                    if (rResultInfo.m_rGeneralInfo.settings.bExponential)
                    {
                        sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    else
                    {
                        sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    //Sheet 1
                    sheets[0][0, 0].Value = "Date";
                    sheets[0][0, 1].Value = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
                    sheets[0][1, 0].Value = "Version";
                    sheets[0][1, 1].Value = rResultInfo.m_rGeneralInfo.Version;
                    sheets[0][2, 0].Value = "Result Type";
                    sheets[0][2, 1].Value = rResultInfo.m_rGeneralInfo.ResultType;
                    sheets[0][3, 0].Value = "Settings";
                    // The Pln label holds the PCs setting.
                    sheets[0][4, 0].Value = "    Pln";
                    sheets[0][4, 1].Value = rResultInfo.m_rGeneralInfo.settings.PCs;
                    sheets[0][5, 0].Value = "    Result Level";
                    sheets[0][5, 1].Value = rResultInfo.m_rGeneralInfo.settings.ResultLevel;

                    //Sheet 2
                    sheets[1][0, 0].Value = "No. of X-Variables";
                    sheets[1][0, 1].Value = rResultInfo.m_sXVariables.Length;
                    sheets[1][1, 0].Value = "No. of Y-Variables";
                    sheets[1][1, 1].Value = rResultInfo.m_sYVariables.Length;

                    // Number of result matrices written. With m_bOlup, levels 2, 1 and 0 give 4, 3
                    // and 1; otherwise levels 4, 3, 2 and 1 give 6, 5, 3 and 1. Any other level
                    // leaves 0, and only the headers are written. m_rOLResultMatrix must hold at
                    // least this many entries.
                    int nMatrixCount = 0;
                    if (m_bOlup)
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 2: nMatrixCount = 4;
                                break;
                            case 1: nMatrixCount = 3;
                                break;
                            case 0: nMatrixCount = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 4: nMatrixCount = 6;
                                break;
                            case 3: nMatrixCount = 5;
                                break;
                            case 2: nMatrixCount = 3;
                                break;
                            case 1: nMatrixCount = 1;
                                break;
                        }
                    }
                    //Sheet 3
                    sheets[2][0, 0].Value = rResultInfo.m_rGeneralInfo.Version;
                    sheets[2][1, 0].Value = "Date";
                    sheets[2][1, 1].Value = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
                    sheets[2][2, 0].Value = "Operator";
                    sheets[2][2, 1].Value = rResultInfo.m_rGeneralInfo.login.Username;
                    sheets[2][3, 0].Value = "Batch";
                    sheets[2][3, 1].Value = rResultInfo.m_rGeneralInfo.login.BatchNo;
                    sheets[2][4, 0].Value = "ServiceName";
                    sheets[2][4, 1].Value = rResultInfo.m_rGeneralInfo.ServiceName;
                    sheets[2][5, 0].Value = "Service Information";
                    sheets[2][5, 1].Value = "Calculation Type";                    
                    // The Calculation Type cell shows the result type in the m_bOlup mode and the
                    // fixed text Classification otherwise.
                    if (m_bOlup)
                    {
                        sheets[2][5, 2].Value = rResultInfo.m_rGeneralInfo.ResultType;
                    }
                    else
                    {
                        sheets[2][5, 2].Value = "Classification";
                    }
                    sheets[2][6, 1].Value = "Model Name, Location";
                    sheets[2][6, 2].Value = rResultInfo.m_rGeneralInfo.settings.sModelname;                    
                    sheets[2][7, 1].Value = "Selected PC";
                    sheets[2][7, 2].Value = rResultInfo.m_rGeneralInfo.settings.PCs;
                    sheets[2][8, 1].Value = "Result Level";
                    sheets[2][8, 2].Value = rResultInfo.m_rGeneralInfo.settings.ResultLevel;
                    sheets[2][9, 1].Value = "OutputFileInformation";
                    // The header records the workbook path as it was given to this first
                    // computation.
                    sheets[2][9, 2].Value = strFilename;
                    sheets[2][10, 1].Value = "Numerical Precision";
                    sheets[2][10, 2].Value = rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces;
                    sheets[2][11, 1].Value = "MSC/EMSC path";
                    sheets[2][12, 1].Value = "Polling Interval";
                    sheets[2][12, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPollingInverval;                    
                    sheets[2][13, 0].Value = "X-Variable";
                    sheets[2][13, 1].Value = "Type:";
                    sheets[2][13, 2].Value = rResultInfo.m_rGeneralInfo.settings.sType;
                    sheets[2][14, 1].Value = "Unit:";
                    sheets[2][14, 2].Value = rResultInfo.m_rGeneralInfo.settings.sUnitx;
                    sheets[2][15, 1].Value = "FirstX";
                    sheets[2][15, 2].Value = rResultInfo.m_rGeneralInfo.settings.sFirstx;
                    sheets[2][16, 1].Value = "LastX";
                    sheets[2][16, 2].Value = rResultInfo.m_rGeneralInfo.settings.sLastx;
                    sheets[2][17, 1].Value = "#Points:";
                    sheets[2][17, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPoints;

                    // Columns 1 and 2 hold the sample label and the time. col starts at 3 and
                    // steps on before writing, so the first value lands in column 4.
                    uint row = 19;
                    uint col = 0;
                    col = 3;
                    uint max = 0;
                    int iRow = 0;
                    int iCol = 0;
                    uint nYColCount = 0;
                    uint MaxNoRowSamplesres = 0;
                    uint first = 0;
                    // Titles and data are placed in one pass: each matrix writes its title on row
                    // 20 and then its planes from row 22.
                    for (int i = 0; i < nMatrixCount; i++)
                    {
                        // first tracks this matrix's title column, starting from where the data
                        // column stands.
                        first = col;
                        // All matrix titles share row 20; only the column differs.
                        int rowx = 20;
                        // Title column for matrices without a rule of their own: 4 + max + matrix
                        // index. With max 0 the first matrix is titled in column 4 and the second
                        // in column 5.
                        iCol = 4 + (int)max + i;

                        // These matrices take their title in the column after first.
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si/S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModelDistance" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "DiscrPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si")
                        {
                            // With col 3, a Si matrix is titled in column 4, and after the +1 per
                            // plane its first plane's data also lands in column 4.
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                        {
                            // The Y-Deviation title moves PCs columns on, matching the PCs - 1
                            // skip plus the +1 step its data takes below.
                            first += rResultInfo.m_rGeneralInfo.settings.PCs;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first++)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                        {

                            // The OffsetTai title goes one column right of col, after adding max
                            // so it sits past any ModPower block.
                            col = max + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }

                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                        {
                            // The OffsetHi title goes MaxNoRowSamplesres columns right of col,
                            // past the values an earlier Offset matrix wrote for each sample. col
                            // steps back one to match the +1 per plane. MaxNoRowSamplesres is 0 if
                            // no Offset matrix came first.
                            col = MaxNoRowSamplesres + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }

                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            // OffsetModelDist is placed the same way as OffsetHi.
                            col = MaxNoRowSamplesres + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            sheets[2][rowx, iRow = iRow + 1].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                        {
                            // Scores is titled in the next column, and col is set one before it so
                            // its data lands under the title. Leverages is titled PCs columns
                            // further on, after the Scores PC columns.
                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores")
                            {
                                sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                                col = first - 1;
                            }
                            else
                            {
                                first = first + rResultInfo.m_rGeneralInfo.settings.PCs;
                                sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            }
                            // The PC-1 to PC-n sub-headers go on row 21, one per principal
                            // component column.
                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                            {
                                // With a Scores title in column 4 and PCs 3, the labels PC-1 to
                                // PC-3 go to columns 4, 5 and 6 of row 21, where the Scores values
                                // are then written.
                                sheets[2][Convert.ToInt16(rowx + 1), Convert.ToInt16(first++)].Value = "PC-" + (k1 + 1);
                            }
                            first = 0;
                        }
                        else
                        {
                            sheets[2][rowx, iCol].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        // The Sample and Time titles are rewritten for every matrix, always in the
                        // same cells.
                        sheets[2][rowx, 1].Value = "Sample";
                        sheets[2][rowx, 2].Value = "Time";
                        row = row + 1;

                        // X-Residuals is titled in the fallback column iCol like any unlisted
                        // matrix, but its values start at column 1 below the other matrices.
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "X-Residuals")
                        {
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                // col steps on by one per plane, so planes of one matrix sit side
                                // by side.
                                col = col + 1;
                                float[,] temp;
                                rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                {
                                    // Y-Deviation and Leverages skip PCs - 1 columns before their
                                    // first plane's data.
                                    col = col + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                                }

                                // Every plane's data starts again at row 22, below the PC and
                                // limit labels on row 21.
                                row = 22;
                                // Y-Deviation and Y-Predicted get one PC-n label per plane on row
                                // 21, above each plane's first column.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "PC-" + (iPln + 1);
                                }

                                // Members planes 0 to 5 are labelled .10% to 25%. The plane at
                                // m_iLimitIndex is marked Selected and given the bold style.
                                // Planes past 5 keep the initial four NUL characters.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Members")
                                {
                                    string header = new string('\0', 4);
                                    switch (iPln)
                                    {
                                        case 0: header = ".10%";
                                            break;
                                        case 1: header = ".50%";
                                            break;
                                        case 2: header = "1%";
                                            break;
                                        case 3: header = "5%";
                                            break;
                                        case 4: header = "10%";
                                            break;
                                        case 5: header = "25%";
                                            break;
                                    }

                                    // The limit index is compared with the plane index, so at most
                                    // one plane is marked Selected.
                                    if (iPln == rResultInfo.m_iLimitIndex)
                                    {
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "Selected \n" + header;
                                        // Only this one cell receives the bold style.
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Style = stylesample;
                                    }
                                    else
                                    {
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = header;
                                    }
                                }

                                // Each plane's rows run down from row 22, so later planes and
                                // matrices overwrite the time in column 2 on the same rows.
                                for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                {
                                    // Column 2 gets the time of writing for each result row.
                                    sheets[2][Convert.ToInt16(row), 2].Value = DateTime.Now.ToString("HH:mm:ss");
                                    for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                    {
                                        // Offset matrices hold several rows per sample, and
                                        // MaxNoRowSamplesres is that count. The inner loop lays
                                        // those rows across consecutive columns of one sheet row
                                        // by advancing nR itself. Afterwards nR and col are
                                        // stepped back so the outer loops carry on from the right
                                        // place. With 6 rows and 2 samples, 3 values go on each
                                        // sheet row.
                                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                                        {
                                            // Here the per-sample row count is divided by
                                            // nRowNumMultiModel - 23. That field holds the row
                                            // left by earlier matrices in this loop or by an
                                            // earlier call. The difference must be positive:
                                            // Convert.ToUInt32 throws OverflowException on a
                                            // negative value, and 0 throws DivideByZeroException.
                                            MaxNoRowSamplesres = rResultInfo.m_rOLResultMatrix[i].m_nRow / Convert.ToUInt32(nRowNumMultiModel - 23);
                                            for (int k1 = 0; k1 < MaxNoRowSamplesres; k1++)
                                            {
                                                // A missing value gets the text marker and leaves
                                                // the row style and the column width untouched.
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    // Each numeric cell sets the number format on its
                                                    // whole row and resets its column width. The width
                                                    // is the measured width of the style's text in the
                                                    // book's default font, converted from pixels to
                                                    // twips, so the last write to a column sets its
                                                    // final width.
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                // col and nR advance together, one column per
                                                // consumed matrix row.
                                                col = col + 1;
                                                nR++;
                                            }
                                            nR = nR - 1;
                                            col -= MaxNoRowSamplesres;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            // With 3 columns starting at col 10, values go to 10,
                                            // 11 and 12, col ends at 13 with nYColCount 3, and the
                                            // reset after the row brings col back to 10.
                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }

                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                // With col 5 and 3 values, cells 5, 6 and 7 are
                                                // written, col ends at 8 and max is 2. The reset
                                                // after the row, col - max - 1, returns col to 5.
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            max = nC;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                        {
                                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                                            {
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    // With PCs 3, matrix rows 0 to 2 fill three columns
                                                    // of one sheet row. After the step back and the for
                                                    // loop's own increment, the next pass starts at
                                                    // matrix row 3.
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                nR++;
                                                col++;
                                            }
                                            nR--;
                                            col -= rResultInfo.m_rGeneralInfo.settings.PCs;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                // With 2 columns starting at col 7, values go to 7
                                                // and 8, and the reset subtracts m_nCol to return
                                                // col to 7.
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }

                                        }
                                        else
                                        {
                                            // Other matrices are written max columns to the right,
                                            // where max is the last ModPower column index or 0.
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                // With col 6 and max 2, the value goes to column 8,
                                                // just past a three-column ModPower block written
                                                // from column 5. The reset after the row then sets
                                                // col to 8 and clears max.
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col + max)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                        }
                                        // The sample number comes from the sheet row. Data starts
                                        // at row 22, so row 22 is sample 1 and row 23 is sample 2.
                                        sheets[2][Convert.ToInt16(row), 1].Value = "sample " + (row - 21) + ":" + strInputFileName;
                                    }
                                    // The resets below run once per sheet row, after all columns,
                                    // and each one undoes what its own branch advanced.
                                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                    {
                                        col = col - max - 1;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                    {
                                        col = col - rResultInfo.m_rOLResultMatrix[i].m_nCol;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                                    {
                                        // The offsets keep the column.
                                    }
                                    else
                                    {
                                        // The ModPower offset is folded into col once, and max is
                                        // cleared so later rows and matrices are not shifted
                                        // again.
                                        col = col + max;
                                        max = 0;
                                    }
                                    // One sheet row per outer pass. The branches that fold matrix
                                    // rows have already moved nR on.
                                    row = row + 1;
                                }
                                // Undo the PCs - 1 jump so the next plane follows directly. With
                                // PCs 3 and a plane written from column 8, a single-column plane
                                // leaves the next plane at 9, and a two-column plane (nYColCount 2)
                                // leaves it at 10.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount - rResultInfo.m_rGeneralInfo.settings.PCs;
                                    }
                                    else
                                    {
                                        col = col - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                                    }
                                }

                                // Multi-column Y-Predicted moves col to the last column it used,
                                // so the next plane's +1 starts right after it. Two columns from
                                // column 8 put the next plane at 10.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount - 1;
                                    }
                                }
                                // One empty row follows each plane.
                                row = row + 1;
                            }
                            // Row below this matrix's data. Offset matrices divide by this value
                            // less 23, and later calls start from it.
                            nRowNumMultiModel = Convert.ToInt32(row);
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "X-Residuals")
                        {
                            // Only the last X-Residuals plane is written, below the other
                            // matrices. Each matrix row starts at column 1. When col reaches 256,
                            // it continues on the next sheet row from column 2. One empty row
                            // follows the plane.
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                if (iPln == rResultInfo.m_rOLResultMatrix[i].m_nPln - 1)
                                {
                                    float[,] temp;
                                    rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                                    for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                    {
                                        col = 1;
                                        for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            if (col == 256)
                                            {
                                                col = 1;
                                                row++;
                                            }
                                            col++;
                                        }
                                        row = row + 1;
                                    }
                                    row = row + 1;
                                }
                            }
                        }
                    }
                    // The workbook is complete for the first sample; later calls load this file
                    // and add rows to it.
                    book.Save(strFilename);
                }
                else
                {
                    #region Multiple model file for PLS

                    // The multi-model first file is set up like the single-model one: created
                    // empty if missing, otherwise loaded, then two sheets are added and the first
                    // three renamed.
                    C1XLBook book = new C1XLBook();
                    if (File.Exists(strFilename))
                    {
                        book.Load(strFilename);
                    }
                    else
                    {
                        book.Save(strFilename);
                    }
                    for (int i = 0; i < 2; i++)
                        book.Sheets.Add();
                    XLSheet sheetcommon = book.Sheets[0];
                    sheetcommon.Name = "General Information";
                    XLSheet sheetvariable = book.Sheets[1];
                    sheetvariable.Name = "Variables";
                    XLSheet sheetresultmat = book.Sheets[2];
                    sheetresultmat.Name = "Result Matrices";
                    XLSheetCollection sheets = book.Sheets;
                    XLStyle stylesample = new XLStyle(book);
                    // Bold style for the Selected limit header of a Members matrix.
                    stylesample.Font = new Font("Tahoma", 9, FontStyle.Bold);                   
                    // The summary text is built line by line in the same way as in the
                    // single-model layout.
                    strBuild.Append("Result Summary");
                    strBuild.Append("\r\n");
                    strBuild.Append("Version");
                    strBuild.Append("\t\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Version);
                    strBuild.Append("\r\n");                    
                    strBuild.Append("Result Type");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.ResultType);
                    strBuild.Append("\r\n");                    
                    strBuild.Append("Operator");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.login.Username);
                    strBuild.Append("\r\n");
                    strBuild.Append("OutPut Format");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sOutputFormate);
                    strBuild.Append("\r\n");
                    strBuild.Append("Date and Time");
                    strBuild.Append("\t\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy") + "   " + rResultInfo.m_rGeneralInfo.Date.ToString("HH:mm:ss"));
                    strBuild.Append("\r\n");
                    strBuild.Append("Raw Data File");
                    strBuild.Append("\t\t");
                    // Raw Data File again drops the last four characters of the file name.
                    strBuild.Append(items[items.Length - 1].Remove(items[items.Length - 1].Length - 4, 4));
                    strBuild.Append("\r\n");
                    strBuild.Append("Batch Name");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.login.BatchNo);
                    strBuild.Append("\r\n");
                    strBuild.Append("Model File Name");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
                    strBuild.Append("\r\n");
                    strBuild.Append("Selected PC");
                    strBuild.Append("\t\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
                    strBuild.Append("\r\n");
                    strBuild.Append("Result Level");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
                    strBuild.Append("\r\n");
                    strBuild.Append("XVariables");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_sXVariables.Length);
                    strBuild.Append("\r\n");
                    strBuild.Append("YVariables");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_sYVariables.Length);
                    strBuild.Append("\t");
                    for (int i = 0; i < rResultInfo.m_sYVariables.Length; i++)
                    {
                        strBuild.Append(rResultInfo.m_sYVariables[i]);
                        strBuild.Append("\t");
                    }
                    strBuild.Append("\r\n");
                    strBuild.Append("Configuration File");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.Configname);
                    strBuild.Append("\r\n");
                    strBuild.Append("File Prefix");
                    strBuild.Append("\t");
                    strBuild.Append(rResultInfo.m_rGeneralInfo.settings.sFileprefix);
                    strBuild.Append("\r\n");
                    if (rResultInfo.m_strErrorinPredictedsample != "")
                    {
                        strBuild.Append("WARNING:-");
                        strBuild.Append("\t");
                        strBuild.Append(rResultInfo.m_strErrorinPredictedsample);                        
                        strBuild.Append("\r\n");
                    }
                    string sFormatString = null;
                    if (rResultInfo.m_rGeneralInfo.settings.bExponential)
                    {
                        sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    else
                    {
                        sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
                    }
                    //Sheet 1
                    sheets[0][0, 0].Value = "Date";
                    sheets[0][0, 1].Value = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
                    sheets[0][1, 0].Value = "Version";
                    sheets[0][1, 1].Value = rResultInfo.m_rGeneralInfo.Version;
                    sheets[0][2, 0].Value = "Result Type";
                    sheets[0][2, 1].Value = rResultInfo.m_rGeneralInfo.ResultType;
                    sheets[0][3, 0].Value = "Settings";
                    sheets[0][4, 0].Value = "    Pln";
                    sheets[0][4, 1].Value = rResultInfo.m_rGeneralInfo.settings.PCs;
                    sheets[0][5, 0].Value = "    Result Level";
                    sheets[0][5, 1].Value = rResultInfo.m_rGeneralInfo.settings.ResultLevel;

                    //Sheet 2
                    sheets[1][0, 0].Value = "No. of X-Variables";
                    sheets[1][0, 1].Value = rResultInfo.m_sXVariables.Length;
                    sheets[1][1, 0].Value = "No. of Y-Variables";
                    sheets[1][1, 1].Value = rResultInfo.m_sYVariables.Length;

                    int nMatrixCount = 0;
                    if (m_bOlup)
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 2: nMatrixCount = 4;
                                break;
                            case 1: nMatrixCount = 3;
                                break;
                            case 0: nMatrixCount = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                        {
                            case 4: nMatrixCount = 6;
                                break;
                            case 3: nMatrixCount = 5;
                                break;
                            case 2: nMatrixCount = 3;
                                break;
                            case 1: nMatrixCount = 1;
                                break;
                        }
                    }
                    //Sheet 3
                    sheets[2][1, 0].Value = rResultInfo.m_rGeneralInfo.Version;
                    sheets[2][2, 0].Value = "Date";
                    sheets[2][2, 1].Value = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
                    sheets[2][3, 0].Value = "Operator";
                    sheets[2][3, 1].Value = rResultInfo.m_rGeneralInfo.login.Username;
                    sheets[2][4, 0].Value = "Batch";
                    sheets[2][4, 1].Value = rResultInfo.m_rGeneralInfo.login.BatchNo;
                    sheets[2][5, 0].Value = "ServiceName";
                    sheets[2][5, 1].Value = rResultInfo.m_rGeneralInfo.ServiceName;
                    sheets[2][6, 0].Value = "Service Information";
                    sheets[2][6, 1].Value = "Calculation Type";
                    if (m_bOlup)
                    {
                        sheets[2][6, 2].Value = rResultInfo.m_rGeneralInfo.ResultType;
                    }
                    else
                    {
                        sheets[2][6, 2].Value = "Classification";
                    }
                    sheets[2][7, 1].Value = "Model Name, Location";        
                    sheets[2][7, 2].Value = rResultInfo.m_rGeneralInfo.settings.sModelname;                    
                    sheets[2][8, 1].Value = "Selected PC";
                    sheets[2][8, 2].Value = rResultInfo.m_rGeneralInfo.settings.PCs;
                    sheets[2][9, 1].Value = "Result Level";
                    sheets[2][9, 2].Value = rResultInfo.m_rGeneralInfo.settings.ResultLevel;
                    sheets[2][10, 1].Value = "OutputFileInformation";
                    sheets[2][10, 2].Value = strFilename;
                    sheets[2][11, 1].Value = "Numerical Precision";
                    sheets[2][11, 2].Value = rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces;
                    sheets[2][12, 1].Value = "MSC/EMSC path";
                    sheets[2][13, 1].Value = "Polling Interval";
                    sheets[2][13, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPollingInverval;                    
                    sheets[2][14, 0].Value = "X-Variable";
                    sheets[2][14, 1].Value = "Type:";
                    sheets[2][14, 2].Value = rResultInfo.m_rGeneralInfo.settings.sType;
                    sheets[2][15, 1].Value = "Unit:";
                    sheets[2][15, 2].Value = rResultInfo.m_rGeneralInfo.settings.sUnitx;
                    sheets[2][16, 1].Value = "FirstX";
                    sheets[2][16, 2].Value = rResultInfo.m_rGeneralInfo.settings.sFirstx;
                    sheets[2][17, 1].Value = "LastX";
                    sheets[2][17, 2].Value = rResultInfo.m_rGeneralInfo.settings.sLastx;
                    sheets[2][18, 1].Value = "#Points:";
                    sheets[2][18, 2].Value = rResultInfo.m_rGeneralInfo.settings.sPoints;                                     
                    // Sample count of this first file. Each multi-model slot's base row adds it
                    // once per slot.
                    nTotalNumSampfstfil = Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                    // Titles still go on row 20 and data on row 22, so with the header ending at
                    // row 18, row 19 is the only empty row before the titles.
                    uint row = 19;
                    uint col = 0;
                    col = 3;
                    uint max = 0;
                    int iRow = 0;
                    int iCol = 0;
                    uint nYColCount = 0;
                    uint MaxNoRowSamplesres = 0;
                    uint first = 0;
                    for (int i = 0; i < nMatrixCount; i++)
                    {
                        first = col;
                        int rowx = 20;
                        iCol = 4 + (int)max + i;
                        // These matrices take their title in the column after first.
                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si/S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModelDistance" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "DiscrPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "S0" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Si")
                        {
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                        {
                            // With col 5 and PCs 2, first becomes 7 and the Y-Deviation title goes
                            // to column 7, which is also where the plane's +1 and PCs - 1 jump put
                            // its data.
                            first += rResultInfo.m_rGeneralInfo.settings.PCs;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first++)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                        {
                            // The OffsetTai title goes one column right of col, after adding max
                            // so it sits past any ModPower block.
                            col = max + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                        {
                            // The OffsetHi title goes past the per-sample values of an earlier
                            // Offset matrix. col then steps back one to match the +1 per plane.
                            col = MaxNoRowSamplesres + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            col = MaxNoRowSamplesres + col;
                            sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(col)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            col = col - 1;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                        {
                            sheets[2][rowx, iRow = iRow + 1].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                        {
                            // Scores is titled in the next column, with col set one before it.
                            // Leverages is titled after the PCs Score columns.
                            if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores")
                            {
                                // With col 5, the Scores title goes to column 6 and col becomes 5,
                                // so the plane's +1 puts the first value under the title.
                                sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first = first + 1)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                                col = first - 1;
                            }
                            else
                            {
                                // With first 5 and PCs 3, the Leverages title goes to column 8 and
                                // its labels to 8, 9 and 10. The plane's +1 and PCs - 1 jump also
                                // start its data at 8.
                                first = first + rResultInfo.m_rGeneralInfo.settings.PCs;
                                sheets[2][Convert.ToInt16(rowx), Convert.ToInt16(first)].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                            }
                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                            {
                                sheets[2][Convert.ToInt16(rowx + 1), Convert.ToInt16(first++)].Value = "PC-" + (k1 + 1);
                            }
                            first = 0;
                        }
                        else
                        {
                            sheets[2][rowx, iCol].Value = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                        }
                        sheets[2][rowx, 1].Value = "Sample";
                        sheets[2][rowx, 2].Value = "Time";
                        row = row + 1;

                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName != "X-Residuals")
                        {
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                // Each plane starts one column to the right of where the previous
                                // plane left col.
                                col = col + 1;
                                float[,] temp;
                                rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                {
                                    col = col + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                                }
                                // Data starts at row 22 in this layout too, although its header
                                // block sits one row lower.
                                row = 22;
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "PC-" + (iPln + 1);
                                }

                                // Members planes 0 to 5 are labelled by their limit percentage.
                                // The plane at m_iLimitIndex is marked Selected and set bold.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Members")
                                {
                                    string header = new string('\0', 4);
                                    switch (iPln)
                                    {
                                        case 0: header = ".10%";
                                            break;
                                        case 1: header = ".50%";
                                            break;
                                        case 2: header = "1%";
                                            break;
                                        case 3: header = "5%";
                                            break;
                                        case 4: header = "10%";
                                            break;
                                        case 5: header = "25%";
                                            break;
                                    }

                                    if (iPln == rResultInfo.m_iLimitIndex)
                                    {
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = "Selected \n" + header;
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Style = stylesample;
                                    }
                                    else
                                    {
                                        sheets[2][Convert.ToInt16(row - 1), Convert.ToInt16(col)].Value = header;
                                    }
                                }

                                // Each matrix row gets the time of writing in column 2 before its
                                // values are written.
                                for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                {
                                    sheets[2][Convert.ToInt16(row), 2].Value = DateTime.Now.ToString("HH:mm:ss");
                                    for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                    {
                                        // Offset rows for one sample are laid across consecutive
                                        // columns, and nR and col are stepped back afterwards.
                                        if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai")
                                        {
                                            // The same divisor as in the single-model layout:
                                            // nRowNumMultiModel - 23 must be positive at this
                                            // point, or the conversion or the division throws.
                                            MaxNoRowSamplesres = rResultInfo.m_rOLResultMatrix[i].m_nRow / Convert.ToUInt32(nRowNumMultiModel - 23);
                                            for (int k1 = 0; k1 < MaxNoRowSamplesres; k1++)
                                            {
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                col = col + 1;
                                                nR++;
                                            }
                                            nR = nR - 1;
                                            col -= MaxNoRowSamplesres;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {

                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            col = col + 1;
                                            nYColCount = nC + 1;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            max = nC;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Leverages")
                                        {
                                            for (int k1 = 0; k1 < rResultInfo.m_rGeneralInfo.settings.PCs; k1++)
                                            {
                                                if (temp[nR, nC] == XLConstants.XLMISSING)
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                                }
                                                else
                                                {
                                                    sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                    Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                    style = new XLStyle(book);
                                                    style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                    sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                    font = book.DefaultFont;
                                                    sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                    graphics.Dispose();
                                                    sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                                }
                                                nR++;
                                                col++;
                                            }
                                            nR--;
                                            col -= rResultInfo.m_rGeneralInfo.settings.PCs;
                                        }
                                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col++)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }

                                        }
                                        else
                                        {
                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col + max)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col + max)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                        }
                                        // Sample number from the sheet row: row 22 is sample 1.
                                        sheets[2][Convert.ToInt16(row), 1].Value = "sample " + (row - 21) + ":" + strInputFileName;
                                    }

                                    if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "ModPower")
                                    {
                                        col = col - max - 1;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetModelDist")
                                    {
                                        col = col - rResultInfo.m_rOLResultMatrix[i].m_nCol;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col - nYColCount;
                                    }
                                    else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[i].sMatrixName == "OffsetHi")
                                    {
                                        // The offsets keep the column.
                                    }
                                    else
                                    {
                                        col = col + max;
                                        max = 0;
                                    }
                                    row = row + 1;
                                }

                                // Undo the PCs - 1 jump so the next Y-Deviation plane follows
                                // directly after this one.
                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Deviation")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount  - rResultInfo.m_rGeneralInfo.settings.PCs;
                                    }
                                    else
                                    {
                                        col = col - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                                    }
                                }

                                if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "Y-Predicted")
                                {
                                    if (rResultInfo.m_rOLResultMatrix[i].m_nCol > 1)
                                    {
                                        col = col + nYColCount - 1;
                                    }
                                }
                                // After the last plane, row is two past the final data row. The
                                // next model's header block starts at k + 1 from here, so two
                                // empty rows separate it from this data.
                                row = row + 1;
                            }
                            // The first extra model's header block starts from this row, and it is
                            // also used by the Offset divisor.
                            nRowNumMultiModel = Convert.ToInt32(row);
                        }
                        else if (rResultInfo.m_rOLResultMatrix[i].sMatrixName == "X-Residuals")
                        {
                            // Only the last X-Residuals plane is written, wrapping to the next
                            // sheet row after column 256.
                            for (uint iPln = 0; iPln < rResultInfo.m_rOLResultMatrix[i].m_nPln; iPln++)
                            {
                                if (iPln == rResultInfo.m_rOLResultMatrix[i].m_nPln - 1)
                                {
                                    float[,] temp;
                                    rResultInfo.m_rOLResultMatrix[i].getPlnData(iPln, out temp);
                                    for (uint nR = 0; nR < rResultInfo.m_rOLResultMatrix[i].m_nRow; nR++)
                                    {
                                        col = 1;
                                        for (uint nC = 0; nC < rResultInfo.m_rOLResultMatrix[i].m_nCol; nC++)
                                        {

                                            if (temp[nR, nC] == XLConstants.XLMISSING)
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = "{missing value}";
                                            }
                                            else
                                            {
                                                sheets[2][Convert.ToInt16(row), Convert.ToInt16(col)].Value = temp[nR, nC];
                                                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                                                style = new XLStyle(book);
                                                style.Format = XLStyle.FormatDotNetToXL(sFormatString);
                                                sheets[2].Rows[Convert.ToInt16(row)].Style = style;
                                                font = book.DefaultFont;
                                                sz = Size.Ceiling(graphics.MeasureString(style.ToString(), font));
                                                graphics.Dispose();
                                                sheets[2].Columns[Convert.ToInt16(col)].Width = C1XLBook.PixelsToTwips(sz.Width);
                                            }
                                            if (col == 256)
                                            {
                                                col = 1;
                                                row++;
                                            }
                                            col++;
                                        }
                                        row = row + 1;
                                    }
                                    row = row + 1;
                                }
                            }
                        }
                    }
                    // The complete first file is saved before the summary text is written.
                    book.Save(strFilename);
                    #endregion
                }

                // The summary goes into ResultSummary.txt beside the workbook. When the file
                // exists, the summary is appended after an empty line. Only first computations
                // write a summary.
                if (File.Exists(path + "ResultSummary.txt"))
                {
                    // Opened for append. The StreamWriter constructor that takes a path and true
                    // writes UTF-8.
                    StreamWriter sw = new StreamWriter(path + "ResultSummary.txt",true);                    
                    sw.Write("\r\n");
                    sw.Write(strBuild.ToString());
                    // Close flushes the buffered text to the file.
                    sw.Close();
                }
                else
                {
                    // A new file is created empty and then opened for append, so its first record
                    // has no leading blank line.
                    FileStream sw =new FileStream(path + "ResultSummary.txt",FileMode.Create, FileAccess.Write , FileShare.Write );
                    sw.Close();
                    StreamWriter sw1 = new StreamWriter(path + "ResultSummary.txt", true);
                    // WriteLine ends the record with CRLF, while the append path above writes its
                    // CRLF before the record instead.
                    sw1.WriteLine(strBuild.ToString());
                    sw1.Close();
                }
            }
        }
        
        
    }                   
}
