/*
 * Tab page for editing which section attributes are used to compute section and cover elevations,
 * and in what order. Each attribute priority is shown as a checkable list item, with the priority
 * object itself held as the item's tag. The up and down buttons reorder the list, and on desktop
 * the buttons are enabled to match the selected row. The AttributePriorities getter turns list
 * order and check state back into Priority and Enabled values. The Options property supplies the
 * defaults for the restore button and must be set before that button is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;
using Button = Autodesk.Map.IM.Forms.Button;
using GroupBox = Autodesk.Map.IM.Forms.GroupBox;
using ListBox = Autodesk.Map.IM.Forms.ListBox;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal class ElevationComputationPriorityTabPage : TabPage
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button _priorityUpButton;
        private Button _priorityDownButton;
        private CheckedListBox _attributesCheckedListBox;
        private GroupBox grpCopyValues;
        private CheckBox cbxCopyValues;
        private Button btnRestoreDefault;

        public ElevationComputationPriorityTabPage()
        {
            InitializeComponent();

            // Button images are set by icon name after InitializeComponent creates the buttons.
            this._priorityUpButton.PictureFile = IconNames.ArrowBlueN.ToString();
            this._priorityDownButton.PictureFile = IconNames.ArrowBlueS.ToString();

            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                // Button enabling follows the selection only on desktop, where the WinForms list
                // box raises SelectedIndexChanged.
                this._attributesCheckedListBox.Desktop.SelectedIndexChanged += Desktop_SelectedIndexChanged;
            }

            // The high-DPI relayout is deferred to Load, when the page is shown.
            Load += ElevationComputationPriorityTabPage_Load;
        }

        private void ElevationComputationPriorityTabPage_Load(object sender, EventArgs args)
        {
            ReLayoutUnderHiPPI();
        }

        private void Desktop_SelectedIndexChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            // No selection, or a sender that is not a WinForms CheckedListBox, disables both
            // buttons.
            if (!(sender is System.Windows.Forms.CheckedListBox listBox) || listBox.SelectedIndex == -1)
            {
                _priorityUpButton.Enabled = false;
                _priorityDownButton.Enabled = false;
                return;
            }

            int selectedIndex = listBox.SelectedIndex;
            // The top row cannot move up. Example: in a list of four items, index 0 enables only
            // Down and index 3 enables only Up.
            if (selectedIndex == 0)
            {
                _priorityUpButton.Enabled = false;
                _priorityDownButton.Enabled = true;
                return;
            }

            if (selectedIndex == listBox.Items.Count - 1)
            {
                _priorityUpButton.Enabled = true;
                _priorityDownButton.Enabled = false;
                return;
            }

            _priorityUpButton.Enabled = true;
            _priorityDownButton.Enabled = true;
        }

        #region Events

        private void _priorityDownButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // MoveDown and MoveUp act on the list's items collection. The new order is only saved
            // when AttributePriorities is read later.
            this._attributesCheckedListBox.Items.MoveDown();
        }

        private void _priorityUpButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            this._attributesCheckedListBox.Items.MoveUp();
        }

        private void btnRestoreDefault_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Options is assigned by DocumentOptionPage when the page loads. Clicking the button
            // before that raises this exception.
            if (Options == null)
            {
                throw new InvalidOperationException("The property Options need to be set before control is shown.");
            }

            // Both defaults go through the normal setters, so the list is rebuilt and the check
            // box is updated as if the user had set them.
            AttributePriorities = Options.ComputeSectionAttributePrioritiesDefault;
            CopyInputZtoStartZandOutputZtoEndZ = Options.CopyInputZtoStartZandOutputZtoEndZDefault;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the options in context.
        /// Has to be set before showing the control.
        /// </summary>
        public WasteWaterOptions Options { get; set; }

        /// <summary>
        /// Gets or sets the attribute priorities which will be taken to compute the section/cover elevations
        /// </summary>
        /// <value>The attribute priorities.</value>
        [NotNull]
        public ComputeSectionAttributePriority[] AttributePriorities
        {
            get
            {
                // Priority restarts at 0 on each read and counts up in list order.
                var priority = 0;

                var computeSectionAttributePriorities = this._attributesCheckedListBox.Items
                    .Cast<CheckedListBoxItem>()
                    .ForEachChained(i =>
                                    {
                                        // Each Tag holds the same object that was passed to the
                                        // setter. Reading this property changes those objects'
                                        // Enabled and Priority in place.
                                        var item = (ComputeSectionAttributePriority)i.Tag;
                                        item.Enabled = i.Checked;
                                        // Example: items shown as B, A, C get priorities 0, 1, 2,
                                        // whatever their earlier priority values were.
                                        item.Priority = priority++;
                                    })
                    .Select(attr => (ComputeSectionAttributePriority)attr.Tag);

                // ToArray runs the chained steps, so the renumbering is applied when the property
                // is read.
                return computeSectionAttributePriorities.ToArray();
            }
            set
            {
                // A null array is rejected before the list is cleared, so the existing items stay
                // in place.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // BeginUpdate and EndUpdate bracket the rebuild on desktop to hold back repainting
                // while items are replaced.
                if (this._attributesCheckedListBox.IsDesktop)
                {
                    this._attributesCheckedListBox.Desktop.BeginUpdate();
                }

                this._attributesCheckedListBox.Items.Clear();
                // Items are added in ascending Priority order. OrderBy keeps the input order when
                // priorities are equal.
                foreach (
                    var attr in
                        value.OrderBy(a => a.Priority))
                {
                    // The attribute name is the key, the caption is the display text, the priority
                    // object becomes the Tag read back by the getter, and Enabled sets the check
                    // state.
                    this._attributesCheckedListBox.Items.Add(attr.Attribute.ToString(), attr.Caption, attr,
                                                             attr.Enabled);
                }

                if (this._attributesCheckedListBox.IsDesktop)
                {
                    this._attributesCheckedListBox.Desktop.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Reads and writes the check box directly, with no separate stored value.
        /// </summary>
        public bool CopyInputZtoStartZandOutputZtoEndZ
        {
            get { return this.cbxCopyValues.Checked; }
            set { this.cbxCopyValues.Checked = value; }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base tab
            // page release its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElevationComputationPriorityTabPage));
            this.label1 = new Label();
            this._priorityUpButton = new Button();
            this._priorityDownButton = new Button();
            this._attributesCheckedListBox = new CheckedListBox();
            this.grpCopyValues = new GroupBox();
            this.cbxCopyValues = new CheckBox();
            this.btnRestoreDefault = new Button();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // _priorityUpButton
            // 
            resources.ApplyResources(this._priorityUpButton, "_priorityUpButton");
            this._priorityUpButton.ImageAlign = ContentAlignment.MiddleCenter;
            this._priorityUpButton.Click += new EventHandler(this._priorityUpButton_Click);
            // 
            // _priorityDownButton
            // 
            resources.ApplyResources(this._priorityDownButton, "_priorityDownButton");
            this._priorityDownButton.ImageAlign = ContentAlignment.MiddleCenter;
            this._priorityDownButton.Click += new EventHandler(this._priorityDownButton_Click);
            // 
            // _attributesCheckedListBox
            // 
            resources.ApplyResources(this._attributesCheckedListBox, "_attributesCheckedListBox");
            // 
            // grpCopyValues
            // 
            this.grpCopyValues.Controls.Add(this.cbxCopyValues);
            resources.ApplyResources(this.grpCopyValues, "grpCopyValues");
            // 
            // cbxCopyValues
            // 
            this.cbxCopyValues.AllowClickEvent = false;
            resources.ApplyResources(this.cbxCopyValues, "cbxCopyValues");
            // 
            // btnRestoreDefault
            // 
            resources.ApplyResources(this.btnRestoreDefault, "btnRestoreDefault");
            this.btnRestoreDefault.Click += new EventHandler(this.btnRestoreDefault_Click);
            // 
            // ElevationComputationPriorityTabPage
            // 
            this.ContainerName = "cbxCopyValues";
            this.Controls.Add(this.label1);
            this.Controls.Add(this._priorityUpButton);
            this.Controls.Add(this._priorityDownButton);
            this.Controls.Add(this._attributesCheckedListBox);
            this.Controls.Add(this.grpCopyValues);
            this.Controls.Add(this.btnRestoreDefault);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this, "$this");
        }
    }
}
