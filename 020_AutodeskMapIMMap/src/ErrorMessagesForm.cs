/*
 * Collects error texts during an operation and shows them afterwards in a modal list dialog. Each
 * typed Add method fills a resource template with its arguments and passes the result to
 * AddMessage. AddMessage stores the text and echoes it, newline-terminated, to an optional
 * delegate. ShowErrorMessages opens the dialog only if something was collected, and can drop
 * duplicates first. The list box is filled on Load: multi-line messages become tab-indented
 * continuation lines set apart by blank spacer rows. The horizontal scroll extent is recomputed
 * after loading and after each resize.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.Properties;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// It's a simple form with a list box and an ok button at the bottom of the form.
    /// The user can show a couple predefined messages in this form and add additional strings at will.
    /// </summary>
    internal class ErrorMessagesForm : Form, IErrorMessagesForm
    {
        /// <summary>
        /// Raw messages in arrival order, possibly with embedded '\n'. They are split only when the
        /// form loads. ShowErrorMessages(true) replaces the list with a deduplicated copy.
        /// </summary>
        private ArrayList _messageList = new ArrayList();

        private ListBox listBox;
        private Button btnOK;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Optional sink for messages. When it is null, messages are only collected for the dialog.
        /// </summary>
        private MessageDelegate _messageDelegate = null;
        private Button btnHelp;

        /// <summary>
        /// Constructor of the form.
        /// </summary>
        internal ErrorMessagesForm(TBConnection tbConnection, MessageDelegate messageDelegate)
        {
            InitializeComponent();

            Icon = Icons.GetWindowIcon(Resources.TopobaseIconName);
            _messageDelegate = messageDelegate;
        }

        public void AddMessage(string message)
        {
            // The message is stored before the delegate runs, so it is kept even if the delegate
            // throws.
            _messageList.Add(message);

            if (_messageDelegate != null)
            {
                // The added "\n" makes consecutive messages reach the sink on separate lines.
                _messageDelegate(message + "\n");
            }
        }

        public void AddNotValidEntityTypeMessage(MapInterface.NativeEntity.NativeGeometryType nativeType, FeatureClassType classType)
        {
            AddMessage(string.Format(Resources.msgNativeEntityNotInsertedIntoFeatureClass2, nativeType.ToString(), classType.ToString()));
        }

        public void AddNotValidAttributeTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName)
        {
            AddMessage(string.Format(Resources.msgNativeObjectDataTypeNotMatchFeatureClassAttribute2, dataType.ToString(), attributeName));
        }

        #region AddNotSufficientAttributeLengthMessage
        public void AddNotSufficientAttributeLengthMessage(string attributeName, int realLength, int desiredLength)
        {
            AddMessage(string.Format(Resources.msgDataLengthColumnSmaller3, attributeName, realLength, desiredLength));
        }
        #endregion

        #region AddNotSufficientAttributePrecisionMessage
        public void AddNotSufficientAttributePrecisionMessage(string attributeName, int realPrecision, int desiredPrecision)
        {
            AddMessage(string.Format(Resources.msgDataPrecisionColumnSmaller3, attributeName, realPrecision, desiredPrecision));
        }
        #endregion

        public void AddNotValidObjectDataTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName)
        {
            AddMessage(string.Format(Resources.msgNativeObjectDataTypeNotSupported2, dataType.ToString(), attributeName));
        }

        public void AddNotValidObjectDataValueMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName, string stringValue)
        {
            AddMessage(string.Format(Resources.msgNativeObjectDataValueNotValid2, dataType.ToString(), attributeName, stringValue));
        }

        public void ShowErrorMessages()
        {
            this.ShowErrorMessages(false);
        }

        /// <summary>
        /// With unique set, duplicates are removed through a set, and the rebuilt list follows the
        /// order in which the set enumerates its entries.
        /// </summary>
        public void ShowErrorMessages(bool unique)
        {
            // With no collected messages nothing is shown and the call returns at once.
            if (this._messageList.Count > 0)
            {
                if (unique)
                {
                    HashSet<string> messages = new HashSet<string>();
                    foreach (string message in _messageList)
                        messages.Put(message);
                    _messageList = new ArrayList(messages.Count);
                    foreach (string message in messages)
                        _messageList.Add(message);
                }
                // Modal: the call blocks until the user presses OK or closes the dialog.
                base.ShowDialog();
            }
        }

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorMessagesForm));
            this.listBox = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.Name = "listBox";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // ErrorMessagesForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listBox);
            this.Name = "ErrorMessagesForm";
            this.ShowInTaskbar = false;
            this.ResizeEnd += new System.EventHandler(this.FormResized);
            this.Load += new System.EventHandler(this.ErrorMessagesForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Measures a singleline string and returns its length in pixels.
        /// </summary>
        private int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            // The float width is truncated to an int, so the result can be up to one pixel short
            // of the measured text.
            int width = (int)graphics.MeasureString(text, font).Width;
            return width;
        }

        private void ErrorMessagesForm_Load(object sender, EventArgs e)
        {
            listBox.BeginUpdate();

            string[] messages;
            int numMessages;
            bool testEOL = false, testNOTEmpty = false;
            foreach (string message in _messageList)
            {
                // A message made only of '\n' characters splits into zero parts, so it adds no row
                // and leaves the spacer state unchanged.
                messages = message.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if((numMessages = messages.Length) > 0)
                {
                    // to make some spots for reading
                    bool previousEOL = testEOL;
                    // A blank row goes in after a multi-line message, or before one when the list
                    // already has rows. The non-short-circuit '|' keeps testEOL updated for every
                    // message. Trace for "A", "B\nC", "D": the rows are A, "", B, "\tC", "", D.
                    if (previousEOL | ((testEOL = numMessages > 1) && (testNOTEmpty || (testNOTEmpty = listBox.Items.Count > 0))))
                        listBox.Items.Add(string.Empty);
                    listBox.Items.Add(messages[0]);
                    for (int i = 1; i < numMessages; i++)
                        listBox.Items.Add("\t" + messages[i]);
                }
            }

            listBox.EndUpdate();

            //update horizontal bar in the listBox
            UpdateListBoxHorizontalBar();

            TopMost = true;
            Focus();
        }

        /// <summary>
        /// Invokes the help function of the ErrorMessageForm form.
        /// </summary>
        /// This loads and shows the page specific to this form
        /// as opposed to the global help page.
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, Resources.Help_ErrorMessagesForm);
        }

        /// <summary>
        /// Measures each non-empty row in the list font and sets the scroll extent to the widest
        /// one. If every row is empty, the previous extent is kept.
        /// </summary>
        private void UpdateListBoxHorizontalBar()
        {
            listBox.HorizontalScrollbar = true;

            int maxWidth = 0;
            int tempWidth = 0;
            string text;
            Font font = listBox.Font;
            // The Graphics object from CreateGraphics is disposed by the using block after
            // measuring.
            using (Graphics graphics = listBox.CreateGraphics())
            {
                for (int i = 0, n = listBox.Items.Count; i < n; i++)
                {
                    text = listBox.Items[i].ToString();
                    if (!string.IsNullOrEmpty(text))
                    {
                        tempWidth = MeasureDisplayStringWidth(graphics, text, font);
                        maxWidth = Math.Max(maxWidth, tempWidth);
                    }
                }
                if (maxWidth > 0)
                    listBox.HorizontalExtent = maxWidth;
            }
        }

        private void FormResized(object sender, EventArgs e)
        {
            UpdateListBoxHorizontalBar();
        }
    }
}
