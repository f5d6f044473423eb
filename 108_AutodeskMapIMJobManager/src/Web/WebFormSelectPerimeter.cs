/*
 * Lets the user set, highlight or delete the default perimeter of one job, using polygon features
 * picked or digitized on the map. Construction fills two combo boxes, one with polygon perimeter
 * classes of job-enabled feature classes and one with polygon classes of area topologies, and
 * restores each box's last choice from settings. Load makes the job the connection's selected job
 * and subscribes to connection events, which Closed removes again; a metadata reload refreshes the
 * form, while a topic state change or another job being selected cancels it. Map work runs through
 * Application.Interaction, and each click then calls Application.Continue with
 * refreshAfterInteraction. The set-perimeter flows confirm, remember the class, disable the form,
 * clear highlights, get features, store the perimeter, report overlapping job perimeters and
 * refresh the status label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.UserControls;

namespace Autodesk.Map.IM.JobManager.Web
{
    partial class WebFormSelectPerimeter : DocumentForm
    {

        #region constants

        /// <summary>
        /// Settings theme under which the last chosen perimeter class IDs are stored for all users,
        /// so the next dialog can preselect them.
        /// </summary>
        const string SETTINGTHEMA = "JOBPERIMETER";
        /// <summary>
        /// Key for the class chosen in the topology combo box; written by
        /// selectTopologyPolygon_Interaction and read by updateListTopologyPolygon.
        /// </summary>
        const string SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY = "SELECTEDTOPOLOGYPOLYGONFEATURECLASSID";
        /// <summary>
        /// Key for the class chosen in the polygon combo box; written by both the select and
        /// digitize flows and read by updateListPolygon.
        /// </summary>
        const string SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY = "SELECTEDPOLYGONFEATURECLASSID";
        #endregion

        #region fields

        /// <summary>
        /// The job being edited; replaced by the connection's current instance with the same ID
        /// after a metadata reload.
        /// </summary>
        Job myJob;
        /// <summary>
        /// Cached default perimeter, refreshed by updateStatusLabel; btnDeletePerimeter_Click does
        /// nothing while it is null.
        /// </summary>
        JobPerimeter perimeter;
        /// <summary>
        /// True when the job had a default perimeter at construction; makes
        /// CheckPerimeterModifyable ask before replacing it, and is cleared after a delete.
        /// </summary>
        bool perimeterUpdate;
        /// <summary>
        /// Snapshot of the job's FeaturesChanged flag taken at construction; cleared after a delete
        /// so later selections no longer ask.
        /// </summary>
        bool featureChanges;
        #endregion

        #region constructor
        internal WebFormSelectPerimeter(Document doc, Job job)
            :base(doc)
        {
            // A null job is rejected before any control is built, so every handler can rely on
            // myJob being set.
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            myJob = job;
            // Controls must exist before the label text, lists and status below are set.
            InitializeComponent();
            lblJobName.Text = string.Format(CultureInfo.CurrentCulture, Resources.perimeterJobName, myJob.Name);

            // Filling the lists and status here also sets the perimeter field and the enabled
            // state of the select, digitize, highlight and delete buttons before the form is
            // shown.
            updateListPolygon();
            updateListTopologyPolygon();
            updateStatusLabel();
            if (job.GetJobPerimeter(PerimeterType.Default) != null)
            {
                perimeterUpdate = true;
            }
            else
            {
                perimeterUpdate = false;
            }
            featureChanges = myJob.FeaturesChanged;
        }
        
        #endregion

        #region event handler
        void WebFormSelectPerimeter_Load(object sender, EventArgs e)
        {
            string errMessage;
            // The short-circuit skips SetSelectedJob when the job is already selected; only when
            // selection fails is the error text shown and the form cancelled.
            if (this.Document.Connection.Jobs.Selected.ID != myJob.ID && !Document.Connection.Jobs.SetSelectedJob(myJob, out errMessage))
            {
                this.Application.MessageBox(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ChangingSelectedJobFailed,
                        Environment.NewLine,
                        errMessage),
                    ProductInfo.CurrentProductName);
                // Closing here returns before the event subscriptions below, so a failed selection
                // leaves no handlers attached; removing them again in Closed is harmless because
                // removing an unsubscribed handler does nothing.
                Close(DialogResult.Cancel);
                return;
            }
            // These three subscriptions must stay paired with the removals in
            // WebFormSelectPerimeter_Closed, otherwise the connection keeps calling into a closed
            // form.
            this.Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoaded);
            this.Document.Connection.Jobs.JobTopicStateChanged += new JobTopicStateEventHandler(Jobs_JobTopicStateChanged);
            this.Document.Connection.JobSelected += new JobEventHandler(Connection_JobSelected);
        }
        void WebFormSelectPerimeter_Closed(object sender, EventArgs e)
        {
            Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
            Document.Connection.Jobs.JobTopicStateChanged -= Jobs_JobTopicStateChanged;
            Document.Connection.JobSelected -= Connection_JobSelected;
        }

        /// <summary>
        /// After a metadata reload the job is looked up again by ID; if the connection no longer
        /// contains it the form cancels instead of working on a stale job.
        /// </summary>
        void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            if (Document.Connection.Jobs.Contains(myJob.ID))
            {
                //refresh current job
                myJob = Document.Connection.Jobs[myJob.ID];
                updateListPolygon();
                updateListTopologyPolygon();
                updateStatusLabel();
            }
            else
            {
                Close(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Selecting any other job on the connection cancels this form, since its map actions
        /// assume myJob is the selected job.
        /// </summary>
        void Connection_JobSelected(object sender, JobEventArgs e)
        {
            if (e.Job.ID != myJob.ID)
            {
                Close(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Any topic state change reported by the job collection cancels the form, whatever job it
        /// concerns.
        /// </summary>
        void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
        {
            Close(DialogResult.Cancel);
        }

        void btnHightlight_Click(object sender, EventArgs e)
        {
            // Runs the highlight through the application's interaction mechanism rather than
            // directly in the click handler.
            Application.Interaction(highlight_Interaction);
        }

        /// <summary>
        /// Does nothing unless the map is connected and can highlight; otherwise clears earlier
        /// highlights, gets perimeter feature IDs from the spatial query service and highlights
        /// them.
        /// </summary>
        void highlight_Interaction(object o, InteractionEventArgs e)
        {
            if (!this.Document.Map.IsConnected(true))
            {
                //no action
                return;
            }

            //editing not possible
            if (!this.Document.Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                return;
            }
            //unhighlight previous highlighted features
            if (this.Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
            {
                this.Document.Map.UnhighlightFeatures();
            }
            JobPerimeter[] jobPerimeters = myJob.GetJobPerimeters();
            List<long> selectedFeatures = new List<long>();
            // selectedFeatures is replaced, not appended, on each pass, so the result comes from
            // the last perimeter that has a feature class.
            foreach (JobPerimeter per in jobPerimeters)
            {
                if (per.FeatureClass != null)
                {
                    ISpatialQueryService spatialQueryService = this.Document.ApplicationObject.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
                    selectedFeatures = spatialQueryService.GetPerimeterFeatures(per.FeatureClass, myJob.ID);
                }
            }
            // An empty result leaves the map with no highlight, because the old one was already
            // removed above.
            if (selectedFeatures.Count > 0)
            {
                this.Document.Map.HighlightFeatures(selectedFeatures.ToArray(), MapLogic.HighlightModes.Highlight, true);
            }
        }
        void btnSelectPolygon_Click(object sender, EventArgs e)
        {
            // Queues the selection work, then a repaint of this form through
            // refreshAfterInteraction.
            Application.Interaction(selectPolygon_Interaction);
            //refresh the form after the interaction
            Application.Continue(refreshAfterInteraction);
        }
        void selectPolygon_Interaction(object o, InteractionEventArgs e)
        {
            // Asks for confirmation first when the job already had a perimeter or changed
            // features; declining leaves everything unchanged.
            if (!CheckPerimeterModifyable())
            {
                return;
            }
            if (this.SelectedPolygon == null)
            {
                Application.MessageBox(Resources.perimterChooseFeatureClass, this.Text);
                return;
            }
            // Stores the chosen class ID so updateListPolygon can preselect it next time.
            if (cbxPolygon.SelectedValue != null)
            {
                //refresh of settings
                this.Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, cbxPolygon.SelectedKey);
            }

            // The form is disabled during map work; the finally block re-enables it on every exit,
            // including the early returns.
            Enabled = false;
            Refresh();
            try
            {
                //unhighlight previous highlighted (colored) features
                if (this.Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
                {
                    this.Document.Map.UnhighlightFeatures();
                }

                //First : Select features for the perimeter
                FeatureList selectedFeatures = selectFeatures(this.SelectedPolygon, false);

                // selectFeatures returns null when the map is not connected.
                if (selectedFeatures == null)
                {
                    // no perimeter selected, do nothing
                    return;
                }

                if (selectedFeatures.Count == 0)
                {
                    // no features selected, do nothing
                    return;
                }
                //Second : set the perimeter
                if (!setPerimeter(selectedFeatures))
                {
                    return;
                }

                //Third : has the perimeter intersection with others perimeters
                CheckPerimeter();
            }
            finally
            {
                Enabled = true;
                Refresh();
            }
            // Reached only when the whole try block ran through; any early return above skips the
            // list and status refresh.
            updateListPolygon();
            updateStatusLabel();
        }
        void btnSelectTopologyPolygon_Click(object sender, EventArgs e)
        {
            // Same pattern as the polygon selection: interaction first, then a repaint via
            // refreshAfterInteraction.
            Application.Interaction(selectTopologyPolygon_Interaction);
            //refresh the form after the interaction
            Application.Continue(refreshAfterInteraction);
        }

        /// <summary>
        /// Follows selectPolygon_Interaction step by step but takes its class from the topology
        /// combo box and stores its own settings key.
        /// </summary>
        void selectTopologyPolygon_Interaction(object o, InteractionEventArgs e)
        {
            if (!CheckPerimeterModifyable())
            {
                return;
            }
            if (this.SelectedTopologyPolygonFc == null)
            {
                Application.MessageBox(Resources.perimterChooseFeatureClass, this.Text);
                return;
            }
            // Tests SelectedKey here, whereas the polygon flows test SelectedValue before writing
            // the same kind of setting.
            if (cbxTopologyPerimeter.SelectedKey != null)
            {
                //refresh of settings
                this.Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, cbxTopologyPerimeter.SelectedKey);
            }
            Enabled = false;
            Refresh();
            try
            {
                //unhighlight previous highlighted (colored) features
                if (this.Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
                {
                    this.Document.Map.UnhighlightFeatures();
                }
                 //First : Select features for the perimeter
                FeatureList selectedFeatures = selectFeatures(this.SelectedTopologyPolygonFc, false);

                if (selectedFeatures == null)
                {
                    // no perimeter selected, do nothing
                    return;
                }

                if (selectedFeatures.Count == 0)
                {
                    // no features selected, do nothing
                    return;
                }
                //Second : set the perimeter
                if (!setPerimeter(selectedFeatures))
                {
                    return;
                }
                //Third : has the perimeter intersection with others perimeters
                CheckPerimeter();
            }
            finally
            {
                Enabled = true;
                Refresh();
            }
            // Only the topology list is rebuilt here; the polygon list keeps its items.
            updateListTopologyPolygon();
            updateStatusLabel();
        }
        
        void btnDigitizePolygon_Click(object sender, EventArgs e)
        {
            // Digitizing uses the same interaction and repaint sequence as selection.
            Application.Interaction(digitizePolygon_Interaction);
            //refresh the form after the interaction
            Application.Continue(refreshAfterInteraction);
        }

        /// <summary>
        /// Differs from selectPolygon_Interaction only in calling selectFeatures with digitize set
        /// to true and bringing the form to the front before the overlap check.
        /// </summary>
        void digitizePolygon_Interaction(object o, InteractionEventArgs e)
        {
            if (!CheckPerimeterModifyable())
            {
                return;
            }
            if (this.SelectedPolygon == null)
            {
                Application.MessageBox(Resources.perimterChooseFeatureClass, this.Text);
                return;
            }
            //refresh of settings
            if (cbxPolygon.SelectedValue != null)
            {
                Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, cbxPolygon.SelectedKey);
            }
            Enabled = false;
            Refresh();
            try
            {
                //unhighlight previous highlighted (colored) features
                if (this.Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
                {
                    this.Document.Map.UnhighlightFeatures();
                }

                //First : Select features for the perimeter
                FeatureList selectedFeatures = selectFeatures(this.SelectedPolygon, true);

                if (selectedFeatures == null)
                {
                    // no perimeter selected, do nothing
                    return;
                }

                if (selectedFeatures.Count == 0)
                {
                    // no features selected, do nothing
                    return;
                }
                //Second : set the perimeter
                if (!setPerimeter(selectedFeatures))
                {
                    return;
                }

                // Brings the form above the map after digitizing, before CheckPerimeter may show
                // its message box.
                this.BringToFront();
                //Third : has the perimeter intersection with others perimeters
                CheckPerimeter();
            }
            finally
            {
                Enabled = true;
                Refresh();
            }

            updateListPolygon();
            updateStatusLabel();
            // Extra repaint after the lists and status label have changed.
            Refresh(); //Repaint 
        }

        void btnDeletePerimeter_Click(object sender, EventArgs e)
        {
            // perimeter is the value cached by the last updateStatusLabel call; with none, the
            // click does nothing.
            if (perimeter != null)
            {
                Application.Interaction(btnDeletePerimeter_Interaction);
                //refresh the form after the interaction
                Application.Continue(refreshAfterInteraction);
            }
        }

        void btnDeletePerimeter_Interaction(object o, InteractionEventArgs e)
        {
            // Only a confirmed delete changes anything; clearing highlights first keeps deleted
            // perimeter features from staying colored.
            if (Application.ConfirmBox(Resources.DeletePerimeterConfirmation, Resources.Warning))
            {
                if (Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
                {
                    Document.Map.UnhighlightFeatures();
                }
                myJob.DeletePerimeter();
                updateStatusLabel();
                // Both flags are reset so the next selection or digitizing does not ask for
                // confirmation again.
                perimeterUpdate = false;
                featureChanges = false;
                //redraw to remove perimeter on map
                Document.Map.RegenenerateFromModificationLog();
            }
        }

        void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.help_FormSelectPerimeterJob);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.OK);
        }
        #endregion

        #region private helper methods
        /// <summary>
        /// Rebuilds the topology combo box from the polygon classes of all area topologies,
        /// skipping duplicates, sorted by caption.
        /// </summary>
        void updateListTopologyPolygon()
        {
            cbxTopologyPerimeter.Items.Clear();
            //set of topologyPolygonClassIds
            Autodesk.Map.IM.Collections.Generic.HashSet<long> topologyPolygonClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            List<FeatureClass> topologyPolygonClasses = new List<FeatureClass>();
            foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Document.Connection.Topologies)
            {
                if (topology.Type == TopologyType.Area)
                {
                    FeatureClass topologyPolygonClass = ((AreaTopology)topology).PolygonClass;
                    // Put returns true only for an ID not yet in the set; for example two area
                    // topologies sharing polygon class 12 add it once.
                    if (topologyPolygonClassIds.Put(topologyPolygonClass.ID))
                    {
                        topologyPolygonClasses.Add(topologyPolygonClass);
                    }
                }
            }
            topologyPolygonClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            foreach(KeyValueItem item in ConvertToKeyValueItem(topologyPolygonClasses))
            {
                cbxTopologyPerimeter.Items.Add(item.Key, item.Value, item.Tag);
            }

            if (topologyPolygonClasses.Count > 0)
            {
                // Restores the saved class only if it is still in the list; a missing setting
                // reads as -1.
                long selectedId = Document.Settings.ReadInt64(SETTINGTHEMA, SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, -1);
                if (topologyPolygonClassIds.Contains(selectedId))
                {
                    cbxTopologyPerimeter.Items.SelectedKey = Convert.ToString(selectedId);
                }

            }
            // The select button is usable only when at least one class is listed.
            btnSelectTopologyPerimeter.Enabled = cbxTopologyPerimeter.Items.Count > 0;
        }
        /// <summary>
        /// Lists each polygon perimeter class once, taken from job-enabled feature classes whose
        /// perimeter class is also job-enabled.
        /// </summary>
        void updateListPolygon()
        {
            cbxPolygon.Items.Clear();
            List<FeatureClass> perimeterFeatureClassList = new List<FeatureClass>();
            Autodesk.Map.IM.Collections.Generic.HashSet<long> featureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (FeatureClass fc in Document.Connection.FeatureClasses)
            {
                // The ID set check comes last, so only classes that pass every other test are
                // recorded; for example two job-enabled classes pointing to the same perimeter
                // class yield one entry.
                if (fc != null && fc.IsJobEnabled
                 && fc.PerimeterFeatureClass != null && fc.PerimeterFeatureClass.IsJobEnabled
                 && fc.PerimeterFeatureClass.Type == FeatureClassType.Polygon
                 && featureClassIds.Put(fc.PerimeterFeatureClass.ID))
                {
                    perimeterFeatureClassList.Add(fc.PerimeterFeatureClass);
                }
            }
            perimeterFeatureClassList.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            foreach(KeyValueItem item in ConvertToKeyValueItem(perimeterFeatureClassList))
            {
                cbxPolygon.Items.Add(item.Key, item.Value, item.Tag);
            }

            if (perimeterFeatureClassList.Count > 0)
            {
                
               long selectedId = Document.Settings.ReadInt64(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, -1);
               if (featureClassIds.Contains(selectedId))
               {
                   cbxPolygon.Items.SelectedKey = Convert.ToString(selectedId);
               }
               
            }
            // Select and digitize both depend on this one list, so they are enabled or disabled
            // together.
            btnSelectPolygon.Enabled = btnDigitizePolygon.Enabled = cbxPolygon.Items.Count > 0;
        }
        /// <summary>
        /// Reads the job's default perimeter into the perimeter field and sets the label text,
        /// button states and button images from it.
        /// </summary>
        void updateStatusLabel()
        {
            perimeter = myJob.GetJobPerimeter(PerimeterType.Default);

            string text = null;

            if (perimeter != null)
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.perimeterId, perimeter.ID.ToString(CultureInfo.CurrentCulture));
                btnHighlight.Enabled = true;
                btnHighlight.PictureFile = "btnJobHighlightTrue";
                btnDeletePerimeter.Enabled = true;
                btnDeletePerimeter.PictureFile = "btnDeleteJobPerimeter";
            }
            else
            {
                text = Resources.perimeterNoPerimeter;
                btnHighlight.Enabled = false;
                btnHighlight.PictureFile = "btnJobHighlightFalse";
                btnDeletePerimeter.Enabled = false;
                btnDeletePerimeter.PictureFile = "btnDeleteJobPerimeterFalse";
            }

            lblJobPerimeter.Text = text;
        }

        /// <summary>
        /// Gets the perimeter features either by picking features related to the map selection or
        /// by digitizing new ones.
        /// </summary>
        FeatureList selectFeatures(FeatureClass perimeterFeatureClass, bool digitizePerimeter)
        {
            // A disconnected map yields null even before the class is checked.
            if (!this.Document.Map.IsConnected(true))
            {
                return null;
            }
            if (perimeterFeatureClass == null)
            {
                throw new ArgumentNullException("perimeterFeatureClass");
            }
            FeatureList result;
            if (!digitizePerimeter)
            {
                // Features are shown with the perimeter color and pattern from the job settings;
                // the pattern space value is passed for two arguments.
                result = this.Document.Map.GetGeometricRelatedFeatures(perimeterFeatureClass,
                    JobSettings.GetPerimeterColor(this.Document), JobSettings.GetPerimeterPatternName(this.Document), JobSettings.GetPerimeterPatternSpace(this.Document),
                    JobSettings.GetPerimeterPatternSpace(this.Document));
            }
            else
            {
                // Digitizing needs the DigitizePolygon member; without it a map message is written
                // and null returned.
                if (this.Document.Map.IsValid(MapLogic.Members.DigitizePolygon))
                {
                    result = this.Document.Map.DigitizeFeatures(perimeterFeatureClass, perimeterFeatureClass.Type, Resources.digitizePerimeter, null, true, null, DontInsertTemporaryFeatureDelegate, null);
                }
                else
                {
                    this.Document.Map.WriteMessage(Resources.noDigitizePolygon);
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// Always returns true; passed to DigitizeFeatures as its per-feature callback.
        /// </summary>
        bool DontInsertTemporaryFeatureDelegate(ref Feature feature, bool target)
        {
            return true;
        }

        /// <summary>
        /// Returns true when the perimeter was stored or the list was empty, and false only after a
        /// JobPerimeterCreationException; other exceptions propagate.
        /// </summary>
        bool setPerimeter([NotNull] FeatureList polygonFeatures)
        {
            if (polygonFeatures == null)
            {
                throw new ArgumentNullException("polygonFeatures");
            }
            try
            {
                if (polygonFeatures.Count > 0)
                {
                    myJob.SetJobPerimeter(polygonFeatures);
                    // Regenerates the map so the new perimeter is drawn, then writes a
                    // confirmation message with the job name.
                    Document.Map.RegenenerateFromModificationLog();
                    Document.Map.WriteMessage(string.Format(CultureInfo.CurrentCulture, Resources.perimeterSaved, Environment.NewLine, myJob.Name));
                }
            }
            catch (JobPerimeterCreationException e)
            {
                // The shown text joins the exception message and its inner exception message.
                Application.MessageBox(string.Format("{0} {1}", e.Message, e.InnerException.Message), Text);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds one line per job whose perimeter intersects this job's and shows them in a single
        /// message box when there is at least one.
        /// </summary>
        void CheckPerimeter()
        {
            string intersectedPerimeterJobNames = string.Empty;
            ArrayList alJobs = getIntersectedJobPerimeters();

            if (alJobs.Count > 0)
            {
                for (int i = 0; i < alJobs.Count; i++)
                {
                    string jobName = Resources.noJobFound;

                    // The list holds job IDs as boxed long values; an ID not found shows the
                    // resource text for a missing job.
                    Job job = Document.Connection.Jobs[(long)alJobs[i]];
                    
                    if (job != null)
                    {
                        // Collects each distinct current state of the job's topics, ordered by the
                        // reverse comparer so higher IDs come first; for example topics in states
                        // 3, 5 and 5 give 5 then 3.
                        BTreeSet<long> currentStateIDs = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64ReverseComparer.Instance);
                        foreach(Autodesk.Map.IM.Data.Jobs3.JobTopic jobTopic in job.JobTopics)
                        {
                            currentStateIDs.Put(jobTopic.CurrentJobStateID);
                        }
                        string currentJobStateNames = string.Empty;
                        foreach(long currentJobStateID in currentStateIDs)
                        {
                            Data.Jobs3.JobState currentJobState = Document.Connection.JobStates[currentJobStateID];
                            if (currentJobState != null)
                            {
                                if (string.IsNullOrEmpty(currentJobStateNames))
                                {
                                    currentJobStateNames = currentJobState.Name;
                                }
                                else
                                {
                                    // State names after the first are joined with the separator
                                    // format from the resources.
                                    currentJobStateNames = string.Format(Resources.JEJobStateSeparatorRootNode, currentJobStateNames, currentJobState.Name);
                                }
                            }
                        }
                        jobName = string.Format("{0} - {1}", job.Name, currentJobStateNames);
                    }
                    
                    
                    // Every line but the last ends with a newline, so the message has no trailing
                    // blank line.
                    if (i < (alJobs.Count-1))
                    {
                        intersectedPerimeterJobNames = intersectedPerimeterJobNames + jobName + Environment.NewLine;
                    }
                    else
                    {
                        intersectedPerimeterJobNames += jobName;
                    }
                }
            }
            if (intersectedPerimeterJobNames.Length > 0)
            {
                Application.MessageBox(Resources.perimeterIntersect + Environment.NewLine + intersectedPerimeterJobNames, this.Text);
            }
        }

        ArrayList getIntersectedJobPerimeters()
        {
            ISpatialQueryService spatialQueryService = this.Document.ApplicationObject.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
            // Returns the IDs of jobs whose perimeters intersect the given job's, as reported by
            // the spatial query service for this connection.
            return spatialQueryService.GetIntersectedJobPerimeters(this.Document.Connection, myJob.ID);
        }

        /// <summary>
        /// An existing perimeter takes precedence over feature changes, so at most one confirmation
        /// is shown; with neither flag set it returns true without asking.
        /// </summary>
        bool CheckPerimeterModifyable()
        {
            if (perimeterUpdate)
            {
                if (Application.ConfirmBox(Resources.WarningPerimeterExist))
                {
                    return true;
                }
                return false;
            }
            else if (featureChanges)
            {
                if (Application.ConfirmBox(Resources.WarningFeaturesEdit))
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Key is the class ID as a string, matching the Convert.ToString form used to preselect
        /// saved IDs; Tag carries the class for the selection properties.
        /// </summary>
        static List<KeyValueItem> ConvertToKeyValueItem(List<FeatureClass> list)
        {
            List<KeyValueItem> items = new List<KeyValueItem>();
            foreach (FeatureClass fc in list)
            {
                KeyValueItem item = new KeyValueItem()
                {
                    Key = fc.ID.ToString(),
                    Value = fc.Caption,
                    Tag = fc
                };
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Repaint run after each map interaction.
        /// </summary>
        void refreshAfterInteraction(object o, InteractionEventArgs e)
        {
            Refresh();
        }

        #endregion

        #region properties
        /// <summary>
        /// Null when nothing is selected or the selected item's tag is not a feature class.
        /// </summary>
        FeatureClass SelectedPolygon
        {
            get
            {
                KeyValueItem item= cbxPolygon.Items.SelectedItem as KeyValueItem;
                if (item != null)
                {
                    return item.Tag as FeatureClass;
                }
                return null;
            }
        }
        /// <summary>
        /// Same lookup as SelectedPolygon, on the topology combo box.
        /// </summary>
        FeatureClass SelectedTopologyPolygonFc
        {
            get
            {
                KeyValueItem item = cbxTopologyPerimeter.Items.SelectedItem as KeyValueItem;
                if (item != null)
                {
                    return item.Tag as FeatureClass;
                }
                return null;
            }
        }
        #endregion
    }
}
