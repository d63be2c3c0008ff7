/*
 * Copies accounts, booking texts, payments and beneficiaries into a password-protected SQLite file
 * and lists the mandators stored in it. It can also collect install registry XML files from
 * folders under the all-users application data folder. Each import method opens its own connection
 * from ConnectionString, loops over the given list, steps the Windows Forms progress bar once per
 * item, inserts rows with positional parameters and logs counts at the end. The import methods
 * share SelectedMandator, which must be set first. AddAccounts fills the PayMakerAccounts cache,
 * and AddPayments reads it to resolve each payment's account, so AddAccounts has to run before
 * AddPayments. A failed insert is logged and rethrown, which stops the rest of the list.
 */
namespace ElroLio
{
    using Melbetra.SQLiteExtensions;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using ElroLio.DTO;
    using ElroLio.Resources;

    /// <summary>
    /// Keeps no database connection between calls, so the import methods can be called in any order
    /// that meets the preconditions named on them.
    /// </summary>
    public class PayMakerConnector : IDisposable
    {
        /// <summary>
        /// Set only by the three-argument constructor. Every import method and StepProgressBar uses
        /// it without a null check, so those methods need that constructor.
        /// </summary>
        ProgressBar prgBar;
        /// <summary>
        /// Shows the step text. Its Parent is refreshed along with it, so the label must sit inside
        /// a container control.
        /// </summary>
        Label lblState;

        #region Properties

        /// <summary>
        /// Read only when the connection string is built in the constructor. Changing it later does
        /// not change ConnectionString.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Every database method opens a fresh connection from this value. The parameterless
        /// constructor leaves it unset, so the caller must assign it before any database call.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Its Id goes into the MandatorId column of every inserted booking text, payment,
        /// beneficiary and account link. It also filters the booking texts read back from the file.
        /// </summary>
        public Mandator SelectedMandator { get; set; }

        /// <summary>
        /// Holds the Account table rows plus the accounts inserted during this object's life. It
        /// stays null until AddAccounts fills it, and once filled it is never reloaded.
        /// </summary>
        public AccountList PayMakerAccounts { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves FilePath, ConnectionString and the progress controls unset. The caller sets the
        /// properties itself, but the import methods still need the progress controls.
        /// </summary>
        public PayMakerConnector()
        {
            SQLiteExtensions.Activate();
        }

        public PayMakerConnector(string filePath, ProgressBar prgBar, Label lblState)
        {
            SQLiteExtensions.Activate();
            FilePath = filePath;
            // Depends on FilePath, which is why FilePath is assigned on the line above.
            ConnectionString = BuildConnectionString();
            this.prgBar = prgBar;
            this.lblState = lblState;
        }

        #endregion

        /// <summary>
        /// Reads every Mandator row with no filter and returns an empty list for an empty table.
        /// GetString is used for Name and Description, so both columns need text values. The catch
        /// only rethrows, so open and read failures reach the caller.
        /// </summary>
        public List<Mandator> GetMandators()
        {
            List<Mandator> mList = new List<Mandator>();

            try
            {
                Mandator mRec;

                using (SQLiteConnection cnn = new SQLiteConnection(ConnectionString))
                {
                    cnn.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT MandatorId, Name, Description FROM Mandator", cnn))
                    {
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                mRec = new Mandator();
                                // Column indexes 0 to 2 follow the order of the SELECT list.
                                mRec.Id = reader.GetInt32(0);
                                mRec.Name = reader.GetString(1);
                                mRec.Description = reader.GetString(2);

                                mList.Add(mRec);
                            }
                        }
                    }

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return mList;
        }

        /// <summary>
        /// Matches each incoming account against the cached file accounts and inserts the rest as
        /// new Account rows linked to SelectedMandator. Every item of accList gets PayMakerId and
        /// State set as a side effect: Exists with the stored id when a match is found, Added with
        /// a new Guid otherwise.
        /// </summary>
        public void AddAccounts(List<Account> accList)
        {
            try
            {
                // Maximum equals the item count and the loop steps once per item, so the bar's
                // Value never passes Maximum.
                ResetProgressBar(accList.Count);
                int added = 0;
                int existing = 0;

                using (SQLiteConnection cnn = new SQLiteConnection(ConnectionString))
                {
                    cnn.Open();

                    Account pmAccount;

                    // The cache is loaded only on the first call. Later calls reuse it, including
                    // the accounts that earlier calls inserted.
                    if (PayMakerAccounts == null)
                    {
                        Logger.WriteLogDetails("Get accounts from PayMaker", Logger.LogType.Info);

                        StringBuilder sbSql = new StringBuilder();
                        string number = string.Empty;

                        PayMakerAccounts = new AccountList();

                        sbSql.Append("SELECT AccountId, Number, PropNumber, BC ");
                        sbSql.Append("FROM Account ");

                        using (SQLiteCommand cmd = new SQLiteCommand(sbSql.ToString(), cnn))
                        {
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                Account mRec;

                                while (reader.Read())
                                {
                                    mRec = new Account();
                                    mRec.PayMakerId = reader.GetGuid(0);

                                    // Number is stored as IBAN when it passes the bank account
                                    // check, and as AccountNumber otherwise.
                                    number = reader.GetString(1).ReplaceSpecialSigns();
                                    
                                    if (Clx.Epayment.Portable.FormatHandler.Account.IsValidBankAccount(number))
                                    {
                                        mRec.IBAN = number;
                                    }
                                    else
                                    {
                                        mRec.AccountNumber = number;
                                    }

                                    // A non-empty PropNumber overwrites the AccountNumber set
                                    // above. A row with an IBAN in Number and a PropNumber
                                    // therefore ends with both fields filled.
                                    number = reader.SafeGetString(2).ReplaceSpecialSigns();
                                    if (!string.IsNullOrEmpty(number))
                                    {
                                        mRec.AccountNumber = number;
                                    }

                                    // BC is stored as text. int.Parse throws on non-numeric text,
                                    // which ends the whole call.
                                    mRec.IID = int.Parse(reader.GetString(3));
                                    PayMakerAccounts.Add(mRec);
                                }
                            }
                        }

                        Logger.WriteLogDetails(string.Format("Total accounts in PayMaker: {0}", PayMakerAccounts.Count()), Logger.LogType.Info);
                    }

                    foreach (var acc in accList)
                    {
                        StepProgressBar();

                        Logger.WriteLogDetails(string.Format("Check if account exists: '{0}'", string.IsNullOrEmpty(acc.IBAN) ? acc.AccountNumber : acc.IBAN), Logger.LogType.Info);
                        // With an empty cache the lookup is skipped and every account in accList
                        // is inserted.
                        if (PayMakerAccounts.Any())
                        {
                            Account mRec = PayMakerAccounts.Find(acc.IBAN, acc.AccountNumber, acc.IID);
                            
                            if (mRec != null)
                            {
                                acc.PayMakerId = mRec.PayMakerId;
                                acc.State = Account.AccountState.Exists;

                                // The cached record takes the incoming numbers, so later lookups
                                // against the cache see the numbers as this import gives them.
                                mRec.IBAN = acc.IBAN.ReplaceSpecialSigns();
                                mRec.AccountNumber = acc.AccountNumber.ReplaceSpecialSigns();
                                mRec.State = acc.State;

                                existing++;
                            }
                        }

                        // Also true for a found account only if the stored id was missing. An
                        // account that arrived with a PayMakerId already set and had no match is
                        // neither inserted nor counted.
                        if (!acc.PayMakerId.HasValue)
                        {
                            Logger.WriteLogDetails(string.Format("Create new account '{0}'", string.IsNullOrEmpty(acc.IBAN) ? acc.AccountNumber : acc.IBAN), Logger.LogType.Info);

                            acc.PayMakerId = Guid.NewGuid();
                            acc.State = Account.AccountState.Added;
                            added++;

                            // The parameters are positional, so the AddWithValue calls below must
                            // keep the order of these 13 columns.
                            SQLiteCommand cmdAccount = new SQLiteCommand("INSERT INTO Account (AccountId, Number, PropNumber, BC, Type, Description, HolderAddr1, HolderAddr2, HolderAddr3, HolderAddr4, Currency, Balance, LastUpdate) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)", cnn);

                            cmdAccount.Parameters.AddWithValue(null, acc.PayMakerId.ToString());
                            // Number gets the IBAN when there is one, otherwise the account
                            // number. PropNumber carries the account number only when it sits next
                            // to an IBAN, otherwise it is NULL.
                            cmdAccount.Parameters.AddWithValue(null, !string.IsNullOrEmpty(acc.IBAN) ? acc.IBAN.Cut(35) : acc.AccountNumber.Cut(35));
                            cmdAccount.Parameters.AddWithValue(null, !string.IsNullOrEmpty(acc.IBAN) ? acc.AccountNumber.Cut(35) : null);
                            cmdAccount.Parameters.AddWithValue(null, acc.IID);
                            // Type is always written as 0 for imported accounts.
                            cmdAccount.Parameters.AddWithValue(null, 0);
                            cmdAccount.Parameters.AddWithValue(null, acc.GetDescription().Cut(50));
                            cmdAccount.Parameters.AddWithValue(null, acc.GetAddressLine(1).Cut(50));
                            cmdAccount.Parameters.AddWithValue(null, acc.GetAddressLine(2).Cut(50));
                            cmdAccount.Parameters.AddWithValue(null, acc.GetAddressLine(3).Cut(50));
                            cmdAccount.Parameters.AddWithValue(null, acc.GetAddressLine(4).Cut(50));
                            cmdAccount.Parameters.AddWithValue(null, acc.Currency.Cut(3));
                            cmdAccount.Parameters.AddWithValue(null, acc.Saldo);
                            cmdAccount.Parameters.AddWithValue(null, acc.LastUpdate);

                            // Links the new account to SelectedMandator as active (1). It is
                            // executed after the Account insert, so its AccountId refers to a row
                            // that already exists.
                            SQLiteCommand cmdAccountPerMandator = new SQLiteCommand("INSERT INTO AccountPerMandator (AccountPerMandatorId, MandatorId, AccountId, Active) VALUES (?,?,?,?)", cnn);

                            cmdAccountPerMandator.Parameters.AddWithValue(null, Guid.NewGuid().ToString());
                            cmdAccountPerMandator.Parameters.AddWithValue(null, SelectedMandator.Id);
                            cmdAccountPerMandator.Parameters.AddWithValue(null, acc.PayMakerId.ToString());
                            cmdAccountPerMandator.Parameters.AddWithValue(null, 1);
                            
                            // No transaction wraps these inserts or the loop, so rows written for
                            // earlier items stay in the file when a later insert fails. The
                            // failure is logged and rethrown with only its message.
                            try
                            {
                                cmdAccount.ExecuteNonQuery();
                                Logger.WriteLogDetails(string.Format("Merge account '{0}' with mandator '{1}'", string.IsNullOrEmpty(acc.IBAN) ? acc.AccountNumber : acc.IBAN, SelectedMandator.Id), Logger.LogType.Info);
                                cmdAccountPerMandator.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteLogMessage(string.Format(Strings.MsgAccountCreationFailed, string.IsNullOrEmpty(acc.IBAN) ? acc.AccountNumber : acc.IBAN, SelectedMandator.Id), Logger.LogType.Error, ex);
                                throw new Exception(ex.Message);
                            }
                            finally
                            {
                                cmdAccount.Dispose();
                                cmdAccountPerMandator.Dispose();
                            }

                            // A new account is added to the cache so that later entries of
                            // accList, later calls and AddPayments find it instead of inserting it
                            // again.
                            pmAccount = new Account();
                            pmAccount.PayMakerId = acc.PayMakerId;
                            pmAccount.State = acc.State;
                            pmAccount.IID = acc.IID;
                            pmAccount.IBAN = acc.IBAN.ReplaceSpecialSigns();
                            pmAccount.AccountNumber = acc.AccountNumber.ReplaceSpecialSigns();
                            PayMakerAccounts.Add(pmAccount);
                        }
                    }

                    // Both counts are logged even when zero. Accounts skipped at the PayMakerId
                    // check appear in neither count.
                    Logger.WriteLogMessage(string.Format(Strings.MsgAccountsCreated, added), Logger.LogType.Info);
                    Logger.WriteLogMessage(string.Format(Strings.MsgAccountsExists, existing), Logger.LogType.Info);

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts each entry of briritorBookingTexts that SelectedMandator does not have yet, and
        /// counts the entries that already exist. SelectedMandator must be set before the call.
        /// </summary>
        public void AddBookingTexts(List<string> briritorBookingTexts)
        {
            List<string> bookingTexts;

            try
            {
                ResetProgressBar(briritorBookingTexts.Count);
                bool found = false;
                int added = 0;
                int existing = 0;

                bookingTexts = new List<string>();

                using (SQLiteConnection cnn = new SQLiteConnection(ConnectionString))
                {
                    cnn.Open();

                    Logger.WriteLogDetails("Get booking texts from PayMaker", Logger.LogType.Info);

                    #region Read PayMaker booking texts

                    StringBuilder sbSql = new StringBuilder();

                    sbSql.Append("SELECT BookingTextId, Text, MandatorId ");
                    sbSql.Append("FROM BookingText ");
                    // Because of this filter, a text already stored for a different mandator is
                    // still inserted for this one.
                    sbSql.Append("WHERE (MandatorId = ?)");

                    using (SQLiteCommand cmd = new SQLiteCommand(sbSql.ToString(), cnn))
                    {
                        cmd.Parameters.AddWithValue(null, SelectedMandator.Id);

                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Only the Text column is kept, since the comparison below needs
                                // nothing else.
                                bookingTexts.Add(reader.GetString(1));
                            }
                        }
                    }

                    Logger.WriteLogDetails(string.Format("Total booking texts in PayMaker: {0}", bookingTexts.Count), Logger.LogType.Info);

                    #endregion

                    foreach (var text in briritorBookingTexts)
                    {
                        StepProgressBar();

                        found = false;

                        // Matching is an exact, case-sensitive comparison with the text as it is
                        // stored, cut to 50 characters.
                        if (bookingTexts.Any() && bookingTexts.IndexOf(text.Cut(50)) != -1)
                        {
                            found = true;
                            existing++;
                        }

                        // Texts added here are put into bookingTexts, so a duplicate inside
                        // briritorBookingTexts is inserted once.
                        if (!found)
                        {
                            added++;

                            // Each inserted text gets a new Guid as its key.
                            SQLiteCommand cmd = new SQLiteCommand("INSERT INTO BookingText (BookingTextId, Text, MandatorId) VALUES (?,?,?)", cnn);
                            cmd.Parameters.AddWithValue(null, Guid.NewGuid().ToString());
                            cmd.Parameters.AddWithValue(null, text.Cut(50));
                            cmd.Parameters.AddWithValue(null, SelectedMandator.Id);

                            try
                            {
                                cmd.ExecuteNonQuery();
                                // The text is added to the in-memory list only after the insert
                                // succeeds.
                                bookingTexts.Add(text.Cut(50));
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteLogMessage(string.Format(Strings.MsgBookingtextCreationFailed, text), Logger.LogType.Error, ex);
                                throw new Exception(ex.Message);
                            }
                            finally
                            {
                                cmd.Dispose();
                            }
                        }
                    }

                    // A duplicate within briritorBookingTexts counts once as added and then as
                    // existing for each later copy.
                    Logger.WriteLogMessage(string.Format(Strings.MsgBookingtextCreated, added), Logger.LogType.Info);
                    Logger.WriteLogMessage(string.Format(Strings.MsgBookingtextExists, existing), Logger.LogType.Info);

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Translates each payment's letter type into a numeric type code, builds its flag bits,
        /// strips separators from account fields and inserts a Payment row for SelectedMandator. It
        /// needs PayMakerAccounts filled by AddAccounts. A payment whose AccountNumber is not found
        /// there is skipped and counted as ignored.
        /// </summary>
        public void AddPayments(List<Payment> pmtList)
        {
            try
            {
                // The bar is set directly rather than through ResetProgressBar, so the label keeps
                // its old text until the first step.
                prgBar.Maximum = pmtList.Count;
                prgBar.Value = 0;
                int added = 0;
                int ignored = 0;

                using (SQLiteConnection cnn = new SQLiteConnection(ConnectionString))
                {
                    cnn.Open();

                    foreach (var pmt in pmtList)
                    {
                        StepProgressBar();

                        // Resolves the debtor account through the cache, not through a query, so
                        // accounts added to the file by other means after the cache was loaded are
                        // not found.
                        pmt.AccountId = PayMakerAccounts.FindId(pmt.AccountNumber);

                        if (!pmt.AccountId.HasValue)
                        {
                            Logger.WriteLogDetails(string.Format("Debtor account '{0}' not found", pmt.AccountNumber), Logger.LogType.Info);
                            ignored++;
                            continue;
                        }

                        // Every branch that reaches the insert leaves PaymentType as a numeric
                        // string, which int.Parse reads later. "I" and unknown letters skip the
                        // payment.
                        switch (pmt.PaymentType)
                        {
                            case "R":
                            case "G":
                                pmt.PaymentType = "1";
                                break;
                            case "B":
                                pmt.PaymentType = "0";
                                break;
                            case "K":
                                // A domestic "K" payment becomes type 5. An abroad one becomes
                                // type 4 or 17.
                                if (!pmt.Abroad)
                                {
                                    pmt.PaymentType = "5";
                                    break;
                                }

                                // SHA is set as the default before the SEPA check, so a payment
                                // that had no bearer can still qualify as type 17 and also gets
                                // the SharedCost flag below.
                                if (!pmt.ChargeBearer.HasValue)
                                {
                                    pmt.ChargeBearer = Payment.ChargeBearerCode.SHA;
                                }

                                // Example: an abroad "K" payment whose creditor account passes the
                                // bank account check and starts "DE", with Swift set, currency
                                // "EUR", bearer SHA and no bank instruction, ends as "17". A "CH"
                                // prefix, another currency, another bearer or a bank instruction
                                // keeps it at "4".
                                pmt.PaymentType = "4";

                                // SEPA payment            
                                if (Clx.Epayment.Portable.FormatHandler.Account.IsValidBankAccount(pmt.CreditorAccount) && !pmt.CreditorAccount.StartsWith("CH") && pmt.Swift && pmt.Currency == "EUR")
                                {
                                    if (pmt.ChargeBearer == Payment.ChargeBearerCode.SHA && string.IsNullOrEmpty(pmt.BankInstruction))
                                    {
                                        pmt.PaymentType = "17";

                                        if (string.IsNullOrEmpty(pmt.Country))
                                        {
                                            // Country falls back to the account's first two
                                            // characters; for example, an account starting "DE89"
                                            // gives "DE".
                                            pmt.Country = pmt.CreditorAccount.Substring(0, 2);
                                        }
                                    }
                                }
                                break;

                            case "U":
                                pmt.PaymentType = "16";
                                break;

                            case "I":
                                // Ignore
                                ignored++;
                                // The whole payment is logged so the skipped item can be
                                // identified.
                                Logger.WriteLogDetails(string.Format("Not supported payment type 'IPI' [{0}]", pmt.ToString()), Logger.LogType.Warning);
                                continue;

                            default:
                                ignored++;
                                // Logs the original letter, since PaymentType is still unchanged
                                // on this path.
                                Logger.WriteLogDetails(string.Format("Not supported payment type '{0}'", pmt.PaymentType), Logger.LogType.Warning);
                                continue;
                        }

                        var flag = FlagCodes.UseInHousehold; // payments always used in household
                        // Example: a salary payment with bearer SHA gets 64 | 1 | 16 = 81.
                        if (pmt.Salary)
                        {
                            flag |= FlagCodes.Salaer;
                        }

                        // A payment with no bearer, such as a domestic "K" payment without one,
                        // gets no cost flag.
                        if (pmt.ChargeBearer.HasValue)
                        {
                            switch (pmt.ChargeBearer.Value)
                            {
                                case Payment.ChargeBearerCode.SHA:
                                    flag |= FlagCodes.SharedCost;
                                    break;
                                case Payment.ChargeBearerCode.BEN:
                                    flag |= FlagCodes.BeneficiaryCost;
                                    break;
                                case Payment.ChargeBearerCode.OUR:
                                    flag |= FlagCodes.OurCost;
                                    break;
                            }
                        }

                        pmt.Flag = (int)flag;

                        if (!string.IsNullOrEmpty(pmt.ComReference))
                        {
                            // Example: "12345" becomes 22 zeros followed by "12345". PadLeft never
                            // shortens, so a longer reference keeps its length here and is cut to
                            // 27 at the insert.
                            pmt.ComReference = pmt.ComReference.PadLeft(27, '0');
                        }

                        // Dashes are removed only for types 0 and 1; for example, "01-12345-6"
                        // becomes "01123456".
                        if (pmt.PaymentType == "0" || pmt.PaymentType == "1")
                        {
                            if (!string.IsNullOrEmpty(pmt.CreditorAccount))
                            {
                                pmt.CreditorAccount = pmt.CreditorAccount.Replace("-", "");
                            }

                            if (!string.IsNullOrEmpty(pmt.BankAccount))
                            {
                                pmt.BankAccount = pmt.BankAccount.Replace("-", "");
                            }
                        }

                        // Spaces are removed from the creditor account for every type, after the
                        // dash step.
                        if (!string.IsNullOrEmpty(pmt.CreditorAccount))
                        {
                            pmt.CreditorAccount = pmt.CreditorAccount.Replace(" ", "");
                        }

                        // There are 35 positional placeholders, and the AddWithValue calls below
                        // must follow the column list order exactly.
                        SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Payment (PaymentId, AccountId, CategoryId, PaymentListId, PaymentType, DueDate, Archived, Amount, BenAccount, BenAddr1, BenAddr2, BenAddr3, BenAddr4, BankAccount, BankBIC, BankBC, BankAddr1, BankAddr2, BankAddr3, BankAddr4, BankInstruction, Bookingtext, ComReference, Message, Abroad, Currency, Country, Flag, VisumUser1, VisumUser2, CMFibuName, CMPeriodeId, CMBookingId, CLXStatusFlag, MandatorId) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", cnn);

                        cmd.Parameters.AddWithValue(null, Guid.NewGuid().ToString());
                        cmd.Parameters.AddWithValue(null, pmt.AccountId.ToString());
                        // CategoryId and PaymentListId are written as NULL.
                        cmd.Parameters.AddWithValue(null, null);
                        cmd.Parameters.AddWithValue(null, null);
                        // This cannot fail for the types that reach here, since the switch above
                        // leaves only numeric strings.
                        cmd.Parameters.AddWithValue(null, int.Parse(pmt.PaymentType));
                        cmd.Parameters.AddWithValue(null, pmt.DueDate);
                        cmd.Parameters.AddWithValue(null, pmt.Archived);
                        cmd.Parameters.AddWithValue(null, pmt.Amount);
                        cmd.Parameters.AddWithValue(null, pmt.CreditorAccount.Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineCreditor(1).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineCreditor(2).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineCreditor(3).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineCreditor(4).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.BankAccount.Cut(30));
                        cmd.Parameters.AddWithValue(null, pmt.BankBic.Cut(12));
                        cmd.Parameters.AddWithValue(null, pmt.BankIid);
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineBank(1).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineBank(2).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineBank(3).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.GetAddressLineBank(4).Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.BankInstruction.Cut(120));
                        cmd.Parameters.AddWithValue(null, pmt.BookingText.Cut(50));
                        cmd.Parameters.AddWithValue(null, pmt.ComReference.Cut(27));
                        cmd.Parameters.AddWithValue(null, pmt.Message.Cut(120));
                        cmd.Parameters.AddWithValue(null, pmt.Abroad);
                        cmd.Parameters.AddWithValue(null, pmt.Currency.Cut(3));
                        cmd.Parameters.AddWithValue(null, pmt.Country.Cut(4));
                        cmd.Parameters.AddWithValue(null, pmt.Flag);
                        // VisumUser1 and VisumUser2 are NULL, CMFibuName is empty, CMPeriodeId and
                        // CMBookingId are 0, and CLXStatusFlag is NULL.
                        cmd.Parameters.AddWithValue(null, null);
                        cmd.Parameters.AddWithValue(null, null);
                        cmd.Parameters.AddWithValue(null, string.Empty);
                        cmd.Parameters.AddWithValue(null, 0);
                        cmd.Parameters.AddWithValue(null, 0);
                        cmd.Parameters.AddWithValue(null, null);
                        // MandatorId is passed as a string here, while the account link insert
                        // passes the Id value itself.
                        cmd.Parameters.AddWithValue(null, SelectedMandator.Id.ToString());

                        try
                        {
                            cmd.ExecuteNonQuery();
                            added++;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLogMessage(string.Format(Strings.MsgPaymentCreationFailed, pmt.ToString()), Logger.LogType.Error, ex);
                            throw new Exception(ex.Message);
                        }
                        finally
                        {
                            cmd.Dispose();
                        }
                    }

                    // The ignored count is logged only when at least one payment was skipped.
                    Logger.WriteLogMessage(string.Format(Strings.MsgPaymentsCreated, added), Logger.LogType.Info);
                    if (ignored > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgPaymentsIgnored, ignored), Logger.LogType.Info);
                    }

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The fileName argument chooses the type for the whole list by matching it against the
        /// Constants file names. A name that matches none skips every beneficiary without logging
        /// or counting it. SelectedMandator must be set before the call.
        /// </summary>
        public void AddBeneficiaries(List<Beneficiary> benList, string fileName)
        {
            try
            {
                // Set directly like in AddPayments, so the label is not cleared first.
                prgBar.Maximum = benList.Count;
                prgBar.Value = 0;
                int added = 0;
                int ignored = 0;

                using (SQLiteConnection cnn = new SQLiteConnection(ConnectionString))
                {
                    cnn.Open();

                    foreach (var ben in benList)
                    {
                        StepProgressBar();

                        // Starts at Nothing. Only an abroad bank beneficiary adds SharedCost, and
                        // the household bit used for payments is never set here.
                        FlagCodes flag = FlagCodes.Nothing;

                        switch (fileName)
                        {
                            case Constants.FileNameBeneficEsr:
                                ben.PaymentType = 0;
                                break;
                            // For indirect beneficiaries, the given creditor account moves to
                            // BankAccount and BenAccount becomes fourteen zeros.
                            case Constants.FileNameBeneficIndirect:
                                ben.PaymentType = 6;
                                ben.BankAccount = ben.CreditorAccount;
                                ben.CreditorAccount = "00000000000000";
                                break;
                            case Constants.FileNameBeneficPO:
                                ben.PaymentType = 1;
                                break;
                            case Constants.FileNameBeneficBank:
                                if (!ben.Abroad)
                                {
                                    ben.PaymentType = 5;
                                    break;
                                }

                                // Abroad bank beneficiaries always get type 4 and flag 16, since
                                // no bearer is read for beneficiaries.
                                ben.PaymentType = 4;
                                flag |= FlagCodes.SharedCost;

                                // Country is taken from the first two characters only when the
                                // account passes the bank account check and no country is given.
                                if (Clx.Epayment.Portable.FormatHandler.Account.IsValidBankAccount(ben.CreditorAccount) && string.IsNullOrEmpty(ben.Country))
                                {
                                    ben.Country = ben.CreditorAccount.Substring(0, 2);
                                }
                                break;

                            case Constants.FileNameBeneficIpi:
                                ignored++;
                                Logger.WriteLogDetails(string.Format("Not supported beneficiary type 'IPI' [{0}]", ben.ToString()), Logger.LogType.Warning);
                                continue;
                            default:
                                continue;
                        }

                        ben.Flag = (int)flag;
                        // ComReference is cleared for every beneficiary before the insert.
                        ben.ComReference = null;

                        // Dashes and spaces are stripped from the creditor account for every type.
                        // The fourteen-zero placeholder is not affected.
                        if (!string.IsNullOrEmpty(ben.CreditorAccount))
                        {
                            ben.CreditorAccount = ben.CreditorAccount.Replace("-", "");
                        }

                        if (!string.IsNullOrEmpty(ben.CreditorAccount))
                        {
                            ben.CreditorAccount = ben.CreditorAccount.Replace(" ", "");
                        }

                        // Bank account dashes are removed only for types 5 and 6. For type 6 this
                        // is the creditor account moved above.
                        if (ben.PaymentType == 5 || ben.PaymentType == 6)
                        {
                            if (!string.IsNullOrEmpty(ben.BankAccount))
                            {
                                ben.BankAccount = ben.BankAccount.Replace("-", "");
                            }
                        }

                        // There are 25 positional placeholders, and the parameter calls below
                        // follow the column list order.
                        SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Beneficiary (BeneficiaryID, CategoryId, PaymentType, BenAccount, BenAddr1, BenAddr2, BenAddr3, BenAddr4, BankAccount, BankBIC, BankBC, BankAddr1, BankAddr2, BankAddr3, BankAddr4, BankInstruction, Bookingtext, ComReference, Abroad, Currency, Country, Flag, LastDate, FibuAccountNo, MandatorId) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", cnn);

                        cmd.Parameters.AddWithValue(null, Guid.NewGuid().ToString());
                        cmd.Parameters.AddWithValue(null, null);
                        cmd.Parameters.AddWithValue(null, ben.PaymentType);
                        cmd.Parameters.AddWithValue(null, ben.CreditorAccount.Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineCreditor(1).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineCreditor(2).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineCreditor(3).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineCreditor(4).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.BankAccount.Cut(30));
                        cmd.Parameters.AddWithValue(null, ben.BankBic);
                        cmd.Parameters.AddWithValue(null, ben.BankIid);
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineBank(1).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineBank(2).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineBank(3).Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.GetAddressLineBank(4).Cut(50));
                        // BankInstruction is always written as an empty string for beneficiaries.
                        cmd.Parameters.AddWithValue(null, string.Empty);
                        cmd.Parameters.AddWithValue(null, ben.BookingText.Cut(50));
                        cmd.Parameters.AddWithValue(null, ben.ComReference.Cut(27));
                        cmd.Parameters.AddWithValue(null, ben.Abroad);
                        cmd.Parameters.AddWithValue(null, ben.Currency.Cut(3));
                        cmd.Parameters.AddWithValue(null, ben.Country.Cut(4));
                        cmd.Parameters.AddWithValue(null, ben.Flag);
                        // LastDate is NULL and FibuAccountNo is empty.
                        cmd.Parameters.AddWithValue(null, null);
                        cmd.Parameters.AddWithValue(null, string.Empty);
                        cmd.Parameters.AddWithValue(null, SelectedMandator.Id.ToString());

                        try
                        {
                            cmd.ExecuteNonQuery();
                            added++;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLogMessage(string.Format(Strings.MsgBeneficiaryCreationFailed, ben.ToString()), Logger.LogType.Error, ex);
                            throw new Exception(ex.Message);
                        }
                        finally
                        {
                            cmd.Dispose();
                        }
                    }

                    // The ignored count covers only IPI beneficiaries, because unmatched file
                    // names skip items without counting them.
                    Logger.WriteLogMessage(string.Format(Strings.MsgBeneficiaryCreated, added), Logger.LogType.Info);
                    if (ignored > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgBeneficiaryIgnored, ignored), Logger.LogType.Info);
                    }

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region ProgressBar

        /// <summary>
        /// Adds one to the bar and shows either the given text or "value/maximum", for example
        /// "3/10" on the third of ten items. The WinForms ProgressBar throws
        /// ArgumentOutOfRangeException if Value passes Maximum, so each caller sets Maximum to its
        /// item count and steps once per item.
        /// </summary>
        private void StepProgressBar(string text = null)
        {
            prgBar.Value += 1;
            prgBar.Update();

            if (!string.IsNullOrEmpty(text))
            {
                lblState.Text = text;
            }
            else
            {
                lblState.Text = string.Format("{0}/{1}", prgBar.Value, prgBar.Maximum);
            }

            lblState.Update();
            // Update repaints only the label. Refreshing the parent repaints the bar and the rest
            // of the container right away, so the count shows during a long loop.
            lblState.Parent.Refresh();
        }

        /// <summary>
        /// Also clears the label, unlike the direct resets in AddPayments and AddBeneficiaries.
        /// </summary>
        private void ResetProgressBar(int maxValue)
        {
            prgBar.Maximum = maxValue;
            prgBar.Value = 0;
            prgBar.Update();

            lblState.Text = string.Empty;
            lblState.Update();
            lblState.Parent.Refresh();
        }

        #endregion

        /// <summary>
        /// FailIfMissing makes Open throw when the file does not exist instead of creating an empty
        /// database. ForeignKeys turns on reference checks for each connection, and the file is
        /// opened with UTF-8 text, a 4096-byte page size and write access.
        /// </summary>
        private string BuildConnectionString()
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();

            builder.DataSource = FilePath;
            // Every connection this class opens uses this password.
            builder.Password = "<DATABASE_PASSWORD>";
            builder.FailIfMissing = true;
            builder.UseUTF16Encoding = false;
            builder.PageSize = 4096;
            builder.ForeignKeys = true;
            builder.ReadOnly = false;

            return builder.ConnectionString;
        }

        /// <summary>
        /// Collects install registry entries from the XML files in two folders, reading the
        /// DataPathRegistry folder before the EnvRegistry folder, and merges files that share a
        /// ProductId. It returns an empty collection when the folders are missing. Folders that
        /// cannot be listed and files that cannot be read are skipped silently.
        /// </summary>
        public ICollection<InstallRegistryEntry> ReadEntries()
        {
            List<InstallRegistryEntry> registryEntries = new List<InstallRegistryEntry>();

            string oldPaymentstudioPath;
            string registryPath = GetRegistryPath(out oldPaymentstudioPath);

            if (!string.IsNullOrEmpty(registryPath))
            {
                List<string> registryFilePaths = new List<string>();

                if (Directory.Exists(registryPath))
                {
                    try
                    {
                        registryFilePaths.AddRange(Directory.GetFiles(registryPath, "*.xml"));
                    }
                    catch (Exception)
                    {
                    }
                }

                if (!string.IsNullOrEmpty(oldPaymentstudioPath) && Directory.Exists(oldPaymentstudioPath))
                {
                    try
                    {
                        registryFilePaths.AddRange(Directory.GetFiles(oldPaymentstudioPath, "*.xml"));
                    }
                    catch (Exception)
                    {
                    }
                }

                foreach (string file in registryFilePaths)
                {
                    try
                    {
                        InstallRegistryEntry regEntry = ReadEntry(file);

                        // The first entry read for a ProductId wins. A later file only adds
                        // DataRoot keys that entry lacks. For example, if both files have key "A",
                        // the value from the earlier file stays, while a key "B" that only the
                        // second file has is added.
                        InstallRegistryEntry existing = registryEntries.Find(reg => reg.ProductId == regEntry.ProductId);
                        if (existing != null)
                        {
                            foreach (var r in regEntry.DataRoot)
                            {
                                if (!existing.DataRoot.ContainsKey(r.Key))
                                {
                                    existing.DataRoot.Add(r.Key, r.Value);
                                }
                            }
                        }
                        else
                        {
                            registryEntries.Add(regEntry);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return registryEntries;
        }

        /// <summary>
        /// Opens the file for reading and allows other readers while it is open. A malformed file
        /// makes Deserialize throw, and ReadEntries catches that and skips the file.
        /// </summary>
        private InstallRegistryEntry ReadEntry(string filePath)
        {
            InstallRegistryEntry registryEntry;
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(InstallRegistryEntry));
                registryEntry = (InstallRegistryEntry)serializer.Deserialize(fs);
            }

            if (registryEntry.ProductId == 0)
            {
                // Legacy format equals ProductId to ProductCode
                registryEntry.ProductId = registryEntry.ProductCode;
            }

            return registryEntry;
        }

        /// <summary>
        /// Returns the DataPathRegistry folder and passes the EnvRegistry folder back through
        /// oldPath, both under the same fixed subfolder of the all-users application data folder.
        /// Both stay null when that base folder path is empty.
        /// </summary>
        private string GetRegistryPath(out string oldPath)
        {
            // For all users
            string commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            string folderPath = null;
            oldPath = null;
            if (!string.IsNullOrEmpty(commonApplicationDataPath))
            {
                try
                {
                    // Path.Combine builds the first part and the separators after it are appended
                    // by hand. If Path.Combine throws ArgumentException, both results remain null.
                    string paymentstudioPath = Path.Combine(commonApplicationDataPath, "MELBETRA") + Path.DirectorySeparatorChar + "Paymentstudio";
                    folderPath = paymentstudioPath + Path.DirectorySeparatorChar + "DataPathRegistry";
                    oldPath = paymentstudioPath + Path.DirectorySeparatorChar + "EnvRegistry";
                }
                catch (ArgumentException)
                {
                }
            }

            return folderPath;
        }

        /// <summary>
        /// Releases nothing, since each method opens and closes its own connection and the progress
        /// controls belong to the caller.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// These bit values are combined with | and stored as an int in the Flag column of payments
        /// and beneficiaries.
        /// </summary>
        [Flags]
        enum FlagCodes
        {
            Nothing = 0,

            Salaer = 1,
            OurCost = 8,            // OUR Charges
            SharedCost = 16,        // SHA Charges
            BeneficiaryCost = 32,   // BEN Charges

            /// <summary>
            /// Set on every inserted payment and never on beneficiaries.
            /// </summary>
            UseInHousehold = 64,
        }
    }
}
