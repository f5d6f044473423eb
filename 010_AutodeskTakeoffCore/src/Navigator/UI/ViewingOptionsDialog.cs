namespace Autodesk.Takeoff.Core.Navigator.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Core.Properties;

    /// <summary>
    /// This dialog provides the ability to change viewing options
    /// </summary>
    public class ViewingOptionsDialog : System.Windows.Forms.Form
    {
        #region Member components
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox mMarqueeColorGroupBox;
        private System.Windows.Forms.Panel mMarqueeColorPanel;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private CommonComboBox mComboBox;
        #endregion

        #region Member attributes
        /// <summary>
        /// Selected Color for Marquee
        /// </summary>
        private Color mSelectedColor;

        /// <summary>
        /// Item list in the ComboBox
        /// </summary>
        private Icon[] mItemIcons;

        /// <summary>
        /// Item colors related to Item list in ComboBox
        /// </summary>
        private Color[] mItemColors;
        
        /// <summary>
        /// Indicates whether the key down event has occured
        /// </summary>
        private bool mKeyDown;

        /// <summary>
        /// Keeps the current selected index
        /// </summary>
        private int mCurrentSelectedIndex;
        #endregion

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewingOptionsDialog));
            this.mMarqueeColorGroupBox = new System.Windows.Forms.GroupBox();
            this.mComboBox = new CommonComboBox();
            this.mMarqueeColorPanel = new System.Windows.Forms.Panel();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mMarqueeColorGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMarqueeColorGroupBox
            // 
            this.mMarqueeColorGroupBox.Controls.Add(this.mComboBox);
            this.mMarqueeColorGroupBox.Controls.Add(this.mMarqueeColorPanel);
            resources.ApplyResources(this.mMarqueeColorGroupBox, "mMarqueeColorGroupBox");
            this.mMarqueeColorGroupBox.Name = "mMarqueeColorGroupBox";
            this.mMarqueeColorGroupBox.TabStop = false;
            // 
            // mComboBox
            // 
            this.mComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.mComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBox, "mComboBox");
            this.mComboBox.Name = "mComboBox";
            this.mComboBox.SelectedIndexChanged += new System.EventHandler(this.mComboBox_SelectedIndexChanged);
            this.mComboBox.DropDownClosed += new System.EventHandler(this.mComboBox_DropDownClosed);
            this.mComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mComboBox_KeyDown);
            // 
            // mMarqueeColorPanel
            // 
            resources.ApplyResources(this.mMarqueeColorPanel, "mMarqueeColorPanel");
            this.mMarqueeColorPanel.Name = "mMarqueeColorPanel";
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // ViewingOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mMarqueeColorGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewingOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mMarqueeColorGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Public methods
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewingOptionsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            mComboBox.DropDown += new System.EventHandler(this.mComboBox_DropDown);

            //
            // Initialize Control
            //
            mItemIcons = new Icon[] { Resources.ICO_NAVIGATOR_RED, Resources.ICO_NAVIGATOR_GREEN, Resources.ICO_NAVIGATOR_BLUE };
            // The icon, color and name arrays are read by the same index, so the entry at index i
            // in each must describe one color, in the order ItemColorIndex uses.
            mItemColors = new Color[] { Color.Red, Color.Green, Color.Blue };

            // Initialize Items of Combo Box
            InitializeItems();
        }

        /// <summary>
        /// Initialize item in ComboBox
        /// </summary>
        private void InitializeItems()
        {
            // Kept in the same order as mItemIcons; the loop reads one entry of each per index, up
            // to ColorIndexCount.
            string[] itemNames = new string[] { Resources.STR_RED_COLOR, Resources.STR_GREEN_COLOR, Resources.STR_BLUE_COLOR };

            // Add Item
            for(int i = 0; i < (int)ItemColorIndex.ColorIndexCount; i++ )
            {
                CommonComboBoxItem item = new CommonComboBoxItem(itemNames[i], mItemIcons[i]);
                mComboBox.AddItem(item);
            }

            // Set flag
            mKeyDown = false;
        }

        /// <summary>
        /// This method receive a Color for SelectedColor Property
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return mSelectedColor;
            }
            set
            {
                // Color equality also compares the named-color state, so Color.FromArgb(255, 0, 0)
                // matches none of the branches below. An unmatched color leaves the index as it
                // was, and the panel then shows that item's color. Before any item is selected the
                // index is -1, so the value must be one of the three.
                mSelectedColor = value;

                // Red
                if (mSelectedColor == Color.Red)
                {
                    // Changing SelectedIndex raises SelectedIndexChanged, which rewrites
                    // mSelectedColor from mItemColors; for the three named colors that gives the
                    // same value.
                    mComboBox.SelectedIndex = (int)ItemColorIndex.ColorRed;
                }
                else if (mSelectedColor == Color.Green)	// Green
                {
                    mComboBox.SelectedIndex = (int)ItemColorIndex.ColorGreen;
                }
                else if (mSelectedColor == Color.Blue)	// Blue
                {
                    mComboBox.SelectedIndex = (int)ItemColorIndex.ColorBlue;
                }

                // Set Panel color
                mMarqueeColorPanel.BackColor = mItemColors[mComboBox.SelectedIndex];
            }
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Event handler of Combo Box
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Arguments</param>
        private void mComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Set color
            mSelectedColor = mItemColors[mComboBox.SelectedIndex];

            // Set Panel color
            mMarqueeColorPanel.BackColor = mItemColors[mComboBox.SelectedIndex];
        }
        
        /// <summary>
        /// This function apply changes
        /// </summary>
        /// <param name="sender">Object Sender</param>
        /// <param name="e">Event related Data</param>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // ShowDialog returns only once this handler has finished, so the result assigned after
            // Close is the one the caller reads.
            Close();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// This function do not apply changes
        /// </summary>
        /// <param name="sender">Object Sender</param>
        /// <param name="e">Event related Data</param>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            Close();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handler of KeyDown
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void mComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Get char
            if (e.KeyCode == Keys.R)	// R - Red
            {
                // The setter already moves the index. The index is also kept and mKeyDown is
                // raised so that DropDownClosed puts this item back when the list closes.
                SelectedColor = Color.Red;
                mComboBox.SelectedIndex = (int)ItemColorIndex.ColorRed;

                // Set current index
                mCurrentSelectedIndex = (int)ItemColorIndex.ColorRed;

                // Key
                mKeyDown = true;

            }
            else if (e.KeyCode == Keys.G)	// G - Green
            {
                SelectedColor = Color.Green;
                mComboBox.SelectedIndex = (int)ItemColorIndex.ColorGreen;

                // Set current index
                mCurrentSelectedIndex = (int)ItemColorIndex.ColorGreen;

                // Key
                mKeyDown = true;
            }
            else if (e.KeyCode == Keys.B)
            {
                SelectedColor = Color.Blue;
                mComboBox.SelectedIndex = (int)ItemColorIndex.ColorBlue;

                // Set current index
                mCurrentSelectedIndex = (int)ItemColorIndex.ColorBlue;

                // Key
                mKeyDown = true;
            }
            else if (e.KeyCode == Keys.Return)	// Enter
            {
                // Enter and Escape end the dialog like OK and Cancel. The lines after this chain
                // still run and refresh the panel.
                Close();
                this.DialogResult = DialogResult.OK;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Close();
                this.DialogResult = DialogResult.Cancel;
            }

            if (mComboBox.SelectedIndex >= 0)
            {
                // Set color
                mSelectedColor = mItemColors[mComboBox.SelectedIndex];

                // Set Panel color
                mMarqueeColorPanel.BackColor = mItemColors[mComboBox.SelectedIndex];
            }
        }

        /// <summary>
        /// Drop Down Closed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void mComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            // Key Down
            if (mKeyDown)
            {
                // Reset index
                mComboBox.SelectedIndex = mCurrentSelectedIndex;

                // With mKeyDown set, the list's own selection is replaced by the index chosen by
                // key, and the color follows that index.
                mSelectedColor = mItemColors[mComboBox.SelectedIndex];

                // Set Panel color
                mMarqueeColorPanel.BackColor = mSelectedColor;
            }
            else
            {
                // Without a key choice, the list's selection decides the color.
                mSelectedColor = mItemColors[mComboBox.SelectedIndex];

                // Set Panel color
                mMarqueeColorPanel.BackColor = mSelectedColor;
            }
        }

        /// <summary>
        /// Drop Down opened
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void mComboBox_DropDown(object sender, System.EventArgs e)
        {
            // A key choice only applies to the list opened after it
            mKeyDown = false;
        }
        #endregion
    }
}
