/*
 * Wraps a native classifier library that is loaded at run time. Calls look up an export by name
 * with GetProcAddress and run it through InvokeFunc in Invoke.Dll, passing the classifier handle.
 * The constructor loads the library and opens a classifier, which also sets result level 4 through
 * SetOptions. The finalizer closes the classifier and frees the library. Model state is shared
 * through m_nNoofModel (filled by GetNumModels), m_rCurrentModelUsed (filled during
 * SelectModelFile) and m_bModelFileLoaded, which the model-info, filter, calibration and
 * variable-name methods read. Classify sends one row of data in an unmanaged matrix, and
 * GetResultMatrix copies result matrices back into managed arrays.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PollingConfig
{
    public class Oluc32Dll : Olux
    {
        /// <summary>
        /// Size in bytes of the unmanaged buffer that GetSelectedModelFile lends to the library for
        /// the model path.
        /// </summary>
        const int MAX_LABEL_LENGTH	= 500;

        /// <summary>
        /// Set by olcOpenClassifier even when the open fails; the finalizer closes the classifier
        /// only when this is nonzero.
        /// </summary>
        private uint	m_hClassify;			/* handle to classify data */
        private uint	m_hModule;				/* handle to OLUC32.DLL */
        /// <summary>
        /// Bytes of matrix header that come before the float data: Classify writes its data at this
        /// offset and GetResultMatrix reads from it, so 5 variables take 12 + 5*4 = 32 bytes.
        /// </summary>
        private const uint TMATRIX_OFFSET = 12;

        /// <summary>
        /// Holds the info of the last model read in SelectModelFile's loop, which is the
        /// highest-numbered model; GetResultFilter, getCurrentModelInfo, getCalibrationMethod and
        /// the variable-name methods read it.
        /// </summary>
        private Olux.TModelInfo m_rCurrentModelUsed;
        /// <summary>
        /// Set true by a successful SelectModelFile or directly through SetModelFileLoaded;
        /// getCurrentModelInfo checks it.
        /// </summary>
        public bool m_bModelFileLoaded;
        /// <summary>
        /// Filled by GetNumModels; SelectModelFile loops from 1 to this count and
        /// GetSelectedModelFile asks for the path of model number this count.
        /// </summary>
        public int m_nNoofModel;


	  	/// <summary>
	  	/// Returns the module handle as a uint, or zero when the library cannot be loaded.
	  	/// </summary>
	  	[DllImport("kernel32.Dll")]
		private static extern uint LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string LibFileName);

		[DllImport("kernel32.Dll")]
		private static extern bool FreeLibrary(uint hLibModule);

		/// <summary>
		/// Returns zero when the module has no export with this name.
		/// </summary>
		[DllImport("kernel32.Dll", EntryPoint="GetProcAddress", CharSet = CharSet.Ansi)]
		private static extern uint GetProcAddress (uint m_hModule, string lpProcName);
		
		/// <summary>
		/// In each overload the first argument is the export address. In the others the second is
		/// the classifier handle; the uint* overload instead takes the address that receives a new
		/// handle.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, Olux.TMatrix* pTMatrix);
		/// <summary>
		/// Used by SetResultFilter to pass one filter at a time.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, Olux.TFilter* pTFilter);
		/// <summary>
		/// Used by GetResultFilter, GetResultMatrix and GetSelectedModelFile: a request or model
		/// number, then a pointer that the library reads or writes.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nFilterRequest, void* pTFilter);
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nMatrixID, Olux.TMatrix* MatrixInfo);
		/// <summary>
		/// Used by olpcFree and by GetNumModels, which passes the address where the model count is
		/// written.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, void* pMem);
		/// <summary>
		/// Used by olcCloseClassifier, which needs only the handle.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32);
		/// <summary>
		/// Used by SetOptions and GetOptions.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, Olux.TOptions* pOptions);
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint* phOlup32);
		/// <summary>
		/// Used by SelectModelFile; the path is marshalled as an ANSI string.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint modelno,[MarshalAs(UnmanagedType.LPStr)]string sModelFile);
		/// <summary>
		/// Used by GetSelectedModelFile to hand the path buffer to olcSetMSCPath.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, char* psModelFile);
		/// <summary>
		/// Used by SetNumModels and InitFromModelFiles, which pass a count or model number.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nCompsUsed);
		/// <summary>
		/// Used by GetModelInfo, which passes the model number and a struct to fill.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint modelno, Olux.TModelInfo* pModelInfo);
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, uint nModelno, uint nVarNo, char* pszBuf, ushort nBufSize);
		/// <summary>
		/// Used by SetCompsUsed: a model number followed by a component count.
		/// </summary>
		[DllImport("Invoke.Dll", CharSet=CharSet.Ansi)]
		private static extern int InvokeFunc(uint funcptr, uint hClassify, uint nModelno, uint nComponentsUsed);

		/// <summary>
		/// Passes pMem to the export olcFree together with the classifier handle, and returns its
		/// code widened to long.
		/// </summary>
		public override unsafe long olpcFree(void* pMem)
		{
			uint	funcptr;

			funcptr = 	GetProcAddress(m_hModule, "olcFree");
			return InvokeFunc(funcptr, m_hClassify, pMem);
		}

		/// <summary>
		/// The library writes the new handle into a local variable whose address is passed in, and
		/// that handle is stored even on failure. On success, SetOptions applies result level 4.
		/// The value returned is the open call's code, not the SetOptions code.
		/// </summary>
		public unsafe long olcOpenClassifier()
		{
			uint		funcptr;
			uint		nhClassify = 0;
			int			hr;
			Olux.TOptions	argOption;
			if (m_hModule != 0)
			{
				funcptr = GetProcAddress(m_hModule, "olcOpenClassifier2");
				hr = InvokeFunc(funcptr, &nhClassify);
				GetErrorMessage (hr);
				m_hClassify = nhClassify;

				if(hr==0)
				{
					argOption = new Olux.TOptions();
					argOption.ResultLevel = 4;
					SetOptions(argOption);
				}

				return hr;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Returns the library's code; m_hClassify keeps its value afterwards.
		/// </summary>
		public long olcCloseClassifier()
		{
			uint funcptr;
			if (m_hModule != 0)
			{
				funcptr = GetProcAddress(m_hModule, "olcCloseClassifier");
				return InvokeFunc(funcptr, m_hClassify);
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Only ResultLevel is taken from argOption. Outlier detection is off, version is 3 and
		/// pretreatments are on regardless of argOption. m_nCurResultLevel is updated before the
		/// library call, so it changes even if the call is rejected.
		/// </summary>
		public override unsafe long SetOptions(Olux.TOptions argOption)
		{
			Olux.TOptions  loptions = default(Olux.TOptions);

			if (m_hModule != 0)
			{
				loptions.ResultLevel = argOption.ResultLevel;
				this.m_nCurResultLevel = loptions.ResultLevel;
				loptions.OutlierDetection = 0;
				loptions.VersionID = 3;
				loptions.DoPretreatments = 1;
				uint funcptr;
				
				funcptr = GetProcAddress(m_hModule, "olcSetOptions");
				return InvokeFunc(funcptr, m_hClassify, &loptions);
			}
			return DLL_NOT_LOADED;

		}
		/// <summary>
		/// Pins the caller's struct with fixed so that the library fills it in place.
		/// </summary>
		public override unsafe long GetOptions(ref Olux.TOptions options)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				long ret;
				
				funcptr = GetProcAddress(m_hModule, "olcGetOptions");
				fixed(Olux.TOptions* pOptions = &options)
				{
					ret = InvokeFunc(funcptr, m_hClassify, pOptions);
					GetErrorMessage (ret);
				}
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Refreshes the model count first, then selects the same file for each model 1..N and
		/// reads that model's info right after. With N = 3 only the code for i = 3 decides the
		/// result and the loaded flag. With N = 0 the loop does not run, ret stays 0 and the flag
		/// is set.
		/// </summary>
		public override long SelectModelFile(string sModelFile)
		{
			this.GetNumModels();

			if (m_hModule != 0)
			{
				long ret = 0;
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcSelectModelFile");

				for(uint i = 1;i<=this.m_nNoofModel;i++)
				{
					ret = 	InvokeFunc(funcptr, m_hClassify, i,sModelFile);	
					this.GetModelInfo(out this.m_rCurrentModelUsed, i);
					this.GetErrorMessage (ret);
				}

				// Set once the selection succeeds; a failed one leaves the flag as it was.
				if (ret == DLL_OK)
					m_bModelFileLoaded = true;
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		public override long SetNumModels(int nModelno)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcSetNumModels");

				long ret = InvokeFunc(funcptr, m_hClassify, (uint)nModelno);
				GetErrorMessage(ret);

				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Uses a 10-byte unmanaged block of which the first 4 bytes hold the uint count. The count
		/// is copied into m_nNoofModel before the block is freed.
		/// </summary>
		public unsafe long GetNumModels()
		{
			if (m_hModule != 0)
			{
				uint* pNoOfModel = (uint*)System.Runtime.InteropServices.Marshal.AllocHGlobal(10);
				// No models unless the library writes its count.
				*pNoOfModel = 0;
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcGetNumModels");

				long ret = InvokeFunc(funcptr, m_hClassify, (void*)pNoOfModel);
				this.m_nNoofModel = (int)(*pNoOfModel);
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)pNoOfModel);
				GetErrorMessage(ret);
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		public long InitFromModelFiles(uint nModelno)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcInitFromModelFiles");

				long ret = InvokeFunc(funcptr, m_hClassify, nModelno);
				GetErrorMessage(ret);
				return ret;
			}
			return DLL_NOT_LOADED;
		}


		/// <summary>
		/// Asks for the path of model number m_nNoofModel, so a prior GetNumModels (run by
		/// SelectModelFile) decides which model is queried. The same buffer is then passed to
		/// olcSetMSCPath. The returned code comes from olcGetModel File alone; the olcSetMSCPath
		/// result is discarded.
		/// </summary>
		public override unsafe long GetSelectedModelFile(out string sSelectedModelFile)
		{
			sSelectedModelFile = "";
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcGetModelFile");

				char* pszBuf = (char*)System.Runtime.InteropServices.Marshal.AllocHGlobal(MAX_LABEL_LENGTH);
				// The path reads as empty if the call fails.
				*pszBuf = '\0';
				long ret = InvokeFunc(funcptr, m_hClassify, (uint)this.m_nNoofModel, (void*)pszBuf);
				GetErrorMessage (ret);
				sSelectedModelFile = System.Runtime.InteropServices.Marshal.PtrToStringAnsi((System.IntPtr)pszBuf);

				uint funcptr1 = GetProcAddress(m_hModule, "olcSetMSCPath");
				InvokeFunc(funcptr1, m_hClassify, pszBuf);
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)pszBuf);

				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Always addresses model number 1 and returns the code without calling GetErrorMessage.
		/// </summary>
		public override long SetCompsUsed(uint nComponentsUsed)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcSetCompsUsed");

				int ret = InvokeFunc(funcptr, m_hClassify, 1u, nComponentsUsed);
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// mi is assigned before the module check, so it holds an empty struct on every path that
		/// does not reach the library.
		/// </summary>
		public unsafe long GetModelInfo(out Olux.TModelInfo mi, uint nmodel)
		{
			Olux.TModelInfo mi1 = new Olux.TModelInfo();
			mi = mi1;
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcGetModelInfo");

				long ret = InvokeFunc(funcptr, m_hClassify, nmodel, &mi1);
				GetErrorMessage(ret);
				mi = mi1;
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Lets callers set the flag outside SelectModelFile, for example when a model was chosen
		/// by other means.
		/// </summary>
		public void SetModelFileLoaded(bool bisLoaded)
		{
			this.m_bModelFileLoaded = bisLoaded;
		}

		public override bool isModelFileLoaded()
		{
			return m_bModelFileLoaded;
		}

		/// <summary>
		/// Reads only the cached info and makes no library call. DLL_NOT_LOADED takes precedence
		/// over DLL_NO_MODEL_LOADED.
		/// </summary>
		public override long getCurrentModelInfo(out Olux.TModelInfo mi)
		{
			mi = new Olux.TModelInfo();
			if (m_hModule != 0)
			{
				if (this.m_bModelFileLoaded)
				{
					mi = this.m_rCurrentModelUsed;
					return DLL_OK;
				}
				else
				{
					return DLL_NO_MODEL_LOADED;
				}
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Makes no library call: with the library loaded it returns 0 and an empty name, so
		/// getXVarNames yields NumXVars empty strings.
		/// </summary>
		public override long GetXVarName (uint nVarNo, out string sXVarName)
		{
            sXVarName = "";
			if (m_hModule != 0)
			{	
                return 0;
			}
   			return DLL_NOT_LOADED;
		}


		/// <summary>
		/// Like GetXVarName: returns 0 and an empty name when the library is loaded.
		/// </summary>
		public override long GetYVarName (uint nVarNo, out string sYVarName)
		{
			sYVarName = "";
			if (m_hModule != 0)
			{
                return 0;
			}
   			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Builds a 1-row, 1-plane matrix with nPredictVars columns in one block, with the header
		/// first and the floats after it. aData must hold at least nPredictVars values. The block
		/// is freed after the call, and results are fetched later through GetResultMatrix.
		/// </summary>
		public override unsafe long Classify(float[]aData, uint nPredictVars)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr = GetProcAddress(this.m_hModule, "olcClassify");

				// allocate space for matrix and data
				Olux.TMatrix* rXMatrix=(Olux.TMatrix*)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)TMATRIX_OFFSET + (int)(nPredictVars*4));
				// The header's data pointer points into the same allocation, just past the 12-byte
				// header.
				rXMatrix->aData = (float*)((byte*)rXMatrix + TMATRIX_OFFSET);
				float* pData = rXMatrix->aData;

				// fill in the Matrix header
				rXMatrix->NumColumns = nPredictVars;
				rXMatrix->NumPlanes = 1;
				rXMatrix->NumRows = 1;

				// fill in the data
				for (int i=0; i<(int)nPredictVars; i++)
				{
					*pData = aData[i];
					pData++;
				}

				long ret = InvokeFunc(funcptr, m_hClassify, rXMatrix);
				GetErrorMessage (ret);
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)rXMatrix);
				return ret;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// For "ALL", ParseFilter leaves aRanges null, and FreeHGlobal on a zero pointer does
		/// nothing.
		/// </summary>
		public override unsafe long SetResultFilter(string sXVars, string sYVars, string sSamples, string sComps)
		{
			if (m_hModule != 0)
			{
				uint funcptr;
				funcptr = GetProcAddress(this.m_hModule, "olcSetResultFilter");

				// X variables are set first, then samples, then the number of components when one
				// is given. The first nonzero code is reported and returned at once. The library
				// keeps its own copy, so each range array is freed after its call.
				Olux.TFilter argFilter;
				
				// set the XVariables
				this.ParseFilter(out argFilter, sXVars, Olux.FilterTypes.FT_XVARS);
				long ret;
				ret = InvokeFunc(funcptr, m_hClassify, &argFilter);
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)argFilter.aRanges);
				if (ret != 0)
				{
					this.GetErrorMessage (ret);
					return ret;
				}

				// set the Samples
				this.ParseFilter(out argFilter, sSamples, Olux.FilterTypes.FT_SAMPLES);
				ret = InvokeFunc(funcptr, m_hClassify,  &argFilter);
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)argFilter.aRanges);
				if (ret != 0)
				{
					this.GetErrorMessage (ret);
					return ret;
				}


				// set the Components
				sComps = sComps.Trim();
				if (sComps != "")
				{
					// A components filter carries the number itself in Setting.
					argFilter = new Olux.TFilter();
					argFilter.FilterType = (uint)Olux.FilterTypes.FT_COMPSUSED;
					argFilter.Setting = int.Parse(sComps);
					if ((ret = InvokeFunc(funcptr, m_hClassify, &argFilter)) != 0)
					{
						this.GetErrorMessage (ret);
						return ret;
					}
				}

				return 0;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// The out strings start empty, so an early failure leaves the later ones empty. sYVar is
		/// always "ALL", and sComp comes from the cached CompsOpt, not from the library.
		/// </summary>
		public override unsafe long GetResultFilter(out string sXVar, out string sYVar, out string sSamp, out string sComp)
		{	
			sXVar = sYVar = sSamp = sComp = "";
			if (m_hModule != 0)
			{
				uint	funcptr;
				funcptr	= GetProcAddress(m_hModule, "olcGetResultFilter");

				// Get the XVariables
				Olux.TFilter argFilter;
				// The address of this pointer is passed, and the library replaces it with a
				// pointer to its own filter, which FilterToString then reads.
				Olux.TFilter* pFilter= &argFilter;
				long ret;
				if ((ret = InvokeFunc(funcptr, m_hClassify, (uint)Olux.FilterTypes.FT_XVARS, (void*)&pFilter)) != 0)
				{
					this.GetErrorMessage (ret);
					return ret;
				}
				sXVar = FilterToString(pFilter);
				sYVar = "ALL";

				// Get the Samples
 				if ((ret = InvokeFunc(funcptr, m_hClassify, (uint)Olux.FilterTypes.FT_SAMPLES, (void*)&pFilter)) != 0)
				{
					this.GetErrorMessage (ret);
					return ret;
				}
				sSamp = FilterToString(pFilter);

				// Get the Components
				sComp = this.m_rCurrentModelUsed.CompsOpt.ToString();

				return DLL_OK;
			}
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// The library returns a pointer to its own matrix, and the data is read at TMATRIX_OFFSET
		/// past the header rather than through aData. Values are copied plane by plane, then row by
		/// row, then column by column. For 2 planes, 3 rows and 4 columns, element (p, r, c) lands
		/// at p*12 + r*4 + c in an array of 24.
		/// </summary>
		public override unsafe long GetResultMatrix(Olux.MatrixID mId, out Olux.ResultMatrix rResultMatrix)
		{
			Olux.ResultMatrix rResult = new Olux.ResultMatrix();
			if (m_hModule != 0)
			{

				uint funcptr;
				funcptr =  GetProcAddress(this.m_hModule, "olcGetResultMatrix");
				Olux.TMatrix	* pTMatrix;

				long ret = InvokeFunc(funcptr, m_hClassify, (uint)mId, (void*)&pTMatrix);
				GetErrorMessage (ret);
				// On failure, such as no classification yet, the error comes back with an empty
				// result and the pointer is not read.
				if (ret != 0)
				{
					rResultMatrix = rResult;
					return ret;
				}

				rResult.nRows = pTMatrix->NumRows;
				rResult.nColumns = pTMatrix->NumColumns;
				rResult.nPlanes = pTMatrix->NumPlanes;
				
				float* pf32= (float*)((byte*)pTMatrix + TMATRIX_OFFSET);

				switch(mId)
				{
					case Olux.MatrixID.MID_SI :
						rResult.sMatrixName = "Si";
						break;
					case Olux.MatrixID.MID_S0:
						rResult.sMatrixName = "S0";
						break;
					case Olux.MatrixID.MID_SI_S0:
						rResult.sMatrixName = "Si/S0";
						break;
					case Olux.MatrixID.MID_MODPOWER:
						rResult.sMatrixName = "ModPower";
						break;
					case Olux.MatrixID.MID_DISCRPOWER:
						rResult.sMatrixName = "DiscrPower";
						break;
					case Olux.MatrixID.MID_MDISTANCE:
						rResult.sMatrixName = "ModelDistance";
						break;
					case Olux.MatrixID.MID_MEMBERS:
						rResult.sMatrixName = "Members";
						break;
					case Olux.MatrixID.MIDOFFSET_HICLASS:
						rResult.sMatrixName = "OffsetHi";
						break;
					case Olux.MatrixID.MIDOFFSET_MODELDIST:
						rResult.sMatrixName = "OffsetModelDist";
						break;
					case Olux.MatrixID.MIDOFFSET_TAICLASS:
						rResult.sMatrixName = "OffsetTai";
						break;
					default:
                        rResult.sMatrixName = "Invalid Matrix Name";
						break;
				}

				// The element count is the product of the three header sizes, computed in uint.
				rResult.arrfResult = new float[rResult.nColumns*rResult.nRows*rResult.nPlanes];
				uint k = 0;
			
				if (pTMatrix->NumPlanes > 1)
				{	
					for (int np=0;  np<pTMatrix->NumPlanes; np++)
					{
						for (int nr=0; nr<pTMatrix->NumRows; nr++)
						{
							for (int nc=0; nc<pTMatrix->NumColumns; nc++, k++)
							{
								rResult.arrfResult[k] = *pf32;
								pf32++;
							}
						}		
					}
				}
				else
				{
					// With a single plane, this gives the same row-by-column order as the
					// multi-plane loop.
					uint l = 0;
					for (int nr=0; nr<pTMatrix->NumRows; nr++)
					{
						for (int nc=0; nc<pTMatrix->NumColumns; nc++)
						{
							rResult.arrfResult[l] = *pf32;
							l++;
							pf32++;
						}
					}		
				}

				rResultMatrix = rResult;
				return DLL_OK;
			}

			rResultMatrix = rResult;
			return DLL_NOT_LOADED;
		}

		/// <summary>
		/// Returns the classifier handle, not the library module handle.
		/// </summary>
		public override uint GetModule()
		{
			return this.m_hClassify;
		}

		/// <summary>
		/// Maps the cached CalMethod to a short name. Before SelectModelFile fills the cache, the
		/// default struct value is mapped instead.
		/// </summary>
		public override string getCalibrationMethod()
		{
			Olux.CalibrationMethod eMethod = (Olux.CalibrationMethod)this.m_rCurrentModelUsed.CalMethod;
			string calMethod;
			switch (eMethod)
			{
				case Olux.CalibrationMethod.CALMETHOD_MLR:
					calMethod = "MLR";
					break;
				case Olux.CalibrationMethod.CALMETHOD_PCA:
					calMethod = "PCA";
					break;
				case Olux.CalibrationMethod.CALMETHOD_PCR:
					calMethod = "PCR";
					break;
				case Olux.CalibrationMethod.CALMETHOD_PLS1:
					calMethod = "PLS1";
					break;
				case Olux.CalibrationMethod.CALMETHOD_PLS2:
					calMethod = "PLS2";
					break;
				default:
					calMethod = "Unknown Calibration Method!";
					break;
			}

			return calMethod;
		}


		/// <summary>
		/// Sets OLUCmodelfileload to true before collecting names. Variables are numbered from 1 in
		/// the calls but stored from index 0. Any nonzero code returns an empty array.
		/// </summary>
		public override long getXVarNames(out string[] AsXVarNames)
		{
			OLUCmodelfileload = true;

			string[] AsVarNameArr = new string[this.m_rCurrentModelUsed.NumXVars];
			long ret = 0;
			for(uint i=1;i<=this.m_rCurrentModelUsed.NumXVars;i++)
			{
				if((ret = this.GetXVarName(i,out AsVarNameArr[i-1])) != 0)
				{
					AsXVarNames = new string[0];
					return ret;
				}
			}
			AsXVarNames=AsVarNameArr;
			return DLL_OK;
		}

		/// <summary>
		/// Same as getXVarNames for Y variables, except that errors are also reported through
		/// GetErrorMessage.
		/// </summary>
		public override long getYVarNames(out string[] AsYVarNames)
		{
			string[] AsVarNameArr = new string[this.m_rCurrentModelUsed.NumYVars];
			long ret = 0;
			for(uint i=1;i<=this.m_rCurrentModelUsed.NumYVars;i++)
			{
				if((ret = this.GetYVarName(i,out AsVarNameArr[i-1])) != 0)
				{
					this.GetErrorMessage (ret);
					AsYVarNames = new string[0];
					return ret;
				}
			}
			AsYVarNames=AsVarNameArr;
			return DLL_OK;
		}

		/// <summary>
		/// Accepts only the exact text "ALL", which gives FS_ALL with no range memory, or a single
		/// integer. For "5" one range {Start 5, End -1} is allocated, and the caller must free
		/// aRanges. Text such as "1-3" or "1,2" makes int.Parse throw.
		/// </summary>
		unsafe void ParseFilter(out Olux.TFilter filter, string sFilter, Olux.FilterTypes type)
		{
			Olux.TFilter aFilter = new Olux.TFilter();
			aFilter.FilterType = (uint)type;
			aFilter.NumRanges = 1;

			if (sFilter == "ALL")
			{
				aFilter.Setting = FS_ALL;
				filter = aFilter;
				return;
			}
				
			aFilter.Setting = FS_RANGES;
			aFilter.aRanges = (Olux.TRange*)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)(sizeof(Olux.TRange)* aFilter.NumRanges));
			aFilter.aRanges->StartElement = int.Parse(sFilter);
			aFilter.aRanges->EndElement = -1;

			filter = aFilter;
			return;
		}

		/// <summary>
		/// A components filter yields its Setting number and FS_ALL yields "ALL". For ranges, each
		/// range shows one number when start equals end and "start-end" otherwise, and ranges are
		/// joined by commas: {2,2},{5,8} gives "2,5-8".
		/// </summary>
		public unsafe override string FilterToString(Olux.TFilter* pFilter)
		{
			uint	i,n;
			Olux.TRange	*pRange; // ptr to a range;

			string sValues="";
			string sTemp="";
			n = (*pFilter).NumRanges;

			if (pFilter->FilterType == (uint)Olux.FilterTypes.FT_COMPSUSED)
			{
				return pFilter->Setting.ToString();
			}

			if ((*pFilter).Setting == FS_ALL)
			{
				return "ALL";
			}
			else if ((*pFilter).Setting == FS_RANGES)
			{
				for (i=0; i<n; i++)
				{
					pRange = pFilter->aRanges + i;

					if (pRange->StartElement == pRange->EndElement)
					{
						sTemp = pRange->StartElement.ToString();
					}
					else
					{
						sTemp = pRange->StartElement.ToString() + "-" +  pRange->EndElement.ToString();
					}
	
					if(i != 0)
					{
						sValues += ',';
					}
					sValues += sTemp;
				}
				return sValues;
			}

			return "Internal Error";
		}

		/// <summary>
		/// m_hModule is zero in a new instance, so LoadLibrary's result alone decides whether later
		/// calls reach the library.
		/// </summary>
		public Oluc32Dll(string rootDirectory)
		{
			//open library file
			string dllFile;
			// The library is loaded from the given root directory. If loading fails, m_hModule
			// stays zero and every call returns DLL_NOT_LOADED.
			dllFile = rootDirectory + "\\" + "OLUC32.dll";

			if (this.m_hModule != 0)
			{
				FreeLibrary(this.m_hModule);
			}
			this.m_hModule = LoadLibrary(dllFile);

			// load the dll and open classifer
			this.olcOpenClassifier();	
		}

		/// <summary>
		/// Closes the classifier before freeing the module, because the close export lives in that
		/// module.
		/// </summary>
		~Oluc32Dll()
		{
			if (m_hModule != 0)
			{
				if (this.m_hClassify != 0)
				{
					this.olcCloseClassifier();
				}

				FreeLibrary (m_hModule);
			}
		}
    }
}
