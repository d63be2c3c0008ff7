/*
 * Checks the LEFT function and the UNACCENTED and UTF8CS collations made available by
 * SQLiteExtensions.Activate. Each test runs SQL on a new in-memory database and compares the
 * returned values.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Melbetra.SQLiteExtensions;
using Xunit;

namespace ElroLio.Tests
{
    public class SQLiteExtensionsTests
    {
        /// <summary>
        /// Activates the extensions before the connection opens, then flattens every column of
        /// every row into one list, so each test compares all its results as one array.
        /// </summary>
        private static List<object> Query(string sql)
        {
            SQLiteExtensions.Activate();
            var values = new List<object>();
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            values.Add(reader.GetValue(i));
                        }
                    }
                }
            }
            return values;
        }

        [Fact]
        public void LeftCutsTextNumbersAndBlobs()
        {
            // For text, LEFT counts characters rather than UTF-8 bytes, so Zür keeps its umlaut.
            // It turns 12345 into the text 12, counts bytes for blobs, returns shorter input whole
            // and passes NULL through.
            var values = Query("SELECT LEFT('Zürich', 3), LEFT('Bern', 10), LEFT(12345, 2), LEFT(X'0102030405', 2), LEFT(X'0102030405', 8), LEFT(NULL, 2)");
            Assert.Equal(new object[] { "Zür", "Bern", "12", new byte[] { 1, 2 }, new byte[] { 1, 2, 3, 4, 5 }, DBNull.Value }, values);
        }

        [Fact]
        public void CollationsDifferByCaseAndAccents()
        {
            // UNACCENTED ignores case and accents, so the comparison gives 1; UTF8CS tells the
            // strings apart and gives 0.
            Assert.Equal(new object[] { 1L, 0L }, Query("SELECT 'Bär' = 'bar' COLLATE UNACCENTED, 'Bär' = 'bar' COLLATE UTF8CS"));
            const string names = "CREATE TABLE Names (Name TEXT); INSERT INTO Names VALUES ('Bär'), ('bär'), ('Aal'), ('aal'), ('Berg'); SELECT Name FROM Names ORDER BY Name COLLATE ";
            // UNACCENTED sees Aal and aal as equal, so rowid breaks the tie in insert order.
            // UTF8CS puts lower case before upper case.
            Assert.Equal(new object[] { "Aal", "aal", "Bär", "bär", "Berg" }, Query(names + "UNACCENTED, rowid"));
            Assert.Equal(new object[] { "aal", "Aal", "bär", "Bär", "Berg" }, Query(names + "UTF8CS"));
        }
    }
}
