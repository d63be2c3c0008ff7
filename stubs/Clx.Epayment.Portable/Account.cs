// Stand-in for the bank-account format library Clx.Epayment.Portable: only the member that
// ElroLio calls, handing the IBAN check on to IbanNet.
using IbanNet;
using IbanNet.Registry;

namespace Clx.Epayment.Portable.FormatHandler
{
  public static class Account
  {
    private static readonly IbanParser Parser = new IbanParser(IbanRegistry.Default);

    /// <summary>
    /// True for a valid IBAN in electronic form or in print form with spaces; false otherwise.
    /// </summary>
    public static bool IsValidBankAccount(string account)
    {
      return !string.IsNullOrEmpty(account) && Parser.TryParse(account, out _);
    }
  }
}
