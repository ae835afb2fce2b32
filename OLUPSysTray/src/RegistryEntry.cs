/*
 * Wraps a native library loaded from Install.dll. Each public method looks up an exported function
 * by name with GetProcAddress and calls it through one of the InvokeFunc overloads in the Invoke
 * library, which all take the function pointer first. The constructor loads the library and the
 * finalizer frees it, so the module handle lives as long as the object. Paths to OLUP.SYS are
 * built from the root directory given to the constructor. Results come back as int codes and as
 * ANSI text read from unmanaged buffers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;  // For DllImport
using OLUPSysTray;

namespace OLUPSysTray
{
	public class RegistryEntry
	{
		
		[DllImport("kernel32", EntryPoint="LoadLibrary")]
		    static extern uint LoadLibrary([MarshalAs(UnmanagedType.LPStr)]
                                    string LibFileName);
        [DllImport("kernel32", EntryPoint = "FreeLibrary")]
                static extern bool FreeLibrary(uint hLibModule);

        [DllImport("kernel32",   CharSet=CharSet.Ansi)]
                static extern uint GetProcAddress(uint m_hModule, string lpProcName);

        /// <summary>
        /// Each InvokeFunc overload matches one native call shape, and the compiler picks the
        /// overload from the argument types at each call site.
        /// </summary>
        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static extern unsafe int InvokeFunc(uint funcptr, uint hOlup32, void* pMem);

        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static unsafe extern int InvokeFunc(uint funcptr, string filepath,
                     uint* sysfilenumuser,long* breducedversion, long* bliteversion,
                            char* ssysexpirydate, char* sSysFileSerialNo, char* sSysFileCompany,
                                            char* sSysFileSite, char* sSysFileDepartment);

        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static unsafe extern int InvokeFunc(uint funcptr, uint sysfilenumuser , string filepath, char* sSysFileDepartment);

        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static extern unsafe int InvokeFunc(uint funcptr,string filepath,
                                   char* expdate);

        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static extern int InvokeFunc(uint funcptr, uint filepath,string expdate, uint hello);
        [DllImport("Invoke", CharSet = CharSet.Ansi)]
        static extern int InvokeFunc(uint funcptr, string filepath, uint expdate);

        public static int DLL_OK = 0;
        public static int DLL_NOT_LOADED = 4001;

        /// <summary>
        /// Passed as the handle argument to olpFree; nothing in this class assigns it.
        /// </summary>
        public uint m_hPred;
        private uint m_hModule;
        /// <summary>
        /// Root directory given to the constructor; OLUP.SYS is addressed directly beneath it.
        /// </summary>
        private string m_Path;
        /// <summary>
        /// Filled by ReadSystemFileInfo with the expiry date text returned by the native call.
        /// </summary>
        public string m_ExpDate;

        //Set the full path of the main applications directory
	    public  RegistryEntry(string rootDirectory)
        {
            m_Path = rootDirectory;
            // The DLL path is relative, so LoadLibrary resolves it against the current directory
            // rather than against rootDirectory.
            string dllPath = ".\\Install.dll";
            // A new object always has a zero handle at this point, so nothing is freed during
            // construction.
            if (m_hModule != 0) FreeLibrary(m_hModule);
            // Load the DLL into memory.
            m_hModule = LoadLibrary(dllPath);
        }
        /// <summary>
        /// Looks up olpFree on every call and passes m_hPred along with the pointer. The int result
        /// is widened to long.
        /// </summary>
        public unsafe long olpFree(void* pMem)
        {
            uint hFunc = GetProcAddress(m_hModule, "olpFree");
            return InvokeFunc(hFunc, this.m_hPred, pMem);
        }

        //Gets the expiry date
        public unsafe long GetExpiryDateReg()
        {
            long exp;
            uint hOlup32 = 4;

            uint hPtr;

            //Set Expiry Date
            hPtr = GetProcAddress(m_hModule, "SetExpiryDateReg");
            // The result of this set call is overwritten by the get call below, so only the get
            // result reaches the caller.
            exp = InvokeFunc(hPtr, hOlup32, "JHJFJB", 30);

            //Get Expiry Date
            hPtr = GetProcAddress(m_hModule, "GetExpiryDateReg");
            // AllocHGlobal sizes in bytes. The native function fills this buffer, which is then
            // read back as an ANSI string up to the first zero byte.
            char* text = (char*)Marshal.AllocHGlobal(40);//allocating 40 character
            exp = InvokeFunc(hPtr, hOlup32, "JHJFJB", text);
             String expdate = Marshal.PtrToStringAnsi((System.IntPtr)text);
             Console.WriteLine(expdate.ToString());
           
            return exp;
            
        }
        // Set the Expire Date
        public unsafe long SetExpiryDate()
        {
            long exp=0;

                uint hOlup32 = 4;

                uint hPtr;

                //Set Expiry Date
                hPtr = GetProcAddress(m_hModule, "SetExpiryDateReg");
                // Repeats the registry set and read steps from GetExpiryDateReg before the system
                // file is updated.
                exp = InvokeFunc(hPtr, hOlup32, "JHJFJB", 30);

                string arrFileName = "JHJFJB";
                //Get Expiry Date
                hPtr = GetProcAddress(m_hModule, "GetExpiryDateReg");

                char* text = (char*)Marshal.AllocHGlobal(40);//allocating 40 bytes
                exp = InvokeFunc(hPtr, hOlup32, arrFileName, text);
                String expdate = Marshal.PtrToStringAnsi((System.IntPtr)text);
                Console.WriteLine(expdate.ToString());
                
                hPtr = GetProcAddress(m_hModule, "SetExpiryDate");
                // Only the result of this last call, made on OLUP.SYS under the root directory, is
                // returned to the caller.
                exp = InvokeFunc(hPtr, m_Path + "\\" + "OLUP.SYS", 30);
                return exp;

        }

        
        //To read the date from the system file
        public unsafe long ReadSystemFileInfo()
        {
            long breducedversion = 0;
            long bliteversion=0;
            uint sysfilenumuser =0;
            char* sysexpirydate = (char*)Marshal.AllocHGlobal(30);//allocating 30 character

            char* sSysFileSerialNo = (char*)Marshal.AllocHGlobal(20);//allocating 20 character
            char* sSysFileCompany = (char*)Marshal.AllocHGlobal(40);//allocating 40 character
            char* sSysFileSite = (char*)Marshal.AllocHGlobal(40);//allocating 40 character
            char* sSysFiledepartment = (char*)Marshal.AllocHGlobal(40);//allocating 40 character
            long nRes = 0;

            //To read the date from the system file
            uint hPtr = GetProcAddress(m_hModule, "ReadSystemFileInfo");

            // The numeric outputs are passed by address so the native side can write into these
            // locals. The string outputs use the unmanaged buffers above, whose sizes bound how
            // much text can be written.
            nRes = InvokeFunc(hPtr, m_Path + "\\" + "OLUP.SYS", &sysfilenumuser,
                &breducedversion,
                &bliteversion, //bliteversion
                sysexpirydate,  //sysexpirydate
                sSysFileSerialNo,  //sSysFileSerialNo
                sSysFileCompany,  //sSysFileCompany
                sSysFileSite,  //sSysFileSite
                sSysFiledepartment);  //sSysFiledepartment
                    string   expdate = Marshal.PtrToStringAnsi((System.IntPtr)sysexpirydate);
                // Only the expiry date is kept on the object, and the method itself returns just
                // the native result code.
                m_ExpDate = expdate;
             String    sSysFileSerialNo2 = Marshal.PtrToStringAnsi((System.IntPtr)sSysFileSerialNo);
             String    sSysFileCompany2 = Marshal.PtrToStringAnsi((System.IntPtr)sSysFileCompany);              
             String    sSysFiledepartment2 = Marshal.PtrToStringAnsi((System.IntPtr)sSysFiledepartment);
             String    sSysFileSite2 = Marshal.PtrToStringAnsi((System.IntPtr)sSysFileSite);

                return nRes;
                
        }
        /// <summary>
        /// Releases the loaded module when the object is collected, provided loading produced a
        /// non-zero handle.
        /// </summary>
        ~RegistryEntry()
	    {
		    if (m_hModule != 0) FreeLibrary(m_hModule);		
	    }
	}
}
