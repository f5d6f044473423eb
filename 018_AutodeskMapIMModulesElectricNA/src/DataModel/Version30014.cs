using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for adding new feature rules to Electric Topology, Version 3.0.14.
    /// </summary>
    public class Version30014 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase members

        /// <summary>
        /// Gets version number (ID) of this version.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be implemented to return the version number of the update/upgrade process.
        /// </para>
        /// <para>
        /// Used by Upgrade Wizard to determine the version number of the update.
        /// If this method fails to return the version number, the user is informed and the update is not executed.
        /// </para>
        /// </remarks>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 14);
            }
        }

        /// <summary>
        /// Gets information about this structure version.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version30014Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this version should be updated.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be overridden to return
        /// <c>true</c> if the version related update should be executed and <c>false</c> otherwise.
        /// </para>
        /// </remarks>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Update structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required. This method should be implemented to perform all the necessary steps to update the document structure.
        /// </para>
        /// <para>
        /// Called by Upgrade Wizard when it is determined that document needs to be updated.
        /// This method should create version specific updates. If any error occurs this method should rise an exception.
        /// </para>
        /// </remarks>
        public override void UpdateStructure()
        {
            // The topology is looked up by the name "Electric", and only its defining feature
            // classes are given the new rules.
            var electricTopology = this.TBConnection.Topologies["Electric"];
            // The rules class is fully qualified because this file also imports a namespace
            // holding another FeatureRules type; the shared electric class is the one intended
            // here.
            var rulesClass = new global::Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules();
            
            foreach (FeatureClass fc in electricTopology.DefiningFeatureClasses)
            {
                // Each defining class gets both the after-insert and after-update rule, so values
                // are propagated on creation and on change.
                this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.PropagateElectricValues_AI), fc);
                this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.PropagateElectricValues_AU), fc);
            }
        }
        #endregion
    }
}
