using System.Runtime.InteropServices;


using System.Windows.Forms;


namespace PollingConfig
{
	// ***************************************************************************
	// P/Invoked Olux.dll - olpc library



	public class Olux
	{
		// DEFINES

		const int	MAX_LABEL_LENGTH	= 500; // max size for a label
		/// <summary>
		/// The three uint fields before aData take 4 bytes each, so the first data element sits 3 x
		/// 4 = 12 bytes into a TMatrix.
		/// </summary>
		const uint	TMATRIX_OFFSET		= 12; // offset of 1st data element in TMatrix struct
		public const int	FS_ALL				= -1;
		public const int	FS_RANGES			= 0;
		/// <summary>
		/// This is a sentinel, not a measurement. Test for it by exact equality before using a
		/// value in arithmetic.
		/// </summary>
		public const float	MISSING				= -9.973e23f; // module sets this for missing values

		/// <summary>
		/// These values lie outside ErrorCode, so GetErrorMessage shows nothing for them.
		/// </summary>
		public static int DLL_OK					= 0;
		public static int DLL_NOT_LOADED			= 4001;
		public static int DLL_NO_MODEL_LOADED		= 4002;

		/// <summary>
		/// These are static, so one load flag is shared by every Olux instance.
		/// </summary>
		public static bool OLUPmodelfileload = false;
		public static bool OLUCmodelfileload = false;

		//----- Error Codes

		public enum ErrorCode
		{
			/// <summary>
			/// Every default virtual method below returns 0, so an override that is not replaced
			/// reports success.
			/// </summary>
			OLX_OK							= 0, // this is NOT really error, but result 'OK'
			OLXERR_INTERNAL					= 1, // bug: index boundries, etc. - IS.0 violation
			OLXERR_OUTOFHANDLES				= 2, // system OR process handle table full
			OLXERR_OUTOFMEMORY				= 3, // explicit allocation function failed
			OLXERR_OUTOFRANGE				= 4, // good index but selects item not in picture
			OLXERR_VERSION					= 9, // error in interface version requested
			OLXERR_BADHANDLE				= 10, // invalid or unknown handle specified
			OLXERR_NULL_POINTER				= 11, // required pointer param. is NULL
			OLXERR_INVALID_VALUE			= 12, // a function parameter has a bad value
			OLXERR_RESLEVEL_RANGE			= 13, // resulting level out of range
			OLXERR_VALUE_COUNT				= 14, // wrong number of values in TMatrix
			OLXERR_NUM_COLUMNS				= 15, // number of columns in matrix is wrong
			OLXERR_NUM_ROWS					= 16, // number of rows in matrix is wrong
			OLXERR_NUM_PLANES				= 17, // number of planes in matrix is wrong
			OLXERR_TRUNCATED				= 20, // value truncated because string was too long
			OLXERR_UNDEFINED				= 21, // returned value for a Query function
			OLXERR_NO_MODEL					= 22, // no model file loaded

			OLXERR_FILE_TYPE				= 30, // bad format in mod file (ex: wrong type)
			OLXERR_FILE						= 31, // couldn't find/open, etc.

			OLXERR_PREDICTION				= 40, // classify, predict
			OLXERR_PRETREATMENTS			= 41, // not supported (add to list below!)
			OLXERR_PRETREATSSGOLAY			= 42, // not supported (add to list below!)
			OLXERR_PRETREATNORRIS			= 43, // not supported (add to list below!)
			OLXERR_PRETREATDSGOLAY			= 44, // not supported (add to list below!)
			OLXERR_PRETREATMSC				= 45, // not supported (add to list below!)
			OLXERR_PRETREATBASE				= 46, // not supported (add to list below!)
			OLXERR_PRETREATEMSC				= 47, // EMSC Pretreatment (add to list below!)
			OLXERR_EMSC_NOT_AVAILABLE		= 48, // EMSC Pretreatment to report to the user (add to list below!)
			OLXERR_NO_MSCMODEL				= 49, // MSC  not applied to MSC model
			OLXERR_NO_EMSCMODEL				= 50, // EMSC not applied to EMSC model
			OLXERR_MODEL_LOG_ENTRIES		= 51, // cannot apply model made with log entries

			OLXERR_MICRO_MODEL				= 52,

			// liceneese 
			OLXERR_LIC_NOT_FOUND			= 500, // missing/invalid liceneese
			OLXERR_LIC_INVALID				= 501,
			OLXERR_SYS_DATE_CHANGED			= 502,
			OLXERR_LIC_EXPIRED				= 503,
			OLXERR_LIC_OLD_VER				= 504,


			OLXERR_NOT_SUPPORTED		= 999 // Model file not supported !
		};

		// calibration methods available
		// NOTE: This list must match the corresponding enumerated values in
		//		 the CalMethod field of the ModelInfo struct.
		public enum CalibrationMethod
		{
			CALMETHOD_PCA  = 1, // Principal Component Analysis (PCA)
			CALMETHOD_PCR  = 2, // Principle Component Regression
			CALMETHOD_PLS1 = 3, // Projection to Latent Structure (PLS)
			CALMETHOD_PLS2 = 4, // Projection to Latent Structure using PLS 2
			CALMETHOD_MLR  = 5  // No longer supported after 5.5
		};

		//----- Matrix ID numbers

		public enum MatrixID
		{
			MID_RESXVALTOT		= 12,		// actual ("RAW") residual, totals
			MID_RESXVALSAMP		= 20,		// "RAW", adjusted/by Vars in Samples
			MID_TAI				= 30,		// T2 value Test-Sample-Inlier
			MID_HI				= 33,		// Hotelling's T2 stat Influence
			MID_EIX				= 37,		// Influence of Residual /New for v5.0!!!
			MID_YPREDICTED		= 86,		// predicted y-values
			MID_YDEVIATION		= 87,		// predicted deviations in y-values

			/// <summary>
			/// MID_MDISTANCE and MID_MODELDISTANCE share the value 97, so they compare equal and
			/// cannot both appear as cases in one switch.
			/// </summary>
			MID_MDISTANCE		= 97,		// model distances (if model has classes '75)
			MID_S0				= 92,		// S0    (Classification)
			MID_SI				= 93,		// SI    (Classification)
			MID_SI_S0			= 94,		// SI/S0 (Classification)
			MID_MODPOWER		= 95,		// modelling power (Classification)
			MID_DISCRPOWER		= 96,		// discriminating power (Classification)
			MID_MODELDISTANCE	= 97,		// model distance (Classification)

			MID_MEMBERS			= 104,		// membership for classification models (Classification)

			/// <summary>
			/// Each per-class range spans 100 IDs from its base to its limit; for example 1000
			/// through 1099 for model distances.
			/// </summary>
			MIDOFFSET_MODELDIST	= 1000,		// base for model distances (Classification)
			MIDLIMIT_MODELDIST	= 1099,		// end of range modeldistance matrixId are div by 10 within the range (Classification)

			MIDOFFSET_TAICLASS	= 1100,		// base for residual outlier flags by Class (Classification)
			MIDLIMIT_TAICLASS	= 1199,

			MIDOFFSET_HICLASS	= 1200,		// base for leverages outlier flags by Class (Classification)
			MIDLIMIT_HICLASS	= 1299		// end of range 
		};


		//-----Filter
		public enum FilterTypes
		{
			FT_SAMPLES	= 1, // filter type for samples
			FT_XVARS	= 2, // filter type for Xvariables
			FT_YVARS	= 3, // filter type for Yvariables
			FT_COMPSUSED	= 4  // numbers of model components to be used in prediction
		};

		// Structures:

		// This definition of the TRange struct must match the ITRange in ICM.IDL.

		public struct TRange
		{
			/// <summary>
			/// This is passed to native code through TFilter.aRanges, so field order and types must
			/// not change.
			/// </summary>
			public int	StartElement;
			public int	EndElement;
		}


		// This definition of the TFilter struct must match the ITFilter in ICM.IDL.

		public struct TFilter
		{
			/// <summary>
			/// The layout must match the native definition exactly because the struct goes through
			/// a pointer. The aRanges pointer is expected to cover NumRanges elements.
			/// </summary>
			public uint	FilterType;
			public int	Setting;
			public uint	NumRanges;
			public unsafe TRange* aRanges;

		}

		public struct TMatrix
		{
			/// <summary>
			/// The field order sets the byte offsets that TMATRIX_OFFSET relies on. Data length is
			/// expected to be NumColumns x NumRows x NumPlanes floats.
			/// </summary>
			public uint NumColumns;
			public uint NumRows;
			public uint NumPlanes;
			public unsafe float* aData;
		}

		public struct TOptions
		{
			/// <summary>
			/// This is passed by pointer to the native side, so the ushort widths and the order
			/// must stay as they are.
			/// </summary>
			public uint VersionID;
			public ushort ResultLevel;
			public ushort OutlierDetection;
			public ushort DoPretreatments;
		}



		public class ResultMatrix
		{
			public string	sMatrixName;
			public uint		nColumns;
			public uint		nRows;
			public uint		nPlanes;
			/// <summary>
			/// Starts empty rather than null, so a default ResultMatrix can be read with no null
			/// check.
			/// </summary>
			public float[]	arrfResult = new float[0];
		}

		public struct TModelInfo
		{
			/// <summary>
			/// CalMethod is compared against CalibrationMethod values, which start at 1. A zeroed
			/// struct therefore matches no method.
			/// </summary>
			public uint VersionID;
			public uint CalMethod;
			public uint CompsUsed;
			public uint CompsOpt;
			public uint NumComps;
			public uint NumXVars;
			public uint NumYVars;
			public uint NumUsedXVars;		// excluding deleted but including those not used
			public uint NumUsedYVars;		// excluding deleted but including those not used
			public uint NumTotalXVars;		// including deleted (such that var. indices don't change)
			public uint NumUsedTotalXVars;	// excluding deleted but including those not used
			public uint NumPretreatmentVars;
		}


		public ushort	m_nCurResultLevel;
		
		bool m_bModelFileLoaded					= false;
		
		/// <summary>
		/// Handles and procedure addresses are stored as uint, which holds a pointer only in a
		/// 32-bit process.
		/// </summary>
		private uint m_hModule					= 0; 
			// handle to module, latest loaded Dll...changes when model is loaded
		private TModelInfo m_rCurrentModelUsed;

		~Olux()
		{
		}

		// Functions:


		public virtual unsafe long olpcFree( void* pMem )
		{
			return 0;
		}

		public virtual long SetOptions( TOptions argOption )
		{
			return 0;
		}
		public virtual long GetOptions( ref TOptions options )
		{
			return 0;
		}

		public virtual long SelectModelFile( string sModelFile)
		{
			return 0;
		}

		public virtual long SetNumModels(int nModelno)
		{
			return 0;
		}
		public virtual long GetSelectedModelFile( out string sSelectedModelFile)
		{
			// The default hands back null, so callers must check for it before using the name.
			sSelectedModelFile = null;
			return 0;
		}


		public virtual long SetCompsUsed(uint nComponentsUsed)
		{
			return 0; 
		}
		public virtual long GetModelInfo(out TModelInfo mi)
		{
			// The default returns an all-zero model info together with a success code.
			mi = new TModelInfo();
			return 0;
		}

		public virtual bool isModelFileLoaded()
		{
			return false;
		}


		public virtual long getCurrentModelInfo(out TModelInfo mi)
		{
			mi = new TModelInfo();
			return 0;
		}

		public virtual long GetXVarName(uint nVarNo, out string sXVarName)
		{
			sXVarName = null;
			return 0;
		}
		public virtual long GetYVarName( uint nVarNo, out string sYVarName)
		{	
			sYVarName = null;
			return 0;
		}

		public virtual long Predict(float[] aData, uint nPredictVars)
		{
			return 0;
		}
		public virtual long Classify(float[] aData, uint nPredictVars)
		{
			return 0;
		}


		// Resultant filter setting 

		public virtual long SetResultFilter(string sXVars, string sYVars, string sSamples, string sComps)
		{
			return 0;
		}

		public virtual long GetResultFilter(out string sXVar, out string sYVar, out string sSamp, out string sComp)
		{
			sXVar	= null;
			sYVar	= null;
			sSamp	= null;
			sComp	= null;
			return 0;
		}

		public virtual unsafe string FilterToString(TFilter* pFilter)
		{
			return null;
		}


		// Result matrix read

		public virtual long GetResultMatrix(MatrixID mId, out ResultMatrix rResultMatrix)
		{
			// The default result has a null name and an empty data array, with all sizes 0.
			rResultMatrix = new ResultMatrix();
			return 0;
		}


		// DLL load

		public virtual uint GetModule()
		{
			return 0;
		}

		public virtual string getCalibrationMethod()
		{
			return null;
		}

		public virtual long getXVarNames(out string[] AsXVarNames)
		{
			AsXVarNames = null;
			return 0;

		}

		public virtual long getYVarNames(out string[] AsYVarNames)
		{
			AsYVarNames = null;
			return 0;

		}


		public void GetErrorMessage(long nErrorCode)
		{
			// Casting a long to this enum does not throw. Codes with no case below, such as
			// OLX_OK, OLXERR_NO_MODEL, DLL_NOT_LOADED and DLL_NO_MODEL_LOADED, show no message at
			// all.
			ErrorCode nError = (ErrorCode) nErrorCode;
			switch(nError)
			{
				case ErrorCode.OLXERR_BADHANDLE:
					MessageBox.Show("Bad/unknown handle specified","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_FILE:
					MessageBox.Show("Error during file I/O","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_FILE_TYPE:
					MessageBox.Show("Bad file type specified","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_INTERNAL:
					MessageBox.Show("Internal error (bug?)","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_INVALID_VALUE:
					MessageBox.Show("Parameter value not valid","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_NULL_POINTER:
					MessageBox.Show("A required pointer param. was NULL ","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_NUM_COLUMNS:
					MessageBox.Show("The number of Variables do not match","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_NUM_PLANES:
					MessageBox.Show("Incorrect # planes in matrix ","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_NUM_ROWS:
					MessageBox.Show("Incorrect # rows in matrix","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_OUTOFHANDLES:
					MessageBox.Show("Cannot create object handle ","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_OUTOFMEMORY:
					MessageBox.Show("Not enough memory available","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_OUTOFRANGE:
					MessageBox.Show("Indexing outside valid range","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_PREDICTION:
					MessageBox.Show("Calc. failure during prediction","Unscrambler-Online");
					break;
				// All of these codes share one message.
				case ErrorCode.OLXERR_PRETREATBASE:
				case ErrorCode.OLXERR_PRETREATDSGOLAY:
				case ErrorCode.OLXERR_PRETREATMSC:
				case ErrorCode.OLXERR_PRETREATNORRIS:
				case ErrorCode.OLXERR_PRETREATMENTS:
					MessageBox.Show("Pre-Treatments not supported","Unscrambler-Online");
					break;
				// This case is kept separate from the group above but shows the same text,
				// differing only in case.
				case ErrorCode.OLXERR_PRETREATSSGOLAY:
					MessageBox.Show("Pre-Treatments not Supported","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_RESLEVEL_RANGE:
					MessageBox.Show("Result level value too high or low","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_TRUNCATED:
					MessageBox.Show("Number/string was truncated to fit","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_UNDEFINED:
					MessageBox.Show("Required setting/value undefined","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_VALUE_COUNT:
					MessageBox.Show("Wrong number of values received","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_VERSION:
					MessageBox.Show("Incorrect version number","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_LIC_INVALID:
					MessageBox.Show("License is invalid","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_LIC_EXPIRED:
					MessageBox.Show("License has expired","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_LIC_NOT_FOUND:
					MessageBox.Show("License not found","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_LIC_OLD_VER:
					MessageBox.Show("License old version","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_SYS_DATE_CHANGED:
					MessageBox.Show("System date changed","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_NOT_SUPPORTED:
					MessageBox.Show(" Model file not supported ","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_EMSC_NOT_AVAILABLE:
					MessageBox.Show("EMSC Pre-treatment presently not supported","Unscrambler-Online");
					break;
				case ErrorCode.OLXERR_MICRO_MODEL:
					MessageBox.Show("Classification can not be performed with micro model files","Unscrambler-Online");
					break;
			}
		}
		//----- PInvoked environment

		[DllImport("kernel32")] 
		private static extern uint LoadLibrary( [MarshalAs(UnmanagedType.LPStr)]string LibFileName); 
		[DllImport("kernel32")] 
		private static extern bool FreeLibrary(uint hLibModule); 

		/// <summary>
		/// The procedure name is marshalled as an 8-bit ANSI string. The address it returns is the
		/// funcptr argument of InvokeFunc.
		/// </summary>
		[DllImport( "kernel32", CharSet=CharSet.Ansi )]
		private static extern uint GetProcAddress (uint m_hModule, string lpProcName );

		/// <summary>
		/// Every overload calls the same native export, and the overload is picked from the
		/// argument types. Adding an overload changes which one a call binds to when the arguments
		/// convert implicitly.
		/// </summary>
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, void* pMem);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint *phOlup32);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern int InvokeFunc( uint funcptr, uint hOlup32);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, TOptions* pOptions);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern int InvokeFunc( uint funcptr, uint hOlup32, [MarshalAs(UnmanagedType.LPStr)]string sModelFile);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, char* psModelFile);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern int InvokeFunc( uint funcptr, uint hOlup32, uint nCompsUsed);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, TModelInfo *pModelInfo);
		/// <summary>
		/// nBufSize is a ushort, so the buffer size passed must stay below 65536. MAX_LABEL_LENGTH
		/// at 500 fits.
		/// </summary>
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, uint nVarNo, char *pszBuf, ushort nBufSize);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, TMatrix* pTMatrix);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, TFilter* pTFilter);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, uint nFilterRequest, void* pTFilter);
		[DllImport("Invoke", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc( uint funcptr, uint hOlup32, uint nMatrixID, TMatrix *MatrixInfo);
	}
}
