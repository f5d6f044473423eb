/*
 * Keeps the application object passed to the constructor so that the Help button can open a help
 * topic through it, and sets the window icon when the form loads.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.OracleDataImport.Properties;

namespace Autodesk.Map.IM.OracleDataImport
{
    internal partial class ColumnPropertiesForm : Form
    {
        private Autodesk.Map.IM.Forms.Application _Application;

        public ColumnPropertiesForm(Autodesk.Map.IM.Forms.Application application)
        {
            // The Help handler calls ShowHelp on this field, so a null application makes Help
            // throw.
            _Application = application;
            InitializeComponent();
            
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            _Application.ShowHelp(OracleDataImport.Properties.Resources.help_EditFeatureAttributeProperties);
        }

        private void ColumnPropertiesForm_Load(object sender, EventArgs e)
        {
            Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }
    }
}
