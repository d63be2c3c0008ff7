/*
 * Builds a dBase III file byte by byte: a header with one 32-byte descriptor per column, then
 * fixed-length records, then an end-of-file byte. With a password, the MD5 hash of its code page
 * 1252 bytes goes partly into the header and is XORed over every record after its deletion flag.
 * This lets the tests produce protected and unprotected tables from plain column specs and rows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ElroLio.Tests
{
    /// <summary>
    /// Writes a dBase III table as BRIRITOR Pay keeps it. Columns are "NAME,C,35", "NAME,N,12,2",
    /// "NAME,D" or "NAME,L"; values are strings, numbers, DateTime, bool or null (blank). A row that
    /// starts with Deleted is written as deleted. An empty password writes the table unprotected.
    /// </summary>
    public static class DbfWriter
    {
        /// <summary>
        /// Rows are compared against this marker by reference only, so no real value can be
        /// mistaken for it.
        /// </summary>
        public static readonly object Deleted = new object();

        public static void Write(string path, string password, string[] columns, params object[][] rows)
        {
            var encoding = Encoding.GetEncoding(1252);
            var fields = columns.Select(c => c.Split(',')).ToArray();
            // Byte widths: dates take 8 (yyyyMMdd), logicals take 1, and C or N columns take their
            // stated length. For ACCOUNT,C,35 and AMOUNT,N,12,2 a record is 1 + 35 + 12 = 48
            // bytes.
            var lengths = fields.Select(f => f[1] == "D" ? 8 : f[1] == "L" ? 1 : int.Parse(f[2])).ToArray();
            int headerLength = 32 + 32 * fields.Length + 1;
            int recordLength = 1 + lengths.Sum();
            // The hash is computed even without a password, but it is only used below when the
            // password is non-empty.
            byte[] hash = MD5.Create().ComputeHash(encoding.GetBytes(password ?? string.Empty));

            var header = new byte[headerLength];
            header[0] = 3;
            // The stored record count includes rows written as deleted.
            BitConverter.GetBytes(rows.Length).CopyTo(header, 4);
            BitConverter.GetBytes((ushort)headerLength).CopyTo(header, 8);
            BitConverter.GetBytes((ushort)recordLength).CopyTo(header, 10);
            if (!string.IsNullOrEmpty(password))
            {
                // Only a protected table gets this flag byte and the first four hash bytes. The
                // record count in bytes 4 to 7 stays unencrypted either way.
                header[15] = 1;
                Array.Copy(hash, 0, header, 16, 4);
            }

            for (int i = 0; i < fields.Length; i++)
            {
                Encoding.ASCII.GetBytes(fields[i][0]).CopyTo(header, 32 + 32 * i);
                header[32 + 32 * i + 11] = (byte)fields[i][1][0];
                header[32 + 32 * i + 16] = (byte)lengths[i];
                // The decimal count goes into byte 17; a column given without a fourth part gets
                // 0.
                header[32 + 32 * i + 17] = (byte)(fields[i].Length > 3 ? int.Parse(fields[i][3]) : 0);
            }
            header[headerLength - 1] = 0x0D;

            using (var stream = File.Create(path))
            {
                stream.Write(header, 0, headerLength);

                foreach (var row in rows)
                {
                    // A row that starts with Deleted has that marker dropped. The shorter value
                    // array is what selects the '*' flag instead of a blank.
                    var values = row.Length > 0 && row[0] == Deleted ? row.Skip(1).ToArray() : row;
                    var text = new StringBuilder(values.Length == row.Length ? " " : "*");
                    for (int i = 0; i < fields.Length; i++)
                    {
                        text.Append(Format(values[i], fields[i], lengths[i]));
                    }

                    // Code page 1252 uses one byte per character, so the byte length matches the
                    // padded text. The write below takes exactly recordLength bytes.
                    byte[] record = encoding.GetBytes(text.ToString());
                    if (!string.IsNullOrEmpty(password))
                    {
                        // Byte 0, the deletion flag, stays readable. Byte j uses hash byte (j - 1)
                        // mod 16, so the key repeats every 16 bytes: byte 17 uses hash[0] again.
                        for (int j = 1; j < recordLength; j++)
                        {
                            record[j] ^= hash[(j - 1) % 16];
                        }
                    }
                    stream.Write(record, 0, recordLength);
                }

                stream.WriteByte(0x1A);
            }
        }

        private static string Format(object value, string[] field, int length)
        {
            switch (value)
            {
                case null:
                    return new string(' ', length);
                case DateTime date:
                    return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                case bool flag:
                    return flag ? "T" : "F";
                case string text:
                    return text.PadRight(length);
                default:
                    int decimals = field.Length > 3 ? int.Parse(field[3]) : 0;
                    // Numbers are written in fixed-point form with the column's decimals and
                    // right-aligned. For example, 1234.5m in an N,12,2 column becomes "1234.50"
                    // padded on the left to 12 characters.
                    return Convert.ToDecimal(value).ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
            }
        }
    }
}
