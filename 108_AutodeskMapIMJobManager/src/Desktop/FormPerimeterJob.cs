/*
 * Lets the user set, show or delete the default perimeter of one job. The constructor fills two
 * combo boxes with polygon feature classes and reads the current perimeter. Load makes the job the
 * selected one and subscribes to connection events, which FormClosed releases. Each select or
 * digitize button takes the same path: confirm with CheckPerimeterModifyable, store the chosen
 * class in settings, pick or draw features on the map with selectFeatures, save them with
 * setPerimeter, then report overlapping job perimeters with CheckPerimeter. Map entities drawn for
 * highlighting are tracked in nativeEntityIds so that eraseDisplayedPerimeters can remove them
 * before each new drawing and on close.
 */
#region Imports

using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Config;

#endregion

namespace Autodesk.Map.IM.JobManager.Desktop
{
	internal partial class FormPerimeterJob : DocumentForm
	{
		#region Constants

		/// <summary>
		/// Settings section for the last chosen feature class IDs. Both keys are written with
		/// Dependency.AllUsers and read back by the updateList methods to preselect the combo
		/// boxes.
		/// </summary>
		private const string SETTINGTHEMA = "JOBPERIMETER";
		private const string SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY = "SELECTEDTOPOLOGYPOLYGONFEATURECLASSID";
		private const string SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY = "SELECTEDPOLYGONFEATURECLASSID";

		#endregion

		#region Member variables

		/// <summary>
		/// IDs of native map entities drawn by btnHighlight_Click. They are stored boxed and
		/// converted with ToArray(typeof(long)), so only long values may be added.
		/// </summary>
		readonly ArrayList nativeEntityIds = new ArrayList();
		/// <summary>
		/// Job whose perimeter is edited. It is replaced by a fresh instance looked up by ID after
		/// metatables reload.
		/// </summary>
		Job myJob;
		/// <summary>
		/// Cached default perimeter of myJob, refreshed by updateStatusLabel and null when there is
		/// none. Highlighting reads it.
		/// </summary>
		JobPerimeter perimeter;
		/// <summary>
		/// Flag for perimeter update
		/// </summary>
		bool perimeterUpdate;
		/// <summary>
		/// Will be set true if e.g. polygon was edited
		/// </summary>
		bool featureChanges;

		/// <summary>
		/// Parameterless delegate used to post list and status refreshes to the UI thread through
		/// BeginInvoke.
		/// </summary>
		private delegate void SimpleDelegate();
		#endregion

		#region Contructors

		/// <summary>
		/// Both arguments are required. myJob must be assigned before the update methods run,
		/// because they read it.
		/// </summary>
		internal FormPerimeterJob(Job job, Document doc)
			: base(doc)
		{
			if(job == null)
			{
				throw new ArgumentNullException("job");
			}

			if(doc == null)
			{
				throw new ArgumentNullException("doc");
			}

			myJob = job;

			// Must run before any control is touched; the icons, title and lists set below depend
			// on it.
			InitializeComponent();

			Icon = Icons.GetWindowIcon("JobManager16");
			btnHighlight.Image = IconAsImage.ImgHighlight;
			btnDeletePerimeter.Image = IconAsImage.Delete;
			btnDeletePerimeter.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;

			lblJobNameTitel.Text = string.Format(CultureInfo.CurrentCulture, Resources.perimeterJobName, myJob.Name);

			updateListPolygon();
			updateListTopologyPolygon();
			updateStatusLabel();
			// Records whether a perimeter already exists, so that CheckPerimeterModifyable asks
			// before replacing it.
			if(job.GetJobPerimeter(PerimeterType.Default) != null)
			{
				perimeterUpdate = true;
			}
			else
			{
				perimeterUpdate = false;
			}
			// Snapshot of the job's feature changes, which triggers the second warning in
			// CheckPerimeterModifyable.
			featureChanges = myJob.FeaturesChanged;
		}

		#endregion
		#region Overrides
		#region Form-Ereignismethoden

		/// <summary>
		/// Makes myJob the connection's selected job if it is not already. If switching fails, the
		/// reason is shown and the form closes with Cancel before any handler is attached.
		/// Otherwise the three handlers that FormClosed detaches are attached here.
		/// </summary>
		private void FormPerimeterJob_Load(object sender, EventArgs e)
		{
			if(DesignMode)
			{
				return;
			}

			string reason;
			if(Document.Connection.Jobs.Selected.ID != myJob.ID && !Document.Connection.Jobs.SetSelectedJob(myJob, out reason))
			{
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.ChangingSelectedJobFailed, Environment.NewLine, reason), ProductInfo.CurrentProductName, MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
			Document.Connection.Jobs.JobTopicStateChanged += Jobs_JobTopicStateChanged;
			Document.Connection.JobSelected += Connection_JobSelected;
		}

		/// <summary>
		/// Removes any highlighted perimeter from the map before unhooking the events attached in
		/// Load.
		/// </summary>
		private void FormPerimeterJob_FormClosed(object sender, FormClosedEventArgs e)
		{
			eraseDisplayedPerimeters();

			Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
			Document.Connection.Jobs.JobTopicStateChanged -= Jobs_JobTopicStateChanged;
			Document.Connection.JobSelected -= Connection_JobSelected;
		}

		#endregion
		#endregion
		#region Methods
		#region Event handler

		/// <summary>
		/// The Job object may be stale after a reload, so it is fetched again by ID; if the job is
		/// gone, the form closes with Cancel. When InvokeRequired is true, the refreshes are queued
		/// with BeginInvoke in the same order used for the direct calls.
		/// </summary>
		void Connection_MetaTablesLoaded(object sender, EventArgs e)
		{
			if(Document.Connection.Jobs.Contains(myJob.ID))
			{
				myJob = Document.Connection.Jobs[myJob.ID];

				if(InvokeRequired)
				{
					BeginInvoke(new SimpleDelegate(updateListPolygon));
					BeginInvoke(new SimpleDelegate(updateListTopologyPolygon));
					BeginInvoke(new SimpleDelegate(updateStatusLabel));
				}
				else
				{
					updateListPolygon();
					updateListTopologyPolygon();
					updateStatusLabel();
				}
			}
			else
			{
				if(InvokeRequired)
				{
					BeginInvoke(new SimpleDelegate(delegate
					{
						DialogResult = DialogResult.Cancel;
						Close();
					}));
				}
				else
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
		}

		/// <summary>
		/// Any change of the selected job closes the form with Cancel, since Load made myJob the
		/// selected job.
		/// </summary>
		void Connection_JobSelected(object sender, JobEventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Any job topic state change closes the form with Cancel; the event data is not inspected.
		/// </summary>
		private void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Does nothing if the map is not connected. Earlier drawings are erased first, so
		/// nativeEntityIds holds only the current drawing; nothing is drawn when the job has no
		/// perimeter.
		/// </summary>
		private void btnHighlight_Click(object sender, EventArgs e)
		{
			if (!Document.Map.IsConnected(true))
				return;
			eraseDisplayedPerimeters();
			if(perimeter != null)
			{
				nativeEntityIds.AddRange(DrawPerimeterAndZoomTo(perimeter));
			}
		}

		/// <summary>
		/// The form is disabled while the user picks on the map and re-enabled in finally. A null
		/// list (map not connected) or an empty selection ends the handler without touching the
		/// perimeter.
		/// </summary>
		private void btnSelectPolygon_Click(object sender, EventArgs e)
		{
			if(!CheckPerimeterModifyable()) return;

			if(cbxPolygon.SelectedItem == null)
			{
				MessageBox.Show(Resources.perimterChooseFeatureClass, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// SelectedValue holds the class ID through ValueMember "ID", unboxed to long for the
			// settings.
			if(cbxPolygon.SelectedValue != null)
			{
				Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, (long)cbxPolygon.SelectedValue);
			}
			FeatureList polygonFeature;
			
			try
			{
				Enabled = false;
				eraseDisplayedPerimeters();
				polygonFeature = selectFeatures((FeatureClass)cbxPolygon.SelectedItem, false);
			}
			finally
			{
				Enabled = true;
				BringToFront();
			}
			if(polygonFeature == null)
			{
				return;
			}
			if(polygonFeature.Count == 0)
			{
				return;
			}

			try
			{
				Enabled = false;
				Update();
				Cursor = Cursors.WaitCursor;
				// On failure setPerimeter has already shown the error. Returning here skips the
				// intersection check and the refresh, while finally still restores the form.
				if(!setPerimeter(polygonFeature))
				{
					return;
				}
				CheckPerimeter();
			}
			finally
			{
				Cursor = Cursors.Default;
				Enabled = true;
				BringToFront();
			}

			// Refreshes the lists and the status so the label and the Highlight/Delete buttons
			// reflect the stored perimeter.
			updateListPolygon();
			updateStatusLabel();
		}

		/// <summary>
		/// Same flow as btnSelectPolygon_Click, but over the topology polygon classes. Any
		/// exception goes to HandleException and, if that does not handle it, to the exception
		/// dialog.
		/// </summary>
		private void btnSelectTopologyPolygon_Click(object sender, EventArgs e)
		{
			try
			{
				if(!CheckPerimeterModifyable()) return;

				if(cbxTopologyPolygon.SelectedItem == null)
				{
					MessageBox.Show(Resources.perimterChooseFeatureClass, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if(cbxTopologyPolygon.SelectedValue != null)
				{
					Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, (long)cbxTopologyPolygon.SelectedValue);
				}
				FeatureList feature;
				try
				{
					Enabled = false;
					eraseDisplayedPerimeters();
					feature = selectFeatures((FeatureClass)cbxTopologyPolygon.SelectedItem, false);
				}
				finally
				{
					Enabled = true;
					BringToFront();
				}
				if(feature == null)
				{
					return;
				}
				if(feature.Count == 0)
				{
					return;
				}

				try
				{
					Enabled = false;
					Update();
					Cursor = Cursors.WaitCursor;
					if(!setPerimeter(feature))
					{
						return;
					}
					CheckPerimeter();
				}
				finally
				{
					Cursor = Cursors.Default;
					Enabled = true;
					BringToFront();
				}

				updateListTopologyPolygon();
				updateStatusLabel();
			}
			catch(System.Exception exception)
			{
				if(!exception.HandleException(Document, Text))
				{
					Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, exception, true, false);
				}
			}
		}
		/// <summary>
		/// Same as btnSelectPolygon_Click except selectFeatures is called with digitizePerimeter
		/// true, so the user draws a new polygon instead of picking existing ones.
		/// </summary>
		private void btnDigitizePolygon_Click(object sender, EventArgs e)
		{
			if(!CheckPerimeterModifyable()) return;

			if(cbxPolygon.SelectedItem == null)
			{
				MessageBox.Show(Resources.perimterChooseFeatureClass, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(cbxPolygon.SelectedValue != null)
			{
				Document.Settings.Write(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, (long)cbxPolygon.SelectedValue);
			}
			FeatureList feature;
			try
			{
				Enabled = false;
				eraseDisplayedPerimeters();
				feature = selectFeatures((FeatureClass)cbxPolygon.SelectedItem, true);
			}
			finally
			{
				Enabled = true;
				BringToFront();
			}
			if(feature == null)
			{
				return;
			}
			if(feature.Count == 0)
			{
				return;
			}

			try
			{
				Enabled = false;
				Update();
				Cursor = Cursors.WaitCursor;
				if(!setPerimeter(feature))
				{
					return;
				}
				CheckPerimeter();
			}
			finally
			{
				Cursor = Cursors.Default;
				Enabled = true;
				BringToFront();
			}

			updateListPolygon();
			updateStatusLabel();
		}

		/// <summary>
		/// After confirmation, deletes the perimeter and clears both warning flags, so later
		/// selections no longer ask about replacing it or about edited features. The map is
		/// regenerated from the modification log.
		/// </summary>
		void btnDeletePerimeter_Click(object sender, EventArgs e)
		{
			if(MessageBox.Show(Resources.DeletePerimeterConfirmation, Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				myJob.DeletePerimeter();
				updateStatusLabel();
				eraseDisplayedPerimeters();
				perimeterUpdate = false;
				featureChanges = false;

				this.Document.Map.RegenenerateFromModificationLog();
			}
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(Resources.help_FormSelectPerimeterJob);
		}

		/// <summary>
		/// btnClose is also the AcceptButton, so Enter closes the form the same way.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		#endregion
		#region misc

		/// <summary>
		/// Collects the polygon class of each area topology, adding a class only when
		/// usedClasses.Put returns true, then sorts by caption. The stored class is preselected
		/// only if its ID is in the list; -1 is the fallback when nothing is stored. The select
		/// button is disabled when the list is empty.
		/// </summary>
		private void updateListTopologyPolygon()
		{
			var usedClasses = new HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			var tmpArrayList = new System.Collections.Generic.List<FeatureClass>();
			foreach(Topology t in Document.Connection.Topologies)
			{
				if(t.Type != TopologyType.Area)
				{
					continue;
				}
				FeatureClass polygonClass = ((AreaTopology)t).PolygonClass;
				if(usedClasses.Put(polygonClass.ID))
				{
					tmpArrayList.Add(polygonClass);
				}
			}
			tmpArrayList.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

			cbxTopologyPolygon.DataSource = tmpArrayList;
			if(tmpArrayList.Count > 0)
			{
				long canidate = Document.Settings.ReadInt64(SETTINGTHEMA, SETTINGSELECTEDTOPOLOGYPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, -1);
				if(usedClasses.Contains(canidate))
				{
					cbxTopologyPolygon.SelectedValue = canidate;
				}
			}
			btnSelectTopologyPolygon.Enabled = (cbxTopologyPolygon.Items.Count > 0);
		}

		/// <summary>
		/// Lists the perimeter classes of job-enabled classes, keeping only those that are
		/// job-enabled and of polygon type themselves. For example, if classes A and B both name P
		/// as their perimeter class, P is listed once. Select and digitize are enabled only for a
		/// non-empty list.
		/// </summary>
		private void updateListPolygon()
		{
			var tmp = new System.Collections.Generic.List<FeatureClass>();
			var usedClasses = new HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			foreach(FeatureClass featureClass in Document.Connection.FeatureClasses)
			{
				if(featureClass != null && featureClass.IsJobEnabled && featureClass.PerimeterFeatureClass != null && featureClass.PerimeterFeatureClass.IsJobEnabled &&
				   featureClass.PerimeterFeatureClass.Type == FeatureClassType.Polygon)
				{
					if(usedClasses.Put(featureClass.PerimeterFeatureClass.ID))
					{
						tmp.Add(featureClass.PerimeterFeatureClass);
					}
				}
			}

			tmp.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

			cbxPolygon.DataSource = tmp;
			if(tmp.Count > 0)
			{
				long canidate = Document.Settings.ReadInt64(SETTINGTHEMA, SETTINGSELECTEDPOLYGONFEATURECLASSIDKEY, Dependency.AllUsers, -1);
				if(usedClasses.Contains(canidate))
				{
					cbxPolygon.SelectedValue = canidate;
				}
			}
			btnSelectPolygon.Enabled = btnDigitizePolygon.Enabled = (cbxPolygon.Items.Count > 0);
		}

		/// <summary>
		/// Reloads perimeter from the job; keeps the cached field, the status text and the
		/// Highlight/Delete enablement in step.
		/// </summary>
		private void updateStatusLabel()
		{
			perimeter = myJob.GetJobPerimeter(PerimeterType.Default);
			string newText;
			if(perimeter != null)
			{
				newText = string.Format(CultureInfo.CurrentCulture, Resources.perimeterId, perimeter.ID.ToString(CultureInfo.CurrentCulture));
				btnHighlight.Enabled = true;
				btnDeletePerimeter.Enabled = true;
			}
			else
			{
				newText = Resources.perimeterNoPerimeter;
				btnHighlight.Enabled = false;
				btnDeletePerimeter.Enabled = false;
			}
			lblStatus.Text = newText;
		}

		/// <summary>
		/// Returns null when the map is not connected, and when polygon digitizing is unavailable,
		/// after writing a message to the map. Callers treat null as a cancel. The connection check
		/// runs before the null check, so a disconnected map returns null even for a null class.
		/// </summary>
		private FeatureList selectFeatures(FeatureClass perimeterFeatureClass, bool digitizePerimeter)
		{
			if(!Document.Map.IsConnected(true))
				return null;

			if(perimeterFeatureClass == null)
			{
				throw new ArgumentNullException("perimeterFeatureClass");
			}
			FeatureList feature;
			if(!digitizePerimeter)
			{
				feature = Document.Map.GetGeometricRelatedFeatures(perimeterFeatureClass, JobSettings.GetPerimeterColor(Document), JobSettings.GetPerimeterPatternName(Document),
																   JobSettings.GetPerimeterPatternSpace(Document), JobSettings.GetPerimeterPatternSpace(Document));
			}
			else if(Document.Map.IsValid(MapLogic.Members.DigitizePolygon))
			{
				feature = Document.Map.DigitizeFeatures(perimeterFeatureClass, perimeterFeatureClass.Type, Resources.digitizePerimeter, null, true, null, DontInsertTemporaryFeatureDelegate, null);
			}
			else
			{
				Document.Map.WriteMessage(Resources.noDigitizePolygon);
				return null;
			}
			return feature;
		}

		/// <summary>
		/// Passed to DigitizeFeatures; returns true for every feature.
		/// </summary>
		private bool DontInsertTemporaryFeatureDelegate(ref Feature feature, bool target)
		{
			return true;
		}

		/// <summary>
		/// Saves the features as the job perimeter and regenerates the map. Returns false only on
		/// JobPerimeterCreationException, after showing its message together with the inner
		/// exception's message. An empty list returns true without changes.
		/// </summary>
		private bool setPerimeter([NotNull] FeatureList polygonFeatures)
		{
			if(polygonFeatures == null)
			{
				throw new ArgumentNullException("polygonFeatures");
			}
			try
			{
				if(polygonFeatures.Count > 0)
				{
					myJob.SetJobPerimeter(polygonFeatures);
					Document.Map.RegenenerateFromModificationLog();
					Document.Map.WriteMessage(string.Format(CultureInfo.CurrentCulture, Resources.perimeterSaved, Environment.NewLine, myJob.Name));
				}
			}
			catch(JobPerimeterCreationException jobPerimeterCreationException)
			{
				MessageBox.Show(string.Format("{0} {1}", jobPerimeterCreationException.Message, jobPerimeterCreationException.InnerException.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows one information line per job whose perimeter intersects this job's: the job name,
		/// then the names of the distinct current states of its topics, joined with the separator
		/// resource. An ID with no job gets the noJobFound text.
		/// </summary>
		private void CheckPerimeter()
		{
			string message = string.Empty;
			ArrayList perimeters = getIntersectedJobPerimeters();
			if(perimeters.Count > 0)
			{
				for(int i = 0; i < perimeters.Count; i++)
				{
					string jobInfo = Resources.noJobFound;
					Job job = Document.Connection.Jobs[(long)perimeters[i]];
					if(job != null)
					{
						// The reverse comparer orders the state IDs, so topic states 2, 5, 2 give
						// 5 then 2.
						BTreeSet<long> tmp = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64ReverseComparer.Instance);
						foreach(JobTopic jt in job.JobTopics)
						{
							tmp.Put(jt.CurrentJobStateID);
						}
						//build job state string of "state1 - state2 - ..."
						string jobState = string.Empty;
						foreach(long id in tmp)
						{
							JobState state = Document.Connection.JobStates[id];
							// State IDs without a JobState are skipped, so jobState may stay
							// empty.
							if(state != null)
							{
								if(string.IsNullOrEmpty(jobState))
								{
									jobState = state.Name;
								}
								else
								{
									jobState = string.Format(Resources.JEJobStateSeparatorRootNode, jobState, state.Name);
								}
							}
						}
						jobInfo = string.Format("{0} - {1}", job.Name, jobState);
					}
					// Newlines go only between entries: three jobs give "a", newline, "b",
					// newline, "c".
					if(i < perimeters.Count - 1)
					{
						message = message + jobInfo + Environment.NewLine;
					}
					else
					{
						message += jobInfo;
					}
				}
			}
			if(message.Length > 0)
			{
				TaskDialog.Show(Resources.perimeterIntersect, Text, TaskDialogButtons.OK, TaskDialogIcons.Information, message, false);
			}
		}

		private ArrayList getIntersectedJobPerimeters()
		{
			// The result holds job IDs, which CheckPerimeter casts to long.
			ISpatialQueryService spatialQueryService = Document.ApplicationObject.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

			return spatialQueryService.GetIntersectedJobPerimeters(Document.Connection, myJob.ID);
		}

		/// <summary>
		/// The list is cleared even when the map cannot erase entities, so stale IDs are never
		/// erased later.
		/// </summary>
		private void eraseDisplayedPerimeters()
		{
			MapLogic map = Document.Map; 
			// remove the existing perimeter from the map
			if(nativeEntityIds.Count > 0)
			{
				if(map.IsValid(MapLogic.Members.EraseNativeEntities))
				{
					var erase = (long[])nativeEntityIds.ToArray(typeof(long));
					map.EraseNativeEntities(erase);
				}
				nativeEntityIds.Clear();
			}
		}

		/// <summary>
		/// Takes the geometry as a single polygon or as each part of a multipolygon. Any other type
		/// gives an empty list, so nothing is drawn and no zoom happens.
		/// </summary>
		private long[] DrawPerimeterAndZoomTo(JobPerimeter jobPerimeter)
		{
			var perimeterPolygons = new ArrayList();
			var polygon = jobPerimeter.Geometry as Polygon;
			if(polygon != null)
			{
				perimeterPolygons.Add(polygon);
			}
			else
			{
				var polygonCollection = jobPerimeter.Geometry as MultiPolygon;
				if(polygonCollection != null)
				{
					foreach(Polygon poly in polygonCollection)
					{
						perimeterPolygons.Add(poly);
					}
				}
			}
			return drawPolygonAndZoomTo(perimeterPolygons);
		}

		/// <summary>
		/// Draws each polygon with the perimeter colour and hatch and grows a box from their
		/// bounds. The box starts from inverted extremes so the first polygon sets it. For example,
		/// bounds (0,0)-(10,5) and (8,-2)-(12,3) zoom to (0,-2)-(12,5). Returns the drawn IDs, or
		/// an empty array if drawing is unavailable.
		/// </summary>
		private long[] drawPolygonAndZoomTo(ArrayList perimeterPolygons)
		{
			ArrayList ids = new ArrayList();
			MapLogic map = Document.Map;
			if(map.IsValid(MapLogic.Members.DrawNativeEntityPolygon))
			{
				Point minPoint = new Point(double.MaxValue, double.MaxValue);
				Point maxPoint = new Point(double.MinValue, double.MinValue);
				foreach(Polygon p in perimeterPolygons)
				{
					double hatchSize = JobSettings.GetPerimeterPatternSpace(Document);
					ids.AddRange(map.DrawNativeEntityPolygon(p, JobSettings.GetPerimeterColor(Document), JobSettings.GetPerimeterPatternName(Document), hatchSize, hatchSize));

					BoundingCube cube = p.Bounds;
					if(cube.MinX < minPoint.X)
					{
						minPoint.X = cube.MinX;
					}
					if(cube.MinY < minPoint.Y)
					{
						minPoint.Y = cube.MinY;
					}
					if(cube.MaxX > maxPoint.X)
					{
						maxPoint.X = cube.MaxX;
					}
					if(cube.MaxY > maxPoint.Y)
					{
						maxPoint.Y = cube.MaxY;
					}
				}

				// Zooms only when a polygon was drawn; otherwise the box would still hold the
				// starting extremes.
				if(perimeterPolygons.Count > 0)
				{
					map.ZoomGoTo(minPoint, maxPoint);
				}
			}
			return (long[])ids.ToArray(typeof(long));
		}
		/// <summary>
		/// Returns true when nothing needs confirming. An existing perimeter takes priority: only
		/// its warning is shown, and the edited-features warning appears only when no perimeter
		/// exists. Cancel on either one aborts the calling handler.
		/// </summary>
		private bool CheckPerimeterModifyable()
		{
			if(perimeterUpdate)
			{
				if(MessageBox.Show(Resources.WarningPerimeterExist, Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					return true;
				}
				return false;
			}
			if(featureChanges)
			{
				if(MessageBox.Show(Resources.WarningFeaturesEdit, Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					return true;
				}
				return false;
			}
			return true;
		}
		#endregion
		#endregion
	}

}
