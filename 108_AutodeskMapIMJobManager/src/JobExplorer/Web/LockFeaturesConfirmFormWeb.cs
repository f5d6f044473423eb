using System.Windows.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Web;

/// <summary>
/// Form to confirm the locking of features.
/// </summary>
public partial class LockFeaturesConfirmFormWeb : Forms.DocumentForm
{
    /// <summary>
    /// Indicates, which kind of buttons the form should have.
    /// </summary>
    public enum Buttons
    {
        // Display a button titled "Yes" and a button titled "No".
        YesNo,
        // Display a button titled "Ok".
        Ok,
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LockFeaturesConfirmFormWeb"/> class.
    /// </summary>
    /// <param name="document">The document where the form was opened.</param>
    /// <param name="buttons">
    /// Indicates, which kind of buttons the form should have.
    /// </param>
    public LockFeaturesConfirmFormWeb(Forms.Document document, Buttons buttons)
        : base(document)
    {
        InitializeComponent();
        // YesNo uses btn1 for Yes and btn2 for No. Ok hides btn1 and turns btn2 into OK. Any other
        // value keeps the designer texts and attaches no click handler.
        switch (buttons)
        {
            case Buttons.YesNo:
                btn1.Text = Resources.ButtonYes;
                btn1.Click += btnYes_Click;
                btn2.Text = Resources.ButtonNo;
                btn2.Click += btnNo_Click;
                break;
            case Buttons.Ok:
                btn1.Visible = false;
                btn2.Text = Resources.ButtonOk;
                btn2.Click += btnOk_Click;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Gets or sets the message text that is displayed.
    /// </summary>
    public string Message
    {
        get { return lblMessage.Text; }
        set { lblMessage.Text = value; }
    }

    /// <summary>
    /// Gets or sets the supplementary message text that is displayed.
    /// </summary>
    public string ErrorMessage
    {
        get { return tbxErrorMessage.Text; }
        set { tbxErrorMessage.Text = value; }
    }

    private void btnYes_Click(object sender, System.EventArgs e)
    {
        // The lock handler acts only on this Yes result. No and OK close the form without locking.
        Close(DialogResult.Yes);
    }

    private void btnNo_Click(object sender, System.EventArgs e)
    {
        Close(DialogResult.No);
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
        Close(DialogResult.OK);
    }
}
