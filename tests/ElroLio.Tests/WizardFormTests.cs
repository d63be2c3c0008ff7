/*
 * Drives WizardForm through its pages in a shown form by filling text boxes, clicking buttons and
 * calling the wizard's NextPage. Each test then checks the page reached, its labels and what
 * landed in the database. The constructor moves an existing registry folder aside and Dispose puts
 * it back, so the form sees only the installations registered through PayMakerStandIn.Program. The
 * UI culture is saved and restored as well, because the language buttons change it on the thread.
 * Most tests jump to the source page, validate a folder from TestData and pick the first product.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AeroWizard;
using ElroLio.Resources;
using Xunit;

namespace ElroLio.Tests
{
    /// <summary>
    /// The wizard's jobs through the form. The PayMaker install registry is set aside while they run.
    /// </summary>
    public class WizardFormTests : IDisposable
    {
        /// <summary>
        /// The form reads installed products from this folder; tests register into it and delete
        /// it.
        /// </summary>
        private static readonly string registry = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MELBETRA", "Paymentstudio");
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
        private WizardForm form;

        public WizardFormTests()
        {
            // Moving the folder aside keeps existing registrations out of the product list and out
            // of reach of the delete in Dispose.
            if (Directory.Exists(registry))
            {
                Directory.Move(registry, registry + ".saved");
            }
        }

        public void Dispose()
        {
            form?.Dispose();
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            // The test's own registrations are deleted first, because Directory.Move fails when
            // the target already exists.
            if (Directory.Exists(registry))
            {
                Directory.Delete(registry, true);
            }
            if (Directory.Exists(registry + ".saved"))
            {
                Directory.Move(registry + ".saved", registry);
            }
        }

        private void Open()
        {
            // Each call replaces the form, so a test can restart the wizard from the language
            // page.
            form?.Dispose();
            form = new WizardForm();
            form.Show();
            // Handles the window messages queued by showing the form before the test looks up
            // controls.
            Application.DoEvents();
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches all nested controls by name and takes the first match; a missing name
            // throws instead of returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        private WizardControl Wizard => Find<WizardControl>("wizardControl");

        /// <summary>
        /// The name of the page the wizard shows now, used to assert where navigation ended.
        /// </summary>
        private string Page => Wizard.SelectedPage.Name;

        private void Validate(string folder, string password)
        {
            Find<TextBox>("txtBRIRITORPayDirectory").Text = folder;
            Find<TextBox>("txtBRIRITORPayPassword").Text = password;
            // Filling the boxes does not validate anything; the click does.
            Find<Button>("btnBRIRITORPayValidate").PerformClick();
        }

        /// <summary>
        /// Behind the expired IBAN tool: validates the source, picks the only product and goes on.
        /// </summary>
        private void GoToProducts(string source, string password)
        {
            Open();
            // Jumps straight to the source page, past the IBAN tool page, which a plain NextPage
            // from the language page reaches and which allows neither Back nor Next.
            Wizard.NextPage(Find<WizardPage>("wizPageBRIRITORPay"), true);
            Validate(source, password);
            Wizard.NextPage();
            // This leaves the wizard on the product page with the first listed product chosen.
            Find<ListView>("listViewPayMakerSettings").Items[0].Selected = true;
        }

        [Fact]
        public void StartsOnTheLanguagePageInTheCurrentLanguage()
        {
            foreach (var culture in new[] { "it-CH", "fr-CH", "en-US", "es-ES" })
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                Open();
                Assert.Equal("wizPageLanguage", Page);
                // Each culture checks exactly one button. es-ES has no button of its own and
                // checks the German one.
                Assert.Equal(new[] { culture == "it-CH", culture == "fr-CH", culture == "en-US", culture == "es-ES" },
                    new[] { "radBtnItalien", "radBtnFrench", "radBtnEnglish", "radBtnGerman" }.Select(x => Find<RadioButton>(x).Checked));
            }
        }

        [Fact]
        public void LanguageButtonsRebuildTheForm()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-CH");
            Open();
            // Reads the form's localized resources directly, so that each page title can be
            // compared with what the form shows.
            var resources = new ComponentResourceManager(typeof(WizardForm));
            var buttons = new[] { Tuple.Create("fr", "radBtnFrench"), Tuple.Create("it", "radBtnItalien"), Tuple.Create("en", "radBtnEnglish"), Tuple.Create("de", "radBtnGerman") };

            foreach (var button in buttons)
            {
                // The click rebuilds the form, so controls are looked up again after every click
                // rather than kept.
                Find<RadioButton>(button.Item2).PerformClick();
                var culture = new CultureInfo(button.Item1);
                Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture);
                Assert.Equal(resources.GetString("wizPageBRIRITORPay.Text", culture), Find<WizardPage>("wizPageBRIRITORPay").Text);
                // Strings must follow the thread culture too, so messages change language with the
                // form.
                Assert.Equal(Strings.ResourceManager.GetString("ValidationFailed", culture), Strings.ValidationFailed);
                Assert.True(Find<RadioButton>(button.Item2).Checked);
            }
            // All four titles differ, so each per-button comparison above would fail if the form
            // had not been relabeled.
            Assert.Equal(4, buttons.Select(x => resources.GetString("wizPageBRIRITORPay.Text", new CultureInfo(x.Item1))).Distinct().Count());
        }

        [Fact]
        public void ExpiredIbanToolStopsTheWizard()
        {
            Open();
            // A plain NextPage from the language page lands on the IBAN tool page.
            Wizard.NextPage();

            Assert.Equal("wizPageIbanTool", Page);
            // The expiry label shows a fixed date in the current culture's short date format.
            Assert.Equal(string.Format(Strings.IbanToolExpired, new DateTime(2019, 12, 31).ToString("d")), Find<Label>("lblIbanExpired").Text);
            // Back and Next are both off, so the wizard cannot go on from this page.
            Assert.False(Wizard.SelectedPage.AllowBack);
            Assert.False(Wizard.SelectedPage.ShowNext);
        }

        [Fact]
        public void SourcePageValidatesTheFolder()
        {
            string source = TestData.WriteSource("Geheim");
            string empty = TestData.NewFolder();
            // This folder's only account record is deleted, which produces the missing debit
            // account case.
            DbfWriter.Write(Path.Combine(empty, "eplast.dbf"), null, new[] { "ACCOUNT,C,35" }, new object[] { DbfWriter.Deleted, "30-1-1" });
            Open();
            Wizard.NextPage(Find<WizardPage>("wizPageBRIRITORPay"), true);
            var message = Find<Label>("lblBRIRITORPayValidateMsg");

            // Each validation replaces the message with one line that starts with "- " and ends
            // with CRLF. The cases run from a missing folder, to a folder without eplast.dbf, to a
            // wrong password, to a folder with no live account.
            Validate(Path.Combine(source, "fehlt"), string.Empty);
            Assert.Equal("- " + Strings.DirectoryDoesNotExist + "\r\n", message.Text);
            // The parent of the source folder exists but holds no eplast.dbf.
            Validate(Path.GetDirectoryName(source), string.Empty);
            Assert.Equal("- " + string.Format(Strings.FileNotExistExtended, "eplast.dbf", Path.GetDirectoryName(source)) + "\r\n", message.Text);
            Validate(source, "Falsch");
            Assert.Equal("- " + Strings.WrongPassword + "\r\n", message.Text);
            Validate(empty, string.Empty);
            Assert.Equal("- " + Strings.DebitAccountMissing + "\r\n", message.Text);
            Assert.False(Wizard.SelectedPage.AllowNext);
            Assert.Equal(Strings.ValidationFailed, Find<Label>("lblBRIRITORPayValidate").Text);

            Validate(source, "Geheim");
            // Counts of live records per table, in this fixed order, as written by WriteSource.
            // The archived table's deleted row is left out, so it shows 1.
            Assert.Equal(string.Format("- {0}: 2\r\n- {1}: 2\r\n- {2}: 1\r\n- {3}: 2\r\n- {4}: 1\r\n- {5}: 1\r\n- {6}: 1\r\n- {7}: 1\r\n",
                Strings.DebitAccounts, Strings.PendingPayments, Strings.ArchivedPayments, Strings.BookingTexts, Strings.BeneficiariesEsr, Strings.BeneficiariesPO, Strings.BeneficiariesBank, Strings.BeneficiariesIpi), message.Text);
            Assert.Equal(Strings.ValidationSuccessful, Find<Label>("lblBRIRITORPayValidate").Text);
            Assert.True(Wizard.SelectedPage.AllowNext);

            // Any change to the password clears the result and disables Next until the folder is
            // validated again.
            Find<TextBox>("txtBRIRITORPayPassword").Text = "Geheim2";
            Assert.False(Wizard.SelectedPage.AllowNext);
            Assert.Equal(string.Empty, message.Text);
        }

        [Fact]
        public void ProductPageListsTheInstalledProducts()
        {
            string home = TestData.NewFolder(), office = TestData.NewFolder(), business = TestData.NewFolder();
            string homeDb = PayMakerStandIn.Program.CreateDatabase(home, "Muster AG");
            // Only this installation has both a registration and a database. The others check that
            // a registration with an altered file, one without a database, and one with another
            // number do not appear in the list.
            PayMakerStandIn.Program.Register(home, 1);
            PayMakerStandIn.Program.CreateDatabase(office, "Muster AG");
            // Register returns the path of the file it wrote, and that file is overwritten here
            // with one quoted value replaced.
            File.WriteAllText(PayMakerStandIn.Program.Register(office, 2), File.ReadAllText(Path.Combine(registry, "DataPathRegistry", "2.xml")).Replace("\"4.1\"", "\"4.0\""));
            PayMakerStandIn.Program.Register(business, 1048576);
            PayMakerStandIn.Program.Register(home, 99);

            GoToProducts(TestData.WriteSource(null), string.Empty);
            var list = Find<ListView>("listViewPayMakerSettings");
            Assert.Equal("wizPagePayMaker", Page);
            // The single item holds the product name and the database path as its subitems.
            Assert.Equal(new[] { "PayMaker Home", homeDb }, list.Items.Cast<ListViewItem>().SelectMany(x => x.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            Assert.False(Find<Panel>("pnlPayMakerNotFound").Visible);
            Assert.True(Wizard.SelectedPage.AllowNext);

            // Once the registry is gone, Update empties and disables the list, shows the not-found
            // panel and blocks Next.
            Directory.Delete(registry, true);
            Find<Button>("btnPayMakerUpdate").PerformClick();
            Assert.Empty(list.Items);
            Assert.False(list.Enabled);
            Assert.True(Find<Panel>("pnlPayMakerNotFound").Visible);
            Assert.False(Wizard.SelectedPage.AllowNext);
        }

        [Fact]
        public void MandatorPageListsSeveralMandatorsAndOneIsTakenAtOnce()
        {
            string installation = TestData.NewFolder(), source = TestData.WriteSource(null);
            // The two mandators are created in reverse alphabetical order, and the list must show
            // them sorted by name.
            PayMakerStandIn.Program.CreateDatabase(installation, "Zeta AG", "Alpha GmbH");
            PayMakerStandIn.Program.Register(installation, 2);

            GoToProducts(source, string.Empty);
            Wizard.NextPage();
            Assert.Equal("wizPageMandant", Page);
            var list = Find<ListView>("listViewMandant");
            Assert.Equal(new[] { "Alpha GmbH", "Zeta AG" }, list.Items.Cast<ListViewItem>().Select(x => x.Text));
            // Next stays off until a mandator is selected, and the selection sets
            // form.SelectedMandator.
            Assert.False(Wizard.SelectedPage.AllowNext);
            list.Items[1].Selected = true;
            Assert.Equal("Zeta AG", form.SelectedMandator.Name);
            Assert.True(Wizard.SelectedPage.AllowNext);

            // Creating the database again with a single mandator makes a new wizard skip the
            // mandator page and take that mandator itself.
            PayMakerStandIn.Program.CreateDatabase(installation, "Muster AG");
            GoToProducts(source, string.Empty);
            Wizard.NextPage();
            Assert.Equal("wizPageSelection", Page);
            Assert.Equal("Muster AG", form.SelectedMandator.Name);
        }

        [Fact]
        public void SelectionPageOffersTheTablesWithRecords()
        {
            string installation = TestData.NewFolder();
            PayMakerStandIn.Program.CreateDatabase(installation, "Muster AG");
            PayMakerStandIn.Program.Register(installation, 1);

            GoToProducts(TestData.WriteSource(null), string.Empty);
            Wizard.NextPage();
            Assert.Equal("wizPageSelection", Page);
            // Only chkBeneficIndirekt is off, both disabled and unchecked, because WriteSource
            // writes no epesrend.dbf table.
            var boxes = new[] { "chkPendingPayments", "chkArchivedPayments", "chkBookingText", "chkBeneficEsr", "chkBeneficIndirekt", "chkBeneficPO", "chkBeneficBank", "chkBeneficIban" }.Select(Find<CheckBox>).ToList();
            Assert.Equal(new[] { true, true, true, true, false, true, true, true }, boxes.Select(x => x.Enabled));
            Assert.Equal(new[] { true, true, true, true, false, true, true, true }, boxes.Select(x => x.Checked));
            // On the selection page the Next button reads Import.
            Assert.Equal(Strings.Import, Wizard.NextButtonText);
        }

        [Fact]
        public void ImportWritesTheSelectedTables()
        {
            string installation = TestData.NewFolder();
            string db = PayMakerStandIn.Program.CreateDatabase(installation, "Muster AG");
            PayMakerStandIn.Program.Register(installation, 1);

            // A protected source read with its password exercises decryption through the whole
            // import.
            GoToProducts(TestData.WriteSource("Geheim"), "Geheim");
            Wizard.NextPage();
            // This box is unchecked, so no booking texts may reach the database.
            Find<CheckBox>("chkBookingText").Checked = false;
            Wizard.NextPage();

            Assert.Equal("wizPageEnd", Page);
            Assert.Equal(Strings.ImportSuccess, Wizard.SelectedPage.Text);
            Assert.NotNull(Find<PictureBox>("picEnd").Image);
            Assert.Contains(string.Format(Strings.MsgAccountsCreated, 2), Find<TextBox>("txtEnd").Text);
            var progress = Find<ProgressBar>("prgMain");
            Assert.Equal(progress.Maximum, progress.Value);
            // After a successful import, no temporary copy of the database is left beside it.
            Assert.False(File.Exists(db + ".tmp"));
            // Expected counts: 2 accounts linked to mandator 1; 3 payments from 2 pending and 1
            // live archived; no booking texts; and 3 beneficiaries, because the epipi row is not
            // imported.
            Assert.Equal(new object[] { 2L, 3L, 0L, 3L }, TestData.Rows(db, "SELECT (SELECT COUNT(*) FROM AccountPerMandator WHERE MandatorId = 1), (SELECT COUNT(*) FROM Payment WHERE MandatorId = 1), (SELECT COUNT(*) FROM BookingText), (SELECT COUNT(*) FROM Beneficiary WHERE MandatorId = 1)")[0]);
        }

        [Fact]
        public void FailedImportRestoresTheDatabase()
        {
            string installation = TestData.NewFolder(), source = TestData.WriteSource(null);
            string db = PayMakerStandIn.Program.CreateDatabase(installation, "Muster AG");
            PayMakerStandIn.Program.Register(installation, 1);
            // Replaces epopen.dbf with a password-protected table while the rest of the source
            // stays unprotected and is validated with an empty password. Reading the pending
            // payments therefore fails during the import.
            DbfWriter.Write(Path.Combine(source, "epopen.dbf"), "Geheim", new[] { "ACCOUNT,C,35" }, new object[] { TestData.Iban });
            // The database bytes taken before the import prove that the failed import leaves the
            // file unchanged.
            byte[] before = File.ReadAllBytes(db);

            GoToProducts(source, string.Empty);
            Wizard.NextPage();
            Wizard.NextPage();

            Assert.Equal("wizPageEnd", Page);
            Assert.Equal(Strings.ImportFailed, Wizard.SelectedPage.Text);
            Assert.Contains(Strings.MsgBriritorPayCannotBeRead, Find<TextBox>("txtEnd").Text);
            Assert.Equal(before, File.ReadAllBytes(db));
            Assert.False(File.Exists(db + ".tmp"));
        }
    }
}
