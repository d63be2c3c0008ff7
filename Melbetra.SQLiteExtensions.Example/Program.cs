using System;
using System.Data.SQLite;

namespace Melbetra.SQLiteExtensions.Example
{
    internal static class Program
    {
        private static void Main()
        {
            // SQLite has no LEFT function and no UNACCENTED or UTF8CS collation of its own. The
            // queries below depend on this call being made before the connection opens.
            SQLiteExtensions.Activate();
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                Console.WriteLine("LEFT('Zürich', 3) = " + Scalar(connection, "SELECT LEFT('Zürich', 3)"));
                Console.WriteLine("LEFT(12345, 2) = " + Scalar(connection, "SELECT LEFT(12345, 2)"));
                Console.WriteLine("LEFT(X'0102030405', 2) = " + BitConverter.ToString((byte[])Scalar(connection, "SELECT LEFT(X'0102030405', 2)")));
                Scalar(connection, "CREATE TABLE Names (Name TEXT); INSERT INTO Names VALUES ('Bär'), ('bär'), ('Aal'), ('aal'), ('Berg')");
                foreach (var collation in new[] { "UNACCENTED", "UTF8CS" })
                {
                    Console.Write("ORDER BY Name COLLATE " + collation + ":");
                    // Sorting by rowid as well breaks ties, so names the collation ranks as equal
                    // print in insert order.
                    using (var command = new SQLiteCommand("SELECT Name FROM Names ORDER BY Name COLLATE " + collation + ", rowid", connection))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.Write(" " + reader.GetString(0));
                        }
                    }
                    Console.WriteLine();
                }
            }
        }

        private static object Scalar(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                return command.ExecuteScalar();
            }
        }
    }
}
