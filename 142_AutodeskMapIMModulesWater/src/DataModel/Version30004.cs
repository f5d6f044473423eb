/*
 * Updates the caption and description of the SLOP_MEASURED attribute of WA_PIPE. Both texts come
 * from the module's DBResources strings, read in the culture set on the module's resources.
 */
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version30004 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(3, 0, 4);
        public override string Commentary => Properties.Resources.Version30004Description;
        public override bool UpdateCondition => true;

        private System.Resources.ResourceManager _resourcesManager;

        private string GetString(string resourceName)
        {
            // The resource manager is created on first use and reused for later lookups in this
            // step.
            if (_resourcesManager == null)
            {
                _resourcesManager = new System.Resources.ResourceManager("Autodesk.Map.IM.Modules.Water.DataModel.DBResources", GetType().Assembly);
            }
            return _resourcesManager.GetString(resourceName, Properties.Resources.Culture);
        }

        public override void UpdateStructure()
        {
            FeatureClass fc = TBConnection.FeatureClasses["WA_PIPE"];
            Attribute att = fc.Attributes["SLOP_MEASURED"];
            // When the attribute is missing, nothing is changed. Otherwise both texts are set and
            // then saved with a single Update call.
            if (null != att)
            {
                att.Caption = GetString("attrSLOP_MEASUREDCaption");
                att.Description = GetString("attrSLOP_MEASUREDDescription");
                att.Update();
            }
        }
    }
}
