using System;
using PollingConfig;

namespace OLUPSysTray.Export
{
    /// <summary>
    /// The results of one model for one input file, as the service hands them to the grid, the
    /// plot and the writers. GeneralInfo is written whole by XMLResult, so it and everything
    /// below it stay public fields with parameterless constructors.
    /// </summary>
    public class ResultInfo
    {
        public GeneralInfo m_rGeneralInfo = new GeneralInfo();
        public OLResultMatrix[] m_rOLResultMatrix = new OLResultMatrix[6];
        public uint m_nSelectedSamples;
        public string[] m_sXVariables;
        public string[] m_sYVariables;
        public int m_iLimitIndex;
        public string m_strErrorinPredictedsample;

        public class GeneralInfo
        {
            public string Version;
            public string ResultType;
            public DateTime Date;
            public string Configname;
            public string ServiceName;
            public LoginInfo login = new LoginInfo();
            public SettingsInfo settings = new SettingsInfo();
        }

        public class LoginInfo
        {
            public string Username;
            public string BatchNo;
        }

        public class SettingsInfo
        {
            public string sModelname;
            public uint PCs;
            public uint ResultLevel;
            public uint nDecimalPlaces;
            public bool bExponential;
            public string sFileprefix;
            public string sOutputFormate;
            public string sPollingInverval;
            public string sType;
            public string sUnitx;
            public string sFirstx;
            public string sLastx;
            public string sPoints;
        }

        /// <summary>
        /// One result matrix of the engine. The values are kept as the engine returns them:
        /// plane by plane, each plane row by row.
        /// </summary>
        public class OLResultMatrix
        {
            public string sMatrixName;
            public uint m_nRow;
            public uint m_nCol;
            public uint m_nPln;
            private float[] m_arrfData;

            public OLResultMatrix(Olux.ResultMatrix rMatrix)
            {
                sMatrixName = rMatrix.sMatrixName;
                m_nRow = rMatrix.nRows;
                m_nCol = rMatrix.nColumns;
                m_nPln = rMatrix.nPlanes;
                m_arrfData = rMatrix.arrfResult;
            }

            public float getData(uint nRow, uint nCol, uint nPln)
            {
                return m_arrfData[(nPln * m_nRow + nRow) * m_nCol + nCol];
            }

            public void getPlnData(uint nPln, out float[,] arrfData)
            {
                arrfData = new float[m_nRow, m_nCol];
                for (uint i = 0; i < m_nRow; i++)
                    for (uint j = 0; j < m_nCol; j++)
                        arrfData[i, j] = getData(i, j, nPln);
            }
        }
    }
}
