/*
 * Defines step 1.0.2 of the gas data model structure update. Its condition always reports true,
 * and UpdateStructure looks up five gas feature classes by table name and attaches feature-rule
 * definitions to them through TBConnection.RuleBases. Generic utility rules from the Utilities
 * application library go onto the GA_LINE/GA_C_LINE and GA_POINT/GA_C_POINT classes. The gas
 * module's own pressure-zone and supply-zone rules, resolved from the FeatureRules type's module
 * and full name, are added and then switched off. A maintenance-date rule is attached last.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
    /// <summary>
    /// 	<para>The definition of the version 1.0.2 of the structure.</para>
    /// </summary>
    public class Version10002 : DocumentStructureUpdateVersionBase
    {
        #region Public Properties

        /// <summary>
        /// 	<para> Evaluates the update version.</para>
        /// </summary>
        /// <returns>
        /// 	<para> The version of the structure.</para>
        /// </returns>
        public override VersionNumber Version
        {
            // A new VersionNumber is built on every read; its parts 1, 0, 2 are the number by
            // which this update step is identified.
            get { return new VersionNumber(1, 0, 2); }
        }

        /// <summary>
        /// 	<para>Gets the commentary to the update.</para>
        /// </summary>
        /// <returns>
        /// 	<para>The commentary to the update.</para>
        /// </returns>
        public override string Commentary
        {
            // The description text comes from the module's resource file rather than a literal, so
            // it follows the resource culture.
            get { return Resources.Version10002Description; }
        }

        /// <summary>
        /// The getter returns true unconditionally, so this step adds no condition of its own on
        /// whether it runs.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// 	<para> Evaluates the update instructions of the document structure.</para>
        /// </summary>
        /// <returns>
        /// 	<para>The update instructions.</para>
        /// </returns>
        public override void UpdateStructure()
        {
            // Both variables are reused throughout: each rule lookup overwrites ruleDef, and
            // ruleBase holds the result of the latest Add so that result can be deactivated.
            RuleDef ruleDef = null;
            RuleBase ruleBase = null;
            // Each feature class is resolved once by table name and reused for every rule
            // attachment below.
            FeatureClass lineFeatureClass = TBConnection.FeatureClasses["GA_LINE"];
            FeatureClass cableLineFeatureClass = TBConnection.FeatureClasses["GA_C_LINE"];
            FeatureClass pointFeatureClass = TBConnection.FeatureClasses["GA_POINT"];
            FeatureClass cablePointFeatureClass = TBConnection.FeatureClasses["GA_C_POINT"];
            FeatureClass maintenanceFeatureClass = TBConnection.FeatureClasses["GA_MAINTENANCE"];

            #region Add RuleBases to existing FeatureClasses

            // Utility rules are identified by method name, assembly file name and full type name.
            // CreateStartEndNode gets a one-element parameter array per class; the plug-in's
            // 1.0.11 after-update handler later rewrites the GA_C_LINE parameter to
            // GA_C_CABLE_POINT.
            ruleDef = TBConnection.RuleDefs["CreateStartEndNode", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, lineFeatureClass, new string[] { "GA_FITTING" } );
            TBConnection.RuleBases.Add(ruleDef, cableLineFeatureClass, new string[] { "GA_C_CABLE" });

            // The orientation rule comes in two variants, BI and BU, and each is attached to both
            // point classes with no parameters.
            ruleDef = TBConnection.RuleDefs["SetPointOrientation_BI", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef,pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass );

            ruleDef = TBConnection.RuleDefs["SetPointOrientation_BU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef,pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass);

            // The connected-lines rules are likewise attached as a BU/AU pair to both point
            // classes.
            ruleDef = TBConnection.RuleDefs["MoveConnectedLines_BU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass);

            ruleDef = TBConnection.RuleDefs["MoveConnectedLines_AU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass);

            // Soft splitting of lines is triggered from the point classes, again as a BIU/AIU
            // pair.
            ruleDef = TBConnection.RuleDefs["AutoSoftSplitLines_BIU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass);

            ruleDef = TBConnection.RuleDefs["AutoSoftSplitLines_AIU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            TBConnection.RuleBases.Add(ruleDef, cablePointFeatureClass);

            // Splitting at a vertex is attached to the two line classes rather than the point
            // classes.
            ruleDef = TBConnection.RuleDefs["AutoSoftSplitAtVertex_BIU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef,lineFeatureClass);
            TBConnection.RuleBases.Add(ruleDef,cableLineFeatureClass);

            ruleDef = TBConnection.RuleDefs["AutoSoftSplitAtVertex_AIU", @"Autodesk.Map.IM.Utilities.App.dll", @"Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            TBConnection.RuleBases.Add(ruleDef,lineFeatureClass);
            TBConnection.RuleBases.Add(ruleDef,cableLineFeatureClass);

            // Pressure Zone
            ruleDef = TBConnection.RuleDefs["GA_SetPressureZone_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            // Add returns the created rule base, and only a non-null result is changed. Setting
            // Active to false and then calling Update stores the rule as registered but inactive.
            // The same add, deactivate and update pattern repeats for every zone rule below.
            ruleBase = TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleBase = TBConnection.RuleBases.Add(ruleDef, lineFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleDef = TBConnection.RuleDefs["GA_SetPressureZone_AIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            ruleBase = TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleBase = TBConnection.RuleBases.Add(ruleDef, lineFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleDef = TBConnection.RuleDefs["GA_SetPressureZone_BI", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            // This query returns every line-string feature class of the GA dictionary, not a
            // single named class. The BI pressure-zone rule is therefore added, inactive, to each
            // of them.
            IList<FeatureClass> cableLineFeatureClassList = TBConnection.Utilities["GA"].Dictionary.GetFeatureClasses(FeatureClassType.LineString);
            foreach (FeatureClass cableLineFC in cableLineFeatureClassList)
            {
                ruleBase = TBConnection.RuleBases.Add(ruleDef, cableLineFC);
                if (ruleBase != null)
                {
                    ruleBase.Active = false;
                    TBConnection.RuleBases.Update(ruleBase);
                }
            }

            // Every point feature class of the GA dictionary is collected here. The list is kept
            // and reused for the supply-zone BI rule further down.
            IList<FeatureClass> cablePointFeatureClassList = TBConnection.Utilities["GA"].Dictionary.GetFeatureClasses(FeatureClassType.Point);
            foreach (FeatureClass cablePointFC in cablePointFeatureClassList)
            {
                ruleBase = TBConnection.RuleBases.Add(ruleDef, cablePointFC);
                if (ruleBase != null)
                {
                    ruleBase.Active = false;
                    TBConnection.RuleBases.Update(ruleBase);
                }
            }

            // Supply Zone
            ruleDef = TBConnection.RuleDefs["GA_SetSupplyZone_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            // The supply-zone BIU rule goes only onto GA_LINE, while the AIU variant below goes
            // onto both GA_POINT and GA_LINE.
            ruleBase = TBConnection.RuleBases.Add(ruleDef, lineFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleDef = TBConnection.RuleDefs["GA_SetSupplyZone_AIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            ruleBase = TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleBase = TBConnection.RuleBases.Add(ruleDef, lineFeatureClass);
            if (ruleBase != null)
            {
                ruleBase.Active = false;
                TBConnection.RuleBases.Update(ruleBase);
            }

            ruleDef = TBConnection.RuleDefs["GA_SetSupplyZone_BI", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            // The point-class list fetched for the pressure-zone rule is iterated again, so the
            // dictionary is not queried a second time.
            foreach (FeatureClass cablePointFC in cablePointFeatureClassList)
            {
                ruleBase = TBConnection.RuleBases.Add(ruleDef, cablePointFC);
                if (ruleBase != null)
                {
                    ruleBase.Active = false;
                    TBConnection.RuleBases.Update(ruleBase);
                }
            }

            // Maintenance
            ruleDef = TBConnection.RuleDefs["GA_ComputeNextMaintDate_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            // Unlike the zone rules, the maintenance-date rule's Add result is neither checked nor
            // deactivated, so it keeps whatever active state Add gives it.
            TBConnection.RuleBases.Add(ruleDef, maintenanceFeatureClass);


            #endregion
        }

        #endregion

    }
}
