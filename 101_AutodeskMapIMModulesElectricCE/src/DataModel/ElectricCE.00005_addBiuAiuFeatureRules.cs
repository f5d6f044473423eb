/*
 * Attaches the two electrical feature rules from a FeatureRules instance to the "EL" topology's
 * classes. These are every class that defines the topology, plus each attribute feature class
 * derived from it. UpdateStructure walks the defining classes, and AddFeatureRuleUtility applies
 * both rules to the class itself and then to its utility attribute classes.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
    /// <summary>
    /// DateTime: 27.12.2013
    /// 
    /// For all electrical features add:
    /// -Before Insert/Update Feature Rule "Electrical Features BIU"
    /// -After Insert/Update Feature Rule "Electrical Features AIU"
    /// </summary>
    public class Version20025 : DocumentStructureUpdateVersionBase
    {
        #region Implementation of IVersion
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 025); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20025Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();
            // Without an "EL" topology, the update does nothing and sends no message.
            Topology electricTopology = TBConnection.Topologies["EL"];
            if (electricTopology == null)
            {
                return;
            }
            foreach (FeatureClass geomFeatureClass in electricTopology.DefiningFeatureClasses)
            {
                AddFeatureRuleUtility(featureRules, geomFeatureClass);
            }
        }
        private void AddFeatureRuleUtility(FeatureRules featureRules, FeatureClass geomFeatureClass)
        {
            AddFeatureRule(featureRules.ElectricalFeature_BIU, geomFeatureClass);
            AddFeatureRule(featureRules.ElectricalFeature_AIU, geomFeatureClass);

            // UtilityFeatureClassFactory yields the utility classes tied to the geometry class.
            // Each one's AttrFeatureClass gets the same pair of rules, so attribute-only edits are
            // covered too.
            UtilityFeatureClass[] attribFeatureClasses = UtilityFeatureClassFactory.GetInstances(geomFeatureClass);
            foreach (UtilityFeatureClass attribFeatureClass1 in attribFeatureClasses)
            {
                AddFeatureRule(featureRules.ElectricalFeature_BIU, attribFeatureClass1.AttrFeatureClass);
                AddFeatureRule(featureRules.ElectricalFeature_AIU, attribFeatureClass1.AttrFeatureClass);
            }
        }
        #endregion
    }
}
