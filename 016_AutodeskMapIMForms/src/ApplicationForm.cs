using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A logical form of the application (desktop window or web page, see <see cref="Base.FormBase"/>),
    /// which reports how it was closed through <see cref="Confirmed"/>.
    /// </summary>
    public class ApplicationForm : Base.FormBase
    {
        public event ConfirmedEventHandler Confirmed;

        public ApplicationForm() : base()
        {
        }

        public ApplicationForm(Application application) : base(application)
        {
        }

        [Browsable(false)]
        public bool AutoSize
        {
            get { return IsDesktop && Desktop.AutoSize; }
            set { if (IsDesktop) Desktop.AutoSize = value; }
        }

        [Browsable(false)]
        public Size ClientSize
        {
            get { return IsDesktop ? Desktop.ClientSize : Size; }
            set
            {
                if (IsDesktop)
                    Desktop.ClientSize = value;
                else
                    Size = value;
            }
        }

        [Browsable(false)]
        public Size AutoScaleBaseSize
        {
#pragma warning disable CS0618
            get { return IsDesktop ? Desktop.AutoScaleBaseSize : Size.Empty; }
            set { if (IsDesktop) Desktop.AutoScaleBaseSize = value; }
#pragma warning restore CS0618
        }

        [Browsable(false)]
        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the form without waiting; the result comes through <see cref="Confirmed"/>.
        /// </summary>
        public void Show()
        {
            IsOpen = true;
            if (IsDesktop)
                Desktop.Show();
        }

        /// <summary>
        /// Closes the form with the given result and raises <see cref="Confirmed"/> with it.
        /// </summary>
        public void Close(DialogResult result)
        {
            if (IsDesktop)
                Desktop.DialogResult = result;
            Close();
            IsOpen = false;
            Server.RaiseEv(Confirmed, this, new ConfirmedEventArgs { Result = result });
        }
    }

    /// <summary>
    /// A logical form bound to a document.
    /// </summary>
    public class DocumentForm : ApplicationForm
    {
        private readonly Document mDocument;

        public DocumentForm() : base()
        {
        }

        public DocumentForm(Document document) : base(document.ApplicationObject)
        {
            mDocument = document;
            Load += RaiseInitMenu;
        }

        [Browsable(false)]
        public Document Document => mDocument;

        /// <summary>
        /// Raised when the form loads, with the form's own menu to fill (070's COGO forms); on the
        /// desktop the filled menu becomes the window's menu strip.
        /// </summary>
        public event MenuEventHandler InitMenu;

        /// <summary>
        /// Raised after InitMenu, when the menu items have their desktop items.
        /// </summary>
        public event EventHandler InitComplete;

        private void RaiseInitMenu(object sender, EventArgs e)
        {
            if (InitMenu != null)
            {
                MenuEventArgs args = new MenuEventArgs { Menu = new Menu() };
                InitMenu(this, args);
                if (IsDesktop && Desktop != null)
                {
                    MenuStrip strip = args.Menu.CreateMenuStrip();
                    Desktop.Controls.Add(strip);
                    Desktop.MainMenuStrip = strip;
                }
            }
            InitComplete?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A logical form opened from a dialog.
    /// </summary>
    public class DialogForm : DocumentForm
    {
        private readonly Dialog mDialog;

        public DialogForm() : base()
        {
        }

        public DialogForm(Dialog dialog) : base(dialog.Document)
        {
            mDialog = dialog;
        }

        [Browsable(false)]
        public Dialog Dialog => mDialog;
    }
}
