/*
 * Loads Olup32.dll from a given directory, opens one predictor in the constructor, and forwards
 * each public call to an engine export. Each export is found by name with GetProcAddress and
 * called through an InvokeFunc overload from the Invoke library. Every engine call shares the
 * module handle m_hModule and the predictor handle m_hPred, and most methods return DLL_NOT_LOADED
 * when m_hModule is zero. A successful SelectModelFile caches the model info, which
 * getCurrentModelInfo, getCalibrationMethod and the variable-name lists read back. Results come
 * from GetResultMatrix after Predict, and the finalizer closes the predictor and frees the
 * library.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PollingConfig;

namespace OLUPSysTray
{
	/// <summary>
	/// This class wraps the Olup32.dll predictor so that it is callable from .NET applications.
	/// </summary>
	public class Olup32Dll : Olux
	{
		#region Private Members
		/// <summary>
		/// Byte size of the unmanaged buffers that receive the selected model file name and
		/// variable names. GetXVarName and GetYVarName also pass it to the engine as the buffer
		/// size.
		/// </summary>
		private const Int32 MAX_LABEL_LENGTH = 500;
		private const uint TMATRIX_OFFSET = 12;			// Offset in bytes to the first float element in a TMatrix Structre
		
		/// <summary>
		/// Filled by olpOpenPredictor. It is passed as the first engine argument on every call
		/// except olpOpenPredictor2, and GetModule returns it.
		/// </summary>
		public UInt32 m_hPred;				// Predictor handle
		/// <summary>
		/// Zero when LoadLibrary failed. The guard in most methods tests this handle, not m_hPred.
		/// </summary>
		private UInt32 m_hModule;			// Handle to dll 
		/// <summary>
		/// Copy of the engine's model info, taken only after a successful SelectModelFile. Until
		/// then it is a default struct, so NumXVars and NumYVars are zero.
		/// </summary>
		private TModelInfo m_rCurrentModelUsed;
		/// <summary>
		/// Set true only by a successful SelectModelFile. Nothing in this class sets it back to
		/// false.
		/// </summary>
		private bool m_bModelFileLoaded;
		#endregion

		#region Win32 API calls
		/// <summary>
		/// Module and procedure handles are held as UInt32 values and passed back unchanged to
		/// FreeLibrary, GetProcAddress and InvokeFunc.
		/// </summary>
		[DllImport("kernel32")]
		private static extern UInt32 LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string LibFileName);

		[DllImport("kernel32")]
		private static extern bool FreeLibrary(uint hLibModule);

		[DllImport("kernel32", CharSet=CharSet.Ansi)] 
		private static extern UInt32 GetProcAddress(UInt32 m_hModule, string lpProcName);
		#endregion
		
		#region Win32 Invoke API calls

		/// <summary>
		/// Each overload matches one argument shape of an engine export. The first argument is the
		/// address from GetProcAddress and the rest are forwarded. C# picks the overload from the
		/// argument types, so a call with a new argument shape needs its own declaration here.
		/// </summary>
		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, void* pMem);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 *phOlup32);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, TOptions *pOptions);

		/// <summary>
		/// Used by SelectModelFile and SetMscPath. The string is marshalled as an ANSI C string.
		/// </summary>
		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, [MarshalAs(UnmanagedType.LPStr)] string sModelFile);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, char *psModelFile);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, UInt32 nCompsUsed);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, TModelInfo *pModelInfo);
		
		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, UInt32 nVarNo, char *pszBuf, UInt16 nBufSize);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, TMatrix *pTMatrix);

		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, TFilter *pTFilter);

		/// <summary>
		/// GetResultFilter and GetResultMatrix both resolve to this overload, because any pointer
		/// converts to void*. Each passes the address of a local pointer, which the engine can set.
		/// </summary>
		[DllImport("Invoke", CharSet=CharSet.Ansi)] 
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, UInt32 nFilterRequest, void *pTFilter);

		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		unsafe private static extern Int32 InvokeFunc(UInt32 funcptr, UInt32 hOlup32, UInt32 nMatrixID, TMatrix *MatrixInfo);
		#endregion

		#region Public Methods
		/// <summary>
		/// Gives a block the engine allocated back to the engine. GetResultMatrix uses it for the
		/// result matrix. This method does not test m_hModule first.
		/// </summary>
		public unsafe Int64 olpFree ( void* pMem )
		{ 
			UInt32 func = GetProcAddress(m_hModule, "olpFree");
			Int64 retval = InvokeFunc(func, m_hPred, pMem);
			return retval;
		}

		/// <summary>
		/// Calls the olpOpenPredictor2 export, which writes the new handle through &amp;hPred.
		/// hPred starts at 0, and m_hPred is stored whatever the return code is.
		/// </summary>
		public unsafe Int64  olpOpenPredictor ()
		{
			UInt32 hPred = 0;
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpOpenPredictor2");
				Int64 retval = InvokeFunc(func, &hPred);
				GetErrorMessage( retval );
				m_hPred = hPred;
				return retval;
			}
			return DLL_NOT_LOADED;
		}
		
		public Int64 olpClosePredictor ()
		{ 
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpClosePredictor");
				Int64 retval = InvokeFunc(func, m_hPred);
				return retval;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Only ResultLevel is taken from argOption, and the other option fields are fixed here.
		/// m_nCurResultLevel is updated before the engine call, so it changes even if olpSetOptions
		/// fails.
		/// </summary>
		public override unsafe Int64 SetOptions (TOptions argOption)
		{
			TOptions options = new TOptions();
			if( m_hModule != 0 )
			{
				options.ResultLevel = argOption.ResultLevel;
				m_nCurResultLevel = options.ResultLevel;
				options.OutlierDetection = 1;		// OUTLIER_ON (1)
				options.VersionID = 3;				// Unscrambler Online Version
				options.DoPretreatments = 1;
				UInt32 func = GetProcAddress(m_hModule, "olpSetOptions");
				Int64 retval = InvokeFunc( func, m_hPred, &options );
				return retval;
			}
			return DLL_NOT_LOADED;
		}

		public override unsafe Int64 GetOptions ( ref TOptions options )
		{
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetOptions");
				Int64 retval;
				// The caller's struct is pinned for the call, so the engine writes straight into
				// the ref variable.
				fixed( TOptions* pOptions = &options )
				{
					retval = InvokeFunc(func, m_hPred, pOptions);
					GetErrorMessage( retval );
				}
				return retval;
			}
			return DLL_NOT_LOADED;
		}

		public override Int64 SelectModelFile(string sModelFile)
		{
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpSelectModelFile");
				Int64 retval = InvokeFunc( func, m_hPred, sModelFile );
				GetErrorMessage( retval );
				// The model info is cached right after a successful selection. getCurrentModelInfo,
				// getCalibrationMethod and the variable name lists all read this cached copy
				// instead of asking the engine again.
				if( retval == DLL_OK )
				{
					GetModelInfo( out m_rCurrentModelUsed );
					m_bModelFileLoaded = true;
				}
				return retval;
			}
			return DLL_NOT_LOADED;
		}
            
		// Gets the name of the model file loaded.  Always verify that the model file is loaded
		// before making a call to this function (isModelFileLoaded function in this class)
		public override Int64 GetSelectedModelFile(out string sSelectedModelFile)
		{
			sSelectedModelFile = "";
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetSelectedModelFile");

				unsafe
				{
					// The buffer is MAX_LABEL_LENGTH bytes. This call passes no buffer size to the
					// engine.
					Char* pszBuf = (Char *)Marshal.AllocHGlobal(MAX_LABEL_LENGTH);	// Allocate the memory
					// The name reads as empty if the call fails.
					*pszBuf = '\0';
					Int64 retval = InvokeFunc(func, m_hPred, pszBuf);
					GetErrorMessage( retval );
					// Read as an ANSI string up to the first zero byte. The buffer is then freed
					// before returning.
					sSelectedModelFile = Marshal.PtrToStringAnsi((IntPtr)pszBuf);
					Marshal.FreeHGlobal((IntPtr)pszBuf);
					return retval;
				}
			}
			return DLL_NOT_LOADED;
		}

		public override Int64 SetCompsUsed ( UInt32 nComponentsUsed )
		{
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpSetCompsUsed");
				Int64 retval = InvokeFunc( func, m_hPred, nComponentsUsed );
				return retval;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// mi gets a default struct first so the out parameter is set on every path, and on
		/// DLL_NOT_LOADED the caller receives that default. SelectModelFile calls this to fill its
		/// cache.
		/// </summary>
		public override unsafe Int64 GetModelInfo(out TModelInfo mi)
		{
			TModelInfo tMI = new TModelInfo();
			mi = tMI;
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetModelInfo");
				Int64 retval = InvokeFunc( func, m_hPred, &tMI );
				GetErrorMessage( retval );
				mi = tMI;
				return retval;
			}
			return DLL_NOT_LOADED;
		}
		
		public override bool isModelFileLoaded ()
		{
			return m_bModelFileLoaded;
		}
		
		/// <summary>
		/// Answers from the cached copy without calling the engine. It returns DLL_NO_MODEL_LOADED
		/// until SelectModelFile has succeeded.
		/// </summary>
		public override Int64 getCurrentModelInfo(out TModelInfo mi) 
		{
			mi = new TModelInfo();
			if( m_hModule != 0 )
			{
				if( m_bModelFileLoaded )
				{
					mi = m_rCurrentModelUsed;
					return DLL_OK;
				}
				else
					return DLL_NO_MODEL_LOADED;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// getXVarNames passes nVarNo starting at 1. The engine gets the buffer together with its
		/// size, and the string is read and the buffer freed before the return code goes back.
		/// </summary>
		public override unsafe Int64 GetXVarName(UInt32 nVarNo, out string sXVarName)
		{ 
			sXVarName = "";
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetXVarName");
				unsafe
				{
					Char* pszBuf = (Char *)Marshal.AllocHGlobal( MAX_LABEL_LENGTH );
					Int64 retval = InvokeFunc( func, m_hPred, nVarNo, pszBuf, (UInt16)MAX_LABEL_LENGTH );
					GetErrorMessage( retval );
					sXVarName = Marshal.PtrToStringAnsi((IntPtr) pszBuf);
					Marshal.FreeHGlobal((IntPtr)pszBuf);
					return retval;
				}
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Works like GetXVarName, but calls the olpGetYVarName export.
		/// </summary>
		public override unsafe Int64 GetYVarName(UInt32 nVarNo, out string sYVarName)
		{ 
			sYVarName = "";
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetYVarName");
				unsafe
				{
					Char* pszBuf = (Char *)Marshal.AllocHGlobal( MAX_LABEL_LENGTH );
					Int64 retval = InvokeFunc(func, m_hPred, nVarNo, pszBuf, (UInt16)MAX_LABEL_LENGTH );
					GetErrorMessage( retval );
					sYVarName = Marshal.PtrToStringAnsi((IntPtr) pszBuf);
					Marshal.FreeHGlobal((IntPtr)pszBuf);
					return retval;
				}
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Passes the path as an ANSI string to the olpSetMSCPath export. This return code is not
		/// passed to GetErrorMessage.
		/// </summary>
		public Int64 SetMscPath( string strMscPath )
		{
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpSetMSCPath");
				Int64 retval = InvokeFunc( func, m_hPred, strMscPath );
				return retval;
			}
			return DLL_NOT_LOADED;
		}

		public override unsafe Int64 Predict (Single[] aData, UInt32 nPredictVars) 
		{
			unsafe
			{
				if( m_hModule != 0 )
				{
					// Builds a one-row, one-plane TMatrix in a single unmanaged block. aData
					// points TMATRIX_OFFSET bytes into that block, where the floats are copied.
					// For nPredictVars = 4 the block is 12 + 4*4 = 28 bytes. The first
					// nPredictVars elements of aData are read, so the array must hold at least
					// that many. The block is freed once olpPredict returns.
					TMatrix *pMatrix = (TMatrix*)Marshal.AllocHGlobal((int)(TMATRIX_OFFSET + (nPredictVars * sizeof(Single))));
					
					pMatrix->aData = (Single*) ((byte*)pMatrix + TMATRIX_OFFSET);
					Single* pData = pMatrix->aData;
					pMatrix->NumColumns = nPredictVars;
					pMatrix->NumPlanes = 1;
					pMatrix->NumRows = 1;
						
					for(int i = 0; i < nPredictVars; ++i, ++pData )
					{
						*pData = aData[i];
					}
				
					UInt32 func = GetProcAddress(m_hModule, "olpPredict");
					Int64 retval = InvokeFunc( func, m_hPred, pMatrix );
					GetErrorMessage( retval );
				
					Marshal.FreeHGlobal((IntPtr)pMatrix);
					return retval;
				}
				return DLL_NOT_LOADED;
			}
		}

		/// <summary>
		/// ParseFilter accepts each of sXVars, sYVars and sSamples only as the exact text "ALL" or
		/// as a single integer. Int32.Parse throws on anything else. sComps may be blank to skip
		/// the component filter, but it must not be null because Trim is called on it.
		/// </summary>
		public override unsafe Int64 SetResultFilter (string sXVars, string sYVars, string sSamples, string sComps )
		{
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpSetResultFilter");
				TFilter filter;
				Int64 retval;
				ParseFilter(out filter, sXVars, FilterTypes.FT_XVARS);
				// Each filter type is sent in its own call, the number of components only when one
				// is given. The first nonzero return stops the sequence, so any later filters are
				// not sent. The engine keeps its own copy, so each range array is freed after its
				// call.
				retval = InvokeFunc(func, m_hPred, &filter);
				// For "ALL", ParseFilter allocates no range and aRanges stays a zero pointer,
				// which FreeHGlobal ignores.
				Marshal.FreeHGlobal((IntPtr)filter.aRanges);
				if( retval != 0 )
				{
					return retval;
				}
				ParseFilter(out filter, sYVars, FilterTypes.FT_YVARS);
				retval = InvokeFunc(func, m_hPred, &filter);
				Marshal.FreeHGlobal((IntPtr)filter.aRanges);
				if( retval != 0 )
				{
					return retval;
				}
				ParseFilter(out filter, sSamples, FilterTypes.FT_SAMPLES);
				retval = InvokeFunc(func, m_hPred, &filter);
				Marshal.FreeHGlobal((IntPtr)filter.aRanges);
				if( retval != 0 )
				{
					return retval;
				}
				sComps = sComps.Trim();
				if( sComps != "" )
				{
					// The component filter carries the number itself in Setting.
					filter = new TFilter();
					filter.FilterType = (UInt32)FilterTypes.FT_COMPSUSED;
					filter.Setting = Int32.Parse(sComps);
					if(( retval = InvokeFunc(func, m_hPred, &filter)) != 0 )
					{
						return retval;
					}
				}
				return DLL_OK;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Asks for the four filters in order: X variables, Y variables, samples, then components.
		/// Each one is turned into text by FilterToString. The first nonzero return stops the
		/// sequence, leaving the later outputs as empty strings.
		/// </summary>
		public override unsafe Int64 GetResultFilter (out string sXVar, out string sYVar, out string sSamp, out string sComp)
		{
			sXVar = sYVar = sSamp = sComp = "";
			if( m_hModule != 0 )
			{
				Int64 retval;
				UInt32 func = GetProcAddress(m_hModule, "olpGetResultFilter");
				TFilter filter;
				TFilter* pFilter = &filter;
				if(( retval = InvokeFunc( func, m_hPred, (UInt32)FilterTypes.FT_XVARS, &pFilter)) != 0 )
				{
					return retval;
				}
				sXVar = FilterToString( pFilter );
				if(( retval = InvokeFunc( func, m_hPred, (UInt32)FilterTypes.FT_YVARS, &pFilter)) != 0 )
				{
					return retval;
				}
				sYVar = FilterToString( pFilter );
				if(( retval = InvokeFunc( func, m_hPred, (UInt32)FilterTypes.FT_SAMPLES, &pFilter)) != 0 )
				{
					return retval;
				}
				sSamp = FilterToString( pFilter );
				if(( retval = InvokeFunc( func, m_hPred, (UInt32)FilterTypes.FT_COMPSUSED, &pFilter)) != 0 )
				{
					return retval;
				}
				sComp = FilterToString( pFilter );
				return DLL_OK;
			}
			return DLL_NOT_LOADED;
		}
	
		/// <summary>
		/// Copies an engine-owned result block into a managed ResultMatrix, labels it by mId and
		/// hands the block back with olpFree. With the library not loaded, the caller gets an empty
		/// ResultMatrix.
		/// </summary>
		public override unsafe Int64 GetResultMatrix ( MatrixID mId, out ResultMatrix rResultMatrix )
		{
			ResultMatrix returnMatrix = new ResultMatrix();
			if( m_hModule != 0 )
			{
				UInt32 func = GetProcAddress(m_hModule, "olpGetResultMatrix");
				TMatrix *pTMatrix;
				
				// The engine allocates the result block and writes its address into pTMatrix. That
				// block goes back to the engine through olpFree further down, not through
				// FreeHGlobal.
				Int64 retval = InvokeFunc( func, m_hPred, (UInt32) mId, &pTMatrix );
				GetErrorMessage( retval );
				// On failure, such as no prediction yet, the error comes back with an empty result
				// and the block is neither read nor freed.
				if( retval != 0 )
				{
					rResultMatrix = returnMatrix;
					return retval;
				}
				returnMatrix.nRows = pTMatrix->NumRows;
				returnMatrix.nColumns = pTMatrix->NumColumns;
				returnMatrix.nPlanes = pTMatrix->NumPlanes;
				// The floats are read at TMATRIX_OFFSET bytes into the block, not through the
				// block's aData field.
				Single *pSingle = (Single*) ((byte*)pTMatrix + TMATRIX_OFFSET);
				
				switch( mId )
				{
					case MatrixID.MID_RESXVALSAMP:
						returnMatrix.sMatrixName = "ResXValSamp";
						break;
					case MatrixID.MID_RESXVALTOT:
						returnMatrix.sMatrixName = "ResXValTot";
						break;
					case MatrixID.MID_TAI:
						returnMatrix.sMatrixName = "Scores";
						break;
					case MatrixID.MID_EIX:
						returnMatrix.sMatrixName = "X-Residuals";
						break;
					case MatrixID.MID_HI:
						returnMatrix.sMatrixName = "Leverages";
						break;	
					case MatrixID.MID_YDEVIATION:
						returnMatrix.sMatrixName = "Y-Deviation";
						break;
					case MatrixID.MID_YPREDICTED:
						returnMatrix.sMatrixName = "Y-Predicted";
						break;
					default:
						returnMatrix.sMatrixName = "Invalid Matrix Name";
						break;
				}
				try
				{
					// The length is the product of the three dimensions. For 2 planes of 1 row by
					// 3 columns that is 6.
					returnMatrix.arrfResult = new float[returnMatrix.nColumns * returnMatrix.nRows * returnMatrix.nPlanes];
				}
				catch( IOException )
				{
					returnMatrix.sMatrixName = "Invalid Matrix Name";
				}
				uint count;
				// Both branches copy in the same order: planes, then rows, then columns. Element
				// (p, r, c) therefore lands at index (p*NumRows + r)*NumColumns + c. With 2 planes
				// of 1 row by 3 columns, indices 0-2 come from plane 0 and 3-5 from plane 1. The
				// single-plane branch only leaves out the plane loop.
				if( pTMatrix->NumPlanes > 1 )
				{
					count =0;
					for( int i=0; i < pTMatrix->NumPlanes; i++)
					{
						for(int j=0; j < pTMatrix->NumRows; j++)
						{
							for(int k=0; k < pTMatrix->NumColumns; k++)
							{
								returnMatrix.arrfResult[ count ] = *pSingle;
								pSingle++;
								count++;
							}
						}
					}
				}
				else
				{
					count = 0;
					for(int j=0; j < pTMatrix->NumRows; j++)
					{
						for(int k=0; k < pTMatrix->NumColumns; k++)
						{
							returnMatrix.arrfResult[ count ] = *pSingle;
							count++;
							pSingle++;
						}
					}
				}
				olpFree( pTMatrix );
				rResultMatrix = returnMatrix;
				return DLL_OK;
			}
			rResultMatrix = returnMatrix;
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Reads the cached model info without calling the engine. Before any successful
		/// SelectModelFile it maps the default CalMethod value.
		/// </summary>
		public override string getCalibrationMethod()
		{
			CalibrationMethod nCalMethod = (CalibrationMethod)m_rCurrentModelUsed.CalMethod;
			switch( nCalMethod )
			{
				case CalibrationMethod.CALMETHOD_MLR:
					return "MLR";
				case CalibrationMethod.CALMETHOD_PCA:
					return "PCA";
				case CalibrationMethod.CALMETHOD_PCR:
					return "PCR";
				case CalibrationMethod.CALMETHOD_PLS1:
					return "PLS1";
				case CalibrationMethod.CALMETHOD_PLS2:
					return "PLS2";
				default:
					return "Unknown Calibration Method!";
			}
		}

		/// <summary>
		/// Fetches names 1 to NumXVars from the cached model info into indices 0 to NumXVars-1.
		/// With NumXVars = 3, GetXVarName(1), (2) and (3) fill entries 0, 1 and 2. On the first
		/// failing call the output becomes an empty array and that code is returned. With no model
		/// selected the count is 0, so the result is empty. It also sets the shared
		/// Olux.OLUPmodelfileload flag before any engine call.
		/// </summary>
		public override Int64 getXVarNames(out string[] AsXVarNames)
		{
			Olux.OLUPmodelfileload = true;
			string[] asXVarNames = new string[m_rCurrentModelUsed.NumXVars];
			Int64 retval = DLL_OK;
			for(UInt32 i = 1; i <= m_rCurrentModelUsed.NumXVars; ++i )
			{
				if(( retval = GetXVarName( i, out asXVarNames[i-1])) != 0 )
				{
					AsXVarNames = new string[0];
					return retval;
				}		
			}
			AsXVarNames = asXVarNames;
			return DLL_OK;
		}
		
		/// <summary>
		/// Works like getXVarNames for the Y variables, but does not set Olux.OLUPmodelfileload.
		/// </summary>
		public override Int64 getYVarNames(out string[] AsYVarNames)
		{
			string[] asYVarNames = new string[m_rCurrentModelUsed.NumYVars];
			Int64 retval = DLL_OK;
			for(UInt32 i = 1; i <= m_rCurrentModelUsed.NumYVars; ++i )
			{
				if(( retval = GetYVarName( i, out asYVarNames[i-1])) != 0 )
				{
					AsYVarNames = new string[0];
					return retval;
				}		
			}
			AsYVarNames = asYVarNames;
			return DLL_OK;
		}
		#endregion		
		
		#region Private Methods

		/// <summary>
		/// Builds a filter with NumRanges set to 1. The exact, case-sensitive text "ALL" gives
		/// FS_ALL and no range block. Any other text must parse as an integer and becomes one
		/// FS_RANGES range that starts there, with EndElement -1. For "7" that is a single TRange
		/// of start 7 and end -1. The caller frees aRanges after sending the filter.
		/// </summary>
		private unsafe void ParseFilter(out TFilter filter, string sFilter, FilterTypes type )
		{
			TFilter tmpFilter = new TFilter();
			tmpFilter.FilterType = (UInt32)type;
			tmpFilter.NumRanges = 1;
			if(sFilter == "ALL" )
			{
				tmpFilter.Setting = FS_ALL;
				filter = tmpFilter;
				return;
			}
			else
			{
				tmpFilter.Setting = FS_RANGES;
			}

			tmpFilter.aRanges = (TRange*)Marshal.AllocHGlobal(sizeof(TRange) * (int)tmpFilter.NumRanges);
			tmpFilter.aRanges->StartElement = Int32.Parse(sFilter);
			tmpFilter.aRanges->EndElement = -1;
			
			filter = tmpFilter;
			return;
		}
		
		/// <summary>
		/// A components filter returns its Setting number, and FS_ALL returns "ALL". For FS_RANGES,
		/// each range is written as "n" when start equals end and as "start-end" otherwise, joined
		/// by commas. Ranges {1,1} and {3,5} give "1,3-5". Any other Setting returns "Internal
		/// Error".
		/// </summary>
		unsafe public override string FilterToString( TFilter* pFilter )
		{
			UInt32 i;
			TRange *pRange;
			string sFilter = "";
			string sRange = "";
			
			UInt32 nNumRanges = pFilter->NumRanges;
			if( pFilter->FilterType == (UInt32)FilterTypes.FT_COMPSUSED ) 
			{
				return ( pFilter->Setting.ToString() );
			}
			if( pFilter->Setting == FS_ALL ) return "ALL";
			if( pFilter->Setting == FS_RANGES )
			{
				for( i=0; i < nNumRanges; i++ )
				{
					pRange = pFilter->aRanges + i;
					if( pRange->StartElement == pRange->EndElement )
					{
						sRange = pRange->StartElement.ToString();
					}
					else
					{
						sRange = pRange->StartElement.ToString() + "-" + pRange->EndElement.ToString();
					}
					if( i != 0 ) sFilter += ',';
					sFilter += sRange;
				}
				return sFilter;
			}
			return "Internal Error";
		}

		public Olup32Dll(string rootDirectory)
		{ 
			// The library is loaded from the given root directory.
			string dllPath = rootDirectory + "\\Olup32.dll";

			if( m_hModule != 0 )
				FreeLibrary(m_hModule);

			// A failed LoadLibrary leaves m_hModule zero, so olpOpenPredictor and most later calls
			// return DLL_NOT_LOADED.
			m_hModule = LoadLibrary(dllPath);
			olpOpenPredictor();
		}

		/// <summary>
		/// Runs when the garbage collector finalizes the object. It closes the predictor only if a
		/// handle was obtained, then releases the library.
		/// </summary>
		~Olup32Dll()
		{
			if( m_hModule != 0 )
			{
				if( m_hPred != 0 )
				{
					olpClosePredictor(); 
				}
				FreeLibrary(m_hModule);
			}
		}
		#endregion

		/// <summary>
		/// Returns the predictor handle.
		/// </summary>
		/// <returns></returns>
		public override UInt32 GetModule()
		{
			return m_hPred;
		}
	}
}
