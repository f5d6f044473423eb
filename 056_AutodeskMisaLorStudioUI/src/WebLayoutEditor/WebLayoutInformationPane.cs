/*
 * Models the information pane of a web layout, which has two toggles, legend and properties. The
 * pane is visible while at least one of them is on. The flags are written to and read from
 * InformationPaneType XML on top of the base resizable control's parameters.
 */
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutInformationPane : WebLayoutResizableControl
    {
        public static string PROP_PROPERTIESVISIBLE = "PropertiesVisible";
        public static string PROP_LEGENDVISIBLE = "LegendVisible";

        private bool propertiesVisible;
        private bool legendVisible;
        
        public WebLayoutInformationPane(): base()
        {
            // New panes start 200 wide with both parts shown, and so are visible.
            base.Width = 200;
            legendVisible = true;
            propertiesVisible = true;
        }

        public bool PropertiesVisible
        {
            get { return propertiesVisible; }
            set 
            {
                // The flag goes through SetProperty before the visibility is recomputed from both
                // flags.
                SetProperty(ref propertiesVisible, value, PROP_PROPERTIESVISIBLE);
                UpdateOverallVisibility();
            }
        }

        public bool LegendVisible
        {
            get { return legendVisible; }
            set 
            {
                SetProperty(ref legendVisible, value, PROP_LEGENDVISIBLE);
                UpdateOverallVisibility();
            }
        }

        private void UpdateOverallVisibility()
        {
            // For example, turning off both parts hides the pane, and turning either one back on
            // shows it again.
            Visible = legendVisible || propertiesVisible;
        }

        public override object GetXMLObject()
        {
            Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType infoPaneObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType();
            SetXMLParams(infoPaneObject);

            return infoPaneObject;
        }

        protected override void SetXMLParams(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            // Callers must pass an InformationPaneType; GetXMLObject does so.
            Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType infoPaneObject = (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType)xmlControl;
            infoPaneObject.LegendVisible = legendVisible;
            infoPaneObject.PropertiesVisible = propertiesVisible;
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);

            if (xmlObject != null && xmlObject is Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType)
            {
                Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType infoPaneObject =
                    (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.InformationPaneType)xmlObject;
                // Fields are assigned directly and do not go through the property setters or
                // SetProperty. Only the combined visibility is recomputed afterwards.
                legendVisible = infoPaneObject.LegendVisible;
                propertiesVisible = infoPaneObject.PropertiesVisible;
                UpdateOverallVisibility();
            }
        }
    }
}
