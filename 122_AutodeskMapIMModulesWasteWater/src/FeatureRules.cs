/*
 * Registers the waste water module's forty feature rules: GetRules fills a fixed array of forty
 * FeatureRuleDef objects and returns it. Each definition binds a number, a rule name, a localized
 * description, trigger events and a handler delegate, and some definitions also take a "GEOM"
 * argument or a shared group name. Each definition then gets one or two feature class types
 * through AddFeatureClassType. Related insert, update and delete behaviour is often split across
 * several rules on different feature class types rather than held in one rule. The class also
 * holds one instance flag, _lockComputeSectionElevation, which starts false.
 */
using Autodesk.Map;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Collections;

using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    public partial class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// The FeatureRules class defines a set of Feature Rules. 
        /// </summary>
        public FeatureRules() { }
        /// <summary>
        /// Instance flag initialised to false when the plug-in is constructed; it lives as long as
        /// this FeatureRules object, not for a single rule invocation.
        /// </summary>
        private bool _lockComputeSectionElevation = false;

        #region FeatureRulePlugIn Members:

        /// <summary>
        /// GetRules retrieves an array of FeatureRuleDef objects that define the feature rules
        /// that are imbedded in this module. This member is called by the FeatureRuleManager
        /// </summary>
        /// <remarks>Consult <see cref="Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef"/> for a
        /// discussion of feature rules and the definition of Feature rule objects</remarks>
        /// <returns>Returns an array of FeatureRuleDef objects.</returns>
        public override FeatureRuleDef[] GetRules()
        {
            //Define the set of Feature Rules
            FeatureRuleDef[] rules = new FeatureRuleDef[40];

            // Rule 1
            rules[0] = new FeatureRuleDef(35,
                            "WW_ComputeNextMaintDate_BIU", Properties.Resources.FeatureRuleDescrComputeNextMaintenanceDate,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, new
                            BeforeInsertUpdateFeatureRuleDelegate(ComputeNextMaintenanceDate_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // This rule fires on both insert and update with no "GEOM" argument, so every
            // attribute edit on an attribute class recomputes the next maintenance date.
            rules[0].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 2
            rules[1] = new FeatureRuleDef(115,
                            "WW_CompNbrOfSectionsManhole_AI", Properties.Resources.FeatureRuleDescrCompNbrOfSectionsManhole,
                            RuleTriggerEvent.AfterInsert, new
                            AfterInsertUpdateFeatureRuleDelegate(CompNbrOfSectionsManhole_AI),
                            new VersionNumber("1.00.00"));// since R29.0
            // Rules 2 and 3 share a description resource but pass no group name argument. Unlike
            // the section count rules 4 to 7, they are not tied together by a common name.
            rules[1].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 3
            rules[2] = new FeatureRuleDef(160,
                            "WW_CompNbrOfSectionsManhole_AU", Properties.Resources.FeatureRuleDescrCompNbrOfSectionsManhole,
                            RuleTriggerEvent.AfterUpdate, new
                            AfterInsertUpdateFeatureRuleDelegate(CompNbrOfSectionsManhole_AU),
                            new VersionNumber("1.00.00"));// since R29.0
            // The after-insert half in rule 2 is attached to attribute classes, while this
            // after-update half is attached to point classes. The two manhole count rules
            // therefore fire for different feature class types.
            rules[2].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Point));
                
            // Feature rule 4
            rules[3] = new FeatureRuleDef(35,
                            "WW_ComputeNbrOfSections_BIU", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert,"GEOM", new
                            BeforeInsertUpdateFeatureRuleDelegate(ComputeNbrOfSections_BIU), "ComputeNbrOfSections",
                            new VersionNumber("1.00.00"));// since R29.0
            // First of four LineString rules (4 to 7) that share the group name
            // "ComputeNbrOfSections". Between them they cover before and after insert or update
            // and before and after delete. Only this before insert/update rule passes "GEOM".
            rules[3].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));


            // Feature rule 5
            rules[4] = new FeatureRuleDef(180,
                            "WW_ComputeNbrOfSections_AIU", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, new
                            AfterInsertUpdateFeatureRuleDelegate(ComputeNbrOfSections_AIU), "ComputeNbrOfSections",
                            new VersionNumber("1.00.00"));// since R29.0
            // After-insert/update half of the section count group. It carries 180, the highest
            // first argument in the array, while its before counterpart in rule 4 carries 35. It
            // passes no "GEOM" argument.
            rules[4].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));

            // Feature rule 6
            rules[5] = new FeatureRuleDef(35,
                            "WW_ComputeNbrOfSections_BD", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.BeforeDelete, new
                            BeforeDeleteFeatureRuleDelegate(ComputeNbrOfSections_BD), "ComputeNbrOfSections",
                            new VersionNumber("1.00.00"));// since R29.0
            // Before delete runs while the line row still exists. Its after-delete partner is rule
            // 7, and both are bound to LineString like rules 4 and 5.
            rules[5].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));

            // Feature rule 7
            rules[6] = new FeatureRuleDef(155,
                            "WW_ComputeNbrOfSections_AD", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.AfterDelete, new
                            AfterDeleteFeatureRuleDelegate(ComputeNbrOfSections_AD), "ComputeNbrOfSections",
                            new VersionNumber("1.00.00"));// since R29.0
            // Last member of the "ComputeNbrOfSections" group. It carries 155 against 35 for the
            // before-delete rule 6.
            rules[6].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));
          

            // Feature rule 8
            rules[7] = new FeatureRuleDef(35,
                            "WW_ConnectCover_BIU", Properties.Resources.FeatureRuleDescrConnectCover,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, "GEOM", new
                            BeforeInsertUpdateFeatureRuleDelegate(ConnectCover_BIU), new VersionNumber("1.00.00"));// since R29.0
            // Rules 8 and 9 share the ConnectCover description but differ in class type and
            // timing. This point-side rule fires before insert or update with "GEOM".
            rules[7].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Point));

            // Feature rule 9
            rules[8] = new FeatureRuleDef(155,
                            "WW_ConnectCoverPolygon_AIU", Properties.Resources.FeatureRuleDescrConnectCover,
                            RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, new
                            AfterInsertUpdateFeatureRuleDelegate(ConnectCoverPolygon_AIU), new VersionNumber("1.00.00"));// since R29.0
            // Polygon side of the cover link. It fires after insert or update, has no "GEOM"
            // argument and carries 155 instead of rule 8's 35.
            rules[8].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 10
            rules[9] = new FeatureRuleDef(36,
                            "WW_ComputeSubDrainArea_BIU", Properties.Resources.FeatureRuleDescrComputeSubDrainArea,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, new
                            BeforeInsertUpdateFeatureRuleDelegate(ComputeSubDrainArea_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Fires before any insert or update of a polygon row, with no "GEOM" argument. Rules
            // 10 and 17 to 19 all carry 36.
            rules[9].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 11
            rules[10] = new FeatureRuleDef(35,
                            "WW_ConnSectionWashingArea_BI", Properties.Resources.FeatureRuleDescrConnSectionWashingArea,
                            RuleTriggerEvent.BeforeInsert, new BeforeInsertUpdateFeatureRuleDelegate
                            (ConnSectionWashingArea_BI),
                            new VersionNumber("1.00.00"));// since R29.0
            // Registered for BeforeInsert only, yet it uses the insert/update delegate type. Rule
            // 12 uses the same delegate type for its BeforeUpdate trigger.
            rules[10].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 12
            rules[11] = new FeatureRuleDef(35,
                            "WW_ConnSectionWashingArea_BU", Properties.Resources.FeatureRuleDescrConnSectionWashingArea,
                            RuleTriggerEvent.BeforeUpdate ,"GEOM", new BeforeInsertUpdateFeatureRuleDelegate
                            (ConnSectionWashingArea_BU),
                            new VersionNumber("1.00.00"));// since R29.0
            // The washing area link from the section side is split by event. Insert goes through
            // rule 11 on attribute classes, while update goes through this rule on line classes and
            // only with "GEOM".
            rules[11].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));

            // Feature rule 13
            rules[12] = new FeatureRuleDef(35,
                            "WW_ConnWashingAreaSection_BIU", Properties.Resources.FeatureRuleDescrConnSectionWashingArea,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, "GEOM", new
                            BeforeInsertUpdateFeatureRuleDelegate(ConnWashingAreaSection_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Polygon-side counterpart of rules 11 and 12, reusing their description. Unlike them,
            // it covers insert and update in one rule, and both events take "GEOM".
            rules[12].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));
                         
            // Feature rule 14
            rules[13] = new FeatureRuleDef(35,
                            "WW_ConnSubAreaWDrainArea_BIU", Properties.Resources.FeatureRuleDescrConnSubAreaWDrainArea,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, "GEOM", new 
                            BeforeInsertUpdateFeatureRuleDelegate(ConnSubAreaWDrainArea_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Rules 14 and 15 name the sub area and drain area link in opposite directions. They
            // are registered identically: polygon type, before insert or update, "GEOM" and 35.
            rules[13].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 15
            rules[14] = new FeatureRuleDef(35,
                            "WW_ConnDrainAreaWSubArea_BIU", Properties.Resources.FeatureRuleDescrConnDrainAreaWSubArea,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert,"GEOM", new
                            BeforeInsertUpdateFeatureRuleDelegate(ConnDrainAreaWSubArea_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // The shown registration alone does not tell the drain area and sub area polygon
            // classes apart. That separation, if any, is left to the handler.
            rules[14].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 16
            rules[15] = new FeatureRuleDef(35,
                            "WW_ComputeSectionElevation_BIU", Properties.Resources.FeatureRuleDescrComputeSectionElevation,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, new
                            BeforeInsertUpdateFeatureRuleDelegate(ComputeSectionElevation_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Rule 16 attaches one handler to two feature class types, here Attribute first. Rule
            // 19 is the only other rule that does this.
            rules[15].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));
            // Point is registered after Attribute on the same rule object, so the elevation
            // handler also serves point classes. It runs on insert and update without "GEOM".
            rules[15].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Point));
            
            // Feature rule 17
            rules[16] = new FeatureRuleDef(36,
            "WW_ConnSubDrainAreaSection_BI", Properties.Resources.FeatureRuleDescrConnSubDrainAreaSection,
            RuleTriggerEvent.BeforeInsert, "GEOM", new BeforeInsertUpdateFeatureRuleDelegate(
            ConnSubDrainAreaSection_BI), new VersionNumber("1.00.00"));// since R29.0
            // Rules 17 to 19 split the sub drain area and section link by event. Insert is handled
            // here on polygon classes with "GEOM", and in rule 18 on attribute classes.
            rules[16].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 18  
            rules[17] = new FeatureRuleDef(36,
                            "WW_ConnSectionSubDrainArea_BI", Properties.Resources.FeatureRuleDescrConnSectionSubDrainArea,
                            RuleTriggerEvent.BeforeInsert, new BeforeInsertUpdateFeatureRuleDelegate
                            (ConnSectionSubDrainArea_BI), new VersionNumber("1.00.00"));// since R29.0
            // Section side of the insert link. It is attached to attribute classes, has no "GEOM"
            // argument and fires only before insert.
            rules[17].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 19
            rules[18] = new FeatureRuleDef(36,
                            "WW_ConnSubDrainAreaSection_BU", Properties.Resources.FeatureRuleDescrConnSubDrainAreaSection,
                            RuleTriggerEvent.BeforeUpdate, "GEOM", new BeforeInsertUpdateFeatureRuleDelegate
                            (ConnSubDrainAreaSection_BU), new VersionNumber("1.00.00"));// since R29.0
            // Update side of the sub drain area and section link. It uses the name stem and
            // description of rule 17 but only BeforeUpdate, and it carries two class types.
            rules[18].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));
            // LineString is added beside Polygon, so geometry updates on line classes reach the
            // same handler as polygon updates.
            rules[18].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));
                     
            // Feature rule 20
            rules[19] = new FeatureRuleDef(37,
                            "WW_ConnSubDrainAreaManhole_BIU", Properties.Resources.FeatureRuleDescrConnSubDrainAreaManhole,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, "GEOM", new
                            BeforeInsertUpdateFeatureRuleDelegate(ConnSubDrainAreaManhole_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Polygon-side link to manholes, with "GEOM" and 37. Its manhole-side partner is rule
            // 21.
            rules[19].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));
     
            // Feature rule 21
            rules[20] = new FeatureRuleDef(37,
                            "WW_ConnManholeSubDrainArea_BIU", Properties.Resources.FeatureRuleDescrConnManholeSubDrainArea,
                            RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, new
                            BeforeInsertUpdateFeatureRuleDelegate(ConnManholeSubDrainArea_BIU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Manhole side of the rule 20 link. It is attached to attribute classes rather than
            // point classes, carries no "GEOM" argument and shares the number 37.
            rules[20].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));  

            // Feature rule 22
            rules[21] = new FeatureRuleDef(70,
                            "WW_DeleteSectionObservation_BD", Properties.Resources.FeatureRuleDescrDeleteSectionObservation,
                            RuleTriggerEvent.BeforeDelete, new
                            BeforeDeleteFeatureRuleDelegate(WW_DeleteSectionObservation_BD), "WW_DeleteSectionObservation",
                            new VersionNumber("1.00.00"));// since 29.0
            // Rules 22 to 27 are three before-delete and after-delete pairs. Each pair shares a
            // group name, and all of them are attached only to collection classes. Section,
            // manhole and site observations are removed through this feature class type even
            // though the manhole and site names suggest point data.
            rules[21].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 23
            rules[22] = new FeatureRuleDef(135,
                            "WW_DeleteSectionObservation_AD", Properties.Resources.FeatureRuleDescrDeleteSectionObservation,
                            RuleTriggerEvent.AfterDelete, new
                            AfterDeleteFeatureRuleDelegate(WW_DeleteSectionObservation_AD), "WW_DeleteSectionObservation",
                            new VersionNumber("1.00.00"));// since 29.0
            // Shares the group name "WW_DeleteSectionObservation" with rule 22. In all three
            // observation pairs the before-delete rule carries 70 and the after-delete rule
            // carries 135.
            rules[22].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 24
            rules[23] = new FeatureRuleDef(70,
                            "WW_DeleteManholeObservation_BD", Properties.Resources.FeatureRuleDescrDeleteManholeObservation,
                            RuleTriggerEvent.BeforeDelete, new
                            BeforeDeleteFeatureRuleDelegate(WW_DeleteManholeObservation_BD), "WW_DeleteManholeObservation",
                            new VersionNumber("1.00.00"));// since R29.0
            // The manhole observation pair is registered on Collection, the same as the section
            // pair above. Changing it to Point would change which deletes trigger the cleanup.
            rules[23].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 25
            rules[24] = new FeatureRuleDef(135,
                            "WW_DeleteManholeObservation_AD", Properties.Resources.FeatureRuleDescrDeleteManholeObservation,
                            RuleTriggerEvent.AfterDelete, new
                            AfterDeleteFeatureRuleDelegate(WW_DeleteManholeObservation_AD), "WW_DeleteManholeObservation",
                            new VersionNumber("1.00.00"));// since R29.0
            // After-delete partner of rule 24, grouped under "WW_DeleteManholeObservation" and
            // carrying 135.
            rules[24].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 26
            rules[25] = new FeatureRuleDef(70,
                            "WW_DeleteSiteObservation_BD", Properties.Resources.FeatureRuleDescrDeleteSiteObservation,
                            RuleTriggerEvent.BeforeDelete, new
                            BeforeDeleteFeatureRuleDelegate(WW_DeleteSiteObservation_BD), "WW_DeleteSiteObservation",
                            new VersionNumber("1.00.00"));// since R29.0
            // Site observation pair, registered on Collection like the section and manhole pairs.
            // It is grouped under "WW_DeleteSiteObservation".
            rules[25].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 27
            rules[26] = new FeatureRuleDef(135,
                            "WW_DeleteSiteObservation_AD", Properties.Resources.FeatureRuleDescrDeleteSiteObservation,
                            RuleTriggerEvent.AfterDelete, new
                            AfterDeleteFeatureRuleDelegate(WW_DeleteSiteObservation_AD), "WW_DeleteSiteObservation",
                            new VersionNumber("1.00.00"));// since R29.0
            // Last observation rule. Renaming its group name without changing rule 26 would leave
            // the two site rules under different names.
            rules[26].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Collection));

            // Feature rule 28
            rules[27] = new FeatureRuleDef(34,
                            "WW_CopyLengthSection_BI", Properties.Resources.FeatureRuleDescrCopyLength, RuleTriggerEvent.BeforeInsert,
                            new BeforeInsertUpdateFeatureRuleDelegate(CopyLengthSection_BI),
                            new VersionNumber("1.00.00"));// since R29.0
            // Length copy is split by event and class type. Insert is handled here before the row
            // is stored, on attribute classes, with 34.
            rules[27].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 29
            rules[28] = new FeatureRuleDef(134,
                            "WW_CopyLengthLine_AU", Properties.Resources.FeatureRuleDescrCopyLength, RuleTriggerEvent.AfterUpdate,
                            new AfterInsertUpdateFeatureRuleDelegate(CopyLengthLine_AU),
                            new VersionNumber("1.00.00"));// since R29.0
            // Update side of the length copy. It runs after the update on line classes, with 134,
            // and shares rule 28's description.
            rules[28].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));

            // Feature rule 30
            rules[29] = new FeatureRuleDef(33,
                            "WW_CopyInputOutputZ_AI", Properties.Resources.FeatureRuleDescrCopyInputOutputZ,
                            RuleTriggerEvent.AfterInsert, new
                            AfterInsertUpdateFeatureRuleDelegate(CopyInputOutputZ_AI), new VersionNumber("1.00.00"));// since R29.0
            // Insert side of the Z copy runs after the row is stored, while the update side in
            // rule 31 runs before. Both are on attribute classes and carry 33, the lowest first
            // argument in the array.
            rules[29].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 31 
            rules[30] = new FeatureRuleDef(33,
                            "WW_CopyInputOutputZ_BU", Properties.Resources.FeatureRuleDescrCopyInputOutputZ,
                            RuleTriggerEvent.BeforeUpdate, new
                            BeforeInsertUpdateFeatureRuleDelegate(CopyInputOutputZ_BU), new VersionNumber("1.00.00"));// since R29.0
            // Before-update half of the Z copy, sharing rule 30's description and number but not a
            // group name.
            rules[30].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));
            
            // Feature rule 32
            rules[31] = new FeatureRuleDef(137,
                            "WW_CalcPipeLengthLine_AU", Properties.Resources.FeatureRuleDescrCalculatePipeLength,
                            RuleTriggerEvent.AfterUpdate, new
                            AfterInsertUpdateFeatureRuleDelegate(CalculatePipeLengthLine_AU),
                            new VersionNumber("1.00.00"));// since R29.0
            // First of three rules with the pipe length description. This one fires after update
            // on line classes and carries 137.
            rules[31].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.LineString));

            // Feature rule 33
            rules[32] = new FeatureRuleDef(137,
                            "WW_CalcPipeLengthPoint_AI", Properties.Resources.FeatureRuleDescrCalculatePipeLength,
                            RuleTriggerEvent.AfterInsert, new
                            AfterInsertUpdateFeatureRuleDelegate(CalculatePipeLengthPoint_AI),
                            new VersionNumber("1.00.00"));// since R29.0
            // The name says Point, but this rule is registered on attribute classes. It fires
            // after insert and carries 137, like rule 32.
            rules[32].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 34
            rules[33] = new FeatureRuleDef(37,
                            "WW_CalcPipeLengthSection_BI", Properties.Resources.FeatureRuleDescrCalculatePipeLength,
                            RuleTriggerEvent.BeforeInsert, new
                            BeforeInsertUpdateFeatureRuleDelegate(CalculatePipeLengthSection_BI),
                            new VersionNumber("1.00.00"));// since R29.0            
            // Third pipe length rule. It fires before insert on attribute classes with 37, so it
            // runs before the row exists, where rule 33 runs after.
            rules[33].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 35
            rules[34] = new FeatureRuleDef(155,
                            "WW_SetInputStepAndFallHeightDefault_AI", Properties.Resources.FeatureRuleDescrSetInputStepAndFallHeightDefault, RuleTriggerEvent.AfterInsert,
                            new AfterInsertUpdateFeatureRuleDelegate(SetInputStepAndFallHeightDefault_AI),
                            new VersionNumber("1.00.00"));// since R29.0
            // Fires only after insert on polygon classes. Later updates do not reapply these
            // defaults through this rule.
            rules[34].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Polygon));

            // Feature rule 36
            rules[35] = new FeatureRuleDef(70,
                            "WW_CalculateSectionTopoChange_BU", Properties.Resources.FeatureRuleDescrComputeSectionElevation,
                            RuleTriggerEvent.BeforeUpdate, new
                            BeforeInsertUpdateFeatureRuleDelegate(CalculateSectionTopoChange_BU), "CalculateSectionTopoChange",
                            new VersionNumber("1.00.00"));// since R29.0
            // Rules 36 to 38 share the "CalculateSectionTopoChange" name and cover before update,
            // after update and after insert on attribute classes. They reuse the section elevation
            // description.
            rules[35].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 37
            rules[36] = new FeatureRuleDef(70,
                            "WW_CalculateSectionTopoChange_AU", Properties.Resources.FeatureRuleDescrComputeSectionElevation,
                            RuleTriggerEvent.AfterUpdate, new AfterInsertUpdateFeatureRuleDelegate(
                            CalculateSectionTopoChange_AU), "CalculateSectionTopoChange",
                            new VersionNumber("1.00.00"));// since R29.0
            // After-update member of the "CalculateSectionTopoChange" group. It pairs with the
            // before-update rule 36 and carries the same number, 70.
            rules[36].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));            

            // Feature rule 38
            rules[37] = new FeatureRuleDef(70,
            "WW_CalculateSectionTopoChange_AI", Properties.Resources.FeatureRuleDescrComputeSectionElevation,
            RuleTriggerEvent.AfterInsert, new AfterInsertUpdateFeatureRuleDelegate(
            CalculateSectionTopoChange_AI), "CalculateSectionTopoChange", new VersionNumber("1.00.00"));// since R29.0
            // After-insert member of the same group. No before-insert rule carries this group
            // name, so inserts reach the group only after the row is stored.
            rules[37].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));            

            // Feature rule 39
            rules[38] = new FeatureRuleDef(70,
                            "WW_ComputeNbrOfSectionsTopoChange_BD", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.BeforeDelete, new
                            BeforeDeleteFeatureRuleDelegate(ComputeNbrOfSectionsTopoChange_BD), "ComputeNbrOfSectionsTopoChange",
                            new VersionNumber("1.00.00"));// since R29.0
            // Rules 39 and 40 share "ComputeNbrOfSectionsTopoChange". They are the attribute-class
            // delete counterpart to the line-class section count rules 6 and 7.
            rules[38].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));

            // Feature rule 40
            rules[39] = new FeatureRuleDef(70,
                            "WW_ComputeNbrOfSectionsTopoChange_AD", Properties.Resources.FeatureRuleDescrCompNbrOfSections,
                            RuleTriggerEvent.AfterDelete, new
                            AfterDeleteFeatureRuleDelegate(ComputeNbrOfSectionsTopoChange_AD), "ComputeNbrOfSectionsTopoChange",
                            new VersionNumber("1.00.00"));// since R29.0
            // After-delete partner of rule 39. Like every member of its group, it is on attribute
            // classes and carries 70.
            rules[39].AddFeatureClassType
                (new FeatureClassTypeDef(FeatureClassType.Attribute));
            // The array has a fixed length of 40, and indexes 0 to 39 are each assigned above.
            // Adding a rule needs both a larger array size and a new assignment, or an unassigned
            // slot is returned as null.
            return rules;
        }
        #endregion FeatureRulePlugIn Members
    }
}
