using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Util.Properties;

namespace Autodesk.Map.IM.Util
{
    /// <summary>
    /// Modal message dialog. The constructor is protected, so instances come only from the static
    /// Show overloads, and each call builds a new form.
    /// </summary>
    public class TBMessageForm : System.Windows.Forms.Form
    {
        private Label lblMessage;
        private Button btnOK;
        private Button btnCancel;
        private Button btnNo;
        private Button btnYes;
        private Button btnAbort;
        private Button btnRetry;
        private Button btnIgnore;
        private Label lblQuestion;
        private RichTextBox rtbText;
        private Panel panelButtons;
        private static string DefaultQuestion = "";
        /// <summary>
        /// An empty command text makes the CommandText setter hide the command box and switch to
        /// the compact fixed layout, so overloads without a command text get that layout.
        /// </summary>
        private static string DefaultCommandText = "";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The caption starts as the running product's name; Show replaces it only when given a
        /// non-empty caption.
        /// </summary>
        protected TBMessageForm()
        {
            // Required for Windows Form Designer Support
            InitializeComponent();

            // Modification : Set its caption to current operational product's name (to differentiate Desktop and Autocad sharing same library)
            this.Text = Autodesk.Map.IM.Config.ProductInfo.CurrentProductName;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public string Caption
        {
            set
            {
                this.Text = value;
            }
        }

        public string Message
        {
            set
            {
                lblMessage.Text = value;
            }
        }

        /// <summary>
        /// The value must not be null, because Length is read first. A non-empty value keeps the
        /// designer layout and only fills the box. The compact layout is one-way and is never
        /// restored.
        /// </summary>
        public string CommandText
        {
            set
            {
                //  resizes the dialog depending on if the user sent a command text
                if (value.Length == 0)
                {
                    // The minimum size is cleared first so that a larger minimum from the
                    // resources cannot hold back the 420x220 size set below.
                    this.MinimumSize = new Size(0, 0);
                    rtbText.Visible = false;
                    this.Size = new Size(420, 220);
                    lblMessage.Size = new Size(380, 100);
                    // This places the question directly under the 100-pixel message label, at the
                    // message's Y plus 100.
                    lblQuestion.Location = new Point(lblMessage.Location.X, lblMessage.Location.Y + lblMessage.Height);
                    lblQuestion.Size = new Size(380, 24);
                    this.MaximizeBox = false;
                    this.FormBorderStyle = FormBorderStyle.FixedDialog;
                }

                // The text is assigned even when empty, so the hidden box is cleared rather than
                // keeping designer text.
                rtbText.Text = value;
            }
        }

        public string Question
        {
            set
            {
                lblQuestion.Text = value;
            }
        }

        #region Private Functions

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TBMessageForm));
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.rtbText = new System.Windows.Forms.RichTextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnAbort = new System.Windows.Forms.Button();
			this.btnRetry = new System.Windows.Forms.Button();
			this.btnIgnore = new System.Windows.Forms.Button();
			this.lblQuestion = new System.Windows.Forms.Label();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// rtbText
			// 
			resources.ApplyResources(this.rtbText, "rtbText");
			this.rtbText.Name = "rtbText";
			this.rtbText.ReadOnly = true;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnNo
			// 
			resources.ApplyResources(this.btnNo, "btnNo");
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Name = "btnNo";
			// 
			// btnYes
			// 
			resources.ApplyResources(this.btnYes, "btnYes");
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Name = "btnYes";
			// 
			// btnAbort
			// 
			resources.ApplyResources(this.btnAbort, "btnAbort");
			this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.btnAbort.Name = "btnAbort";
			// 
			// btnRetry
			// 
			resources.ApplyResources(this.btnRetry, "btnRetry");
			this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnRetry.Name = "btnRetry";
			// 
			// btnIgnore
			// 
			resources.ApplyResources(this.btnIgnore, "btnIgnore");
			this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnIgnore.Name = "btnIgnore";
			// 
			// lblQuestion
			// 
			resources.ApplyResources(this.lblQuestion, "lblQuestion");
			this.lblQuestion.Name = "lblQuestion";
			// 
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Controls.Add(this.btnIgnore);
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnYes);
			this.panelButtons.Controls.Add(this.btnRetry);
			this.panelButtons.Controls.Add(this.btnNo);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnAbort);
			this.panelButtons.Name = "panelButtons";
			// 
			// TBMessageForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblQuestion);
			this.Controls.Add(this.rtbText);
			this.MinimizeBox = false;
			this.Name = "TBMessageForm";
			this.TopMost = true;
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

		#endregion

		#region Static Functions
		#region Show
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message)
        {
            return Show(connection, message, null);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="caption">the text in the caption of the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, string caption)
        {
            // With a caption and no button set, the dialog shows only OK.
            return Show(connection, message, caption, MessageBoxButtons.OK);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, MessageBoxButtons buttons)
        {
            // A null caption keeps the product-name caption set in the constructor.
            return Show(connection, message, null, buttons);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="caption">the text in the caption of the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, string caption, MessageBoxButtons buttons)
        {
            return Show(connection, message, caption, buttons, DefaultQuestion);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="caption">the text in the caption of the form</param>
        /// <param name="commandText">the text that will be displayed in the command box on the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, string caption, string commandText, MessageBoxButtons buttons)
        {
            return Show(connection, message, caption, commandText, buttons, DefaultQuestion);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <param name="question">The question which will be displayed at the bottom of the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, MessageBoxButtons buttons, string question)
        {
            return Show(connection, message, null, buttons, question);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="caption">the text in the caption of the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <param name="question">The question which will be displayed at the bottom of the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, string caption, MessageBoxButtons buttons, string question)
        {
            // Overloads without a command text pass DefaultCommandText, which is empty, so they
            // always get the compact layout.
            return Show(connection, message, caption, DefaultCommandText, buttons, question);
        }
		
        /// <summary>
        /// Opens and shows this form depending on the arguements sent to it
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="message">the text in the body of the form</param>
        /// <param name="caption">the text in the caption of the form</param>
        /// <param name="commandText">the text that will be displayed in the command box on the form</param>
        /// <param name="buttons">the buttons that should be shown on the form</param>
        /// <param name="question">The question which will be displayed at the bottom of the form</param>
        /// <returns>Returns Dialog result depending on which button you clicked</returns>
        public static DialogResult Show(Autodesk.Map.IM.Data.Provider.Connection connection, string message, string caption, string commandText, MessageBoxButtons buttons, string question)
        {
            TBMessageForm messageForm = new TBMessageForm();

            // A null or empty caption keeps the product-name caption.
            if ((caption != null) && (caption.Length > 0))
            {
                messageForm.Caption = caption;
            }

            messageForm.Message = message;
            messageForm.CommandText = commandText;

            // A null question keeps the label's designer text. The overloads without a question
            // pass DefaultQuestion, which is empty, so they clear the label.
            if (question != null)
            {
                messageForm.Question = question;
            }

            // Every case sets all seven buttons explicitly, so visibility from the designer
            // resources never carries over. AcceptButton is the first button of the set, which
            // Enter triggers.
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    messageForm.AcceptButton = messageForm.btnAbort;
                    messageForm.btnAbort.Visible = true;
                    messageForm.btnCancel.Visible = false;
                    messageForm.btnIgnore.Visible = true;
                    messageForm.btnNo.Visible = false;
                    messageForm.btnOK.Visible = false;
                    messageForm.btnRetry.Visible = true;
                    messageForm.btnYes.Visible = false;
                    break;
                case MessageBoxButtons.OK:
                    messageForm.AcceptButton = messageForm.btnOK;
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = false;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = false;
                    messageForm.btnOK.Visible = true;
                    messageForm.btnRetry.Visible = false;
                    messageForm.btnYes.Visible = false;
                    break;
                case MessageBoxButtons.OKCancel:
                    messageForm.AcceptButton = messageForm.btnOK;
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = true;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = false;
                    messageForm.btnOK.Visible = true;
                    messageForm.btnRetry.Visible = false;
                    messageForm.btnYes.Visible = false;
                    break;
                case MessageBoxButtons.RetryCancel:
                    messageForm.AcceptButton = messageForm.btnRetry;
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = true;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = false;
                    messageForm.btnOK.Visible = false;
                    messageForm.btnRetry.Visible = true;
                    messageForm.btnYes.Visible = false;
                    break;
                case MessageBoxButtons.YesNo:
                    messageForm.AcceptButton = messageForm.btnYes;
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = false;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = true;
                    messageForm.btnOK.Visible = false;
                    messageForm.btnRetry.Visible = false;
                    messageForm.btnYes.Visible = true;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    messageForm.AcceptButton = messageForm.btnYes;
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = true;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = true;
                    messageForm.btnOK.Visible = false;
                    messageForm.btnRetry.Visible = false;
                    messageForm.btnYes.Visible = true;
                    break;
                // Any other value, such as CancelTryContinue, hides every button and sets no
                // accept button.
                default:
                    messageForm.btnAbort.Visible = false;
                    messageForm.btnCancel.Visible = false;
                    messageForm.btnIgnore.Visible = false;
                    messageForm.btnNo.Visible = false;
                    messageForm.btnOK.Visible = false;
                    messageForm.btnRetry.Visible = false;
                    messageForm.btnYes.Visible = false;
                    break;
            }
            // Each button's DialogResult closes the dialog and becomes the return value. Closing
            // through the window frame returns Cancel.
            return messageForm.ShowDialog();
        }
		#endregion
		#endregion
    }
}
