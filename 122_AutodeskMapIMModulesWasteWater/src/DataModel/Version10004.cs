/*
 * Attaches feature rules to the waste-water feature classes as the 1.0.4 document structure step.
 * UpdateStructure first resolves ten feature classes by table name. It then repeatedly looks up a
 * rule definition by rule name, assembly file and type name, and binds it to one or more classes
 * through TBConnection.RuleBases.Add. General line and point rules come from the utilities
 * assembly, and module-specific rules come from the waste-water assembly. The variable toDefine is
 * reused for every lookup, so each Add call uses whichever definition was fetched just before it.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Modules.WasteWater.Properties;
    using Autodesk.Map.IM.Update;

    /// <summary>
    /// DocumentStructureUpdateBase class for version 1.0.4.
    /// </summary>
    public class Version10004 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the document structure version.
        /// </summary>
        public override VersionNumber Version
        {
            // A new VersionNumber is built on every read; 1, 0, 4 is the version this step
            // reports.
            get { return new VersionNumber(1, 0, 4); }
        }

        /// <summary>
        /// Gets a text string with explanations of the update.
        /// </summary>
        public override string Commentary
        {
            // The description comes from the module resources, so its text follows the resource
            // culture rather than a fixed string.
            get { return Resources.Version10004Description;  }
        }

        /// <summary>
        /// Gets a value indicating whether the update must be performed or not.
        /// </summary>
        public override bool UpdateCondition
        {
            // The condition is a constant true, so this class applies no check of its own before
            // UpdateStructure runs.
            get { return true; }
        }

        /// <summary>
        /// Update the underlying (database) structures.
        /// </summary>
        public override void UpdateStructure()
        {
            // All class handles are fetched up front by table name; every later Add call refers
            // only to these locals.
            FeatureClass line = this.TBConnection.FeatureClasses["WW_LINE"];
            FeatureClass point = this.TBConnection.FeatureClasses["WW_POINT"];
            FeatureClass maint = this.TBConnection.FeatureClasses["WW_MAINTENANCE"];
            FeatureClass manh = this.TBConnection.FeatureClasses["WW_MANHOLE"];
            FeatureClass cover = this.TBConnection.FeatureClasses["WW_COVER"];
            FeatureClass pointPol = this.TBConnection.FeatureClasses["WW_POINT_DETAIL_POLYGON"];
            FeatureClass subDrain = this.TBConnection.FeatureClasses["WW_SUB_DRAIN_AREA"];
            FeatureClass drain = this.TBConnection.FeatureClasses["WW_DRAIN_AREA"];
			FeatureClass sect = this.TBConnection.FeatureClasses["WW_SECTION"];
            FeatureClass washing = this.TBConnection.FeatureClasses["WW_WASHING_AREA"];

			// A rule definition is keyed by three strings: the rule name, the assembly file name
			// and the fully qualified type that holds the rule.
			RuleDef toDefine = TBConnection.RuleDefs["CreateStartEndNode", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
			// This is the only Add call here with a third argument: a string array naming
			// WW_MANHOLE, passed along with the rule for the line class.
			TBConnection.RuleBases.Add(toDefine, line, new string[] { "WW_MANHOLE" }); 

			// Two definitions from the same point rules type are held at once so that both can be
			// attached to the line class one after the other.
			toDefine = TBConnection.RuleDefs["SetPointOrientation_BI", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			RuleDef toDefine2 = TBConnection.RuleDefs["SetPointOrientation_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);
			TBConnection.RuleBases.Add(toDefine2, line);

			// The same two orientation definitions are fetched again and attached to the point
			// class, so each one ends up bound to both the line and point classes.
			toDefine = TBConnection.RuleDefs["SetPointOrientation_BI", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			toDefine = TBConnection.RuleDefs["SetPointOrientation_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			// The MoveConnectedLines and AutoSoftSplitLines pairs come from the point rules type
			// and are bound only to the point class.
			toDefine = TBConnection.RuleDefs["MoveConnectedLines_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			toDefine = TBConnection.RuleDefs["MoveConnectedLines_AU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			toDefine = TBConnection.RuleDefs["AutoSoftSplitLines_BIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			toDefine = TBConnection.RuleDefs["AutoSoftSplitLines_AIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			// The AutoSoftSplitAtVertex pair comes from the line rules type instead and is bound
			// to the line class.
			toDefine = TBConnection.RuleDefs["AutoSoftSplitAtVertex_BIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			toDefine = TBConnection.RuleDefs["AutoSoftSplitAtVertex_AIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);
						
			// From here on, definitions come from the waste-water assembly, and each one names the
			// type Autodesk.Map.IM.Modules.WasteWater.FeatureRules.
			toDefine = TBConnection.RuleDefs["WW_ComputeNextMaintDate_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, maint);

			toDefine = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_AI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, manh);

			// This variant of the manhole section-count rule is bound to the point class, while
			// the variant above is bound to the manhole class.
			toDefine = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_AU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			// All four WW_ComputeNbrOfSections definitions are bound to the line class, with one
			// Add call each.
			toDefine = TBConnection.RuleDefs["WW_ComputeNbrOfSections_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			toDefine = TBConnection.RuleDefs["WW_ComputeNbrOfSections_AIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			toDefine = TBConnection.RuleDefs["WW_ComputeNbrOfSections_BD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			toDefine = TBConnection.RuleDefs["WW_ComputeNbrOfSections_AD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			// The cover rules go to two classes: the connect-cover rule to the point class and the
			// polygon variant to the point detail polygon class.
			toDefine = TBConnection.RuleDefs["WW_ConnectCover_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, point);

			toDefine = TBConnection.RuleDefs["WW_ConnectCoverPolygon_AIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, pointPol);

			// The sub drain area class receives several definitions in this method; this is the
			// first of them.
			toDefine = TBConnection.RuleDefs["WW_ComputeSubDrainArea_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, subDrain);
             
			// The section and washing-area rules are split: the _BI form goes to the section class
			// and the _BU form goes to the line class.
			toDefine = TBConnection.RuleDefs["WW_ConnSectionWashingArea_BI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, sect);

			toDefine = TBConnection.RuleDefs["WW_ConnSectionWashingArea_BU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, line);

			// The reverse washing-area rule is bound to the washing area class itself.
			toDefine = TBConnection.RuleDefs["WW_ConnWashingAreaSection_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, washing);

			// This definition and the next are bound to the sub drain area class and the drain
			// area class respectively.
			toDefine = TBConnection.RuleDefs["WW_ConnSubAreaWDrainArea_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, subDrain);

			toDefine = TBConnection.RuleDefs["WW_ConnDrainAreaWSubArea_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, drain);

			// One definition is bound to three classes, section, manhole and cover, by reusing
			// toDefine for three Add calls.
			toDefine = TBConnection.RuleDefs["WW_ComputeSectionElevation_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, sect);
			TBConnection.RuleBases.Add(toDefine, manh);
			TBConnection.RuleBases.Add(toDefine, cover);

			// The sub drain area rule and its section counterpart are bound to the sub drain area
			// and section classes respectively.
			toDefine = TBConnection.RuleDefs["WW_ConnSubDrainAreaSection_BI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, subDrain);

			toDefine = TBConnection.RuleDefs["WW_ConnSectionSubDrainArea_BI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, sect);

			// This definition is bound to both the sub drain area class and the line class.
			toDefine = TBConnection.RuleDefs["WW_ConnSubDrainAreaSection_BU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, subDrain);
			TBConnection.RuleBases.Add(toDefine, line);

			// The manhole link rule for sub drain areas is bound to the sub drain area class.
			toDefine = TBConnection.RuleDefs["WW_ConnSubDrainAreaManhole_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, subDrain);

			// The manhole-to-sub-drain-area definition is bound to the section class.
			toDefine = TBConnection.RuleDefs["WW_ConnManholeSubDrainArea_BIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(toDefine, sect);
        }
    }
}
