// Stand-in for the AeroWizard library's WizardControl: only the members that WizardForm uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AeroWizard
{
  public enum WizardClassicStyle
  {
    AutoDetect
  }

  public class WizardPageCollection : Collection<WizardPage>
  {
    private readonly WizardControl owner;

    internal WizardPageCollection(WizardControl owner)
    {
      this.owner = owner;
    }

    protected override void InsertItem(int index, WizardPage item)
    {
      base.InsertItem(index, item);
      owner.AddPage(item);
    }
  }

  /// <summary>
  /// Shows the selected page under its title with Back, Next and Cancel buttons below. Every
  /// page sits in the content panel; only the selected one is visible.
  /// </summary>
  public class WizardControl : Control, ISupportInitialize
  {
    // Back, Next, Cancel and Finish in each language of the wizard; German for any other.
    private static readonly Dictionary<string, string[]> buttonTexts = new Dictionary<string, string[]>
    {
      { "de", new[] { "< Zurück", "Weiter >", "Abbrechen", "Fertig stellen" } },
      { "fr", new[] { "< Précédent", "Suivant >", "Annuler", "Terminer" } },
      { "it", new[] { "< Indietro", "Avanti >", "Annulla", "Fine" } },
      { "en", new[] { "< Back", "Next >", "Cancel", "Finish" } }
    };
    private readonly Label title = new Label();
    private readonly Panel content = new Panel();
    private readonly Button back = new Button(), next = new Button(), cancel = new Button();
    private readonly Stack<WizardPage> history = new Stack<WizardPage>();
    private readonly string finishButtonText;
    private string nextButtonText;

    public event EventHandler SelectedPageChanged;

    public WizardControl()
    {
      Pages = new WizardPageCollection(this);
      content.Dock = DockStyle.Fill;
      title.Dock = DockStyle.Top;
      title.Height = 44;
      title.Padding = new Padding(12, 0, 0, 0);
      title.TextAlign = ContentAlignment.MiddleLeft;
      title.Font = new Font(Font.FontFamily, 12f);
      title.ForeColor = Color.Navy;
      var buttons = new FlowLayoutPanel();
      buttons.Dock = DockStyle.Bottom;
      buttons.Height = 44;
      buttons.Padding = new Padding(8);
      buttons.FlowDirection = FlowDirection.RightToLeft;
      buttons.BackColor = SystemColors.Control;
      string[] texts;
      if (!buttonTexts.TryGetValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, out texts))
      {
        texts = buttonTexts["de"];
      }
      back.Text = texts[0];
      next.Text = nextButtonText = texts[1];
      cancel.Text = texts[2];
      finishButtonText = texts[3];
      foreach (var button in new[] { cancel, next, back })
      {
        button.MinimumSize = new Size(100, 26);
        button.AutoSize = true;
        button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        buttons.Controls.Add(button);
      }
      back.Click += (s, e) => PreviousPage();
      next.Click += (s, e) => NextPage();
      cancel.Click += (s, e) => FindForm().Close();
      Controls.Add(content);
      Controls.Add(title);
      Controls.Add(buttons);
    }

    public WizardPageCollection Pages { get; }
    public WizardPage SelectedPage { get; private set; }
    /// <summary>
    /// This stub stores the value but never reads it, whereas the library chooses its drawing style
    /// from it.
    /// </summary>
    public WizardClassicStyle ClassicStyle { get; set; }
    /// <summary>
    /// This stub never acts on the value, whereas the library copies the wizard title into the
    /// parent form's caption unless it is set.
    /// </summary>
    public bool SuppressParentFormCaptionSync { get; set; }
    public bool SuppressParentFormIconSync { get; set; }

    public string NextButtonText
    {
      get { return nextButtonText; }
      set { nextButtonText = value; UpdateButtons(); }
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    /// <summary>
    /// Commits the selected page unless skipCommit, then goes to nextPage, else to the page's
    /// NextPage, else to the following page. On a finish page without nextPage it closes the form.
    /// </summary>
    public void NextPage(WizardPage nextPage = null, bool skipCommit = false)
    {
      var page = SelectedPage;
      if (!skipCommit)
      {
        page.OnCommit();
      }
      if (nextPage == null && page.IsFinishPage)
      {
        FindForm().Close();
        return;
      }
      history.Push(page);
      ShowPage(nextPage ?? page.NextPage ?? Pages[Pages.IndexOf(page) + 1]);
    }

    internal void AddPage(WizardPage page)
    {
      page.Visible = false;
      page.Owner = this;
      content.Controls.Add(page);
    }

    internal void UpdateButtons()
    {
      var page = SelectedPage;
      if (page == null)
      {
        return;
      }
      title.Text = page.Text;
      back.Enabled = page.AllowBack && history.Count > 0;
      next.Enabled = page.AllowNext;
      next.Visible = page.ShowNext;
      next.Text = page.IsFinishPage ? finishButtonText : nextButtonText;
      cancel.Enabled = page.AllowCancel;
      cancel.Visible = page.ShowCancel;
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      ShowPage(Pages[0]);
    }

    private void PreviousPage()
    {
      SelectedPage.OnRollback();
      ShowPage(history.Pop());
    }

    private void ShowPage(WizardPage page)
    {
      if (SelectedPage != null)
      {
        SelectedPage.Visible = false;
      }
      SelectedPage = page;
      page.Dock = DockStyle.Fill;
      page.Visible = true;
      UpdateButtons();
      page.OnInitialize();
      SelectedPageChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
