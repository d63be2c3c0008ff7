/*
 * Describes a payment recipient: creditor and bank address data, routing details, currency and
 * booking text. Its address methods turn the free-form address fields into up to four compact
 * numbered lines, separately for creditor and bank, so callers can print them without gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElroLio.DTO
{
  public class Beneficiary
  {
    public int PaymentType { get; set; }
    public string CreditorAccount { get; set; }
    public string CreditorAddressline1 { get; set; }
    public string CreditorAddressline2 { get; set; }
    public string CreditorAddressline3 { get; set; }
    public string CreditorZip { get; set; }
    public string CreditorCity { get; set; }
    public string BankAccount { get; set; }
    public string BankBic { get; set; }
    public int? BankIid { get; set; }
    public string BankAddressline1 { get; set; }
    public string BankAddressline2 { get; set; }
    public string BankAddressline3 { get; set; }
    public string BankZip { get; set; }
    public string BankCity { get; set; }
    public string BookingText { get; set; }
    public string ComReference { get; set; }
    public bool Abroad { get; set; }
    public string Currency { get; set; }
    public string Country { get; set; }
    public bool Swift { get; set; }
    public int Flag { get; set; }

		/// <summary>
		/// Bank account, BIC, booking text and country start empty rather than null, while BankIid
		/// stays null until set.
		/// </summary>
		public Beneficiary()
		{
			BankAccount = string.Empty;
			BankBic = string.Empty;
			BankIid = null;
			BookingText = string.Empty;
			Country = string.Empty;
		}

		/// <summary>
		/// Gives a short summary of account, first address line and currency joined by " | "; null
		/// parts appear as nothing.
		/// </summary>
		public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(CreditorAccount);
      sb.AppendFormat(" | {0}", CreditorAddressline1);
      sb.AppendFormat(" | {0}", Currency);

      return sb.ToString();
    }

		public string GetAddressLineCreditor(int line)
		{
			if (line < 1 || line > 4)
			{
				return string.Empty;
			}

			List<string> returnList = new List<string>();
			returnList.Add(CreditorAddressline1);
			returnList.Add(CreditorAddressline2);
			returnList.Add(CreditorAddressline3);
			// ZIP and city are joined by a space and trimmed, so either one alone still forms a
			// line.
			returnList.Add($"{(string.IsNullOrEmpty(CreditorZip) ? string.Empty : CreditorZip)} {(string.IsNullOrEmpty(CreditorCity) ? string.Empty : CreditorCity)}".Trim());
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

		/// <summary>
		/// Applies the same 1-to-4 rule, blank filtering and duplicate removal to the bank's
		/// address fields.
		/// </summary>
		public string GetAddressLineBank(int line)
		{
			if (line < 1 || line > 4)
			{
				return string.Empty;
			}

			List<string> returnList = new List<string>();
			returnList.Add(BankAddressline1);
			returnList.Add(BankAddressline2);
			returnList.Add(BankAddressline3);
			returnList.Add($"{(string.IsNullOrEmpty(BankZip) ? string.Empty : BankZip)} {(string.IsNullOrEmpty(BankCity) ? string.Empty : BankCity)}".Trim());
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
