/*
 * Upgrades a wastewater document's data model to structure version 4.0.1. It runs in a fixed
 * order: it re-parents the feature classes of an "Import" topic under an "Exchange" topic, then
 * adds two attribute feature classes, eleven domain tables and many domain entries. Next it adds
 * any absent attributes to existing feature classes and links attributes to domains or to other
 * feature classes. Captions and descriptions come from the GetString helper, which lazily builds a
 * single ResourceManager shared by every lookup. The order matters: each table, class or attribute
 * has to exist before later steps add entries to it or relate it.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    [StructureUpdateDocument(StructureUpdateDocumentType.None)]
    public class Version40001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Cached resource manager for the DBResources table of localized captions. It stays null
        /// until the first GetString call creates it, and every later call reuses it, so the
        /// resource set is not located again for each of the many lookups in UpdateStructure.
        /// </summary>
        private System.Resources.ResourceManager _resourcesManager;

        /// <summary>
        /// Structure version this step brings the document to. A new VersionNumber(4, 0, 1) is
        /// built on every read, so callers never share one instance.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 1); }
        }

        /// <summary>
        /// Human-readable description of this update. It is read from the module's own
        /// Properties.Resources, not from the DBResources table that GetString uses, so its text
        /// and its translations are kept in a different resource file.
        /// </summary>
        public override string Commentary
        {
            get { return Modules.WasteWater.Properties.Resources.Version40001Description; }
        }

        /// <summary>
        /// Always returns true, so this class adds no run condition of its own beyond what the
        /// update framework decides from the version number.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Looks up a localized caption or description by its English resource key, such as
        /// "topicEXCHANGE", "fcWW_EXPORT" or "attrHEIGHTCaption". The first call creates the
        /// ResourceManager. Every call then asks it for the key in the culture held by
        /// Properties.Resources.Culture. Under standard ResourceManager behaviour an unknown key
        /// yields null, and a resource set that cannot be found for the culture or its neutral
        /// fallback raises MissingManifestResourceException.
        /// </summary>
        private string GetString(string englishName)
        {
            // Lazy creation: the manager is built on first use and kept in the field for all later
            // lookups.
            if (_resourcesManager == null)
                _resourcesManager = new System.Resources.ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", GetType().Assembly);

            // Properties.Resources.Culture is passed so that these strings follow the same culture
            // override as the module's other resources. When that property is null,
            // ResourceManager falls back to the current UI culture, and keys absent for a specific
            // culture fall back to the neutral resources.
            var result = _resourcesManager.GetString(englishName, Modules.WasteWater.Properties.Resources.Culture);
            return result;
        }
        /// <summary>
        /// Applies the whole schema change in one pass. Topics are handled first, then new feature
        /// classes, then domain tables and their entries, then attributes on each affected feature
        /// class, and finally the relations that tie those attributes to domains or to other
        /// classes. Later steps look up by name the objects that earlier steps create, so
        /// reordering the sections can leave a lookup with nothing to find.
        /// </summary>
        public override void UpdateStructure()
        {
            // Both topics are looked up by name. The code treats a null result as "this topic is
            // not in the document".
            Topic oldTopic = TBConnection.Topics["Import"];
            var newTopic = TBConnection.Topics["Exchange"];

            // The Exchange topic is created only when it is absent, so a document that already has
            // it keeps the existing topic. Its caption comes from the topicEXCHANGE resource.
            if (newTopic == null)
                newTopic = this.AddTopic("Exchange", GetString("topicEXCHANGE"));

            // The move happens only when an Import topic exists. A document without one skips
            // straight to adding the new feature classes.
            if (oldTopic != null)
            {
                // Each feature class of the old topic is pointed at the new topic's ID and written
                // back with Update. Setting ParentTopicID alone changes only the in-memory object,
                // so the Update call is what records the move.
                foreach (FeatureClass featureClass in oldTopic.FeatureClasses)
                {
                    featureClass.ParentTopicID = newTopic.ID;
                    featureClass.Update();
                }

                // The Import topic is deleted only after all of its feature classes have been
                // re-parented. That way the delete removes a topic that no longer owns any of
                // them.
                TBConnection.Topics.Delete(oldTopic);
            }

            // Two attribute-type feature classes are added. WW_CONSTRUCTION_PART goes under the
            // Site topic, which this method expects to exist already. WW_EXPORT goes under
            // Exchange, which is guaranteed to exist at this point by the steps above. Both must
            // be present before their attribute regions further down fetch them by name.
            this.AddFeatureClass("Site", "WW_CONSTRUCTION_PART", GetString("fcWW_CONSTRUCTION_PART"), FeatureClassType.Attribute);
            this.AddFeatureClass("Exchange", "WW_EXPORT", GetString("fcWW_EXPORT"), FeatureClassType.Attribute);

            // These eleven domain tables are created before any AddDomainEntry call that targets
            // them, so the entries for ambient air, construction shape, water protection and the
            // rest have a table to go into.
            this.AddDomainTable("WW_AMBIENT_AIR_TBD", GetString("domainWW_AMBIENT_AIR_TBD"));
            this.AddDomainTable("WW_CONSTRUCTION_SHAPE_TBD", GetString("domainWW_CONSTRUCTION_SHAPE_TBD"));
            this.AddDomainTable("WW_TRAFFIC_SITUATION_TBD", GetString("domainWW_TRAFFIC_SITUATION_TBD"));
            this.AddDomainTable("WW_WATER_PROTECTION_TBD", GetString("domainWW_WATER_PROTECTION_TBD"));
            this.AddDomainTable("WW_GROUNDWATER_TBD", GetString("domainWW_GROUNDWATER_TBD"));
            this.AddDomainTable("WW_FLOODPLAIN_TBD", GetString("domainWW_FLOODPLAIN_TBD"));
            this.AddDomainTable("WW_DATA_ORIGIN_TBD", GetString("domainWW_DATA_ORIGIN_TBD"));
            this.AddDomainTable("WW_MHOLE_TRAFFIC_STATE_TBD", GetString("domainWW_MHOLE_TRAFFIC_STATE_TBD"));
            this.AddDomainTable("WW_PHOTOSTORAGEMEDIUM_TBD", GetString("domainWW_PHOTOSTORAGEMEDIUM_TBD"));
            this.AddDomainTable("WW_PREEVALUATION_TBD", GetString("domainWW_PREEVALUATION_TBD"));
            this.AddDomainTable("WW_STRUCTURAL_PART_TBD", GetString("domainWW_STRUCTURAL_PART_TBD"));

            // Each entry takes the table name, a numeric ID, a localized value, a short code, a
            // localized description and a true flag. The resource keys follow the pattern
            // "domainValue" + table + "_" + ID, with "Description" appended for the description.
            // For example, ID 2 of WW_AMBIENT_AIR_TBD reads "domainValueWW_AMBIENT_AIR_TBD_2" and
            // "domainValueWW_AMBIENT_AIR_TBD_2Description" and gets the code "A".
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 2, GetString("domainValueWW_AMBIENT_AIR_TBD_2"), "A", GetString("domainValueWW_AMBIENT_AIR_TBD_2Description"), true);
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 3, GetString("domainValueWW_AMBIENT_AIR_TBD_3"), "B", GetString("domainValueWW_AMBIENT_AIR_TBD_3Description"), true);
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 4, GetString("domainValueWW_AMBIENT_AIR_TBD_4"), "C", GetString("domainValueWW_AMBIENT_AIR_TBD_4Description"), true);
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 5, GetString("domainValueWW_AMBIENT_AIR_TBD_5"), "D", GetString("domainValueWW_AMBIENT_AIR_TBD_5Description"), true);
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 6, GetString("domainValueWW_AMBIENT_AIR_TBD_6"), "E", GetString("domainValueWW_AMBIENT_AIR_TBD_6Description"), true);
            // ID 10000 sits well above the consecutive run 2..6. Here it carries the code "Z", and
            // several other tables below also put an entry at 10000.
            this.AddDomainEntry("WW_AMBIENT_AIR_TBD", 10000, GetString("domainValueWW_AMBIENT_AIR_TBD_10000"), "Z", GetString("domainValueWW_AMBIENT_AIR_TBD_10000Description"), true);
            // WW_CALCULATION_PROCEDURE_TBD, WW_CHANNEL_SHAPE_TBD, WW_COATING_TBD and several
            // tables that follow are not among the eleven created above. These calls add entries
            // to tables that must already be in the document.
            this.AddDomainEntry("WW_CALCULATION_PROCEDURE_TBD", 9, GetString("domainValueWW_CALCULATION_PROCEDURE_TBD_9"), "9", GetString("domainValueWW_CALCULATION_PROCEDURE_TBD_9Description"), true);
            // WW_CHANNEL_SHAPE_TBD receives IDs 10, 11 and 12 with codes E, Q and R. The same
            // three ID/code pairs are given to WW_CONSTRUCTION_SHAPE_TBD a few lines further down.
            this.AddDomainEntry("WW_CHANNEL_SHAPE_TBD", 10, GetString("domainValueWW_CHANNEL_SHAPE_TBD_10"), "E", GetString("domainValueWW_CHANNEL_SHAPE_TBD_10Description"), true);
            this.AddDomainEntry("WW_CHANNEL_SHAPE_TBD", 11, GetString("domainValueWW_CHANNEL_SHAPE_TBD_11"), "Q", GetString("domainValueWW_CHANNEL_SHAPE_TBD_11Description"), true);
            this.AddDomainEntry("WW_CHANNEL_SHAPE_TBD", 12, GetString("domainValueWW_CHANNEL_SHAPE_TBD_12"), "R", GetString("domainValueWW_CHANNEL_SHAPE_TBD_12Description"), true);
            // WW_COATING_TBD receives IDs 21 and 22 with codes A and B.
            this.AddDomainEntry("WW_COATING_TBD", 21, GetString("domainValueWW_COATING_TBD_21"), "A", GetString("domainValueWW_COATING_TBD_21Description"), true);
            this.AddDomainEntry("WW_COATING_TBD", 22, GetString("domainValueWW_COATING_TBD_22"), "B", GetString("domainValueWW_COATING_TBD_22Description"), true);
            // The new WW_CONSTRUCTION_SHAPE_TBD table gets IDs 10, 11 and 12 plus 10000 with code
            // Z. WW_CONSTRUCTION_PART's ID_CONSTRUCTION_SHAPE attribute is linked to this table at
            // the end of the method.
            this.AddDomainEntry("WW_CONSTRUCTION_SHAPE_TBD", 10, GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_10"), "E", GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_10Description"), true);
            this.AddDomainEntry("WW_CONSTRUCTION_SHAPE_TBD", 11, GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_11"), "Q", GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_11Description"), true);
            this.AddDomainEntry("WW_CONSTRUCTION_SHAPE_TBD", 12, GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_12"), "R", GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_12Description"), true);
            this.AddDomainEntry("WW_CONSTRUCTION_SHAPE_TBD", 10000, GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_10000"), "Z", GetString("domainValueWW_CONSTRUCTION_SHAPE_TBD_10000Description"), true);
            // WW_COVER_MAT_TBD gains IDs 39 to 43. Codes may be more than one character, as in
            // "BT", "EIS" and "EPX".
            this.AddDomainEntry("WW_COVER_MAT_TBD", 39, GetString("domainValueWW_COVER_MAT_TBD_39"), "BT", GetString("domainValueWW_COVER_MAT_TBD_39Description"), true);
            this.AddDomainEntry("WW_COVER_MAT_TBD", 40, GetString("domainValueWW_COVER_MAT_TBD_40"), "EIS", GetString("domainValueWW_COVER_MAT_TBD_40Description"), true);
            this.AddDomainEntry("WW_COVER_MAT_TBD", 41, GetString("domainValueWW_COVER_MAT_TBD_41"), "EPX", GetString("domainValueWW_COVER_MAT_TBD_41Description"), true);
            this.AddDomainEntry("WW_COVER_MAT_TBD", 42, GetString("domainValueWW_COVER_MAT_TBD_42"), "TF", GetString("domainValueWW_COVER_MAT_TBD_42Description"), true);
            this.AddDomainEntry("WW_COVER_MAT_TBD", 43, GetString("domainValueWW_COVER_MAT_TBD_43"), "ZM", GetString("domainValueWW_COVER_MAT_TBD_43Description"), true);
            // WW_COVER_SHAPE_TBD receives a single entry, ID 9 with code Q.
            this.AddDomainEntry("WW_COVER_SHAPE_TBD", 9, GetString("domainValueWW_COVER_SHAPE_TBD_9"), "Q", GetString("domainValueWW_COVER_SHAPE_TBD_9Description"), true);
            // WW_MATERIAL_TBD gains IDs 111 to 115. This table is later linked to ID_MATERIAL on
            // WW_CONSTRUCTION_PART and WW_SITE, and to ID_COATING_MATERIAL and
            // ID_MATERIAL_ENTRYAID on WW_MANHOLE, so these entries become selectable values for
            // all four attributes.
            this.AddDomainEntry("WW_MATERIAL_TBD", 111, GetString("domainValueWW_MATERIAL_TBD_111"), "BT", GetString("domainValueWW_MATERIAL_TBD_111Description"), true);
            this.AddDomainEntry("WW_MATERIAL_TBD", 112, GetString("domainValueWW_MATERIAL_TBD_112"), "EPX", GetString("domainValueWW_MATERIAL_TBD_112Description"), true);
            this.AddDomainEntry("WW_MATERIAL_TBD", 113, GetString("domainValueWW_MATERIAL_TBD_113"), "SB", GetString("domainValueWW_MATERIAL_TBD_113Description"), true);
            this.AddDomainEntry("WW_MATERIAL_TBD", 114, GetString("domainValueWW_MATERIAL_TBD_114"), "TF", GetString("domainValueWW_MATERIAL_TBD_114Description"), true);
            this.AddDomainEntry("WW_MATERIAL_TBD", 115, GetString("domainValueWW_MATERIAL_TBD_115"), "ZM", GetString("domainValueWW_MATERIAL_TBD_115Description"), true);
            // WW_HEIGHT_ACCURACY_TBD gets IDs 10 through 17, and each code is simply the ID
            // written as text, for example ID 13 with code "13". WW_FITTING.ID_HEIGHT_ACCURACY is
            // linked to this table at the end.
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 10, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_10"), "10", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_10Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 11, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_11"), "11", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_11Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 12, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_12"), "12", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_12Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 13, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_13"), "13", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_13Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 14, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_14"), "14", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_14Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 15, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_15"), "15", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_15Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 16, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_16"), "16", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_16Description"), true);
            this.AddDomainEntry("WW_HEIGHT_ACCURACY_TBD", 17, GetString("domainValueWW_HEIGHT_ACCURACY_TBD_17"), "17", GetString("domainValueWW_HEIGHT_ACCURACY_TBD_17Description"), true);
            // WW_HYDRAULIC_FUNCTION_TBD gains the consecutive IDs 16 to 21 with two-letter codes.
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 16, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_16"), "KM", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_16Description"), true);
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 17, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_17"), "KS", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_17Description"), true);
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 18, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_18"), "KR", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_18Description"), true);
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 19, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_19"), "DM", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_19Description"), true);
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 20, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_20"), "DS", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_20Description"), true);
            this.AddDomainEntry("WW_HYDRAULIC_FUNCTION_TBD", 21, GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_21"), "DR", GetString("domainValueWW_HYDRAULIC_FUNCTION_TBD_21Description"), true);
            // WW_MHOLE_ACCESS_AID_TBD gains IDs 12 and 13. Further down, ID_MATERIAL_ENTRYAID on
            // WW_MANHOLE is detached from this table and attached to WW_MATERIAL_TBD instead.
            this.AddDomainEntry("WW_MHOLE_ACCESS_AID_TBD", 12, GetString("domainValueWW_MHOLE_ACCESS_AID_TBD_12"), "SE1", GetString("domainValueWW_MHOLE_ACCESS_AID_TBD_12Description"), true);
            this.AddDomainEntry("WW_MHOLE_ACCESS_AID_TBD", 13, GetString("domainValueWW_MHOLE_ACCESS_AID_TBD_13"), "SE2", GetString("domainValueWW_MHOLE_ACCESS_AID_TBD_13Description"), true);
            // WW_MHOLE_OWNERSHIP_TBD gains IDs 4 to 6 with codes A, G and S. WW_OWNERSHIP_TBD gets
            // the same codes G and S a few lines below, but under IDs 5 and 6.
            this.AddDomainEntry("WW_MHOLE_OWNERSHIP_TBD", 4, GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_4"), "A", GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_4Description"), true);
            this.AddDomainEntry("WW_MHOLE_OWNERSHIP_TBD", 5, GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_5"), "G", GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_5Description"), true);
            this.AddDomainEntry("WW_MHOLE_OWNERSHIP_TBD", 6, GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_6"), "S", GetString("domainValueWW_MHOLE_OWNERSHIP_TBD_6Description"), true);
            // WW_MHOLE_SHAPE_TBD receives a single entry, ID 8 with code Q.
            this.AddDomainEntry("WW_MHOLE_SHAPE_TBD", 8, GetString("domainValueWW_MHOLE_SHAPE_TBD_8"), "Q", GetString("domainValueWW_MHOLE_SHAPE_TBD_8Description"), true);
            // The newly created WW_MHOLE_TRAFFIC_STATE_TBD is filled with IDs 1 to 16 and 10000.
            // Its ID 1 has code "u", while the later WW_TRAFFIC_SITUATION_TBD uses "0" for ID 1.
            // The code strings are set separately for each table even where the IDs match.
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 1, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_1"), "u", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_1Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 2, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_2"), "A", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_2Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 3, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_3"), "BA", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_3Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 4, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_4"), "BG", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_4Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 5, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_5"), "BO", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_5Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 6, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_6"), "F", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_6Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 7, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_7"), "GL", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_7Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 8, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_8"), "GS", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_8Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 9, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_9"), "GW", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_9Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 10, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_10"), "P", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_10Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 11, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_11"), "PS", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_11Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 12, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_12"), "PW", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_12Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 13, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_13"), "RW", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_13Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 14, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_14"), "W", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_14Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 15, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_15"), "Wb", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_15Description"), true);
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 16, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_16"), "Wu", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_16Description"), true);
            // This 10000 entry uses code "o". WW_TRAFFIC_SITUATION_TBD uses "Z" for its 10000
            // entry, so the same ID can map to different codes in different tables.
            this.AddDomainEntry("WW_MHOLE_TRAFFIC_STATE_TBD", 10000, GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_10000"), "o", GetString("domainValueWW_MHOLE_TRAFFIC_STATE_TBD_10000Description"), true);
            // WW_MHOLE_UTILISATION_TBD receives a single entry, ID 6 with code B.
            this.AddDomainEntry("WW_MHOLE_UTILISATION_TBD", 6, GetString("domainValueWW_MHOLE_UTILISATION_TBD_6"), "B", GetString("domainValueWW_MHOLE_UTILISATION_TBD_6Description"), true);
            // WW_MODELRAIN_TYPE_TBD gains IDs 7, 8 and 9, each with its ID written as text for the
            // code.
            this.AddDomainEntry("WW_MODELRAIN_TYPE_TBD", 7, GetString("domainValueWW_MODELRAIN_TYPE_TBD_7"), "7", GetString("domainValueWW_MODELRAIN_TYPE_TBD_7Description"), true);
            this.AddDomainEntry("WW_MODELRAIN_TYPE_TBD", 8, GetString("domainValueWW_MODELRAIN_TYPE_TBD_8"), "8", GetString("domainValueWW_MODELRAIN_TYPE_TBD_8Description"), true);
            this.AddDomainEntry("WW_MODELRAIN_TYPE_TBD", 9, GetString("domainValueWW_MODELRAIN_TYPE_TBD_9"), "9", GetString("domainValueWW_MODELRAIN_TYPE_TBD_9Description"), true);
            // WW_OWNERSHIP_TBD gains IDs 5 and 6 with codes G and S.
            this.AddDomainEntry("WW_OWNERSHIP_TBD", 5, GetString("domainValueWW_OWNERSHIP_TBD_5"), "G", GetString("domainValueWW_OWNERSHIP_TBD_5Description"), true);
            this.AddDomainEntry("WW_OWNERSHIP_TBD", 6, GetString("domainValueWW_OWNERSHIP_TBD_6"), "S", GetString("domainValueWW_OWNERSHIP_TBD_6Description"), true);
            // The new WW_PHOTOSTORAGEMEDIUM_TBD gets IDs 2, 3 and 10000. It is later linked to
            // WW_INSPECTION.ID_PHOTOSTORAGEMEDIUM, which is added in the WW_INSPECTION region.
            this.AddDomainEntry("WW_PHOTOSTORAGEMEDIUM_TBD", 2, GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_2"), "FOTO", GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_2Description"), true);
            this.AddDomainEntry("WW_PHOTOSTORAGEMEDIUM_TBD", 3, GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_3"), "DIGFOTO", GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_3Description"), true);
            this.AddDomainEntry("WW_PHOTOSTORAGEMEDIUM_TBD", 10000, GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_10000"), "o", GetString("domainValueWW_PHOTOSTORAGEMEDIUM_TBD_10000Description"), true);
            // WW_PROFILE_TBD gains IDs 19 and 20 with codes GR and MA.
            this.AddDomainEntry("WW_PROFILE_TBD", 19, GetString("domainValueWW_PROFILE_TBD_19"), "GR", GetString("domainValueWW_PROFILE_TBD_19Description"), true);
            this.AddDomainEntry("WW_PROFILE_TBD", 20, GetString("domainValueWW_PROFILE_TBD_20"), "MA", GetString("domainValueWW_PROFILE_TBD_20Description"), true);
            // The new WW_PREEVALUATION_TBD gets only ID 2 (code S) and ID 10000 (code o). It is
            // later linked to ID_PREEVALUATION on four classes: the two classification classes and
            // the two observation classes.
            this.AddDomainEntry("WW_PREEVALUATION_TBD", 2, GetString("domainValueWW_PREEVALUATION_TBD_2"), "S", GetString("domainValueWW_PREEVALUATION_TBD_2Description"), true);
            this.AddDomainEntry("WW_PREEVALUATION_TBD", 10000, GetString("domainValueWW_PREEVALUATION_TBD_10000"), "o", GetString("domainValueWW_PREEVALUATION_TBD_10000Description"), true);
            // WW_SITE_FUNCTION_TBD gains the consecutive IDs 2 through 27, which is 26 entries.
            // Every code starts with "Z".
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 2, GetString("domainValueWW_SITE_FUNCTION_TBD_2"), "ZABA", GetString("domainValueWW_SITE_FUNCTION_TBD_2Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 3, GetString("domainValueWW_SITE_FUNCTION_TBD_3"), "ZABI", GetString("domainValueWW_SITE_FUNCTION_TBD_3Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 4, GetString("domainValueWW_SITE_FUNCTION_TBD_4"), "ZABK", GetString("domainValueWW_SITE_FUNCTION_TBD_4Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 5, GetString("domainValueWW_SITE_FUNCTION_TBD_5"), "ZABS", GetString("domainValueWW_SITE_FUNCTION_TBD_5Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 6, GetString("domainValueWW_SITE_FUNCTION_TBD_6"), "ZABU", GetString("domainValueWW_SITE_FUNCTION_TBD_6Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 7, GetString("domainValueWW_SITE_FUNCTION_TBD_7"), "ZAL", GetString("domainValueWW_SITE_FUNCTION_TBD_7Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 8, GetString("domainValueWW_SITE_FUNCTION_TBD_8"), "ZASA", GetString("domainValueWW_SITE_FUNCTION_TBD_8Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 9, GetString("domainValueWW_SITE_FUNCTION_TBD_9"), "ZDUE", GetString("domainValueWW_SITE_FUNCTION_TBD_9Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 10, GetString("domainValueWW_SITE_FUNCTION_TBD_10"), "ZERD", GetString("domainValueWW_SITE_FUNCTION_TBD_10Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 11, GetString("domainValueWW_SITE_FUNCTION_TBD_11"), "ZEL", GetString("domainValueWW_SITE_FUNCTION_TBD_11Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 12, GetString("domainValueWW_SITE_FUNCTION_TBD_12"), "ZES", GetString("domainValueWW_SITE_FUNCTION_TBD_12Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 13, GetString("domainValueWW_SITE_FUNCTION_TBD_13"), "ZFS", GetString("domainValueWW_SITE_FUNCTION_TBD_13Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 14, GetString("domainValueWW_SITE_FUNCTION_TBD_14"), "ZHEB", GetString("domainValueWW_SITE_FUNCTION_TBD_14Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 15, GetString("domainValueWW_SITE_FUNCTION_TBD_15"), "ZKB", GetString("domainValueWW_SITE_FUNCTION_TBD_15Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 16, GetString("domainValueWW_SITE_FUNCTION_TBD_16"), "ZMS", GetString("domainValueWW_SITE_FUNCTION_TBD_16Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 17, GetString("domainValueWW_SITE_FUNCTION_TBD_17"), "ZPW", GetString("domainValueWW_SITE_FUNCTION_TBD_17Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 18, GetString("domainValueWW_SITE_FUNCTION_TBD_18"), "ZRKB", GetString("domainValueWW_SITE_FUNCTION_TBD_18Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 19, GetString("domainValueWW_SITE_FUNCTION_TBD_19"), "ZRRB", GetString("domainValueWW_SITE_FUNCTION_TBD_19Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 20, GetString("domainValueWW_SITE_FUNCTION_TBD_20"), "ZRUB", GetString("domainValueWW_SITE_FUNCTION_TBD_20Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 21, GetString("domainValueWW_SITE_FUNCTION_TBD_21"), "ZRUE", GetString("domainValueWW_SITE_FUNCTION_TBD_21Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 22, GetString("domainValueWW_SITE_FUNCTION_TBD_22"), "ZSA", GetString("domainValueWW_SITE_FUNCTION_TBD_22Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 23, GetString("domainValueWW_SITE_FUNCTION_TBD_23"), "ZSB", GetString("domainValueWW_SITE_FUNCTION_TBD_23Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 24, GetString("domainValueWW_SITE_FUNCTION_TBD_24"), "ZSS", GetString("domainValueWW_SITE_FUNCTION_TBD_24Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 25, GetString("domainValueWW_SITE_FUNCTION_TBD_25"), "ZVB", GetString("domainValueWW_SITE_FUNCTION_TBD_25Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 26, GetString("domainValueWW_SITE_FUNCTION_TBD_26"), "ZVT", GetString("domainValueWW_SITE_FUNCTION_TBD_26Description"), true);
            this.AddDomainEntry("WW_SITE_FUNCTION_TBD", 27, GetString("domainValueWW_SITE_FUNCTION_TBD_27"), "ZWS", GetString("domainValueWW_SITE_FUNCTION_TBD_27Description"), true);
            // The new WW_STRUCTURAL_PART_TBD gets IDs 2 to 11 and 10000. It is later linked to
            // ID_STRUCTURAL_PART on both WW_CONSTRUCTION_PART and WW_MANHOLE_OBSERVE, so these
            // values serve both attributes.
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 2, GetString("domainValueWW_STRUCTURAL_PART_TBD_2"), "A", GetString("domainValueWW_STRUCTURAL_PART_TBD_2Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 3, GetString("domainValueWW_STRUCTURAL_PART_TBD_3"), "AP", GetString("domainValueWW_STRUCTURAL_PART_TBD_3Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 4, GetString("domainValueWW_STRUCTURAL_PART_TBD_4"), "K1", GetString("domainValueWW_STRUCTURAL_PART_TBD_4Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 5, GetString("domainValueWW_STRUCTURAL_PART_TBD_5"), "K2", GetString("domainValueWW_STRUCTURAL_PART_TBD_5Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 6, GetString("domainValueWW_STRUCTURAL_PART_TBD_6"), "K3", GetString("domainValueWW_STRUCTURAL_PART_TBD_6Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 7, GetString("domainValueWW_STRUCTURAL_PART_TBD_7"), "SP", GetString("domainValueWW_STRUCTURAL_PART_TBD_7Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 8, GetString("domainValueWW_STRUCTURAL_PART_TBD_8"), "SR", GetString("domainValueWW_STRUCTURAL_PART_TBD_8Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 9, GetString("domainValueWW_STRUCTURAL_PART_TBD_9"), "SW", GetString("domainValueWW_STRUCTURAL_PART_TBD_9Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 10, GetString("domainValueWW_STRUCTURAL_PART_TBD_10"), "SUF", GetString("domainValueWW_STRUCTURAL_PART_TBD_10Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 11, GetString("domainValueWW_STRUCTURAL_PART_TBD_11"), "SUO", GetString("domainValueWW_STRUCTURAL_PART_TBD_11Description"), true);
            this.AddDomainEntry("WW_STRUCTURAL_PART_TBD", 10000, GetString("domainValueWW_STRUCTURAL_PART_TBD_10000"), "Z", GetString("domainValueWW_STRUCTURAL_PART_TBD_10000Description"), true);

            // WW_CODING_SYSTEM_TBD and WW_WEATHER_TYPE_TBD each receive one entry, ID 8 and ID 5.
            // Neither table is created in this method.
            this.AddDomainEntry("WW_CODING_SYSTEM_TBD", 8, GetString("domainValueWW_CODING_SYSTEM_TBD_8"), "ATVM143", GetString("domainValueWW_CODING_SYSTEM_TBD_8Description"), true);
            this.AddDomainEntry("WW_WEATHER_TYPE_TBD", 5, GetString("domainValueWW_WEATHER_TYPE_TBD_5"), "Frost", GetString("domainValueWW_WEATHER_TYPE_TBD_5Description"), true);

            // The new WW_WATER_PROTECTION_TBD gets IDs 2 to 9 and 10000 with Roman-numeral-style
            // codes. WW_MANHOLE and WW_SECTION both link their ID_WATER_PROTECTION attribute to
            // it.
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 2, GetString("domainValueWW_WATER_PROTECTION_TBD_2"), "0", GetString("domainValueWW_WATER_PROTECTION_TBD_2Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 3, GetString("domainValueWW_WATER_PROTECTION_TBD_3"), "I", GetString("domainValueWW_WATER_PROTECTION_TBD_3Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 4, GetString("domainValueWW_WATER_PROTECTION_TBD_4"), "II", GetString("domainValueWW_WATER_PROTECTION_TBD_4Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 5, GetString("domainValueWW_WATER_PROTECTION_TBD_5"), "III", GetString("domainValueWW_WATER_PROTECTION_TBD_5Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 6, GetString("domainValueWW_WATER_PROTECTION_TBD_6"), "IIIa", GetString("domainValueWW_WATER_PROTECTION_TBD_6Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 7, GetString("domainValueWW_WATER_PROTECTION_TBD_7"), "IIIb", GetString("domainValueWW_WATER_PROTECTION_TBD_7Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 8, GetString("domainValueWW_WATER_PROTECTION_TBD_8"), "T", GetString("domainValueWW_WATER_PROTECTION_TBD_8Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 9, GetString("domainValueWW_WATER_PROTECTION_TBD_9"), "Th", GetString("domainValueWW_WATER_PROTECTION_TBD_9Description"), true);
            this.AddDomainEntry("WW_WATER_PROTECTION_TBD", 10000, GetString("domainValueWW_WATER_PROTECTION_TBD_10000"), "Z", GetString("domainValueWW_WATER_PROTECTION_TBD_10000Description"), true);

            // The new WW_TRAFFIC_SITUATION_TBD gets IDs 1 to 16 and 10000. For IDs 2 to 16 its
            // codes match those of WW_MHOLE_TRAFFIC_STATE_TBD. ID 1 ("0" against "u") and ID 10000
            // ("Z" against "o") differ. WW_SECTION.ID_TRAFFIC_SITUATION is linked to this table.
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 1, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_1"), "0", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_1Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 2, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_2"), "A", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_2Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 3, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_3"), "BA", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_3Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 4, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_4"), "BG", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_4Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 5, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_5"), "BO", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_5Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 6, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_6"), "F", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_6Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 7, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_7"), "GL", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_7Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 8, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_8"), "GS", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_8Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 9, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_9"), "GW", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_9Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 10, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_10"), "P", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_10Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 11, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_11"), "PS", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_11Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 12, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_12"), "PW", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_12Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 13, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_13"), "RW", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_13Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 14, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_14"), "W", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_14Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 15, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_15"), "Wb", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_15Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 16, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_16"), "Wu", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_16Description"), true);
            this.AddDomainEntry("WW_TRAFFIC_SITUATION_TBD", 10000, GetString("domainValueWW_TRAFFIC_SITUATION_TBD_10000"), "Z", GetString("domainValueWW_TRAFFIC_SITUATION_TBD_10000Description"), true);

            // WW_GROUNDWATER_TBD gets IDs 2 to 4, WW_FLOODPLAIN_TBD gets 2 and 3, and
            // WW_DATA_ORIGIN_TBD gets 2 to 4. All three tables were created above and are later
            // linked to both WW_MANHOLE and WW_SECTION.
            this.AddDomainEntry("WW_GROUNDWATER_TBD", 2, GetString("domainValueWW_GROUNDWATER_TBD_2"), "A", GetString("domainValueWW_GROUNDWATER_TBD_2Description"), true);
            this.AddDomainEntry("WW_GROUNDWATER_TBD", 3, GetString("domainValueWW_GROUNDWATER_TBD_3"), "I", GetString("domainValueWW_GROUNDWATER_TBD_3Description"), true);
            this.AddDomainEntry("WW_GROUNDWATER_TBD", 4, GetString("domainValueWW_GROUNDWATER_TBD_4"), "W", GetString("domainValueWW_GROUNDWATER_TBD_4Description"), true);
            this.AddDomainEntry("WW_FLOODPLAIN_TBD", 2, GetString("domainValueWW_FLOODPLAIN_TBD_2"), "J", GetString("domainValueWW_FLOODPLAIN_TBD_2Description"), true);
            this.AddDomainEntry("WW_FLOODPLAIN_TBD", 3, GetString("domainValueWW_FLOODPLAIN_TBD_3"), "N", GetString("domainValueWW_FLOODPLAIN_TBD_3Description"), true);
            this.AddDomainEntry("WW_DATA_ORIGIN_TBD", 2, GetString("domainValueWW_DATA_ORIGIN_TBD_2"), "B", GetString("domainValueWW_DATA_ORIGIN_TBD_2Description"), true);
            this.AddDomainEntry("WW_DATA_ORIGIN_TBD", 3, GetString("domainValueWW_DATA_ORIGIN_TBD_3"), "K", GetString("domainValueWW_DATA_ORIGIN_TBD_3Description"), true);
            this.AddDomainEntry("WW_DATA_ORIGIN_TBD", 4, GetString("domainValueWW_DATA_ORIGIN_TBD_4"), "V", GetString("domainValueWW_DATA_ORIGIN_TBD_4Description"), true);


            // One FeatureClass variable and one Attribute variable are reused by every region
            // below. Each region reassigns fc first, so the attributes added in a region belong to
            // the class that region just looked up.
            FeatureClass fc;
            Autodesk.Map.IM.Data.Attribute attribute;
            #region WW_CONSTRUCTION_PART
            // The feature class is fetched by name right after AddFeatureClass created it above.
            // Its Attributes collection is then used without a null check, so the lookup has to
            // succeed.
            fc = this.TBConnection.FeatureClasses["WW_CONSTRUCTION_PART"];
            // Every attribute block follows the same pattern: check Contains by name, then build,
            // configure and add the attribute. An attribute that already exists is left as it is,
            // including its type and size, and is not overwritten.
            if (!fc.Attributes.Contains("FID_MANHOLE"))
            {
                // FID_MANHOLE is numeric with precision 10 and scale 0, which allows whole numbers
                // of up to ten digits. It is later tied to WW_MANHOLE.FID by AddAttributeRelation,
                // so its values are meant to be manhole FIDs.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FID_MANHOLE", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                // Caption and description keys are built from "attr" + attribute name + "Caption"
                // or "Description". Attributes that share a name across classes, such as NARRATIVE
                // or ID_PREEVALUATION, therefore share the same localized text.
                attribute.Caption = GetString("attrFID_MANHOLECaption");
                attribute.Description = GetString("attrFID_MANHOLEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NARRATIVE"))
            {
                // NARRATIVE is a Clob with Length 4000 on this class. The NARRATIVE added to
                // WW_INSPECTION below is given Length 255, so the size is set separately for each
                // class even though the name and caption are the same.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NARRATIVE", DataType.Clob);
                attribute.Length = 4000;
                attribute.Caption = GetString("attrNARRATIVECaption");
                attribute.Description = GetString("attrNARRATIVEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_STRUCTURAL_PART"))
            {
                // ID_STRUCTURAL_PART, ID_MATERIAL and ID_CONSTRUCTION_SHAPE hold domain IDs. The
                // relation calls at the end of the method link them to their domain tables, and
                // that only works once these attributes exist.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_STRUCTURAL_PART", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_STRUCTURAL_PARTCaption");
                attribute.Description = GetString("attrID_STRUCTURAL_PARTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_MATERIAL"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_MATERIAL", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_MATERIALCaption");
                attribute.Description = GetString("attrID_MATERIALDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NR_STRUCTURAL_PARTS"))
            {
                // NR_STRUCTURAL_PARTS is a plain whole-number field of up to ten digits. Unlike
                // the ID_ attributes, it is not linked to any domain.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NR_STRUCTURAL_PARTS", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrNR_STRUCTURAL_PARTSCaption");
                attribute.Description = GetString("attrNR_STRUCTURAL_PARTSDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("HEIGHT"))
            {
                // HEIGHT, WIDTH and LENGTH use precision 20 and scale 8. That leaves 12 digits
                // before the decimal point and 8 after, so a value such as 123456789012.12345678
                // fits and 1234567890123 does not.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "HEIGHT", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrHEIGHTCaption");
                attribute.Description = GetString("attrHEIGHTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("WIDTH"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "WIDTH", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrWIDTHCaption");
                attribute.Description = GetString("attrWIDTHDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("LENGTH"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "LENGTH", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrLENGTHCaption");
                attribute.Description = GetString("attrLENGTHDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_CONSTRUCTION_SHAPE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_CONSTRUCTION_SHAPE", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_CONSTRUCTION_SHAPECaption");
                attribute.Description = GetString("attrID_CONSTRUCTION_SHAPEDescription");
                fc.Attributes.Add(attribute);
            }
            // The info message goes out once per region, after all of its guarded blocks, and it
            // is sent even when every attribute already existed and nothing was added. fc.Caption
            // supplies the class name for the message format.
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_CONTRACT
            // WW_CONTRACT is not created in this method; it must already be in the document. Two
            // 255-length Clob attributes, ORDERER and CONSTRUCTION_LEADER_NAME, are added to it if
            // absent.
            fc = this.TBConnection.FeatureClasses["WW_CONTRACT"];
            if (!fc.Attributes.Contains("ORDERER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ORDERER", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrORDERERCaption");
                attribute.Description = GetString("attrORDERERDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("CONSTRUCTION_LEADER_NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "CONSTRUCTION_LEADER_NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrCONSTRUCTION_LEADER_NAMECaption");
                attribute.Description = GetString("attrCONSTRUCTION_LEADER_NAMEDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_IMPORT
            // WW_IMPORT is looked up by its unchanged name. Earlier in this method it may have
            // been moved from the Import topic to Exchange, and that move does not affect lookup
            // by name.
            fc = this.TBConnection.FeatureClasses["WW_IMPORT"];
            if (!fc.Attributes.Contains("PROPERTY_NUMBER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PROPERTY_NUMBER", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPROPERTY_NUMBERCaption");
                attribute.Description = GetString("attrPROPERTY_NUMBERDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PROPERTY_NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PROPERTY_NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPROPERTY_NAMECaption");
                attribute.Description = GetString("attrPROPERTY_NAMEDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_INSPECTION
            fc = this.TBConnection.FeatureClasses["WW_INSPECTION"];
            // IS_RUN_OFF_CAP_ON uses precision 1 and scale 0, so it stores a single whole digit.
            // The other IS_ attributes in this method use the same shape.
            if (!fc.Attributes.Contains("IS_RUN_OFF_CAP_ON"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "IS_RUN_OFF_CAP_ON", DataType.Number);
                attribute.Precision = 1;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrIS_RUN_OFF_CAP_ONCaption");
                attribute.Description = GetString("attrIS_RUN_OFF_CAP_ONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("WATER_LEVEL"))
            {
                // WATER_LEVEL uses the same 20/8 shape as the dimension fields: up to 12 integer
                // digits and 8 decimal places.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "WATER_LEVEL", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrWATER_LEVELCaption");
                attribute.Description = GetString("attrWATER_LEVELDescription");
                fc.Attributes.Add(attribute);
            }
            // ID_PHOTOSTORAGEMEDIUM and ID_AMBIENT_AIR point into tables created above.
            // ID_VER_REF_POINT and ID_HOR_REF_POINT are linked later to WW_VER_REF_POINT_TBD and
            // WW_HOR_REF_POINT_TBD, which this method does not create.
            if (!fc.Attributes.Contains("ID_PHOTOSTORAGEMEDIUM"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_PHOTOSTORAGEMEDIUM", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_PHOTOSTORAGEMEDIUMCaption");
                attribute.Description = GetString("attrID_PHOTOSTORAGEMEDIUMDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_AMBIENT_AIR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_AMBIENT_AIR", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_AMBIENT_AIRCaption");
                attribute.Description = GetString("attrID_AMBIENT_AIRDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_VER_REF_POINT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_VER_REF_POINT", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_VER_REF_POINTCaption");
                attribute.Description = GetString("attrID_VER_REF_POINTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_HOR_REF_POINT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_HOR_REF_POINT", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_HOR_REF_POINTCaption");
                attribute.Description = GetString("attrID_HOR_REF_POINTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NARRATIVE"))
            {
                // NARRATIVE on WW_INSPECTION is limited to 255 characters, whereas the same
                // attribute on WW_CONSTRUCTION_PART is given 4000.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NARRATIVE", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrNARRATIVECaption");
                attribute.Description = GetString("attrNARRATIVEDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_MANHOLE
            // WW_MANHOLE gains a treatment-plant reference, a step-iron count, five domain-backed
            // location and origin attributes, a coating material and bottom accuracy reference,
            // and an IS_MEASUREMENT digit. Each is added only if absent.
            fc = this.TBConnection.FeatureClasses["WW_MANHOLE"];
            if (!fc.Attributes.Contains("FID_TREATMENT_PLANT"))
            {
                // FID_TREATMENT_PLANT is added here and on WW_SECTION and WW_SITE with the same
                // 10/0 shape. Each copy is later tied to WW_TREATMENT_PLANT.FID by its own
                // AddAttributeRelation call.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FID_TREATMENT_PLANT", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrFID_TREATMENT_PLANTCaption");
                attribute.Description = GetString("attrFID_TREATMENT_PLANTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NR_STEP_IRONS"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NR_STEP_IRONS", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrNR_STEP_IRONSCaption");
                attribute.Description = GetString("attrNR_STEP_IRONSDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_WATER_PROTECTION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_WATER_PROTECTION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_WATER_PROTECTIONCaption");
                attribute.Description = GetString("attrID_WATER_PROTECTIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_GROUNDWATER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_GROUNDWATER", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_GROUNDWATERCaption");
                attribute.Description = GetString("attrID_GROUNDWATERDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_FLOODPLAIN"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_FLOODPLAIN", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_FLOODPLAINCaption");
                attribute.Description = GetString("attrID_FLOODPLAINDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_DATA_ORIGIN"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_DATA_ORIGIN", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_DATA_ORIGINCaption");
                attribute.Description = GetString("attrID_DATA_ORIGINDescription");
                fc.Attributes.Add(attribute);
            }
            // ID_COATING_MATERIAL is linked at the end to WW_MATERIAL_TBD, not to WW_COATING_TBD.
            // Its values therefore come from the material list that IDs 111 to 115 extend.
            if (!fc.Attributes.Contains("ID_COATING_MATERIAL"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_COATING_MATERIAL", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_COATING_MATERIALCaption");
                attribute.Description = GetString("attrID_COATING_MATERIALDescription");
                fc.Attributes.Add(attribute);
            }
            // ID_BOTTOM_ACCURACY is later linked to WW_ACCURACY_TBD, a table this method neither
            // creates nor fills.
            if (!fc.Attributes.Contains("ID_BOTTOM_ACCURACY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_BOTTOM_ACCURACY", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_BOTTOM_ACCURACYCaption");
                attribute.Description = GetString("attrID_BOTTOM_ACCURACYDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("IS_MEASUREMENT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "IS_MEASUREMENT", DataType.Number);
                attribute.Precision = 1;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrIS_MEASUREMENTCaption");
                attribute.Description = GetString("attrIS_MEASUREMENTDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_MANHOLE_CLASSIFICATION
            // The three evaluation attributes ID_PREEVALUATION, DATE_PREEVALUATION and
            // PREEVALUATOR are added with identical definitions here, on WW_MANHOLE_OBSERVE, on
            // WW_SECTION_CLASSIFICATION and on WW_SECTION_OBSERVE. Changing one copy without the
            // others would give the classes different shapes.
            fc = this.TBConnection.FeatureClasses["WW_MANHOLE_CLASSIFICATION"];
            if (!fc.Attributes.Contains("ID_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_PREEVALUATION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_PREEVALUATIONCaption");
                attribute.Description = GetString("attrID_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("DATE_PREEVALUATION"))
            {
                // Date attributes are created without Precision, Scale or Length, unlike the
                // Number and Clob blocks that set them.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "DATE_PREEVALUATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_PREEVALUATIONCaption");
                attribute.Description = GetString("attrDATE_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PREEVALUATOR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PREEVALUATOR", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPREEVALUATORCaption");
                attribute.Description = GetString("attrPREEVALUATORDescription");
                fc.Attributes.Add(attribute);
            }
            // IS_CONE_OK and IS_SAFE_TO_OPERATE are single-digit numeric fields (precision 1,
            // scale 0), like the other IS_ attributes.
            if (!fc.Attributes.Contains("IS_CONE_OK"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "IS_CONE_OK", DataType.Number);
                attribute.Precision = 1;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrIS_CONE_OKCaption");
                attribute.Description = GetString("attrIS_CONE_OKDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("IS_SAFE_TO_OPERATE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "IS_SAFE_TO_OPERATE", DataType.Number);
                attribute.Precision = 1;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrIS_SAFE_TO_OPERATECaption");
                attribute.Description = GetString("attrIS_SAFE_TO_OPERATEDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_MANHOLE_OBSERVE
            // WW_MANHOLE_OBSERVE gets a 255-character picture name and a 2048-character LONG_TEXT,
            // the same sizes WW_SECTION_OBSERVE receives, plus a structural-part reference and the
            // shared evaluation trio.
            fc = this.TBConnection.FeatureClasses["WW_MANHOLE_OBSERVE"];
            if (!fc.Attributes.Contains("PICTURE_NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PICTURE_NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPICTURE_NAMECaption");
                attribute.Description = GetString("attrPICTURE_NAMEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("LONG_TEXT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "LONG_TEXT", DataType.Clob);
                attribute.Length = 2048;
                attribute.Caption = GetString("attrLONG_TEXTCaption");
                attribute.Description = GetString("attrLONG_TEXTDescription");
                fc.Attributes.Add(attribute);
            }
            // This ID_STRUCTURAL_PART has the same name and 10/0 shape as the one on
            // WW_CONSTRUCTION_PART and is later linked to the same WW_STRUCTURAL_PART_TBD domain.
            if (!fc.Attributes.Contains("ID_STRUCTURAL_PART"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_STRUCTURAL_PART", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_STRUCTURAL_PARTCaption");
                attribute.Description = GetString("attrID_STRUCTURAL_PARTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_PREEVALUATION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_PREEVALUATIONCaption");
                attribute.Description = GetString("attrID_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("DATE_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "DATE_PREEVALUATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_PREEVALUATIONCaption");
                attribute.Description = GetString("attrDATE_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PREEVALUATOR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PREEVALUATOR", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPREEVALUATORCaption");
                attribute.Description = GetString("attrPREEVALUATORDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_SECTION
            // WW_SECTION gets a treatment-plant reference, an AVG_DEPTH value with 12 integer and
            // 8 decimal digits, and five domain-backed attributes. Four of those domains are
            // shared with WW_MANHOLE. ID_TRAFFIC_SITUATION, linked to WW_TRAFFIC_SITUATION_TBD, is
            // the one that does not appear on WW_MANHOLE.
            fc = this.TBConnection.FeatureClasses["WW_SECTION"];
            if (!fc.Attributes.Contains("FID_TREATMENT_PLANT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FID_TREATMENT_PLANT", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrFID_TREATMENT_PLANTCaption");
                attribute.Description = GetString("attrFID_TREATMENT_PLANTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("AVG_DEPTH"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "AVG_DEPTH", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrAVG_DEPTHCaption");
                attribute.Description = GetString("attrAVG_DEPTHDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_WATER_PROTECTION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_WATER_PROTECTION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_WATER_PROTECTIONCaption");
                attribute.Description = GetString("attrID_WATER_PROTECTIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_TRAFFIC_SITUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_TRAFFIC_SITUATION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_TRAFFIC_SITUATIONCaption");
                attribute.Description = GetString("attrID_TRAFFIC_SITUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_GROUNDWATER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_GROUNDWATER", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_GROUNDWATERCaption");
                attribute.Description = GetString("attrID_GROUNDWATERDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_FLOODPLAIN"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_FLOODPLAIN", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_FLOODPLAINCaption");
                attribute.Description = GetString("attrID_FLOODPLAINDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_DATA_ORIGIN"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_DATA_ORIGIN", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_DATA_ORIGINCaption");
                attribute.Description = GetString("attrID_DATA_ORIGINDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_SECTION_CLASSIFICATION
            // WW_SECTION_CLASSIFICATION receives only the evaluation trio that
            // WW_MANHOLE_CLASSIFICATION also gets. The two classification classes differ in that
            // only the manhole one also gains IS_CONE_OK and IS_SAFE_TO_OPERATE.
            fc = this.TBConnection.FeatureClasses["WW_SECTION_CLASSIFICATION"];
            if (!fc.Attributes.Contains("ID_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_PREEVALUATION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_PREEVALUATIONCaption");
                attribute.Description = GetString("attrID_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("DATE_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "DATE_PREEVALUATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_PREEVALUATIONCaption");
                attribute.Description = GetString("attrDATE_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PREEVALUATOR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PREEVALUATOR", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPREEVALUATORCaption");
                attribute.Description = GetString("attrPREEVALUATORDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_SECTION_OBSERVE
            // WW_SECTION_OBSERVE mirrors WW_MANHOLE_OBSERVE, except that it gains an IS_COATING
            // digit and has no ID_STRUCTURAL_PART.
            fc = this.TBConnection.FeatureClasses["WW_SECTION_OBSERVE"];
            if (!fc.Attributes.Contains("PICTURE_NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PICTURE_NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPICTURE_NAMECaption");
                attribute.Description = GetString("attrPICTURE_NAMEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("LONG_TEXT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "LONG_TEXT", DataType.Clob);
                attribute.Length = 2048;
                attribute.Caption = GetString("attrLONG_TEXTCaption");
                attribute.Description = GetString("attrLONG_TEXTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("IS_COATING"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "IS_COATING", DataType.Number);
                attribute.Precision = 1;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrIS_COATINGCaption");
                attribute.Description = GetString("attrIS_COATINGDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_PREEVALUATION", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_PREEVALUATIONCaption");
                attribute.Description = GetString("attrID_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("DATE_PREEVALUATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "DATE_PREEVALUATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_PREEVALUATIONCaption");
                attribute.Description = GetString("attrDATE_PREEVALUATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PREEVALUATOR"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PREEVALUATOR", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPREEVALUATORCaption");
                attribute.Description = GetString("attrPREEVALUATORDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_SITE
            // WW_SITE gains a treatment-plant reference and ID_MATERIAL. ID_MATERIAL is later
            // linked to WW_MATERIAL_TBD in the same way as the attribute of that name on
            // WW_CONSTRUCTION_PART.
            fc = this.TBConnection.FeatureClasses["WW_SITE"];
            if (!fc.Attributes.Contains("FID_TREATMENT_PLANT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FID_TREATMENT_PLANT", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrFID_TREATMENT_PLANTCaption");
                attribute.Description = GetString("attrFID_TREATMENT_PLANTDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_MATERIAL"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_MATERIAL", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_MATERIALCaption");
                attribute.Description = GetString("attrID_MATERIALDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_CALCULATION
            // WW_CALCULATION is expected to exist already. The attribute name
            // AINFALL_HEAD_OF_WATER_FREQU is used exactly as written, both here and in its
            // resource keys, so renaming it means changing the lookup strings as well.
            fc = this.TBConnection.FeatureClasses["WW_CALCULATION"];
            if (!fc.Attributes.Contains("AINFALL_HEAD_OF_WATER_FREQU"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "AINFALL_HEAD_OF_WATER_FREQU", DataType.Number);
                // Precision 4 with scale 2 allows two digits on each side of the decimal point, so
                // the largest magnitude stored is 99.99.
                attribute.Precision = 4;
                attribute.Scale = 2;
                attribute.Caption = GetString("attrAINFALL_HEAD_OF_WATER_FREQUCaption");
                attribute.Description = GetString("attrAINFALL_HEAD_OF_WATER_FREQUDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_FITTING
            fc = this.TBConnection.FeatureClasses["WW_FITTING"];
            // WW_FITTING gains ID_ACCURACY and ID_HEIGHT_ACCURACY. They are later linked to
            // WW_ACCURACY_TBD and WW_HEIGHT_ACCURACY_TBD; the second of these tables received IDs
            // 10 to 17 earlier in this method.
            if (!fc.Attributes.Contains("ID_ACCURACY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_ACCURACY", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_ACCURACYCaption");
                attribute.Description = GetString("attrID_ACCURACYDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ID_HEIGHT_ACCURACY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_HEIGHT_ACCURACY", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_HEIGHT_ACCURACYCaption");
                attribute.Description = GetString("attrID_HEIGHT_ACCURACYDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion
            #region WW_SECTION_COMPUTATION
            fc = this.TBConnection.FeatureClasses["WW_SECTION_COMPUTATION"];
            if (!fc.Attributes.Contains("AT_CAPACITY_SPEED"))
            {
                // AT_CAPACITY_SPEED uses precision 5 and scale 2, giving three integer digits and
                // two decimals, so the largest value stored is 999.99. ROUGHNESS uses the wider
                // 20/8 shape.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "AT_CAPACITY_SPEED", DataType.Number);
                attribute.Precision = 5;
                attribute.Scale = 2;
                attribute.Caption = GetString("attrAT_CAPACITY_SPEEDCaption");
                attribute.Description = GetString("attrAT_CAPACITY_SPEEDDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("ROUGHNESS"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ROUGHNESS", DataType.Number);
                attribute.Precision = 20;
                attribute.Scale = 8;
                attribute.Caption = GetString("attrROUGHNESSCaption");
                attribute.Description = GetString("attrROUGHNESSDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion

            #region WW_EXPORT
            // WW_EXPORT was created near the start of this method under the Exchange topic. This
            // region gives it its columns, most of them 255-character Clob fields, plus a creation
            // date, a responsibility-type reference and a longer comment field.
            fc = this.TBConnection.FeatureClasses["WW_EXPORT"];
            if (!fc.Attributes.Contains("VERSION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "VERSION", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrVERSIONCaption");
                attribute.Description = GetString("attrVERSIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrNAMECaption");
                attribute.Description = GetString("attrNAMEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PROPERTY_NUMBER"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PROPERTY_NUMBER", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPROPERTY_NUMBERCaption");
                attribute.Description = GetString("attrPROPERTY_NUMBERDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PROPERTY_NAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PROPERTY_NAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPROPERTY_NAMECaption");
                attribute.Description = GetString("attrPROPERTY_NAMEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("FILENAME"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FILENAME", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrFILENAMECaption");
                attribute.Description = GetString("attrFILENAMEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("AREAOFRESPONSIBILITY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "AREAOFRESPONSIBILITY", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrAREAOFRESPONSIBILITYCaption");
                attribute.Description = GetString("attrAREAOFRESPONSIBILITYDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("DATE_CREATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "DATE_CREATION", DataType.Date);
                attribute.Caption = GetString("attrDATE_CREATIONCaption");
                attribute.Description = GetString("attrDATE_CREATIONDescription");
                fc.Attributes.Add(attribute);
            }
            // ID_RESPONSIBILITY_TYPE is the only numeric attribute on WW_EXPORT. It is later
            // linked to WW_RESPONSIBILITY_TYPE_TBD, which this method does not create.
            if (!fc.Attributes.Contains("ID_RESPONSIBILITY_TYPE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "ID_RESPONSIBILITY_TYPE", DataType.Number);
                attribute.Precision = 10;
                attribute.Scale = 0;
                attribute.Caption = GetString("attrID_RESPONSIBILITY_TYPECaption");
                attribute.Description = GetString("attrID_RESPONSIBILITY_TYPEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("FILEREFERENCENO"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "FILEREFERENCENO", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrFILEREFERENCENOCaption");
                attribute.Description = GetString("attrFILEREFERENCENODescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("PROPERTYMANAGEMENTOFFICE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "PROPERTYMANAGEMENTOFFICE", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrPROPERTYMANAGEMENTOFFICECaption");
                attribute.Description = GetString("attrPROPERTYMANAGEMENTOFFICEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("SITESUPERVISIONOFFICE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "SITESUPERVISIONOFFICE", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrSITESUPERVISIONOFFICECaption");
                attribute.Description = GetString("attrSITESUPERVISIONOFFICEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("BUILDINGIMPLEMENTATIONOFFICE"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "BUILDINGIMPLEMENTATIONOFFICE", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrBUILDINGIMPLEMENTATIONOFFICECaption");
                attribute.Description = GetString("attrBUILDINGIMPLEMENTATIONOFFICEDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("NUMBEROFBUILDINGIMPLEMENTATION"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "NUMBEROFBUILDINGIMPLEMENTATION", DataType.Clob);
                attribute.Length = 255;
                attribute.Caption = GetString("attrNUMBEROFBUILDINGIMPLEMENTATIONCaption");
                attribute.Description = GetString("attrNUMBEROFBUILDINGIMPLEMENTATIONDescription");
                fc.Attributes.Add(attribute);
            }
            if (!fc.Attributes.Contains("COMMENTS"))
            {
                // COMMENTS is given Length 2000, between the 255 used for most Clob fields here
                // and the 4000 used for NARRATIVE on WW_CONSTRUCTION_PART.
                attribute = new Autodesk.Map.IM.Data.Attribute(fc, "COMMENTS", DataType.Clob);
                attribute.Length = 2000;
                attribute.Caption = GetString("attrCOMMENTSCaption");
                attribute.Description = GetString("attrCOMMENTSDescription");
                fc.Attributes.Add(attribute);
            }
            SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, fc.Caption);
            #endregion

            // Relations come last because every source attribute they name has to exist first.
            // AddAttributeRelation takes the source class and attribute, the target class and
            // attribute (FID here) and a "D" argument passed as it stands. Its order differs from
            // AddRelationToDomain, which takes the domain first and then the class and attribute.
            this.AddAttributeRelation("WW_CONSTRUCTION_PART", "FID_MANHOLE", "WW_MANHOLE", "FID", "D");
            // Each AddRelationToDomain call ties a class attribute to a domain table. A value
            // stored in, for example, WW_CONSTRUCTION_PART.ID_STRUCTURAL_PART is then read against
            // the WW_STRUCTURAL_PART_TBD entries added above.
            this.AddRelationToDomain("WW_STRUCTURAL_PART_TBD", "WW_CONSTRUCTION_PART", "ID_STRUCTURAL_PART");
            this.AddRelationToDomain("WW_MATERIAL_TBD", "WW_CONSTRUCTION_PART", "ID_MATERIAL");
            this.AddRelationToDomain("WW_CONSTRUCTION_SHAPE_TBD", "WW_CONSTRUCTION_PART", "ID_CONSTRUCTION_SHAPE");
            this.AddRelationToDomain("WW_PHOTOSTORAGEMEDIUM_TBD", "WW_INSPECTION", "ID_PHOTOSTORAGEMEDIUM");
            this.AddRelationToDomain("WW_AMBIENT_AIR_TBD", "WW_INSPECTION", "ID_AMBIENT_AIR");
            // WW_VER_REF_POINT_TBD and WW_HOR_REF_POINT_TBD are not created or filled in this
            // method. These two links depend on those tables already being in the document.
            this.AddRelationToDomain("WW_VER_REF_POINT_TBD", "WW_INSPECTION", "ID_VER_REF_POINT");
            this.AddRelationToDomain("WW_HOR_REF_POINT_TBD", "WW_INSPECTION", "ID_HOR_REF_POINT");
            // WW_MANHOLE, WW_SECTION and WW_SITE each get their own FID_TREATMENT_PLANT relation
            // to WW_TREATMENT_PLANT.FID, all with the same "D" argument.
            this.AddAttributeRelation("WW_MANHOLE", "FID_TREATMENT_PLANT", "WW_TREATMENT_PLANT", "FID", "D");
            this.AddRelationToDomain("WW_WATER_PROTECTION_TBD", "WW_MANHOLE", "ID_WATER_PROTECTION");
            this.AddRelationToDomain("WW_GROUNDWATER_TBD", "WW_MANHOLE", "ID_GROUNDWATER");
            this.AddRelationToDomain("WW_FLOODPLAIN_TBD", "WW_MANHOLE", "ID_FLOODPLAIN");
            this.AddRelationToDomain("WW_DATA_ORIGIN_TBD", "WW_MANHOLE", "ID_DATA_ORIGIN");
            // WW_MATERIAL_TBD backs several attributes, including ID_COATING_MATERIAL here and
            // ID_MATERIAL_ENTRYAID just below, so a single domain list serves more than one column
            // of WW_MANHOLE.
            this.AddRelationToDomain("WW_MATERIAL_TBD", "WW_MANHOLE", "ID_COATING_MATERIAL");
            this.AddRelationToDomain("WW_ACCURACY_TBD", "WW_MANHOLE", "ID_BOTTOM_ACCURACY");
            // The existing link from ID_MATERIAL_ENTRYAID to WW_MHOLE_ACCESS_AID_TBD is removed
            // before the attribute is linked to WW_MATERIAL_TBD on the next line. RemoveRelation
            // takes its arguments as source table, its key "ID", target class and attribute, which
            // is a different order from the Add calls. ID_MATERIAL_ENTRYAID itself is not added in
            // this method.
            this.RemoveRelation("WW_MHOLE_ACCESS_AID_TBD", "ID", "WW_MANHOLE", "ID_MATERIAL_ENTRYAID");
            this.AddRelationToDomain("WW_MATERIAL_TBD", "WW_MANHOLE", "ID_MATERIAL_ENTRYAID");
            this.AddRelationToDomain("WW_PREEVALUATION_TBD", "WW_MANHOLE_CLASSIFICATION", "ID_PREEVALUATION");
            this.AddRelationToDomain("WW_STRUCTURAL_PART_TBD", "WW_MANHOLE_OBSERVE", "ID_STRUCTURAL_PART");
            this.AddRelationToDomain("WW_PREEVALUATION_TBD", "WW_MANHOLE_OBSERVE", "ID_PREEVALUATION");
            this.AddAttributeRelation("WW_SECTION", "FID_TREATMENT_PLANT", "WW_TREATMENT_PLANT", "FID", "D");
            this.AddRelationToDomain("WW_WATER_PROTECTION_TBD", "WW_SECTION", "ID_WATER_PROTECTION");
            this.AddRelationToDomain("WW_TRAFFIC_SITUATION_TBD", "WW_SECTION", "ID_TRAFFIC_SITUATION");
            this.AddRelationToDomain("WW_GROUNDWATER_TBD", "WW_SECTION", "ID_GROUNDWATER");
            this.AddRelationToDomain("WW_FLOODPLAIN_TBD", "WW_SECTION", "ID_FLOODPLAIN");
            this.AddRelationToDomain("WW_DATA_ORIGIN_TBD", "WW_SECTION", "ID_DATA_ORIGIN");
            this.AddRelationToDomain("WW_PREEVALUATION_TBD", "WW_SECTION_CLASSIFICATION", "ID_PREEVALUATION");
            this.AddRelationToDomain("WW_PREEVALUATION_TBD", "WW_SECTION_OBSERVE", "ID_PREEVALUATION");
            this.AddAttributeRelation("WW_SITE", "FID_TREATMENT_PLANT", "WW_TREATMENT_PLANT", "FID", "D");
            this.AddRelationToDomain("WW_MATERIAL_TBD", "WW_SITE", "ID_MATERIAL");
            // WW_ACCURACY_TBD now backs both WW_FITTING.ID_ACCURACY and
            // WW_MANHOLE.ID_BOTTOM_ACCURACY.
            this.AddRelationToDomain("WW_ACCURACY_TBD", "WW_FITTING", "ID_ACCURACY");
            this.AddRelationToDomain("WW_HEIGHT_ACCURACY_TBD", "WW_FITTING", "ID_HEIGHT_ACCURACY");
            // The final link ties the WW_EXPORT responsibility type to its domain. Nothing runs
            // after it, so no cleanup or closing message follows the last relation.
            this.AddRelationToDomain("WW_RESPONSIBILITY_TYPE_TBD", "WW_EXPORT", "ID_RESPONSIBILITY_TYPE");
        }
    }
}
