/*
 * Shows a message with Yes/No or Yes/No/Cancel buttons in a document form and closes with the
 * DialogResult of the button pressed. The constructor fills the label, sets the title to the
 * current product name and wires the designer's three buttons according to the chosen layout. An
 * optional tag is stored and exposed through ConfirmTag; the box itself never reads it.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Web;
using Autodesk.Map.IM.Utilities;
using DialogResult = System.Windows.Forms.DialogResult;


namespace Autodesk.Map.IM.JobManager.Web
{
	/// <summary>
	/// Summary description for ConfirmBox.
	/// </summary>
	    partial class ConfirmBox : DocumentForm
    {
        #region Member variables

        /// <summary>
        /// Value supplied by the caller and handed back through ConfirmTag; nothing in this class
        /// acts on it.
        /// </summary>
        private object confirmTag;

        #endregion

        #region Public enums

        public enum WebConfirmBoxButtons
        {
            YesNo,
            YesNoCancel
        }

        #endregion 

        #region Constructors

        public ConfirmBox(Document document, string message, WebConfirmBoxButtons buttons)
            : base(document)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.lblText.Text = message;
            this.Text = Config.ProductInfo.CurrentProductName;
            // Handlers are attached here rather than in the designer, so what each button means
            // depends on the layout. With YesNo, button1 is hidden and button2/button3 carry
            // Yes/No. With YesNoCancel, button1/button2/button3 carry Yes/No/Cancel.
            switch (buttons)
            {
                case WebConfirmBoxButtons.YesNo:
                    this.button1.Visible = false;
                    this.button2.Text = Properties.Resources.ButtonTextYes;
                    button2.Click += new EventHandler(this.buttonYes_Click);
                    this.button3.Text = Properties.Resources.ButtonTextNo;
                    button3.Click += new EventHandler(buttonNo_Click);
                    break;

                case WebConfirmBoxButtons.YesNoCancel:
                    this.button1.Text = Properties.Resources.ButtonTextYes;
                    button1.Click += new EventHandler(this.buttonYes_Click);
                    this.button2.Text = Properties.Resources.ButtonTextNo;
                    button2.Click += new EventHandler(this.buttonNo_Click);
                    this.button3.Text = Properties.Resources.ButtonTextCancel;
                    button3.Click += new EventHandler(this.buttonCancel_Click);
                    break;

                // Any value outside the two enum members, such as an integer 5 cast to the enum,
                // is rejected before the form is used.
                default:
                    throw new ArgumentOutOfRangeException("buttons");
            }

        }

        /// <summary>
        /// Chains to the main constructor first, so the buttons are wired before the tag is stored.
        /// </summary>
        public ConfirmBox(Document document, string message, WebConfirmBoxButtons buttons, object confirmTag)
            : this(document, message, buttons)
        {
            this.confirmTag = confirmTag;
        }

        #endregion Constructors

        #region Event handlling
        /// <summary>
        /// Each handler closes with one fixed result: Yes, No or Cancel. None of them returns OK,
        /// so callers must test for these values.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.Cancel);
        }
        private void buttonNo_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.No);
        }
        private void buttonYes_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.Yes);
        }

        #endregion Event handlling

        #region Properties

        public object ConfirmTag
        {
            get
            {
                return confirmTag;
            }
            set
            {
                confirmTag = value;
            }
        }

        /// <summary>
        /// Reads and writes the label directly, so setting it after construction replaces the text
        /// given to the constructor.
        /// </summary>
        public string Message
        {
            get
            {
                return this.lblText.Text;
            }
            set
            {
                this.lblText.Text = value;
            }
        }

        #endregion Properties

    }
}
