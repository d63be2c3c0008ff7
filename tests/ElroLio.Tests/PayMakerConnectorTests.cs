/*
 * Feeds accounts, payments, beneficiaries and booking texts to PayMakerConnector for mandator 2 of
 * a new two-mandator database. Each test then reads the stored rows back with SQL to check how
 * every input was matched, converted or left out. The connector gets a progress bar and a label
 * that live in a panel, so disposing the panel after the connector also disposes both controls.
 * Tests that need existing data insert it through Rows before calling the connector, and the
 * counts of ignored inputs are checked in the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElroLio.DTO;
using ElroLio.Resources;
using Xunit;

namespace ElroLio.Tests
{
    /// <summary>
    /// The import rules, through PayMakerConnector as the wizard calls it, for the second of two
    /// mandators in a stand-in database.
    /// </summary>
    public class PayMakerConnectorTests : IDisposable
    {
        /// <summary>
        /// Each test instance creates its own database with two mandators; the tests target the
        /// second one, Id 2.
        /// </summary>
        private readonly string db = PayMakerStandIn.Program.CreateDatabase(TestData.NewFolder(), "Muster AG", "Beispiel GmbH");
        private readonly Panel panel = new Panel();
        private readonly PayMakerConnector conn;

        public PayMakerConnectorTests()
        {
            var bar = new ProgressBar();
            var label = new Label();
            panel.Controls.Add(bar);
            panel.Controls.Add(label);
            // SelectedMandator must carry Id 2 because every query below filters on MandatorId =
            // 2.
            conn = new PayMakerConnector(db, bar, label) { SelectedMandator = new Mandator { Id = 2, Name = "Beispiel GmbH" } };
        }

        public void Dispose()
        {
            conn.Dispose();
            panel.Dispose();
        }

        /// <summary>
        /// The values bind in order to the ? placeholders of the statement.
        /// </summary>
        private List<object[]> Rows(string sql, params object[] values)
        {
            return TestData.Rows(db, sql, values);
        }

        [Fact]
        public void AccountsAreMatchedOrCreatedForTheMandator()
        {
            string existingId = Guid.NewGuid().ToString();
            // The existing account stores its IBAN with spaces and is inserted without an
            // AccountPerMandator row.
            Rows("INSERT INTO Account (AccountId, Number, PropNumber, BC) VALUES (?, ?, ?, ?)", existingId, "CH93 0076 2011 6238 5295 7", "30-1234-5", "762");
            var accounts = new List<Account>
            {
                new Account { IBAN = TestData.Iban, AccountNumber = "30-1234-5" },
                new Account { AccountNumber = "30-1234-5", IID = 762 },
                new Account { AccountNumber = "30-1234-5", IID = 999 },
                new Account { IBAN = "DE89 3704 0044 0532 0130 00", AccountNumber = "123", IID = 500, Addressline1 = "Muster AG", ZIP = "8000", City = "Zürich", Currency = "EUR" },
                new Account { AccountNumber = "80-2-2", IID = 9000, Description = "Post" },
                new Account { AccountNumber = "8022", IID = 9000 },
            };

            conn.AddAccounts(accounts);

            // Matching, traced per entry. The unspaced IBAN finds the spaced Number. The account
            // number with IID 762 finds PropNumber and BC. IID 999 differs in BC and is added. The
            // foreign IBAN and the 80-2-2 account are added. 8022 matches the 80-2-2 just added in
            // the same call, with dashes ignored.
            Assert.Equal("Exists Exists Added Added Added Exists", string.Join(" ", accounts.Select(x => x.State)));
            Assert.Equal(new[] { existingId, existingId }, accounts.Take(2).Select(x => x.PayMakerId.ToString()));
            Assert.Equal(accounts[4].PayMakerId, accounts[5].PayMakerId);
            // BC is text, so ORDER BY puts 500 before 9000 before 999. Description falls back to
            // Number when none is given, and HolderAddr2 joins ZIP and City with a space. Missing
            // address parts are stored as empty strings, while a missing Currency stays NULL. The
            // matched existing account does not appear in this join.
            var rows = Rows("SELECT a.Number, a.PropNumber, a.BC, a.Description, a.HolderAddr1, a.HolderAddr2, a.Currency FROM Account a JOIN AccountPerMandator m ON m.AccountId = a.AccountId WHERE m.MandatorId = 2 ORDER BY a.BC");
            Assert.Equal(new[]
            {
                new object[] { "DE89 3704 0044 0532 0130 00", "123", "500", "DE89 3704 0044 0532 0130 00", "Muster AG", "8000 Zürich", "EUR" },
                new object[] { "80-2-2", DBNull.Value, "9000", "Post", string.Empty, string.Empty, DBNull.Value },
                new object[] { "30-1234-5", DBNull.Value, "999", "30-1234-5", string.Empty, string.Empty, DBNull.Value },
            }, rows);
            // Only the three added accounts are counted in the message.
            Assert.Contains(string.Format(Strings.MsgAccountsCreated, 3), Logger.GetLog(false));
        }

        [Fact]
        public void PaymentsGetTheirTypeFlagsAndReference()
        {
            conn.AddAccounts(new List<Account> { new Account { IBAN = TestData.Iban, AccountNumber = "30-1234-5" } });
            // Every payment starts as the same domestic payment in CHF; the changes below each
            // vary a few inputs.
            Func<int, string, Payment> payment = (amount, type) => new Payment { AccountNumber = "30-1234-5", Amount = amount, PaymentType = type, CreditorAccount = "01-1067-4", Currency = "CHF" };
            var payments = new List<Payment>
            {
                payment(1, "R"),
                payment(2, "G"),
                payment(3, "B"),
                payment(4, "K"),
                payment(5, "K"),
                payment(6, "K"),
                payment(7, "K"),
                payment(8, "U"),
                payment(9, "I"),
                payment(10, "X"),
                payment(11, "R"),
            };
            payments[0].ComReference = "123";
            // The debit account is given by IBAN instead of account number and must still resolve
            // to the account added above.
            payments[0].AccountNumber = TestData.Iban;
            payments[1].Salary = true;
            payments[3].CreditorAccount = "CH56 0483-5";
            foreach (var p in payments.Skip(4).Take(3))
            {
                p.Abroad = true;
                p.Swift = true;
                p.Currency = "EUR";
                p.CreditorAccount = "DE89 3704 0044 0532 0130 00";
            }
            payments[5].ChargeBearer = Payment.ChargeBearerCode.OUR;
            payments[6].ChargeBearer = Payment.ChargeBearerCode.BEN;
            payments[6].Currency = "USD";
            payments[10].AccountNumber = "99-9-9";

            conn.AddPayments(payments);

            // Rows follow Amount, so each row is the payment with that amount. Types: R and G give
            // 1, B gives 0, the K with a Swiss creditor gives 5, and U gives 16. ComReference is
            // left-padded with zeros to 27 characters, and the salary flag raises Flag from 64 to
            // 65. Abroad SWIFT payments give type 17, Country DE and Flag 80 without a charge
            // bearer; type 4 and Flag 72 with OUR; type 4 and Flag 96 with BEN and USD.
            Assert.Equal(new[]
            {
                new object[] { 1L, 1L, "0110674", new string('0', 24) + "123", string.Empty, 64L },
                new object[] { 2L, 1L, "0110674", string.Empty, string.Empty, 65L },
                new object[] { 3L, 0L, "0110674", string.Empty, string.Empty, 64L },
                new object[] { 4L, 5L, "CH560483-5", string.Empty, string.Empty, 64L },
                new object[] { 5L, 17L, "DE89370400440532013000", string.Empty, "DE", 80L },
                new object[] { 6L, 4L, "DE89370400440532013000", string.Empty, string.Empty, 72L },
                new object[] { 7L, 4L, "DE89370400440532013000", string.Empty, string.Empty, 96L },
                new object[] { 8L, 16L, "01-1067-4", string.Empty, string.Empty, 64L },
            }, Rows("SELECT CAST(Amount AS INTEGER), PaymentType, BenAccount, ComReference, Country, Flag FROM Payment WHERE MandatorId = 2 ORDER BY Amount"));
            // Payments 9, 10 and 11 are the three ignored ones.
            Assert.Contains(string.Format(Strings.MsgPaymentsIgnored, 3), Logger.GetLog(false));
        }

        [Fact]
        public void BeneficiariesGetTheirTypeByFile()
        {
            // CreditorCity is the only address value set, and it ends up in BenAddr1.
            Func<string, string, Beneficiary> beneficiary = (account, bankAccount) => new Beneficiary { CreditorAccount = account, BankAccount = bankAccount, CreditorCity = "Bern" };
            // The type comes from the file name passed in, not from the beneficiary's own fields.
            conn.AddBeneficiaries(new List<Beneficiary> { beneficiary("01-1067-4", "1-2") }, "epesrtn.dbf");
            conn.AddBeneficiaries(new List<Beneficiary> { beneficiary("01-2-2", string.Empty) }, "epesrend.dbf");
            conn.AddBeneficiaries(new List<Beneficiary> { beneficiary("80-5-5", "3-4") }, "eppkonto.dbf");
            conn.AddBeneficiaries(new List<Beneficiary> { beneficiary("CH56 0483 5", "12-34") }, "epbank.dbf");
            var abroad = beneficiary("DE89 3704 0044 0532 0130 00", "56-78");
            abroad.Abroad = true;
            conn.AddBeneficiaries(new List<Beneficiary> { abroad }, "epbank.dbf");
            // The epipi.dbf entry is not stored and is counted as ignored.
            conn.AddBeneficiaries(new List<Beneficiary> { beneficiary("IPI-1", string.Empty) }, "epipi.dbf");

            // Traced by file. epesrtn gives type 0 with dashes removed from BenAccount. epesrend
            // gives 6, a BenAccount of 14 zeros, and the dash-free creditor account as
            // BankAccount. eppkonto gives 1. A domestic epbank entry gives 5, with spaces removed
            // from BenAccount and dashes from BankAccount. An abroad one gives 4, Country DE and
            // Flag 16, and keeps its BankAccount as given.
            Assert.Equal(new[]
            {
                new object[] { 0L, "0110674", "1-2", "Bern", string.Empty, 0L },
                new object[] { 6L, "00000000000000", "0122", "Bern", string.Empty, 0L },
                new object[] { 1L, "8055", "3-4", "Bern", string.Empty, 0L },
                new object[] { 5L, "CH5604835", "1234", "Bern", string.Empty, 0L },
                new object[] { 4L, "DE89370400440532013000", "56-78", "Bern", "DE", 16L },
            }, Rows("SELECT PaymentType, BenAccount, BankAccount, BenAddr1, Country, Flag FROM Beneficiary WHERE MandatorId = 2 ORDER BY rowid"));
            Assert.Contains(string.Format(Strings.MsgBeneficiaryIgnored, 1), Logger.GetLog(false));
        }

        [Fact]
        public void BookingTextsAlreadyStoredAreNotAddedAgain()
        {
            // Miete already belongs to mandator 2 and Lohn only to mandator 1, so Lohn must still
            // be added for mandator 2.
            Rows("INSERT INTO BookingText (BookingTextId, Text, MandatorId) VALUES (?, 'Miete', 2), (?, 'Lohn', 1)", Guid.NewGuid().ToString(), Guid.NewGuid().ToString());

            // The text has 62 characters, more than the 50 that are kept.
            const string longText = "Jahresbeitrag Verein für Heimatkunde und Brauchtumspflege 2020";

            conn.AddBookingTexts(new List<string> { "Miete", "Lohn", "Neu", "Neu", longText });
            // This second call must not add the long text again, even though the stored row holds
            // only its first 50 characters.
            conn.AddBookingTexts(new List<string> { longText });

            // Each text appears once for mandator 2. Duplicates within the input list and texts
            // already stored for this mandator are skipped.
            Assert.Equal(new[] { new object[] { longText.Substring(0, 50) }, new object[] { "Lohn" }, new object[] { "Miete" }, new object[] { "Neu" } }, Rows("SELECT Text FROM BookingText WHERE MandatorId = 2 ORDER BY Text"));
        }
    }
}
