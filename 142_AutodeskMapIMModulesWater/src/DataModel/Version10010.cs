/*
 * Schema update for version 1.0.10 that binds a set of feature rules to the water network classes.
 * The point rules (orientation, moving connected lines, duplicate rejection and soft splitting) go
 * to WA_POINT and WA_C_POINT. The vertex split rules go to WA_LINE and WA_C_LINE. The pressure and
 * supply zone rules go to WA_LINE, WA_POINT and the attribute classes listed in Constants. Rules
 * from the shared utility assembly are found by fixed DLL and type names, while the zone and
 * duplicate rules come from this module's FeatureRules type.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10010 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 10); }
        }

        public override string Commentary
        {
            get { return Resources.Version10010Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // The four feature class lookups are done once and shared by every region below. The
            // control line class is used only by the vertex split rules at the end.
            FeatureClass fCPoint = TBConnection.FeatureClasses["WA_POINT"];
            FeatureClass fCLine = TBConnection.FeatureClasses["WA_LINE"];
            FeatureClass fCCPoint = TBConnection.FeatureClasses["WA_C_POINT"];
            FeatureClass fCCLine = TBConnection.FeatureClasses["WA_C_LINE"];

            #region SetPointOrientation_BI...
            // Version10008 binds these same two orientation rules to the same two point classes.
            RuleDef ruleSetPointOrientationBI = TBConnection.RuleDefs["SetPointOrientation_BI", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleSetPointOrientationBI, fCPoint);
            TBConnection.RuleBases.Add(ruleSetPointOrientationBI, fCCPoint);
            #endregion

            #region SetPointOrientation_BU...
            RuleDef ruleSetPointOrientationBU = TBConnection.RuleDefs["SetPointOrientation_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleSetPointOrientationBU, fCPoint);
            TBConnection.RuleBases.Add(ruleSetPointOrientationBU, fCCPoint);
            #endregion

            #region MoveConnectedLines_BU...
            // MoveConnectedLines has two separate definitions, _BU and _AU, and each is bound on
            // its own to both point classes.
            RuleDef ruleMoveConnectedLinesBU = TBConnection.RuleDefs["MoveConnectedLines_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleMoveConnectedLinesBU, fCPoint);
            TBConnection.RuleBases.Add(ruleMoveConnectedLinesBU, fCCPoint);
            #endregion

            #region MoveConnectedLines_AU...
            RuleDef ruleMoveConnectedLinesAU = TBConnection.RuleDefs["MoveConnectedLines_AU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleMoveConnectedLinesAU, fCPoint);
            TBConnection.RuleBases.Add(ruleMoveConnectedLinesAU, fCCPoint);
            #endregion

            #region RejectDuplicatePoints_BIU...
            // The rule is located through typeof(FeatureRules), so the module name and full type
            // name follow the compiled FeatureRules class instead of fixed strings.
            RuleDef ruleRejectDuplicatePointsBIU = TBConnection.RuleDefs["RejectDuplicatePoints_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            // The rule takes three parameters. The first and third keep their defaults, and only
            // the second is set, here to WA_C_CABLE_POINT for the water point class.
            TBConnection.RuleBases.Add(ruleRejectDuplicatePointsBIU, fCPoint, new string[] { ruleRejectDuplicatePointsBIU.Parameters[0].DefaultValue, "WA_C_CABLE_POINT", ruleRejectDuplicatePointsBIU.Parameters[2].DefaultValue });
            // Builds a comma-separated list of Constants.PointAttrFCNames to use as the second
            // parameter for the control point class. For names A and B, the loop yields "A,B," and
            // the trailing comma is then trimmed to give "A,B".
            StringBuilder exclList = new StringBuilder();
            foreach (string sTmp in Constants.PointAttrFCNames)
                exclList.Append(sTmp).Append(',');
            // Guards an empty name list: the length stays 0, and an empty string is passed as the
            // parameter.
            if (exclList.Length > 0)
                exclList.Length -= 1;
            TBConnection.RuleBases.Add(ruleRejectDuplicatePointsBIU, fCCPoint, new string[] { ruleRejectDuplicatePointsBIU.Parameters[0].DefaultValue, exclList.ToString(), ruleRejectDuplicatePointsBIU.Parameters[2].DefaultValue });
            #endregion

            #region AutoSoftSplitLines_BIU...
            RuleDef ruleAutoSoftSplitLinesBIU = TBConnection.RuleDefs["AutoSoftSplitLines_BIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleAutoSoftSplitLinesBIU, fCPoint);
            TBConnection.RuleBases.Add(ruleAutoSoftSplitLinesBIU, fCCPoint);
            #endregion

            #region AutoSoftSplitLines_AIU...
            RuleDef ruleAutoSoftSplitLinesAIU = TBConnection.RuleDefs["AutoSoftSplitLines_AIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules"];
            TBConnection.RuleBases.Add(ruleAutoSoftSplitLinesAIU, fCPoint);
            TBConnection.RuleBases.Add(ruleAutoSoftSplitLinesAIU, fCCPoint);
            #endregion

            #region SetPressureZone_BIU...
            // The pressure zone _BIU and _AIU rules go to the water point and water line classes,
            // but not to the control classes.
            RuleDef ruleSetPressureZoneBIU = TBConnection.RuleDefs["SetPressureZone_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            TBConnection.RuleBases.Add(ruleSetPressureZoneBIU, fCPoint);
            TBConnection.RuleBases.Add(ruleSetPressureZoneBIU, fCLine);
            #endregion

            #region SetPressureZone_AIU...
            RuleDef ruleSetPressureZoneAIU = TBConnection.RuleDefs["SetPressureZone_AIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            TBConnection.RuleBases.Add(ruleSetPressureZoneAIU, fCPoint);
            TBConnection.RuleBases.Add(ruleSetPressureZoneAIU, fCLine);
            #endregion

            #region SetPressureZone_BI...
            // The _BI variant is bound instead to each class named in Constants.PointAttrFCNames
            // and Constants.LineAttrFCNames, with one feature class lookup per name.
            RuleDef ruleSetPressureZoneBI = TBConnection.RuleDefs["SetPressureZone_BI", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            foreach (string fcName in Constants.PointAttrFCNames)
            {
                FeatureClass fC = TBConnection.FeatureClasses[fcName];
                TBConnection.RuleBases.Add(ruleSetPressureZoneBI, fC);
            }
            foreach (string fcName in Constants.LineAttrFCNames)
            {
                FeatureClass fC = TBConnection.FeatureClasses[fcName];
                TBConnection.RuleBases.Add(ruleSetPressureZoneBI, fC);
            }
            #endregion

            #region SetSupplyZone_BIU...
            // The supply zone rules are bound to the water line class only, with no point class
            // binding.
            RuleDef ruleSetSupplyZoneBIU = TBConnection.RuleDefs["SetSupplyZone_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            TBConnection.RuleBases.Add(ruleSetSupplyZoneBIU, fCLine);
            #endregion

            #region SetSupplyZone_AIU...
            RuleDef ruleSetSupplyZoneAIU = TBConnection.RuleDefs["SetSupplyZone_AIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            TBConnection.RuleBases.Add(ruleSetSupplyZoneAIU, fCLine);
            #endregion

            #region SetSupplyZone_BI...
            // Works like the pressure zone _BI loop, but only over the line attribute classes.
            RuleDef ruleSetSupplyZoneBI = TBConnection.RuleDefs["SetSupplyZone_BI", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            foreach (string fcName in Constants.LineAttrFCNames)
            {
                FeatureClass fC = TBConnection.FeatureClasses[fcName];
                TBConnection.RuleBases.Add(ruleSetSupplyZoneBI, fC);
            }
            #endregion

            #region AutoSoftSplitAtVertex_BIU...
            // These two rules come from the utility line rules type and are the only rules in this
            // step bound to WA_C_LINE.
            RuleDef ruleAutoSoftSplitAtVertexBIU = TBConnection.RuleDefs["AutoSoftSplitAtVertex_BIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            TBConnection.RuleBases.Add(ruleAutoSoftSplitAtVertexBIU, fCLine);
            TBConnection.RuleBases.Add(ruleAutoSoftSplitAtVertexBIU, fCCLine);
            #endregion

            #region AutoSoftSplitAtVertex_AIU...
            RuleDef ruleAutoSoftSplitAtVertexAIU = TBConnection.RuleDefs["AutoSoftSplitAtVertex_AIU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            TBConnection.RuleBases.Add(ruleAutoSoftSplitAtVertexAIU, fCLine);
            TBConnection.RuleBases.Add(ruleAutoSoftSplitAtVertexAIU, fCCLine);
            #endregion 
        }
    }
}
