/*
 * Tab page whose read-only text box SetConnectivityTextBox fills with each source feature followed
 * by its connected features.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    public partial class TabConnectivity : TabPage
    {
        public TabConnectivity()
        {
            InitializeComponent();


        }
    }
}
