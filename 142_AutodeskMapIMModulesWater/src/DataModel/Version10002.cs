/*
 * Schema update for version 1.0.2 that attaches the CreateStartEndNode rule, taken from the
 * utility line rules in Autodesk.Map.IM.Utilities.App.dll, to the WA_LINE and WA_C_LINE feature
 * classes.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10002 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 2); }
        }

        public override string Commentary
        {
            get { return Resources.Version10002Description; }
        }

        public override bool UpdateCondition
        {
            // Returns true unconditionally, so nothing in this class makes the step depend on the
            // current data.
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // attach "CreateStartEndNode" to WA_LINE
            RuleDef rule = TBConnection.RuleDefs["CreateStartEndNode", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            FeatureClass fC = TBConnection.FeatureClasses["WA_LINE"];
            // The one-element array is the rule's parameter list. The same RuleDef instance is
            // reused for WA_C_LINE below, with WA_C_CABLE_POINT in place of WA_FITTING.
            TBConnection.RuleBases.Add(rule, fC, new string[] { "WA_FITTING" });
            // attach "CreateStartEndNode" to WA_C_LINE
            fC = TBConnection.FeatureClasses["WA_C_LINE"];
            TBConnection.RuleBases.Add(rule, fC, new string[] { "WA_C_CABLE_POINT" });
        }

    }
}
