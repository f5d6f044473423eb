/*
 * Moves the document structure to 2.0.16. It edits the EL_STR logical topology, adds an
 * intermediate-structure point class with its utility, attributes and relations, and widens
 * existing structural and electrical classes. UpdateStructure runs the steps in a fixed sequence:
 * RemoveTopologyLinks first deletes the topology matrix entries joining EL_SEGMENT with four
 * toponode classes, then the new class is created and looked up again to receive attributes, and
 * relations and domains are attached only after the columns they use have been added. Every
 * attribute addition checks Contains first, so a column already present is left untouched.
 * GetString supplies localized captions and descriptions to all these steps from one lazily
 * created resource manager, and the last step strips FID_EXTERNAL_STRUCTURE and its relations from
 * EL_FUSE_BANK.
 */
using System;
using System.Resources;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Update step described by Version, Commentary and UpdateCondition and carried out by
    /// UpdateStructure; UpdateCondition is constant true, so the step does not gate itself on the
    /// current structure.
    /// </summary>
    public class Version20016 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Null until the first GetString call creates it; every later lookup in this instance
        /// reuses the same manager.
        /// </summary>
        private ResourceManager _resourcesManager;
        /// <summary>
        /// Column name used twice below: first added to every electrical feature class that lacks
        /// it, then removed, with its relations, from EL_FUSE_BANK.
        /// </summary>
        private const string ATTR_FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";

        /// <summary>
        /// Returns document structure version number
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                // Version 2.0.16 is the number this step is registered under among the structure
                // update versions.
                return new VersionNumber(2, 0, 16);
            }
        }

        /// <summary>
        /// Returns version commentary
        /// </summary>
        public override string Commentary
        {
            get
            {
                return ElectricCE.Properties.Resources.Version20016Description;
            }
        }

        /// <summary>
        /// Returns true.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the string corresponding to an english name name (used to identify the object whose string is retrieved)
        /// </summary>
        /// <param name="englishName">English name of the base object we get the string from</param>
        /// <returns></returns>
        private string GetString(string englishName)
        {
            // The manager is built only when the first caption or description is actually needed.
            if (_resourcesManager == null)
            {
                Type currentType = this.GetType();
                // The base name is the runtime type's namespace plus ".DBResources", searched in
                // that type's assembly; because GetType() is used, a subclass in another namespace
                // would look for a different resource set.
                _resourcesManager = new ResourceManager(currentType.Namespace + ".DBResources", currentType.Assembly);
            }
            // The lookup uses the culture set on the module's Resources class rather than the
            // thread's; for a key missing from the resource set ResourceManager.GetString returns
            // null, which would then be stored as the caption or description.
            return _resourcesManager.GetString(englishName, ElectricCE.Properties.Resources.Culture);
        }

        /// <summary>
        /// Updates structure
        /// </summary>
        public override void UpdateStructure()
        {
            // Fetched at the start but used only near the end, to list the electrical feature
            // classes that receive FID_EXTERNAL_STRUCTURE and FID_STRUCTURE.
            ElectricHelper electricHelper = ElectricHelper.GetInstance(TBConnection);
            var elSegmentFeatureClassName = "EL_SEGMENT";
            // Toponode classes whose EL_STR matrix entries with EL_SEGMENT are deleted;
            // RemoveTopologyLinks looks each name up as a feature class and reads its ID from the
            // result.
            var toponodeFeatureClasses = new string[]
            {
                "EL_ANCHOR",
                "EL_ANTENNA",
                "EL_ARRESTOR",
                "EL_WARNING_LIGHT"
            };
            // Runs before anything is added, on the topology as it stands; if EL_SEGMENT or all
            // four toponode classes lack a feature split in EL_STR, nothing is removed.
            RemoveTopologyLinks(elSegmentFeatureClassName, toponodeFeatureClasses);

            // add EL_INTERMEDIATE_STRUCTURE feature class
            AddFeatureClass("Structural",
                            "EL_INTERMEDIATE_STRUCTURE",
                            GetString("fcEL_INTERMEDIATE_STRUCTURE"),
                            FeatureClassType.Point);

            // add EL_STR spatial utility
            string [] pointFcNames = new string [] {"EL_INTERMEDIATE_STRUCTURE"};
            // One point class and one line class, passed to CreateUtility below.
            string [] lineFcNames = new string [] {"EL_SEGMENT"};

            // Creates the EL_STR utility over EL_SEGMENT and EL_INTERMEDIATE_STRUCTURE; it is
            // called after AddFeatureClass, so the intermediate-structure class named in
            // pointFcNames is already defined.
            CreateUtility("EL_STR", "EL_STR_POINT", lineFcNames, "EL_STR_LINE", pointFcNames, 0.001, "EL_STR", true);
            
            // add attributes for EL_INTERMEDIATE_STRUCTURE feature class 
            Autodesk.Map.IM.Data.Attribute attribute;
            // Looked up again by name after AddFeatureClass so the attribute blocks below work on
            // the stored feature class.
            FeatureClass elIntermediateStructureFeatureClass = TBConnection.FeatureClasses.Get("EL_INTERMEDIATE_STRUCTURE");

            // Each block adds its column only when missing, so rerunning on a structure that
            // already has some of them adds just the rest; an existing column keeps its type and
            // captions.
            if (!elIntermediateStructureFeatureClass.Attributes.Contains("CADASTRAL_INFO"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "CADASTRAL_INFO", DataType.Varchar2);
                // Text columns are Varchar2 of 255 characters, except NARRATIVE at 2000.
                attribute.Length = 255;
                // Caption and description come from resource keys built as attr plus the column
                // name plus Caption or Description, e.g. attrCADASTRAL_INFOCaption.
                attribute.Caption = GetString("attrCADASTRAL_INFOCaption");
                attribute.Description = GetString("attrCADASTRAL_INFODescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("DATE_ACQUIRED"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "DATE_ACQUIRED", DataType.Date);
                attribute.Caption = GetString("attrDATE_ACQUIREDCaption");
                attribute.Description = GetString("attrDATE_ACQUIREDDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("DATE_CREATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "DATE_CREATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_CREATIONCaption");
                attribute.Description = GetString("attrDATE_CREATIONDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("DATE_INSTALLATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "DATE_INSTALLATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_INSTALLATIONCaption");
                attribute.Description = GetString("attrDATE_INSTALLATIONDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("DATE_STARTUP"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "DATE_STARTUP", DataType.Date);
                attribute.Caption = GetString("attrDATE_STARTUPCaption");
                attribute.Description = GetString("attrDATE_STARTUPDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("FID_LOCATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "FID_LOCATION", DataType.Number);
                // Numeric ID columns use precision 10 and scale 0, i.e. whole numbers of up to ten
                // digits with no fractional part.
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrFID_LOCATIONCaption");
                attribute.Description = GetString("attrFID_LOCATIONDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("FID_STRUCTURE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "FID_STRUCTURE", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrFID_STRUCTURECaption");
                attribute.Description = GetString("attrFID_STRUCTUREDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("ID_ACCURACY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "ID_ACCURACY", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_ACCURACYCaption");
                attribute.Description = GetString("attrID_ACCURACYDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("NAME_NUMBER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "NAME_NUMBER", DataType.Varchar2);
                attribute.Length = 255;
                attribute.Caption = GetString("attrNAME_NUMBERCaption");
                attribute.Description = GetString("attrNAME_NUMBERDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);                
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("NARRATIVE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "NARRATIVE", DataType.Varchar2);
                attribute.Length = 2000;
                attribute.Caption = GetString("attrNARRATIVECaption");
                attribute.Description = GetString("attrNARRATIVEDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);                
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("USER_FLAG"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "USER_FLAG", DataType.Varchar2);
                attribute.Length = 255;
                attribute.Caption = GetString("attrUSER_FLAGCaption");
                attribute.Description = GetString("attrUSER_FLAGDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);                
            }

            // HOR and VER get the same definition used later for the structural classes, so all
            // these classes share one column shape.
            if (!elIntermediateStructureFeatureClass.Attributes.Contains("HOR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "HOR", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrHORCaption");
                attribute.Description = GetString("attrHORDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            if (!elIntermediateStructureFeatureClass.Attributes.Contains("VER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(elIntermediateStructureFeatureClass, "VER", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrVERCaption");
                attribute.Description = GetString("attrVERDescription");
                elIntermediateStructureFeatureClass.Attributes.Add(attribute);
            }

            // Reported once for the class after all its blocks, whether or not any column was
            // actually added.
            SendUpdateInfoMessage(ElectricCE.Properties.Resources.AttributesForFeatureClassAdded, elIntermediateStructureFeatureClass.Caption);

            // relate intermediate structure to the structural node feature classes
            System.Collections.Generic.IList<FeatureClass> structureFcList = Autodesk.Map.IM.Modules.Electric.Common.API.StructuralNode.GetStructuralNodeFeatureClasses(TBConnection);

            // FID_STRUCTURE gets one relation to the FID of each structural node class, so one
            // child column points at several parent classes; with three structural classes, three
            // relations are added.
            foreach (FeatureClass elFeatureClass in structureFcList)
            {
                AddAttributeRelation("EL_INTERMEDIATE_STRUCTURE", "FID_STRUCTURE", elFeatureClass.Name, "FID", "N");
            }

            // FID_LOCATION and ID_ACCURACY are related only after both columns were created above.
            AddAttributeRelation("EL_INTERMEDIATE_STRUCTURE", "FID_LOCATION", "EL_LOCATION", "FID", "N");
            
            // ID_ACCURACY is bound to the EL_ACCURACY_TBD domain.
            AddRelationToDomain("EL_ACCURACY_TBD", "EL_INTERMEDIATE_STRUCTURE", "ID_ACCURACY");

            //add attributes for all structural FeatureClasses
            foreach (FeatureClass structureFeatureClass in structureFcList)
            {
                // add HOR and VER attributes for all structural feature classes except the segment
                if (!structureFeatureClass.Name.Equals("EL_SEGMENT",StringComparison.Ordinal))
                {
                    // EL_SEGMENT is excluded by an exact, case-sensitive name match; every other
                    // structural class gets HOR and VER if missing, and if
                    // EL_INTERMEDIATE_STRUCTURE is in this list its columns already exist and are
                    // skipped.
                    if (!structureFeatureClass.Attributes.Contains("HOR"))
                    {
                        attribute = new Autodesk.Map.IM.Data.Attribute(structureFeatureClass, "HOR", DataType.Number);
                        attribute.Precision = 10;
                        attribute.Scale = 0;
                        attribute.Caption = GetString("attrHORCaption");
                        attribute.Description = GetString("attrHORDescription");
                        structureFeatureClass.Attributes.Add(attribute);
                    }

                    if (!structureFeatureClass.Attributes.Contains("VER"))
                    {
                        attribute = new Autodesk.Map.IM.Data.Attribute(structureFeatureClass, "VER", DataType.Number);
                        attribute.Precision = 10;
                        attribute.Scale = 0;
                        attribute.Caption = GetString("attrVERCaption");
                        attribute.Description = GetString("attrVERDescription");
                        structureFeatureClass.Attributes.Add(attribute);
                    }

                    // Sent once per non-segment structural class, so EL_SEGMENT produces no
                    // message.
                    SendUpdateInfoMessage(ElectricCE.Properties.Resources.AttributesForFeatureClassAdded, structureFeatureClass.Caption);
                }
            }

            // Add FID_EXTERNAL_STRUCTURE and FID_STRUCTURE attributes to all electrical FeatureClasses
            System.Collections.Generic.IList<FeatureClass> electricalFeatureClasses = electricHelper.GetElectricalFeatureClasses();

            // Every class returned by GetElectricalFeatureClasses gets both columns when missing,
            // each a whole number of up to ten digits with the shared caption resources.
            foreach (FeatureClass elFeatureClass in electricalFeatureClasses)
            {
                if (!elFeatureClass.Attributes.Contains(ATTR_FID_EXTERNAL_STRUCTURE))
                {
                    Autodesk.Map.IM.Data.Attribute elFeederFidExternalStructureAtrr = new Autodesk.Map.IM.Data.Attribute(elFeatureClass,
                        ATTR_FID_EXTERNAL_STRUCTURE, DataType.Number);
                    elFeederFidExternalStructureAtrr.Precision = 10;
                    elFeederFidExternalStructureAtrr.Scale = 0;

                    elFeederFidExternalStructureAtrr.Caption = GetString("attrFID_EXTERNAL_STRUCTURECaption");
                    elFeederFidExternalStructureAtrr.Description = GetString("attrFID_EXTERNAL_STRUCTUREDescription");                    

                    elFeatureClass.Attributes.Add(elFeederFidExternalStructureAtrr);
                }

                // FID_STRUCTURE here has the same precision, scale and resources as on
                // EL_INTERMEDIATE_STRUCTURE.
                if (!elFeatureClass.Attributes.Contains("FID_STRUCTURE"))
                {
                    Autodesk.Map.IM.Data.Attribute elFidStructureAtrr = new Autodesk.Map.IM.Data.Attribute(elFeatureClass,
                        "FID_STRUCTURE", DataType.Number);
                    elFidStructureAtrr.Precision = 10;
                    elFidStructureAtrr.Scale = 0;

                    elFidStructureAtrr.Caption = GetString("attrFID_STRUCTURECaption");
                    elFidStructureAtrr.Description = GetString("attrFID_STRUCTUREDescription");

                    elFeatureClass.Attributes.Add(elFidStructureAtrr);
                }
            }

            // remove ATTR_FID_EXTERNAL_STRUCTURE and its relations from EL_FUSE_BANK
            System.Collections.Generic.List<Relation> elFuseBankRelations = TBConnection.Relations["EL_FUSE_BANK",ATTR_FID_EXTERNAL_STRUCTURE];

            // Each relation recorded on EL_FUSE_BANK.FID_EXTERNAL_STRUCTURE is removed by its
            // parent and child table and column names; with an empty list the code goes straight
            // to the column drop.
            foreach (Relation relation in elFuseBankRelations)
            {
                RemoveRelation(relation.ParentTableName, relation.ParentColumnName, relation.ChildTableName, relation.ChildColumnName);
            }

            // Runs after the loop that adds FID_EXTERNAL_STRUCTURE to electrical classes, so if
            // EL_FUSE_BANK is one of them it still ends this update without the column; relations
            // are removed first so none names the column when it is dropped.
            DropColumn("EL_FUSE_BANK", ATTR_FID_EXTERNAL_STRUCTURE);
        }
        
        /// <summary>
        /// Deletes from the EL_STR logical topology's matrix the entries linking the first class's
        /// feature split with any feature split of the second classes, in either direction. Splits
        /// are matched by class ID written as text, because a split stores its class in
        /// AttributeValue: for a class with ID 42 the code looks for "42". Returns without change
        /// when no split matches the first class or none matches the second classes.
        /// </summary>
        private void RemoveTopologyLinks(string firstFeatureClassName, string [] secondFeatureClassNames)
        {
            Data.Doc.Topologies.LogicalTopology elStrTopology = (Data.Doc.Topologies.LogicalTopology) TBConnection.Topologies.Get("EL_STR");
            FeatureClass firstFeatureClass = TBConnection.FeatureClasses.Get(firstFeatureClassName);
            // InvariantCulture keeps the ID text free of culture formatting so the ordinal
            // comparison below matches the stored value.
            string firstFeatureClassId = firstFeatureClass.ID.ToString(CultureInfo.InvariantCulture);
            
            // Each name is resolved to its class ID text, keeping the given order.
            var secondFeatureClassIds = new System.Collections.Generic.List<string>(secondFeatureClassNames.Length);
            foreach (var scName in secondFeatureClassNames)
            {
                var scFeatureClass = TBConnection.FeatureClasses.Get(scName);
                secondFeatureClassIds.Add(scFeatureClass.ID.ToString(CultureInfo.InvariantCulture));
            }
        
            // Holds the first class's split and the distinct split IDs of the second classes.
            TopologyFcSplit firstFcSplit = null;
            var secondIds = new System.Collections.Generic.List<long>(secondFeatureClassIds.Count);
            
            foreach (var topologyDef in elStrTopology.TopologyDefs)
            {
                // Only definitions of type Feature are searched; other definition types are
                // ignored.
                if (topologyDef.DefType == TopologyDef.DefTypeEnum.Feature)
                {
                    foreach (var fcSplit in topologyDef.TopologyFcSplitList)
                    {
                        // If several feature splits carry the first class's ID, the last one seen
                        // is kept.
                        if (string.Equals(fcSplit.AttributeValue, firstFeatureClassId, StringComparison.Ordinal))
                        {
                            firstFcSplit = fcSplit;
                        }
                        if (secondFeatureClassIds.Contains(fcSplit.AttributeValue))
                        {
                            // Splits without an ID are skipped and repeated IDs are stored once,
                            // so two definitions sharing a split ID give one entry.
                            if (fcSplit.ID != null && !secondIds.Contains(fcSplit.ID.Value))
                            {
                                secondIds.Add(fcSplit.ID.Value);
                            }
                        }
                    }
                }
            }

            // Without a split on both sides there is no pair to unlink, so the topology is left as
            // is.
            if (firstFcSplit == null || secondIds.Count == 0)
            {
                return;
            }

            var matrixesToRemove = new System.Collections.Generic.List<Autodesk.Map.IM.Data.Doc.Topologies.TopologyMatrix>();
            
            foreach (var topologyMatrix in elStrTopology.TopologyMatrix)
            {
                // && binds tighter than ||, so an entry matches when it runs from the first split
                // to any second split or from any second split to the first; with first split ID 5
                // and second IDs {7, 9}, entries 5→7 and 9→5 match but 7→9 does not.
                if (topologyMatrix.FromId == firstFcSplit.ID && secondIds.Contains(topologyMatrix.ToId) ||
                    secondIds.Contains(topologyMatrix.FromId) && topologyMatrix.ToId == firstFcSplit.ID)
                {
                    matrixesToRemove.Add(topologyMatrix);
                }
            }

            // Removal happens in a second pass so the matrix collection is not changed while it is
            // being enumerated above.
            foreach (var matrix in matrixesToRemove)
            {
                elStrTopology.TopologyMatrix.Remove(matrix);
            }
        }
    }
}
