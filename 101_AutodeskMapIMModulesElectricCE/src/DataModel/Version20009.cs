/*
 * Adds topology validation rules as the 2.0.9 structure step. The EL topology is fetched and must
 * be a LogicalTopology, or TopologyNotFoundException is thrown before any rule is added.
 * ValidateElectricToplogy_BI and _BU from the topology FeatureRules are then registered on that
 * topology's connectivity class.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20009 : DocumentStructureUpdateVersionBase
    {
        public override Data.VersionNumber Version
        {
            get { return new Data.VersionNumber(2, 0, 9); }
        }

        public override string Commentary
        {
            get{ return Properties.Resources.Version20009Description;}
        }
        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            Data.Doc.Topologies.LogicalTopology fac = this.TBConnection.Topologies["EL"] as Data.Doc.Topologies.LogicalTopology;
            // The as cast also yields null when a topology named EL exists but is not a
            // LogicalTopology, so that case ends in the same exception.
            if (fac == null) 
            { 
                throw new Data.TopologyNotFoundException("EL"); 
            }
            Topology.FeatureRules Rules = new Topology.FeatureRules();
            this.AddFeatureRule(Rules.ValidateElectricToplogy_BI, fac.ConnectivityClass);
            this.AddFeatureRule(Rules.ValidateElectricToplogy_BU, fac.ConnectivityClass);
        }
    }
}
