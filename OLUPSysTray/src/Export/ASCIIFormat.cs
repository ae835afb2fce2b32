/*
 * Writes a ResultInfo to a tab-separated text file and appends a summary block to
 * ResultSummary.txt in the same folder. A static flag set through setOlup chooses the result-type
 * text and how many result matrices are written for each ResultLevel. Because the flag is shared
 * static state, it should be set before Serialize is called. Serialize builds a header in one
 * StringBuilder and copies it into a summary builder, which then gets configuration, prefix and
 * warning lines. Matrices are appended only to the header builder, which goes to sFileName, while
 * the summary goes to ResultSummary.txt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using PollingConfig;

namespace OLUPSysTray.Export
{
	public class ASCIIFormat 
	{
		
		/// <summary>
		/// Shared by all callers and false until setOlup is called.
		/// </summary>
		static bool m_bOlup;
		public ASCIIFormat()
		{
		}
		/// <summary>
		/// Stores the flag and returns the stored value.
		/// </summary>
		public static bool setOlup(bool bOlup) 
		{
			m_bOlup = bOlup;
			return m_bOlup;
		}
		public static void Serialize(ResultInfo rResultInfo, string sFileName)
		{
           
            StringBuilder sbSummary = new StringBuilder();
            // All path parts but the last are rejoined, each followed by a backslash, into sPath1,
            // the output file's folder; "C:\out\run1.txt" gives "C:\out\". With no backslash,
            // sPath1 stays null and the summary path becomes just "ResultSummary.txt".
            string[] sPath=sFileName.Split('\\');
            string sPath1=null;
            for (int j = 0; j < sPath.Length-1; j++) 
            {
                sPath1 += sPath[j];
                sPath1 += "\\";
            }
			StringBuilder sb;

			sb = new StringBuilder();
			sb.Append("General Info");
			sb.Append("\r\n");
			sb.Append("Version");
			sb.Append("\t\t");
			sb.Append(rResultInfo.m_rGeneralInfo.Version);
			sb.Append ("\r\n");
			sb.Append("Result Type");
			sb.Append("\t");
			if (m_bOlup)
			{
				sb.Append(rResultInfo.m_rGeneralInfo.ResultType);
			}
			else
			{
				sb.Append ("Classification");
			}
            sb.Append("\r\n");
			sb.Append("Operator");
			sb.Append("\t");
			sb.Append(rResultInfo.m_rGeneralInfo.login.Username);
			sb.Append("\r\n");
			sb.Append("OutPut Format");
			sb.Append("\t");
			sb.Append(rResultInfo.m_rGeneralInfo.settings.sOutputFormate);
			sb.Append("\r\n");
			sb.Append("Date and Time");
			sb.Append("\t\t");
			sb.Append(rResultInfo.m_rGeneralInfo.Date.ToString("MM/dd/yyyy") + "   " + rResultInfo.m_rGeneralInfo.Date.ToString("HH:mm:ss"));
			sb.Append("\r\n");
			sb.Append("Raw Data File");
			sb.Append("\t\t");
			// The raw data name is the output file name minus its last four characters, so
			// "run1.txt" gives "run1"; a name shorter than four characters throws.
			sb.Append(sPath[sPath.Length - 1].Remove(sPath[sPath.Length - 1].Length - 4, 4));
			sb.Append ("\r\n");
			sb.Append("Batch Name");
			sb.Append("\t");
			sb.Append(rResultInfo.m_rGeneralInfo.login.BatchNo);
			sb.Append("\r\n");
			sb.Append("Model File Name");
			sb.Append("\t");
			sb.Append(rResultInfo.m_rGeneralInfo.settings.sModelname);
			sb.Append("\r\n");
			sb.Append("Selected PC");
			sb.Append("\t\t");
			sb.Append(rResultInfo.m_rGeneralInfo.settings.PCs);
			sb.Append ("\r\n");
			sb.Append("Result Level");
			sb.Append("\t");
			sb.Append(rResultInfo.m_rGeneralInfo.settings.ResultLevel);
			sb.Append("\r\n");
			sb.Append("XVariables");
			sb.Append("\t");
			sb.Append(rResultInfo.m_sXVariables.Length);
			sb.Append("\r\n");
			sb.Append("YVariables");
			sb.Append("\t");
			sb.Append(rResultInfo.m_sYVariables.Length);
			// The Y variable count is followed by each Y name, each ending in a tab.
			sb.Append("\t");
			for (int i = 0; i < rResultInfo.m_sYVariables.Length; i++)
			{
				sb.Append(rResultInfo.m_sYVariables[i]);
				sb.Append("\t");
			}

			sb.Append("\r\n");

			sbSummary.Append("Result Summary");
			sbSummary.Append("\r\n");
			// The header is copied here, so the summary holds no matrix text even though sb keeps
			// growing below.
			sbSummary.Append(sb.ToString());
			sbSummary.Append("Configuration File");
			sbSummary.Append("\t");
			sbSummary.Append(rResultInfo.m_rGeneralInfo.Configname);
			sbSummary.Append("\r\n");
			sbSummary.Append("File Prefix");
			sbSummary.Append("\t");
			sbSummary.Append(rResultInfo.m_rGeneralInfo.settings.sFileprefix);
			sbSummary.Append("\r\n");
			// The warning line is added only when the error text differs from the empty string.
			if (rResultInfo.m_strErrorinPredictedsample != "")
			{
				sbSummary.Append("WARNING:-");
				sbSummary.Append("\t");
				sbSummary.Append(rResultInfo.m_strErrorinPredictedsample);
				sbSummary.Append ("\r\n");
			}

            // Sets how many leading matrices are written. With the flag set, levels 2, 1 and 0
            // give 4, 3 and 1; otherwise levels 4, 3, 2 and 1 give 6, 5, 3 and 1. Any other level
            // leaves 0, so only the "Result Matrix" heading follows the header.
            uint nMatrixCount = 0;
            if (m_bOlup == true)
            {

                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 2:
                        {
                            nMatrixCount = 4;
                            break;
                        }

                    case 1:
                        {
                            nMatrixCount = 3;
                            break;
                        }
                    case 0:
                        {
                            nMatrixCount = 1;
                            break;
                        }
                    default:
                        break;
                }
            }
            else if (m_bOlup == false)
            {

                switch (rResultInfo.m_rGeneralInfo.settings.ResultLevel)
                {
                    case 4:
                        {
                            nMatrixCount = 6;
                            break;
                        }
                    case 3:
                        {
                            nMatrixCount = 5;
                            break;
                        }
                    case 2:
                        {
                            nMatrixCount = 3;
                            break;
                        }
                    case 1:
                        {
                            nMatrixCount = 1;
                            break;
                        }
                    default:
                        break;
                }

            }

			sb.Append("Result Matrix");
			sb.Append("\r\n");

                                              
			for (int j = 0; j < nMatrixCount; j++) 
			{
				if (null == rResultInfo.m_rOLResultMatrix[j]) 
				{
					// Returns before any file is written, so neither the output file nor the
					// summary is produced when a needed matrix is null.
					return;
				}
				sb.Append(rResultInfo.m_rOLResultMatrix[j].sMatrixName);

				sb.Append("\t");
				sb.Append("Row =");
				sb.Append(rResultInfo.m_rOLResultMatrix[j].m_nRow);
				sb.Append("\t");
				sb.Append("Col =");
				sb.Append(rResultInfo.m_rOLResultMatrix[j].m_nCol);
				sb.Append("\t");
				sb.Append("PC =");
				sb.Append(rResultInfo.m_rOLResultMatrix[j].m_nPln);
				sb.Append("\r\n");
				sb.Append("Matrix");
				sb.Append("\r\n");

				string sFormatString = null;
				if (rResultInfo.m_rGeneralInfo.settings.bExponential)
				{
					// Builds a format like "e3" or "f3" from nDecimalPlaces; with 3 places, 1.5
					// prints as "1.500e+000" or "1.500".
					sFormatString = "e" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
				}
				else 
				{
					sFormatString = "f" + rResultInfo.m_rGeneralInfo.settings.nDecimalPlaces.ToString();
				}

				for (uint m = 0; m < (rResultInfo.m_rOLResultMatrix[j].m_nPln); m++)
				{
					// Only the last plane (index m_nPln - 1) is printed, and earlier planes are
					// skipped. With m_nPln of 0 no values are printed for the matrix.
					if (m == rResultInfo.m_rOLResultMatrix[j].m_nPln - 1)
					{
						float [,]ResultArray;


						rResultInfo.m_rOLResultMatrix[j].getPlnData(m , out ResultArray);
						for (uint n = 0; n < (rResultInfo.m_rOLResultMatrix[j].m_nRow); n++)
						{
							for (uint k = 0; k < (rResultInfo.m_rOLResultMatrix[j].m_nCol); k++)
							{

								// Cells equal to Olux.MISSING are written as "{M}" instead of a
								// number.
								if (ResultArray[n, k] == Olux.MISSING)
								{
                                    sb.Append("{M}");
								}
								else
								{

									sb.Append(ResultArray[n, k].ToString(sFormatString));

								}

								sb.Append("\t");

							}
							sb.Append("\r\n");

						}
						sb.Append("\r\n");

					}
				}
				sb.Append("\r\n");
			}
			
			
			string strwritedata;
			strwritedata = sb.ToString();

			FileStream FS = new FileStream(sFileName, FileMode.Create, FileAccess.Write, FileShare.Write, strwritedata.Length);
			// FileMode.Create truncates any existing file. Each char is cast to a byte, keeping
			// only its low 8 bits, so characters above 255 are not written as they were.
			for (int i = 0; i < strwritedata.Length; i++)
			{
				FS.WriteByte((byte)strwritedata[i]);
			}

			FS.Close();

			//if resultsummary.txt exist
			if (File.Exists(sPath1 + "ResultSummary.txt"))
			{
				// An existing summary file is opened for appending and gets a blank line and then
				// the new block.
				StreamWriter ST = new StreamWriter(sPath1 + "ResultSummary.txt", true);
				string EndLine = "\r\n";
				ST.Write(EndLine);
				ST.Write(sbSummary.ToString());

				ST.Close();
			}
		else   //ResultSummary file is not there and we have to create it
			{
				// The file is created empty and closed, then reopened in append mode; WriteLine
				// adds a line break after the block.
				FileStream FSout = new FileStream(sPath1 +"ResultSummary.txt", FileMode.Create, FileAccess.Write, FileShare.Write);
				FSout.Close();
				StreamWriter ST = new StreamWriter(sPath1 +"ResultSummary.txt", true);
				ST.WriteLine(sbSummary.ToString());
				ST.Close();

			}

        }
	}
}
