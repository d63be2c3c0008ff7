/*
 * Copies payment data from a source folder into a chosen target database file through a multi-page
 * wizard whose pages pass state along in the form's properties. The language page sets the UI
 * culture and, on commit, checks the build date reported by IBANToolInterface. The source page
 * validates folder and password with BRIRITORPayConnector and stores one record count per table.
 * The target page fills PayMakerFilePath, and LoadMandants fixes SelectedMandator either directly
 * or through the mandator page. Selecting the progress page runs ImportData, which backs up the
 * target, imports accounts and each checked table, and copies the backup back if any step throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ElroLio.Connector;
using ElroLio.DTO;
using ElroLio.Properties;
using ElroLio.Resources;

namespace ElroLio
{
    /// <summary>
    /// Wizard that copies payment data from a source folder into a chosen target database. The
    /// target is backed up first and restored if the import fails.
    /// </summary>
    public class WizardForm : Form
    {
        
        /// <summary>
        /// Taken from the directory box only when Validate is clicked. Any later edit disables
        /// Next, so ImportData reads the folder that was last validated.
        /// </summary>
        public string BriritorPayPath { get; set; }
        /// <summary>
        /// Passed unchanged to every RecordCount and Get call on the source connector. An empty
        /// value skips CheckPassword during validation.
        /// </summary>
        public string BriritorPayPassword { get; set; }
        /// <summary>
        /// Full path of the target database file, read from the second column of the selected list
        /// row, and empty while no row is selected. The backup that ImportData writes is this path
        /// with ".tmp" appended.
        /// </summary>
        public string PayMakerFilePath { get; set; }
        /// <summary>
        /// These counts are filled by the Validate click and stay 0 for any table whose file is
        /// missing. wizPageSelection_Initialize uses them to enable and pre-check the checkboxes,
        /// and ImportData tests them again next to each checkbox.
        /// </summary>
        public int CountAccounts { get; set; }
        public int CountPending { get; set; }
        public int CountArchived { get; set; }
        public int CountBookingTexts { get; set; }
        public int CountBeneficEsr { get; set; }
        public int CountBeneficIndirect { get; set; }
        public int CountBeneficPo { get; set; }
        public int CountBeneficBank { get; set; }
        public int CountBeneficIban { get; set; }
        /// <summary>
        /// Stays null until LoadMandants finds exactly one mandator or the user picks one in
        /// listViewMandant. ImportData hands it to the target connector before anything is added.
        /// </summary>
        public Mandator SelectedMandator { get; set; }

        public WizardForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read by ChangeLanguage. It is set true only by WizardForm_Shown and at the end of a
        /// finished rebuild.
        /// </summary>
        private bool updateLanguage= false;
        /// <summary>
        /// Filled by LoadMandants from the selected target file.
        /// listViewMandant_SelectedIndexChanged searches it by the Id that each list item keeps in
        /// its Tag.
        /// </summary>
        private List<Mandator> mandList;

        /// <summary>
        /// The matching radio button is checked before the flag is raised, so setting it up cannot
        /// trigger a language rebuild.
        /// </summary>
        private void WizardForm_Shown(object sender, EventArgs e)
        {
            LoadSettings();
            updateLanguage = true;
        }

        /// <summary>
        /// This runs on first show and again after every rebuild, because InitializeComponent sets
        /// no Checked value on the language radio buttons.
        /// </summary>
        private void LoadSettings()
        {
            // Any UI language other than English, French or Italian falls back to German.
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    radBtnEnglish.Checked = true;
                    break;
                case "fr":
                    radBtnFrench.Checked = true;
                    break;
                case "it":
                    radBtnItalien.Checked = true;
                    break;
                default:
                    radBtnGerman.Checked = true;
                    break;
            }
        }
        #region Page Language

        /// <summary>
        /// Each language button passes a two-letter culture name. The click is dropped while
        /// updateLanguage is false.
        /// </summary>
        private void radBtnGerman_Click(object sender, EventArgs e)
        {
            ChangeLanguage("de");
        }

        private void radBtnFrench_Click(object sender, EventArgs e)
        {
            ChangeLanguage("fr");
        }

        private void radBtnItalien_Click(object sender, EventArgs e)
        {
            ChangeLanguage("it");
        }

        private void radBtnEnglish_Click(object sender, EventArgs e)
        {
            ChangeLanguage("en");
        }

        /// <summary>
        /// The flag is false until the form is first shown and again while the controls are
        /// rebuilt. Clicks in those phases therefore never start a second rebuild.
        /// </summary>
        private void ChangeLanguage(string language)
        {
            if (!updateLanguage)
            {
                return;
            }

            updateLanguage = false;
            Cursor = Cursors.WaitCursor;
            
            // Only the UI culture changes. Resource lookups made by ComponentResourceManager and
            // by Strings follow it, while date and number formatting, which use CurrentCulture,
            // stay as they were.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            // Clearing and re-running InitializeComponent recreates every control, reloading its
            // resources for the new culture. Any state entered on later pages is lost, which is
            // acceptable because this is the first page. The old controls and components are
            // disposed, so their window handles and image lists are released.
            var oldControls = Controls.Cast<Control>().ToList();
            Controls.Clear();
            oldControls.ForEach(x => x.Dispose());
            components?.Dispose();
            InitializeComponent();
            
            // The newly built wizardControl gets its ClassicStyle here because InitializeComponent
            // does not set one.
            this.wizardControl.ClassicStyle = AeroWizard.WizardClassicStyle.AutoDetect;
            
            Refresh();
            // This checks the radio button that matches the new culture, e.g. "fr" checks
            // radBtnFrench.
            LoadSettings();
            // Nudging the width forces a resize, so the rebuilt wizard is laid out and repainted.
            // The net width is unchanged.
            Width += 1;
            Width -= 1;
            Cursor = Cursors.Default;

            updateLanguage = true;
        }

        /// <summary>
        /// NextPage is set on every commit. Without it the wizard would follow the
        /// wizardControl.Pages order, in which the expired page comes right after this one.
        /// </summary>
        private void wizPageLanguage_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            int pVersion = 0;
            int build = 0;

            // The buffer and its capacity of 64 are passed together, so the native call knows how
            // many characters it may write.
            StringBuilder pBuildDate = new StringBuilder(64);

            // A zero return skips the expiry check and goes straight on to the source page.
            if (IBANToolInterface.IBANVersion(ref pVersion, ref build, pBuildDate, pBuildDate.Capacity) == 0)
            {
                wizPageLanguage.NextPage = wizPageBRIRITORPay;
            }
            else
            {
                // The build date must be exactly eight digits in yyyyMMdd form, or ParseExact
                // throws. The parsed value falls at midnight, so the check below fails as soon as
                // that day begins.
                var buildDate = DateTime.ParseExact(pBuildDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                if (buildDate >= DateTime.Now)
                {
                    wizPageLanguage.NextPage = wizPageBRIRITORPay;
                }
                else
                {
                    // The date is formatted with the short-date pattern of CurrentCulture, not of
                    // the UI culture chosen on the first page.
                    lblIbanExpired.Text = string.Format(Strings.IbanToolExpired, buildDate.ToString("d"));
                    // The expired page allows neither Back nor Next, so the wizard cannot continue
                    // from there.
                    wizPageLanguage.NextPage = wizPageIbanTool;
                }
            }
        }

        private void linkLabelIban_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link target is the label's own text, which is loaded from the localized
            // resources.
            var sInfo = new ProcessStartInfo(linkLabelIban.Text);
            try
            {
                // Closing only after the process starts keeps the wizard open when the link cannot
                // be launched.
                Process.Start(sInfo);
                Close();
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Page BRIRITORPay

        private void btnBRIRITORPayBrowse_Click(object sender, EventArgs e)
        {
            // A new dialog is made on every click, so SelectedPath starts empty and never carries
            // over an earlier pick.
            var folderDlg = new FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = false;
            folderDlg.ShowDialog();

            // The text changes only when a folder was picked. A cancelled fresh dialog leaves
            // SelectedPath empty.
            if (!string.IsNullOrEmpty(folderDlg.SelectedPath))
            {
                // Setting Text raises txtBRIRITORPayDirectory_TextChanged, which clears any
                // earlier validation result, just like typing does.
                txtBRIRITORPayDirectory.Text = folderDlg.SelectedPath;
            }
        }

        /// <summary>
        /// Any edit discards the earlier validation, so Next stays disabled until Validate runs
        /// again. BriritorPayPath and the password are taken over only on Validate.
        /// </summary>
        private void txtBRIRITORPayDirectory_TextChanged(object sender, EventArgs e)
        {
            wizPageBRIRITORPay.AllowNext = false;
            lblBRIRITORPayValidate.ForeColor = Color.Black;
            // This builds a new Font from the label's current one with only the style replaced,
            // undoing the bold that a failed validation set.
            lblBRIRITORPayValidate.Font = new Font(lblBRIRITORPayValidate.Font, FontStyle.Regular);
            lblBRIRITORPayValidate.Text = Strings.BRIRITORPayValidate;
            lblBRIRITORPayValidateMsg.Text = string.Empty;
        }

        /// <summary>
        /// This has the same effect as a path edit: the password must be validated again before
        /// Next is allowed.
        /// </summary>
        private void txtBRIRITORPayPassword_TextChanged(object sender, EventArgs e)
        {
            wizPageBRIRITORPay.AllowNext = false;
            lblBRIRITORPayValidate.ForeColor = Color.Black;
            lblBRIRITORPayValidate.Font = new Font(lblBRIRITORPayValidate.Font, FontStyle.Regular);
            lblBRIRITORPayValidate.Text = Strings.BRIRITORPayValidate;
            lblBRIRITORPayValidateMsg.Text = string.Empty;
        }

        /// <summary>
        /// The result label starts out as failed. Every early return leaves it that way, and only
        /// reaching the end sets success and enables Next.
        /// </summary>
        private void btnBRIRITORPayValidate_Click(object sender, EventArgs e)
        {
            // Both values are stored before any check. A failed validation therefore still
            // overwrites them, but it leaves Next disabled.
            BriritorPayPath = txtBRIRITORPayDirectory.Text;
            BriritorPayPassword = txtBRIRITORPayPassword.Text;
            lblBRIRITORPayValidateMsg.Text = string.Empty;
            // Each finding becomes one line of the form "- text" ending in CRLF, and the whole
            // block is shown in lblBRIRITORPayValidateMsg.
            var summary = new StringBuilder();

            lblBRIRITORPayValidate.ForeColor = Color.Red;
            lblBRIRITORPayValidate.Font = new Font(lblBRIRITORPayValidate.Font, FontStyle.Bold);
            lblBRIRITORPayValidate.Text = Strings.ValidationFailed;

            // The counts are reset so stale values from an earlier run cannot enable checkboxes on
            // the selection page.
            CountAccounts = 0;
            CountPending = 0;
            CountArchived = 0;
            CountBookingTexts = 0;
            CountBeneficEsr = 0;
            CountBeneficIndirect = 0;
            CountBeneficPo = 0;
            CountBeneficBank = 0;
            CountBeneficIban = 0;

            // check required directory
            if (!Directory.Exists(BriritorPayPath))
            {
                summary.AppendFormat("- {0}\r\n", Strings.DirectoryDoesNotExist);
                lblBRIRITORPayValidateMsg.Text = summary.ToString();
                return;
            }

            // check required files
            if (!File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameDebitAccounts)))
            {
                summary.AppendFormat("- {0}\r\n", string.Format(Strings.FileNotExistExtended, Constants.FileNameDebitAccounts, BriritorPayPath));
                lblBRIRITORPayValidateMsg.Text = summary.ToString();
                return;
            }

            // The connector is disposed when this block is left, including on each early return
            // inside it.
            using (var conn = new BRIRITORPayConnector(BriritorPayPath))
            {
                // This runs before any count or password check, the same way ImportData calls
                // InitDBase before reading.
                conn.InitDBase();

                // The accounts table is counted before the password check. That check runs only
                // when a password was entered, so an empty password skips it.
                CountAccounts = conn.RecordCount(Constants.FileNameDebitAccounts, BriritorPayPassword);

                // check if password is set and password is correct
                if (!string.IsNullOrEmpty(BriritorPayPassword) && !conn.CheckPassword(BriritorPayPassword))
                {
                    summary.AppendFormat("- {0}\r\n", Strings.WrongPassword);
                    lblBRIRITORPayValidateMsg.Text = summary.ToString();

                    // password is wrong
                    return;
                }

                // A source without debit accounts is rejected, because accounts are the one table
                // the import always needs.
                if (CountAccounts == 0)
                {
                    summary.AppendFormat("- {0}\r\n", Strings.DebitAccountMissing);
                    lblBRIRITORPayValidateMsg.Text = summary.ToString();
                    return;
                }
                
                // For example, 120 accounts add the line "- <DebitAccounts text>: 120".
                summary.AppendFormat("- {0}: {1}\r\n", Strings.DebitAccounts, CountAccounts);

                // Optional tables whose file is missing keep a count of 0, which later disables
                // and clears their checkbox.
                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNamePendingPayments)))
                {
                    // set BRIRITORPay table to count pending payments
                    CountPending = conn.RecordCount(Constants.FileNamePendingPayments, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.PendingPayments, CountPending);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameArchivedPayments)))
                {
                    CountArchived = conn.RecordCount(Constants.FileNameArchivedPayments, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.ArchivedPayments, CountArchived);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBookingTexts)))
                {
                    CountBookingTexts = conn.RecordCount(Constants.FileNameBookingTexts, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BookingTexts, CountBookingTexts);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBeneficEsr)))
                {
                    CountBeneficEsr = conn.RecordCount(Constants.FileNameBeneficEsr, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BeneficiariesEsr, CountBeneficEsr);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBeneficIndirect)))
                {
                    CountBeneficIndirect = conn.RecordCount(Constants.FileNameBeneficIndirect, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BeneficiariesIndirect, CountBeneficIndirect);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBeneficPO)))
                {
                    CountBeneficPo = conn.RecordCount(Constants.FileNameBeneficPO, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BeneficiariesPO, CountBeneficPo);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBeneficBank)))
                {
                    CountBeneficBank = conn.RecordCount(Constants.FileNameBeneficBank, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BeneficiariesBank, CountBeneficBank);
                }

                if (File.Exists(Path.Combine(BriritorPayPath, Constants.FileNameBeneficIpi)))
                {
                    CountBeneficIban = conn.RecordCount(Constants.FileNameBeneficIpi, BriritorPayPassword);
                    summary.AppendFormat("- {0}: {1}\r\n", Strings.BeneficiariesIpi, CountBeneficIban);
                }

                // This is always true here, since the account line was appended above.
                if (summary.Length > 0)
                {
                    lblBRIRITORPayValidateMsg.Text = summary.ToString();
                }
            }

            // The bold font set at the start is kept. Only the colour and the text switch to
            // success.
            lblBRIRITORPayValidate.ForeColor = Color.Green;
            lblBRIRITORPayValidate.Text = Strings.ValidationSuccessful;
            
            // This is the only place that enables Next on the source page.
            wizPageBRIRITORPay.AllowNext = true;
        }

        #endregion

        #region Page PayMaker
        /// <summary>
        /// This fills the list when the page initializes. btnPayMakerUpdate_Click runs the same
        /// scan on demand.
        /// </summary>
        private void wizPagePayMaker_Initialize(object sender, AeroWizard.WizardPageInitEventArgs e)
        {
            LoadPayMakerProducts();
        }

        private void btnPayMakerUpdate_Click(object sender, EventArgs e)
        {
            LoadPayMakerProducts();
        }

        private void listViewPayMakerSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The path is cleared first, so with no row selected it is empty rather than the
            // earlier choice.
            PayMakerFilePath = string.Empty;

            if (listViewPayMakerSettings.SelectedItems.Count > 0)
            {
                wizPagePayMaker.AllowNext = true;
                // SubItems[1] is the path column added in LoadPayMakerProducts, while SubItems[0]
                // holds the item's display text.
                PayMakerFilePath = listViewPayMakerSettings.SelectedItems[0].SubItems[1].Text;
            }
            else
            {
                wizPagePayMaker.AllowNext = false;
            }
        }

        private void LoadPayMakerProducts()
        {
            Cursor = Cursors.WaitCursor;
            
            // The list is cleared and re-enabled, and the not-found panel is hidden before each
            // scan. Only an empty result brings the panel back.
            listViewPayMakerSettings.Items.Clear();
            listViewPayMakerSettings.Enabled = true;
            pnlPayMakerNotFound.Visible = false;

            using (var pmConn = new PayMakerConnector())
            {
                // Each entry provides a ProductId and a DataRoot dictionary, and both are read
                // below.
                var entries = pmConn.ReadEntries();

                // is there at least one product installed
                if (entries.Any())
                {
                    // The codes are compared as strings against ProductId. The last one exceeds
                    // the int range, which is why the switch below uses long literals.
                    var prodCodes = new []
                    {
                        "1",           // PayMaker Home
                        "2",           // PayMaker Office
                        "1048576",     // BusinessMaker
                        "524288",      // ClubMaker
                        "17179869184"  // ClubMaker Pro
                    };

                    // get PayMaker data only
                    var pmProducts =
                        entries.Where(x => prodCodes.Contains(x.ProductId.ToString()))
                            .OrderBy(o => o.ProductId)
                            .ToList();

                    // These are declared once outside the loop. Each switch branch sets both the
                    // code and the text before they are used.
                    var additionalFile = string.Empty;
                    var pmProdCode = string.Empty;
                    var pmProdText = string.Empty;

                    // loop PayMaker products
                    foreach (var reg in pmProducts)
                    {
                        switch (reg.ProductId)
                        {
                            case 1L:
                                // PayMaker Home
                                pmProdCode = "PMHome4";
                                pmProdText = "PayMaker Home";
                                break;

                            case 2L:
                                // PayMaker Office
                                pmProdCode = "PMOffice4";
                                pmProdText = "PayMaker Office";
                                break;

                            case 1048576L:
                                // BusinessMaker
                                pmProdCode = "BM4";
                                pmProdText = "BusinessMaker";
                                break;

                            case 524288L:
                                // ClubMaker
                                pmProdCode = "CM4";
                                pmProdText = "ClubMaker";
                                break;

                            case 17179869184L:
                                // ClubMaker Pro
                                pmProdCode = "CMPro4";
                                pmProdText = "ClubMaker Pro";
                                break;

                            default:
                                // This is reachable only if the filter list and the switch cases
                                // stop matching.
                                throw new Exception("not supported product");
                        }

                        // The version value has its dots removed and its first two characters
                        // compared as a number. For example, "4.1.2" becomes "412", then 41, and
                        // is kept, while "4.0.9" gives 40 and is skipped. A value with fewer than
                        // two characters left, or a non-numeric start, makes Substring or
                        // int.Parse throw.
                        foreach (
                            var installPath in
                            reg.DataRoot.Where(x => int.Parse(x.Value.Replace(".", "").Substring(0, 2)) >= 41)
                            )
                        {
                            // The dictionary key is the installation root. An entry is listed only
                            // if its Mandant\PmUserData.sqlite file exists.
                            additionalFile = Path.Combine(installPath.Key, "Mandant", "PmUserData.sqlite");
                            // check access to PayMaker database files
                            if (File.Exists(additionalFile))
                            {
                                // The image key must match a key set on imageList32.
                                var lvItem = new ListViewItem(pmProdText, pmProdCode);
                                lvItem.SubItems.Add(additionalFile);
                                listViewPayMakerSettings.Items.Add(lvItem);
                            }
                        }
                    }
                }
            }

            // wenn PayMaker nicht installiert ist, muss eine entsprechende Nachricht angezeigt werden
            if (listViewPayMakerSettings.Items.Count == 0)
            {
                // With nothing found, the list is disabled and the notice panel is shown in its
                // place.
                listViewPayMakerSettings.Enabled = false;
                pnlPayMakerNotFound.Visible = true;
            }

            Cursor = Cursors.Default;

            // Called with nulls after repopulating, so PayMakerFilePath and AllowNext reflect the
            // now-empty selection rather than an item from before the refresh.
            listViewPayMakerSettings_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Mandators are reloaded on every commit. A single mandator is chosen automatically and
        /// skips the choice page.
        /// </summary>
        private void wizPagePayMaker_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            // This opens the file chosen on this page, so the mandators always belong to the
            // current PayMakerFilePath.
            LoadMandants();

            if (SelectedMandator == null)
            {
                // A null SelectedMandator covers both zero and several mandators. Either way the
                // choice page follows, and Next stays disabled there until a row is selected.
                wizPagePayMaker.NextPage = wizPageMandant;
            }
            else
            {
                wizPagePayMaker.NextPage = wizPageSelection;
            }
        }
        #endregion

        #region Page Mandant
        /// <summary>
        /// With exactly one mandator the list is not filled. With none, the list stays empty and
        /// Next stays disabled.
        /// </summary>
        private void LoadMandants()
        {
            SelectedMandator = null;
            // The progress bar and label are handed to the connector along with the file path.
            using (var conn = new PayMakerConnector(PayMakerFilePath, prgSub, lblProgressSub))
            {
                mandList = conn.GetMandators();
                if (mandList.Count == 1)
                {
                    SelectedMandator = mandList.First();
                    // Returning here leaves listViewMandant unfilled, because the choice page is
                    // skipped when exactly one mandator exists.
                    return;
                }

                listViewMandant.Items.Clear();

                ListViewItem lvItem;

                // Rows are sorted by Name for display. Each row's Tag keeps the Id, which is
                // independent of that order.
                foreach (var mand in mandList.OrderBy(x => x.Name))
                {
                    lvItem = new ListViewItem(mand.Name, "Mandant");
                    // The Id is stored in Tag and parsed back on selection to find the mandator in
                    // mandList.
                    lvItem.Tag = mand.Id;
                    lvItem.SubItems.Add(mand.Description);
                    listViewMandant.Items.Add(lvItem);
                }

                // Called with nulls to clear SelectedMandator and disable Next until the user
                // picks a row.
                listViewMandant_SelectedIndexChanged(null, null);
            }
        }

        private void listViewMandant_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedMandator = null;
            if (listViewMandant.SelectedItems.Count > 0)
            {
                // The Tag is turned back into an int and matched against mandList. FirstOrDefault
                // returns null when no Id matches.
                SelectedMandator = mandList.Where(x => x.Id == int.Parse(listViewMandant.SelectedItems[0].Tag.ToString())).FirstOrDefault();
                if (SelectedMandator != null)
                {
                    wizPageMandant.AllowNext = true;
                }
            }
            else
            {
                wizPageMandant.AllowNext = false;
            }
        }

        #endregion

        #region Page Selection

        /// <summary>
        /// A checkbox is enabled and pre-checked only when its source table has records. Unchecking
        /// it here is what the import tests.
        /// </summary>
        private void wizPageSelection_Initialize(object sender, AeroWizard.WizardPageInitEventArgs e)
        {
            // The Next button reads Import on this page. The rollback handler below restores its
            // normal text.
            wizardControl.NextButtonText = Strings.Import;

            // chkAccounts is not touched here. ImportData always imports accounts and only uses
            // that checkbox's text as a step label.
            chkPendingPayments.Enabled = (CountPending > 0);
            chkArchivedPayments.Enabled = (CountArchived > 0);
            chkBookingText.Enabled = (CountBookingTexts > 0);
            chkBeneficEsr.Enabled = (CountBeneficEsr > 0);
            chkBeneficIndirekt.Enabled = (CountBeneficIndirect > 0);
            chkBeneficPO.Enabled = (CountBeneficPo > 0);
            chkBeneficBank.Enabled = (CountBeneficBank > 0);
            chkBeneficIban.Enabled = (CountBeneficIban > 0);

            // Each time this handler runs, any earlier user choice is replaced by the counts, so a
            // table with 0 records is both disabled and unchecked.
            chkPendingPayments.Checked = (CountPending > 0);
            chkArchivedPayments.Checked = (CountArchived > 0);
            chkBookingText.Checked = (CountBookingTexts > 0);
            chkBeneficEsr.Checked = (CountBeneficEsr > 0);
            chkBeneficIndirekt.Checked = (CountBeneficIndirect > 0);
            chkBeneficPO.Checked = (CountBeneficPo > 0);
            chkBeneficBank.Checked = (CountBeneficBank > 0);
            chkBeneficIban.Checked = (CountBeneficIban > 0);
        }

        /// <summary>
        /// Leaving the page backwards puts back the normal Next text that Initialize changed to
        /// Import.
        /// </summary>
        private void wizPageSelection_Rollback(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            wizardControl.NextButtonText = Strings.Next;
        }

        /// <summary>
        /// Runs the whole import on the UI thread while the progress page is shown. Every exception
        /// from backup, connectors or log calls lands in the single catch block below, which
        /// restores the backup and reports failure on wizPageEnd.
        /// </summary>
        private void ImportData()
        {
            wizPageProgress.AllowNext = false;
            try
            {
                Cursor = Cursors.WaitCursor;

                // loop through checked objects and count checked ones
                var cntSteps = 3;// Add account informations 
                if (chkPendingPayments.Checked)
                    cntSteps++;
                if (chkArchivedPayments.Checked)
                    cntSteps++;
                if (chkBookingText.Checked)
                    cntSteps++;
                if (chkBeneficEsr.Checked)
                    cntSteps++;
                if (chkBeneficIndirekt.Checked)
                    cntSteps++;
                if (chkBeneficPO.Checked)
                    cntSteps++;
                if (chkBeneficBank.Checked)
                    cntSteps++;
                if (chkBeneficIban.Checked)
                    cntSteps++;

                // prgMain.Step is 1 in InitializeComponent, so each StepProgressMain call moves
                // the bar by exactly one of these steps.
                prgMain.Maximum = cntSteps;

                Logger.WriteLogMessage(Strings.MsgStartImportData);
                Logger.WriteLogMessage(string.Format(Strings.MsgBriritorPayPath, BriritorPayPath));
                Logger.WriteLogMessage(string.Format(Strings.MsgPayMakerPath, PayMakerFilePath));
                Logger.WriteLogMessage(string.Format(Strings.MsgCreateBackupWithFilename, PayMakerFilePath));

                #region Backup

                StepProgressMain(Strings.MsgCreateBackup);

                // The sub-progress stays hidden during the file copy because nothing reports
                // progress for it.
                lblProgressSub.Visible = false;
                prgSub.Visible = false;

                wizPageProgress.Refresh();


                // The backup must exist before any connector opens the target file. It overwrites
                // a leftover copy with the same name, and the catch block below copies it back.
                File.Copy(PayMakerFilePath, string.Format("{0}.tmp", PayMakerFilePath), true);
                // This is logged only after File.Copy returned, so its presence in the log shows
                // that the backup exists.
                Logger.WriteLogDetails("End create backup");

                #endregion

                // Both connectors are disposed when this block is left, also on an exception, so
                // the target file is closed before the backup is deleted or copied back over it.
                using (var briritorConn = new BRIRITORPayConnector(BriritorPayPath))
                using (var pmConn = new PayMakerConnector(PayMakerFilePath, prgSub, lblProgressSub))
                {
                    #region Accounts

                    Logger.WriteLogMessage(Strings.MsgImportAccounts);
                    // the first time, the import dialog display 'load account informations'
                    StepProgressMain(chkAccounts.Text);

                    lblProgressSub.Visible = false;
                    prgSub.Visible = false;
                    wizPageProgress.Refresh();

                    // InitDBase runs before the first Get call on this connector, just as it does
                    // during validation.
                    briritorConn.InitDBase();

                    // The mandator must be set before anything is added. If it is null, the log
                    // line below throws, and the backup is restored.
                    pmConn.SelectedMandator = SelectedMandator;
                    Logger.WriteLogMessage(string.Format(Strings.MsgMandator, pmConn.SelectedMandator.Name));

                    // All account records are read into memory before the sub-progress is shown
                    // and the target is written.
                    var accounts = briritorConn.GetAccounts(Constants.FileNameDebitAccounts, BriritorPayPassword);

                    // The sub-progress is shown only once the source read is done, since the
                    // connector drives prgSub and lblProgressSub while adding.
                    prgSub.Visible = true;
                    lblProgressSub.Visible = true;

                    // Accounts are always imported, whatever the checkboxes say, and ahead of any
                    // payments or beneficiaries.
                    pmConn.AddAccounts(accounts);

                    Logger.WriteLogDetails("End import accounts");

                    #endregion

                    #region Pending Payments

                    // payList is reused by both payment blocks, each of which replaces it with a
                    // fresh read.
                    List<Payment> payList;
                    // Both the checkbox and the count must allow the table. A count of 0 skips it,
                    // and no main step is taken either.
                    if (chkPendingPayments.Checked && CountPending > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkPendingPayments.Text));

                        StepProgressMain(chkPendingPayments.Text); // Offene Zahlungen
                        payList = briritorConn.GetPayments(Constants.FileNamePendingPayments, BriritorPayPassword);
                        pmConn.AddPayments(payList);
                    }

                    #endregion

                    #region Archived Payments

                    if (chkArchivedPayments.Checked && CountArchived > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkArchivedPayments.Text));

                        StepProgressMain(chkArchivedPayments.Text); // Archivierte Zahlungen
                        payList = briritorConn.GetPayments(Constants.FileNameArchivedPayments, BriritorPayPassword);
                        pmConn.AddPayments(payList);
                    }

                    #endregion

                    #region Booking Texts

                    if (chkBookingText.Checked && CountBookingTexts > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBookingText.Text));

                        StepProgressMain(chkBookingText.Text); // Buchungstexte

                        var bookText = briritorConn.GetBookingTexts(Constants.FileNameBookingTexts, BriritorPayPassword);
                        pmConn.AddBookingTexts(bookText);
                    }

                    #endregion

                    #region Beneficiaries

                    // beneList is reused by all five beneficiary blocks. Each block reads from its
                    // own table file and passes that same name to AddBeneficiaries.
                    List<Beneficiary> beneList;
                    if (chkBeneficEsr.Checked && CountBeneficEsr > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBeneficEsr.Text));

                        StepProgressMain(chkBeneficEsr.Text); // ESR-Begünstigte
                        beneList = briritorConn.GetBeneficiaries(Constants.FileNameBeneficEsr, BriritorPayPassword);
                        // The source table name is passed along so the connector can tell the
                        // beneficiary kinds apart.
                        pmConn.AddBeneficiaries(beneList, Constants.FileNameBeneficEsr);
                    }

                    if (chkBeneficIndirekt.Checked && CountBeneficIndirect > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBeneficIndirekt.Text));

                        StepProgressMain(chkBeneficIndirekt.Text); // indirekte ESR-Begünstigte
                        beneList = briritorConn.GetBeneficiaries(Constants.FileNameBeneficIndirect, BriritorPayPassword);
                        pmConn.AddBeneficiaries(beneList, Constants.FileNameBeneficIndirect);
                    }

                    if (chkBeneficPO.Checked && CountBeneficPo > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBeneficPO.Text));

                        StepProgressMain(chkBeneficPO.Text); // PO-Begünstigte
                        beneList = briritorConn.GetBeneficiaries(Constants.FileNameBeneficPO, BriritorPayPassword);
                        pmConn.AddBeneficiaries(beneList, Constants.FileNameBeneficPO);
                    }

                    if (chkBeneficBank.Checked && CountBeneficBank > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBeneficBank.Text));

                        StepProgressMain(chkBeneficBank.Text); // Bank-Begünstigte
                        beneList = briritorConn.GetBeneficiaries(Constants.FileNameBeneficBank, BriritorPayPassword);
                        pmConn.AddBeneficiaries(beneList, Constants.FileNameBeneficBank);
                    }

                    if (chkBeneficIban.Checked && CountBeneficIban > 0)
                    {
                        Logger.WriteLogMessage(string.Format(Strings.MsgImportWildcard, chkBeneficIban.Text));

                        StepProgressMain(chkBeneficIban.Text); // IBAN-Begünstigte
                        beneList = briritorConn.GetBeneficiaries(Constants.FileNameBeneficIpi, BriritorPayPassword);
                        pmConn.AddBeneficiaries(beneList, Constants.FileNameBeneficIpi);
                    }
                    #endregion
                }

                #region Remove Backup

                // The connectors were disposed when the using block ended, so the target file is
                // closed before the backup is removed.
                Logger.WriteLogMessage(string.Format(Strings.MsgRemoveBackupWithFileName, PayMakerFilePath));

                StepProgressMain(Strings.MsgRemoveBackup);

                lblProgressSub.Visible = false;
                prgSub.Visible = false;
                wizPageProgress.Refresh();

                // The backup is removed only after every selected table has been imported.
                File.Delete(string.Format("{0}.tmp", PayMakerFilePath));

                Logger.WriteLogDetails("End remove backup");

                #endregion

                Logger.WriteLogMessage(Strings.ImportSuccess);

                // Next is allowed only once the whole import has succeeded or failed.
                wizPageProgress.AllowNext = true;

                // The end page's title and image are set before the jump, so they appear on
                // arrival.
                wizPageEnd.Text = Strings.ImportSuccess;
                picEnd.Image = Properties.Resources.success;

                // display LogFile
                txtEnd.Text = Logger.GetLog(false);
                
                // This moves straight to wizPageEnd instead of waiting for a Next click on the
                // progress page.
                wizardControl.NextPage(wizPageEnd, false);

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // The exception is passed to the logger, so its details end up in the text shown
                // in txtEnd.
                Logger.WriteLogMessage(Strings.ImportFailed, Logger.LogType.Error, ex);
                Logger.WriteLogDetails("Restore backup");

                // restore original PayMaker database file
                try
                {
                    // The backup is restored and then removed. If the backup copy itself never got
                    // made, this throws, and only the log records the failed restore.
                    File.Copy(string.Format("{0}.tmp", PayMakerFilePath), PayMakerFilePath, true);
                    File.Delete(string.Format("{0}.tmp", PayMakerFilePath));
                }
                catch (Exception)
                {
                    Logger.WriteLogDetails("Restore backup failed");
                }

                // The failure result uses the same end page as success, with the failed image and
                // the ImportFailed text.
                wizPageEnd.Text = Strings.ImportFailed;
                picEnd.Image = Properties.Resources.failed;
                wizardControl.NextPage(wizPageEnd, false);
                txtEnd.Text = Logger.GetLog(false);
                // Next is enabled on failure as well, so the wizard can move past the progress
                // page.
                wizPageProgress.AllowNext = true;

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The explicit Update calls paint the labels and bars at once, because the import blocks
        /// the message loop while it runs. Each call advances the main bar by one step and resets
        /// the sub-progress.
        /// </summary>
        private void StepProgressMain(string text)
        {
            lblProgressMain.Text = text;
            lblProgressMain.Update();

            prgMain.PerformStep();
            prgMain.Update();

            // The sub-progress bar and label are reset, so each table's detail progress starts
            // from zero.
            prgSub.Value = 0;
            prgSub.Update();

            lblProgressSub.Text = string.Empty;
            lblProgressSub.Update();

            // The whole form is repainted on top of the single-control updates above.
            Refresh();
        }

        #endregion Import
        #region Button Click

        /// <summary>
        /// The import starts as soon as the progress page is selected and runs synchronously on the
        /// UI thread. The page allows neither Back nor Cancel.
        /// </summary>
        private void wizardControl_SelectedPageChanged(object sender, EventArgs e)
        {
            // The directory box gets focus whenever the source page is entered.
            if (wizardControl.SelectedPage == wizPageBRIRITORPay)
            {
                this.txtBRIRITORPayDirectory.Focus();
            }
            else if (wizardControl.SelectedPage == this.wizPageProgress)
            {
                // ImportData runs inside this event handler, so the page change finishes only
                // after the import returns.
                ImportData();
            }
        }

        /// <summary>
        /// The saved text comes from Logger.GetLogComplete, a separate call from the GetLog(false)
        /// that fills txtEnd.
        /// </summary>
        private void btnEndLog_Click(object sender, EventArgs e)
        {
            var logText = Logger.GetLogComplete();

            // export to logfile
            var saveFileDialog = new SaveFileDialog();
            // StreamWriter overwrites an existing file at the chosen path.
            saveFileDialog.FileName = "ImportWizardBRIRITORPayPayMaker.log";
            saveFileDialog.Filter = "Log files (*.log)|*.log";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // StreamWriter with only a path writes UTF-8 and replaces any content already at
                // that path.
                using (var outfile = new StreamWriter(saveFileDialog.FileName))
                {
                    outfile.Write(logText);
                }
            }
        }

        #endregion

        #region Form Main
        /// <summary>
        /// The components container owns imageList32 and imageList16, which were created with it,
        /// so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every page and control and applies texts, sizes and images through
        /// ComponentResourceManager for the current UI culture, which ChangeLanguage relies on when
        /// it calls this again. The order in which pages are added to wizardControl sets the
        /// default next page. Handlers are wired here, so a rebuild attaches them to the new
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
            this.wizPagePayMaker = new AeroWizard.WizardPage();
            this.lblPayMakerSettingsDescription = new System.Windows.Forms.Label();
            this.pnlPayMakerSettings = new System.Windows.Forms.Panel();
            this.pnlPayMakerNotFound = new System.Windows.Forms.Panel();
            this.lblPayMakerNotFound = new System.Windows.Forms.Label();
            this.btnPayMakerUpdate = new System.Windows.Forms.Button();
            this.listViewPayMakerSettings = new System.Windows.Forms.ListView();
            this.colPayMakerSettingsDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colPayMakerSettingsPath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.wizPageLanguage = new AeroWizard.WizardPage();
            this.pnlLanguage = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.radBtnGerman = new System.Windows.Forms.RadioButton();
            this.radBtnItalien = new System.Windows.Forms.RadioButton();
            this.radBtnFrench = new System.Windows.Forms.RadioButton();
            this.radBtnEnglish = new System.Windows.Forms.RadioButton();
            this.wizPageBRIRITORPay = new AeroWizard.WizardPage();
            this.pnlBriritorPaySettings = new System.Windows.Forms.Panel();
            this.lblBRIRITORPayValidateMsg = new System.Windows.Forms.Label();
            this.txtBRIRITORPayDirectory = new System.Windows.Forms.TextBox();
            this.lblBRIRITORPayValidate = new System.Windows.Forms.Label();
            this.btnBRIRITORPayBrowse = new System.Windows.Forms.Button();
            this.lblBRIRITORPayDirectory = new System.Windows.Forms.Label();
            this.btnBRIRITORPayValidate = new System.Windows.Forms.Button();
            this.lblBRIRITORPayPassword = new System.Windows.Forms.Label();
            this.txtBRIRITORPayPassword = new System.Windows.Forms.TextBox();
            this.lblBRIRITORPaySettingsDescription = new System.Windows.Forms.Label();
            this.wizardControl = new AeroWizard.WizardControl();
            this.wizPageIbanTool = new AeroWizard.WizardPage();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.linkLabelIban = new System.Windows.Forms.LinkLabel();
            this.lblIbanExpired = new System.Windows.Forms.Label();
            this.wizPageMandant = new AeroWizard.WizardPage();
            this.pnlMandant = new System.Windows.Forms.Panel();
            this.listViewMandant = new System.Windows.Forms.ListView();
            this.colMandantName = new System.Windows.Forms.ColumnHeader();
            this.colMandantDescription = new System.Windows.Forms.ColumnHeader();
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.lblMandant = new System.Windows.Forms.Label();
            this.wizPageSelection = new AeroWizard.WizardPage();
            this.lblSelectionDescription = new System.Windows.Forms.Label();
            this.pnlSelection = new System.Windows.Forms.Panel();
            this.chkBeneficIban = new System.Windows.Forms.CheckBox();
            this.chkBeneficBank = new System.Windows.Forms.CheckBox();
            this.chkBeneficPO = new System.Windows.Forms.CheckBox();
            this.chkBeneficIndirekt = new System.Windows.Forms.CheckBox();
            this.chkBeneficEsr = new System.Windows.Forms.CheckBox();
            this.chkBookingText = new System.Windows.Forms.CheckBox();
            this.chkArchivedPayments = new System.Windows.Forms.CheckBox();
            this.chkPendingPayments = new System.Windows.Forms.CheckBox();
            this.chkAccounts = new System.Windows.Forms.CheckBox();
            this.wizPageProgress = new AeroWizard.WizardPage();
            this.prgSub = new System.Windows.Forms.ProgressBar();
            this.lblProgressSub = new System.Windows.Forms.Label();
            this.lblProgressMain = new System.Windows.Forms.Label();
            this.prgMain = new System.Windows.Forms.ProgressBar();
            this.wizPageEnd = new AeroWizard.WizardPage();
            this.btnEndLog = new System.Windows.Forms.Button();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.picEnd = new System.Windows.Forms.PictureBox();
            this.wizPagePayMaker.SuspendLayout();
            this.pnlPayMakerSettings.SuspendLayout();
            this.pnlPayMakerNotFound.SuspendLayout();
            this.wizPageLanguage.SuspendLayout();
            this.pnlLanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.wizPageBRIRITORPay.SuspendLayout();
            this.pnlBriritorPaySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).BeginInit();
            this.wizPageIbanTool.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.wizPageMandant.SuspendLayout();
            this.pnlMandant.SuspendLayout();
            this.wizPageSelection.SuspendLayout();
            this.pnlSelection.SuspendLayout();
            this.wizPageProgress.SuspendLayout();
            this.wizPageEnd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEnd)).BeginInit();
            this.SuspendLayout();
            // 
            // wizPagePayMaker
            // 
            this.wizPagePayMaker.AllowNext = false;
            this.wizPagePayMaker.Controls.Add(this.lblPayMakerSettingsDescription);
            this.wizPagePayMaker.Controls.Add(this.pnlPayMakerSettings);
            resources.ApplyResources(this.wizPagePayMaker, "wizPagePayMaker");
            this.wizPagePayMaker.Name = "wizPagePayMaker";
            this.wizPagePayMaker.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizPagePayMaker_Commit);
            this.wizPagePayMaker.Initialize += new System.EventHandler<AeroWizard.WizardPageInitEventArgs>(this.wizPagePayMaker_Initialize);
            // 
            // lblPayMakerSettingsDescription
            // 
            resources.ApplyResources(this.lblPayMakerSettingsDescription, "lblPayMakerSettingsDescription");
            this.lblPayMakerSettingsDescription.Name = "lblPayMakerSettingsDescription";
            // 
            // pnlPayMakerSettings
            // 
            this.pnlPayMakerSettings.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPayMakerSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPayMakerSettings.Controls.Add(this.pnlPayMakerNotFound);
            this.pnlPayMakerSettings.Controls.Add(this.btnPayMakerUpdate);
            this.pnlPayMakerSettings.Controls.Add(this.listViewPayMakerSettings);
            resources.ApplyResources(this.pnlPayMakerSettings, "pnlPayMakerSettings");
            this.pnlPayMakerSettings.Name = "pnlPayMakerSettings";
            // 
            // pnlPayMakerNotFound
            // 
            this.pnlPayMakerNotFound.BackColor = System.Drawing.SystemColors.Info;
            this.pnlPayMakerNotFound.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPayMakerNotFound.Controls.Add(this.lblPayMakerNotFound);
            resources.ApplyResources(this.pnlPayMakerNotFound, "pnlPayMakerNotFound");
            this.pnlPayMakerNotFound.Name = "pnlPayMakerNotFound";
            // 
            // lblPayMakerNotFound
            // 
            this.lblPayMakerNotFound.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPayMakerNotFound, "lblPayMakerNotFound");
            this.lblPayMakerNotFound.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPayMakerNotFound.Name = "lblPayMakerNotFound";
            // 
            // btnPayMakerUpdate
            // 
            resources.ApplyResources(this.btnPayMakerUpdate, "btnPayMakerUpdate");
            this.btnPayMakerUpdate.Name = "btnPayMakerUpdate";
            this.btnPayMakerUpdate.UseVisualStyleBackColor = true;
            this.btnPayMakerUpdate.Click += new System.EventHandler(this.btnPayMakerUpdate_Click);
            // 
            // listViewPayMakerSettings
            // 
            this.listViewPayMakerSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPayMakerSettingsDescription,
            this.colPayMakerSettingsPath});
            this.listViewPayMakerSettings.FullRowSelect = true;
            this.listViewPayMakerSettings.HideSelection = false;
            resources.ApplyResources(this.listViewPayMakerSettings, "listViewPayMakerSettings");
            this.listViewPayMakerSettings.MultiSelect = false;
            this.listViewPayMakerSettings.Name = "listViewPayMakerSettings";
            this.listViewPayMakerSettings.SmallImageList = this.imageList32;
            this.listViewPayMakerSettings.UseCompatibleStateImageBehavior = false;
            this.listViewPayMakerSettings.View = System.Windows.Forms.View.Details;
            this.listViewPayMakerSettings.SelectedIndexChanged += new System.EventHandler(this.listViewPayMakerSettings_SelectedIndexChanged);
            // 
            // colPayMakerSettingsDescription
            // 
            resources.ApplyResources(this.colPayMakerSettingsDescription, "colPayMakerSettingsDescription");
            // 
            // colPayMakerSettingsPath
            // 
            resources.ApplyResources(this.colPayMakerSettingsPath, "colPayMakerSettingsPath");
            // 
            // imageList32
            // 
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "BM4");
            this.imageList32.Images.SetKeyName(1, "CM4");
            this.imageList32.Images.SetKeyName(2, "CMPro4");
            this.imageList32.Images.SetKeyName(3, "PMHome4");
            this.imageList32.Images.SetKeyName(4, "PMOffice4");
            this.imageList32.Images.SetKeyName(5, "Mandant");
            // 
            // wizPageLanguage
            // 
            this.wizPageLanguage.CausesValidation = false;
            this.wizPageLanguage.Controls.Add(this.pnlLanguage);
            resources.ApplyResources(this.wizPageLanguage, "wizPageLanguage");
            this.wizPageLanguage.Name = "wizPageLanguage";
            this.wizPageLanguage.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizPageLanguage_Commit);
            // 
            // pnlLanguage
            // 
            this.pnlLanguage.Controls.Add(this.pictureBox1);
            this.pnlLanguage.Controls.Add(this.radBtnGerman);
            this.pnlLanguage.Controls.Add(this.radBtnItalien);
            this.pnlLanguage.Controls.Add(this.radBtnFrench);
            this.pnlLanguage.Controls.Add(this.radBtnEnglish);
            resources.ApplyResources(this.pnlLanguage, "pnlLanguage");
            this.pnlLanguage.Name = "pnlLanguage";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // radBtnGerman
            // 
            resources.ApplyResources(this.radBtnGerman, "radBtnGerman");
            this.radBtnGerman.CausesValidation = false;
            this.radBtnGerman.Name = "radBtnGerman";
            this.radBtnGerman.UseVisualStyleBackColor = true;
            this.radBtnGerman.Click += new System.EventHandler(this.radBtnGerman_Click);
            // 
            // radBtnItalien
            // 
            resources.ApplyResources(this.radBtnItalien, "radBtnItalien");
            this.radBtnItalien.CausesValidation = false;
            this.radBtnItalien.Name = "radBtnItalien";
            this.radBtnItalien.UseVisualStyleBackColor = true;
            this.radBtnItalien.Click += new System.EventHandler(this.radBtnItalien_Click);
            // 
            // radBtnFrench
            // 
            resources.ApplyResources(this.radBtnFrench, "radBtnFrench");
            this.radBtnFrench.CausesValidation = false;
            this.radBtnFrench.Name = "radBtnFrench";
            this.radBtnFrench.UseVisualStyleBackColor = true;
            this.radBtnFrench.Click += new System.EventHandler(this.radBtnFrench_Click);
            // 
            // radBtnEnglish
            // 
            resources.ApplyResources(this.radBtnEnglish, "radBtnEnglish");
            this.radBtnEnglish.CausesValidation = false;
            this.radBtnEnglish.Name = "radBtnEnglish";
            this.radBtnEnglish.UseVisualStyleBackColor = true;
            this.radBtnEnglish.Click += new System.EventHandler(this.radBtnEnglish_Click);
            // 
            // wizPageBRIRITORPay
            // 
            this.wizPageBRIRITORPay.AllowNext = false;
            this.wizPageBRIRITORPay.Controls.Add(this.pnlBriritorPaySettings);
            this.wizPageBRIRITORPay.Controls.Add(this.lblBRIRITORPaySettingsDescription);
            resources.ApplyResources(this.wizPageBRIRITORPay, "wizPageBRIRITORPay");
            this.wizPageBRIRITORPay.Name = "wizPageBRIRITORPay";
            // 
            // pnlBriritorPaySettings
            // 
            this.pnlBriritorPaySettings.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlBriritorPaySettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBriritorPaySettings.Controls.Add(this.lblBRIRITORPayValidateMsg);
            this.pnlBriritorPaySettings.Controls.Add(this.txtBRIRITORPayDirectory);
            this.pnlBriritorPaySettings.Controls.Add(this.lblBRIRITORPayValidate);
            this.pnlBriritorPaySettings.Controls.Add(this.btnBRIRITORPayBrowse);
            this.pnlBriritorPaySettings.Controls.Add(this.lblBRIRITORPayDirectory);
            this.pnlBriritorPaySettings.Controls.Add(this.btnBRIRITORPayValidate);
            this.pnlBriritorPaySettings.Controls.Add(this.lblBRIRITORPayPassword);
            this.pnlBriritorPaySettings.Controls.Add(this.txtBRIRITORPayPassword);
            resources.ApplyResources(this.pnlBriritorPaySettings, "pnlBriritorPaySettings");
            this.pnlBriritorPaySettings.Name = "pnlBriritorPaySettings";
            // 
            // lblBRIRITORPayValidateMsg
            // 
            resources.ApplyResources(this.lblBRIRITORPayValidateMsg, "lblBRIRITORPayValidateMsg");
            this.lblBRIRITORPayValidateMsg.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblBRIRITORPayValidateMsg.Name = "lblBRIRITORPayValidateMsg";
            this.lblBRIRITORPayValidateMsg.Tag = "";
            // 
            // txtBRIRITORPayDirectory
            // 
            resources.ApplyResources(this.txtBRIRITORPayDirectory, "txtBRIRITORPayDirectory");
            this.txtBRIRITORPayDirectory.Name = "txtBRIRITORPayDirectory";
            this.txtBRIRITORPayDirectory.TextChanged += new System.EventHandler(this.txtBRIRITORPayDirectory_TextChanged);
            // 
            // lblBRIRITORPayValidate
            // 
            resources.ApplyResources(this.lblBRIRITORPayValidate, "lblBRIRITORPayValidate");
            this.lblBRIRITORPayValidate.Name = "lblBRIRITORPayValidate";
            this.lblBRIRITORPayValidate.Tag = "";
            // 
            // btnBRIRITORPayBrowse
            // 
            resources.ApplyResources(this.btnBRIRITORPayBrowse, "btnBRIRITORPayBrowse");
            this.btnBRIRITORPayBrowse.Name = "btnBRIRITORPayBrowse";
            this.btnBRIRITORPayBrowse.UseVisualStyleBackColor = true;
            this.btnBRIRITORPayBrowse.Click += new System.EventHandler(this.btnBRIRITORPayBrowse_Click);
            // 
            // lblBRIRITORPayDirectory
            // 
            resources.ApplyResources(this.lblBRIRITORPayDirectory, "lblBRIRITORPayDirectory");
            this.lblBRIRITORPayDirectory.Name = "lblBRIRITORPayDirectory";
            // 
            // btnBRIRITORPayValidate
            // 
            resources.ApplyResources(this.btnBRIRITORPayValidate, "btnBRIRITORPayValidate");
            this.btnBRIRITORPayValidate.Name = "btnBRIRITORPayValidate";
            this.btnBRIRITORPayValidate.UseVisualStyleBackColor = true;
            this.btnBRIRITORPayValidate.Click += new System.EventHandler(this.btnBRIRITORPayValidate_Click);
            // 
            // lblBRIRITORPayPassword
            // 
            resources.ApplyResources(this.lblBRIRITORPayPassword, "lblBRIRITORPayPassword");
            this.lblBRIRITORPayPassword.Name = "lblBRIRITORPayPassword";
            // 
            // txtBRIRITORPayPassword
            // 
            resources.ApplyResources(this.txtBRIRITORPayPassword, "txtBRIRITORPayPassword");
            this.txtBRIRITORPayPassword.Name = "txtBRIRITORPayPassword";
            this.txtBRIRITORPayPassword.TextChanged += new System.EventHandler(this.txtBRIRITORPayPassword_TextChanged);
            // 
            // lblBRIRITORPaySettingsDescription
            // 
            resources.ApplyResources(this.lblBRIRITORPaySettingsDescription, "lblBRIRITORPaySettingsDescription");
            this.lblBRIRITORPaySettingsDescription.Name = "lblBRIRITORPaySettingsDescription";
            // 
            // wizardControl
            // 
            resources.ApplyResources(this.wizardControl, "wizardControl");
            this.wizardControl.BackColor = System.Drawing.Color.White;
            this.wizardControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.Pages.Add(this.wizPageLanguage);
            this.wizardControl.Pages.Add(this.wizPageIbanTool);
            this.wizardControl.Pages.Add(this.wizPageBRIRITORPay);
            this.wizardControl.Pages.Add(this.wizPagePayMaker);
            this.wizardControl.Pages.Add(this.wizPageMandant);
            this.wizardControl.Pages.Add(this.wizPageSelection);
            this.wizardControl.Pages.Add(this.wizPageProgress);
            this.wizardControl.Pages.Add(this.wizPageEnd);
            this.wizardControl.SuppressParentFormCaptionSync = true;
            this.wizardControl.SuppressParentFormIconSync = true;
            this.wizardControl.SelectedPageChanged += new System.EventHandler(this.wizardControl_SelectedPageChanged);
            // 
            // wizPageIbanTool
            // 
            this.wizPageIbanTool.AllowBack = false;
            this.wizPageIbanTool.Controls.Add(this.pictureBox2);
            this.wizPageIbanTool.Controls.Add(this.linkLabelIban);
            this.wizPageIbanTool.Controls.Add(this.lblIbanExpired);
            resources.ApplyResources(this.wizPageIbanTool, "wizPageIbanTool");
            this.wizPageIbanTool.Name = "wizPageIbanTool";
            this.wizPageIbanTool.ShowNext = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = global::ElroLio.Properties.Resources.failed;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // linkLabelIban
            // 
            resources.ApplyResources(this.linkLabelIban, "linkLabelIban");
            this.linkLabelIban.Name = "linkLabelIban";
            this.linkLabelIban.TabStop = true;
            this.linkLabelIban.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelIban_LinkClicked);
            // 
            // lblIbanExpired
            // 
            resources.ApplyResources(this.lblIbanExpired, "lblIbanExpired");
            this.lblIbanExpired.Name = "lblIbanExpired";
            // 
            // wizPageMandant
            // 
            this.wizPageMandant.Controls.Add(this.pnlMandant);
            this.wizPageMandant.Controls.Add(this.lblMandant);
            resources.ApplyResources(this.wizPageMandant, "wizPageMandant");
            this.wizPageMandant.Name = "wizPageMandant";
            // 
            // pnlMandant
            // 
            this.pnlMandant.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlMandant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMandant.Controls.Add(this.listViewMandant);
            resources.ApplyResources(this.pnlMandant, "pnlMandant");
            this.pnlMandant.Name = "pnlMandant";
            // 
            // listViewMandant
            // 
            this.listViewMandant.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMandantName,
            this.colMandantDescription});
            this.listViewMandant.FullRowSelect = true;
            this.listViewMandant.HideSelection = false;
            resources.ApplyResources(this.listViewMandant, "listViewMandant");
            this.listViewMandant.MultiSelect = false;
            this.listViewMandant.Name = "listViewMandant";
            this.listViewMandant.SmallImageList = this.imageList16;
            this.listViewMandant.UseCompatibleStateImageBehavior = false;
            this.listViewMandant.View = System.Windows.Forms.View.Details;
            this.listViewMandant.SelectedIndexChanged += new System.EventHandler(this.listViewMandant_SelectedIndexChanged);
            // 
            // colMandantName
            // 
            resources.ApplyResources(this.colMandantName, "colMandantName");
            // 
            // colMandantDescription
            // 
            resources.ApplyResources(this.colMandantDescription, "colMandantDescription");
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "Mandant");
            // 
            // lblMandant
            // 
            resources.ApplyResources(this.lblMandant, "lblMandant");
            this.lblMandant.Name = "lblMandant";
            // 
            // wizPageSelection
            // 
            this.wizPageSelection.Controls.Add(this.lblSelectionDescription);
            this.wizPageSelection.Controls.Add(this.pnlSelection);
            this.wizPageSelection.Name = "wizPageSelection";
            this.wizPageSelection.NextPage = this.wizPageProgress;
            resources.ApplyResources(this.wizPageSelection, "wizPageSelection");
            this.wizPageSelection.Initialize += new System.EventHandler<AeroWizard.WizardPageInitEventArgs>(this.wizPageSelection_Initialize);
            this.wizPageSelection.Rollback += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizPageSelection_Rollback);
            // 
            // lblSelectionDescription
            // 
            resources.ApplyResources(this.lblSelectionDescription, "lblSelectionDescription");
            this.lblSelectionDescription.Name = "lblSelectionDescription";
            // 
            // pnlSelection
            // 
            this.pnlSelection.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSelection.Controls.Add(this.chkBeneficIban);
            this.pnlSelection.Controls.Add(this.chkBeneficBank);
            this.pnlSelection.Controls.Add(this.chkBeneficPO);
            this.pnlSelection.Controls.Add(this.chkBeneficIndirekt);
            this.pnlSelection.Controls.Add(this.chkBeneficEsr);
            this.pnlSelection.Controls.Add(this.chkBookingText);
            this.pnlSelection.Controls.Add(this.chkArchivedPayments);
            this.pnlSelection.Controls.Add(this.chkPendingPayments);
            this.pnlSelection.Controls.Add(this.chkAccounts);
            resources.ApplyResources(this.pnlSelection, "pnlSelection");
            this.pnlSelection.Name = "pnlSelection";
            // 
            // chkBeneficIban
            // 
            resources.ApplyResources(this.chkBeneficIban, "chkBeneficIban");
            this.chkBeneficIban.Name = "chkBeneficIban";
            this.chkBeneficIban.UseVisualStyleBackColor = true;
            // 
            // chkBeneficBank
            // 
            resources.ApplyResources(this.chkBeneficBank, "chkBeneficBank");
            this.chkBeneficBank.Checked = true;
            this.chkBeneficBank.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBeneficBank.Name = "chkBeneficBank";
            this.chkBeneficBank.UseVisualStyleBackColor = true;
            // 
            // chkBeneficPO
            // 
            resources.ApplyResources(this.chkBeneficPO, "chkBeneficPO");
            this.chkBeneficPO.Checked = true;
            this.chkBeneficPO.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBeneficPO.Name = "chkBeneficPO";
            this.chkBeneficPO.UseVisualStyleBackColor = true;
            // 
            // chkBeneficIndirekt
            // 
            resources.ApplyResources(this.chkBeneficIndirekt, "chkBeneficIndirekt");
            this.chkBeneficIndirekt.Checked = true;
            this.chkBeneficIndirekt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBeneficIndirekt.Name = "chkBeneficIndirekt";
            this.chkBeneficIndirekt.UseVisualStyleBackColor = true;
            // 
            // chkBeneficEsr
            // 
            resources.ApplyResources(this.chkBeneficEsr, "chkBeneficEsr");
            this.chkBeneficEsr.Checked = true;
            this.chkBeneficEsr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBeneficEsr.Name = "chkBeneficEsr";
            this.chkBeneficEsr.UseVisualStyleBackColor = true;
            // 
            // chkBookingText
            // 
            resources.ApplyResources(this.chkBookingText, "chkBookingText");
            this.chkBookingText.Checked = true;
            this.chkBookingText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBookingText.Name = "chkBookingText";
            this.chkBookingText.UseVisualStyleBackColor = true;
            // 
            // chkArchivedPayments
            // 
            resources.ApplyResources(this.chkArchivedPayments, "chkArchivedPayments");
            this.chkArchivedPayments.Checked = true;
            this.chkArchivedPayments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkArchivedPayments.Name = "chkArchivedPayments";
            this.chkArchivedPayments.UseVisualStyleBackColor = true;
            // 
            // chkPendingPayments
            // 
            resources.ApplyResources(this.chkPendingPayments, "chkPendingPayments");
            this.chkPendingPayments.Checked = true;
            this.chkPendingPayments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPendingPayments.Name = "chkPendingPayments";
            this.chkPendingPayments.UseVisualStyleBackColor = true;
            // 
            // chkAccounts
            // 
            resources.ApplyResources(this.chkAccounts, "chkAccounts");
            this.chkAccounts.Checked = true;
            this.chkAccounts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAccounts.Name = "chkAccounts";
            this.chkAccounts.UseVisualStyleBackColor = true;
            // 
            // wizPageProgress
            // 
            this.wizPageProgress.AllowBack = false;
            this.wizPageProgress.AllowCancel = false;
            this.wizPageProgress.Controls.Add(this.prgSub);
            this.wizPageProgress.Controls.Add(this.lblProgressSub);
            this.wizPageProgress.Controls.Add(this.lblProgressMain);
            this.wizPageProgress.Controls.Add(this.prgMain);
            this.wizPageProgress.IsFinishPage = true;
            this.wizPageProgress.Name = "wizPageProgress";
            this.wizPageProgress.ShowCancel = false;
            resources.ApplyResources(this.wizPageProgress, "wizPageProgress");
            // 
            // prgSub
            // 
            resources.ApplyResources(this.prgSub, "prgSub");
            this.prgSub.Name = "prgSub";
            // 
            // lblProgressSub
            // 
            resources.ApplyResources(this.lblProgressSub, "lblProgressSub");
            this.lblProgressSub.Name = "lblProgressSub";
            // 
            // lblProgressMain
            // 
            resources.ApplyResources(this.lblProgressMain, "lblProgressMain");
            this.lblProgressMain.Name = "lblProgressMain";
            // 
            // prgMain
            // 
            resources.ApplyResources(this.prgMain, "prgMain");
            this.prgMain.Name = "prgMain";
            this.prgMain.Step = 1;
            // 
            // wizPageEnd
            // 
            this.wizPageEnd.AllowBack = false;
            this.wizPageEnd.Controls.Add(this.btnEndLog);
            this.wizPageEnd.Controls.Add(this.txtEnd);
            this.wizPageEnd.Controls.Add(this.picEnd);
            this.wizPageEnd.IsFinishPage = true;
            this.wizPageEnd.Name = "wizPageEnd";
            this.wizPageEnd.ShowCancel = false;
            resources.ApplyResources(this.wizPageEnd, "wizPageEnd");
            // 
            // btnEndLog
            // 
            resources.ApplyResources(this.btnEndLog, "btnEndLog");
            this.btnEndLog.Name = "btnEndLog";
            this.btnEndLog.UseVisualStyleBackColor = true;
            this.btnEndLog.Click += new System.EventHandler(this.btnEndLog_Click);
            // 
            // txtEnd
            // 
            resources.ApplyResources(this.txtEnd, "txtEnd");
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.ReadOnly = true;
            // 
            // picEnd
            // 
            this.picEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.picEnd, "picEnd");
            this.picEnd.Name = "picEnd";
            this.picEnd.TabStop = false;
            // 
            // WizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardForm";
            this.Shown += new System.EventHandler(this.WizardForm_Shown);
            this.wizPagePayMaker.ResumeLayout(false);
            this.pnlPayMakerSettings.ResumeLayout(false);
            this.pnlPayMakerNotFound.ResumeLayout(false);
            this.wizPageLanguage.ResumeLayout(false);
            this.pnlLanguage.ResumeLayout(false);
            this.pnlLanguage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.wizPageBRIRITORPay.ResumeLayout(false);
            this.wizPageBRIRITORPay.PerformLayout();
            this.pnlBriritorPaySettings.ResumeLayout(false);
            this.pnlBriritorPaySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).EndInit();
            this.wizPageIbanTool.ResumeLayout(false);
            this.wizPageIbanTool.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.wizPageMandant.ResumeLayout(false);
            this.pnlMandant.ResumeLayout(false);
            this.wizPageSelection.ResumeLayout(false);
            this.pnlSelection.ResumeLayout(false);
            this.pnlSelection.PerformLayout();
            this.wizPageProgress.ResumeLayout(false);
            this.wizPageProgress.PerformLayout();
            this.wizPageEnd.ResumeLayout(false);
            this.wizPageEnd.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEnd)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// This container owns the two image lists. It is disposed both in Dispose and before each
        /// rebuild in ChangeLanguage.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AeroWizard.WizardPage wizPagePayMaker;
        private AeroWizard.WizardPage wizPageLanguage;
        private System.Windows.Forms.Panel pnlLanguage;
        private System.Windows.Forms.RadioButton radBtnGerman;
        private System.Windows.Forms.RadioButton radBtnItalien;
        private System.Windows.Forms.RadioButton radBtnFrench;
        private System.Windows.Forms.RadioButton radBtnEnglish;
        private AeroWizard.WizardPage wizPageBRIRITORPay;
        private System.Windows.Forms.Panel pnlBriritorPaySettings;
        private System.Windows.Forms.Label lblBRIRITORPayValidateMsg;
        private System.Windows.Forms.TextBox txtBRIRITORPayDirectory;
        private System.Windows.Forms.Label lblBRIRITORPayValidate;
        private System.Windows.Forms.Button btnBRIRITORPayBrowse;
        private System.Windows.Forms.Label lblBRIRITORPayDirectory;
        private System.Windows.Forms.Button btnBRIRITORPayValidate;
        private System.Windows.Forms.Label lblBRIRITORPayPassword;
        private System.Windows.Forms.TextBox txtBRIRITORPayPassword;
        private System.Windows.Forms.Label lblBRIRITORPaySettingsDescription;
        private AeroWizard.WizardControl wizardControl;
        /// <summary>
        /// The keys set on this list, such as "BM4" and "PMHome4", must match the pmProdCode values
        /// chosen in LoadPayMakerProducts.
        /// </summary>
        private System.Windows.Forms.ImageList imageList32;
        private System.Windows.Forms.Label lblPayMakerSettingsDescription;
        private System.Windows.Forms.Panel pnlPayMakerSettings;
        private System.Windows.Forms.Button btnPayMakerUpdate;
        private System.Windows.Forms.ListView listViewPayMakerSettings;
        private System.Windows.Forms.ColumnHeader colPayMakerSettingsDescription;
        private System.Windows.Forms.ColumnHeader colPayMakerSettingsPath;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AeroWizard.WizardPage wizPageSelection;
        private System.Windows.Forms.Label lblSelectionDescription;
        private System.Windows.Forms.Panel pnlSelection;
        /// <summary>
        /// This page is marked as a finish page with Back and Cancel turned off, so the import
        /// cannot be left halfway through.
        /// </summary>
        private AeroWizard.WizardPage wizPageProgress;
        private System.Windows.Forms.CheckBox chkPendingPayments;
        /// <summary>
        /// It is checked in the designer and never read as a choice. ImportData takes only its Text
        /// as the first import step label.
        /// </summary>
        private System.Windows.Forms.CheckBox chkAccounts;
        private System.Windows.Forms.CheckBox chkBeneficIban;
        private System.Windows.Forms.CheckBox chkBeneficBank;
        private System.Windows.Forms.CheckBox chkBeneficPO;
        private System.Windows.Forms.CheckBox chkBeneficIndirekt;
        private System.Windows.Forms.CheckBox chkBeneficEsr;
        private System.Windows.Forms.CheckBox chkBookingText;
        private System.Windows.Forms.CheckBox chkArchivedPayments;
        /// <summary>
        /// The sub-progress bar and its label are handed to the target connector, which drives them
        /// while adding records.
        /// </summary>
        private System.Windows.Forms.ProgressBar prgSub;
        private System.Windows.Forms.Label lblProgressSub;
        private System.Windows.Forms.Label lblProgressMain;
        private System.Windows.Forms.ProgressBar prgMain;
        private AeroWizard.WizardPage wizPageEnd;
        private System.Windows.Forms.PictureBox picEnd;
        private System.Windows.Forms.TextBox txtEnd;
        private AeroWizard.WizardPage wizPageMandant;
        private System.Windows.Forms.Panel pnlMandant;
        private System.Windows.Forms.ListView listViewMandant;
        private System.Windows.Forms.ColumnHeader colMandantName;
        private System.Windows.Forms.ColumnHeader colMandantDescription;
        private System.Windows.Forms.Label lblMandant;
        /// <summary>
        /// This list holds the image keyed "Mandant" that every row in listViewMandant uses.
        /// </summary>
        private System.Windows.Forms.ImageList imageList16;
        /// <summary>
        /// Reached only when the build date check fails. It has no Next and no Back, and
        /// linkLabelIban is its only action.
        /// </summary>
        private AeroWizard.WizardPage wizPageIbanTool;
        private System.Windows.Forms.LinkLabel linkLabelIban;
        private System.Windows.Forms.Label lblIbanExpired;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel pnlPayMakerNotFound;
        private System.Windows.Forms.Label lblPayMakerNotFound;
        /// <summary>
        /// This button exports the complete log from the end page through a save dialog.
        /// </summary>
        private System.Windows.Forms.Button btnEndLog;
        #endregion
    }
}
