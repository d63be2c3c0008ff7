// Stand-in for the AeroWizard library's WizardPage: only the members that WizardForm uses.
using System;
using System.Windows.Forms;

namespace AeroWizard
{
  public class WizardPageConfirmEventArgs : EventArgs
  {
  }

  public class WizardPageInitEventArgs : EventArgs
  {
  }

  /// <summary>
  /// One page of a WizardControl; its Text is the title. Changes to the Allow and Show flags
  /// update the control's buttons at once.
  /// </summary>
  public class WizardPage : Panel
  {
    private bool allowNext = true, allowBack = true, allowCancel = true, showNext = true, showCancel = true;

    internal WizardControl Owner;

    public event EventHandler<WizardPageConfirmEventArgs> Commit;
    public event EventHandler<WizardPageConfirmEventArgs> Rollback;
    public event EventHandler<WizardPageInitEventArgs> Initialize;

    public bool AllowNext { get { return allowNext; } set { allowNext = value; Changed(); } }
    public bool AllowBack { get { return allowBack; } set { allowBack = value; Changed(); } }
    public bool AllowCancel { get { return allowCancel; } set { allowCancel = value; Changed(); } }
    public bool ShowNext { get { return showNext; } set { showNext = value; Changed(); } }
    public bool ShowCancel { get { return showCancel; } set { showCancel = value; Changed(); } }
    public bool IsFinishPage { get; set; }
    public WizardPage NextPage { get; set; }

    internal void OnCommit()
    {
      Commit?.Invoke(this, new WizardPageConfirmEventArgs());
    }

    internal void OnRollback()
    {
      Rollback?.Invoke(this, new WizardPageConfirmEventArgs());
    }

    internal void OnInitialize()
    {
      Initialize?.Invoke(this, new WizardPageInitEventArgs());
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      Changed();
    }

    private void Changed()
    {
      Owner?.UpdateButtons();
    }
  }
}
