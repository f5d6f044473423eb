/*
 * Initializes the "Electric" and then the "Structural" logical topology as the 1.0.2 structure
 * update. InitLogicalTopology skips a topology already flagged Initialized. Otherwise it runs the
 * Maintainance utility over the connection, with a DefaultTopologyUpdater as the initialization
 * logic, and posts an information message naming the topology. Failures leave as
 * StructureUpdateException, either passed through unchanged or wrapping the original error.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.DefaultUpdater;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Initialize Logical Topology
    /// </summary>
    public class Version10002 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        /// <summary>
        /// The version
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 2); }
        }

        /// <summary>
        /// Description
        /// </summary>
        public override string Commentary
        {
            get { return Resources.Version10002Description; }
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

        /// <summary>
        /// Performs the update.
        /// </summary>
        public override void UpdateStructure()
        {
            #region Initialize Logical Topology

            // If initializing "Electric" throws, UpdateStructure stops before "Structural" is
            // touched.
            Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topo = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)this.TBConnection.Topologies["Electric"];
            this.InitLogicalTopology(topo);
            topo = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)this.TBConnection.Topologies["Structural"];
            this.InitLogicalTopology(topo);

            #endregion
        }

        public override void InitLogicalTopology(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topo)
        {
            // A null topology is rejected before any work. This also covers a name missing from
            // the Topologies collection, provided the lookup yields null for it.
            if (topo == null)
            {
                throw new ArgumentNullException("topo");
            }

            // Returning early on an initialized topology means a rerun leaves it alone and posts
            // no message for it.
            if (topo.Initialized)
            {
                return;
            }

            try
            {
                Maintainance utility = new Maintainance(this.TBConnection);

                ITopologyInitializationLogic initializationLogic = new DefaultTopologyUpdater();
                utility.InitializeTopology(topo, initializationLogic, null);
                this.SendUpdateInfoMessage(UpdateMessageType.Information, String.Format(Resources.UpdateMessageLogicalTopologyInitialized, topo.Name));
            }
            catch (System.Exception ex)
            {
                // An exception that is already a StructureUpdateException is rethrown with a bare
                // throw. This keeps its stack trace and avoids wrapping it a second time.
                if (ex is StructureUpdateException)
                {
                    throw;
                }

                // Any other exception becomes the inner exception of a StructureUpdateException
                // whose message includes the topology name.
                throw new StructureUpdateException(String.Format(Resources.UpdateMessageLogicalTopologyInitializationFailed, topo.Name), ex);
            }
        }
        #endregion
    }
}
