/*
 * Declares interface result codes and two callbacks: one reports import progress as a count
 * against a total, the other maps an account string and two hashtables to a Guid.
 */
using System;
using System.Collections;

namespace PayMaker32Interface
{
  public enum PayMaker32InterfaceError
  {
    OK = 1,
    CannotLoadDll = -1,
    InitDllFailed = -2,
    Post = 1,
    WIR = 2
  }

  public delegate void WinPayPaymentImportProgressHandler(int recCount, int total);
  public delegate Guid WinPayPaymentImportAddDebitAccountHandler(string account, Hashtable accounts, Hashtable fields);
}
