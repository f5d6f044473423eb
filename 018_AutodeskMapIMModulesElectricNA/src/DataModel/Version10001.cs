/*
 * Registers feature rules on the electric document's feature classes as the 1.0.1 structure
 * update. UpdateStructure builds one FeatureRules instance and looks up each target feature class
 * by table name through TBConnection. It then passes each rule method, wrapped in its delegate
 * type, together with the class to AddFeatureRule. A second rule object, from the shared topology
 * namespace, is attached to the connectivity class of the logical topology named "Electric".
 * UpdateCondition returns true, so the step does not depend on document state.
 */
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version10001 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        /// <summary>
        /// Version 1.0.1 identifies this step among the numbered update classes in this folder.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 1); }
        }

        public override string Commentary
        {
            get { return Resources.Version10001Description; }
        }

        /// <summary>
        /// Return true to update, false to not run.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                // Always run.
                return true;
            }
        }

        public override void UpdateStructure()
        {
            #region Create cross section of segments and structures

            // One shared FeatureRules instance supplies every module rule method below. The pole
            // and tower registrations reuse the same pair of CreatePoleTowerCrossSection methods.
            FeatureRules featureRules = new FeatureRules();
            // Each class is fetched once and reused. For example, ductFC serves all three duct
            // registrations: one insert/update rule and two delete rules.
            FeatureClass segmentFC = this.TBConnection.FeatureClasses["EL_SEGMENT"];
            FeatureClass poleFC = this.TBConnection.FeatureClasses["EL_POLE"];
            FeatureClass towerFC = this.TBConnection.FeatureClasses["EL_TOWER"];
            FeatureClass ductFC = this.TBConnection.FeatureClasses["EL_DUCT"];
            FeatureClass conductorFC = this.TBConnection.FeatureClasses["EL_CONDUCTOR"];
            FeatureClass snappointFC = this.TBConnection.FeatureClasses["EL_SNAPPOINT"];
            FeatureClass csDuctFC = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
            FeatureClass csConductorFC = this.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
            FeatureClass csOriginFC = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            FeatureClass maintenanceFC = this.TBConnection.FeatureClasses["EL_MAINTENANCE"];

            // Segments, poles and towers each get a pair of rules from the same cross-section
            // method family: one through the before-insert/update delegate type and one through
            // the after-insert/update type.
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.CreateSegmentCrossSection_BU), segmentFC);
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(featureRules.CreateSegmentCrossSection_AU), segmentFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.CreatePoleTowerCrossSection_BU), poleFC);
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(featureRules.CreatePoleTowerCrossSection_AU), poleFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.CreatePoleTowerCrossSection_BU), towerFC);
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(featureRules.CreatePoleTowerCrossSection_AU), towerFC);
            // Ducts get only the before-insert/update cross-section rule, with no
            // after-insert/update counterpart.
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.CreateDuctCrossSection_BU), ductFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.MoveAccordingSnappoint_BU), snappointFC);
            // For deletes, cross-section conductors get only a before-delete rule. Conductors,
            // ducts and cross-section ducts each get a before-delete and after-delete pair.
            this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(featureRules.DeleteCSConductor_BD), csConductorFC);
            this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(featureRules.DeleteConductor_BD), conductorFC);
            this.AddFeatureRule(new AfterDeleteFeatureRuleDelegate(featureRules.DeleteConductor_AD), conductorFC);
            this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(featureRules.DeleteDuct_BD), ductFC);
            this.AddFeatureRule(new AfterDeleteFeatureRuleDelegate(featureRules.DeleteDuct_AD), ductFC);
            this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(featureRules.DeleteCSDuct_BD), csDuctFC);
            this.AddFeatureRule(new AfterDeleteFeatureRuleDelegate(featureRules.DeleteCSDuct_AD), csDuctFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.MoveCsLegendDecoration_BU), csOriginFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(featureRules.ComputeNextMaintenanceDate_BIU), maintenanceFC);

            #endregion
			
            #region Add Logical Topology Feature Rules

            // This FeatureRules type comes from the shared topology namespace and is distinct from
            // the module's own FeatureRules used above.
            Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules topologyFeatureRules = new Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules();
            // The cast assumes the topology registered as "Electric" is a LogicalTopology; any
            // other type makes it throw InvalidCastException. A null result would fail on the
            // ConnectivityClass access in the next line.
            Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)this.TBConnection.Topologies["Electric"];
            // Both validation methods use the before-insert/update delegate type. They attach to
            // the topology's connectivity class rather than to a feature class looked up by name.
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(topologyFeatureRules.ValidateElectricToplogy_BI), topology.ConnectivityClass);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(topologyFeatureRules.ValidateElectricToplogy_BU), topology.ConnectivityClass);

            #endregion
        }

        #endregion
    }
}
