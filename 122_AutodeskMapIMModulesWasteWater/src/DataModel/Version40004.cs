using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Version40004Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document.
    /// </summary>
    /// <remarks>
    /// Updates the captions and descriptions for several attributes and provides a description what this update step is changing.
    /// </remarks>
    public class Version40004 : DocumentStructureUpdateVersionBase
    {
        private ResourceManager _resourcesManager;

        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 4); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40004Resx.Version40004Description; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
            {
                // Created on first use and reused afterwards; captions come from the DBResources
                // table, not from the module's Resources class.
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", GetType().Assembly);
            }
            // Looked up in the module resource culture, so captions match the language of the
            // other update texts rather than the current thread's.
            string value = _resourcesManager.GetString(englishName, Version40004Resx.Culture);
            return value;
        }

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            // The indexer is used without a Contains check, so this step expects WW_IMPORT to
            // exist in every document it runs on.
            FeatureClass importClass = TBConnection.FeatureClasses["WW_IMPORT"];

            // Each attribute is checked first because older documents may lack some of them;
            // missing ones are skipped without error.
            if (importClass.Attributes.Contains("ID_DATA_STATUS"))
            {
                Attribute attribute = importClass.Attributes["ID_DATA_STATUS"];

                attribute.Caption = GetString("attrID_DATA_STATUSCaption");

                attribute.Update();
            }

            if (importClass.Attributes.Contains("ID_RESPONSIBILITY_TYPE"))
            {
                Attribute attribute = importClass.Attributes["ID_RESPONSIBILITY_TYPE"];

                attribute.Caption = GetString("attrID_RESPONSIBILITY_TYPECaption");

                attribute.Update();
            }

            if (importClass.Attributes.Contains("ID_WW_ELIM_REQUIREMENTS"))
            {
                Attribute attribute = importClass.Attributes["ID_WW_ELIM_REQUIREMENTS"];

                attribute.Caption = GetString("attrID_WW_ELIM_REQUIREMENTSCaption");

                attribute.Update();
            }

            if (importClass.Attributes.Contains("PROPERTYMANAGEMENTOFFICE"))
            {
                Attribute attribute = importClass.Attributes["PROPERTYMANAGEMENTOFFICE"];

                attribute.Caption = GetString("attrPROPERTYMANAGEMENTOFFICECaption");

                attribute.Update();
            }

            if (importClass.Attributes.Contains("OUTLET_DISCHARGEPERMIT"))
            {
                Attribute attribute = importClass.Attributes["OUTLET_DISCHARGEPERMIT"];

                attribute.Caption = GetString("attrOUTLET_DISCHARGEPERMITCaption");
                // Only this attribute also gets a new description; the others keep theirs.
                attribute.Description = GetString("attrOUTLET_DISCHARGEPERMITDescription");

                attribute.Update();
            }

            // Reported once for the class, even when none of the attributes were present.
            SendUpdateInfoMessage(Version40004Resx.AttributesForFeatureClassAdded, importClass.Caption);
        }
    }
}
