/*
 * Writes one result set to disk in two forms: an XML file made by XmlSerializer from the nested
 * XMLFormat type, and a tab-separated text summary added to ResultSummary.txt in the same folder
 * as the XML file. Serialize builds the summary text first. It then copies the general info and
 * each result matrix, flattened to text, into the static m_rXMLFormat instance and serializes it.
 * The static flag set through setOlup is shared by every call and chooses both the Result Type
 * line and how many matrices are exported for each result level, so it has to be set before
 * Serialize runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using C1.Win.C1FlexGrid;
using PollingConfig;
namespace OLUPSysTray.Export
{

    /// <summary>
    /// All members are static, so the flag and the XMLFormat instance carry over from one Serialize
    /// call to the next.
    /// </summary>
    public class XMLResult
    {
        static TextWriter XmTextwriter;
        static XmlSerializer XmSerialiser;
       static  XMLFormat m_rXMLFormat = new XMLFormat();
       static bool m_bOlup = false;  
        /// <summary>
        /// Stores the flag that Serialize reads and returns the value just stored.
        /// </summary>
        public  static bool setOlup(bool bOlup)
        {
            m_bOlup = bOlup;
            return m_bOlup;
        }
        public static void Serialize(ResultInfo rResultInfo, string sFileName)
        {
            StringBuilder rSummarydata = new StringBuilder();

            // Splitting on backslashes separates the folder from the file name. For
            // C:\out\run1.xml the parts are C:, out and run1.xml, so the loop below rebuilds
            // C:\out\ as the summary folder. With no backslash, summrypath stays null, which
            // string concatenation treats as empty, so the summary goes to ResultSummary.txt in
            // the current directory.
            string[] temp = sFileName.Split(@"\".ToCharArray());

            string summrypath = null;
            for (int i = 0; i < temp.Length - 1; i++)
            {
                summrypath += temp[i] + @"\";
            }
            rSummarydata.Append("Result Summary");
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Version");
            rSummarydata.Append("\t\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.Version);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Result Type");
            rSummarydata.Append("\t");
            // When the flag is not set, the type is always written as Classification, whatever
            // ResultType holds.
            if (m_bOlup == true)
            {
                rSummarydata.Append(rResultInfo.m_rGeneralInfo.ResultType);
            }
            else
                rSummarydata.Append("Classification");
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Operator");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.login.Username);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("OutPut Format");
            rSummarydata.Append("\t");
            rSummarydata.Append("XML");
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Date and Time");
            rSummarydata.Append("\t\t");
            // The date and the time both come from the result info.
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy") + "   " + rResultInfo.m_rGeneralInfo.Date.ToString("HH:mm:ss"));
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Raw Data File");
            rSummarydata.Append("\t\t");
            // Drops the last four characters of the file name, so run1.xml becomes run1; a name
            // shorter than four characters makes Remove throw.
            rSummarydata.Append(temp[temp.Length - 1].Remove(temp[temp.Length - 1].Length - 4, 4));
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Batch Name");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.login.BatchNo);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Model File Name");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Selected PC");
            rSummarydata.Append("\t\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Result Level");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
            rSummarydata.Append("\r\n");
            // Only the number of X variables is written, while the Y line below carries the count
            // followed by each name, tab-separated.
            rSummarydata.Append("XVariables");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_sXVariables.Length);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("YVariables");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_sYVariables.Length);
            rSummarydata.Append("\t");

            for (int i = 0; i < rResultInfo.m_sYVariables.Length; i++)
            {

                rSummarydata.Append(rResultInfo.m_sYVariables[i]);
                rSummarydata.Append("\t");
            }
            rSummarydata.Append("\r\n");
            rSummarydata.Append("Configuration File");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.Configname);
            rSummarydata.Append("\r\n");
            rSummarydata.Append("File Prefix");
            rSummarydata.Append("\t");
            rSummarydata.Append(rResultInfo.m_rGeneralInfo.settings.sFileprefix);
            rSummarydata.Append("\r\n");
            // The warning line is left out only when this text is exactly empty.
            if (rResultInfo.m_strErrorinPredictedsample != "")
            {
                rSummarydata.Append("WARNING:-");
                rSummarydata.Append("\t");
                rSummarydata.Append(rResultInfo.m_strErrorinPredictedsample);
                rSummarydata.Append("\r\n");
            }

            // Builds a .NET numeric format string from the settings: with 3 decimal places,
            // 1.23456 prints as 1.235 under f3 and as 1.235e+000 under e3.
            string sFormatString = null;
            if (rResultInfo.m_rGeneralInfo.settings.bExponential)
            {
                sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            else
            {
                sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
            }
            m_rXMLFormat.GeneralInfo = rResultInfo.m_rGeneralInfo;
            uint noOfMatrix = 0;
            // Maps the result level to how many leading entries of m_rOLResultMatrix are exported.
            // With the flag set, levels 2, 1 and 0 give 4, 3 and 1; without it, levels 4, 3, 2 and
            // 1 give 6, 5, 3 and 1. Any other level leaves the count at zero, so the XML carries
            // no matrix data.
            if (m_bOlup == true)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2:
                        noOfMatrix = 4;
                        break;
                    case 1:
                        noOfMatrix = 3;
                        break;
                    case 0:
                        noOfMatrix = 1;
                        break;
                }
            }
            else if (m_bOlup != true)
            {
                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4:
                        noOfMatrix = 6;
                        break;
                    case 3:
                        noOfMatrix = 5;
                        break;
                    case 2:
                        noOfMatrix = 3;
                        break;
                    case 1:
                        noOfMatrix = 1;
                        break;
                }
            }
            // Each slot gets a new ResultMatrix, so Data, which is built by appending, starts
            // empty for this call; the slots of an earlier result's further matrices are emptied.
            m_rXMLFormat.Matrix = new XMLResult.XMLFormat.ResultMatrix[10];
            // rResultInfo.m_rOLResultMatrix must hold at least noOfMatrix entries, and the Matrix
            // array has room for ten.
            for (int i = 0; i < noOfMatrix; i++)
            {
                //print the each matrix individual in loop 
                m_rXMLFormat.Matrix[i] = new XMLResult.XMLFormat.ResultMatrix();
                m_rXMLFormat.Matrix[i].Name = rResultInfo.m_rOLResultMatrix[i].sMatrixName;
                m_rXMLFormat.Matrix[i].Rows = rResultInfo.m_rOLResultMatrix[i].m_nRow;
                m_rXMLFormat.Matrix[i].Cols = rResultInfo.m_rOLResultMatrix[i].m_nCol;
                m_rXMLFormat.Matrix[i].Plane = rResultInfo.m_rOLResultMatrix[i].m_nPln;
                for (uint l = 0; l < rResultInfo.m_rOLResultMatrix[i].m_nPln; l++)
                {
                    // Only the plane at index m_nPln - 1 passes this test, so only that plane's
                    // values reach Data, and with zero planes Data stays null. Since l equals
                    // m_nPln - 1 here, the blank-line separator below is added whenever there is
                    // more than one plane.
                    if (l == (rResultInfo.m_rOLResultMatrix[i].m_nPln - 1))
                    {
                        // Separate the data at plane level
                        if (l != 0)
                            m_rXMLFormat.Matrix[i].Data += "\r\n\r\n";


                        for (uint j = 0; j < rResultInfo.m_rOLResultMatrix[i].m_nRow; j++)
                        {
                            // Separate the data at row level
                            if (j != 0)
                                m_rXMLFormat.Matrix[i].Data += "\r\n";

                            // For a 2 by 2 plane holding 1.5, MISSING, 2 and 3 with format f2,
                            // Data becomes 1.50, tab, M, CRLF, 2.00, tab, 3.00.
                            for (uint k = 0; k < rResultInfo.m_rOLResultMatrix[i].m_nCol; k++)
                            {
                                // Separate the data at column level
                                if (k != 0)
                                    m_rXMLFormat.Matrix[i].Data += "\t";
                                // for bad data we print the string as M
                                if (rResultInfo.m_rOLResultMatrix[i].getData(j, k, l) == Olux.MISSING)
                                    m_rXMLFormat.Matrix[i].Data += "M";
                                else
                                    m_rXMLFormat.Matrix[i].Data += rResultInfo.m_rOLResultMatrix[i].getData(j, k, l).ToString(sFormatString);

                            }
                        }
                    }
                }
            }
            // StreamWriter creates the file or overwrites an existing one, so each call replaces
            // the XML at sFileName; Close flushes it before the summary is written.
            XmTextwriter = new StreamWriter(sFileName);
            XmSerialiser = new XmlSerializer(typeof(XMLFormat));
            XmSerialiser.Serialize(XmTextwriter, m_rXMLFormat);
            XmTextwriter.Close();
            // Write the summary for out going results
            if (frmGrid.plotSummary == false)
            {
                if (File.Exists(summrypath + "ResultSummary.txt"))
                {
                    // When appending to an existing summary, a line break is written first so the
                    // new block is set off from the previous one.
                    StreamWriter outputFile = new StreamWriter(summrypath + "ResultSummary.txt", true);

                    String sTemp = "\r\n";
                    outputFile.Write(sTemp);
                    outputFile.Write(rSummarydata.ToString());
                    outputFile.Close();
                }
                else
                {
                    // A missing summary file is created empty and closed, then reopened for
                    // appending; WriteLine adds one more line break after the summary's own final
                    // CRLF.
                    FileStream outputFile = new FileStream(summrypath + "ResultSummary.txt",
                        FileMode.Create, FileAccess.Write, FileShare.Write);
                    outputFile.Close();
                    StreamWriter outputFile1 = new StreamWriter(summrypath + "ResultSummary.txt", true);
                    outputFile1.WriteLine(rSummarydata.ToString());
                    outputFile1.Close();
                }
            }
       }

        /// <summary>
        /// Describes the XML document: each public field becomes an element in the order declared,
        /// and Matrix has ten slots, of which Serialize fills only the first noOfMatrix.
        /// </summary>
        public class XMLFormat
        {
            public ResultInfo.GeneralInfo GeneralInfo;
            public string RawData;
            public ResultMatrix[] Matrix = new ResultMatrix[10];

            /// <summary>
            /// Data becomes the element's text, while Name, Cols, Rows and Plane become attributes,
            /// with Plane written under the name Pln.
            /// </summary>
            public class ResultMatrix
            {
                public string Data;
                [XmlAttribute(AttributeName = "Name")]
                public string Name;
                [XmlAttribute(AttributeName = "Cols")]
                public uint Cols;
                [XmlAttribute(AttributeName = "Rows")]
                public uint Rows;
                [XmlAttribute(AttributeName = "Pln")]
                public uint Plane;
            }

            public struct sXVariables
            {
                public string[] Variables;
            }

            public struct sYVariables
            {
                public string[] Variables;
            }
        }
    }
}
