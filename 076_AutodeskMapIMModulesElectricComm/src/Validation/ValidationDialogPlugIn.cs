using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using System.Collections.Generic;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Modules.Electric.Common.Validation
{
    /// <summary>
    /// This is the base class for Electric validation plugins.
    /// This base class validates the phase, voltage and circuit
    /// properties of the link that is attached to a record on
    /// a dialog
    /// </summary>
    public abstract class ValidationDialogPlugIn : DialogPlugIn
    {
        #region Private methods
        /// <summary>
        /// Get the electric topology of the current map
        /// </summary>
        protected Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology electricTopology;

        /// <summary>
        /// Check if the featureclass is one of the electric featureclasses.
        /// </summary>
        /// <param name="featureClass">This is the FeatureClass to check.</param>
        /// <returns>Returns true when the featureclass is an electric feature class.</returns>
        /// <remarks>Implementation of this method is specific per language.</remarks>
        protected abstract bool IsElectricFeatureClass(FeatureClass featureClass);

        protected ValidationDialogPlugIn()
        {
            // Only PreLoad is wired in the constructor. Load and RecordChecking are attached
            // later, once their preconditions hold.
            PreLoad += ValidationDialogPlugIn_PreLoad;
        }

        /// <summary>
        /// Prepare for validating phase, voltage and circuit property of the
        /// link attached to the record of the dialog. 
        /// From this point on, the electric topology is available.
        /// </summary>
        /// <param name="sender">Sender of this event (this object)</param>
        /// <param name="e">Event arguments</param>
        private void ValidationDialogPlugIn_PreLoad(object sender, EventArgs e)
        {
            //Handle the DialogPlugIn.PreLoad event
            //Use this event to prepare logic for the dialog plugin
            //will be run 1 time before the dialog is loaded for the first time
            //Check the Load event for logic DURING loading (eg in ValueControlChanged)
            //and check the PostLoad event for logic after the dialog is loaded

            //Do not use Dialog.Record here, this will be null


            //remember that lt could be null if no lt exists in the map
            //or if the current feature is not the in the scope of the topology
            try
            {
                // If the electric helper or the cast throws, the exception is swallowed and
                // electricTopology stays null. The null check below then stops the plugin from
                // subscribing to Load.
                IElectricHelper electricHelper = Document.Connection.GetElectricHelper();
                electricTopology = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)electricHelper.ElectricalTopology;
            }
            catch (System.Exception)
            {
                //Ignore any exceptions here and continue
            }

            // Load is only subscribed when both a feature class and a topology exist. Without
            // Load, RecordChecking is never attached, so validation is fully disabled for this
            // dialog.
            if (Dialog.FeatureClass == null || electricTopology == null)
            {
                //Do nothing if there is no electric topolgy in the map,
                //or if this plugin is not linked to a electric featurelcass
                return;
            }

            //Add logic for Load event - the event after PreLoad, which is raised
            //each time a record is loaded, so before the 'user' sees and/or can edit the dialog
            Load += ValidationDialogPlugIn_Load;
        }

        /// <summary>
        /// If the dialog is used for a wanted feature class, connect the validation routines.
        /// </summary>
        /// <param name="sender">Sender of this event (this object)</param>
        /// <param name="e">Event arguments</param>
        private void ValidationDialogPlugIn_Load(object sender, EventArgs e)
        {
            //Handle the DialogPlugIn.Load event
            //Use this event to prepare logic for the dialog plugin
            //will be run every time a record is loaded before the dialog is shown
            //Check the PreLoad event for logic before loading
            //and check the PostLoad event for logic after the dialog is loaded

            //Do not use Dialog.Record here, this will be null

            //remember that lt could be null if no lt exists in the map
            //or if the current feature is not the in the scope of the topology

            //connect only if this is the feature class we want
            if (IsElectricFeatureClass(Dialog.FeatureClass))
            {
                //consume the RecordChecking event
                RecordChecking -= ValidationDialogPlugIn_RecordChecking;
                RecordChecking += ValidationDialogPlugIn_RecordChecking;
            }
        }

        /// <summary>
        /// Validation logic
        /// </summary>
        /// <param name="sender">Sender of this event (this object)</param>
        /// <param name="e">Event arguments</param>
        private void ValidationDialogPlugIn_RecordChecking(object sender, RecordCheckingEventArgs e)
        {
            //Use this event (RecordChecking) to do validation on the whole dialog.

            if (Dialog.Record.Available == false)
            {
                //No registered feature
                return;
            }

            // This version's dialog has no copy mode (a copied record is pasted in AddNew, with no
            // stored feature yet, so the lookup by FID below finds nothing to check).
            if (Dialog.FeatureClass == null)
            {
                //We cannot do anything if there is no featureclass assigned to the dialog
                return;
            }

            // Re-reads the feature from its feature class by FID, so the checks below run against
            // the feature class rather than the dialog controls. If no feature has this FID,
            // nothing is checked and no warning is added.
            long fid = Dialog.Record.Fid();
            var curFeature = Dialog.FeatureClass.GetFeature(fid);

            if (curFeature != null)
            {
                IFeatureItemFetcher featureItemFetcher = Document.Connection.GetElectricHelper().FeatureItemFetcher;
                IElectricFeature curFeatureItem = ElectricFeature.Get(curFeature);

                if (curFeatureItem != null)
                {
                    //Get the Phase control and its colum value.  This control can be in a hidden
                    //form, and therefore will not be visible in the dialog.  The value can still
                    //be retrieved from the control.
                    Control phaseControl = (Dialog.Controls.Item("ID_PHASE") as Control);

                    // Every connection is collected into this list first and checked only after
                    // the element finder has been disposed. The checks therefore run without the
                    // finder open.
                    List<KeyValuePair<IElectricFeature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow>> LinkedFeatures = new List<KeyValuePair<IElectricFeature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow>>();

                    using (ElementFinder elementFinder = new ElementFinder(electricTopology))
                    {
                        // Each connection pairs a flow (Key) with the connected topology element
                        // (Value). Connections that do not resolve to an electric feature item are
                        // dropped here and are never checked.
                        foreach (var connectedFeatureAndFlow in elementFinder.Connections(curFeatureItem.FeatureInTopology))
                        {
                            IElectricFeature connectedFeatureItem = featureItemFetcher.GetFeatureItem<IElectricFeature>(connectedFeatureAndFlow.Value);
                            if (connectedFeatureItem != null)
                            {
                                LinkedFeatures.Add(new KeyValuePair<IElectricFeature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow>(connectedFeatureItem, connectedFeatureAndFlow.Key));
                            }
                        }
                    }

                    foreach (KeyValuePair<IElectricFeature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow> connectionDef in LinkedFeatures)
                    {
                        IElectricFeature connectedElectricFeature = connectionDef.Key;
                        Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow = connectionDef.Value;
                        string controlName, message;
                        bool success;
                        // A failed circuit check only turns into a warning when it names a control
                        // that exists on this dialog. Otherwise the failure is silently dropped.
                        // The success flag is never read.
                        if (curFeatureItem.CheckCircuitOfLink(connectedElectricFeature, flow, out controlName, out message, out success) == false)
                        {
                            if (String.IsNullOrEmpty(controlName) == false)
                            {
                                var control = Dialog.Controls.Item(controlName) as Control;
                                if (control != null)
                                {
                                    e.AddWarning(control, message);
                                }
                            }
                        }

                        // The phase check is skipped when there is no ID_PHASE control or when its
                        // value is DBNull. An empty phase then raises no phase warning against any
                        // connected feature.
                        if (phaseControl != null && phaseControl.ColumnValue.Equals(DBNull.Value) == false)
                        {
                            if (curFeatureItem.CheckPhaseOfLink(connectedElectricFeature, flow, out message, out success) == false)
                            {
                                e.AddWarning(phaseControl, message);
                            }
                        }

                        // The voltage check follows the same rule as the circuit check. Each
                        // connection can add up to three warnings: circuit, phase and voltage.
                        // None of them stop the record check.
                        if (curFeatureItem.CheckVoltageOfLink(connectedElectricFeature, flow, out controlName, out message, out success) == false)
                        {
                            if (String.IsNullOrEmpty(controlName) == false)
                            {
                                var control = Dialog.Controls.Item(controlName) as Control;
                                if (control != null)
                                {
                                    e.AddWarning(control, message);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion Private methods
    }
}
