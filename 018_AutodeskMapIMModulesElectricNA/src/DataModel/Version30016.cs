/*
 * Upgrade step 3.0.16 for the ElectricNA data model, which adds structure-reference columns and a
 * new intermediate structure point class to an existing document. UpdateStructure first adds HOR
 * and VER to the structural node classes and FID_EXTERNAL_STRUCTURE and FID_STRUCTURE to the
 * electrical classes. It then creates EL_INTERMEDIATE_STRUCTURE with its attributes, registers it
 * in the Structural logical topology and wires its relations and domain. Last, it removes the
 * relations on EL_FUSE_BANK.FID_EXTERNAL_STRUCTURE and drops that column. Each attribute add is
 * guarded by a Contains check, so a class that already has a column keeps it and only missing ones
 * are added. All captions and descriptions come through GetString.
 */
using System;
using System.Data;
using System.Resources;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for Version 3.0.16.
    /// </summary>
    public class Version30016 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Created on the first GetString call and reused for every later lookup during the update.
        /// </summary>
        private ResourceManager _resourcesManager;

        #region DocumentStructureUpdateVersionBase members

        /// <summary>
        /// Gets version number (ID) of this version.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be implemented to return the version number of the update/upgrade process.
        /// </para>
        /// <para>
        /// Used by Upgrade Wizard to determine the version number of the update.
        /// If this method fails to return the version number, the user is informed and the update is not executed.
        /// </para>
        /// </remarks>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 16);
            }
        }

        /// <summary>
        /// Gets information about this structure version.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version30016Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this version should be updated.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be overridden to return
        /// <c>true</c> if the version related update should be executed and <c>false</c> otherwise.
        /// </para>
        /// </remarks>
        public override bool UpdateCondition
        {
            get
            {
                // Always true, so this step runs whenever the upgrade reaches version 3.0.16.
                return true;
            }
        }

        /// <summary>
        /// Returns the string from resource file.
        /// If not found in current UI culture, then fallback to English.
        /// </summary>
        /// <param name="englishName">English version of message.</param>
        /// <returns>Required string from resource manager.</returns>
        private string GetString(string englishName)
        {
            string res;
            // Lazy creation means no resource manager is built unless a caption or description is
            // actually requested.
            if (_resourcesManager == null)
            {
                Type type = this.GetType();
                // The base name comes from the runtime type, so for this class it resolves to
                // "Autodesk.Map.IM.Modules.ElectricNA.DataModel.DBResources" in the same assembly;
                // a subclass in another namespace would look up a different resource set.
                _resourcesManager = new ResourceManager(type.Namespace + ".DBResources", type.Assembly);
            }
            // Lookup uses the culture set on the module's Resources class; if that is null,
            // ResourceManager uses the current UI culture, walking parent cultures down to the
            // neutral resources, and returns null when the key exists nowhere.
            res = _resourcesManager.GetString(englishName, Properties.Resources.Culture);
            return res;
        }

        /// <summary>
        /// Update structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required. This method should be implemented to perform all the necessary steps to update the document structure.
        /// </para>
        /// <para>
        /// Called by Upgrade Wizard when it is determined that document needs to be updated.
        /// This method should create version specific updates. If any error occurs this method should rise an exception.
        /// </para>
        /// </remarks>
        public override void UpdateStructure()
        {
            // The helper is only needed later to list the electrical feature classes.
            ElectricHelper helper = ElectricHelper.GetInstance(this.TBConnection);
            // One variable is reused for every new attribute; each block assigns a fresh Attribute
            // before setting its properties and adding it.
            Attribute attr;
            //Structural Nodes Attributes
            var structuralNodeFCs = StructuralNode.GetStructuralNodeFeatureClasses(this.TBConnection);
            foreach (FeatureClass fc in structuralNodeFCs)
            {
                // The comparison is ordinal and case-sensitive, so only the exact name EL_SEGMENT
                // is skipped.
                if (!fc.Name.Equals("EL_SEGMENT", StringComparison.Ordinal)) // SEGMENT has special reference to LogicalTopology
                {
                    if (!fc.Attributes.Contains("HOR"))
                    {
                        attr = new Attribute(fc, "HOR", DataType.Number);
                        // Precision 10 with scale 0 gives an integer column of up to ten digits;
                        // the same pair is used for every numeric column added here.
                        attr.Precision = 10;
                        attr.Scale = 0;
                        attr.Caption = GetString("attrHORCaption");
                        attr.Description = GetString("attrHORDescription");
                        fc.Attributes.Add(attr);
                    }

                    if (!fc.Attributes.Contains("VER"))
                    {
                        attr = new Attribute(fc, "VER", DataType.Number);
                        attr.Precision = 10;
                        attr.Scale = 0;
                        attr.Caption = GetString("attrVERCaption");
                        attr.Description = GetString("attrVERDescription");
                        fc.Attributes.Add(attr);
                    }

                    // Sent for each non-segment structural class even when both columns were
                    // already present and nothing was added.
                    this.SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
                }

            }
            // Every electrical class gets two numeric reference columns, FID_EXTERNAL_STRUCTURE
            // and FID_STRUCTURE, each added only if absent.
            var electricFCs = helper.GetElectricalFeatureClasses();
            foreach (FeatureClass fc in electricFCs)
            {
                if (!fc.Attributes.Contains("FID_EXTERNAL_STRUCTURE"))
                {
                    attr = new Attribute(fc, "FID_EXTERNAL_STRUCTURE", DataType.Number);
                    attr.Precision = 10;
                    attr.Scale = 0;
                    attr.Caption = GetString("attrFID_EXTERNAL_STRUCTURECaption");
                    attr.Description = GetString("attrFID_EXTERNAL_STRUCTUREDescription");
                    fc.Attributes.Add(attr);
                }
                if (!fc.Attributes.Contains("FID_STRUCTURE"))
                {
                    attr = new Attribute(fc, "FID_STRUCTURE", DataType.Number);
                    attr.Precision = 10;
                    attr.Scale = 0;
                    attr.Caption = GetString("attrFID_STRUCTURECaption");
                    attr.Description = GetString("attrFID_STRUCTUREDescription");
                    fc.Attributes.Add(attr);
                }
            }

            //OPSTWR FC
            this.AddFeatureClass("Structural", "EL_INTERMEDIATE_STRUCTURE",
                    GetString("fcEL_INTERMEDIATE_STRUCTURE"), FeatureClassType.Point);

            // Fetched by name after AddFeatureClass so its attribute list can be checked; if the
            // class already existed, only the columns it lacks are added below.
            FeatureClass intermediateStructureFC = this.TBConnection.FeatureClasses.Get("EL_INTERMEDIATE_STRUCTURE");
            //Add Attributes
            if (!intermediateStructureFC.Attributes.Contains("CADASTRAL_INFO"))
            {
                attr = new Attribute(intermediateStructureFC, "CADASTRAL_INFO", DataType.Varchar2);
                // Short text columns here use length 255; NARRATIVE below is the one longer text
                // column at 2000.
                attr.Length = 255;
                attr.Caption = GetString("attrCADASTRAL_INFOCaption");
                attr.Description = GetString("attrCADASTRAL_INFODescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("DATE_ACQUIRED"))
            {
                // Date columns take no precision, scale or length settings.
                attr = new Attribute(intermediateStructureFC, "DATE_ACQUIRED", DataType.Date);
                attr.Caption = GetString("attrDATE_ACQUIREDCaption");
                attr.Description = GetString("attrDATE_ACQUIREDDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("DATE_CREATION"))
            {
                attr = new Attribute(intermediateStructureFC, "DATE_CREATION", DataType.Date);
                attr.Caption = GetString("attrDATE_CREATIONCaption");
                attr.Description = GetString("attrDATE_CREATIONDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("DATE_INSTALLATION"))
            {
                attr = new Attribute(intermediateStructureFC, "DATE_INSTALLATION", DataType.Date);
                attr.Caption = GetString("attrDATE_INSTALLATIONCaption");
                attr.Description = GetString("attrDATE_INSTALLATIONDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }

            if (!intermediateStructureFC.Attributes.Contains("DATE_STARTUP"))
            {
                attr = new Attribute(intermediateStructureFC, "DATE_STARTUP", DataType.Date);
                attr.Caption = GetString("attrDATE_STARTUPCaption");
                attr.Description = GetString("attrDATE_STARTUPDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("FID_LOCATION"))
            {
                attr = new Attribute(intermediateStructureFC, "FID_LOCATION", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = GetString("attrFID_LOCATIONCaption");
                attr.Description = GetString("attrFID_LOCATIONDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("FID_STRUCTURE"))
            {
                attr = new Attribute(intermediateStructureFC, "FID_STRUCTURE", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = GetString("attrFID_STRUCTURECaption");
                attr.Description = GetString("attrFID_STRUCTUREDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("ID_ACCURACY"))
            {
                attr = new Attribute(intermediateStructureFC, "ID_ACCURACY", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = GetString("attrID_ACCURACYCaption");
                attr.Description = GetString("attrID_ACCURACYDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("NAME_NUMBER"))
            {
                attr = new Attribute(intermediateStructureFC, "NAME_NUMBER", DataType.Varchar2);
                attr.Length = 255;
                attr.Caption = GetString("attrNAME_NUMBERCaption");
                attr.Description = GetString("attrNAME_NUMBERDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("NARRATIVE"))
            {
                attr = new Attribute(intermediateStructureFC, "NARRATIVE", DataType.Varchar2);
                // 2000 characters for free-form narrative text, versus 255 for the other text
                // columns.
                attr.Length = 2000;
                attr.Caption = GetString("attrNARRATIVECaption");
                attr.Description = GetString("attrNARRATIVEDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }
            if (!intermediateStructureFC.Attributes.Contains("USER_FLAG"))
            {
                attr = new Attribute(intermediateStructureFC, "USER_FLAG", DataType.Varchar2);
                attr.Length = 255;
                attr.Caption = GetString("attrUSER_FLAGCaption");
                attr.Description = GetString("attrUSER_FLAGDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }

            if (!intermediateStructureFC.Attributes.Contains("HOR"))
            {
                attr = new Attribute(intermediateStructureFC, "HOR", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = GetString("attrHORCaption");
                attr.Description = GetString("attrHORDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }

            if (!intermediateStructureFC.Attributes.Contains("VER"))
            {
                attr = new Attribute(intermediateStructureFC, "VER", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = GetString("attrVERCaption");
                attr.Description = GetString("attrVERDescription");
                intermediateStructureFC.Attributes.Add(attr);
            }

            // A single message covers all columns of the new class, sent whether or not any were
            // actually added.
            this.SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, intermediateStructureFC.Caption);
            //Add OPSTWR to Logical Topology
            global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology = this.TBConnection.Topologies["Structural"] as global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
            // The as cast yields null when the Structural topology is not a LogicalTopology; then
            // topology registration is skipped but the relations below are still added.
            if (logicalTopology != null)
            {
                // The segment class is the only class the new structure is allowed to connect to
                // in this topology.
                FeatureClass primarySegment = this.TBConnection.FeatureClasses.Get("EL_SEGMENT");
                // The Maintainance object is disposed when the block ends, after both topology
                // changes are made.
                using (Maintainance maintainance = new Maintainance(this.TBConnection))
                {
                    // Wraps the new class in the topology info type that
                    // AddOrUpdateTopologyFeatureClassInfos expects.
                    Maintainance.SimpleTopologyFeatureClassInfo fcInfo = new Maintainance.SimpleTopologyFeatureClassInfo(intermediateStructureFC);
                    // The method takes a list, so the single class info is passed as a one-element
                    // list.
                    maintainance.AddOrUpdateTopologyFeatureClassInfos(logicalTopology, new List<Maintainance.TopologyFeatureClassInfo>() {fcInfo});
                    // Registering the class alone does not let it connect; this call permits
                    // connections between the intermediate structure and EL_SEGMENT.
                    maintainance.AllowConnectionsBetweenFeatureClasses(logicalTopology, intermediateStructureFC, primarySegment);
                }
            }
            //Existing Relations of Struct Nodes to OPSTWR FC, add to OPSTWR
            foreach (FeatureClass fc in structuralNodeFCs)
            {
                // Only point-type structural nodes get a relation; line or polygon node classes
                // are skipped, and unlike the first loop EL_SEGMENT is not excluded by name here.
                if (fc.Type == FeatureClassType.Point)
                {
                    // Links EL_INTERMEDIATE_STRUCTURE.FID_STRUCTURE to the FID of each point node
                    // class, so one structure column can reference several node classes.
                    this.AddAttributeRelation("EL_INTERMEDIATE_STRUCTURE", "FID_STRUCTURE", fc.Name, "FID", "N");
                }
            }
            //OPSTWR to LOCATION
            this.AddAttributeRelation("EL_INTERMEDIATE_STRUCTURE", "FID_LOCATION", "EL_LOCATION", "FID", "N");
            //OPSTWR to ACCURACY_TBD
            this.AddRelationToDomain("EL_ACCURACY_TBD", "EL_INTERMEDIATE_STRUCTURE", "ID_ACCURACY");
            // Looks up every relation defined on the EL_FUSE_BANK table's FID_EXTERNAL_STRUCTURE
            // column.
            var relation = this.TBConnection.Relations["EL_FUSE_BANK", "FID_EXTERNAL_STRUCTURE"];
            foreach (Relation r in relation)
            {
                // Each relation is removed by its parent and child table and column names, which
                // leaves no relation pointing at the column before it is dropped.
                RemoveRelation(r.ParentTableName, r.ParentColumnName, r.ChildTableName, r.ChildColumnName);
            }
            // Dropping the column comes last, after its relations are gone.
            DropColumn("EL_FUSE_BANK", "FID_EXTERNAL_STRUCTURE");
        }
        #endregion
    }
}
