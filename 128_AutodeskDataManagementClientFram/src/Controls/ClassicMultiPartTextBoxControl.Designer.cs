using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>
    /// A control that specializes in entering a list of semicolon separated parts.
    /// As it is based on the ComboBoxEdit control, it also provides suggestions for the individual parts.
    /// </summary>
    [System.ComponentModel.Designer(typeof(Forms.Controls.Designers.HorizontalResizeOnlyControlDesigner))]
    public class ClassicMultiPartTextBoxControl : UserControl
    {
        #region Constructors and Sub types

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassicMultiPartTextBoxControl"/> class.
        /// </summary>
        public ClassicMultiPartTextBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Provides arguments needed to predict new parts.
        /// </summary>
        public class PredictPartEventArgs : EventArgs
        {
            internal PredictPartEventArgs(string textToMatch, IEnumerable<string> parts)
            {
                this.TextToMatch = textToMatch;
                this.MatchingParts = parts;
            }

            /// <summary>
            /// Gets the text that need to match for partial completion.
            /// </summary>
            /// <value>The text to match.</value>
            public string TextToMatch { get; private set; }

            /// <summary>
            /// Gets/Sets the list of possible matches.
            /// </summary>
            /// <value>The matching parts.</value>
            public IEnumerable<string> MatchingParts { get; set; }
        }

        /// <summary>
        /// Detailed edit mode of the control.
        /// </summary>
        public enum EditModeOption
        {
            /// <summary>
            /// The text box is read only and the user can't change any part of the text.
            /// </summary>
            ReadOnly,

            /// <summary>
            /// The user can only remove whole parts by selecting them and pressing delete or backspace.
            /// </summary>
            PartialEdit,

            /// <summary>
            /// The control can behave like a standard text box, that means that all characters can be changed.
            /// </summary>
            FullEdit
        }

        #endregion

        #region Fields

        public event EventHandler ManualTextChange;

        public event EventHandler<PredictPartEventArgs> PredictPart;

        private bool m_externalChange = false;
        private bool m_internalChange = false;
        private int m_lastStart = -1;
        private int m_lastLen = -1;
        private EditModeOption m_editMode = EditModeOption.FullEdit;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;

        #endregion

        #region Overrides

        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(comboBoxEdit1.Width, comboBoxEdit1.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
            
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the edit mode.
        /// </summary>
        /// <value>The edit mode.</value>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public EditModeOption EditMode
        {
            get { return m_editMode; }
            set
            {
                m_editMode = value;
                comboBoxEdit1.Properties.ReadOnly = !(m_editMode == EditModeOption.FullEdit);
            }
        }

        /// <summary>
        /// Gets or sets the individual parts of the text in the textbox.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public IEnumerable<string> Parts
        {
            get
            {
                string[] tmp = comboBoxEdit1.Text.Split(new char[] { ';' } );
                List<string> parts = new List<string>();
                foreach (string part in tmp)
                {
                    string xpart = part.Trim();
                    if (xpart.Length > 0)
                        parts.Add(xpart);
                }
                return parts;
            }
            set
            {
                if (m_internalChange) // while typing, don't overwrite the combobox with the suggested text. 
                    return;

                m_externalChange = true;
                comboBoxEdit1.ClosePopup();
                string tmp = string.Join("; ", value.ToArray());
                comboBoxEdit1.Text = tmp;
                m_externalChange = false;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                return comboBoxEdit1.Text;
            }

            set
            {
                m_externalChange = true;
                comboBoxEdit1.Text = value;
                m_externalChange = false;
            }
        }

        #endregion

        #region Event Handlers

        private void comboBoxEdit1_Enter(object sender, EventArgs e)
        {
            comboBoxEdit1.SelectionStart = 0;
            comboBoxEdit1.SelectionLength = comboBoxEdit1.Text.Length;
            return;
        }

        private void comboBoxEdit1_TextChanged(object sender, EventArgs e)
        {
            if (m_externalChange)
                return;

            m_internalChange = true;
            if (ManualTextChange != null)
                ManualTextChange(this, EventArgs.Empty);

            string text = comboBoxEdit1.Text;
            if (PredictPart != null && !string.IsNullOrEmpty(text))
            {
                PredictPartEventArgs e2 = new PredictPartEventArgs(text, null);
                PredictPart(this, e2);
                if (e2.MatchingParts != null && e2.MatchingParts.Count() > 0)
                {
                    comboBoxEdit1.Properties.BeginUpdate();
                    comboBoxEdit1.ClosePopup();
                    comboBoxEdit1.Properties.Items.Clear();
                    comboBoxEdit1.Properties.Items.AddRange(e2.MatchingParts.ToArray());
                    comboBoxEdit1.Properties.EndUpdate();
                    comboBoxEdit1.ShowPopup();
                }
                else
                {
                    comboBoxEdit1.ClosePopup();
                    comboBoxEdit1.Properties.Items.Clear();
                }
            }
            else
            {
                comboBoxEdit1.ClosePopup();
            }
            m_internalChange = false;
        }

        private void comboBoxEdit1_MouseDown(object sender, MouseEventArgs e)
        {
            if (EditMode == EditModeOption.FullEdit)
                return;

            // While within a mouse event, we can't modify the selection, so defer it some ms
            BeginInvoke(new MethodInvoker(() =>
            {
                int partStart = 0;
                int partEnd = 0;

                getBoundsFromPosition(comboBoxEdit1.SelectionStart,
                                      out partStart, out partEnd);
                if (partStart >= 0 && partEnd <= comboBoxEdit1.Text.Length)
                {
                    int len = partEnd - partStart;
                    if (m_lastStart != partStart || m_lastLen != len)
                    {
                        comboBoxEdit1.SelectionStart = partStart;
                        comboBoxEdit1.SelectionLength = len;
                        m_lastStart = partStart;
                        m_lastLen = len;
                    }
                    else
                        m_lastLen = m_lastStart = -1;
                }
            }));
                       
        }

        private void comboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit1.ClosePopup();
        }

        private void comboBoxEdit1_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            comboBoxEdit1.Properties.Items.Clear();
        }

        private void comboBoxEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            if (EditMode == EditModeOption.FullEdit)
                return;

            if (EditMode == EditModeOption.PartialEdit)
            {
                // Only allow delete/back when the selection covers complete parts.
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    int partStart1 = 0;
                    int partEnd1 = 0;
                    getBoundsFromPosition(comboBoxEdit1.SelectionStart,
                                          out partStart1, out partEnd1);
                    int partStart2 = 0;
                    int partEnd2 = 0;
                    getBoundsFromPosition(comboBoxEdit1.SelectionStart + comboBoxEdit1.SelectionLength - 1,
                                          out partStart2, out partEnd2);

                    if (comboBoxEdit1.SelectionStart == partStart1 &&
                        comboBoxEdit1.SelectionStart + comboBoxEdit1.SelectionLength == partEnd2)
                    {
                        // The selection covers complete parts, so removing them is allowed
                        comboBoxEdit1.Properties.ReadOnly = false;
                        comboBoxEdit1.Cut(); // removed the selected parts.
                        comboBoxEdit1.Properties.ReadOnly = true;
                        e.Handled = true;
                    }
                }
            }

            if (e.KeyCode == Keys.Left && comboBoxEdit1.SelectionLength > 1)
            {
                int partStart1 = 0;
                int partEnd1 = 0;
                getBoundsFromPosition(comboBoxEdit1.SelectionStart, 
                                      out partStart1, out partEnd1);

                // Given the selection start. We go back one character in front of the actual element to find the preceeding element
                getBoundsFromPosition(partStart1 - 1,
                                      out partStart1, out partEnd1);
                if (partStart1 >= 0 && partEnd1 <= comboBoxEdit1.Text.Length)
                {
                    int len = partEnd1 - partStart1;
                    comboBoxEdit1.SelectionStart = partStart1;
                    comboBoxEdit1.SelectionLength = len;
                    m_lastStart = partStart1;
                    m_lastLen = len;
                    e.Handled = true;
                    return;
                }
            }

            if (e.KeyCode == Keys.Right && comboBoxEdit1.SelectionLength > 1)
            {
                int partStart1 = 0;
                int partEnd1 = 0;
                getBoundsFromPosition(comboBoxEdit1.SelectionStart,
                                      out partStart1, out partEnd1);

                // Given the element end. We go forward one character to find the following element
                getBoundsFromPosition(partEnd1 + 1,
                                      out partStart1, out partEnd1);
                if (partStart1 >= 0 && partEnd1 <= comboBoxEdit1.Text.Length)
                {
                    int len = partEnd1 - partStart1;
                    comboBoxEdit1.SelectionStart = partStart1;
                    comboBoxEdit1.SelectionLength = len;
                    m_lastStart = partStart1;
                    m_lastLen = len;
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Given a certain position, determine the start and end of the whole part in which this position is located.
        /// </summary>
        /// <param name="pos">The pos in the text (0-x).</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        private void getBoundsFromPosition(int pos, out int start, out int end)
        {
            if (pos < 1)
                pos = 1;
            if (pos > comboBoxEdit1.Text.Length - 1)
                pos = comboBoxEdit1.Text.Length - 1;
            if (pos < 0)
            {
                start = -1;
                end = -1;
                return;
            }

            int partStart = pos - 1;
            for (; partStart > 0; partStart--)
            {
                if (comboBoxEdit1.Text[partStart] == ';')
                {
                    partStart++;
                    break;
                }
            }
            int partEnd = pos;
            for (; partEnd < comboBoxEdit1.Text.Length; partEnd++)
            {
                if (comboBoxEdit1.Text[partEnd] == ';')
                {
                    partEnd++;
                    break;
                }
            }
            start = partStart;
            end = partEnd;
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit1
            // 
            this.comboBoxEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxEdit1.Location = new System.Drawing.Point(0, 0);
            this.comboBoxEdit1.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.AutoComplete = false;
            this.comboBoxEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.comboBoxEdit1.Properties.CycleOnDblClick = false;
            this.comboBoxEdit1.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Flat;
            this.comboBoxEdit1.Properties.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.LiveResize;
            this.comboBoxEdit1.Properties.PopupSizeable = true;
            this.comboBoxEdit1.Size = new System.Drawing.Size(306, 22);
            this.comboBoxEdit1.TabIndex = 0;
            this.comboBoxEdit1.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit1_SelectedIndexChanged);
            this.comboBoxEdit1.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.comboBoxEdit1_Closed);
            this.comboBoxEdit1.TextChanged += new System.EventHandler(this.comboBoxEdit1_TextChanged);
            this.comboBoxEdit1.Enter += new System.EventHandler(this.comboBoxEdit1_Enter);
            this.comboBoxEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit1_KeyDown);
            this.comboBoxEdit1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBoxEdit1_MouseDown);
            // 
            // MultiPartTextBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxEdit1);
            this.Name = "MultiPartTextBoxControl";
            this.Size = new System.Drawing.Size(306, 30);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
