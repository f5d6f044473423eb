/*
 * Schema update for version 1.0.8 that attaches the SetPointOrientation_BI and
 * SetPointOrientation_BU rules from the utility point rules to both the WA_POINT and WA_C_POINT
 * feature classes.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10008 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 8); }
        }

        public override string Commentary
        {
            get { return Resources.Version10008Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // Each rule definition is looked up once and attached to two feature classes, giving
            // four rule bindings in all. Unlike the CreateStartEndNode binding, no parameter array
            // is passed.
            RuleDef ruleSetPointOrientationBI = TBConnection.RuleDefs["SetPointOrientation_BI", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            RuleDef ruleSetPointOrientationBU = TBConnection.RuleDefs["SetPointOrientation_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            FeatureClass fC = TBConnection.FeatureClasses["WA_POINT"];
            TBConnection.RuleBases.Add(ruleSetPointOrientationBI, fC);
            TBConnection.RuleBases.Add(ruleSetPointOrientationBU, fC);
            // The fC variable is reused for the control point class.
            fC = TBConnection.FeatureClasses["WA_C_POINT"];
            TBConnection.RuleBases.Add(ruleSetPointOrientationBI, fC);
            TBConnection.RuleBases.Add(ruleSetPointOrientationBU, fC);
        }
    }
}
