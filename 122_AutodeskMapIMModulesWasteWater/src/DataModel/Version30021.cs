/*
 * Brings a document to structure version 3.0.21 by turning the HEIGHT column of WW_MANHOLE_MODEL
 * into a DEPTH attribute and removing HEIGHT from WW_MANHOLE. If the model class still has HEIGHT,
 * an ALTER TABLE statement renames the column, so stored values are kept. The attribute list is
 * then reloaded, so the later DEPTH check sees the result. DEPTH is then either created as a new
 * double attribute or, if it already exists, given the length unit and localized texts and saved.
 * An info message is sent after each of the two feature classes is handled.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Update;
using System.Globalization;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.21 documentupdate.
    /// </summary>
    [StructureUpdateDocument(StructureUpdateDocumentType.None)]
    public class Version30021 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Filled on the first GetString call and reused after that.
        /// </summary>
        private ResourceManager _resourcesManager = null;

        /// <summary>
        /// Gets version number of the update
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 21); }
        }

        /// <summary>
        /// Gets the description of the version
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30021Description; }
        }

        /// <summary>
        /// Gets the update condition
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }
        #region private methods
        /// <summary>
        /// Returns the DBResources text for the key in the module's Resources.Culture, creating the
        /// manager on first use.
        /// </summary>
        private string GetString(string englishName)
        {
            if (this._resourcesManager == null)
            {
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", this.GetType().Assembly);
            }
            string res = _resourcesManager.GetString(englishName,
                Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Culture);
            return res;
        }
        #endregion
        /// <summary>
        /// Update Structure
        /// </summary>
        public override void UpdateStructure()
        {
            FeatureClass modelFC = TBConnection.FeatureClasses["WW_MANHOLE_MODEL"];
            
            if (modelFC.Attributes.Contains("HEIGHT"))
            {
                using (Autodesk.Map.IM.Data.Provider.Command cmd = this.TBConnection.CreateCommand())
                {
                    // Formatting uses the invariant culture. For a class named WW_MANHOLE_MODEL
                    // the text is "alter table WW_MANHOLE_MODEL rename column HEIGHT to DEPTH".
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture,
                                                    "alter table {0} rename column {1} to {2}",
                                                    modelFC.Name,
                                                    "HEIGHT",
                                                    "DEPTH");
                    // The statement runs on TBConnection, not on a job connection, and its return
                    // value is ignored.
                    cmd.ExecuteScalar();
                }
                // Reloading makes the attribute list match the renamed table before the
                // Contains("DEPTH") check below.
                modelFC.Attributes.Load();
            }
            Attribute attrDepth;
            if (!modelFC.Attributes.Contains("DEPTH"))
            {
                attrDepth = new Attribute(modelFC, "DEPTH", DataType.Double);
                // Precision 20 with scale 8 allows up to 12 digits before the decimal point and 8
                // after it.
                attrDepth.Precision = 20;
                attrDepth.Scale = 8;
                // The connection's length unit is stored as a numeric unit ID.
                attrDepth.UnitID = (long)TBConnection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length);
                attrDepth.Caption = GetString("attrDEPTHCaption");
                attrDepth.Description = GetString("attrDEPTHDescription");
                modelFC.Attributes.Add(attrDepth);
            }
            else
            {
                // Ensure that IMproper dri-files have correct column creation
                Attribute attrHeight = modelFC.Attributes["DEPTH"];
                // A column that came from the rename or already existed gets the same unit and
                // texts as a new one. Update then saves them.
                attrHeight.UnitID = (long)TBConnection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length);
                attrHeight.Caption = GetString("attrDEPTHCaption");
                attrHeight.Description = GetString("attrDEPTHDescription");
                attrHeight.Update();
            }
            // This message is sent whether DEPTH was just added or only updated.
            SendUpdateInfoMessage(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.AttributesForFeatureClassAdded, modelFC.Caption);

            FeatureClass manholeFC = TBConnection.FeatureClasses["WW_MANHOLE"];
            // This is null when WW_MANHOLE has no HEIGHT attribute, and the check below then skips
            // the removal.
            Attribute manholeAttrHeight = manholeFC.Attributes["HEIGHT"];
            if (null != manholeAttrHeight)
            {
                manholeFC.Attributes.Remove(manholeAttrHeight);
            }
            // This message is sent even when there was no HEIGHT attribute to remove.
            SendUpdateInfoMessage(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.AttributesForFeatureClassAdded, manholeFC.Caption);
        }
    }
}
