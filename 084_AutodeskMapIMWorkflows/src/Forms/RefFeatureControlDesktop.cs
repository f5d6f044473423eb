/*
 * Lets the user pick a reference row of the data's feature class from an owner-drawn drop-down
 * list that also offers a "none" entry and a "use last reference" entry. FillRefFeatureCombobox
 * rebuilds the list on construction and on every DataChanged, selecting the last-reference entry
 * each time. Committing a selection writes the chosen row, or null for "none", into
 * RefFeatureData.ReferenceRow; that setter raises DataChanged, and _suppressUpdateGui keeps the
 * refill from wiping the list while the handler runs. SpecialReferenceSelectee supplies the two
 * fixed entries for this control and its web counterpart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Reference;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// A usercontrol for selecting a reference from a combobox.
    /// A reference can be selected from the combobox or using
    /// the last selected feature. Also it's possible to specify
    /// the featureclass.
    /// </summary>
    public class RefFeatureControlDesktop : WorkflowUserControlDesktop
    {
        private System.ComponentModel.Container	components = null;
        private ComboBox _cbRefFeature;
        private System.Windows.Forms.Label _lblTitle;
        private RefFeatureData _data;
        /// <summary>
        /// True only inside the selection handler; FillRefFeatureCombobox returns at once while it
        /// is set.
        /// </summary>
        private bool _suppressUpdateGui;

        /// <summary>
        /// Creates a new instance of a RefFeatureControl and initializes
        /// the control with the specified data
        /// </summary>
        /// <param name="data">Data for the control</param>
        public RefFeatureControlDesktop(RefFeatureData data) : base(data)
        {
            InitializeComponent();
            _data = data;
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
            FillRefFeatureCombobox();
            
        }
        
        private void RefFeatureControl_Load(object sender, System.EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // Title and enabled state are first applied on Load; later title changes arrive
            // through Data_DataChanged.
            _lblTitle.Text = _data.Title;
            this.Enabled = _data.ControlEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Workflows.Forms.RefFeatureControlDesktop));
            this._cbRefFeature = new System.Windows.Forms.ComboBox();
            this._lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _cbRefFeature
            // 
            resources.ApplyResources(this._cbRefFeature, "_cbRefFeature");
            this._cbRefFeature.DisplayMember = "Name";
            this._cbRefFeature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbRefFeature.Name = "_cbRefFeature";
            this._cbRefFeature.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cbRefFeature.DrawItem += new DrawItemEventHandler(_cbRefFeature_DrawItem);
            this._cbRefFeature.SelectionChangeCommitted += new System.EventHandler(_cbRefFeature_SelectionChangeCommitted);
            // 
            // _lblTitle
            // 
            resources.ApplyResources(this._lblTitle, "_lblTitle");
            this._lblTitle.Name = "_lblTitle";
            // 
            // RefFeatureControl
            // 
            this.Controls.Add(this._lblTitle);
            this.Controls.Add(this._cbRefFeature);
            resources.ApplyResources(this, "$this");
            this.Name = "RefFeatureControl";
            this.Load += new System.EventHandler(this.RefFeatureControl_Load);
            this.ResumeLayout(false);
            
        }

        private void FillRefFeatureCombobox()
        {
            if (_suppressUpdateGui)
            {
                return;
            }
            _cbRefFeature.Items.Clear();
            _cbRefFeature.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.None));
            _cbRefFeature.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.LastRef));

            // Every refill selects index 1, the last-reference entry, so any change raised
            // elsewhere, such as a new feature class, resets the visible choice to it.
            _cbRefFeature.SelectedIndex = 1;
            
            // Rows for the current feature class follow the two fixed entries, from index 2
            // onward.
            foreach (ReferenceRow rr in Document.Connection.ReferenceRows[_data.FeatureClass])
            {
                _cbRefFeature.Items.Add(rr);
            }
        }
        
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            FillRefFeatureCombobox();
            _lblTitle.Text = _data.Title;
        }
        
        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void _cbRefFeature_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }
            
            // A negative index names no item, so there is nothing to paint.
            if (e.Index < 0)
            {
                return;
            }
            e.DrawBackground();
            Color bgColor = cb.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor :
                AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            Color fgColor = cb.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor :
                AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
            using (SolidBrush bgSB = new SolidBrush(bgColor))
            {
                // Inside the open list the highlighted item gets the theme's hover colour instead
                // of the normal background.
                if (cb.DroppedDown && ((e.State & DrawItemState.Selected) == DrawItemState.Selected))
                {
                    bgSB.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                }
                e.Graphics.FillRectangle(bgSB, e.Bounds);
            }
            using (SolidBrush fgSB = new SolidBrush(fgColor))
            {
                // Items are either reference rows, drawn by Name, or the fixed entries, drawn by
                // their ToString text.
                ReferenceRow rr = cb.Items[e.Index] as ReferenceRow;
                if (rr != null)
                {
                    e.Graphics.DrawString(rr.Name, e.Font, fgSB, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    SpecialReferenceSelectee srs = cb.Items[e.Index] as SpecialReferenceSelectee;
                    if (srs != null)
                    {
                        e.Graphics.DrawString(srs.ToString(), e.Font, fgSB, e.Bounds.X, e.Bounds.Y);
                    }
                }
            }
            e.DrawFocusRectangle();
        }

        private void _cbRefFeature_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                _suppressUpdateGui = true;

                ReferenceRow rr = _cbRefFeature.SelectedItem as ReferenceRow;
                if (rr != null)
                {
                    _data.ReferenceRow = rr;
                }
                else
                {
                    // Only rows and the two fixed entries are ever added, so a non-row selection
                    // is a fixed entry; choosing last reference leaves _data.ReferenceRow
                    // untouched.
                    SpecialReferenceSelectee srs = _cbRefFeature.SelectedItem as SpecialReferenceSelectee;
                    if (srs.SelectedRefType == SpecialReferenceSelectee.RefType.None)
                    {
                        _data.ReferenceRow = null;
                    }
                }
            }
            finally
            {
                _suppressUpdateGui = false;
            }
        }
    }

    /// <summary>
    /// Fixed list entry whose displayed text depends on which of the two kinds it is.
    /// </summary>
    class SpecialReferenceSelectee
    {
        internal enum RefType
        {
            None,
            LastRef
        }
        private RefType refType = RefType.LastRef;
        internal SpecialReferenceSelectee(RefType refType)
        {
            this.refType = refType;
        }
        /// <summary>
        /// Read once from resources when the type is first used and shared by all instances.
        /// </summary>
        private static readonly string NoneString = Properties.Resources.None;
        private static readonly string LastRefString = Properties.Resources.RefFeatureControlUseLastReference;
        public override string ToString()
        {
            if (refType == RefType.None)
            {
                return NoneString;
            }
            else
            {
                return LastRefString;
            }
        }

        internal RefType SelectedRefType
        {
            get { return refType; }
        }
    }
}
