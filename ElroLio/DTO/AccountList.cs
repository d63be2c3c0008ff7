/*
 * Keeps accounts in a private list. IBAN and account number are normalized with
 * ReplaceSpecialSigns when an account is added, and search arguments get the same treatment, so
 * lookups compare normalized values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElroLio.DTO
{
  public class AccountList
  {
    private List<Account> Items { get; set; }

    public AccountList()
    {
      Items = new List<Account>();
    }

    public void Add(Account acct)
    {
      if (Items == null)
      {
        Items = new List<Account>();
      }

      acct.AccountNumber = acct.AccountNumber.ReplaceSpecialSigns();
      acct.IBAN = acct.IBAN.ReplaceSpecialSigns();
      Items.Add(acct);
    }

    public Account Find(string iban, string accountNumber, int iid)
    {
      if (!Items.Any())
      {
        return null;
      }

      // Matches by IBAN, or by account number together with an equal IID. An empty argument turns
      // its criterion off, and the first match in insertion order wins.
      var account = Items.Where(x => (!string.IsNullOrEmpty(iban) && x.IBAN == iban.ReplaceSpecialSigns())
                                || (!string.IsNullOrEmpty(accountNumber) && x.AccountNumber == accountNumber.ReplaceSpecialSigns() && x.IID == iid))
                         .FirstOrDefault();

      return account;
    }

    public Guid? FindId(string accountNumber)
    {
      accountNumber = accountNumber.ReplaceSpecialSigns();

      if (!Items.Any())
      {
        return null;
      }

      // The single argument is checked against both IBAN and account number, without any IID
      // condition; null is returned when nothing matches.
      var account = Items.Where(x => x.IBAN == accountNumber || x.AccountNumber == accountNumber).FirstOrDefault();

      return account?.PayMakerId;
    }

    public bool Any()
    {
      return Items.Any();
    }

    public int Count()
    {
      if (Items.Any())
      {
        return Items.Count;
      }

      return 0;
    }
  }
}
