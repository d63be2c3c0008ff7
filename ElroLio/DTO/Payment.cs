/*
 * Represents one payment order: debit account, due date, amount, creditor and bank data, charge
 * bearer, free texts and an archive timestamp. It offers a one-line summary and gap-free numbered
 * address lines for creditor and bank, each built from three address fields plus a joined ZIP/city
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElroLio.DTO
{
  public class Payment
  {
    /// <summary>
    /// Charge bearer codes in the usual shared, beneficiary-pays and ordering-party-pays sense.
    /// </summary>
    public enum ChargeBearerCode
		{
			SHA,
			BEN,
			OUR
    }
    
    public Guid? AccountId { get; set; }
    public string AccountNumber { get; set; }
    public string PaymentType { get; set; }
    public DateTime DueDate { get; set; }
    public DateTime? Archived { get; set; }
    public decimal Amount { get; set; }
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
    public string BankInstruction { get; set; }
    /// <summary>
    /// Nullable, so a payment can leave the charge bearer unspecified.
    /// </summary>
    public ChargeBearerCode? ChargeBearer { get; set; }
    public string BookingText { get; set; }
    public string ComReference { get; set; }
    public string Message { get; set; }
    public bool Abroad { get; set; }
    public string Currency { get; set; }
    public string Country { get; set; }
    public bool Swift { get; set; }
    public bool Salary { get; set; }
    public int Flag { get; set; }

		/// <summary>
		/// Bank, instruction, booking, reference, message and country texts start empty rather than
		/// null; creditor, address and currency fields stay null until set.
		/// </summary>
		public Payment()
		{
			BankAccount = string.Empty;
			BankBic = string.Empty;
			BankInstruction = string.Empty;
			BookingText = string.Empty;
			ComReference = string.Empty;
			Message = string.Empty;
			Country = string.Empty;
		}

		/// <summary>
		/// The due date is written with two-digit day and month separated by literal dots. The
		/// amount follows the currency after one space in general format, which keeps the decimal's
		/// scale: 100.50m becomes "100.50", with the current culture's decimal separator.
		/// </summary>
		public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(AccountNumber);
      sb.AppendFormat(" | {0}", DueDate.ToString("dd.MM.yyyy"));
      sb.AppendFormat(" | {0}", CreditorAccount);
      sb.AppendFormat(" | {0}", CreditorAddressline1);
      sb.AppendFormat(" | {0}", Currency);
      sb.AppendFormat(" {0}", Amount.ToString("G"));

      return sb.ToString();
    }

		/// <summary>
		/// The line number is 1-based within 1 to 4. Blank entries and duplicates are removed
		/// first, so remaining entries shift up, and a request past them returns an empty string.
		/// </summary>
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
			// A missing ZIP or city leaves the other alone after trimming; if both are missing,
			// the entry drops out.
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
		/// Uses the same rules as the creditor lines, but reads the bank's address, ZIP and city
		/// fields.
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
