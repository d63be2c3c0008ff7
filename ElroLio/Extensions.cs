using System.Data.SQLite;
using System.Linq;

namespace ElroLio
{
    public static class Extensions
    {
        /// <summary>
        /// Removes every character that is not a letter or a digit, e.g. from an account number or
        /// IBAN in print form; null and empty come back unchanged.
        /// </summary>
        public static string ReplaceSpecialSigns(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return new string(value.Where(char.IsLetterOrDigit).ToArray());
        }

        /// <summary>
        /// At most length characters; null stays null.
        /// </summary>
        public static string Cut(this string value, int length)
        {
            if (value == null || value.Length <= length)
            {
                return value;
            }

            return value.Substring(0, length);
        }

        public static string SafeGetString(this SQLiteDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);
        }
    }
}
