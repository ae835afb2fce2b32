/*
 * Wraps a native classifier library (OLUC32.dll) for managed callers. The constructor loads the
 * library and opens a classifier. Each method looks up a named export with GetProcAddress and
 * calls it through an InvokeFunc overload from the "Invoke" library, passing the classifier handle
 * m_hClassify. Every method that checks m_hModule returns DLL_NOT_LOADED when the load failed.
 * SelectModelFile fills the cached model info and the loaded flag, which getCurrentModelInfo,
 * GetResultFilter, getCalibrationMethod and the variable-name methods read later. Buffers handed
 * to the engine are allocated with Marshal.AllocHGlobal and freed with FreeHGlobal after each
 * call.
 */
using System ;
using System.Runtime.InteropServices ;
using System.Windows.Forms;
using PollingConfig;

namespace OLUPSysTray
{
    // Result levels passed to olcSetOptions.
    public enum OptionResultLevel
    {
        /// <summary>
        /// The only member is used by olcOpenClassifier, which sets this level through SetOptions
        /// as soon as a classifier opens.
        /// </summary>
        OPT_RESULT_OUTPUT_MATRICES = 4
    };

    /// <summary>
    /// Implements the abstract Olux operations by forwarding to the native exports. Handles are
    /// kept as 32-bit uint values.
    /// </summary>
    public class Oluc32Dll : Olux
    {
        /// <summary>
        /// Byte size of the buffer GetSelectedModelFile hands to the engine for the model file
        /// path.
        /// </summary>
        const int MAX_LABEL_LENGTH = 500 ;

        #region Internal Declares
        /// <summary>
        /// Win32 loader calls. LoadLibrary and GetProcAddress return 0 on failure, and every method
        /// tests m_hModule against 0 for that reason.
        /// </summary>
        [DllImport ("kernel32",EntryPoint="LoadLibrary") ]
        static extern uint LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string LibFileName);

        [DllImport ("kernel32" ,EntryPoint="FreeLibrary") ]
        static extern bool FreeLibrary(uint hLibModule) ;

        [DllImport ("kernel32",CharSet=CharSet.Ansi)]         
        static extern unsafe uint GetProcAddress(uint m_hModule, string lpProcName) ;   

        //Oluc32 dll defined functions/wrappers

        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , void *pMem) ; // Invoking olcFree()
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern unsafe int InvokeFunc(uint funcptr , uint *phOlup32 ) ; // Invoking olcOpenClassifier  
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]
        static extern int InvokeFunc(uint funcptr , uint hOlup32) ;  // Invoking olcCloseClassifier    

        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , TOptions *pOptions) ; // Invoking olcSetOptions()
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern int InvokeFunc(uint funcptr , uint hOlup32 , uint modelno , [MarshalAs(UnmanagedType.LPStr)] string sModelFile ) ; //Invoking olcSelectModelFile()        

        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , char *psModelFile) ; // Invoking olcGetModelFile()
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]
        static extern int InvokeFunc(uint funcptr , uint hOlup32 , uint nCompsUsed) ;  // Invoking olcSetCompsUsed()        
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]                 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , uint modelno , TModelInfo* pModelInfo) ;  // Invoking olcGetModelInfo()                
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]                 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , uint nModelno , uint nVarNo , char* pszBuf , UInt16 nBufSize) ;  // Invoking olcGetXVarName() and olcGetYVarName()            
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)] 
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , TMatrix* pTMatrix) ;  // Invoking olcClassify()
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]         
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , TFilter *pTFilter) ; // Invoking olcSetResultFilter()

        /// <summary>
        /// Used where the engine writes a pointer back through the last argument, as in
        /// olcGetResultFilter and olcGetResultMatrix, and also by GetSelectedModelFile for
        /// olcGetModelFile.
        /// </summary>
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , uint nFilterRequest , void* pTFilter) ;            
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]
        static extern unsafe int InvokeFunc(uint funcptr , uint hOlup32 , uint nMatrixID , TMatrix* MatrixInfo );   
        #endregion
        #region Methods
        /// <summary>
        /// Passes a model number and a component count, as SetCompsUsed does.
        /// </summary>
        [DllImport ("Invoke",CharSet=CharSet.Ansi,ExactSpelling=false)]         
        static extern int InvokeFunc(uint funcptr , uint hClassify , uint nModelno , uint nComponentsUsed) ;
        #endregion

        uint m_hClassify ;  // Handle to the opened Classifier
        uint m_hModule ;    // Handle to the OLUC32.dll that has been loaded

        /// <summary>
        /// Info of the last model read by SelectModelFile's loop. It is the source for
        /// getCurrentModelInfo, the component count in GetResultFilter, the name-list sizes and
        /// getCalibrationMethod.
        /// </summary>
        TModelInfo   m_rCurrentModelUsed;        
        /// <summary>
        /// Only SelectModelFile and SetModelFileLoaded change it. getCurrentModelInfo returns
        /// cached info only while it is true.
        /// </summary>
        bool		m_bModelFileLoaded;
        /// <summary>
        /// Model count last written by GetNumModels. SelectModelFile loops 1..m_nNoofModel, and
        /// GetSelectedModelFile uses it as the model number it queries.
        /// </summary>
        public int m_nNoofModel ;

        const uint TMATRIX_OFFSET = 12 ; // size=(nrows=4+ncols=4+nplanes=4)=12

        /*------------------------------------------------------------------*/

        public override unsafe long olpcFree(void* pMem)
        {
            // The export address is looked up on every call rather than cached. This wrapper calls
            // it without first testing m_hModule.
            uint funcptr = GetProcAddress (m_hModule,"olcFree");
            return InvokeFunc(funcptr ,m_hClassify, pMem) ;
        }

        /*------------------------------------------------------------------*/        

        public unsafe long olcOpenClassifier()
        {
            // The engine writes the new handle into this local through its address.
            uint hClassify = 0 ;

            if (m_hModule != 0)
            {
                
                // The export looked up here is olcOpenClassifier2, not olcOpenClassifier.
                uint funcptr = GetProcAddress (m_hModule,"olcOpenClassifier2");                            
                int lRetVal = InvokeFunc(funcptr , &hClassify ) ; // Invoking olcOpenClassifier()
                GetErrorMessage(lRetVal) ;                
                // The handle is stored whatever the return code. The finalizer closes it only when
                // it is non-zero.
                m_hClassify  = hClassify ;

                if (lRetVal == 0)
                {
                    // On success the result level is set at once, so the inherited
                    // m_nCurResultLevel and the engine both hold OPT_RESULT_OUTPUT_MATRICES before
                    // any classification.
                    TOptions rOptions = new TOptions();
                    rOptions.ResultLevel = (int) OptionResultLevel.OPT_RESULT_OUTPUT_MATRICES;
                    SetOptions(rOptions) ;
                }
                return lRetVal ;
            }
            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public long olcCloseClassifier()
        {
            if (m_hModule != 0)
            {               
                uint funcptr = GetProcAddress(m_hModule,"olcCloseClassifier");                
                // The return code goes to the caller without being passed to GetErrorMessage.
                return InvokeFunc(funcptr , m_hClassify) ;  //Invoking olcCloseClassifier()         
            }
            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public override unsafe long SetOptions(TOptions argOption)
        {
            // A fresh struct is sent instead of argOption. Only ResultLevel is taken from the
            // caller; the other fields set below are fixed.
            TOptions rOptions = new TOptions();

            if (m_hModule != 0 )
            {
                rOptions.ResultLevel =  argOption.ResultLevel ;                
                // Records the level in the inherited field even if the native call below fails.
                m_nCurResultLevel = rOptions.ResultLevel;
                rOptions.OutlierDetection = 0;                
                rOptions.VersionID = 3;
                rOptions.DoPretreatments = 1;

                uint funcptr = GetProcAddress (m_hModule,"olcSetOptions");            
                // The engine reads the struct through the address of this stack local during the
                // call. The return code is not passed to GetErrorMessage here.
                return InvokeFunc(funcptr ,m_hClassify ,&rOptions);                    
            }
            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/
        public override unsafe long GetOptions(ref TOptions options)
        {
            if (m_hModule != 0)
            {                       
                           uint funcptr = GetProcAddress (m_hModule,"olcGetOptions");            
           // Pins the caller's struct so the engine can fill it in place during the call.
           fixed (TOptions* pOptions = &options)
           {
                long lRetVal =  InvokeFunc(funcptr ,m_hClassify ,pOptions) ;
                GetErrorMessage(lRetVal) ;
                return lRetVal ;                
           }                    
            }

            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public override unsafe long SelectModelFile(string sModelFile)
        {
            // Refreshes m_nNoofModel before the loop. GetNumModels does its own m_hModule check.
            GetNumModels() ;            
            if (m_hModule != 0)
            {
                long lRetVal = 0 ;
                uint funcptr = GetProcAddress (m_hModule,"olcSelectModelFile");
                // Model numbers start at 1. With zero models the loop is skipped and lRetVal stays
                // 0.
                for (uint i = 1 ;i <= m_nNoofModel ; ++i)
                {                    
                    // The same file is selected for every model. Only the last iteration's return
                    // code survives the loop.
                    lRetVal = InvokeFunc(funcptr ,m_hClassify ,i ,sModelFile ) ;//Invoking olcSelectModelFile ;
                    // try to load and store the info also for all the components
                    // for further referance in the program
                    GetModelInfo( out m_rCurrentModelUsed , i) ;
                    GetErrorMessage(lRetVal) ;
                }
                // Set once the selection succeeds; a failed one leaves the flag as it was.
                if (lRetVal == DLL_OK)
                    m_bModelFileLoaded = true ;
                return lRetVal ;
            }
            return DLL_NOT_LOADED ;            
         }
        /*------------------------------------------------------------------*/
        
        public override long SetNumModels(int  nModelno)
        {
            if (m_hModule != 0)
            {
               
                uint funcptr = GetProcAddress (m_hModule,"olcSetNumModels");
                // The int is cast to uint for the native call. A negative value becomes a large
                // unsigned number.
                long lRetVal = InvokeFunc(funcptr ,m_hClassify , (uint) nModelno ) ;
                GetErrorMessage(lRetVal) ;
                return lRetVal ;                
              }
            return DLL_NOT_LOADED ;            
        }
        /*------------------------------------------------------------------*/

        public unsafe long GetNumModels()
        { 
            if (m_hModule != 0)
            {
                // The engine writes the model count into this unmanaged buffer; no models unless
                // it does.
                uint *pnModel = (uint *)System.Runtime.InteropServices.Marshal.AllocHGlobal(10) ;
                *pnModel = 0 ;
                uint funcptr = GetProcAddress (m_hModule,"olcGetNumModels");            
                
                long lRetVal = InvokeFunc(funcptr ,m_hClassify , pnModel ) ;
                // The count is read and stored before the return code is checked.
                m_nNoofModel = (int)*pnModel ;
                System.Runtime.InteropServices.Marshal.FreeHGlobal(( System.IntPtr) pnModel) ;
                GetErrorMessage(lRetVal) ;
                return lRetVal ;
            }
            return DLL_NOT_LOADED ;            
        }
        /*------------------------------------------------------------------*/

        public long InitFromModelFiles(uint nModelno)
        {
            if (m_hModule != 0)
            {
               

                uint funcptr = GetProcAddress (m_hModule,"olcInitFromModelFiles");            
                // Goes through the three-argument overload, passing the model number as the last
                // value.
                long lRetVal = InvokeFunc(funcptr ,m_hClassify , nModelno ) ;
                GetErrorMessage(lRetVal) ;
                return lRetVal ;
                
              }
            return DLL_NOT_LOADED ;            
        }
        /*------------------------------------------------------------------*/
         
        public override unsafe long GetSelectedModelFile(out string sSelectedModelFile)
        {
            sSelectedModelFile = "" ;
            if (m_hModule != 0)
            {

                // The buffer holds MAX_LABEL_LENGTH bytes, not characters, because the engine
                // writes ANSI text into it.
                char* pszBuf = (char *)System.Runtime.InteropServices.Marshal.AllocHGlobal(MAX_LABEL_LENGTH) ;
                uint funcptr = GetProcAddress (m_hModule,"olcGetModelFile");            
                // Asks for the file of model number m_nNoofModel, the last model. The engine must
                // write a null-terminated ANSI string of at most MAX_LABEL_LENGTH bytes; the path
                // reads as empty if the call fails.
                *pszBuf = '\0' ;
                long lRetVal = InvokeFunc(funcptr ,m_hClassify ,(uint) m_nNoofModel ,(void *) pszBuf ) ;
                // The string is copied into managed memory here, before the buffer is reused and
                // freed below.
                sSelectedModelFile = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(( System.IntPtr) pszBuf) ;

                GetErrorMessage(lRetVal) ;
                uint funcaddr1 = GetProcAddress(m_hModule,"olcSetMSCPath") ;
                // The same buffer, now holding the model file path, is passed to olcSetMSCPath.
                // Its return code is ignored.
                InvokeFunc(funcaddr1 , m_hClassify , pszBuf) ;
                // Freed only after both native calls have finished with it.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(( System.IntPtr) pszBuf) ;
                return lRetVal ;
            }
            return DLL_NOT_LOADED ;            
        }        
        /*------------------------------------------------------------------*/
        
        public override long SetCompsUsed(uint nComponentsUsed)
        {
            if (m_hModule != 0)
            {
               
                uint funcptr = GetProcAddress (m_hModule,"olcSetCompsUsed");            
                // Always passes model number 1 with the component count, using the four-argument
                // overload. The result skips GetErrorMessage.
                int lRetVal = InvokeFunc(funcptr ,m_hClassify ,1, nComponentsUsed ) ;
                return lRetVal ;                
              }
            return DLL_NOT_LOADED ;            
        }
        /*------------------------------------------------------------------*/

        public unsafe long GetModelInfo(out TModelInfo mi , uint nmodel )
        {
            TModelInfo rModelInfo = new TModelInfo();
            // Assigned before the handle check so the out parameter holds a default struct even
            // when DLL_NOT_LOADED is returned.
            mi = rModelInfo ;            
            if (m_hModule != 0)
            {
                uint funcptr = GetProcAddress (m_hModule,"olcGetModelInfo");                            
                long lRetVal = InvokeFunc(funcptr ,m_hClassify ,nmodel , &rModelInfo ) ; // Invoking olcGetModelInfo()
                GetErrorMessage(lRetVal) ;
                // Copies the filled local back to the caller after the call.
                mi = rModelInfo ;
                return lRetVal ;                                
            }
            return DLL_NOT_LOADED ;
        }
        
        /*------------------------------------------------------------------*/
        public void SetModelFileLoaded(bool bisLoaded)
        {
            // Lets callers set or clear the loaded state that getCurrentModelInfo checks, without
            // selecting a file.
            m_bModelFileLoaded = bisLoaded ;
        }
        /*------------------------------------------------------------------*/
        
        public override bool isModelFileLoaded()
        {
            return m_bModelFileLoaded ;
        }
        /*------------------------------------------------------------------*/
        
        public override long getCurrentModelInfo(out TModelInfo mi)
        {            
            // The default struct is what callers get on both error returns.
            mi = new TModelInfo() ;
            if (m_hModule != 0 )
            {
                if (m_bModelFileLoaded == true)
                {
                    // Returns the info cached by SelectModelFile, the last model in its loop,
                    // without calling the engine.
                    mi = m_rCurrentModelUsed ;
                    return DLL_OK ;
                }
                return DLL_NO_MODEL_LOADED ;
            }
            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public override unsafe long GetXVarName(uint nVarNo , out string sXVarName )
        {
            // When the library is loaded this returns 0 with an empty name for any nVarNo.
            // getXVarNames therefore yields one empty string per X variable.
            sXVarName = "" ;
            if (m_hModule != 0)
            {
                return 0 ;
            }
            return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public override long GetYVarName(uint nVarNo , out string sYVarName)
        {
            // Behaves like GetXVarName: 0 and an empty name once the library is loaded.
            sYVarName = "" ;
            if (m_hModule != 0)
            {
                return 0 ;
            }
            return DLL_NOT_LOADED ;
        }        
        /*------------------------------------------------------------------*/

        public override unsafe long Classify(float[] aData , uint nPredictVars)
        {
            if (m_hModule != 0)
            {                
                // One block holds a 12-byte header followed by the values. For 5 predictors it is
                // 12 + 5*4 = 32 bytes.
                TMatrix *pXVar = (TMatrix *)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)(TMATRIX_OFFSET + nPredictVars *4 )) ;
                // aData points just past the header into the same block, so freeing pXVar releases
                // the data as well.
                pXVar->aData = (float *)((byte*)pXVar  + TMATRIX_OFFSET);
                float *pData = pXVar->aData;
                // The input is sent as a single row of nPredictVars columns in one plane.
                pXVar->NumColumns= nPredictVars;
                pXVar->NumPlanes = 1 ;
                pXVar->NumRows = 1;                
                // Reads exactly nPredictVars values from aData. The array must hold at least that
                // many.
                for (int i =0 ;i < nPredictVars ; ++i)
                {
                    *pData = aData[i];
                    pData++;
                }
                uint funcptr = GetProcAddress (m_hModule,"olcClassify");            
                long lRetVal = InvokeFunc(funcptr ,m_hClassify ,pXVar) ;

                GetErrorMessage(lRetVal) ;
                // The block is freed after the call returns, once the engine no longer needs the
                // input.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(( System.IntPtr) pXVar) ;
                return lRetVal ;                 
              }
            return DLL_NOT_LOADED ;                                  
        }
        /*------------------------------------------------------------------*/

        public override unsafe long SetResultFilter(string sXVars ,string sYVars ,string sSamples ,string sComps)
        {

          if (m_hModule != 0)
          {
              // The X-variable filter is sent first, then the sample filter, then the number of
              // components when one is given. The first call that fails ends the method and
              // returns that code. The engine keeps its own copy, so each range array is freed
              // after its call.
              uint funcptr = GetProcAddress (m_hModule,"olcSetResultFilter");
              // Each filter is built by ParseFilter. With "ALL" it has no range array, and
              // FreeHGlobal on a zero pointer does nothing.
              TFilter filter;
              ParseFilter(out filter , sXVars , FilterTypes.FT_XVARS);
              long lRetVal;

              lRetVal = InvokeFunc(funcptr, m_hClassify ,&filter);
              System.Runtime.InteropServices.Marshal.FreeHGlobal(( System.IntPtr) filter.aRanges) ;
              if (lRetVal != 0)
              {
	              GetErrorMessage(lRetVal);
	              return lRetVal;
              }
              ParseFilter(out filter , sSamples ,FilterTypes.FT_SAMPLES);
              lRetVal = InvokeFunc(funcptr ,m_hClassify ,&filter);
              System.Runtime.InteropServices.Marshal.FreeHGlobal(( System.IntPtr) filter.aRanges) ;
              if (lRetVal != 0)
              {
	              GetErrorMessage(lRetVal) ;
	              return lRetVal ;
	          }
              // Trim makes a blank or whitespace-only string skip the component filter. A
              // non-numeric value makes int.Parse throw FormatException.
              sComps = sComps.Trim();
              if (sComps != "")
              {
                  // A component filter carries the number itself in Setting.
                  filter = new TFilter();
                  filter.FilterType = (uint) FilterTypes.FT_COMPSUSED;
                  filter.Setting = int.Parse(sComps);
                  if ((lRetVal = InvokeFunc(funcptr ,m_hClassify ,&filter)) != 0)
                  {
                      GetErrorMessage(lRetVal);
                      return lRetVal;
                  }
              }
              // Reached only when every filter call returned 0.
              return 0;
          }
          return DLL_NOT_LOADED ;
        }

        /*------------------------------------------------------------------*/

        

        public override unsafe long GetResultFilter(out string sXVar ,out string sYVar ,out string sSamp ,out string sComp)
        {

          // All outputs start empty, so an early error return leaves the remaining strings empty.
          sXVar = sYVar = sSamp = sComp = "" ;
          if (m_hModule != 0)
          {

              uint funcptr = GetProcAddress (m_hModule,"olcGetResultFilter");                            
              TFilter rTFilter;
              TFilter* pTFilter;
              // Starts out pointing at a local struct. The address of the pointer is passed so the
              // engine can write back the filter it holds.
              pTFilter = &rTFilter;

              long lRetVal;
              
              if ((lRetVal = InvokeFunc(funcptr, m_hClassify , (uint)FilterTypes.FT_XVARS , (void *)&pTFilter)) != 0)
              {
	              GetErrorMessage(lRetVal);
	              return lRetVal;
	          }
	          // Reads the filter through whatever pointer the engine left in pTFilter after the
	          // call.
	          sXVar = FilterToString(pTFilter);
              // The Y-variable filter is not queried. It is always reported as "ALL".
              sYVar = "ALL";
              if ((lRetVal = InvokeFunc(funcptr,m_hClassify, (uint)FilterTypes.FT_SAMPLES, (void *)&pTFilter)) != 0)
              {
	              GetErrorMessage(lRetVal);
	              return lRetVal;
              }
              sSamp = FilterToString(pTFilter);
              // The component count comes from the cached model info, not from the engine's
              // filter.
              sComp = m_rCurrentModelUsed.CompsOpt.ToString() ;
	          return DLL_OK;
          }
          return DLL_NOT_LOADED ;
        }
        /*------------------------------------------------------------------*/

        public override unsafe long GetResultMatrix(MatrixID mId ,out ResultMatrix rResultMatrix)
        {
            ResultMatrix res = new ResultMatrix();
            
            if (m_hModule != 0)
            {    
               
                uint funcptr = GetProcAddress (m_hModule,"olcGetResultMatrix");                                            

                TMatrix *pResMatrix;
                // The engine returns a pointer to its own matrix through the address of
                // pResMatrix. This method never frees it.
                long lRetVal = InvokeFunc(funcptr ,m_hClassify ,(uint)mId ,(void *)&pResMatrix ) ;
                GetErrorMessage(lRetVal) ;
                // On failure, such as no classification yet, the error comes back with an empty
                // result and the pointer is not read.
                if (lRetVal != 0)
                {
                    rResultMatrix = res ;
                    return lRetVal ;
                }

                res.nRows= pResMatrix->NumRows;
                res.nColumns = pResMatrix->NumColumns;
                res.nPlanes = pResMatrix->NumPlanes;
                // The values are read from the 12 bytes past the header, not through the aData
                // field. For 2 rows and 3 columns that is 6 floats starting at byte 12.
                float *pMatrixData = (float *)((byte*)pResMatrix + TMATRIX_OFFSET) ;

                // Only the display name depends on mId. The copy below is the same for every
                // matrix.
                switch (mId)
                {
                     case MatrixID.MID_SI:
	                    res.sMatrixName = "Si";
	                    break;
                    case MatrixID.MID_S0:
                        res.sMatrixName = "S0";
	                    break;                    
                    case MatrixID.MID_SI_S0:	                    
                        res.sMatrixName = "Si/S0";
	                    break;                    
                    case MatrixID.MID_MODPOWER:
                        res.sMatrixName = "ModPower";
	                    break;                        
                    case MatrixID.MID_DISCRPOWER:	
	                    res.sMatrixName = "DiscrPower";
	                    break;                        
                    case MatrixID.MID_MDISTANCE:	
	                    res.sMatrixName = "ModelDistance";
	                    break;
                    case MatrixID.MID_MEMBERS:	
	                    res.sMatrixName = "Members";
	                    break;                        
                    case MatrixID.MIDOFFSET_HICLASS:		
	                    res.sMatrixName = "OffsetHi";
	                    break;                        
                    case MatrixID.MIDOFFSET_MODELDIST:		
	                    res.sMatrixName = "OffsetModelDist";
	                    break;
                    case MatrixID.MIDOFFSET_TAICLASS:
	                    res.sMatrixName = "OffsetTai";
                        break;                    
                    default:
	                    res.sMatrixName = "Invalid Matrix Name";
	                    break;
                }

                try
                {                
                // Sized rows * columns * planes. For 2 x 3 x 4 that is 24 floats.
                res.arrfResult = new float[res.nColumns * res.nRows * res.nPlanes]; 
                }
                catch(Exception)
                {
                    // A failed allocation is reported to the user in a message box instead of
                    // being thrown.
                    MessageBox.Show("Classification cannot possible","Unscrambler-Online");
                }

                UInt32 nTotalResValues = 0;

                // Both branches copy the values in the order they lie in memory: plane by plane,
                // row by row, column by column within a row.
                if (pResMatrix->NumPlanes > 1)
                {
                for (int k = 0; k < pResMatrix->NumPlanes; k++)
			        for (int i = 0; i < pResMatrix->NumRows; i++)
				        for (int j = 0; j < pResMatrix->NumColumns; j++)
                        {                            
                            res.arrfResult[nTotalResValues] = *pMatrixData;
					        pMatrixData++;
                            nTotalResValues++ ;
				        }
                    
                }
                else
                {
                   // With a single plane only rows and columns are walked. For 2 x 3 the six
                   // values land at indexes 0..5.
                   nTotalResValues = 0;
                   for (int i = 0; i < pResMatrix->NumRows; i++)
				    {
					    for (int j = 0; j < pResMatrix->NumColumns; j++)
					    {
                            res.arrfResult[nTotalResValues] = *pMatrixData;
					        nTotalResValues++;
					        pMatrixData++; 
					    }
                    }
                }
                rResultMatrix = res ;                
                return DLL_OK;
              }
            rResultMatrix = res ;            
            return DLL_NOT_LOADED ;                
        }
        /*------------------------------------------------------------------*/
        public override uint GetModule()
        {
        	// Returns the classifier handle m_hClassify, not the library handle m_hModule.
        	return m_hClassify;
        }
        
        /*------------------------------------------------------------------*/
        public override string getCalibrationMethod()
        {
            // Uses the cached model info, so the result reflects the last SelectModelFile. Before
            // any selection it is the struct's default value.
            CalibrationMethod calmethod = (CalibrationMethod)m_rCurrentModelUsed.CalMethod;

            string sCalMethod ;
            switch (calmethod)
            {
                case CalibrationMethod.CALMETHOD_MLR:
                    sCalMethod = "MLR";
                    break;
                case CalibrationMethod.CALMETHOD_PCA:
                    sCalMethod = "PCA";
                    break;
                case CalibrationMethod.CALMETHOD_PCR:
                    sCalMethod = "PCR";
                    break;
                case CalibrationMethod.CALMETHOD_PLS1:
                    sCalMethod = "PLS1";
                    break;
                case CalibrationMethod.CALMETHOD_PLS2:
                    sCalMethod = "PLS2";
                    break;
                default:
                    // Values outside the five known methods give this text rather than an error.
                    sCalMethod = "Unknown Calibration Method!";
                    break;
            }
            return sCalMethod;
        }
        /*------------------------------------------------------------------*/
        public override long getXVarNames(out string[] AsXVarNames)
        {
            // Sized from the cached NumXVars. The engine numbers variables from 1, so name i goes
            // to index i-1.
            string[] sbuf = new string[this.m_rCurrentModelUsed.NumXVars] ;
            long lRetVal =0;
            for (uint i = 1; i <= m_rCurrentModelUsed.NumXVars; ++i)
            {
                lRetVal = GetXVarName(i ,out sbuf[i-1]);
	            if (lRetVal != 0)
                {
                    // The first nonzero code stops the loop and discards any names already read.
                    AsXVarNames = new string[0] ;
                    return lRetVal;
                }
            }
            AsXVarNames = sbuf ;
            return DLL_OK;
        }
        /*------------------------------------------------------------------*/

        public override long getYVarNames(out string[] AsYVarNames)
        {            
            string[] sbuf = new string[this.m_rCurrentModelUsed.NumYVars] ;
            long lRetVal =0;
            for (uint i = 1; i <= m_rCurrentModelUsed.NumYVars; ++i)
            {
                lRetVal = GetYVarName(i ,out sbuf[i-1]);
	            if (lRetVal != 0)
                {
                    // Unlike getXVarNames, this one also passes the failing code to
                    // GetErrorMessage.
                    GetErrorMessage(lRetVal) ;
                    AsYVarNames = new string[0] ;
                    return lRetVal;
                }
            }
            AsYVarNames = sbuf ;
            return DLL_OK;
        }

        /*------------------------------------------------------------------*/

        private unsafe void ParseFilter(out TFilter filter , string sFilter, FilterTypes type)
        {
            TFilter t_filter = new TFilter();

            t_filter.FilterType = (uint) type;
            // NumRanges is 1 even for "ALL", but no range array is allocated then.
            t_filter.NumRanges = 1;
            // The comparison is exact and case-sensitive. Only "ALL" itself selects FS_ALL.
            if (sFilter ==  "ALL")
            {
                t_filter.Setting = FS_ALL;
                filter = t_filter;
                return;
            }
            t_filter.Setting = FS_RANGES;
            // Any other string must be a single integer. For "5" the one range gets StartElement 5
            // and EndElement -1, and int.Parse throws on anything else.
            t_filter.aRanges = (TRange *)System.Runtime.InteropServices.Marshal.AllocHGlobal( sizeof(TRange) * (int)t_filter.NumRanges);
            t_filter.aRanges[0].StartElement = int.Parse(sFilter) ;
            t_filter.aRanges[0].EndElement = -1 ;
            filter = t_filter;
            return ;
        }

        /*------------------------------------------------------------------*/

        public override unsafe string FilterToString(TFilter *pFilter)
        {
            UInt32 i, n;
            TRange *pTRange;
            string sFilt = "";
            string sTmp = "";

            n = pFilter->NumRanges;			
            // A component filter carries its count in Setting, so it is returned before NumRanges
            // or the ranges are used.
            if (pFilter->FilterType == (uint) FilterTypes.FT_COMPSUSED)
            {
	           return pFilter->Setting.ToString();
            }
            if (pFilter->Setting == FS_ALL)
            {
	           return "ALL";
            }

            if (pFilter->Setting == FS_RANGES)
            {			
                // Each range becomes its start number alone when start equals end, otherwise
                // "start-end", joined with commas. Ranges (1,1) and (3,7) give "1,3-7".
                for (i = 0; i < n; i++)
                {
                    pTRange = pFilter->aRanges + i ;               
                    if (pTRange->StartElement == pTRange->EndElement)
                        sTmp = pTRange->StartElement.ToString() ;                        
                    else
                        sTmp = pTRange->StartElement + "-" + pTRange->EndElement ;                        
                    if (i != 0)
                        sFilt += ',';
                    sFilt += sTmp;
                }				
                return sFilt;
            }			
            // Reached when Setting is neither FS_ALL nor FS_RANGES.
            return "Internal Error";
        }
        /*------------------------------------------------------------------*/

        public Oluc32Dll(string rootDirectory)
        {
            // The library path is rootDirectory followed by a backslash and the file name, so
            // rootDirectory should not end with a separator.
            string szDllName = rootDirectory + "\\OLUC32.dll";
            if (m_hModule != 0)
                FreeLibrary(m_hModule) ;
            // The library is loaded from the given root directory.
            m_hModule = LoadLibrary(szDllName);            
            // Opens a classifier straight after loading. If LoadLibrary returned 0 this gives
            // DLL_NOT_LOADED, and every later call does too.
            olcOpenClassifier();
            
        }

        /// <summary>
        /// Cleans up when the object is collected. The classifier is closed before FreeLibrary
        /// because closing calls into the library being freed.
        /// </summary>
        ~Oluc32Dll()
        {
            if (m_hModule != 0)
            {
                if (m_hClassify != 0)
                    this.olcCloseClassifier();
                
                FreeLibrary(m_hModule) ;
               
            }            
       }
    }

} // namespace OLUPSysTray END
