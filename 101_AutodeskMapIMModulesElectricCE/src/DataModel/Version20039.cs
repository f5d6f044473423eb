/*
 * Adds the DeleteInternalFeature_BD and DeleteInternalFeature_AD rules to each feature class that
 * defines the EL topology. The same pair also goes on the attribute feature class of each utility
 * feature class built on those classes. UpdateStructure walks the defining classes and hands each
 * one to AddFeatureRuleUtility, which assigns the rules.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20039 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 39);

        public override string Commentary => Properties.Resources.Version20039Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = TBConnection.Topologies["EL"];

            // A database without an EL topology gets no rules.
            if (topology == null) { return; }
            foreach (FeatureClass geomFeatureClass in (topology as Autodesk.Map.IM.Data.Doc.Topologies.Topology).DefiningFeatureClasses)
            {
                AddFeatureRuleUtility(featureRules, geomFeatureClass);
            }
  
        }

        private void AddFeatureRuleUtility(FeatureRules featureRules, FeatureClass geomFeatureClass)
        {
            AddFeatureRule(featureRules.DeleteInternalFeature_BD, geomFeatureClass);
            AddFeatureRule(featureRules.DeleteInternalFeature_AD, geomFeatureClass);

            // GetInstances can return several utility classes for one geometry class, and the
            // AttrFeatureClass of each one receives the same pair.
            UtilityFeatureClass[] validities = Autodesk.Map.IM.Utilities.UtilityFeatureClassFactory.GetInstances(geomFeatureClass);
            foreach (Autodesk.Map.IM.Utilities.UtilityFeatureClass validity in validities)
            {
                AddFeatureRule(featureRules.DeleteInternalFeature_BD, validity.AttrFeatureClass);
                AddFeatureRule(featureRules.DeleteInternalFeature_AD, validity.AttrFeatureClass);
            }
        }
    }
}
