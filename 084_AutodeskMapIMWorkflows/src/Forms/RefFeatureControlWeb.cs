/*
 * Web counterpart of the reference picker: the same two fixed entries followed by the feature
 * class's reference rows, with the chosen row written into RefFeatureData.ReferenceRow. The
 * selection handler looks for a row in the Tag of a selected KeyValueItem and otherwise treats the
 * selection as a fixed entry. _suppressUpdateGui stops the DataChanged raised by that setter from
 * rebuilding the list mid-selection. Title and enabled state are set in the constructor.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public partial class RefFeatureControlWeb : WorkflowUserControlWeb
    {
        RefFeatureData _data;
        private bool _suppressUpdateGui;
        /// <summary>
        /// Creates a new instance of a RefFeatureControl and initializes
        /// the control with the specified data
        /// </summary>
        /// <param name="data">Data for the control</param>
        public RefFeatureControlWeb(RefFeatureData data) : base(data)
        {
            InitializeComponent();

            _data = data;
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(DataEnabledChanged);
            FillRefFeatureCombobox();

            titleLabel.Text = data.Title;
            Enabled = data.ControlEnabled;
        }

        private void FillRefFeatureCombobox()
        {
            if (_suppressUpdateGui)
            {
                return;
            }
            refFeatureComboBox.Items.Clear();
            refFeatureComboBox.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.None));
            refFeatureComboBox.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.LastRef));
            
            // Preselects the last-reference entry on every refill, discarding any earlier choice.
            refFeatureComboBox.Items.SelectedIndex = 1;

            foreach (Data.Reference.ReferenceRow rr in Document.Connection.ReferenceRows[_data.FeatureClass])
            {
                // The row's name is the shown text and the row itself the third argument; the
                // selection handler expects to find it in a KeyValueItem's Tag.
                refFeatureComboBox.Items.Add(null, rr.Name, rr);
            }
        }

        private void DataChanged(WorkflowData data, EventArgs e)
        {
            FillRefFeatureCombobox();
            titleLabel.Text = _data.Title;
        }
		
        private void DataEnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = data.ControlEnabled;
        }

        private void refFeatureComboBox_SelectionChanged(object sender, Autodesk.Map.IM.Forms.Events.ComboBoxEventArgs e)
        {
            try
            {
                _suppressUpdateGui = true;

                Autodesk.Map.IM.Forms.KeyValueItem kvi = refFeatureComboBox.Items.SelectedItem as Autodesk.Map.IM.Forms.KeyValueItem;
                if (kvi != null)
                {
                    Data.Reference.ReferenceRow rr = kvi.Tag as Data.Reference.ReferenceRow;
                    _data.ReferenceRow = rr;
                }
                else
                {
                    // A selection that is not a KeyValueItem is one of the fixed entries; choosing
                    // last reference leaves the stored row unchanged.
                    SpecialReferenceSelectee srs = refFeatureComboBox.Items.SelectedItem as SpecialReferenceSelectee;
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
}
