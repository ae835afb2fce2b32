using System.Drawing;
using System.Runtime.InteropServices;

namespace PollingConfig
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// This class replaces the Olup32.cs file of Unscrambler 9.2/9.7. It uses the Win32 methods to load the DLL and
    /// invoke it's methods.
    /// </summary>
    public class Olup32Dll : Olux
    {
        //  the maximum length to be allocated for the labels
        // The maximum is mentioned in the Olup32.h as 256, I use here 500in order to prevent memory corruption.
        private const int MAX_LABEL_LENGTH = 500;

        // size of the TMatrix header that precedes the data
        private const uint TMATRIX_OFFSET = 12u;

        // The member variables.
        public uint m_hPred;

        /// <summary>
        /// Zero means the library is not loaded. Every wrapper checks this before looking up a
        /// function, and returns DLL_NOT_LOADED instead of calling into the library.
        /// </summary>
        private uint m_hModule;

        // This member variable is used to save the model file info of the current model.
        private TModelInfo m_rCurrentModelUsed;

        // To save the result level from calling SetOptions API so that GetResultMatrix API
        // is smart enough to return -1 for XVar and YVar names while the result level is
        // insignificant.
        public ushort m_nCurResultLevel;

        // This member variable is set when SelectModelFile method is called.
        private bool m_bModelFileLoaded;
        // These methods are imported from the kernel32.dll

        [DllImport("kernel32", EntryPoint = "LoadLibrary")]
        private static extern uint LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string LibFileName);

        [DllImport("kernel32", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(uint hLibModule);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        private static extern uint GetProcAddress(uint m_hModule, string lpProcName);

        // These method are imported from the Invoke.dll
        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, void* pMem);

        /// <summary>
        /// All InvokeFunc overloads bind the same export. Each parameter list matches one library
        /// function, and the function address looked up with GetProcAddress is always the first
        /// argument.
        /// </summary>
        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint* phOlup32);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern int InvokeFunc(uint funcptr, uint hOlup32);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, TOptions* pOptions);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern int InvokeFunc(uint funcptr, uint hOlup32, [MarshalAs(UnmanagedType.LPStr)] string sModelFile);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, char* psModelFile);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern int InvokeFunc(uint funcptr, uint hOlup32, uint nCompsUsed);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, TModelInfo* pModelInfo);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nVarNo, char* pszBuf,
                                                    ushort nBufSize);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, TMatrix* pTMatrix);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, TFilter* pTFilter);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nFilterRequest, void* pTFilter);

        [DllImport("Invoke", EntryPoint = "InvokeFunc", CharSet = CharSet.Ansi)]
        private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nMatrixID, TMatrix* MatrixInfo);

        /// <summary>
        /// TForces the predictor to free memory allocated during last Matrix 
        /// </summary>
        /// <param name="pMem"></param>
        /// <returns></returns>
        public unsafe long olpFree(void* pMem)
        {
            // This hands back memory the library allocated itself, such as the result matrix in
            // GetResultMatrix.
            uint funcptr = GetProcAddress(m_hModule, "olpFree");
            return InvokeFunc(funcptr, m_hPred, pMem);
        }

        /// <summary>
        /// This method calls the Olup32.dll -- olpOpenPredictor2(uint*) to open the predictor and get the datas
        /// </summary>
        /// <returns></returns>
        private unsafe long olpOpenPredictor()
        {
            // The library writes the new predictor handle through &hPred. If it writes nothing,
            // m_hPred stays 0 and the destructor skips olpClosePredictor.
            uint hPred = 0;

            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_OpenPredictor = GetProcAddress(m_hModule, "olpOpenPredictor2");
                // Now call the method
                long retValue = InvokeFunc(olp_OpenPredictor, &hPred);
                m_hPred = hPred;
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpClosePredictor(uint) to close the pridictor open by
        /// the OLUP32 library, before exiting the program.
        /// </summary>
        /// <returns></returns>
        public long olpClosePredictor()
        {
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_ClosePredictor = GetProcAddress(m_hModule, "olpClosePredictor");
                // Now call the method
                long retValue = InvokeFunc(olp_ClosePredictor, m_hPred);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpSetOptions(uint, TOptions*) to configure the prediction behaviour
        /// of the OLUP32 library. 
        /// </summary>
        /// <param name="argOption"></param>
        /// <returns></returns>
        public override unsafe long SetOptions(TOptions argOption)
        {
            // Only ResultLevel is taken from argOption. OutlierDetection, VersionID and
            // DoPretreatments are always overridden with the fixed values below, so any caller
            // values for them have no effect.
            TOptions options = new TOptions();

            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                options.ResultLevel = argOption.ResultLevel;
                // The level is cached before the call, so it holds the requested level even if
                // olpSetOptions fails.
                m_nCurResultLevel = options.ResultLevel;
                // Always predict y with non zero residuals
                options.OutlierDetection = 1;
                // version flag 3: Different cal and pred preprocessing, greyscale
                options.VersionID = 3;
                options.DoPretreatments = 1;
                // get the address of the method from the olup32.dll
                uint olp_SetOptions = GetProcAddress(m_hModule, "olpSetOptions");
                // Now call the method
                long retValue = InvokeFunc(olp_SetOptions, m_hPred, &options);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }


        /// <summary>
        /// This method calls the Olup32.dll - olpGetOptions(uint, TOptions*) to get the currently selected
        /// the prediction behavior. 
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public override unsafe long GetOptions(ref TOptions options)
        {
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetOptions = GetProcAddress(m_hModule, "olpGetOptions");
                // Now call the method
                long retValue;
                // options is pinned so the library can write straight into the caller's struct.
                // The pin lasts only for the call.
                fixed (TOptions* pMem = &options)
                {
                    retValue = InvokeFunc(olp_GetOptions, m_hPred, pMem);
                }
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpSelectModelFile(uint, char*) to select a prediction model file to
        /// use when running predictions.
        /// </summary>
        /// <param name="sModelFile"></param>
        /// <returns></returns>
        public override long SelectModelFile(string sModelFile)
        {
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_SelectModelFile = GetProcAddress(m_hModule, "olpSelectModelFile");
                // Now call the method
                long retValue = InvokeFunc(olp_SelectModelFile, m_hPred, sModelFile);
                // Once olpSelectModelFile succeeds, the model info is cached and the loaded flag
                // set. getCurrentModelInfo, getCalibrationMethod and the name lists all read this
                // cache rather than the library.
                if (retValue == DLL_OK)
                {
                    GetModelInfo(out m_rCurrentModelUsed);
                    m_bModelFileLoaded = true;
                }
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetSelectedModelFile(uint, char*) to get the file name
        /// of the prediction model in use.
        /// </summary>
        /// <param name="sSelectedModelFile"></param>
        /// <returns></returns>
        public override unsafe long GetSelectedModelFile(out string sSelectedModelFile)
        {
            sSelectedModelFile = "";
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetSelectedModelFile = GetProcAddress(m_hModule, "olpGetSelectedModelFile");
                // Now call the method
                char* retPtr = (char*)Marshal.AllocHGlobal(MAX_LABEL_LENGTH);

                // The buffer is MAX_LABEL_LENGTH (500) bytes of unmanaged memory. The library
                // fills it with a NUL-terminated ANSI string; it reads as empty if the call fails.
                *retPtr = '\0';
                long retValue = InvokeFunc(olp_GetSelectedModelFile, m_hPred, retPtr);
                // Reading stops at the first NUL, and the managed copy is taken before the buffer
                // is freed below.
                sSelectedModelFile = Marshal.PtrToStringAnsi((IntPtr)retPtr);
                Marshal.FreeHGlobal((IntPtr)retPtr);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpSetCompsUsed(uint, uint) to select a custom number of components,
        /// overriding the recommended number of comps of the prediction model.
        /// </summary>
        /// <param name="nComponentsUsed"></param>
        /// <returns></returns>
        public override long SetCompsUsed(uint nComponentsUsed)
        {
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_SetCompsUsed = GetProcAddress(m_hModule, "olpSetCompsUsed");
                // Now call the method
                long retValue = InvokeFunc(olp_SetCompsUsed, m_hPred, nComponentsUsed);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetModelInfo(uint, TModelInfo) to ger general information about the
        /// selected prediction model.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public override unsafe long GetModelInfo(out TModelInfo mi)
        {
            TModelInfo modelInfo = new TModelInfo();
            mi = modelInfo;

            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetModelInfo = GetProcAddress(m_hModule, "olpGetModelInfo");
                // Now call the method               
                long retValue = InvokeFunc(olp_GetModelInfo, m_hPred, &modelInfo);
                mi = modelInfo;
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// Sets the flag m_bModelFileLoaded to the status of the model file
        /// loaded.
        /// </summary>
        /// <param name="bisLoaded"></param>
        public void SetModelFileLoaded(bool bisLoaded)
        {
            // This lets a caller clear or set the flag that getCurrentModelInfo checks, without
            // selecting a model.
            m_bModelFileLoaded = bisLoaded;
        }
        /// <summary>
        /// Method to check if the model file is loaded.
        /// </summary>
        /// <returns></returns>
        public override bool isModelFileLoaded()
        {
            return (m_bModelFileLoaded);
        }

        /// <summary>
        /// This is a helper method provided by PollingConfig.cs. This method returns the model file info of
        /// the last selected model file. 
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public override long getCurrentModelInfo(out TModelInfo mi)
        {
            TModelInfo modelInfo = new TModelInfo();
            mi = modelInfo;
            // This does not call the library. It returns DLL_NO_MODEL_LOADED until SelectModelFile
            // runs or SetModelFileLoaded(true) is called.
            if (m_hModule != 0)
            {
                if (m_bModelFileLoaded == true)
                {
                    mi = m_rCurrentModelUsed;
                    return (DLL_OK);
                }
                else
                    return (DLL_NO_MODEL_LOADED);
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetXVarName(uint, uint, char*, ushort) to get the name
        /// of an X variable of the prediction model in use.
        /// </summary>
        /// <param name="nVarNo"></param>
        /// <param name="sXVarName"></param>
        /// <returns></returns>
        public override unsafe long GetXVarName(uint nVarNo, out string sXVarName)
        {
            sXVarName = "";
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetXVarName = GetProcAddress(m_hModule, "olpGetXVarName");
                // Now call the method
                char* retPtr = (char*)Marshal.AllocHGlobal(MAX_LABEL_LENGTH);
                // Variable numbers are 1-based, as getXVarNames shows. The buffer size goes down
                // as a ushort, and 500 fits in that range.
                long retValue = InvokeFunc(olp_GetXVarName, m_hPred, nVarNo, retPtr, (ushort)MAX_LABEL_LENGTH);
                sXVarName = Marshal.PtrToStringAnsi((IntPtr)retPtr);
                Marshal.FreeHGlobal((IntPtr)retPtr);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetYVarName(uint, uint, char*, ushort) to get the name
        /// of a Y variable of the prediction model in use.
        /// </summary>
        /// <param name="nVarNo"></param>
        /// <param name="sYVarName"></param>
        /// <returns></returns>
        public override unsafe long GetYVarName(uint nVarNo, out string sYVarName)
        {
            sYVarName = "";
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetYVarName = GetProcAddress(m_hModule, "olpGetYVarName");
                // Now call the method
                char* retPtr = (char*)Marshal.AllocHGlobal(MAX_LABEL_LENGTH);
                // Y variable names use the same 1-based numbering and 500-byte buffer as
                // GetXVarName.
                long retValue = InvokeFunc(olp_GetYVarName, m_hPred, nVarNo, retPtr, (ushort)MAX_LABEL_LENGTH);
                sYVarName = Marshal.PtrToStringAnsi((IntPtr)retPtr);
                Marshal.FreeHGlobal((IntPtr)retPtr);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpPredict(uint, TMatrix) to run a prediction
        ///  on the given data with the prediction model in use.
        /// </summary>
        /// <param name="aData"></param>
        /// <param name="nPredictVars"></param>
        /// <returns></returns>
        public override unsafe long Predict(float[] aData, uint nPredictVars)
        {
            // A prediction sends one sample as a single unmanaged block: the 12-byte TMatrix
            // header, immediately followed by nPredictVars floats, with aData pointed just past
            // the header. For example, 100 variables take 12 + 100 * 4 = 412 bytes.
            int i;

            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // Allocate memory for the Matrix
                TMatrix* pMatrix = (TMatrix*)Marshal.AllocHGlobal((int)TMATRIX_OFFSET + (int)nPredictVars * sizeof(float));

                // to correct the VB to C# complier problem, the 12(size of the stract) is
                // added to the start of the aData
                pMatrix->aData = (float*)((byte*)pMatrix + TMATRIX_OFFSET);
                // fPtr starts at the first float after the header, and the loop below also resets
                // it there before it advances.
                float* fPtr = pMatrix->aData;
                // Fill the TMatrix
                pMatrix->NumColumns = nPredictVars;
                // There is one plane and one row, so each call predicts exactly one sample whose
                // columns are the variables.
                pMatrix->NumPlanes = 1;
                pMatrix->NumRows = 1;
                // This copies exactly nPredictVars values, so aData must hold at least that many.
                // Any extra values are ignored.
                for (i = 0, fPtr = pMatrix->aData; i < nPredictVars; i++, fPtr++)
                {
                    {
                        *fPtr = aData[i];
                    }
                }
                // get the address of the method from the olup32.dll
                uint olp_Predict = GetProcAddress(m_hModule, "olpPredict");
                // Now call the method
                long retValue = InvokeFunc(olp_Predict, m_hPred, pMatrix);
                // The block is released as soon as olpPredict returns, whatever retValue is, so it
                // only lives for the duration of the call.
                Marshal.FreeHGlobal((IntPtr)(void*)pMatrix);
                return retValue;
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpSetResultFilter(uint, TFilter*) to set result the result matrices.
        ///  with respect to which X variables, Y variables, samples and components it should contain.
        /// </summary>
        /// <param name="sXVars"></param>
        /// <param name="sYVars"></param>
        /// <param name="sSamples"></param>
        /// <param name="sComps"></param>
        /// <returns></returns>
        public override unsafe long SetResultFilter(string sXVars, string sYVars, string sSamples, string sComps)
        {
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_SetResultFilter = GetProcAddress(m_hModule, "olpSetResultFilter");
                long retValue;

                TFilter rFilter;
                // Filters go to the library one call per type: X variables, then Y variables, then
                // samples, then the number of components when one is given. The first nonzero
                // return stops the sequence, so the later filters are not sent. The library keeps
                // its own copy, so each range array is freed after its call.
                ParseFilter(out rFilter, sXVars, FilterTypes.FT_XVARS);
                // Now call the method              
                retValue = InvokeFunc(olp_SetResultFilter, m_hPred, &rFilter);
                Marshal.FreeHGlobal((IntPtr)rFilter.aRanges);
                if (retValue != 0)
                {
                    return (retValue);
                }

                ParseFilter(out rFilter, sYVars, FilterTypes.FT_YVARS);
                // Now call the method              
                retValue = InvokeFunc(olp_SetResultFilter, m_hPred, &rFilter);
                Marshal.FreeHGlobal((IntPtr)rFilter.aRanges);
                if (retValue != 0)
                {
                    return (retValue);
                }

                ParseFilter(out rFilter, sSamples, FilterTypes.FT_SAMPLES);
                // Now call the method              
                retValue = InvokeFunc(olp_SetResultFilter, m_hPred, &rFilter);
                Marshal.FreeHGlobal((IntPtr)rFilter.aRanges);
                if (retValue != 0)
                {
                    return (retValue);
                }

                sComps = sComps.Trim();
                if (sComps != "")
                {
                    // A components filter carries the number itself in Setting, as FilterToString
                    // reads it back.
                    rFilter = new TFilter();
                    rFilter.FilterType = (uint)FilterTypes.FT_COMPSUSED;
                    rFilter.Setting = Int32.Parse(sComps);
                    // Now call the method              
                    if ((retValue = InvokeFunc(olp_SetResultFilter, m_hPred, &rFilter)) != 0)
                    {
                        return (retValue);
                    }
                }
                return (0);
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetResultFilter(uint, uint, TFilter*) to get the currently
        /// configured result filter.
        /// </summary>
        /// <param name="sXVar"></param>
        /// <param name="sYVar"></param>
        /// <param name="sSamp"></param>
        /// <param name="sComp"></param>
        /// <returns></returns>
        public override unsafe long GetResultFilter(out string sXVar, out string sYVar, out string sSamp, out string sComp)
        {
            // All four outputs start empty. If a later call fails, the strings filled by earlier
            // calls keep their values.
            sXVar = sYVar = sSamp = sComp = "";

            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetResultFilter = GetProcAddress(m_hModule, "olpGetResultFilter");
                long retValue;

                TFilter filter;
                TFilter* pFilter = &filter;
                // Now call the method              
                if ((retValue = InvokeFunc(olp_GetResultFilter, m_hPred, (uint)FilterTypes.FT_XVARS, &pFilter)) != 0)
                {
                    return (retValue);
                }
                sXVar = FilterToString(pFilter);

                // Now call the method              
                if ((retValue = InvokeFunc(olp_GetResultFilter, m_hPred, (uint)FilterTypes.FT_YVARS, &pFilter)) != 0)
                {
                    return (retValue);
                }
                sYVar = FilterToString(pFilter);

                // Now call the method              
                if ((retValue = InvokeFunc(olp_GetResultFilter, m_hPred, (uint)FilterTypes.FT_SAMPLES, &pFilter)) != 0)
                {
                    return (retValue);
                }
                sSamp = FilterToString(pFilter);

                // Now call the method              
                if ((retValue = InvokeFunc(olp_GetResultFilter, m_hPred, (uint)FilterTypes.FT_COMPSUSED, &pFilter)) != 0)
                {
                    return (retValue);
                }
                sComp = FilterToString(pFilter);

                return (DLL_OK);
            }
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method calls the Olup32.dll - olpGetResultMatrix(uint, uint, TMatrix*) to get the recent result matrix
        /// from the OLUP32 library.
        /// </summary>
        /// <param name="mId"></param>
        /// <param name="rResultMatrix"></param>
        /// <returns></returns>
        public override unsafe long GetResultMatrix(MatrixID mId, out ResultMatrix rResultMatrix)
        {
            // create the ResultMatrix
            ResultMatrix r = new ResultMatrix();
            //Call InvokeFunc from olup32.dll
            if (m_hModule != 0)
            {
                // get the address of the method from the olup32.dll
                uint olp_GetResultMatrix = GetProcAddress(m_hModule, "olpGetResultMatrix");
                // The library allocates the result matrix and writes its address here. The block
                // is handed back through olpFree once its values are copied.
                TMatrix* pTMatrix;
                long retValue = InvokeFunc(olp_GetResultMatrix, m_hPred, (uint)mId, &pTMatrix);
                // On failure, such as no prediction yet, the error comes back with an empty
                // result and the pointer is not read.
                if (retValue != 0)
                {
                    rResultMatrix = r;
                    return (retValue);
                }
                r.nRows = pTMatrix->NumRows;
                r.nColumns = pTMatrix->NumColumns;
                r.nPlanes = pTMatrix->NumPlanes;
                // The values are read starting TMATRIX_OFFSET (12) bytes after the header start,
                // not through the header's aData field. With the header at address A, the first
                // float is read from A + 12.
                float* fPtr = (float*)((byte*)pTMatrix + TMATRIX_OFFSET);

                // The name is only a label for the caller. IDs not listed here still return data
                // but get the placeholder name.
                switch (mId)
                {
                    case MatrixID.MID_RESXVALSAMP:
                        r.sMatrixName = "ResXValSamp";
                        break;
                    case MatrixID.MID_RESXVALTOT:
                        r.sMatrixName = "ResXValTot";
                        break;
                    case MatrixID.MID_TAI:
                        r.sMatrixName = "Scores";
                        break;
                    case MatrixID.MID_EIX:
                        r.sMatrixName = "X-Residuals";
                        break;
                    case MatrixID.MID_HI:
                        r.sMatrixName = "Leverages";
                        break;
                    case MatrixID.MID_YDEVIATION:
                        r.sMatrixName = "Y-Deviation";
                        break;
                    case MatrixID.MID_YPREDICTED:
                        r.sMatrixName = "Y-Predicted";
                        break;
                    default:
                        r.sMatrixName = "Invalid Matrix Name";
                        break;
                }
                // The managed array holds every value. For example, 3 columns, 2 rows and 2 planes
                // give 12 floats.
                r.arrfResult = new float[r.nColumns * r.nRows * r.nPlanes];
                // loop for extracting the values from the returned matrix.
                if (pTMatrix->NumPlanes > 1)
                {
                    // Values are flattened plane by plane, then row by row, then column by column,
                    // so index = (plane * rows + row) * columns + column. With 2 rows and 3
                    // columns, plane 1, row 0, column 2 lands at (1 * 2 + 0) * 3 + 2 = 8.
                    uint nCount = 0;
                    for (int i = 0; i < pTMatrix->NumPlanes; i++)
                        for (int j = 0; j < pTMatrix->NumRows; j++)
                            for (int k = 0; k < pTMatrix->NumColumns; k++)
                            {
                                r.arrfResult[nCount] = *fPtr;
                                fPtr++;
                                nCount++;
                            }
                }
                else
                {
                    // With a single plane the layout is plain row-major: index = row * columns +
                    // column.
                    uint nCount = 0;
                    for (int i = 0; i < r.nRows; i++)
                        for (int j = 0; j < r.nColumns; j++)
                        {
                            r.arrfResult[nCount] = *fPtr;
                            nCount++;
                            fPtr++;
                        }
                }
                // free the memory allocated by the DLL.
                olpFree(pTMatrix);
                // r only holds copies of the values, so nothing in the returned matrix refers to
                // the block just freed.
                rResultMatrix = r;
                return (DLL_OK);
            }
            // When the library is not loaded, the caller gets a ResultMatrix with only its default
            // field values and no name.
            rResultMatrix = r;
            return (DLL_NOT_LOADED);
        }

        /// <summary>
        /// This method is used to get the method used for the calibration of the 
        /// loaded model.
        /// </summary>
        /// <returns></returns>
        public override string getCalibrationMethod()
        {
            string strRetVal;

            // This reads the cached model info only. Before any model is selected, that is the
            // default TModelInfo.
            switch ((CalibrationMethod)m_rCurrentModelUsed.CalMethod)
            {
                case CalibrationMethod.CALMETHOD_MLR:
                    strRetVal = "MLR";
                    break;
                case CalibrationMethod.CALMETHOD_PCA:
                    strRetVal = "PCA";
                    break;
                case CalibrationMethod.CALMETHOD_PCR:
                    strRetVal = "PCR";
                    break;
                case CalibrationMethod.CALMETHOD_PLS1:
                    strRetVal = "PLS1";
                    break;
                case CalibrationMethod.CALMETHOD_PLS2:
                    strRetVal = "PLS2";
                    break;
                default:
                    // This should never happen
                    strRetVal = "Unknown Calibration Method!";
                    break;
            }
            return (strRetVal);
        }

        /// <summary>
        /// This method is used to get the names  of the X-variables of the loaded model.
        /// </summary>
        /// <param name="AsXVarNames"></param>
        /// <returns></returns>
        public override long getXVarNames(out string[] AsXVarNames)
        {
            // The count comes from the cached model info. Names are fetched as 1..NumXVars and
            // stored at index i - 1, and a count of 0 gives an empty array with DLL_OK.
            string[] Names = new string[m_rCurrentModelUsed.NumXVars];
            long retVal = 0;
            for (uint i = 1; i <= m_rCurrentModelUsed.NumXVars; i++)
            {
                // The first failing name stops the loop. The caller then gets an empty array plus
                // that error code, never a partial list.
                if ((retVal = GetXVarName(i, out Names[i - 1])) != DLL_OK)
                {
                    AsXVarNames = new string[0];
                    return (retVal);
                }
            }
            AsXVarNames = Names;
            return (DLL_OK);
        }

        /// <summary>
        /// This method is used to get the names  of the Y-variables of the loaded model.
        /// </summary>
        /// <param name="AsYVarNames"></param>
        /// <returns></returns>
        public override long getYVarNames(out string[] AsYVarNames)
        {
            // This follows the same 1-based fetch and all-or-nothing rule as getXVarNames, using
            // NumYVars.
            string[] Names = new string[m_rCurrentModelUsed.NumYVars];
            long retVal = 0;
            for (uint i = 1; i <= m_rCurrentModelUsed.NumYVars; i++)
            {
                if ((retVal = GetYVarName(i, out Names[i - 1])) != DLL_OK)
                {
                    AsYVarNames = new string[0];
                    return (retVal);
                }
            }
            AsYVarNames = Names;
            return (DLL_OK);
        }

        /// <summary>
        /// This method used a string that can be "ALL" or a number as Input and converts it
        /// internally in the required structure. This method is used to convert the string to the
        /// filter required by the ResultMatrix.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="sFilter"></param>
        /// <param name="type"></param>
        private unsafe void ParseFilter(out TFilter filter, string sFilter, FilterTypes type)
        {
            TFilter filt = new TFilter();
            filt.FilterType = (uint)type;
            filt.NumRanges = 1;
            // Only the exact, case-sensitive string "ALL" selects everything, with Setting -1. Any
            // other text must parse as an Int32, or Int32.Parse throws.
            if (sFilter == "ALL")
            {
                filt.Setting = FS_ALL;
                filter = filt;
            }
            else
            {
                // Setting 0 marks a range filter. Exactly one TRange is built, starting at the
                // parsed number with EndElement -1, so "5" gives StartElement 5 and EndElement -1.
                filt.Setting = FS_RANGES;

                // The range array is unmanaged memory that the filter points to, so it outlives
                // this method; SetResultFilter frees it after its call.
                filt.aRanges = (TRange*)Marshal.AllocHGlobal((int)(sizeof(TRange) * filt.NumRanges));
                (*filt.aRanges).StartElement = Int32.Parse(sFilter);
                (*filt.aRanges).EndElement = -1;
                filter = filt;

            }

        }

        /// <summary>
        /// This method converts a TFilter structure to a string which can be "ALL",
        /// the number of components or a list of ranges.
        /// </summary>
        /// <param name="pFilter"></param>
        /// <returns></returns>
        public override unsafe string FilterToString(TFilter* pFilter)
        {
            uint i;
            uint nRanges;
            TRange* pRange;
            string sFilter = "";
            string sRange = "";
            nRanges = (*pFilter).NumRanges;
            // For a components filter, Setting holds the count itself and is returned as a number,
            // for example "3", without looking at ranges.
            if ((*pFilter).FilterType == (uint)FilterTypes.FT_COMPSUSED)
                return (((*pFilter).Setting).ToString());

            // Setting -1 means every element and maps back to "ALL", matching what ParseFilter
            // sends.
            if ((*pFilter).Setting == FS_ALL)
                return ("ALL");

            else if ((*pFilter).Setting == FS_RANGES)
            {

                // With Setting 0, the ranges are joined with commas, and a range whose start
                // equals its end is printed as one number. For example, ranges (1,1) and (3,5)
                // give "1,3-5".
                for (i = 0; i < nRanges; i++)
                {
                    pRange = (*pFilter).aRanges + i;
                    if ((*pRange).StartElement == (*pRange).EndElement)
                        sRange = ((*pRange).StartElement).ToString();
                    else
                        sRange = ((*pRange).StartElement).ToString() + "-" + ((*pRange).EndElement).ToString();

                    if (i != 0) sFilter += ",";
                    sFilter = sFilter + sRange;
                }
                return (sFilter);
            }
            // Any Setting other than -1 or 0 on a non-component filter ends up here.
            return ("Internal Error");
        }
        /// <summary>
        /// A constructor that takes a string as an input parameter
        /// </summary>
        /// <param name="rootDirectory"></param>
        public Olup32Dll(string rootDirectory)
        {
            // Open the DLL in the given root directory
            string strOlup32FilePath = rootDirectory + "\\Olup32.dll";

            // Call olpOpenPredictor to load Olup32 DLL, Open Predictor Handle and basic DataSets
            if (m_hModule != 0)
                FreeLibrary(m_hModule);
            // A zero handle means the load failed, and every wrapper then returns DLL_NOT_LOADED.
            m_hModule = LoadLibrary(strOlup32FilePath);

            // open a new predictor
            olpOpenPredictor();
        }

        /// <summary>
        /// The Destrucrur of Class Olup32
        /// </summary>		
        ~Olup32Dll()
        {
            // This runs on the finalizer thread. The predictor is closed before FreeLibrary
            // because olpClosePredictor lives inside the module being released.
            if (m_hModule != 0)
            {
                // A zero handle means no predictor was opened, so there is nothing to close.
                if (m_hPred != 0)
                    // close the predictor
                    olpClosePredictor();
                // Release Olup32 module
                FreeLibrary(m_hModule);
            }
        }
    }


    public class Information : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Button btnLicOk;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label AboutProduct;
        private System.Windows.Forms.PictureBox picElrotiaLogo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Information()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(PollingConfig.Information));
			this.lblHelp=new System.Windows.Forms.Label();
			this.btnLicOk=new System.Windows.Forms.Button();
			this.groupBox2=new System.Windows.Forms.GroupBox();
			this.groupBox1=new System.Windows.Forms.GroupBox();
			this.label2=new System.Windows.Forms.Label();
			this.label1=new System.Windows.Forms.Label();
			this.AboutProduct=new System.Windows.Forms.Label();
			this.picElrotiaLogo=new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picElrotiaLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// lblHelp
			// 
			this.lblHelp.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHelp.Location=new System.Drawing.Point(48, 33);
			this.lblHelp.Name="lblHelp";
			this.lblHelp.Size=new System.Drawing.Size(296, 16);
			this.lblHelp.TabIndex=13;
			this.lblHelp.Text="Press F1 to get online product help at any point of  time";
			// 
			// btnLicOk
			// 
			this.btnLicOk.Location=new System.Drawing.Point(360, 16);
			this.btnLicOk.Name="btnLicOk";
			this.btnLicOk.Size=new System.Drawing.Size(72, 20);
			this.btnLicOk.TabIndex=9;
			this.btnLicOk.Text="O&K";
			this.btnLicOk.Click+=new System.EventHandler(this.btnLicOk_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Location=new System.Drawing.Point(8, 9);
			this.groupBox2.Name="groupBox2";
			this.groupBox2.Size=new System.Drawing.Size(344, 48);
			this.groupBox2.TabIndex=15;
			this.groupBox2.TabStop=false;
			this.groupBox2.Text="Help";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.AboutProduct);
			this.groupBox1.Controls.Add(this.picElrotiaLogo);
			this.groupBox1.Location=new System.Drawing.Point(8, 57);
			this.groupBox1.Name="groupBox1";
			this.groupBox1.Size=new System.Drawing.Size(344, 88);
			this.groupBox1.TabIndex=14;
			this.groupBox1.TabStop=false;
			this.groupBox1.Text="About";
			// 
			// label2
			// 
			this.label2.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location=new System.Drawing.Point(40, 64);
			this.label2.Name="label2";
			this.label2.Size=new System.Drawing.Size(176, 16);
			this.label2.TabIndex=7;
			this.label2.Text="All Rights Reserved";
			// 
			// label1
			// 
			this.label1.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location=new System.Drawing.Point(40, 40);
			this.label1.Name="label1";
			this.label1.Size=new System.Drawing.Size(224, 16);
			this.label1.TabIndex=6;
			this.label1.Text="Copyright 2008 FABRIKAM LTD,";
			// 
			// AboutProduct
			// 
			this.AboutProduct.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.AboutProduct.Location=new System.Drawing.Point(40, 16);
			this.AboutProduct.Name="AboutProduct";
			this.AboutProduct.Size=new System.Drawing.Size(224, 16);
			this.AboutProduct.TabIndex=5;
			this.AboutProduct.Text="Unscrambler-Online 2.2";
			// 
			// picElrotiaLogo
			// 
			this.picElrotiaLogo.Image=((System.Drawing.Image)(resources.GetObject("picElrotiaLogo.Image")));
			this.picElrotiaLogo.Location=new System.Drawing.Point(8, 16);
			this.picElrotiaLogo.Name="picElrotiaLogo";
			this.picElrotiaLogo.Size=new System.Drawing.Size(16, 16);
			this.picElrotiaLogo.TabIndex=9;
			this.picElrotiaLogo.TabStop=false;
			// 
			// Information
			// 
			this.AutoScaleBaseSize=new System.Drawing.Size(5, 13);
			this.ClientSize=new System.Drawing.Size(440, 150);
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.btnLicOk);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="Information";
			this.Text="Information";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picElrotiaLogo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        private void btnLicOk_Click(object sender, System.EventArgs e)
        {
            // The active form is hidden rather than closed, so the dialog instance stays alive and
            // can be shown again.
            Form form = ActiveForm;
            form.Visible = false;
        }

        private void btnLicCancel_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }
    }
}
