/*
 * Writes numeric result matrices into a C1FlexGrid on a form, and lets the user copy the grid,
 * switch to the plot form or save the results. Every static method writes through the form
 * instance held in the static objfg field. Export is the entry point. The flags set by
 * setComputation and setSingleModel decide whether it starts a fresh block of general information
 * and matrices, appends a later sample of the same file, opens a block for a further model, or
 * inserts rows into an existing model block. The write paths share static row and column counters,
 * chiefly nRowNumMultiModel, so each call knows where the previous result ended.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using OLUPSysTray.Export;
using C1.Win.C1FlexGrid;
using System.IO;

using System.Globalization;
using System.Text;
using PollingConfig;

namespace OLUPSysTray
{
	/// <summary>
	/// This form shows the Olux result grid. 
	/// Methods to call HTML-Export, XML-Export and ASCII-Export are here.
	/// </summary>
	
	
	public class frmGrid : System.Windows.Forms.Form
	{
		//Settings the HelpFile
		public const string HelpFile = "UnscramblerOnline.chm";
		/// <summary>
		/// Selects the Olux matrix counts and calculation type text; set by setOlup.
		/// </summary>
		static bool m_bOlup;
        /// <summary>
        /// When true, Export starts a new run: it resets the counters below and writes the general
        /// information and all matrices from grid row 0.
        /// </summary>
        public static bool bFirstComputation = true;
        /// <summary>
        /// True when the result is a later sample of the file already shown; Export then appends
        /// its rows directly below the last data rows.
        /// </summary>
        static bool bCompnSecSampOnwar = false;
        /// <summary>
        /// Number of models, set by setComputation; Export opens a block per model until imulModel
        /// reaches this count, then inserts later results into those blocks.
        /// </summary>
        static int iModelCount = 0;
        /// <summary>
        /// Count of model blocks written so far; it starts at 1 for the block the first computation
        /// writes.
        /// </summary>
        static int imulModel = 1;
        /// <summary>
        /// Index of the model whose block receives the next inserted rows; InsertModelRows advances
        /// it and Export wraps it to 0 after the last model.
        /// </summary>
        static int iMulRow = 0;
        public bool m_bNoModelFile = false;
        public static bool bSingleModel = false;
        /// <summary>
        /// Row just past the last written result rows; set after each matrix other than
        /// X-Residuals, and read as the start of the next block or appended sample.
        /// </summary>
        static int nRowNumMultiModel = 0;
        public static string strSamplename = null;
        public bool m_bSglMdlSecSampOnwds = false;
        /// <summary>
        /// File name of the first computation; it is shown as the output file information of later
        /// model blocks and returned by getfilename.
        /// </summary>
        static string strFilename = null;
        /// <summary>
        /// Running grid row in MultiModelFileCall; it starts at the insertion row and wraps back
        /// within the inserted range.
        /// </summary>
        public static int tempCalc = 0;
        /// <summary>
        /// Sample count of the first result when several models are used; InsertModelRows uses it
        /// to step over the data rows each block already holds.
        /// </summary>
        public static int nTotalNumSampfstfil = 0;
        public static int samplecount = 0;
        /// <summary>
        /// Sample number in labels of appended samples when one sample is selected; the first
        /// computation resets it to 1 and each append raises it.
        /// </summary>
        static int iCountSample = 1;
        static int iRowInsert1stmodl = 23;
        /// <summary>
        /// Tells InsertModelRows whether a model gets its first insertion. Export raises it and
        /// InsertModelRows lowers it, so it climbs by one per model only during the first round of
        /// insertions.
        /// </summary>
        static int nSampleCtMultiMle = 0;
        /// <summary>
        /// Row where the next inserted rows go, one field for each of models 0 to 4, passed by ref
        /// to InsertModelRows; only these five models have a field.
        /// </summary>
        public static int temprow = 0;
        public static int temprow1 = 0;
        public static int temprow2 = 0;
        public static int temprow3 = 0;
        public static int temprow4 = 0;
        /// <summary>
        /// Sample number shown in labels of inserted rows when one sample is selected; Export
        /// raises it per inserted result and InsertModelRows lowers it for models above 0, so it
        /// grows once per round.
        /// </summary>
        public static int nsinglesample = 1; 
        /// <summary>
        /// Form instance all static methods write through; while it is null they throw, except
        /// clearGrid, which swallows the error.
        /// </summary>
        public static frmGrid objfg;
        public static ResultInfo Rifo;
        /// <summary>
        /// Distinct model names of the results passed to setResultInfo, in order of arrival.
        /// </summary>
        public static ArrayList arrmodel = new ArrayList();
		private System.ComponentModel.IContainer components;
        public C1.Win.C1FlexGrid.C1FlexGrid flxGrid;
        /// <summary>
        /// Set by SaveGrid from the result type of the first stored result, then passed to the XML
        /// and HTML exporters.
        /// </summary>
        public static bool m_bOlxpoll;
        public static string oldChartName;
        public static int prevnSamples = 0;
        public static bool closed = false;
        public static ArrayList sampleNames = new ArrayList();
        public static ArrayList nSamples = new ArrayList();
        public static ArrayList yDev = new ArrayList();
        public static ArrayList allSamples = new ArrayList();

        // Contexmenu
        public ContextMenuStrip mnu;
        ToolStripMenuItem Copy;
        ToolStripMenuItem Plotview;
        ToolStripMenuItem SaveGridAs;

        public static bool plotSummary = false;
        /// <summary>
        /// True once Plot View is chosen; FormClosed sets it back to false.
        /// </summary>
        public static bool plotviewClick = false;

        #region windows form constructors and destructors
		/// <summary>
		/// Only builds the controls; the grid's content is written later by the static methods
		/// through objfg.
		/// </summary>
		public frmGrid()
		{
			InitializeComponent();
		}

        //Method to clear the data in the grid.
        public static void clearGrid()
        {
            // Any exception, including one from a null objfg, is swallowed, so a call before the
            // form exists does nothing.
            try
            {
                objfg.flxGrid.Clear();
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one result into rows already inserted at nStartRow. It uses the same column
        /// layout as FillMatrices but writes no headers or general information.
        /// </summary>
        private static void MultiModelFileCall(ResultInfo rResultInfo, string sFileName, int nStartRow)
        {
            // iRowNum stays the start row, iTempRow counts every matrix row from it, and tempCalc
            // is the running output row. nPlnNo is the output column; it starts at 3 so that the
            // first plane's increment lands in column 4, after the Sample and Time columns.
            int iRowNum = nStartRow;
            UInt32 iTempRow = (UInt32)iRowNum;
            UInt32 nPlnNo = 0;
            tempCalc = iRowNum;
            nPlnNo = 3;
            UInt32 nCount = 0;
            UInt32 iCount = 0;
            UInt32 nRowInsert = 0;
            UInt32 nNumMatrix = 0;
            string strCutVal = null;
            // Display  the data in Fornat specified in Settings of Design VIew

            if (rResultInfo.m_rGeneralInfo.settings.bExponential)
            {
                // Standard .NET numeric formats: with 4 decimal places, "e4" shows 0.0123 as
                // 1.2300e-002 and "f4" shows it as 0.0123.
                strCutVal = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();

            }
            else
            {
                strCutVal = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            // Only the part behind the last backslash goes into the sample labels; a name without
            // a backslash is used whole.
            string[] strTmpFile = sFileName.Split('\\');
            string sFilename2 = strTmpFile[strTmpFile.Length - 1];

            // Same mapping as GetMatrixCount; a level outside the listed cases leaves nNumMatrix
            // at 0, and the loop below writes nothing.
            if (m_bOlup)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2:
                        nNumMatrix = 4;
                        break;
                    case 1:
                        nNumMatrix = 3;
                        break;
                    case 0:
                        nNumMatrix = 1;
                        break;
                }
            }

            else
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4:
                        nNumMatrix = 6;
                        break;
                    case 3:
                        nNumMatrix = 5;
                        break;
                    case 2:
                        nNumMatrix = 3;
                        break;
                    case 1:
                        nNumMatrix = 1;
                        break;
                }
            }
            for (int n = 0; n < (int)nNumMatrix; n++)
            {
                // A null matrix ends the whole method; the matrices before it stay written.
                if (rResultInfo.m_rOLResultMatrix[n] == null)
                {
                    return;
                }
                // OffsetHi goes right after the OffsetTai columns. nCount still holds the number
                // of OffsetTai columns per row, and the decrement offsets the plane's own
                // increment below.
                if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetHi")
                {
                    nPlnNo = nCount + nPlnNo;
                    nPlnNo--;
                }
                if (rResultInfo.m_rOLResultMatrix[n].sMatrixName != "X-Residuals")
                {
                    for (UInt32 k = 0; k < rResultInfo.m_rOLResultMatrix[n].m_nPln; k++)
                    {

                        // Each plane moves one column right. Y-Deviation and Leverages skip a
                        // further PCs - 1 columns: with 3 PCs, a plane that would take column 5
                        // takes column 7.
                        nPlnNo++;
                        float[,] iData;
                        rResultInfo.m_rOLResultMatrix[n].getPlnData(k, out iData);
                        if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Deviation" || rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Leverages")
                        {
                            nPlnNo = nPlnNo + rResultInfo.m_rGeneralInfo.settings.PCs - 1;
                        }
                        int temRowDisp = 0;
                        for (UInt32 i = 0; i < rResultInfo.m_rOLResultMatrix[n].m_nRow; i++)
                        {
                            // tempCalc wraps within the inserted range. With start row 24 and 2
                            // samples it runs 24, 25, and is then set back to 24 for the next row,
                            // plane or matrix.
                            if (tempCalc == iRowNum + rResultInfo.m_nSelectedSamples)
                            {
                                tempCalc = tempCalc - System.Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                            }
                            // Matrices with several rows count temRowDisp up from the wrapped row;
                            // a one-row matrix writes its time and label at the start row.
                            if (rResultInfo.m_rOLResultMatrix[n].m_nRow > 1)
                            {
                                if (i == 0)
                                {

                                    temRowDisp = tempCalc;
                                }
                                else
                                {
                                    temRowDisp++;
                                }
                            }
                            else
                            {
                                temRowDisp = iRowNum;
                            }

                                                        // Time of writing, so a row written by several
                                                        // matrices shows its last write.
                                                        objfg.flxGrid[temRowDisp, 2] = System.DateTime.Now.ToString("HH:mm:ss");

                            for (UInt32 ij = 0; ij < rResultInfo.m_rOLResultMatrix[n].m_nCol; ij++)
                            {
                                // Offsets: each grid row takes nCount consecutive matrix rows into
                                // nCount adjacent columns, so 6 rows for 2 samples give 3 columns
                                // per sample. i is advanced inside and stepped back once, so the
                                // for loop's own increment lands on the next group.
                                if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetHi" || rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetTai")
                                {
                                    nCount = rResultInfo.m_rOLResultMatrix[n].m_nRow / rResultInfo.m_nSelectedSamples;
                                    for (int imat = 0; imat < nCount; imat++)
                                    {
                                        if (iData[i, ij] == Olux.MISSING)
                                        {
                                            objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo)] = "{missing value}";
                                        }
                                        else
                                        {
                                            objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo)] = iData[i, ij];
                                            objfg.flxGrid.Rows[tempCalc].Format = strCutVal;
                                        }
                                        nPlnNo++;
                                        i++;
                                    }
                                    i--;
                                    nPlnNo = nPlnNo - nCount;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                                {
                                    if (iData[i, ij] == Olux.MISSING)
                                    {
                                        objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = iData[i, ij];
                                        objfg.flxGrid.Rows[temRowDisp].Format = strCutVal;
                                    }
                                    nPlnNo++;
                                    iCount = ij + 1;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                                {
                                    if (iData[i, ij] == Olux.MISSING)
                                    {

                                        objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = iData[i, ij];
                                        objfg.flxGrid.Rows[temRowDisp].Format = strCutVal;
                                    }
                                    nPlnNo++;
                                    iCount = ij + 1;
                                }

                                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "ModPower")
                                {
                                    if (iData[i, ij] == Olux.MISSING)
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo++)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo++)] = iData[i, ij];
                                        objfg.flxGrid.Rows[tempCalc].Format = strCutVal;
                                    }
                                    nRowInsert = ij;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Scores" || rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Leverages")
                                {
                                    for (int j = 0; j < rResultInfo.m_rGeneralInfo.settings.PCs; j++)
                                    {
                                        if (iData[i, ij] == Olux.MISSING)
                                        {
                                            objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = "{missing value}";
                                        }
                                        else
                                        {
                                            objfg.flxGrid[temRowDisp, System.Convert.ToInt32(nPlnNo)] = iData[i, ij];
                                            objfg.flxGrid.Rows[temRowDisp].Format = strCutVal;
                                        }
                                        i++;
                                        nPlnNo++;
                                    }
                                    i--;
                                    nPlnNo = nPlnNo - rResultInfo.m_rGeneralInfo.settings.PCs;
                                }
                                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetModelDist")
                                {
                                    if (iData[i, ij] == Olux.MISSING)
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo++)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo++)] = iData[i, ij];
                                        objfg.flxGrid.Rows[tempCalc].Format = strCutVal;
                                    }
                                }
                                else
                                {
                                    // Other matrices write one column, shifted right by the
                                    // ModPower columns while nRowInsert still holds them.
                                    if (iData[i, ij] == Olux.MISSING)
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo + nRowInsert)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[tempCalc, System.Convert.ToInt32(nPlnNo + nRowInsert)] = iData[i, ij];
                                        objfg.flxGrid.Rows[tempCalc].Format = strCutVal;
                                    }
                                }
                                // Offsets, Scores and Leverages get no sample label here. Others
                                // get the matrix row number when several samples are selected,
                                // e.g. "sample 2:x.txt", and nsinglesample otherwise.
                                if (rResultInfo.m_rOLResultMatrix[n].sMatrixName != "OffsetTai" && rResultInfo.m_rOLResultMatrix[n].sMatrixName != "OffsetHi" && rResultInfo.m_rOLResultMatrix[n].sMatrixName != "Scores" && rResultInfo.m_rOLResultMatrix[n].sMatrixName != "Leverages")
                                {
                                    if (System.Convert.ToInt32(rResultInfo.m_nSelectedSamples) > 1)
                                    {
                                        objfg.flxGrid[temRowDisp, 1] = "sample " + (i + 1) + ":" + sFilename2;
                                    }
                                    else
                                    {
                                        objfg.flxGrid[temRowDisp, 1] = "sample " + nsinglesample + ":" + sFilename2;
                                    }
                                }
                            }
                            // These steps bring nPlnNo back to the plane's column after each row:
                            // a 3-column ModPower from column 5 writes 5 to 7, leaves nPlnNo at 8,
                            // and subtracting 2 + 1 gives 5 again.
                            if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "ModPower")
                            {
                                nPlnNo = nPlnNo - nRowInsert - 1;

                            }
                            else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetModelDist")
                            {
                                nPlnNo = nPlnNo - rResultInfo.m_rOLResultMatrix[n].m_nCol;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Deviation" && rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                            {
                                nPlnNo = nPlnNo - iCount;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Predicted" && rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                            {
                                nPlnNo = nPlnNo - iCount;
                            }
                            else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetTai" || rResultInfo.m_rOLResultMatrix[n].sMatrixName == "OffsetHi")
                            {
                                // The offsets keep the column.
                            }
                            else
                            {
                                // For the matrix after ModPower, the shift takes hold after its
                                // first row and nRowInsert is cleared: its plane moves nPlnNo from
                                // 5 to 6 and writes at 6 + 2 = 8, the first column after
                                // ModPower's 5 to 7.
                                nPlnNo = nPlnNo + nRowInsert;
                                nRowInsert = 0;
                            }
                            // tempCalc advances once per matrix row, whatever the number of columns.
                            tempCalc++;
                            iTempRow++;
                        }

                        // These corrections make each Y-Deviation plane advance by its column
                        // count: with 3 PCs, 2 columns and nPlnNo 10 before the plane, it writes
                        // columns 13 and 14 and ends at 12.
                        if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Deviation")
                        {
                            if (rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                            {
                                nPlnNo = nPlnNo + iCount - rResultInfo.m_rGeneralInfo.settings.PCs;
                            }
                            else
                            {
                                nPlnNo = nPlnNo - rResultInfo.m_rGeneralInfo.settings.PCs + 1;
                            }
                        }

                        // A Y-Predicted plane with several columns advances by its column count:
                        // from 10 it writes columns 11 and 12 and ends at 12, so the next plane
                        // starts at 13.
                        if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "Y-Predicted")
                        {
                            if (rResultInfo.m_rOLResultMatrix[n].m_nCol > 1)
                            {
                                nPlnNo = nPlnNo + iCount - 1;
                            }
                        }
                    }
                    // Read by getRowNo and Export; iTempRow is the start row plus every matrix row
                    // of every plane so far.
                    nRowNumMultiModel = (int)iTempRow;
                }

                else if (rResultInfo.m_rOLResultMatrix[n].sMatrixName == "X-Residuals")
                {
                    // Only the last plane is shown. Each matrix row starts at column 1 and wraps
                    // after column 256 to column 2 of the next grid row, so 300 values take
                    // columns 1 to 256 and then 2 to 45.
                    for (UInt32 k = 0; k < rResultInfo.m_rOLResultMatrix[n].m_nPln; k++)
                    {
                        if (k == rResultInfo.m_rOLResultMatrix[n].m_nPln - 1)
                        {
                            float[,] iData;
                            rResultInfo.m_rOLResultMatrix[n].getPlnData(k, out iData);
                            for (UInt32 i = 0; i < rResultInfo.m_rOLResultMatrix[n].m_nRow; i++)
                            {
                                nPlnNo = 1;
                                for (UInt32 ij = 0; ij < rResultInfo.m_rOLResultMatrix[n].m_nCol; ij++)
                                {
                                    if (iData[i, ij] == Olux.MISSING)
                                    {
                                        objfg.flxGrid[System.Convert.ToInt32(iTempRow), System.Convert.ToInt32(nPlnNo)] = "{missing value}";
                                    }
                                    else
                                    {
                                        objfg.flxGrid[System.Convert.ToInt32(iTempRow), System.Convert.ToInt32(nPlnNo)] = iData[i, ij];
                                        objfg.flxGrid.Rows[System.Convert.ToInt32(iTempRow)].Format = strCutVal;
                                    }
                                    if (nPlnNo == 256)
                                    {
                                        nPlnNo = 1;
                                        iTempRow++;
                                    }
                                    nPlnNo++;
                                }
                                iTempRow++;
                            }
                            iTempRow++;
                        }
                    }
                }
            }
        }

        // Sets the result kind that decides how many matrices are shown.
        public static bool setOlup(bool bOlup)
        {
            // The flag is read by GetMatrixCount, MultiModelFileCall and WriteGeneralInfo on every
            // later call; the value given is returned unchanged.
            m_bOlup = bOlup;
            return m_bOlup;
        }

        // Sets whether this is the first computation, a later sample of the same file, and the number of models.
        public static void setComputation(bool bFirst, bool bSecComptn, int nModelCount)
        {
            // Export reads these three values on every call. When bFirst is true the
            // first-computation path alone runs, whatever bSecComptn holds.
            bFirstComputation = bFirst;
            bCompnSecSampOnwar = bSecComptn;
            iModelCount = nModelCount;
        }

        public static bool setSingleModel(bool bSingle)
        {
            // Export reads the flag only for the first computation: a single model sets the
            // culture, hides the output file row and leaves nTotalNumSampfstfil as it was.
            bSingleModel = bSingle;
            return bSingleModel;
        }

        // Returns the grid row that follows the last written result.
        public static int getRowNo(int nRowNum)
        {
            // The result is nRowNumMultiModel whatever the argument, e.g. 25 after a first file of
            // two samples.
            nRowNum = nRowNumMultiModel;
            return nRowNum;
        }

        public static string getfilename(string strCurrFilename)
        {
            // The result is the first computation's file name whatever the argument, and null
            // before the first computation.
            strCurrFilename = strFilename;
            return strCurrFilename;
        }

        // Writes a result into the grid. The first computation writes the general information and all matrices,
        // later samples of the same file are appended, and the results of further models get rows of their own.
        public static void Export(ResultInfo rResultInfo, string sFileName)
        {
            // Neither a first computation nor a later sample: the result belongs to one of several
            // models.
            if (!bFirstComputation && !bCompnSecSampOnwar)
            {
                // Every model already has a block, so the result is inserted into the block of
                // model iMulRow. With 3 models, the fourth call of a run and later calls land
                // here.
                if (imulModel >= iModelCount)
                {
                    nsinglesample++;
                    if (iMulRow < iModelCount)
                    {
                        nSampleCtMultiMle++;
                        samplecount = nSampleCtMultiMle;
                        // Only model indexes 0 to 4 have a row field; for any other index nothing
                        // is written and iMulRow does not advance.
                        switch (iMulRow)
                        {
                            case 0:
                                InsertModelRows(rResultInfo, sFileName, 0, ref temprow);
                                break;
                            case 1:
                                InsertModelRows(rResultInfo, sFileName, 1, ref temprow1);
                                break;
                            case 2:
                                InsertModelRows(rResultInfo, sFileName, 2, ref temprow2);
                                break;
                            case 3:
                                InsertModelRows(rResultInfo, sFileName, 3, ref temprow3);
                                break;
                            case 4:
                                InsertModelRows(rResultInfo, sFileName, 4, ref temprow4);
                                break;
                        }
                    }
                    // Wraps once InsertModelRows has moved past the last model, so the next result
                    // goes to model 0 again.
                    if (iMulRow >= iModelCount)
                    {
                        iMulRow = 0;
                    }
                }
                // Not every model has a block yet: a new block with general information and
                // headers starts at nRowNumMultiModel. At 25, after a first file of two samples,
                // its data rows begin at 47.
                if (imulModel < iModelCount)
                {
                    int nRow = nRowNumMultiModel;
                    string strCutVal = GetNumberFormat(rResultInfo);
                    string[] strTmpFile = sFileName.Split('\\');
                    string sFilename2 = strTmpFile[strTmpFile.Length - 1];

                    // The sample name is the part of the file name behind its fourth underscore.
                    int nUnderscores = 0;
                    string strRest = "";
                    for (int i = 0; i <= sFilename2.Length - 1; i++)
                    {
                        if (sFilename2.Substring(i, 1) == "_")
                        {
                            nUnderscores++;
                        }
                        if (nUnderscores == 4)
                        {
                            strRest = sFilename2.Remove(0, i + 1);
                            break;
                        }
                    }
                    // With fewer than four underscores, or nothing after the fourth, the whole
                    // file name is used; otherwise ".xls" becomes a space, so "a_b_c_d_s1.xls"
                    // gives "s1 ".
                    if (strRest == "")
                    {
                        strSamplename = sFilename2;
                    }
                    else
                    {
                        strSamplename = strRest.Replace(".xls", " ");
                    }

                    uint nNumMatrix = GetMatrixCount(rResultInfo);
                    WriteGeneralInfo(rResultInfo, nRow, true, false);
                    // imulModel advances only when every matrix was present; otherwise the next
                    // result opens another block at the updated nRowNumMultiModel.
                    if (FillMatrices(rResultInfo, nNumMatrix, nRow, strCutVal, false, strSamplename))
                    {
                        imulModel++;
                    }
                }
            }
            // A later sample of the file just written is appended directly below the last data
            // rows. It uses FillMatrices' column layout but writes no headers.
            if (bCompnSecSampOnwar && !bFirstComputation)
            {
                int nStartRow = nRowNumMultiModel;
                string strCutVal = GetNumberFormat(rResultInfo);
                uint nNumMatrix = GetMatrixCount(rResultInfo);
                uint nPCs = rResultInfo.m_rGeneralInfo.settings.PCs;
                uint nRow = (uint)nStartRow;
                uint nPlnNo = 3;
                uint nRowInsert = 0;
                uint nCount = 0;
                uint iCount = 0;
                // Counts appended samples; when one sample is selected it is the label number, so
                // the first appended sample is sample 2.
                iCountSample++;
                for (int n = 0; n < nNumMatrix; n++)
                {
                    var rMatrix = rResultInfo.m_rOLResultMatrix[n];
                    if (rMatrix == null)
                    {
                        return;
                    }
                    string sName = rMatrix.sMatrixName;
                    nRow++;
                    if (sName == "OffsetHi")
                    {
                        nPlnNo = nCount + nPlnNo;
                        nPlnNo--;
                    }
                    if (sName != "X-Residuals")
                    {
                        for (uint k = 0; k < rMatrix.m_nPln; k++)
                        {
                            nPlnNo++;
                            float[,] iData;
                            rMatrix.getPlnData(k, out iData);
                            if (sName == "Y-Deviation" || sName == "Leverages")
                            {
                                nPlnNo = nPlnNo + nPCs - 1;
                            }
                            // Each plane restarts one row above nRowNumMultiModel, which is one
                            // past the row after the last data row. After a first file with data
                            // in rows 22 and 23, nRowNumMultiModel is 25 and the new sample goes
                            // to row 24.
                            nRow = (uint)(nStartRow - 1);
                            for (uint i = 0; i < rMatrix.m_nRow; i++)
                            {
                                objfg.flxGrid[System.Convert.ToInt32(nRow), 2] = System.DateTime.Now.ToString("HH:mm:ss");
                                for (uint ij = 0; ij < rMatrix.m_nCol; ij++)
                                {
                                    if (sName == "OffsetHi" || sName == "OffsetTai")
                                    {
                                        nCount = rMatrix.m_nRow / rResultInfo.m_nSelectedSamples;
                                        for (int imat = 0; imat < (int)nCount; imat++)
                                        {
                                            SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                            nPlnNo++;
                                            i++;
                                        }
                                        i--;
                                        nPlnNo -= nCount;
                                    }
                                    else if ((sName == "Y-Deviation" || sName == "Y-Predicted") && rMatrix.m_nCol > 1)
                                    {
                                        SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                        nPlnNo++;
                                        iCount = ij + 1;
                                    }
                                    else if (sName == "ModPower")
                                    {
                                        SetGridValue(nRow, nPlnNo++, iData[i, ij], strCutVal);
                                        nRowInsert = ij;
                                    }
                                    else if (sName == "Scores" || sName == "Leverages")
                                    {
                                        for (int j = 0; j < nPCs; j++)
                                        {
                                            SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                            i++;
                                            nPlnNo++;
                                        }
                                        i--;
                                        nPlnNo -= nPCs;
                                    }
                                    else if (sName == "OffsetModelDist")
                                    {
                                        SetGridValue(nRow, nPlnNo++, iData[i, ij], strCutVal);
                                    }
                                    else
                                    {
                                        SetGridValue(nRow, nPlnNo + nRowInsert, iData[i, ij], strCutVal);
                                    }
                                    if (sName != "OffsetTai" && sName != "OffsetHi" && sName != "Scores" && sName != "Leverages")
                                    {
                                        if (rResultInfo.m_nSelectedSamples > 1)
                                        {
                                            // The label carries sFileName as passed.
                                            objfg.flxGrid[System.Convert.ToInt32(nRow), 1] = "sample " + (i + 1) + ":" + sFileName;
                                        }
                                        else
                                        {
                                            objfg.flxGrid[System.Convert.ToInt32(nRow), 1] = "sample " + iCountSample + ":" + sFileName;
                                        }
                                    }
                                }
                                if (sName == "ModPower")
                                {
                                    nPlnNo = nPlnNo - nRowInsert - 1;
                                }
                                else if (sName == "OffsetModelDist")
                                {
                                    nPlnNo -= rMatrix.m_nCol;
                                }
                                else if ((sName == "Y-Deviation" || sName == "Y-Predicted") && rMatrix.m_nCol > 1)
                                {
                                    nPlnNo -= iCount;
                                }
                                else if (sName != "OffsetTai" && sName != "OffsetHi")
                                {
                                    nPlnNo += nRowInsert;
                                    nRowInsert = 0;
                                }
                                nRow++;
                            }
                            if (sName == "Y-Deviation")
                            {
                                if (rMatrix.m_nCol > 1)
                                {
                                    nPlnNo = nPlnNo + iCount - nPCs;
                                }
                                else
                                {
                                    nPlnNo = nPlnNo - nPCs + 1;
                                }
                            }
                            if (sName == "Y-Predicted" && rMatrix.m_nCol > 1)
                            {
                                nPlnNo = nPlnNo + iCount - 1;
                            }
                            nRow++;
                        }
                        // After the rows one more row is skipped, so the next append again starts
                        // right below: one sample written at 24 leaves 26 here and the next one
                        // goes to 25.
                        nRowNumMultiModel = (int)nRow;
                    }
                    else
                    {
                        // X-Residuals continue at nRow from the previous matrix, showing only the
                        // last plane, with the same wrap after column 256 as in FillMatrices.
                        for (uint k = 0; k < rMatrix.m_nPln; k++)
                        {
                            if (k == rMatrix.m_nPln - 1)
                            {
                                float[,] iData;
                                rMatrix.getPlnData(k, out iData);
                                for (uint i = 0; i < rMatrix.m_nRow; i++)
                                {
                                    nPlnNo = 1;
                                    for (uint ij = 0; ij < rMatrix.m_nCol; ij++)
                                    {
                                        SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                        if (nPlnNo == 256)
                                        {
                                            nPlnNo = 1;
                                            nRow++;
                                        }
                                        nPlnNo++;
                                    }
                                    nRow++;
                                }
                                nRow++;
                            }
                        }
                    }
                }
            }
            // Starts a new run: the counters for appended samples and model insertion return to
            // their start values, and the file name is kept for the output file rows of later
            // blocks.
            if (bFirstComputation)
            {
                iCountSample = 1;
                imulModel = 1;
                nSampleCtMultiMle = 1;
                iRowInsert1stmodl = 23;
                temprow = 0;
                temprow1 = 0;
                temprow2 = 0;
                temprow3 = 0;
                temprow4 = 0;
                nsinglesample = 1;
                strFilename = sFileName;
                if (bSingleModel)
                {
                    // With one model the thread culture becomes en-US, so the "/" in the date
                    // format gives a slash and numbers use a point; the setting stays on the
                    // calling thread afterwards.
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
                }
                string strCutVal = GetNumberFormat(rResultInfo);
                uint nNumMatrix = GetMatrixCount(rResultInfo);
                // The output file row is hidden; without a model file it stays empty.
                WriteGeneralInfo(rResultInfo, 0, !bSingleModel, true);
                // Records the sample count of the first result, which InsertModelRows uses to find
                // where each model block's data rows end.
                if (!bSingleModel)
                {
                    nTotalNumSampfstfil = System.Convert.ToInt32(rResultInfo.m_nSelectedSamples);
                }
                // With bFirstFile set, each row is labelled by its grid row, sample 1 being row
                // 22, and offsets are divided by the rows of the previous matrix.
                FillMatrices(rResultInfo, nNumMatrix, 0, strCutVal, true, sFileName);
            }
        }

        // Inserts the rows of a further model below the rows already written for it and fills them.
        private static void InsertModelRows(ResultInfo rResultInfo, string sFileName, int nModel, ref int nTempRow)
        {
            int nSelected = System.Convert.ToInt32(rResultInfo.m_nSelectedSamples);
            if (nModel > 0)
            {
                // Keeps nsinglesample at one increase per round: Export raised it for every model,
                // and models above 0 take the increase back.
                nsinglesample--;
            }
            // Undoes Export's increment. In the first round the value is now nModel + 1; in later
            // rounds it stays higher, which the test below relies on.
            nSampleCtMultiMle--;
            // Row after model nModel's first rows: 22 rows before block 0's data, 23 header rows
            // per earlier block, nTotalNumSampfstfil data rows per block up to this one, and
            // nSelected rows already inserted in this round by each lower model. With two samples,
            // model 0 gets 24 and model 1 gets 22 + 23 + 4 + 2 = 51.
            iRowInsert1stmodl = 22 + 23 * nModel + nTotalNumSampfstfil * (nModel + 1) + nSelected * nModel + nTempRow;
            int nInsertRow;
            // In the first round for this model the rows go to the computed row. Afterwards they
            // go to the model's saved row, shifted by the nSelected rows each lower model has just
            // inserted above it.
            if (nSampleCtMultiMle < nModel + 2)
            {
                nInsertRow = iRowInsert1stmodl;
            }
            else
            {
                nInsertRow = nTempRow + nSelected * nModel;
                nTempRow = nInsertRow;
            }
            // Inserting pushes every later row down, including the blocks of higher models; this
            // is why rows for model nModel are shifted by nSelected * nModel.
            objfg.flxGrid.Rows.InsertRange(nInsertRow, nSelected);
            if (nSampleCtMultiMle < nModel + 2)
            {
                MultiModelFileCall(rResultInfo, sFileName, iRowInsert1stmodl);
                // The saved row now points just below the rows written, so the next round appends
                // under them.
                nTempRow = iRowInsert1stmodl + nSelected;
                // Restores the counter to nModel + 2; Export's next increment and the next model's
                // decrement then make the first-round test hold for that model.
                nSampleCtMultiMle++;
            }
            else
            {
                MultiModelFileCall(rResultInfo, sFileName, nTempRow);
                nTempRow += nSelected;
            }
            // Moves to the next model; Export wraps the index to 0 after the last.
            iMulRow++;
        }

        // Display format of the values as set in the settings.
        private static string GetNumberFormat(ResultInfo rResultInfo)
        {
            // "e" or "f" followed by the decimal places, as in MultiModelFileCall: 3 fixed places
            // give "f3", which shows 1.5 as 1.500.
            if (rResultInfo.m_rGeneralInfo.settings.bExponential)
            {
                return "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            return "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
        }

        // Number of result matrices shown for the selected result level.
        private static uint GetMatrixCount(ResultInfo rResultInfo)
        {
            uint nNumMatrix = 0;
            // The two result kinds number their levels differently: level 1 gives 3 matrices when
            // m_bOlup is set and 1 otherwise. Any other level gives 0, and the write loops then
            // write no matrix.
            if (m_bOlup)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2:
                        nNumMatrix = 4;
                        break;
                    case 1:
                        nNumMatrix = 3;
                        break;
                    case 0:
                        nNumMatrix = 1;
                        break;
                }
            }
            else
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4:
                        nNumMatrix = 6;
                        break;
                    case 3:
                        nNumMatrix = 5;
                        break;
                    case 2:
                        nNumMatrix = 3;
                        break;
                    case 1:
                        nNumMatrix = 1;
                        break;
                }
            }
            return nNumMatrix;
        }

        // Writes a value, or the missing value text, into the grid; returns true when a value was written.
        private static bool SetGridValue(uint nRow, uint nCol, float fValue, string strCutVal)
        {
            // A value equal to this marker is shown as "{missing value}" and false is returned;
            // the marker takes its column as a value would.
            if (fValue == Olux.MISSING)
            {
                objfg.flxGrid[System.Convert.ToInt32(nRow), System.Convert.ToInt32(nCol)] = "{missing value}";
                return false;
            }
            // The format goes on the whole row; within one result every value uses the same format
            // string.
            objfg.flxGrid[System.Convert.ToInt32(nRow), System.Convert.ToInt32(nCol)] = fValue;
            objfg.flxGrid.Rows[System.Convert.ToInt32(nRow)].Format = strCutVal;
            return true;
        }

        private static void WriteSettingsInfo(ResultInfo rResultInfo)
        {
            // Writes at fixed rows from 1 in columns 1 and 2, without any block offset.
            objfg.flxGrid[1, 1] = "Date";
            objfg.flxGrid[2, 1] = "Version";
            objfg.flxGrid[2, 2] = rResultInfo.m_rGeneralInfo.Version;
            objfg.flxGrid[3, 1] = "Result Type";
            objfg.flxGrid[3, 2] = rResultInfo.m_rGeneralInfo.ResultType;
            objfg.flxGrid[5, 1] = "Settings";
            objfg.flxGrid[6, 1] = "Pln";
            objfg.flxGrid[6, 2] = rResultInfo.m_rGeneralInfo.settings.PCs;
            objfg.flxGrid[7, 1] = "Result Level";
            objfg.flxGrid[7, 2] = rResultInfo.m_rGeneralInfo.settings.ResultLevel;
            objfg.flxGrid[8, 1] = "Filters";
            objfg.flxGrid[2, 1] = rResultInfo.m_sXVariables.Length;
            objfg.flxGrid[3, 1] = "No. of Y-Variables";
            objfg.flxGrid[5, 1] = rResultInfo.m_sYVariables.Length;
        }

        // Writes the general information of a result in the 18 rows below nRow.
        private static void WriteGeneralInfo(ResultInfo rResultInfo, int nRow, bool bFileInfo, bool bHideFileInfo)
        {
            // Layout of the 18 rows: column 1 holds section labels, column 2 item names and column
            // 3 their values; the version goes in column 1 of the first row.
            objfg.flxGrid[nRow + 1, 1] = rResultInfo.m_rGeneralInfo.Version;
            objfg.flxGrid[nRow + 2, 1] = "Date";
            // In a custom format, "/" is the culture's date separator, so this text depends on the
            // thread culture Export may have set.
            objfg.flxGrid[nRow + 2, 2] = rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy");
            objfg.flxGrid[nRow + 3, 1] = "Operator";
            objfg.flxGrid[nRow + 3, 2] = rResultInfo.m_rGeneralInfo.login.Username;
            objfg.flxGrid[nRow + 4, 1] = "Batch";
            objfg.flxGrid[nRow + 4, 2] = rResultInfo.m_rGeneralInfo.login.BatchNo;
            objfg.flxGrid[nRow + 5, 1] = "ServiceName";
            objfg.flxGrid[nRow + 5, 2] = rResultInfo.m_rGeneralInfo.ServiceName;
            objfg.flxGrid[nRow + 6, 1] = "Service Information";
            objfg.flxGrid[nRow + 6, 2] = "Calculation Type";
            // The calculation type is the result type for the m_bOlup kind and fixed text
            // otherwise.
            if (m_bOlup)
            {
                objfg.flxGrid[nRow + 6, 3] = rResultInfo.m_rGeneralInfo.ResultType;
            }
            else
            {
                objfg.flxGrid[nRow + 6, 3] = "Classification";
            }
            objfg.flxGrid[nRow + 7, 2] = "Model Name, Location";
            objfg.flxGrid[nRow + 7, 3] = rResultInfo.m_rGeneralInfo.settings.sModelname;
            objfg.flxGrid[nRow + 8, 2] = "Selected PC";
            objfg.flxGrid[nRow + 8, 3] = rResultInfo.m_rGeneralInfo.settings.PCs;
            objfg.flxGrid[nRow + 9, 2] = "Result Level";
            objfg.flxGrid[nRow + 9, 3] = rResultInfo.m_rGeneralInfo.settings.ResultLevel;
            if (bFileInfo)
            {
                objfg.flxGrid[nRow + 10, 2] = "OutputFileInformation";
                objfg.flxGrid[nRow + 10, 3] = strFilename;
            }
            // A hidden row stays in the grid, so the rows below keep their numbers and the row is
            // still saved and counted.
            if (bHideFileInfo)
            {
                objfg.flxGrid.Rows[nRow + 10].Visible = false;
            }
            objfg.flxGrid[nRow + 11, 2] = "Numerical Precision";
            objfg.flxGrid[nRow + 11, 3] = rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces;
            objfg.flxGrid[nRow + 12, 2] = "MSC/EMSC path";
            // This row gets a label but no value.
            objfg.flxGrid[nRow + 13, 2] = "Polling Interval";
            objfg.flxGrid[nRow + 13, 3] = rResultInfo.m_rGeneralInfo.settings.sPollingInverval;
            objfg.flxGrid[nRow + 14, 1] = "X-Variable";
            objfg.flxGrid[nRow + 14, 2] = "Type:";
            objfg.flxGrid[nRow + 14, 3] = rResultInfo.m_rGeneralInfo.settings.sType;
            objfg.flxGrid[nRow + 15, 2] = "Unit:";
            objfg.flxGrid[nRow + 15, 3] = rResultInfo.m_rGeneralInfo.settings.sUnitx;
            objfg.flxGrid[nRow + 16, 2] = "FirstX";
            objfg.flxGrid[nRow + 16, 3] = rResultInfo.m_rGeneralInfo.settings.sFirstx;
            objfg.flxGrid[nRow + 17, 2] = "LastX";
            objfg.flxGrid[nRow + 17, 3] = rResultInfo.m_rGeneralInfo.settings.sLastx;
            objfg.flxGrid[nRow + 18, 2] = "#Points:";
            objfg.flxGrid[nRow + 18, 3] = rResultInfo.m_rGeneralInfo.settings.sPoints;
        }

        // Writes the matrix headers and the planes of all matrices below the general information that starts at nOffset.
        // Returns false when a matrix is missing.
        private static bool FillMatrices(ResultInfo rResultInfo, uint nNumMatrix, int nOffset, string strCutVal, bool bFirstFile, string sSampleFile)
        {
            // nRow starts one row above the header row, and each plane resets it to the first data
            // row, nOffset + 22. Rows nOffset + 20 and 21 hold the matrix names and the PC or
            // limit labels. nPlnNo is the column counter shared by all matrices, so each matrix
            // continues to the right of the one before.
            uint nPCs = rResultInfo.m_rGeneralInfo.settings.PCs;
            uint nRow = (uint)(nOffset + 19);
            uint nPlnNo = 3;
            uint nRowInsert = 0;
            uint nCount = 0;
            uint iCount = 0;
            for (int n = 0; n < nNumMatrix; n++)
            {
                var rMatrix = rResultInfo.m_rOLResultMatrix[n];
                if (rMatrix == null)
                {
                    return false;
                }
                string sName = rMatrix.sMatrixName;
                int nHeaderRow = nOffset + 20;
                uint nHeadCol = nPlnNo;
                // Column for a matrix without a special layout: 4 plus the ModPower shift plus the
                // matrix index, so the third matrix after a 3-column ModPower gets 4 + 2 + 2 = 8.
                int nDefaultCol = 4 + (int)nRowInsert + n;
                // These names take one header at nPlnNo + 1, the column their first plane will
                // use.
                if (sName == "Si/S0" || sName == "ModelDistance" || sName == "DiscrPower" || sName == "ModPower" || sName == "S0" || sName == "Si")
                {
                    objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(++nHeadCol)] = sName;
                }
                else if (sName == "Y-Deviation")
                {
                    // Y-Deviation's first plane lands PCs - 1 columns further on, so its header
                    // goes at nPlnNo + PCs; nHeadCol is a copy, so nPlnNo does not move here.
                    nHeadCol += nPCs;
                    objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(nHeadCol++)] = sName;
                }
                else if (sName == "OffsetTai")
                {
                    // Applies the ModPower shift to nPlnNo and puts the header over the first
                    // OffsetTai value.
                    nPlnNo = nRowInsert + nPlnNo;
                    objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(nPlnNo + 1)] = sName;
                }
                else if (sName == "OffsetHi" || sName == "OffsetModelDist")
                {
                    // nCount still holds the OffsetTai column count from the previous matrix, so
                    // OffsetHi's header and values start right after those columns; the decrement
                    // offsets the plane's own increment.
                    nPlnNo = nCount + nPlnNo;
                    objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(nPlnNo)] = sName;
                    nPlnNo--;
                }
                else if (sName == "Scores" || sName == "Leverages")
                {
                    // Scores takes its header at nPlnNo + 1 and Leverages at nPlnNo + PCs,
                    // matching where their first planes write. The row below gets "PC-1", "PC-2"
                    // and so on across the PCs columns.
                    if (sName == "Scores")
                    {
                        objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(++nHeadCol)] = sName;
                        nPlnNo = nHeadCol - 1;
                    }
                    else
                    {
                        nHeadCol += nPCs;
                        objfg.flxGrid[nHeaderRow, System.Convert.ToInt32(nHeadCol)] = sName;
                    }
                    for (int j = 0; j < nPCs; j++)
                    {
                        objfg.flxGrid[nHeaderRow + 1, System.Convert.ToInt32(nHeadCol++)] = "PC-" + (j + 1);
                    }
                }
                else
                {
                    objfg.flxGrid[nHeaderRow, nDefaultCol] = sName;
                }
                objfg.flxGrid[nHeaderRow, 1] = "Sample";
                objfg.flxGrid[nHeaderRow, 2] = "Time";
                nRow++;
                if (sName != "X-Residuals")
                {
                    for (uint k = 0; k < rMatrix.m_nPln; k++)
                    {
                        nPlnNo++;
                        float[,] iData;
                        rMatrix.getPlnData(k, out iData);
                        if (sName == "Y-Deviation" || sName == "Leverages")
                        {
                            nPlnNo = nPlnNo + nPCs - 1;
                        }
                        // Every plane of a matrix writes over the same rows, one per sample, and
                        // only the column moves, so the planes sit side by side.
                        nRow = (uint)(nOffset + 22);
                        // Plane k of Y-Deviation or Y-Predicted is labelled "PC-" plus k + 1 in
                        // the row above the data.
                        if (sName == "Y-Deviation" || sName == "Y-Predicted")
                        {
                            objfg.flxGrid[System.Convert.ToInt32(nRow - 1), System.Convert.ToInt32(nPlnNo)] = "PC-" + (k + 1);
                        }
                        // Planes 0 to 5 of Members get a limit label; the plane at m_iLimitIndex
                        // gets the "Selected" prefix and the style named "Fontstyle".
                        if (sName == "Members")
                        {
                            string sLimit = new string('\0', 4);
                            switch (k)
                            {
                                case 0:
                                    sLimit = ".10%";
                                    break;
                                case 1:
                                    sLimit = ".50%";
                                    break;
                                case 2:
                                    sLimit = "1%";
                                    break;
                                case 3:
                                    sLimit = "5%";
                                    break;
                                case 4:
                                    sLimit = "10%";
                                    break;
                                case 5:
                                    sLimit = "25%";
                                    break;
                            }
                            if (k == rResultInfo.m_iLimitIndex)
                            {
                                objfg.flxGrid[System.Convert.ToInt32(nRow - 1), System.Convert.ToInt32(nPlnNo)] = "Selected \n" + sLimit;
                                objfg.flxGrid.SetCellStyle(System.Convert.ToInt32(nRow - 1), System.Convert.ToInt32(nPlnNo), "Fontstyle");
                            }
                            else
                            {
                                objfg.flxGrid[System.Convert.ToInt32(nRow - 1), System.Convert.ToInt32(nPlnNo)] = sLimit;
                            }
                        }
                        for (uint i = 0; i < rMatrix.m_nRow; i++)
                        {
                            objfg.flxGrid[System.Convert.ToInt32(nRow), 2] = System.DateTime.Now.ToString("HH:mm:ss");
                            for (uint ij = 0; ij < rMatrix.m_nCol; ij++)
                            {
                                if (sName == "OffsetHi" || sName == "OffsetTai")
                                {
                                    // For the first file the divisor is the number of grid rows
                                    // the previous matrix wrote, nRowNumMultiModel - 23: two
                                    // samples in rows 22 and 23 leave 25 there, which gives 2.
                                    // Later blocks divide by the selected sample count.
                                    nCount = rMatrix.m_nRow / (bFirstFile ? (uint)(nRowNumMultiModel - 23) : rResultInfo.m_nSelectedSamples);
                                    for (int imat = 0; imat < (int)nCount; imat++)
                                    {
                                        SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                        nPlnNo++;
                                        i++;
                                    }
                                    i--;
                                    nPlnNo -= nCount;
                                }
                                else if ((sName == "Y-Deviation" || sName == "Y-Predicted") && rMatrix.m_nCol > 1)
                                {
                                    SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                    nPlnNo++;
                                    iCount = ij + 1;
                                }
                                else if (sName == "ModPower")
                                {
                                    SetGridValue(nRow, nPlnNo++, iData[i, ij], strCutVal);
                                    nRowInsert = ij;
                                }
                                else if (sName == "Scores" || sName == "Leverages")
                                {
                                    for (int j = 0; j < nPCs; j++)
                                    {
                                        SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                        i++;
                                        nPlnNo++;
                                    }
                                    i--;
                                    nPlnNo -= nPCs;
                                }
                                else if (sName == "OffsetModelDist")
                                {
                                    SetGridValue(nRow, nPlnNo++, iData[i, ij], strCutVal);
                                }
                                else
                                {
                                    SetGridValue(nRow, nPlnNo + nRowInsert, iData[i, ij], strCutVal);
                                }
                                // In the first file the label comes from the grid row, row 22
                                // being sample 1, and every matrix writes it. Other blocks label
                                // by matrix row and skip offsets, Scores and Leverages.
                                if (bFirstFile)
                                {
                                    objfg.flxGrid[System.Convert.ToInt32(nRow), 1] = "sample " + (nRow - 21u) + ":" + sSampleFile;
                                }
                                else if (sName != "OffsetTai" && sName != "OffsetHi" && sName != "Scores" && sName != "Leverages")
                                {
                                    objfg.flxGrid[System.Convert.ToInt32(nRow), 1] = "sample " + (i + 1) + ":" + sSampleFile;
                                }
                            }
                            // Restores the column after each row as in MultiModelFileCall:
                            // ModPower and OffsetModelDist step back over the columns they wrote,
                            // Y matrices with several columns by iCount, and other matrices apply
                            // and clear the ModPower shift.
                            if (sName == "ModPower")
                            {
                                nPlnNo = nPlnNo - nRowInsert - 1;
                            }
                            else if (sName == "OffsetModelDist")
                            {
                                nPlnNo -= rMatrix.m_nCol;
                            }
                            else if ((sName == "Y-Deviation" || sName == "Y-Predicted") && rMatrix.m_nCol > 1)
                            {
                                nPlnNo -= iCount;
                            }
                            else if (sName != "OffsetTai" && sName != "OffsetHi")
                            {
                                nPlnNo += nRowInsert;
                                nRowInsert = 0;
                            }
                            nRow++;
                        }
                        // Same net advance per plane as in MultiModelFileCall: a Y-Deviation plane
                        // moves nPlnNo by its column count, or by one when it has a single column.
                        if (sName == "Y-Deviation")
                        {
                            if (rMatrix.m_nCol > 1)
                            {
                                nPlnNo = nPlnNo + iCount - nPCs;
                            }
                            else
                            {
                                nPlnNo = nPlnNo - nPCs + 1;
                            }
                        }
                        if (sName == "Y-Predicted" && rMatrix.m_nCol > 1)
                        {
                            nPlnNo = nPlnNo + iCount - 1;
                        }
                        // Leaves nRow one past the row after the last data row; the value below
                        // becomes the start for the next block or appended sample.
                        nRow++;
                    }
                    nRowNumMultiModel = (int)nRow;
                }
                else
                {
                    // X-Residuals go below the earlier matrices at the current nRow, not at the
                    // data start. Only the last plane is shown, and a matrix row wraps to a
                    // further grid row after column 256, continuing at column 2.
                    for (uint k = 0; k < rMatrix.m_nPln; k++)
                    {
                        if (k == rMatrix.m_nPln - 1)
                        {
                            float[,] iData;
                            rMatrix.getPlnData(k, out iData);
                            for (uint i = 0; i < rMatrix.m_nRow; i++)
                            {
                                nPlnNo = 1;
                                for (uint ij = 0; ij < rMatrix.m_nCol; ij++)
                                {
                                    SetGridValue(nRow, nPlnNo, iData[i, ij], strCutVal);
                                    if (nPlnNo == 256)
                                    {
                                        nPlnNo = 1;
                                        nRow++;
                                    }
                                    nPlnNo++;
                                }
                                nRow++;
                            }
                            nRow++;
                        }
                    }
                }
            }
            // True means all nNumMatrix matrices were present; Export then counts the model block
            // as written.
            return true;
        }
       
        // Passes the result to the plot form and registers its model name.
        public static void setResultInfo(ResultInfo rs, bool bpoll, string filename)
        {
            // The plot form receives the latest result and poll flag on every call. A model name
            // is added only the first time it is seen, compared as a string value, and any
            // exception is swallowed.
            try
            {

                frmPlot.m_bOlxpoll = bpoll;
                frmPlot.Rifo = rs;
                if (!arrmodel.Contains(rs.m_rGeneralInfo.settings.sModelname))
                {
                    arrmodel.Add(rs.m_rGeneralInfo.settings.sModelname);
                    CheckForIllegalCrossThreadCalls = false;
                }
            }
            catch
            {
            }
        }
		// to run the help file
		private void HelpHandler(object sender, System.Windows.Forms.HelpEventArgs hlpevent) 
		{
			string indexKeyword;
			// ActiveControl or its Tag can be null; the exception is caught and the index opens
			// with an empty keyword.
			try
			{
				indexKeyword = ActiveControl.Tag.ToString();
			}
			catch
			{
				indexKeyword = "";
			}

			// Opens the help file at the keyword index, then shows the index; Handled stops any
			// further help handling of this request.
			Help.ShowHelp(this, HelpFile, HelpNavigator.KeywordIndex, indexKeyword);
			Help.ShowHelpIndex(this, HelpFile);
			hlpevent.Handled = true;						
		}
        #endregion

        #region form methods
        #region event handlers
        private void SaveGrid(object sender, System.EventArgs e)
        {
            SaveFileDialog sfdsaveas = new SaveFileDialog();

            sfdsaveas.Filter = "Excel|*.xls|Ascii|*.txt|Xml|*.xml|Html|*.html";
            sfdsaveas.Title = "Save file ";
            sfdsaveas.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is saved.
            if (sfdsaveas.FileName != "")
            {
                string sFileName = Path.GetFileNameWithoutExtension(sfdsaveas.FileName);
                string sDirname = Path.GetDirectoryName(sfdsaveas.FileName);

                // The flag for the XML and HTML exporters comes from the first stored result
                // alone, compared with the exact text, trailing space included.
                if (((ResultInfo)ServiceThread.arrRifo[0]).m_rGeneralInfo.ResultType == "Prediction ")
                {
                    m_bOlxpoll = true;
                }
                else
                {
                    m_bOlxpoll = false;
                }
                plotSummary = true;

                // FilterIndex counts from 1 in filter order: Excel, text, XML, HTML. Excel and
                // text save the grid itself, while XML and HTML write each stored result to its
                // own file.
                switch (sfdsaveas.FilterIndex)
                {

                    case 1:
                        objfg.flxGrid.SaveExcel(sfdsaveas.FileName, FileFlags.None);
                        break;
                    case 2:
                        // AsDisplayed writes the cells as the grid formats them, so the decimal
                        // places and exponent settings carry over.
                        objfg.flxGrid.SaveGrid(sfdsaveas.FileName, FileFormatEnum.TextCustom, FileFlags.AsDisplayed);
                        break;
                    case 3:
                        OLUPSysTray.Export.XMLResult.setOlup(m_bOlxpoll);
                        // Each result gets the chosen name with its number from 1 added before the
                        // extension: D\out.xml gives D\out1.xml, D\out2.xml and so on.
                        for (int i = 0; i < ServiceThread.arrRifo.Count; i++)
                        {
                            string sFileName1 = null;
                            sFileName1 = sFileName + (i + 1);
                            sFileName1 += Path.GetExtension(sfdsaveas.FileName);
                            sFileName1 = sDirname + "\\" + sFileName1;
                            OLUPSysTray.Export.XMLResult.Serialize((ResultInfo)ServiceThread.arrRifo[i], sFileName1);
                        }                       
                        break;
                    case 4:
                        OLUPSysTray.Export.HTMLFormat.setOlup(m_bOlxpoll);
                        for (int i = 0; i < ServiceThread.arrRifo.Count; i++)
                        {
                            string sFileName1 = null;
                            sFileName1 = sFileName + (i + 1);
                            sFileName1 += Path.GetExtension(sfdsaveas.FileName);
                            sFileName1 = sDirname + "\\" + sFileName1;
                            OLUPSysTray.Export.HTMLFormat.HTMLExport((ResultInfo)ServiceThread.arrRifo[i], sFileName1);
                        }
                        break;
                }
            }
        }
       
		private void cboModel_SelectedIndexChanged(object sender,System.EventArgs e) 
		{

		}

        private void comboMatrix_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

		private void cboPlane_SelectedIndexChanged(object sender, System.EventArgs e)
		{
        }

        private void tabGrid_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }
        #endregion
        #endregion

        private void flxGrid_MouseDown(object sender, MouseEventArgs e)
        {

        }

        // Function to Copy the data from the grid to the clipboard
        private void CopyGrid(object sender, System.EventArgs e)
        {
            try
            {
                // The selected range's text goes into the grid's Clip and then onto the clipboard
                // as plain text; any exception is swallowed and the clipboard stays as it was.
                CellRange gcell = objfg.flxGrid.Selection;

                objfg.flxGrid.Clip = gcell.Clip.ToString();
                Clipboard.SetData(DataFormats.StringFormat, objfg.flxGrid.Clip);
            }
            catch
            {
            }
        }

        // Method to display the chart representation.
        private void PlotView(object sender, System.EventArgs e)
        {
            plotviewClick = true;
            // Closes the dialog; it is not disposed, so the grid keeps its contents for when it is
            // shown again. Mono enables the forms a dialog disabled only when it closes, not when it hides.
            objfg.Close();
            // The plot form's existing static instance is shown and brought to the front; it is
            // not created here.
            frmPlot.objfp.Visible = true;
            frmPlot.objfp.Activate();
        }

       

        private void frmGrid_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Drops the reference, so the next right click builds a new menu without disposing
            // this one.
            mnu = null;

        }

        private void frmGrid_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the plot-view flag, hides the form and calls plotVisible on the main form.
            plotviewClick = false;
            objfg.Visible = false;
            frmMain.fmain.plotVisible();
        }

        private void frmGrid_Load(object sender, EventArgs e)
        {
            // Column widths are fitted to whatever the grid holds when the form loads.
            objfg.Text = "Unscrambler-Online";
            objfg.flxGrid.AutoSizeCols();
        }



        private void flxGrid_MouseMove(object sender, MouseEventArgs e)
        {
            
        }
        /// <summary>
        /// frmGrid Contextmenu mouseup event. This method creates a context menu with options like 
        /// Copy, PLot view and Save Grid As. On each of these options we would find the corresponding
        /// call made in the code.
        /// </summary>
        private void flxGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu and its items are built anew on each right click; the last one goes.
                if (mnu != null)
                    mnu.Dispose();
                mnu = new ContextMenuStrip();

                Copy = new ToolStripMenuItem();
                Copy.Name = "Copy";
                Copy.Text = "Copy";
                Copy.Click += new EventHandler(CopyGrid);
                Copy.Enabled = true;
                mnu.Items.Add(Copy);

                Plotview = new ToolStripMenuItem();
                Plotview.Name = "Plot View";
                Plotview.Text = "Plot View";
                Plotview.Click += new EventHandler(PlotView);
                Plotview.Enabled = true;
                mnu.Items.Add(Plotview);

                SaveGridAs = new ToolStripMenuItem();
                SaveGridAs.Name = "Save Grid As";
                SaveGridAs.Text = "Save Grid As";
                SaveGridAs.Click += new EventHandler(SaveGrid);
                SaveGridAs.Enabled = true;
                mnu.Items.Add(SaveGridAs);

                // The menu opens at the mouse position, which is relative to the grid that raised
                // the event.
                mnu.Show(sender as Control, new Point(e.X, e.Y));
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components; the grid is a child control, and the base Form
            // disposes it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a read-only grid that cannot be sorted or dragged, anchored on all four
        /// sides so it resizes with the form. Spill merging lets long text run into empty cells to
        /// its right, which keeps the long labels of the general information readable.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGrid));
            this.flxGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.flxGrid)).BeginInit();
            this.SuspendLayout();
            this.flxGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.flxGrid.AllowEditing = false;
            this.flxGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.flxGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.flxGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flxGrid.AutoClipboard = true;
            this.flxGrid.ColumnInfo = "10,1,0,0,0,85,Columns:0{AllowSorting:False;}\t1{AllowSorting:False;}\t";
            this.flxGrid.Location = new System.Drawing.Point(2, 4);
            this.flxGrid.Name = "flxGrid";
            this.flxGrid.Rows.DefaultSize = 17;
            this.flxGrid.Size = new System.Drawing.Size(792, 476);
            this.flxGrid.StyleInfo = resources.GetString("flxGrid.StyleInfo");
            this.flxGrid.TabIndex = 20;
            this.flxGrid.TabStop = false;
            this.flxGrid.Tag = "Grid Control";
            this.flxGrid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            this.flxGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.flxGrid_MouseMove);
            this.flxGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flxGrid_MouseDown);
            this.flxGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.flxGrid_MouseUp);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 484);
            this.Controls.Add(this.flxGrid);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmGrid";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "Grid Control";
            this.Text = "Unscrambler-Online";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGrid_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGrid_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpHandler);
            this.Load += new System.EventHandler(this.frmGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.flxGrid)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
