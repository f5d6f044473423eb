/*
 * Vets job and job-topic state changes against the topology checks set up on the admin page, and
 * cancels a change when a topology shows errors. Both handlers take the topics being changed and
 * let GetTopologiesToTest pick the topologies whose defining feature classes those topics touch
 * and whose configured transition matches. AbortJobTopicStateChange then checks each of these
 * topologies for errors. If it finds any, it tells the user, asks on desktop when the admin page
 * allows changing anyway, and decides whether to cancel. When it cancels, the topology checker
 * fly-in is queued to show the errors, on desktop through a hidden control and on web through an
 * application interaction.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.TopologyExplorer;
using Autodesk.Map.IM.TopologyExplorer.Area;
using Autodesk.Map.IM.TopologyExplorer.Logical;
using Autodesk.Map.IM.TopologyJobsChecker.Properties;

namespace Autodesk.Map.IM.TopologyJobsChecker
{
    /// <summary>
    /// Document plug-in that hooks the connection's job events while loaded and unhooks them on
    /// unload.
    /// </summary>
    public class TopologyJobsCheckerDocumentPlugin : Forms.DocumentPlugIn
    {
        /// <summary>
        /// Hidden control used only as a BeginInvoke target, so fly-in display can be posted to the
        /// thread that created this plug-in.
        /// </summary>
        private Control _formControl;

        public TopologyJobsCheckerDocumentPlugin()
        {
            Load += TopologyJobsCheckerDocumentPlugin_Load;
            Unload += TopologyJobsCheckerDocumentPlugin_Unload;
            // CreateControl forces the handle to exist now; BeginInvoke on a control with no
            // handle would throw.
            _formControl = new Control();
            _formControl.CreateControl();
        }

        private void TopologyJobsCheckerDocumentPlugin_Load(object sender, System.EventArgs e)
        {
            // Handlers are attached on Load, not in the constructor, because Document is only
            // usable once the plug-in is loaded.
            Document.Connection.JobStateChanging += Connection_JobStateChanging;
            Document.Connection.Jobs.JobTopicStateChanging += JobTopicStateChanging;
        }

        private void TopologyJobsCheckerDocumentPlugin_Unload(object sender, System.EventArgs e)
        {
            Document.Connection.JobStateChanging -= Connection_JobStateChanging;
            Document.Connection.Jobs.JobTopicStateChanging -= JobTopicStateChanging;
        }

        /// <summary>
        /// Checks a whole job's state change. Another handler having already cancelled means there
        /// is nothing left to vet.
        /// </summary>
        private void Connection_JobStateChanging(object sender, JobStateCancelEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }
            // Remembers the current selection so the finally block can restore it, whether the
            // check passes, cancels or throws.
            long oldJobId = Document.Connection.Jobs.Selected.ID;
            try
            {
                IList<Topology> topologiesToTest = GetTopologiesToTest(e.Job.JobTopics, e.NewState);
                if (topologiesToTest.Count > 0)
                {
                    // The error checks work on the selected job, so the job being changed is
                    // selected temporarily when it differs.
                    if (Document.Connection.Jobs.Selected.ID != e.Job.ID)
                    {
                        Document.Connection.Jobs.Selected = Document.Connection.Jobs[e.Job.ID];
                    }
                    Assure.Equals(e.Job.ID, Document.Connection.Jobs.Selected.ID, "Job is not selected job.");
                    foreach (Topology topology in topologiesToTest)
                    {
                        // Stops at the first topology that aborts; later topologies are not
                        // checked once the change is cancelled.
                        if (AbortJobTopicStateChange(e.Job, topology))
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            finally
            {
                if (oldJobId != Document.Connection.Jobs.Selected.ID)
                {
                    Document.Connection.Jobs.Selected = Document.Connection.Jobs[oldJobId];
                }
            }
        }

        /// <summary>
        /// Checks a single topic's state change. It skips when TopicsJobEventFired is set or the
        /// change is already cancelled. Unlike the job handler, it does not change the selection
        /// and only asserts that the topic's job is already selected.
        /// </summary>
        private void JobTopicStateChanging(object sender, JobTopicStateCancelEventArgs e)
        {
            if (e.TopicsJobEventFired || e.Cancel)
            {
                return;
            }
            JobTopic jobTopic = e.JobTopic;
            IList<JobTopic> jobTopicColl = new List<JobTopic>();
            jobTopicColl.Add(jobTopic);

            // The event carries only a state ID, so the full JobState is looked up to reach its ID
            // and DeleteState flag in TestThisChange.
            JobState newState = Document.Connection.JobStates[e.NewJobTopicState.JobStateID];
            IList<Topology> topologiesToTest = GetTopologiesToTest(jobTopicColl, newState);
            if (topologiesToTest.Count > 0)
            {
                Assure.Equals(e.JobTopic.Job.ID, Document.Connection.Jobs.Selected.ID, "Job is not selected job.");
                foreach (Topology topology in topologiesToTest)
                {
                    if (AbortJobTopicStateChange(jobTopic.Job, topology))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// True only when checks are enabled, the target is not a delete state, and a configured
        /// transition matches current → new exactly. Example: topic in state 2 moving to 5 with
        /// transitions {2→5} gives true; with only {2→6} or {5→2} it gives false.
        /// </summary>
        private bool TestThisChange(Topology topology, JobTopic jobTopic, JobState newState)
        {
            if (TopologyJobsCheckerAdminPage.GetTopologyChecksDisabled(Document) || newState.DeleteState)
            {
                return false;
            }
            ICollection<JobStateTransition> transitions = TopologyJobsCheckerAdminPage.GetJobStateChangesToCheck(Document, topology);
            foreach (JobStateTransition transition in transitions)
            {
                if (transition.PredecessorStateID == jobTopic.CurrentJobStateID && transition.SuccessorStateID == newState.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Result order follows the topics, then their feature classes. An empty list means the
        /// change goes ahead unchecked, as does a document with no topologies, since the map is
        /// then empty.
        /// </summary>
        private IList<Topology> GetTopologiesToTest(IEnumerable<JobTopic> jobTopics, JobState newState)
        {
            List<Topology> returnValue = new List<Topology>();
            // The index is rebuilt on every event, so topologies added since load are included.
            MultiHashMap<FeatureClass, Topology, Topology[]> featureClass2Topology = FindFeatureClassesInTopologies();
            Collections.Generic.HashSet<Topology> addedTopologies;
            if (featureClass2Topology.Count > 0)
            {
                addedTopologies = new Collections.Generic.HashSet<Topology>();
                ICollection<Topology> topologies;
                foreach (JobTopic jobTopic in jobTopics)
                {
                    foreach (FeatureClass featureClass in jobTopic.FeatureClasses)
                    {
                        if (featureClass2Topology.TryGetValue(featureClass, out topologies))
                        {
                            foreach (Topology topology in topologies)
                            {
                                // Put returns false for a topology that is already in the set, so
                                // each topology is tested at most once per event. This holds even
                                // when several topics or feature classes map to it. A topology is
                                // put in the set only after a topic passes its transition check.
                                if (TestThisChange(topology, jobTopic, newState) && addedTopologies.Put(topology))
                                {
                                    returnValue.Add(topology);
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Inverts the topologies' defining feature classes into a class → topologies map. A class
        /// that defines two topologies maps to both.
        /// </summary>
        private MultiHashMap<FeatureClass, Topology, Topology[]> FindFeatureClassesInTopologies()
        {
            MultiHashMap<FeatureClass, Topology, Topology[]> featureClass2Topologies = new MultiHashMap<FeatureClass, Topology, Topology[]>(ContainerManipulators.ArrayManipulator<Topology>.Instance);
            foreach (Topology topology in Document.Connection.Topologies)
            {
                foreach (FeatureClass featureClass in topology.DefiningFeatureClasses)
                {
                    featureClass2Topologies.AddValue(featureClass, topology);
                }
            }
            return featureClass2Topologies;
        }

        /// <summary>
        /// Returns true when the state change must be cancelled. Errors alone do not cancel: on
        /// desktop the user may accept them when the admin page allows it, and on web an allowed
        /// change always proceeds.
        /// </summary>
        private bool AbortJobTopicStateChange(Job job, Topology topology)
        {
            string message;
            bool showTopologyChecker;
            bool hasErrors = false;
            bool hasPerimeter;
            AreaTopologyCheckerData atopData = null;
            LogicalTopologyCheckerData ltopData = null;
            // Groups the map redraws caused by the error search into one burst, ended when the
            // using block exits.
            using (Document.Map.InitiateDrawBurst())
            {
                switch (topology.Type)
                {
                    case TopologyType.Area:
                        Data.Doc.Topologies.AreaTopology areaTopology = (Data.Doc.Topologies.AreaTopology)topology;
                        JobPerimeter areaPerimeter = PerimeterErrorFinder.GetPerimeter(areaTopology, job);
                        hasPerimeter = areaPerimeter != null;

                        // With a job perimeter the search is restricted to it; without one the
                        // whole topology is checked.
                        atopData = hasPerimeter ? AreaTopologyCheckerData.GetAreaTopologyExplorerDataInPerimeter(areaTopology) : AreaTopologyCheckerData.GetAreaTopologyExplorerData(areaTopology);
                        // FindErrors is called first and always runs, but its result counts only
                        // when the data also has features.
                        hasErrors = atopData.FindErrors() && atopData.HasFeatures;
                        break;
                    case TopologyType.Logical:
                        Data.Doc.Topologies.LogicalTopology logicalTopology = (Data.Doc.Topologies.LogicalTopology)topology;
                        JobPerimeter logicalPerimeter = InsidePolygonErrorFinder.GetPerimeter(logicalTopology, job);
                        hasPerimeter = logicalPerimeter != null;
                        TopologyExplorer.DocumentPlugIn topologyExplorer;
                        // Without the topology explorer plug-in, hasErrors stays false and the
                        // logical topology passes. ltopData then stays null, which is safe because
                        // the explorer is only shown when there are errors.
                        if (TopologyExplorer.DocumentPlugIn.TryGetPlugIn(Document, out topologyExplorer))
                        {
                            ltopData = topologyExplorer.FindErrorsForLogicalTopology(logicalTopology, logicalPerimeter, null);
                            hasErrors = ltopData.Categories.Count != 0;
                        }
                        break;
                    default:
                        throw new System.NotImplementedException();
                }
            }
            if (hasErrors)
            {
                bool changeStateAnyway = TopologyJobsCheckerAdminPage.GetJobStateChangeAllowedOnError(Document, topology);
                showTopologyChecker = true;
                // Picks the perimeter or whole-topology template, fills in the caption, and later
                // wraps the result in one of the outer templates.
                message = string.Format(CultureInfo.CurrentCulture, hasPerimeter ? Resources.msgTopologyHasErrorsPerimeter : Resources.msgTopologyHasErrors, topology.Caption);
                if (changeStateAnyway)
                {
                    // On web no question is asked: the user is only informed, showTopologyChecker
                    // becomes false, and the change proceeds.
                    if (ProductInfo.CurrentlyRunning == Product.Web)
                    {
                        showTopologyChecker = false;
                        message = string.Format(Resources.msgChangeStateAnyway, message);
                        Application.Interaction(delegate (object sender, Forms.Events.InteractionEventArgs ee)
                        {
                            Application.MessageBox(message, ProductInfo.CurrentProductName);
                        });
                    }
                    else
                    {
                        message = string.Format(Resources.msgQuestionChangeState, message);
                        GenericDelegate showMessageBox = delegate ()
                        {
                            // Answering Yes accepts the errors, so the change proceeds. Any other
                            // result shows the checker and cancels.
                            showTopologyChecker = TaskDialog.Show(message, ProductInfo.CurrentProductName, TaskDialogButtons.YesNo, TaskDialogIcons.Warning, Resources.msgAdditionalInfoOnError, false) != TaskDialogResult.Yes;
                        };
                        // Invoke is synchronous, so showTopologyChecker holds the user's answer
                        // before it is read below.
                        if (Application.Desktop.InvokeRequired)
                        {
                            Application.Desktop.Invoke(showMessageBox);
                        }
                        else
                        {
                            showMessageBox();
                        }
                    }
                }
                else
                {
                    // Changing on error is not allowed, so after the notice the checker is shown
                    // and the change is always cancelled.
                    message = string.Format(Resources.msgCantChangeState, message);
                    if (ProductInfo.CurrentlyRunning == Product.Web)
                    {
                        Application.Interaction(delegate (object sender, Forms.Events.InteractionEventArgs ee)
                        {
                            Application.MessageBox(message, ProductInfo.CurrentProductName);
                        });
                    }
                    else
                    {
                        GenericDelegate showMessageBox = delegate ()
                        {
                            TaskDialog.Show(message, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, Resources.msgAdditionalInfoOnError, false);
                        };
                        if (Application.Desktop.InvokeRequired)
                        {
                            Application.Desktop.Invoke(showMessageBox);
                        }
                        else
                        {
                            showMessageBox();
                        }
                    }
                }
                // The checker display is only queued, so this method returns true and the event is
                // cancelled before the fly-in appears.
                if (showTopologyChecker)
                {
                    switch (topology.Type)
                    {
                        case TopologyType.Area:
                            ShowTopologyExplorer(atopData, hasPerimeter);
                            break;
                        case TopologyType.Logical:
                            ShowTopologyExplorer(ltopData, hasPerimeter);
                            break;
                        default:
                            throw new System.NotImplementedException();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows area-topology errors in the checker fly-in. The second SetData argument is true
        /// only when there is no perimeter.
        /// </summary>
        private void ShowTopologyExplorer(AreaTopologyCheckerData data, bool hasPerimeter)
        {
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                // BeginInvoke does not wait, so the fly-in shows after the state-change handler
                // has returned.
                _formControl.BeginInvoke(new GenericDelegate(() =>
                {
                    if (TopologyCheckerFlyIn.TryGetFlyIn(Document, out TopologyCheckerFlyIn f))
                    {
                        f.SetData(data, !hasPerimeter);
                        f.ShowFlyIn();
                    }
                    else
                    {
                        // Fallback when the document has no checker fly-in; the change stays
                        // cancelled either way.
                        MessageBox.Show(Resources.FlyInNotFound);
                    };
                }));
            }
            else
            {
                // Web sessions use the web fly-in through the application's interaction mechanism
                // instead of a Windows Forms control.
                Document.ApplicationObject.Interaction(delegate (object sender, Forms.Events.InteractionEventArgs args)
                {
                    if (TopologyCheckerFlyInWeb.TryGetFlyIn(Document, out TopologyCheckerFlyInWeb f))
                    {
                        f.SetData(data, !hasPerimeter);
                        f.ShowFlyIn();
                    }
                    else
                    {
                        Application.MessageBox(Resources.FlyInNotFound);
                    };
                });
            }
        }

        /// <summary>
        /// Logical-topology counterpart of the area overload, following the same desktop and web
        /// paths with LogicalTopologyCheckerData.
        /// </summary>
        private void ShowTopologyExplorer(LogicalTopologyCheckerData data, bool hasPerimeter)
        {
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                // As in the area overload, display is posted asynchronously through the hidden
                // control.
                _formControl.BeginInvoke(new GenericDelegate(() =>
                {
                    if (TopologyCheckerFlyIn.TryGetFlyIn(Document, out TopologyCheckerFlyIn f))
                    {
                        f.SetData(data, !hasPerimeter);
                        f.ShowFlyIn();
                    }
                    else
                    {
                        MessageBox.Show(Resources.FlyInNotFound);
                    };
                }));
            }
            else
            {
                // Web path: looks up the web fly-in inside an interaction and falls back to a
                // FlyInNotFound message box.
                Document.ApplicationObject.Interaction(delegate (object sender, Forms.Events.InteractionEventArgs args)
                {
                    if (TopologyCheckerFlyInWeb.TryGetFlyIn(Document, out TopologyCheckerFlyInWeb f))
                    {
                        f.SetData(data, !hasPerimeter);
                        f.ShowFlyIn();
                    }
                    else
                    {
                        Application.MessageBox(Resources.FlyInNotFound);
                    };
                });
            }
        }
    }
}
