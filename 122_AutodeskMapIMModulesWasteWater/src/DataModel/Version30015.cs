/*
 * Brings a document to structure version 3.0.15 by binding seven rules from the waste water
 * FeatureRules class to three feature classes. WW_SECTION gets four rules, WW_LINE two and
 * WW_INTERMEDIATE_POINT one. Each step looks up a rule definition in TBConnection.RuleDefs by rule
 * name, assembly file and class. It then binds that definition to a feature class with
 * RuleBases.Add. UpdateCondition is always true, so the steps run unconditionally once this
 * version is applied.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.15 documentupdate.
    /// </summary>
    public class Version30015 : DocumentStructureUpdateVersionBase
    {
        #region public update methods

        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 15); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30015Description; }
        }

        /// <summary>
        /// Gets condition for update structure.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Update the structure to add the length and elevation rules to section, line and intermediate point. 
        /// </summary>
        public override void UpdateStructure()
        {
            // The three feature classes are fetched once and reused. The same section object
            // receives four of the seven rules.
            FeatureClass section = TBConnection.FeatureClasses["WW_SECTION"];
            FeatureClass line = TBConnection.FeatureClasses["WW_LINE"];
            FeatureClass ip = TBConnection.FeatureClasses["WW_INTERMEDIATE_POINT"];
            // The variable is reassigned before each Add, so each binding uses the definition
            // looked up just above it.
            RuleDef ruleDef;

            //WW_CopyLengthSection_BI
            ruleDef = TBConnection.RuleDefs["WW_CopyLengthSection_BI",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            // The Add calls run in the order written, so WW_SECTION receives its rules in this
            // order: length, the two Z rules, then pipe length.
            TBConnection.RuleBases.Add(ruleDef, section);
            //WW_CopyLengthLine_AU
            ruleDef = TBConnection.RuleDefs["WW_CopyLengthLine_AU",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            // WW_LINE receives two rules: this one and the pipe length rule further down.
            TBConnection.RuleBases.Add(ruleDef, line);
            //WW_CopyInputOutputZ_AI
            ruleDef = TBConnection.RuleDefs["WW_CopyInputOutputZ_AI",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, section);
            //WW_CopyInputOutputZ_BU
            ruleDef = TBConnection.RuleDefs["WW_CopyInputOutputZ_BU",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, section);
            //WW_CalcPipeLengthLine_AU
            ruleDef = TBConnection.RuleDefs["WW_CalcPipeLengthLine_AU",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, line);
            //WW_CalcPipeLengthPoint_AI
            ruleDef = TBConnection.RuleDefs["WW_CalcPipeLengthPoint_AI",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            // The intermediate point class receives only this one rule.
            TBConnection.RuleBases.Add(ruleDef, ip);
            //WW_CalcPipeLengthSection_BI
            ruleDef = TBConnection.RuleDefs["WW_CalcPipeLengthSection_BI",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            // This fourth section binding is the last step; nothing is saved or refreshed after it
            // in this method.
            TBConnection.RuleBases.Add(ruleDef, section);
        }
        #endregion
    }
}
