/*
 * Adds custom SQL functions to System.Data.SQLite: a scalar LEFT that keeps a prefix of text or
 * blob values, and two collations that compare strings under a fixed de-CH culture, one ignoring
 * case and accents and one not. Activate registers all three types so SQL can use them by their
 * attribute names.
 */
using System;
using System.Data.SQLite;
using System.Globalization;

namespace Melbetra.SQLiteExtensions
{
    /// <summary>
    /// Arguments = -1 accepts any argument count; only the first two are read, with the prefix
    /// length second.
    /// </summary>
    [SQLiteFunction(Name = "LEFT", FuncType = FunctionType.Scalar, Arguments = -1)]
    public class LeftFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            int length = Convert.ToInt32(args[1]);
            if (args[0] == DBNull.Value)
                return DBNull.Value;
            if (args[0].GetType() == typeof(byte[]))
            {
                // get first n bytes of array
                byte[] bytes = (byte[]) args[0];
                // When the length covers the whole blob, the input array itself is returned, so
                // LEFT(x'0102', 5) yields both bytes.
                if (length >= bytes.Length)
                    return bytes;
                var retVal = new byte[length];
                Array.Copy(bytes, retVal, length);
                return retVal;
            }

            // Non-blob values such as numbers become text first, so LEFT(12345, 2) gives '12'.
            var s = Convert.ToString(args[0]);
            return length >= s.Length ? s : s.Substring(0, length);
        }
    }

    [SQLiteFunction(Name = "UNACCENTED", FuncType = FunctionType.Collation)]
    public class CaseInsensitiveCollation : SQLiteFunction
    {
        private static readonly CultureInfo CultureInfo = CultureInfo.CreateSpecificCulture("de-CH");

        public override int Compare(string x, string y)
        {
            // Case and accents are ignored; other differences still decide the order.
            return string.Compare(x, y, CultureInfo, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
        }
    }

    [SQLiteFunction(Name = "UTF8CS", FuncType = FunctionType.Collation)]
    public class CaseSensitiveCollation : SQLiteFunction
    {
        private static readonly CultureInfo CultureInfo = CultureInfo.CreateSpecificCulture("de-CH");

        public override int Compare(string x, string y)
        {
            // Case and accents both matter here, but the order still follows de-CH culture rules
            // rather than raw code points.
            return string.Compare(x, y, CultureInfo, CompareOptions.None);
        }
    }

    public static class SQLiteExtensions
    {
        public static void Activate()
        {
            SQLiteFunction.RegisterFunction(typeof (CaseSensitiveCollation));
            SQLiteFunction.RegisterFunction(typeof (CaseInsensitiveCollation));
            SQLiteFunction.RegisterFunction(typeof (LeftFunction));
        }
    }
}
