/*
 * Runs BRIRITORPayConnector against dBase tables that DbfWriter writes into a new temporary folder
 * for each test, then checks every field read back against the value written. Each test writes its
 * tables first and only then opens the connector through Connect, which calls InitDBase before any
 * read. The three cases are a protected folder read with its password, an unprotected folder with
 * deleted records and missing columns, and a wrong password, which still counts records but cannot
 * read them.
 */
using System;
using System.IO;
using ElroLio.DTO;
using ElroLio.Resources;
using Xunit;

namespace ElroLio.Tests
{
    public class BRIRITORPayConnectorTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder because xUnit builds a new instance of the class per test;
        /// Dispose then removes the folder with all its tables.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// InitDBase runs right after construction, so every test reads through a connector in the
        /// same initialised state.
        /// </summary>
        private BRIRITORPayConnector Connect()
        {
            var conn = new BRIRITORPayConnector(folder);
            conn.InitDBase();
            return conn;
        }

        [Fact]
        public void ReadsAProtectedFolderWithTheRightPassword()
        {
            // The null TYP value is written as blanks and must come back as a null Typ. The umlaut
            // checks that text survives the single-byte code page in both directions.
            DbfWriter.Write(Path.Combine(folder, "eplast.dbf"), "Geheim", new[] { "ACCOUNT,C,35", "IBAN,C,35", "IID,N,5", "DESCR,C,30", "SALDO,N,12,2", "LASTUPDATE,D", "TYP,N,2" },
                new object[] { "30-1234-5", "CH9300762011623852957", 9000, "Lohnkonto Zürich", 1234.5m, new DateTime(2019, 12, 31), null });
            // The second row leaves ARCHIVED, BANKIID and CHARGES blank, and the connector must
            // turn them into nulls. The first row's CHARGES text must map to ChargeBearerCode.OUR.
            DbfWriter.Write(Path.Combine(folder, "eparchiv.dbf"), "Geheim", new[] { "ACCOUNT,C,35", "TYPE,C,1", "DUEDATE,D", "ARCHIVED,D", "AMOUNT,N,12,2", "BENACCOUNT,C,35", "BANKIID,N,5", "CHARGES,C,3", "ABROAD,L", "SWIFT,L", "SALARY,L" },
                new object[] { "CH9300762011623852957", "K", new DateTime(2020, 1, 15), new DateTime(2020, 1, 16), 99.95m, "DE89370400440532013000", 700, "OUR", true, true, false },
                new object[] { "30-1234-5", "R", new DateTime(2020, 2, 1), null, 10m, "01-1067-4", null, null, false, false, true });
            DbfWriter.Write(Path.Combine(folder, "epbuch.dbf"), "Geheim", new[] { "TEXT,C,50" }, new object[] { "Miete März" });
            DbfWriter.Write(Path.Combine(folder, "epbank.dbf"), "Geheim", new[] { "BENACCOUNT,C,35", "BENCITY,C,30", "ABROAD,L" }, new object[] { "DE89370400440532013000", "Köln", true });

            using (var conn = Connect())
            {
                Assert.True(conn.CheckPassword("Geheim"));

                var account = Assert.Single(conn.GetAccounts("eplast.dbf", "Geheim"));
                Assert.Equal(new object[] { "30-1234-5", "CH9300762011623852957", 9000, "Lohnkonto Zürich", 1234.5m, new DateTime(2019, 12, 31), null },
                    new object[] { account.AccountNumber, account.IBAN, account.IID, account.Description, account.Saldo, account.LastUpdate, account.Typ });

                // Both rows are live, so the count is 2, and index 0 is the first row written.
                var payments = conn.GetPayments("eparchiv.dbf", "Geheim");
                Assert.Equal(2, payments.Count);
                var p = payments[0];
                Assert.Equal(new object[] { "CH9300762011623852957", "K", new DateTime(2020, 1, 15), new DateTime(2020, 1, 16), 99.95m, "DE89370400440532013000", 700, Payment.ChargeBearerCode.OUR, true, true, false },
                    new object[] { p.AccountNumber, p.PaymentType, p.DueDate, p.Archived, p.Amount, p.CreditorAccount, p.BankIid, p.ChargeBearer, p.Abroad, p.Swift, p.Salary });
                Assert.Null(payments[1].Archived);
                Assert.Null(payments[1].BankIid);
                Assert.Null(payments[1].ChargeBearer);
                Assert.True(payments[1].Salary);

                Assert.Equal(new[] { "Miete März" }, conn.GetBookingTexts("epbuch.dbf", "Geheim"));

                var beneficiary = Assert.Single(conn.GetBeneficiaries("epbank.dbf", "Geheim"));
                Assert.Equal(new object[] { "DE89370400440532013000", "Köln", true }, new object[] { beneficiary.CreditorAccount, beneficiary.CreditorCity, beneficiary.Abroad });
            }
        }

        [Fact]
        public void SkipsDeletedRecordsAndLeavesMissingColumnsAtTheirDefault()
        {
            // A null password writes the tables unprotected. The middle row is marked deleted, so
            // the header still counts three records but only the first and third may be read.
            DbfWriter.Write(Path.Combine(folder, "eplast.dbf"), null, new[] { "ACCOUNT,C,35" },
                new object[] { "30-1-1" }, new object[] { DbfWriter.Deleted, "30-2-2" }, new object[] { "30-3-3" });
            // This table has no columns for BankAccount, Currency or ChargeBearer. Those
            // properties keep their defaults: an empty string for BankAccount and null for the
            // other two.
            DbfWriter.Write(Path.Combine(folder, "epopen.dbf"), null, new[] { "ACCOUNT,C,35", "AMOUNT,N,12,2" },
                new object[] { DbfWriter.Deleted, "30-1-1", 5m }, new object[] { "30-1-1", 7m });

            using (var conn = Connect())
            {
                // On an unprotected folder any password passes the check, and any password, even
                // an empty one, reads the records.
                Assert.True(conn.CheckPassword("beliebig"));
                // RecordCount gives 2 although the header DbfWriter writes holds 3, so deleted
                // records are left out of the count.
                Assert.Equal(2, conn.RecordCount("eplast.dbf", "beliebig"));
                Assert.Equal(new[] { "30-1-1", "30-3-3" }, conn.GetAccounts("eplast.dbf", "beliebig").ConvertAll(a => a.AccountNumber));

                Assert.Equal(1, conn.RecordCount("epopen.dbf", string.Empty));
                var payment = Assert.Single(conn.GetPayments("epopen.dbf", string.Empty));
                Assert.Equal(7m, payment.Amount);
                Assert.Equal(string.Empty, payment.BankAccount);
                Assert.Null(payment.Currency);
                Assert.Null(payment.ChargeBearer);
            }
        }

        [Fact]
        public void RefusesAWrongPassword()
        {
            DbfWriter.Write(Path.Combine(folder, "eplast.dbf"), "Geheim", new[] { "ACCOUNT,C,35" }, new object[] { "30-1-1" });

            using (var conn = Connect())
            {
                Assert.False(conn.CheckPassword("Falsch"));
                // The count still comes back with a wrong password because DbfWriter encrypts only
                // the records, not the header. Reading the records throws, with the same message
                // for a wrong and for an empty password.
                Assert.Equal(1, conn.RecordCount("eplast.dbf", "Falsch"));
                Assert.Equal(Strings.MsgBriritorPayCannotBeRead, Assert.Throws<Exception>(() => conn.GetAccounts("eplast.dbf", "Falsch")).Message);
                Assert.Equal(Strings.MsgBriritorPayCannotBeRead, Assert.Throws<Exception>(() => conn.GetAccounts("eplast.dbf", string.Empty)).Message);
            }
        }
    }
}
