/*
 * A modal dialog for editing one mapping entry's properties. The caller fills the write-only label
 * properties and the read/write value properties before showing it, and reads the value properties
 * back after the OK button closes it with DialogResult.OK. Each property maps to one control, so
 * the form has no state of its own besides the host application. Two CheckedChanged handlers
 * enable or disable the DISTINCT checkbox and the update filter box to follow the chosen load
 * mode.
 */
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.OracleDataImport
{
    internal partial class TablePropertiesForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Kept only so the Help button can open the help topic.
        /// </summary>
        private Application _application;

        public TablePropertiesForm(Application application)
        {
            _application = application;
            InitializeComponent();
        }

        public string SourceDatabaseName
        {
            set
            {
                // The resource string is a format pattern that takes the database name as its only
                // argument.
                labelSourceDB.Text = string.Format(Properties.Resources.SourceFeatureClassForXY, value);
            }
        }

        public string TargetDatabaseName
        {
            set
            {
                labelTargetDB.Text = string.Format(Properties.Resources.TargetFeatureClassForXY, value);
            }
        }

        public string TargetTable
        {
            set
            {
                labelTargetTable.Text = value;
            }
        }

        public string SourceTable
        {
            set
            {
                labelSourceTable.Text = value;
            }
        }

        public string Commentary
        {
            get { return textBoxCommentary.Text; }
            set { textBoxCommentary.Text = value; }
        }

        public string Filter
        {
            get { return textBoxFilter.Text; }
            set { textBoxFilter.Text = value; }
        }

        public bool Active
        {
            get { return checkBoxActive.Checked; }
            set { checkBoxActive.Checked = value; }
        }

        /// <summary>
        /// The four load-mode radio buttons share the form as parent, so checking one unchecks the
        /// others. Insert mode is checked by default and has no property: it is the case where
        /// UseLoader, UseApi and UseUpdate all read false.
        /// </summary>
        public bool UseLoader
        {
            get { return radioButtonSqlLoader.Checked; }
            set { radioButtonSqlLoader.Checked = value; }
        }

        public bool UseApi
        {
            get { return radioButtonAPI.Checked; }
            set { radioButtonAPI.Checked = value; }
        }

        public bool UseDistinct
        {
            get { return checkDistinct.Checked; }
            set { checkDistinct.Checked = value; }
        }

        public bool UseUpdate
        {
            get { return radioButtonUpdateMode.Checked; }
            set { radioButtonUpdateMode.Checked = value; }
        }

        public string UpdateFilter
        {
            get { return textBoxUpdateFilter.Text; }
            set { textBoxUpdateFilter.Text = value; }
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            _application.ShowHelp(Properties.Resources.help_EditFeatureClassProperties);
        }

        private void radioButtonInsertINto_CheckedChanged(object sender, System.EventArgs e)
        {
            // Setting any mode property also raises this event when insert mode gets checked or
            // unchecked, so the enabled state follows. The DISTINCT checkbox keeps its Checked
            // value while disabled, and UseDistinct still returns it.
            checkDistinct.Enabled = radioButtonInsertINto.Checked;
        }

        private void radioButtonUpdateMode_CheckedChanged(object sender, System.EventArgs e)
        {
            // The update filter box is editable only in update mode; UpdateFilter still returns
            // its text in other modes.
            textBoxUpdateFilter.Enabled = radioButtonUpdateMode.Checked;
        }

        private void TablePropertiesForm_Load(object sender, System.EventArgs e)
        {
            // The window icon is set on Load, after InitializeComponent has applied the resources.
            this.Icon = ImageResources.Desktop.Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }
    }
}
