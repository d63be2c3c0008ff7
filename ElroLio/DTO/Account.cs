/*
 * Holds one account's data and derives display text from it: a label that falls back from
 * description to IBAN to account number, and numbered address lines built from the three address
 * fields plus a joined postal-code-and-city line, with blank and repeated entries dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElroLio.DTO
{
  public class Account
  {
    public enum AccountState
		{
			Undefinied,
			Added,
			Exists
		}
    
    public Guid? PayMakerId { get; set; }
    public string Description { get; set; }
    public string IBAN { get; set; }
    public string AccountNumber { get; set; }
    public int IID { get; set; }
    public string Addressline1 { get; set; }
    public string Addressline2 { get; set; }
    public string Addressline3 { get; set; }
    public string ZIP { get; set; }
    public string City { get; set; }
    public string Currency { get; set; }
    public decimal? Saldo { get; set; }
    public DateTime? LastUpdate { get; set; }
    public string Reserve { get; set; }
    public string IconPath { get; set; }
    public string Icon { get; set; }
    public string Have { get; set; }
    public int? Typ { get; set; }
    public AccountState State { get; set; }

    /// <summary>
    /// An empty or null description falls through to the IBAN; if both are empty, the account
    /// number is returned as is, even if null.
    /// </summary>
    public string GetDescription()
    {
      if (!string.IsNullOrEmpty(Description))
      {
        return Description;
      }
      else if (!string.IsNullOrEmpty(IBAN))
      {
        return IBAN;
      }
      else
      {
        return AccountNumber;
      }
    }

		public string GetAddressLine(int line)
		{
			if (line < 1 || line > 4)
			{
				return string.Empty;
			}

			List<string> returnList = new List<string>();
			returnList.Add(Addressline1);
			returnList.Add(Addressline2);
			returnList.Add(Addressline3);
			// A missing ZIP or city leaves just the other, trimmed; if both are missing, the entry
			// is empty and filtered out.
			returnList.Add($"{(string.IsNullOrEmpty(ZIP) ? string.Empty : ZIP)} {(string.IsNullOrEmpty(City) ? string.Empty : City)}".Trim());
			returnList = returnList
				.Where(s => !string.IsNullOrWhiteSpace(s))
				.Distinct()
				.ToList();

			if (line > returnList.Count)
			{
				return string.Empty;
			}

			return returnList[line - 1];
		}
	}
}
