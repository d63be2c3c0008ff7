namespace ElroLio
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using ElroLio.DTO;
    using ElroLio.Resources;

    /// <summary>
    /// Reads the dBase III tables of BRIRITOR Pay in one folder; each read opens and closes its file.
    /// A protected table has byte 15 set to 1 and the first four MD5 bytes of the password in bytes
    /// 16-19, and its record bytes after the flag byte are XORed with that MD5 hash.
    /// </summary>
    public class BRIRITORPayConnector : IDisposable
    {
        /// <summary>
        /// Set only by InitDBase. CheckPassword and every Get method hash or decode with it, so
        /// InitDBase must run first.
        /// </summary>
        string folder;
        Encoding encoding;

        /// <summary>
        /// Keys must match the field names in the table header exactly. Values arrive with trailing
        /// blanks trimmed. A blank numeric or date field becomes null, except a blank IID, which
        /// becomes 0.
        /// </summary>
        static readonly Dictionary<string, Action<Account, string>> accountColumns = new Dictionary<string, Action<Account, string>>
        {
            { "ACCOUNT", (x, v) => x.AccountNumber = v },
            { "IBAN", (x, v) => x.IBAN = v },
            { "IID", (x, v) => x.IID = ToInt(v) ?? 0 },
            { "DESCR", (x, v) => x.Description = v },
            { "ADDR1", (x, v) => x.Addressline1 = v },
            { "ADDR2", (x, v) => x.Addressline2 = v },
            { "ADDR3", (x, v) => x.Addressline3 = v },
            { "ZIP", (x, v) => x.ZIP = v },
            { "CITY", (x, v) => x.City = v },
            { "CURRENCY", (x, v) => x.Currency = v },
            { "SALDO", (x, v) => x.Saldo = ToDecimal(v) },
            { "LASTUPDATE", (x, v) => x.LastUpdate = ToDate(v) },
            { "RESERVE", (x, v) => x.Reserve = v },
            { "ICONPATH", (x, v) => x.IconPath = v },
            { "ICON", (x, v) => x.Icon = v },
            { "HAVE", (x, v) => x.Have = v },
            { "TYP", (x, v) => x.Typ = ToInt(v) },
        };

        /// <summary>
        /// A blank DUEDATE becomes DateTime's default and a blank AMOUNT becomes 0. CHARGES must be
        /// blank or spell a ChargeBearerCode name exactly, since Enum.Parse here is case-sensitive
        /// and throws on anything else.
        /// </summary>
        static readonly Dictionary<string, Action<Payment, string>> paymentColumns = new Dictionary<string, Action<Payment, string>>
        {
            { "ACCOUNT", (x, v) => x.AccountNumber = v },
            { "TYPE", (x, v) => x.PaymentType = v },
            { "DUEDATE", (x, v) => x.DueDate = ToDate(v) ?? default(DateTime) },
            { "ARCHIVED", (x, v) => x.Archived = ToDate(v) },
            { "AMOUNT", (x, v) => x.Amount = ToDecimal(v) ?? 0 },
            { "BENACCOUNT", (x, v) => x.CreditorAccount = v },
            { "BENADDR1", (x, v) => x.CreditorAddressline1 = v },
            { "BENADDR2", (x, v) => x.CreditorAddressline2 = v },
            { "BENADDR3", (x, v) => x.CreditorAddressline3 = v },
            { "BENZIP", (x, v) => x.CreditorZip = v },
            { "BENCITY", (x, v) => x.CreditorCity = v },
            { "BANKACCT", (x, v) => x.BankAccount = v },
            { "BANKBIC", (x, v) => x.BankBic = v },
            { "BANKIID", (x, v) => x.BankIid = ToInt(v) },
            { "BANKADDR1", (x, v) => x.BankAddressline1 = v },
            { "BANKADDR2", (x, v) => x.BankAddressline2 = v },
            { "BANKADDR3", (x, v) => x.BankAddressline3 = v },
            { "BANKZIP", (x, v) => x.BankZip = v },
            { "BANKCITY", (x, v) => x.BankCity = v },
            { "BANKINSTR", (x, v) => x.BankInstruction = v },
            { "CHARGES", (x, v) => x.ChargeBearer = v == string.Empty ? (Payment.ChargeBearerCode?)null : (Payment.ChargeBearerCode)Enum.Parse(typeof(Payment.ChargeBearerCode), v) },
            { "BOOKTEXT", (x, v) => x.BookingText = v },
            { "REFERENCE", (x, v) => x.ComReference = v },
            { "MESSAGE", (x, v) => x.Message = v },
            { "ABROAD", (x, v) => x.Abroad = ToBool(v) },
            { "CURRENCY", (x, v) => x.Currency = v },
            { "COUNTRY", (x, v) => x.Country = v },
            { "SWIFT", (x, v) => x.Swift = ToBool(v) },
            { "SALARY", (x, v) => x.Salary = ToBool(v) },
        };

        static readonly Dictionary<string, Action<Beneficiary, string>> beneficiaryColumns = new Dictionary<string, Action<Beneficiary, string>>
        {
            { "BENACCOUNT", (x, v) => x.CreditorAccount = v },
            { "BENADDR1", (x, v) => x.CreditorAddressline1 = v },
            { "BENADDR2", (x, v) => x.CreditorAddressline2 = v },
            { "BENADDR3", (x, v) => x.CreditorAddressline3 = v },
            { "BENZIP", (x, v) => x.CreditorZip = v },
            { "BENCITY", (x, v) => x.CreditorCity = v },
            { "BANKACCT", (x, v) => x.BankAccount = v },
            { "BANKBIC", (x, v) => x.BankBic = v },
            { "BANKIID", (x, v) => x.BankIid = ToInt(v) },
            { "BANKADDR1", (x, v) => x.BankAddressline1 = v },
            { "BANKADDR2", (x, v) => x.BankAddressline2 = v },
            { "BANKADDR3", (x, v) => x.BankAddressline3 = v },
            { "BANKZIP", (x, v) => x.BankZip = v },
            { "BANKCITY", (x, v) => x.BankCity = v },
            { "BOOKTEXT", (x, v) => x.BookingText = v },
            { "ABROAD", (x, v) => x.Abroad = ToBool(v) },
            { "CURRENCY", (x, v) => x.Currency = v },
            { "COUNTRY", (x, v) => x.Country = v },
            { "SWIFT", (x, v) => x.Swift = ToBool(v) },
        };

        public BRIRITORPayConnector(string folder)
        {
            this.folder = folder;
        }

        public void InitDBase()
        {
            // Field text and password bytes both use code page 1252, so a password only matches
            // the MD5 in a protected header when it is encoded the same way.
            encoding = Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Needs no password, since the deleted flag is not encrypted.
        /// </summary>
        public int RecordCount(string fileName, string password)
        {
            byte[] data = File.ReadAllBytes(Path.Combine(folder, fileName));
            // Header bytes 4-7 hold the record count, 8-9 the header length and 10-11 the record
            // length, all read little-endian on x86 and x64.
            int headerLength = BitConverter.ToUInt16(data, 8);
            int recordLength = BitConverter.ToUInt16(data, 10);

            // The deleted marker in the first byte of a record is never XORed, so the count is
            // right with any password or none.
            return Enumerable.Range(0, BitConverter.ToInt32(data, 4)).Count(i => data[headerLength + i * recordLength] != '*');
        }

        public bool CheckPassword(string password)
        {
            // Only the header of the debit accounts file is checked. If that file is unprotected,
            // any password passes.
            return Matches(File.ReadAllBytes(Path.Combine(folder, Constants.FileNameDebitAccounts)), Hash(password));
        }

        public List<Account> GetAccounts(string fileName, string password)
        {
            var list = Read(fileName, password, accountColumns);
            Logger.WriteLogMessage(string.Format(Strings.MsgTotalAccountsBriritorPay, list.Count));

            return list;
        }

        public List<Payment> GetPayments(string fileName, string password)
        {
            var list = Read(fileName, password, paymentColumns);
            // The message is chosen by an exact, case-sensitive match of the file name.
            Logger.WriteLogMessage(string.Format(fileName == Constants.FileNameArchivedPayments ? Strings.MsgTotalArchivedPaymentsBriritorPay : Strings.MsgTotalPendingPaymentsBriritorPay, list.Count));

            return list;
        }

        public List<string> GetBookingTexts(string fileName, string password)
        {
            // The table must have a TEXT field, or the indexer throws KeyNotFoundException.
            var list = ReadRecords(fileName, password).Select(r => r["TEXT"]).ToList();
            Logger.WriteLogMessage(string.Format(Strings.MsgTotalBookingTextsBriritorPay, list.Count));

            return list;
        }

        public List<Beneficiary> GetBeneficiaries(string fileName, string password)
        {
            var list = Read(fileName, password, beneficiaryColumns);
            Logger.WriteLogMessage(string.Format(Strings.MsgTotalBeneficiariesBriritorPay, list.Count));

            return list;
        }

        /// <summary>
        /// One item a record; a column the table lacks leaves its property at the default.
        /// </summary>
        private List<T> Read<T>(string fileName, string password, Dictionary<string, Action<T, string>> columns) where T : new()
        {
            var list = new List<T>();

            foreach (var record in ReadRecords(fileName, password))
            {
                var item = new T();
                // Table fields that have no entry in columns are ignored.
                foreach (var column in columns.Where(c => record.ContainsKey(c.Key)))
                {
                    column.Value(item, record[column.Key]);
                }

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// The records not marked deleted, as column name to text with trailing blanks trimmed.
        /// </summary>
        private List<Dictionary<string, string>> ReadRecords(string fileName, string password)
        {
            byte[] data = File.ReadAllBytes(Path.Combine(folder, fileName));
            byte[] hash = Hash(password);

            // The password is checked before decoding, so a wrong one throws instead of yielding
            // garbled text.
            if (!Matches(data, hash))
            {
                Logger.WriteLogMessage(Strings.MsgBriritorPayCannotBeRead, Logger.LogType.Error);
                throw new Exception(Strings.MsgBriritorPayCannotBeRead);
            }

            int headerLength = BitConverter.ToUInt16(data, 8);
            int recordLength = BitConverter.ToUInt16(data, 10);
            var fields = new List<Tuple<string, int, int>>();
            // Field data starts at 1 because byte 0 of each record is the deleted flag.
            int offset = 1;

            // Field descriptors are 32 bytes each, from offset 32 up to the 0x0D terminator. The
            // name is in bytes 0-10, padded with NULs, and the length is in byte 16. The decimal
            // count in byte 17 is not read, because numbers are parsed from their text.
            for (int pos = 32; data[pos] != 0x0D; pos += 32)
            {
                fields.Add(Tuple.Create(Encoding.ASCII.GetString(data, pos, 11).Split('\0')[0], offset, (int)data[pos + 16]));
                offset += data[pos + 16];
            }

            var records = new List<Dictionary<string, string>>();

            for (int i = 0; i < BitConverter.ToInt32(data, 4); i++)
            {
                int start = headerLength + i * recordLength;
                // This tests the raw byte, which the XOR loop below never changes.
                if (data[start] == '*')
                {
                    continue;
                }

                byte[] record = new byte[recordLength];
                Array.Copy(data, start, record, 0, recordLength);

                // Decoding depends on the file's flag, not on the password, so an unprotected
                // table is read as it is.
                if (data[15] == 1)
                {
                    for (int j = 1; j < recordLength; j++)
                    {
                        // The key repeats every 16 bytes: record byte 1 uses hash[0], byte 16 uses
                        // hash[15] and byte 17 uses hash[0] again. The same XOR both encrypts and
                        // decrypts.
                        record[j] ^= hash[(j - 1) % 16];
                    }
                }

                // Duplicate field names make ToDictionary throw. Right-aligned numbers keep their
                // leading blanks, which int.Parse and decimal.Parse accept by default.
                records.Add(fields.ToDictionary(f => f.Item1, f => encoding.GetString(record, f.Item2, f.Item3).TrimEnd()));
            }

            return records;
        }

        private byte[] Hash(string password)
        {
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(encoding.GetBytes(password));
            }
        }

        private static bool Matches(byte[] data, byte[] hash)
        {
            // A table without the flag matches any hash. Only the first four of the 16 hash bytes
            // are stored and compared.
            return data[15] != 1 || (data[16] == hash[0] && data[17] == hash[1] && data[18] == hash[2] && data[19] == hash[3]);
        }

        private static int? ToInt(string value)
        {
            // Any other non-numeric text throws FormatException.
            return value == string.Empty ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture);
        }

        private static decimal? ToDecimal(string value)
        {
            return value == string.Empty ? (decimal?)null : decimal.Parse(value, CultureInfo.InvariantCulture);
        }

        private static DateTime? ToDate(string value)
        {
            // For example, "20191231" gives 31 December 2019. Any other shape throws
            // FormatException.
            return value == string.Empty ? (DateTime?)null : DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        private static bool ToBool(string value)
        {
            // The comparison is case-sensitive, so "t", "y", "F", "N" and blank all give false.
            return value == "T" || value == "Y";
        }

        /// <summary>
        /// There is nothing to release, because each read loads its whole file with
        /// File.ReadAllBytes.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
