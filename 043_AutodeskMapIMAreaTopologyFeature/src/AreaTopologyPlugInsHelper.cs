/*
 * Keeps one shared, reference-counted helper attached to a TBConnection so that, while at least
 * one plug-in holds it, a feature class being job-enabled gets pessimistic locking if any area
 * topology on the connection lists it among its support feature classes. Plug-ins call Setup when
 * they start and Release when they end. The helper is created and stored as attached data keyed by
 * its own type. When its count drops to zero it detaches its event handlers, and a later Setup
 * reattaches them. Meta-table clear and load events remove and re-add the job-enable handler.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// Helper class for AreaTopologyStructureUpdatePlugIn and DocumentPlugIn.
    /// </summary>
    class AreaTopologyPlugInsHelper
    {
        #region Private Properties

        private readonly TBConnection connection;
        /// <summary>
        /// Number of Setup calls minus Release calls on this connection's instance.
        /// </summary>
        private int references;
        /// <summary>
        /// Set by UnSet so the References setter knows the handlers were detached and must be
        /// re-added when the count becomes positive again.
        /// </summary>
        private bool unset;

        #endregion

        #region Constructors

        /// <summary>
        /// Handlers are subscribed here, so the first increment from 0 to 1 needs no
        /// resubscription.
        /// </summary>
        private AreaTopologyPlugInsHelper([NotNull] TBConnection connection)
        {
            this.connection = connection;

            if (connection.FeatureClasses != null)
                connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;

            connection.MetaTablesCleared += Connection_MetaTablesCleared;
            connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
        }

        #endregion

        #region Private Methods/Properties

        private int References
        {
            get
            {
                return this.references;
            }
            set
            {
                this.references = value;
                // Example: two Setup calls give 2, two Release calls give 0 and UnSet runs, then
                // another Setup gives 1 and the handlers are re-added.
                if (references <= 0)
                {
                    this.UnSet();
                }
                else if (unset)
                {
                    unset = false;
                    if (connection.FeatureClasses != null)
                        connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;

                    connection.MetaTablesCleared += Connection_MetaTablesCleared;
                    connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
                }
            }
        }

        internal static void Setup([CanBeNull] TBConnection connection)
        {
            if (connection == null)
                return;

            object obj;
            if (!connection.TryGetAttachedData(typeof (AreaTopologyPlugInsHelper), out obj))
            {
                obj = new AreaTopologyPlugInsHelper(connection);
                // If attaching fails, the new instance's handlers are removed so only the already
                // attached instance reacts to events.
                if (!connection.AttachData(obj.GetType(), obj, false))
                {
                    ((AreaTopologyPlugInsHelper)obj).UnSet();
                }

                // Attached by another loading plug-in.
                if (!connection.TryGetAttachedData(typeof(AreaTopologyPlugInsHelper), out obj))
                {
                    // No instance is attached at all, so nothing is counted.
                    return;
                }
            }

            ((AreaTopologyPlugInsHelper)obj).References++;
        }

        /// <summary>
        /// Only decrements the count; the instance stays attached and is reused by a later Setup.
        /// </summary>
        internal static void Release([CanBeNull] TBConnection connection)
        {
            if (connection == null)
                return;

            object obj;
            if (!connection.TryGetAttachedData(typeof(AreaTopologyPlugInsHelper), out obj))
                return;

            ((AreaTopologyPlugInsHelper)obj).References--;
        }

        private void UnSet()
        {
            unset = true;
            if (connection.FeatureClasses != null)
                connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;

            connection.MetaTablesCleared -= Connection_MetaTablesCleared;
            connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
        }

        /// <summary>
        /// Re-adds the job-enable handler once meta tables are loaded again.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
        }

        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
        }

        /// <summary>
        /// Acts only when a feature class is being job-enabled, and stops at the first area
        /// topology that uses it as a support feature class.
        /// </summary>
        private void FeatureClasses_JobEnableStateChanging(object sender, FeatureClassJobEnableStateChangeEventArgs e)
        {
            if (e.JobEnableFc)
            {
                foreach (var t in connection.Topologies)
                {
                    var at = t as Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
                    if (at != null && at.SupportFeatureClasses.Contains(e.FeatureClass))
                    {
                        e.LockingType = FeatureLockingType.PessimisticLocking;
                        return;
                    }
                }
            }
        }


        #endregion
    }
}
