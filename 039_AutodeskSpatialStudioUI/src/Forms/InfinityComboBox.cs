/*
 * Wraps a combo box in which item 0 stands for an unbounded value and item 1 holds the number the
 * user typed. The Value property maps between a double and these two items, using 1e12 for item 0.
 * Typed text is copied into item 1 so that the edit stays the selected item. ValueChanged is
 * raised on validation, on Enter, or on a selection change, but only when item 0 is selected or
 * the text parses. The ignoreEvents flag silences the handlers while the control rewrites its own
 * items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// <para>Provides a combo box that displays a Zero value when "infinity" is the currently selected value.</para>
    /// <para>This input respects localized decimal settings when entering text.</para>
    /// </summary>
    public class InfinityComboBox : UserControl
    {
        private CustomDataGridComboBox comboBox;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set to true around every programmatic change to Items[1] or SelectedIndex, so the
        /// TextChanged and selection handlers do nothing during it. Cleared again right after.
        /// </summary>
        private bool ignoreEvents;
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Validated event. Chekc the value property for the current value.
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// this eveht is fired on click of dropdown combobox
        /// </summary>
        public event EventHandler ComboboxDropDown;
        /// <summary>
        /// this event is fired on Close of ombobox dropdown
        /// </summary>
        public event EventHandler ComboboxDropDownClose;


        /// <summary>
        /// Constructs the object.
        /// </summary>
        public InfinityComboBox()
        {
            InitializeComponent();
            this.comboBox.DropDown += new EventHandler(this.ComboboxDropDownHandler);
            this.comboBox.DropDownClosed += new EventHandler(this.ComboboxDropDownCloseHandler);
        }

        /// <summary>
        /// <para>
        /// Gets or sets the value represented by the control.</para>
        /// </summary>
        [Browsable(false)]
        public double Value
        {
            get 
            {
                double value = 0;
                // Item 0 reads as 1e12, the same value the setter checks for. Any other text is
                // parsed with the current culture, and a failed parse returns 0. For example,
                // "2,5" in a comma-decimal culture gives 2.5.
                if (comboBox.SelectedIndex == 0)
                {
                    // zero => all
                    value = 1e12;
                }
                else
                {
                    double.TryParse(comboBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out value);
                }
                return value;
            }
            set 
            {
                ignoreEvents = true;
                // Only exactly 1e12 selects item 0. Item 1 is blanked so that old text does not
                // stay in the list. Because ignoreEvents is set, a programmatic set never raises
                // ValueChanged.
                if (value == 1e12)
                {
                    comboBox.Items[1] = "";
                    comboBox.SelectedIndex = 0;
                }
                else
                {
                    // Formats with the current culture so the getter can parse it back. For
                    // example, 2.5 becomes "2,5" under a comma decimal separator.
                    comboBox.Items[1] = value.ToString(NumberFormatInfo.CurrentInfo);
                    comboBox.SelectedIndex = 1;
                }
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the tooltip the control displays.
        /// </para>
        /// </summary>
        /// <value>
        /// <para>Modifications while using the form are not reflected 
        /// until the form is reopened.</para>
        /// </value>
        [Description("Specifies the tooltip that is displayed for this control")]
        public string Tooltip
        {
            get 
            {
                return toolTip.GetToolTip(this.comboBox);
            }
            set
            {
                toolTip.SetToolTip(this.comboBox, value);
            }
        }

        /// <summary>
        /// Handles the selection changed event.
        /// </summary>
        private void ComboBox_Changed(object sender, EventArgs e)
        {
            if (!ignoreEvents) 
            {
                double value;
                bool valid = double.TryParse(comboBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out value);
                // Text that does not parse, such as "abc", raises nothing unless item 0 is
                // selected.
                if ((ValueChanged != null) && ( comboBox.SelectedIndex == 0 | valid))
                {
                    ValueChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Handles the enter key for the COmboBox.
        /// </summary>
        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets Enter commit the value without waiting for the control to lose focus and
            // validate.
            if (e.KeyData == Keys.Enter)
                ComboBox_Changed(sender, e);
        }

        /// <summary>
        /// Handles the changing of the text of the COmboBox
        /// </summary>
        private void ComboBox_TextChanged(object sender, EventArgs e)
        {
            // Replacing Items[1] and reselecting it moves the caret, so the caret position is
            // saved and restored. The flag stops these assignments from re-entering this handler.
            // Typing is not copied while item 0 is selected.
            if (!ignoreEvents && comboBox.SelectedIndex != 0)
            {
                ignoreEvents = true;
                int saveSelectionStart = comboBox.SelectionStart;
                comboBox.Items[1] = this.comboBox.Text;
                comboBox.SelectedIndex = 1;
                comboBox.SelectionStart = saveSelectionStart;
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Cleans up. Standard.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The tooltip is created in a field initializer, not through components, so it is
                // disposed separately.
                toolTip.Dispose();
            }
            base.Dispose( disposing );
        }
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            // Forwards the inner combo box as sender, not this control.
            if (this.ComboboxDropDown != null)
                this.ComboboxDropDown(sender, e);
        }

        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (this.ComboboxDropDownClose != null)
                this.ComboboxDropDownClose(sender, e);
        }

        #region Component Designer generated code
        /// <summary>
        /// Every property is loaded from resources. Items must end up with two entries, because
        /// Value and TextChanged index 0 and 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InfinityComboBox));
            this.comboBox = new CustomDataGridComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.AccessibleDescription = resources.GetString("comboBox.AccessibleDescription");
            this.comboBox.AccessibleName = resources.GetString("comboBox.AccessibleName");
            this.comboBox.Anchor = ((AnchorStyles)(resources.GetObject("comboBox.Anchor")));
            this.comboBox.BackgroundImage = ((Image)(resources.GetObject("comboBox.BackgroundImage")));
            this.comboBox.Dock = ((DockStyle)(resources.GetObject("comboBox.Dock")));
            this.comboBox.Enabled = ((bool)(resources.GetObject("comboBox.Enabled")));
            this.comboBox.Font = ((Font)(resources.GetObject("comboBox.Font")));
            this.comboBox.ImeMode = ((ImeMode)(resources.GetObject("comboBox.ImeMode")));
            this.comboBox.IntegralHeight = ((bool)(resources.GetObject("comboBox.IntegralHeight")));
            this.comboBox.ItemHeight = ((int)(resources.GetObject("comboBox.ItemHeight")));
            this.comboBox.Items.AddRange(new object[] {
                resources.GetString("comboBox.Items"),
                resources.GetString("comboBox.Items1")});
            this.comboBox.Location = ((Point)(resources.GetObject("comboBox.Location")));
            this.comboBox.MaxDropDownItems = ((int)(resources.GetObject("comboBox.MaxDropDownItems")));
            this.comboBox.MaxLength = ((int)(resources.GetObject("comboBox.MaxLength")));
            this.comboBox.Name = "comboBox";
            this.comboBox.RightToLeft = ((RightToLeft)(resources.GetObject("comboBox.RightToLeft")));
            this.comboBox.Size = ((Size)(resources.GetObject("comboBox.Size")));
            this.comboBox.TabIndex = ((int)(resources.GetObject("comboBox.TabIndex")));
            this.comboBox.Text = resources.GetString("comboBox.Text");
            this.comboBox.Visible = ((bool)(resources.GetObject("comboBox.Visible")));
            this.comboBox.KeyDown += new KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBox.Validated += new EventHandler(this.ComboBox_Changed);
            this.comboBox.TextChanged += new EventHandler(this.ComboBox_TextChanged);
            this.comboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_Changed);
            // 
            // InfinityComboBox
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.comboBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((Point)(resources.GetObject("$this.Location")));
            this.Name = "InfinityComboBox";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
        }
        #endregion
    }
}
