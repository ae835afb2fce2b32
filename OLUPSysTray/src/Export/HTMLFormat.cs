/*
 * Writes one analysis result in two forms: an HTML page at the given path, and a tab-separated
 * text block appended to ResultSummary.txt in that path's folder. HTMLExport builds the text
 * summary first, then the HTML general-info table and one section per result matrix. It writes the
 * page, and then writes the summary only when frmGrid.plotSummary is false. The static m_bOlup
 * flag is set through setOlup and shared by every call. It picks both the result-type label and
 * how ResultLevel maps to a matrix count, so setOlup has to run before any export that depends on
 * that mode.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PollingConfig;




namespace OLUPSysTray.Export
{
    public class HTMLFormat
    {
        /// <summary>
        /// Static, so one setting serves every export in the process. It starts false, which
        /// selects the fixed Classification label and the second ResultLevel table in HTMLExport.
        /// </summary>
        private static bool m_bOlup;
        public HTMLFormat()
        {       
        }

        /// <summary>
        /// Stores the mode flag and returns the value just stored, so the result always equals the
        /// argument.
        /// </summary>
        public static bool setOlup(bool bOlup)
        {
            m_bOlup = bOlup;
         return  m_bOlup
            ;
        }


        /// <summary>
        /// Expects sFileName to be a backslash-separated path. Its last segment names the raw data
        /// file in the summary, and its folder receives ResultSummary.txt. m_rOLResultMatrix must
        /// hold at least as many entries as the matrix count chosen from ResultLevel further down.
        /// </summary>
        public static void HTMLExport(ResultInfo rResultInfo, string sFileName)
        {
            StringBuilder sbResultSummary = new StringBuilder();
            string[] arrPathParts;
            arrPathParts = sFileName.Split('\\');
            string sSummaryFolder = null;
            // Rebuilds the directory with a trailing backslash; a name without any backslash
            // leaves sSummaryFolder null, and the summary then lands in the working directory.
            for (int i = 0; i < arrPathParts.Length - 1; i++)
            {
                sSummaryFolder += arrPathParts[i];
                sSummaryFolder += "\\";
            }

            // The summary text is built in memory here and only reaches disk at the very end,
            // after the HTML page has been written.
            sbResultSummary.Append("Result Summary");
            sbResultSummary.Append("\r\n");
            //-------------------------------------General informations---------------------------------------------

            sbResultSummary.Append("Version");
            sbResultSummary.Append("\t\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.Version);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Result Type");
            sbResultSummary.Append("\t");
            // With m_bOlup false, the stored ResultType is ignored and the fixed label
            // Classification is written instead. The HTML table repeats the same choice.
            if (m_bOlup)
            {
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.ResultType);
            }
            else
            {
                sbResultSummary.Append("Classification");
            }
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Operator");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.login.Username);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("OutPut Format");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.settings.sOutputFormate);
            sbResultSummary.Append("\r\n");
            // In custom date formats the slash stands for the culture's date separator, so the
            // text can differ by locale. The date and the time are joined by three spaces.
            sbResultSummary.Append("Date and Time");
            sbResultSummary.Append("\t\t");
            // The date and the time both come from the result.
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy") + "   " +
            rResultInfo.m_rGeneralInfo.Date.ToString("HH:mm:ss"));
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Raw Data File");
            sbResultSummary.Append("\t\t");
            // Drops the last four characters of the file name, so C:\Out\run1.htm gives run1. A
            // name shorter than four characters makes Remove throw ArgumentOutOfRangeException.
            sbResultSummary.Append(arrPathParts[arrPathParts.Length - 1].Remove(arrPathParts[arrPathParts.Length - 1].Length - 4, 4));
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Batch Name");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.login.BatchNo);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Model File Name");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Selected PC");
            sbResultSummary.Append("\t\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Result Level");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("XVariables");
            sbResultSummary.Append("\t");

            // Only the count of X variables is written. The Y line below gives the count followed
            // by each name, each one followed by a tab.
            sbResultSummary.Append(rResultInfo.m_sXVariables.Length);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("YVariables");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_sYVariables.Length);
            sbResultSummary.Append("\t");
            for (int i = 0; i < rResultInfo.m_sYVariables.Length; i++)
            {
                sbResultSummary.Append(rResultInfo.m_sYVariables[i]);
                sbResultSummary.Append("\t");

            }
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("Configuration File");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.Configname);
            sbResultSummary.Append("\r\n");
            sbResultSummary.Append("File Prefix");
            sbResultSummary.Append("\t");
            sbResultSummary.Append(rResultInfo.m_rGeneralInfo.settings.sFileprefix);
            sbResultSummary.Append("\r\n");
            // The warning line is added only when the error text differs from the empty string.
            if (rResultInfo.m_strErrorinPredictedsample != "")
            {
                sbResultSummary.Append("WARNING:-");
                sbResultSummary.Append("\t");
                sbResultSummary.Append(rResultInfo.m_strErrorinPredictedsample);
                sbResultSummary.Append("\r\n");
            }

            //------------------------------result summary done---------------------------


            string sFormatString = null;

            // The format string is e or f followed by the decimal count. With 3 places, 1.5 prints
            // as 1.500e+000 in exponential mode or as 1.500 in fixed mode.
            if (rResultInfo.m_rGeneralInfo.settings.bExponential)
            {
                sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            else
            {
                sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }

            StringBuilder sbHtmlOutput = new StringBuilder();


            sbHtmlOutput.Append("<H3><FONT color=red><U>General Info</U> </FONT></H3>");
            sbHtmlOutput.Append("<TABLE cellSpacing=1 cellPadding=5  border=1><TR><TD><STRONG>Date</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy"));
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("<TR><TD><STRONG>Version</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.Version);
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("<TR><TD><STRONG>Model Name</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("<TR><TD><STRONG>ResultType</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            if (m_bOlup)
            {
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.ResultType);
            }
            else
            {
                sbHtmlOutput.Append("Classification");
            }
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("<TR><TD><STRONG>PCs</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("<TR><TD><STRONG>ResultLevel</STRONG></TD>");
            sbHtmlOutput.Append("<TD>");
            sbHtmlOutput.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
            sbHtmlOutput.Append("</TD></TR>");
            sbHtmlOutput.Append("</TABLE>");
            uint nMatrixCount = 0;

            // Maps ResultLevel to how many leading matrices are shown. In OLUP mode, levels 2, 1
            // and 0 give 4, 3 and 1, and any other level gives 0. Otherwise, levels 4, 3, 2 and 1
            // give 6, 5, 3 and 1, and any other level leaves the count at 0, so no matrix sections
            // follow the heading.
            if (m_bOlup)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2:
                        nMatrixCount = 4;
                        break;
                    case 1:
                        nMatrixCount = 3;
                        break;
                    case 0:
                        nMatrixCount = 1;
                        break;
                    default:
                        nMatrixCount = 0;
                        break;
                }
            }
            else
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4:
                        nMatrixCount = 6;
                        break;
                    case 3:
                        nMatrixCount = 5;
                        break;
                    case 2:
                        nMatrixCount = 3;
                        break;
                    case 1:
                        nMatrixCount = 1;
                        break;
                }

            }

            // Html name got for the matrix types 
            sbHtmlOutput.Append("<H3><FONT color=red><U>Result Matrix</U></FONT></H3>");
            



            // Matrices are taken in index order from 0, so the chosen count must not exceed the
            // length of m_rOLResultMatrix.
            for (int nMatrix = 0; nMatrix < nMatrixCount; nMatrix++)
            {
                // getting the Matrix Name Title
                sbHtmlOutput.Append("<H4><FONT color=blue>" + rResultInfo.m_rOLResultMatrix[nMatrix].sMatrixName + "</FONT></H4>"); ;

                sbHtmlOutput.Append("<FONT color=dodgerblue><B>Matrix");
                sbHtmlOutput.Append("&nbsp;[Row =</B>");
                // Row - Y-axis
                sbHtmlOutput.Append(rResultInfo.m_rOLResultMatrix[nMatrix].m_nRow.ToString());
                sbHtmlOutput.Append("\t");
                sbHtmlOutput.Append("<B>,Col =</B>");
                // Column - X-axis
                sbHtmlOutput.Append(rResultInfo.m_rOLResultMatrix[nMatrix].m_nCol.ToString());
                sbHtmlOutput.Append("\t");
                sbHtmlOutput.Append("<B>,PC =</B>");
                // PCs
                sbHtmlOutput.Append(rResultInfo.m_rOLResultMatrix[nMatrix].m_nPln.ToString() + "]</FONT>");
                sbHtmlOutput.Append("<BR>");
                // Every plane index is visited, but only the last one, m_nPln - 1, is rendered as
                // a table. A matrix with no planes gets only its heading and dimensions.
                for (uint nPln = 0; nPln < rResultInfo.m_rOLResultMatrix[nMatrix].m_nPln; nPln++)
                {
                    if (nPln == (rResultInfo.m_rOLResultMatrix[nMatrix].m_nPln - 1))
                    {
                        sbHtmlOutput.Append("<TABLE BORDER=1 CELLPADDING=3 CELLSPACING=1>");
                        float[,] data;
                        // Getting the value for the particular matrix
                        rResultInfo.m_rOLResultMatrix[nMatrix].getPlnData(nPln, out data);

                        for (uint i = 0; i < rResultInfo.m_rOLResultMatrix[nMatrix].m_nRow; i++)
                        {
                            sbHtmlOutput.Append("<TR>");
                            for (uint j = 0; j < rResultInfo.m_rOLResultMatrix[nMatrix].m_nCol; j++)
                            {
                                sbHtmlOutput.Append("<TD>");
                                // Cells equal to Olux.MISSING print as m instead of a formatted
                                // number.
                                if (data[i, j] == Olux.MISSING)
                                {
                                    sbHtmlOutput.Append("m");
                                }
                                else
                                {
                                    sbHtmlOutput.Append(data[i, j].ToString(sFormatString));
                                    
                                }
                                sbHtmlOutput.Append("\t");
                                sbHtmlOutput.Append("</TD>");
                            }
                            sbHtmlOutput.Append("</TR>");
                        }
                        sbHtmlOutput.Append("</TABLE>");
                        sbHtmlOutput.Append("<BR>");
                    }
                }
                sbHtmlOutput.Append("<BR>");
            }

            string sHtml = sbHtmlOutput.ToString();

            // FileMode.Create overwrites any existing page, and the buffer size is set to the text
            // length.
            FileStream fsHtml = new FileStream(sFileName, FileMode.Create, FileAccess.Write, FileShare.Write, sHtml.Length);
            // Each character is written as its low byte only, with no encoding step in between.
            for (int i = 0; i < sHtml.Length; i++)
                fsHtml.WriteByte((byte)sHtml[i]);
            fsHtml.Close();
            // The summary write is skipped entirely when frmGrid.plotSummary is true, so the text
            // built above is then discarded.
            if (!frmGrid.plotSummary)
            {
                // An existing summary file gets a line break and then the new block, with no
                // trailing line break. A missing file is first created empty and then gets the
                // block followed by a line break.
                if (File.Exists(sSummaryFolder + "ResultSummary.txt"))
                {
                    StreamWriter sw = new StreamWriter(sSummaryFolder + "ResultSummary.txt", true);
                    string newline = "\r\n";
                    sw.Write(newline);
                    sw.Write(sbResultSummary.ToString());
                    sw.Close();

                }
                else
                {
                    FileStream fsReportSummary = new FileStream(sSummaryFolder + "ResultSummary.txt", FileMode.Create, FileAccess.Write, FileShare.Write);
                    fsReportSummary.Close();
                    StreamWriter sw = new StreamWriter(sSummaryFolder + "ResultSummary.txt", true);
                    sw.WriteLine(sbResultSummary.ToString());
                    sw.Close();
                }
            }
        }
    }
}
