/*
 * Provides shared fixtures for the connector and wizard tests: new temporary folders, a complete
 * source folder of dBase tables with known record counts, and SQL access to a database file. The
 * SQL access uses the connection string that PayMakerConnector itself builds.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Xunit;

// The wizard tests share the forms' thread state and the install registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElroLio.Tests
{
    /// <summary>
    /// A BRIRITOR Pay source folder and a PayMaker stand-in installation in a temporary folder.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// This value is unspaced, while the source's eplast.dbf stores the same number with
        /// spaces, so payments that use this value test matching across both forms.
        /// </summary>
        public const string Iban = "CH9300762011623852957";

        public static string NewFolder()
        {
            // All folders sit in one ElroLio.Tests directory under the temp path, each named by a
            // new GUID so that no two tests share a folder.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ElroLio.Tests", Guid.NewGuid().ToString())).FullName;
        }

        /// <summary>
        /// Every table of a BRIRITOR Pay folder, each with records; epesrend is left out.
        /// </summary>
        public static string WriteSource(string password)
        {
            // A null or empty password leaves every table unprotected. Live record counts are 2 in
            // eplast, 2 in epopen, 1 in eparchiv (its first row is deleted), 2 in epbuch, and 1
            // each in epesrtn, eppkonto, epbank and epipi. The wizard's validation message lists
            // these counts.
            string folder = NewFolder();
            string[] payment = { "ACCOUNT,C,35", "TYPE,C,1", "DUEDATE,D", "AMOUNT,N,12,2", "BENACCOUNT,C,35", "REFERENCE,C,27" };
            string[] beneficiary = { "BENACCOUNT,C,35", "BENADDR1,C,35", "ABROAD,L" };

            // The second account has no IBAN, so it can only be matched by its number and IID.
            DbfWriter.Write(Path.Combine(folder, "eplast.dbf"), password, new[] { "ACCOUNT,C,35", "IBAN,C,35", "IID,N,5", "DESCR,C,30" },
                new object[] { "30-1234-5", "CH93 0076 2011 6238 5295 7", 762, "Lohnkonto" },
                new object[] { "80-2-2", null, 9000, "Postkonto" });
            DbfWriter.Write(Path.Combine(folder, "epopen.dbf"), password, payment,
                new object[] { Iban, "R", new DateTime(2020, 1, 31), 10.5m, "01-1067-4", "123" },
                new object[] { "80-2-2", "U", new DateTime(2020, 2, 1), 20m, "CH5604835012345678009", null });
            DbfWriter.Write(Path.Combine(folder, "eparchiv.dbf"), password, payment,
                new object[] { DbfWriter.Deleted, Iban, "B", new DateTime(2019, 1, 1), 1m, "01-1-1", null },
                new object[] { Iban, "B", new DateTime(2019, 1, 2), 2m, "01-2-2", null });
            DbfWriter.Write(Path.Combine(folder, "epbuch.dbf"), password, new[] { "TEXT,C,50" }, new object[] { "Miete" }, new object[] { "Lohn" });
            DbfWriter.Write(Path.Combine(folder, "epesrtn.dbf"), password, beneficiary, new object[] { "01-1067-4", "Elektro AG", false });
            DbfWriter.Write(Path.Combine(folder, "eppkonto.dbf"), password, beneficiary, new object[] { "80-5-5", "Verein", false });
            DbfWriter.Write(Path.Combine(folder, "epbank.dbf"), password, beneficiary, new object[] { "DE89370400440532013000", "Bank Köln", true });
            // The connector does not import epipi rows, so the import test expects three
            // beneficiaries from these four tables.
            DbfWriter.Write(Path.Combine(folder, "epipi.dbf"), password, beneficiary, new object[] { "IPI-1", "IPI", true });
            return folder;
        }

        public static string ConnectionString(string dbPath)
        {
            // The connector is built without progress controls only to read its connection string,
            // and it is disposed at once.
            using (var pmConn = new PayMakerConnector(dbPath, null, null))
            {
                return pmConn.ConnectionString;
            }
        }

        /// <summary>
        /// The rows of a statement against the PayMaker database, each as an array of its values.
        /// </summary>
        public static List<object[]> Rows(string dbPath, string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var cnn = new SQLiteConnection(ConnectionString(dbPath)))
            {
                cnn.Open();
                var cmd = new SQLiteCommand(sql, cnn);
                foreach (var value in values)
                {
                    // A null parameter name leaves each value positional, so the values bind to
                    // the ? placeholders in order.
                    cmd.Parameters.AddWithValue(null, value);
                }
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills the whole array and gives DBNull for NULL columns, which
                        // is what the tests compare against.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
