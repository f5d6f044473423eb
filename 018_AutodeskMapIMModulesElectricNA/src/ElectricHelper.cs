/*
 * Module-specific electric helper. It reuses the shared helper instance per connection and adds
 * settings, the two topologies and the suspend and resume of the cross-section move rule. The
 * move-rule methods and the settings look up their collaborators through the helper's Connection
 * each time they are called. The topology getters throw when no Connection is set.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.ElectricNA.Forms;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;
using Doc = Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [UsedImplicitly]
    internal class ElectricHelper : Electric.Common.ElectricHelper
    {
        [NotNull]
        public new static ElectricHelper GetInstance([NotNull] TBConnection connection)
        {
            return (ElectricHelper)Electric.Common.ElectricHelper.GetInstance(connection);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any code that calls this constructor fails to
        /// compile; the overload taking an Application is the one that can be called.
        /// </summary>
        [Obsolete("Use the constructor with Application instance.", true)]
        public ElectricHelper([NotNull] TBConnection connection, MapLogic mapLogic) : base(connection, mapLogic)
        {
        }

        public ElectricHelper(Application application, [NotNull] TBConnection connection, MapLogic mapLogic) :
            base(application, connection, mapLogic)
        {
        }

        /// <summary>
        /// Asks the feature rules object for the current Connection to suspend its
        /// move-in-cross-section rule, and passes its bool result straight back.
        /// </summary>
        public override bool SuspendFeatureRuleMoveInCrossSection()
        {
            var featureRules = CommonFeatureRules.GetFeatureRules(Connection);
            return featureRules.SuspendMoveInCrossSection();
        }

        /// <summary>
        /// Hands baseState to the same connection's feature rules so the move-in-cross-section rule
        /// can be restored.
        /// </summary>
        public override void ResumeFeatureRuleMoveInCrossSection(bool baseState)
        {
            var featureRules = CommonFeatureRules.GetFeatureRules(Connection);
            featureRules.ResumeMoveInCrossSection(baseState);
        }

        [NotNull]
        public override IElectricSettings GetElectricSettings(Dependency dependency)
        {
            // Returns the electric settings for this connection and dependency.
            return ElectricNASettings.GetInstance(Connection, dependency);
        }

        public override Doc.Topologies.Topology StructureTopology
        {
            // Marked CanBeNull: the getter throws only when Connection is null, but looking up a
            // topology named "Structural" may return nothing.
            [CanBeNull]
            get
            {
                if (Connection == null)
                {
                    throw new InvalidOperationException("connection not defined");
                }
                return Connection.Topologies.Get("Structural");
            }
        }

        public override Doc.Topologies.Topology ElectricalTopology
        {
            [CanBeNull]
            get
            {
                if (Connection == null)
                {
                    throw new InvalidOperationException("connection not defined");
                }
                // Looked up by the fixed name "Electric" each time the property is read; nothing
                // is cached.
                return Connection.Topologies.Get("Electric");
            }
        }
    }
}
