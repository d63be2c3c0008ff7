using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ElroLio.Connector
{
  /// <summary>
  /// Each call loads its export on demand, and the handle returned through methodPointer is
  /// released in finally, so nothing stays loaded between calls.
  /// </summary>
  public class IBANToolInterface
  {
    private const string IBANKERNEL_DLL = "IBANKernel.DLL";

    /// <summary>
    /// A native return below 10 counts as success. Only 22 and 31 get their own managed responses,
    /// and every other code maps to NotConverted.
    /// </summary>
    private const int NativeResponsePZBad = 22;
    private const int NativeResponseExpired = 31;

    #region Delegates

    /// <summary>
    /// Delegate type names double as export names through typeof(...).Name, so renaming a delegate
    /// changes which export is looked up.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int IT_IBANVersion( ref int pdwMajor, ref int pdwMinor, StringBuilder lpszValidUntil, int nValidLen);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int IK_TransformToAccount(string sBCPC, string sReference, StringBuilder lpszResult, int nResultLen);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int IT_IBANConvert(string sKonto, string sBCPC, StringBuilder lpszIBAN, int nIBANLen, StringBuilder lpszBC, int nBCLen, StringBuilder lpszPC, int nPCLen, StringBuilder lpszRESERVED,
                                                                                             int nRESERVEDLen);
    #endregion Delegates

    #region Exported methods

    //int WINAPI IBANVersion(int &pdwMajor, int &pdwMinor, LPTSTR pszValidUntil, int nValidLen);
    public static int IBANVersion(ref int pdwMajor, ref int pdwMinor, StringBuilder lpszValidUntil, int nValidLen)
    {
      // The memory address of the method
      IntPtr methodPointer = IntPtr.Zero;

			try
			{
				// Get the method delegate
				var theMethod = Win32Functions.GetMethodeDelegateFromDll<IT_IBANVersion>(IBANKERNEL_DLL, typeof(IT_IBANVersion).Name, out methodPointer);

				// Invoke the function if possible...
				if (theMethod != null)
				{
					return theMethod(ref pdwMajor, ref pdwMinor, lpszValidUntil, nValidLen);
				}

				// -1 means the export could not be resolved, not a native error.
				return -1;
			}
			finally
			{
				// Free code memory address
				if (methodPointer != IntPtr.Zero)
				{
					Win32Functions.FreeLibrary(methodPointer);
				}
			}
    }

    //int WINAPI IK_TransformToAccount(LPCTSTR pszBCPC, LPCTSTR pszReference, LPTSTR pszResult, int nResultLen);
    public static IBANToolResponse TransformToAccount(string comReference, string bc, out string account)
    {
      const int BufferSize = 64;

      // Init 
      account = string.Empty;
      // The capacity is passed as the buffer length, so the native side is told it may write at
      // most 64 characters.
      StringBuilder lpszResult = new StringBuilder(BufferSize);

      // The memory address of the method
      IntPtr methodPointer = IntPtr.Zero;

			try
			{
				// Get the method delegate
				var theMethod = Win32Functions.GetMethodeDelegateFromDll<IK_TransformToAccount>(IBANKERNEL_DLL, typeof(IK_TransformToAccount).Name, out methodPointer);

				// Invoke the function if possible...
				if (theMethod != null)
				{
					// The native order is bank code first and reference second, the reverse of
					// this method's parameters.
					if (theMethod(bc, comReference, lpszResult, lpszResult.Capacity) < 10)
					{
						account = lpszResult.ToString();
						return IBANToolResponse.IbanConv_Converted;
					}
					else
					{
						return IBANToolResponse.IbanConv_NotConverted;
					}
				}
				else
				{
					return IBANToolResponse.IbanConv_NotConverted;
				}
			}
			finally
			{
				// Free code memory address
				if (methodPointer != IntPtr.Zero)
				{
					Win32Functions.FreeLibrary(methodPointer);
				}
			}
    }

    //int WINAPI IT_IBANConvert(LPCTSTR pszKonto, LPCTSTR pszBC, LPTSTR pszIBAN, int nIBANLen, LPTSTR pszBC, int nBCLen, LPTSTR pszPC, int nPCLen, LPTSTR pszReserviert, int nReserviertLen);
    public static IBANToolResponse ConvertAccount(ref string account, string bc)
    {
      const int BufferSize = 64;

      // Init 
      int response = 0;
      StringBuilder lpszIBAN = new StringBuilder(BufferSize);
      // BC, PC and reserved outputs are requested but never read.
      StringBuilder pszBC = new StringBuilder(32);
      StringBuilder pszPC = new StringBuilder(32);
      StringBuilder pszReserved = new StringBuilder(32);

      // The memory address of the method
      IntPtr methodPointer = IntPtr.Zero;

			try
			{
				// Get the method delegate
				var theMethod = Win32Functions.GetMethodeDelegateFromDll<IT_IBANConvert>(IBANKERNEL_DLL, typeof(IT_IBANConvert).Name, out methodPointer);

				// Invoke the function if possible...
				if (theMethod != null)
				{
					response = theMethod(account, bc, lpszIBAN, lpszIBAN.Capacity, pszBC, pszBC.Capacity, pszPC, pszPC.Capacity, pszReserved, pszReserved.Capacity);

					if (response < 10)
					{
						// account is overwritten only on success and keeps the caller's value on
						// every other path.
						account = lpszIBAN.ToString();
						return IBANToolResponse.IbanConv_Converted;
					}
					else if (response == NativeResponsePZBad)
					{
						return IBANToolResponse.IbanConv_NativePZBad;
					}
					else if (response == NativeResponseExpired)
					{
						return IBANToolResponse.IbanConv_Expired;
					}
					else
					{
						return IBANToolResponse.IbanConv_NotConverted;
					}
				}
				else
				{
					return IBANToolResponse.IbanConv_NotConverted;
				}
			}
			finally
			{
				// Free code memory address
				if (methodPointer != IntPtr.Zero)
				{
					Win32Functions.FreeLibrary(methodPointer);
				}
			}
    }

    private static string TryToConvertIBANWithTheHelpOfAnAlternativeIID(string account, string iid)
    {
      return string.Empty;
    }
		#endregion

		#region Helper

		/// <summary>
		/// These managed values differ from the native codes. For example, native 22 maps to
		/// IbanConv_NativePZBad (8) and native 31 to IbanConv_Expired (10).
		/// </summary>
		public enum IBANToolResponse : int
    {
      IbanConv_Converted = 1,
      IbanConv_NotConverted = 2,
      IbanConv_BadPZ = 3,
      IbanConv_Canceled = 4,
      IbanConv_BankUnknown = 5,
      IbanConv_FormatBad = 6,
      IbanConv_FormatOk = 7,
      IbanConv_NativePZBad = 8,
      IbanConv_NotSwiss = 9,
      IbanConv_Expired = 10
    }

    #endregion
  }
}
