/*
 * Adds map functions to a record dialog. OnInitToolBar looks up the dialog's feature class and its
 * parent relations, wires the click handlers, and adds only those toolbar buttons that the map
 * logic supports for the class type. OnRecordChecking then enables them from job editability,
 * insert and update privileges, and feature locks. The button handlers check that the map is
 * connected, and where they need a current feature they take its FID from the dialog record
 * through GetFID; most map-interactive handlers run through Application.Interaction. Digitized
 * results are shown again in this dialog or in compound child dialogs through filters built by
 * MapCommon.GetFilters. Record change events make the map regenerate from its modification log,
 * and OnUnloaded detaches the handlers that OnInitToolBar attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// The DialogPlugIn providing the map functions of a record dialog
    /// </summary>
    public class MapDialog : DialogPlugIn
	{
		#region fields

        /// <summary>
        /// The class behind Dialog.TableName. It stays null when OnInitToolBar returns early, and
        /// Connection_MetaTablesLoaded looks it up again after the meta tables reload.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClass _featureClass;
        /// <summary>
        /// Type of _featureClass, taken once in OnInitToolBar. It decides which digitize, hole and
        /// reverse buttons appear, and it is passed to DigitizeFeatures as the geometry type.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClassType _classType;
        /// <summary>
        /// True only for compound line string classes. Such a class gets the child-digitizing and
        /// native-child buttons instead of the single-geometry ones, and replacing its own geometry
        /// is refused with a message.
        /// </summary>
        private bool _isCompoundParent;
        /// <summary>
        /// List of parent relations between the feature class of the dialog and its
        /// parent/master
        /// </summary>
        private List<Relation> _parentRelations;
        /// <summary>
        /// The toggle that Highlight and HighlightAll consult for auto zoom. It is normally
        /// TBAutoZoomTo. When that button was not added to this toolbar, it is the auto-zoom button
        /// of the first BasisDialog plug-in of the same dialog, if one exists.
        /// </summary>
        private ToolBarButton buttonAutoZoom;
        /// <summary>
        /// Set when the unhighlight-all member is valid, which makes UnhighlightAll clear the whole
        /// map instead of only the dialog's records. Nothing in this class sets it back to false.
        /// </summary>
        private bool _oneUnhighlightButton;
        /// <summary>
        /// Settings section and key under which the auto-zoom toggle state is stored per machine.
        /// AutoZoomKey also serves as the toolbar key of TBAutoZoomTo.
        /// </summary>
        private const string AutoZoomSettings = @"AutoZoomSetting";
        private const string AutoZoomKey = @"AutoZoom";

        #region ToolBarButtons

        /// <summary>
        /// The buttons are created with the plug-in, but they get click handlers and a toolbar slot
        /// only in OnInitToolBar. Which ones appear depends on the valid map members and on the
        /// class type.
        /// </summary>
        public ToolBarButton TBZoomGoTo = new ToolBarButton();
        public ToolBarButton TBAutoZoomTo = new ToolBarButton();
        public ToolBarButton TBHighlight = new ToolBarButton();
        public ToolBarButton TBUnhighlight = new ToolBarButton();
        public ToolBarButton TBHighlightAll = new ToolBarButton();
        public ToolBarButton TBUnhighlightAll = new ToolBarButton();
        public ToolBarButton TBHighlightRelated = new ToolBarButton();
        public ToolBarButton TBUnhighlightRelated = new ToolBarButton();
        public ToolBarButton TBInfo = new ToolBarButton(MapConstants.MapDialog_ToolBarButton_TBInfoKey);
        public ToolBarButton TBDigitize = new ToolBarButton(MapConstants.MapDialog_ToolBarButton_TBDigitizeKey);
        public ToolBarButton TBDigitizeChildren = new ToolBarButton();
        public ToolBarButton TBInsertNativeChild = new ToolBarButton();
        public ToolBarButton TBCreateGeometry = new ToolBarButton(MapConstants.MapDialog_ToolBarButton_TBCreateGeometryKey);
        public ToolBarButton TBConnectGeometry = new ToolBarButton(MapConstants.MapDialog_ToolBarButton_TBConnectGeometryKey);
        public ToolBarButton TBCreateLabel = new ToolBarButton(MapConstants.MapDialog_ToolBarButton_TBCreateLabelKey);
        public ToolBarButton TBDigitizeHole = new ToolBarButton();
        public ToolBarButton TBConnectHole = new ToolBarButton();
        public ToolBarButton TBReverseSingleLineString = new ToolBarButton();
        public ToolBarButton TBReverseAllLineStrings = new ToolBarButton();
        #endregion
		#endregion

		#region constructors

		/// <summary>
		/// constructs a new dialog object
		/// </summary>
		public MapDialog()
		{
			// Subscribing in the constructor lets OnUnloaded run even when OnInitToolBar returned
			// early, so detaching does not depend on how far initialization got.
			Unload += OnUnloaded;
		}

		#endregion constructors

		#region methodes

		/// <summary>
		/// after unloading release not needed resources
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void OnUnloaded(object sender, System.EventArgs e)
		{
			// remove EventHandlers:
			Unload -= OnUnloaded;

			// With standard event semantics, removing a handler that was never added does nothing.
			// This fixed list of detaches therefore also works after an early return in
			// OnInitToolBar.
			TBZoomGoTo.Click -= ZoomGoTo;
			TBAutoZoomTo.Click -= AutoZoomGoTo;
			TBHighlight.Click -= Highlight;
			TBHighlightAll.Click -= HighlightAll;
			TBHighlightRelated.Click -= HighlightRelated;
			TBUnhighlight.Click -= Unhighlight;
			TBUnhighlightAll.Click -= UnhighlightAll;
			TBUnhighlightRelated.Click -= UnhighlightRelated;
			TBInfo.Click -= Info;
			TBDigitize.Click -= Digitize;
			TBDigitizeChildren.Click -= DigitizeChildren;
			TBInsertNativeChild.Click -= InsertNativeChildren;
			TBCreateGeometry.Click -= CreateGeometry;
			TBConnectGeometry.Click -= ConnectGeometry;
			TBCreateLabel.Click -= CreateLabel;
			TBDigitizeHole.Click -= DigitizeHole;
			TBConnectHole.Click -= InsertHole;
			TBReverseSingleLineString.Click -= ReverseSingleLineString;
			TBReverseAllLineStrings.Click -= ReverseAllLineStrings;

			// Record change events are detached so that the map is no longer regenerated on behalf
			// of an unloaded dialog.
			RecordDeleted -= OnDeletedRecord;
			RecordInserted -= OnInsertedRecord;
			RecordUpdated -= OnUpdatedRecord;
			RecordGlobalUpdated -= OnGlobalUpdated;

			// The connection's event would otherwise keep a reference to this plug-in and keep
			// refreshing _featureClass after unload.
			Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
		}

		/// <summary>
		/// creates our buttons and assigns image resources etc. to this buttons and
		/// adds an eventhandler for Click to them.
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">ToolBarEventArgs</param>
        public override void OnInitToolBar(object sender, ToolBarEventArgs e)
		{
			//Map functionality not available => don't need any buttons
			MapLogic mapLogic = Document.Map;
			// With no map, or with no supported members, no buttons and no handlers are set up at
			// all.
			if (mapLogic == null || mapLogic.ValidMembers == 0)
			{
				return;
			}

			// create new buttons
			_featureClass = Dialog.Connection.FeatureClasses[Dialog.TableName];
			// A dialog table that is not registered as a feature class gets no map buttons either.
			if (_featureClass == null)
			{
				return;
			}

			_classType = _featureClass.Type;
			_isCompoundParent = _classType == FeatureClassType.CompoundLineString;

			Relations relations = Dialog.Connection.Relations;
			// Relations of this class, looked up with the flag arguments false and true, are kept
			// as the parent relations. Digitize_Interaction fills a parent reference only when
			// this list is non-empty.
			_parentRelations = relations[_featureClass.Name, false, true];

			// add EventHandlers
			TBZoomGoTo.Click += ZoomGoTo;
			// Handlers are attached to every button, including ones that are never placed on the
			// toolbar below, so that OnUnloaded can detach one fixed set.
			TBAutoZoomTo.Click += AutoZoomGoTo;
			TBHighlight.Click += Highlight;
			TBHighlightAll.Click += HighlightAll;
			TBHighlightRelated.Click += HighlightRelated;
			TBUnhighlight.Click += Unhighlight;
			TBUnhighlightAll.Click += UnhighlightAll;
			TBUnhighlightRelated.Click += UnhighlightRelated;
			TBInfo.Click += Info;
			TBDigitize.Click += Digitize;
			TBDigitizeChildren.Click += DigitizeChildren;
			TBInsertNativeChild.Click += InsertNativeChildren;
			TBCreateGeometry.Click += CreateGeometry;
			TBConnectGeometry.Click += ConnectGeometry;
			TBCreateLabel.Click += CreateLabel;
			TBDigitizeHole.Click += DigitizeHole;
			TBConnectHole.Click += InsertHole;
			TBReverseSingleLineString.Click += ReverseSingleLineString;
			TBReverseAllLineStrings.Click += ReverseAllLineStrings;

			ToolBarButtons buttons = e.ToolBar.Buttons;

			// Show/hide buttons according to the valid members
			if (mapLogic.IsValid(MapLogic.Members.ZoomGoTo)
				&& !_featureClass.IsAttributeTable)
			{
				// Attribute tables never get zoom. The same condition also keeps highlight, info,
				// digitize, hole and reverse buttons off them further down.
				buttons.Add(TBZoomGoTo, "ZoomInSelected", Resources.ButtonZoomGoTo);
			}
			if (mapLogic.IsValid(MapLogic.Members.HighlightFeatures))
			{
				TBAutoZoomTo.Style = Autodesk.Map.IM.Forms.ToolBarButtonStyle.ToggleButton;
				// The toggle state is restored from the per-machine setting and defaults to not
				// pushed. AutoZoomGoTo writes it back on each click.
				TBAutoZoomTo.Pushed = Document.Settings.ReadBoolean(AutoZoomSettings, AutoZoomKey, Dependency.CurrentMachine, false);

				// The auto-zoom and highlight-related buttons are added only when the dialog has
				// no rows in the highlight relationship table. A failed query also yields 0. For
				// example, with two configured rows neither button is added, and buttonAutoZoom is
				// then taken from a BasisDialog plug-in instead.
				int i = NoDefinedHighlightRelationships();
				if (i == 0)
				{
					buttons.Add(TBAutoZoomTo, AutoZoomKey, Resources.ButtonAutoZoomTo);
					buttons.Add(TBHighlightRelated, "HighlightAllBounded", Resources.ButtonHighlightAllRelated);
				}

                buttonAutoZoom = TBAutoZoomTo;
                // An IndexOf result of -1 means TBAutoZoomTo is not on this toolbar. The loop
                // stops at the first plug-in whose object is a BasisDialog; if there is none,
                // buttonAutoZoom stays TBAutoZoomTo.
                if (buttons.IndexOf(buttonAutoZoom) == -1)
                {
                    // if toolbutton is not in toolbar
                    BasisDialog bd = null;
                    foreach (PlugIn pl in Dialog.PlugIns)
                    {
                        if (pl.PlugInObject is BasisDialog)
                        {
                            bd = pl.PlugInObject as BasisDialog;
                            break;
                        }
                    }
                    if (bd != null)
                    {
                        buttonAutoZoom = bd.tbb_AutoZoom; // try to get autozoom button from Basisdialog
                    }
                }

                // Attribute tables get no single or all highlight buttons, but they can still get
                // unhighlight-all below.
                if (!_featureClass.IsAttributeTable)
				{
					buttons.Add(TBHighlight, "HighlightFeature", Resources.ButtonHighlight);
					buttons.Add(TBHighlightAll, "HighlightAll", Resources.ButtonHighlightAll);
				}
				if (mapLogic.IsValid(MapLogic.Members.UnhighlightFeatures))
				{
					// Only TBUnhighlightAll is placed on the toolbar. This method never adds
					// TBUnhighlight or TBUnhighlightRelated.
					_oneUnhighlightButton = true;
					buttons.Add(TBUnhighlightAll, "UnHighlightAll", Resources.ButtonUnHighlightAll2);
				}
			}

			if (!_featureClass.IsAttributeTable)
			{
				if (mapLogic.IsValid(MapLogic.Members.GetLinkInfo))
				{
					buttons.Add(TBInfo, "Attributes", Resources.ButtonInfo);
				}

				// Each class type must have its matching digitize member. Compound line strings
				// and compound polygons need the general DigitizeFeatures member, while points,
				// line strings and polygons need their own member. For example, a Polygon class
				// with DigitizePolygon valid gets Digitize plus Create Geometry.
				if ((_isCompoundParent
					&& mapLogic.IsValid(MapLogic.Members.DigitizeFeatures))
					|| (_classType == FeatureClassType.CompoundPolygon
					&& mapLogic.IsValid(MapLogic.Members.DigitizeFeatures))
					|| (_classType == FeatureClassType.Point
					&& mapLogic.IsValid(MapLogic.Members.DigitizePoint))
					|| (_classType == FeatureClassType.LineString
					&& mapLogic.IsValid(MapLogic.Members.DigitizeLineString))
					|| (_classType == FeatureClassType.Polygon
					&& mapLogic.IsValid(MapLogic.Members.DigitizePolygon)))
				{
					buttons.Add(TBDigitize, "Digitize", Resources.ButtonDigitize);
					// Compound parents get child digitizing instead of Create Geometry.
					if (_isCompoundParent)
					{
                        buttons.Add(TBDigitizeChildren, "DigitizeChildren", Resources.ButtonDigitizeChildren);
					}
					else
					{
						buttons.Add(TBCreateGeometry, "DigitizeGeometry", Resources.ButtonDigitizeGeometry);
					}
				}

				// Label classes never get connect-from-graphics. Compound parents connect existing
				// entities as native children instead of as a single geometry.
				if (mapLogic.IsValid(MapLogic.Members.InsertEntitiesFromGraphics)
					&& _classType != FeatureClassType.Label)
				{
					if (!_isCompoundParent)
					{
						buttons.Add(TBConnectGeometry, "AddGeometry", Resources.ButtonAddGeometry);
					}
					else
					{
						buttons.Add(TBInsertNativeChild, "InsertNativeChildren", Resources.ButtonInsertNativeChildren);
					}
				}

				// Hole buttons are offered only for the simple Polygon type. Compound polygons and
				// other types do not get them.
				if (_classType == FeatureClassType.Polygon)
				{
					if (mapLogic.IsValid(MapLogic.Members.DigitizeInnerRing))
					{
						buttons.Add(TBDigitizeHole, "DigitizeInnerRing", Resources.ButtonDigitizeInnerRing);
					}

					if (mapLogic.IsValid(MapLogic.Members.InsertEntitiesFromGraphics))
					{
						buttons.Add(TBConnectHole, "InsertInnerRing", Resources.ButtonInsertInnerRing);
					}
				}

				// MapCommon decides which class types can be reversed. The single and all-records
				// reverse buttons are always added together.
				if (MapCommon.NativeFeatureClassAllowsReverse(_classType))
				{
					buttons.Add(TBReverseSingleLineString, "ReverseSingle", Resources.ButtonReverseSingle);
					buttons.Add(TBReverseAllLineStrings, "ReverseAll", Resources.ButtonReverseAll);
				}
			}

			if (mapLogic.IsValid(MapLogic.Members.CreateLabel))
			{
				// The label button needs at least one label definition, and a null collection
				// counts as 0. A label class is forced to 0, so it never gets the button, even
				// when it has definitions.
				ICollection<LabelDef> labelDefinitions = _featureClass.LabelDefinitions;
				int labelDefinitionCount = labelDefinitions == null ? 0 : labelDefinitions.Count;
				if (
					_classType == FeatureClassType.Label
					)
				{
					labelDefinitionCount = 0;
				}

				if (labelDefinitionCount > 0)
				{
					buttons.Add(TBCreateLabel, "CreateLabelFeature", Resources.ButtonCreateLabel);
				}
			}

			// The change handlers and the meta-table handler are attached last, so only the full
			// initialization path subscribes them.
			RecordDeleted += OnDeletedRecord;
			RecordInserted += OnInsertedRecord;
			RecordUpdated += OnUpdatedRecord;
			RecordGlobalUpdated += OnGlobalUpdated;

			Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
		}

        /// <summary>
        /// Enables or disables the buttons depending on the dialog state
        /// </summary>
        /// <param name="sender">object of the sender</param>
        /// <param name="e">RecordCheckingEventArgs</param>
        public override void OnRecordChecking(object sender, RecordCheckingEventArgs e)
		{
			// The base check runs first. All flags below start false, so with no available record
			// or no feature class every edit button is disabled.
			base.OnRecordChecking (sender, e);

			// These flags indicate 
			//  whether we can operate on the current feature
			//  whether we can operate in the geometry or parent feature class,
			//  eventually related to the current feature.
			bool dialogClassEditableInJob = false;
			bool geometryTableAllowsUpdate = false;
			bool geometryTableAllowsInsert = false;
			bool isCurrentFeatureFreeForService = false;
			bool areSelectedFeaturesFreeForService = false;

			// Check edit privileges of feature
			if (Dialog.Record.Available && Dialog.FeatureClass != null)
			{
				FeatureClass fc = Dialog.FeatureClass;
				// A class that is not modifiable in the selected job leaves the privilege and lock
				// flags false, even if the user holds database rights.
				if (fc.ModifiableInSelectedJob)
				{
					dialogClassEditableInJob = true;
					geometryTableAllowsUpdate = fc.IsDatabaseOperationAllowed(PrivilegeType.Update);
					geometryTableAllowsInsert = fc.IsDatabaseOperationAllowed(PrivilegeType.Insert);

					#region check fid locked
					long currentFid = Dialog.Record.Fid();
					if (Document.Connection.IsJobEnabled)
					{
						IDictionary<long, long> fidLock;
						// Locks are checked only when jobs are enabled, and a false result counts
						// as free. The current FID is checked first, and all FIDs of the record
						// set only if that one is free. So a locked current feature leaves both
						// flags false, while a free current feature with some other locked record
						// sets only the first flag.
						if (!fc.CheckFeaturesLocked(Document.Connection.Jobs.Selected.ID, new long[] { currentFid }, out fidLock))
						{
							isCurrentFeatureFreeForService = true;
							if (!fc.CheckFeaturesLocked(Document.Connection.Jobs.Selected.ID, Dialog.Record.Fids, out fidLock))
							{
								areSelectedFeaturesFreeForService = true;
							}
						}
					}
					else
					{
						// Without jobs, both lock flags are set without any check.
						isCurrentFeatureFreeForService = true;
						areSelectedFeaturesFreeForService = true;
					}
					#endregion check fid locked
				}
			}
			
			// Digitize needs update rights; the other edit buttons need insert rights. Digitize
			// and Digitize Children ignore locks, and Reverse All additionally needs every
			// selected record to be free. Create Label is enabled in every state.
			TBDigitize.Enabled = dialogClassEditableInJob & geometryTableAllowsUpdate;
			TBDigitizeChildren.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert;
			TBInsertNativeChild.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBCreateGeometry.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBConnectGeometry.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBCreateLabel.Enabled = true;
			TBDigitizeHole.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBConnectHole.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBReverseSingleLineString.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService;
			TBReverseAllLineStrings.Enabled = dialogClassEditableInJob & geometryTableAllowsInsert & isCurrentFeatureFreeForService & areSelectedFeaturesFreeForService;
		}

		/// <summary>
		/// zooms to features
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void ZoomGoTo(object sender, System.EventArgs e)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}
			long fid;
			if (!GetFID(out fid))
			{
				return;
			}
			// A one-entry FID set keyed by the dialog's class makes the map zoom to the current
			// record only.
			FeatureClass fc = Dialog.FeatureClass;

			MapFeatureClassFIDs fids = new MapFeatureClassFIDs();
			fids.Add(fc, fid);
			Document.Map.ZoomGoTo(fids);
		}


		/// <summary>
		/// enables/disables the auto-zooming whenever the feature has been highlighted
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void AutoZoomGoTo(object sender, System.EventArgs e)
		{
			// Pushed is flipped by hand on each click and then persisted per machine, so that
			// OnInitToolBar restores the state next time.
			TBAutoZoomTo.Pushed = !(TBAutoZoomTo.Pushed);

			// Persisting is skipped when no document is set.
			if (Document != null)
				Document.Settings.Write(AutoZoomSettings, AutoZoomKey, Dependency.CurrentMachine, TBAutoZoomTo.Pushed);
		}

		/// <summary>
		/// highlights a feature
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void Highlight(object sender, System.EventArgs e)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}
			long fid;
			if (!GetFID(out fid))
			{
				return;
			}
			FeatureClass fc = Dialog.FeatureClass;
			MapFeatureClassFIDs fids = new MapFeatureClassFIDs();
			fids.Add(fc, fid);

            // With auto zoom on, the feature is highlighted first and then zoomed to. The third
            // argument, which HiUnHiRelated calls append, is true here, so earlier highlights are
            // not dropped.
            if (buttonAutoZoom != null && buttonAutoZoom.Pushed)
            { // before zooming the features must be visible?
                Document.Map.HighlightFeatures(fids, MapLogic.HighlightModes.Highlight, true);
                Document.Map.ZoomGoTo(fids);
            }
            else
            {
                Document.Map.HighlightFeatures(fids, MapLogic.HighlightModes.Highlight, true);
            }
		}

		/// <summary>
		/// highlights all features
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void HighlightAll(object sender, System.EventArgs e)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}

			if (!Dialog.Record.Available)
			{
				ShowMessageBox(Resources.msgSelectExistingFeature, ProductInfo.CurrentProductName);
				return;
			}
			FeatureClass fc = Dialog.FeatureClass;
			// A null FID array becomes empty. Otherwise every record of the dialog's set is
			// passed, for example all 12 when 12 records are filtered.
			long[] fids = Dialog.Record.Fids ?? new long[0];

			MapFeatureClassFIDs featureClassFids = new MapFeatureClassFIDs();
			featureClassFids.Add(fc, fids);

            if (buttonAutoZoom != null && buttonAutoZoom.Pushed)
            { // before zooming the features must be visible?
                Document.Map.HighlightFeatures(featureClassFids, MapLogic.HighlightModes.Highlight, true);
                Document.Map.ZoomGoTo(featureClassFids);
            }
            else
            {
                Document.Map.HighlightFeatures(featureClassFids, MapLogic.HighlightModes.Highlight, true);
            }
		}

		/// <summary>
		/// unhighlights a feature
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void Unhighlight(object sender, System.EventArgs e)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}
			if (!Dialog.Record.Available)
			{
				ShowMessageBox(Resources.msgSelectExistingFeature, ProductInfo.CurrentProductName);
				return;
			}
			// All FIDs of the record set are unhighlighted, not only the current one, and append
			// is false.
			Document.Map.HighlightFeatures(Dialog.Record.Fids, MapLogic.HighlightModes.Unhighlight, false);
		}

		/// <summary>
		/// unhighlights all features
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void UnhighlightAll(object sender, System.EventArgs e)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}
			// When the unhighlight-all member is valid, every highlight in the map is cleared.
			// Otherwise only the dialog's records are unhighlighted, and a missing record shows
			// the select message.
			if (_oneUnhighlightButton)
			{
				Document.Map.UnhighlightFeatures();
			}
			else
			{
				if (!Dialog.Record.Available)
				{
					ShowMessageBox(Resources.msgSelectExistingFeature, ProductInfo.CurrentProductName);
					return;
				}
				Document.Map.HighlightFeatures(Dialog.Record.Fids, MapLogic.HighlightModes.Unhighlight, true);
			}
		}

		/// <summary>
		/// highlights related features
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void HighlightRelated(object sender, System.EventArgs e)
		{
			HiUnHiRelated(true);
		}

		/// <summary>
		/// unhighlights related features
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void UnhighlightRelated(object sender, System.EventArgs e)
		{
			HiUnHiRelated(false);
		}

		/// <summary>
		/// Hi- or Unhighlights related features
		/// </summary>
		private void HiUnHiRelated(bool doHighlight)
		{
			//Do not use a client-side MapLogic in this client-server service dialog solution:
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}
			long fid;
			if (!GetFID(out fid))
			{
				return;
			}

			// GetFeature is called with both flags false. A missing feature ends quietly, without
			// a message.
			Feature mainFeature = _featureClass.GetFeature(fid, false, false);
			if (mainFeature == null)
				return;

			// A null result, or a list that is empty after attribute-table features are removed,
			// shows the no-related-features message only when highlighting; unhighlighting ends
			// silently.
			FeatureList features = _featureClass.GetRelatedFeatures(mainFeature);
			if (features == null)
			{
				if (doHighlight)
				{
					Application.MessageBox(Resources.msgNoRelatedFeaturesFound, ProductInfo.CurrentProductName);
				}
				return;
			}

			features.RemoveAttributeFeatures();
			if (features.Count < 1)
			{
				if (doHighlight)
				{
					Application.MessageBox(Resources.msgNoRelatedFeaturesFound, ProductInfo.CurrentProductName);
				}
				return;
			}

			// Highlighting appends to the current highlight set, whereas unhighlighting passes
			// false.
			MapLogic.HighlightModes mode = MapLogic.HighlightModes.Highlight;
			bool append = true;
			if (!doHighlight)
			{
				mode = MapLogic.HighlightModes.Unhighlight;
				append = false;
			}

			Document.Map.HighlightFeatures(features, mode, append);
			// Zoom follows only when highlighting, and it reads TBAutoZoomTo directly rather than
			// buttonAutoZoom.
			if (doHighlight && TBAutoZoomTo.Pushed)
			{
				MapFeatureClassFIDs fids = new MapFeatureClassFIDs();
				fids.Add(features);
				Document.Map.ZoomGoTo(fids);
			}
		}

		/// <summary>
		/// Allows the user to select a feature in the map and displays it in the dialog
		/// </summary>
		/// <param name="sender">object of the sender</param>
		/// <param name="e">EventArgs</param>
		private void Info(object sender, System.EventArgs e)
		{
			// The map pick runs as an interaction callback, and Info_Interaction does the work
			// inside it.
			Application.Interaction(Info_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate Info_Interaction.
		/// </summary>
		private void Info_Interaction(object sender, InteractionEventArgs e)
		{
			if (!MapLogicImpl.IsConnected(Document.Map, Application))
			{
				return;
			}

			// A null link-info result ends the interaction without a message.
			FidTidArray fidTids = Document.Map.GetLinkInfo();

			if (fidTids == null)
				return;

			long[] fids;
			// Only picks of this dialog's class count. For example, if three features are picked
			// and two belong to this class, the dialog opens on those two FIDs. Zero matches show
			// a hint instead.
			int count = fidTids.GetFidsOfTid(_featureClass.ID, out fids);
			if (count == 0)
			{
				ShowMessageBox(Resources.msgChooseFeaturesToFeatureClassShown, Resources.sShowInfo);
				return;
			}

			Document.OpenDialog(_featureClass.Name, fids, false);
		}

		/// <summary>
		/// Allows the user to insert new features into the map (and database)
		/// </summary>
		private void Digitize(object sender, System.EventArgs e)
		{
			Application.Interaction(Digitize_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate Digitize_Interaction.
		/// </summary>
        private void Digitize_Interaction(object sender, InteractionEventArgs e)
		{
			MapLogic mapLogic = Document.Map;

			// Digitizing requires update rights, which matches the enable rule for TBDigitize.
			if (!MapLogicImpl.IsConnected(mapLogic, Application)
				|| !MapLogicImpl.IsUiEditable(_featureClass, Application,
				PrivilegeType.Update))
			{
				return;
			}

			string dialogTitle = string.Format(Resources.msgDigitizeFeature1, _featureClass.Caption);

			FeatureList featureList = null;
			// With the default location definition, features are digitized straight into this
			// class. Otherwise a before-digitizing event picks the target class, and a null target
			// aborts. The after event runs only for a non-empty result and may return a different
			// list.
			if (Document.Connection.LocationDefs.Selected == Document.Connection.LocationDefs.DefaultLocationDef)
			{
				featureList = mapLogic.DigitizeFeatures(_featureClass, _classType, dialogTitle, null, true, null);
			}
			else
			{
				FeatureClass targetFC = mapLogic.FireBeforeDigitizingEvent(_featureClass);
				if (targetFC != null)
				{
					dialogTitle = string.Format(Resources.msgDigitizeFeature1, targetFC.Caption);
					featureList = mapLogic.DigitizeFeatures(targetFC, _classType, dialogTitle, null, true, null);
				}
				else
				{
					return;
				}
                if (featureList != null && featureList.Count > 0)
                {
				    featureList = mapLogic.FireAfterDigitizingEvent(_featureClass, targetFC, featureList);
                }
			}

			if (featureList == null || featureList.Count < 1)
			{
				return;
			}

			// fill the parent reference (i.e., foreign key) in all inserted features
			string parentRefColumnName;
			object referenceValue;
			// The parent foreign key is filled only when the class has parent relations, is not a
			// compound child class, and a dialog control yields a column name and value through
			// GetReferenceToParent.
			if (_parentRelations != null
				&& _parentRelations.Count > 0
				&& !_featureClass.IsCompoundChildFeatureClass
				&& GetReferenceToParent(out parentRefColumnName, out referenceValue)
				&& parentRefColumnName != null
				&& referenceValue != null)
			{
				foreach (Feature feature in featureList)
				{
					try
					{
						// The returned list can hold features of other classes, and only features
						// of this dialog's class receive the reference.
						FeatureClass childFc = feature.FeatureClass;

						// consider only features of our dialog class
						if (childFc.ID != _featureClass.ID)
							continue;

						// A feature is built from the digitized one, the reference column is set
						// on it, and it is written with UpdateFeature. If
						// HandleFeatureClassGeneric reports an error as handled, the loop
						// continues with the next feature; otherwise the error is rethrown.
						Feature childFeature = childFc.CreateFeature(feature);
						childFeature.Attributes[parentRefColumnName].Value = referenceValue;
						_featureClass.UpdateFeature(ref childFeature);
					}
					catch (System.Exception ex)
					{
						if (!MapCommon.HandleFeatureClassGeneric(Application, ex, feature.FeatureClass, feature.FID))
						{
							throw;
						}
					}
				}
			}

			// GetFilters groups the result by class id, each group with its own filter. Only the
			// group for this class is shown in this dialog.
			MapCommon.TidFilterPair[] idFilters = MapCommon.GetFilters(featureList);
			if (idFilters != null)
			{
				DocumentMapSettings settings = mapLogic.DocumentSettings;

				long thisTid = _featureClass.ID;
				foreach (MapCommon.TidFilterPair idFilter in idFilters)
				{
					if (idFilter.TID == thisTid)
					{
						Dialog dlg = Dialog;
						// The dialog is limited to the new records, and the last of them becomes
						// current.
						dlg.Show(idFilter.filter);

                        //focus last added record
		                dlg.Record.MoveLast();
		                // When masks open in edit mode, a dialog with Controls.IsObligate set
		                // first calls ActivateGhostAddNew. Then the last tab is selected and the
		                // dialog enters edit mode.
		                if (settings != null 
                            && settings.OpenMaskInEditModus)
		                {
			                if (dlg.Controls.IsObligate)
			                {
				                dlg.Record.ActivateGhostAddNew();
			                }
			                dlg.TabPages.SelectedIndex = dlg.TabPages.Count - 1;
			                dlg.Mode = DialogMode.Edit;
		                }
					}
				}
			}
		}

		/// <summary>
		/// Allows the user to insert new child features into the map (and database)
		/// </summary>
		private void DigitizeChildren(object sender, System.EventArgs e)
		{
			Application.Interaction(DigitizeChildren_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate DigitizeChildren_Interaction.
		/// </summary>
        private void DigitizeChildren_Interaction(object sender, InteractionEventArgs e)
		{
			MapLogic mapLogic = Document.Map;

			if (!MapLogicImpl.IsConnected(mapLogic, Application))
			{
				return;
			}

			long fid = -1;
			if (!GetFID(out fid))
			{
				return;
			}

			// GetFeature here uses the one-argument overload, and a missing parent ends quietly.
			Feature parentFeature = _featureClass.GetFeature(fid);

			if (parentFeature == null)
				return;


			string dialogTitle = string.Format(Resources.msgDigitizeChildFeature1, _featureClass.Caption);

			// The parent feature is handed to DigitizeFeatures as its last argument, unlike in
			// Digitize_Interaction, which passes null.
			FeatureList featureList = mapLogic.DigitizeFeatures(_featureClass, _classType, dialogTitle, null, true, parentFeature);

			MapCommon.TidFilterPair[] idFilters = MapCommon.GetFilters(featureList);
			if (idFilters != null)
			{
				long thisTid = _featureClass.ID;
				DocumentMapSettings settings = mapLogic.DocumentSettings;
				foreach (MapCommon.TidFilterPair idFilter in idFilters)
				{
					// Unlike Digitize_Interaction, this skips the parent's own group and shows
					// only groups of compound child classes, each in its own dialog taken from
					// Document.Dialogs.
					if (idFilter.TID != thisTid)
					{
						TBConnection connection = Document.Connection;
						FeatureClass otherFc = connection.FeatureClasses[idFilter.TID];
						if (otherFc.IsCompoundChildFeatureClass)
						{
							Dialog dlg = Document.Dialogs.Item(otherFc);
							dlg.Show(idFilter.filter);

							//focus last added record
							dlg.Record.MoveLast();
							if (settings != null
                                && settings.OpenMaskInEditModus)
							{
								if (dlg.Controls.IsObligate)
								{
									dlg.Record.ActivateGhostAddNew();
								}
								dlg.TabPages.SelectedIndex = dlg.TabPages.Count - 1;
								dlg.Mode = DialogMode.Edit;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs directly on the click, without Application.Interaction. It hands the current parent
		/// feature to InsertEntitiesFromGraphics and then shows the resulting compound child groups
		/// the same way DigitizeChildren_Interaction does.
		/// </summary>
		private void InsertNativeChildren(object sender, System.EventArgs e)
		{
			MapLogic mapLogic = Document.Map;

			if (!MapLogicImpl.IsConnected(mapLogic, Application))
			{
				return;
			}

			long fid = -1;
			if (!GetFID(out fid))
			{
				return;
			}

			Feature parentFeature = _featureClass.GetFeature(fid);

			if (parentFeature == null)
			{
				return;
			}

			// Focus moves to the map first, but only when that member is supported.
			if (mapLogic.IsValid(MapLogic.Members.SetFocus))
			{
				mapLogic.SetFocus();
			}

			string dialogTitle = string.Format(Resources.msgChooseChildEntity1, _featureClass.Caption);
			FeatureList featureList = mapLogic.InsertEntitiesFromGraphics(_featureClass, dialogTitle, false, parentFeature);

			MapCommon.TidFilterPair[] idFilters = MapCommon.GetFilters(featureList);
			if (idFilters != null)
			{
				long thisTid = _featureClass.ID;
				DocumentMapSettings settings = mapLogic.DocumentSettings;
				foreach (MapCommon.TidFilterPair idFilter in idFilters)
				{
					if (idFilter.TID != thisTid)
					{
						TBConnection connection = Document.Connection;
						FeatureClass otherFc = connection.FeatureClasses[idFilter.TID];
						if (otherFc.IsCompoundChildFeatureClass)
						{
							Dialog dlg = Document.Dialogs.Item(otherFc);
							dlg.Show(idFilter.filter);

							//focus last added record
							dlg.Record.MoveLast();
							if (settings != null
                                && settings.OpenMaskInEditModus)
							{
								if (dlg.Controls.IsObligate)
								{
									dlg.Record.ActivateGhostAddNew();
								}
								dlg.TabPages.SelectedIndex = dlg.TabPages.Count - 1;
								dlg.Mode = DialogMode.Edit;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The click parameters have their own names because the anonymous interaction delegate
		/// declares sender and e, and C# does not allow them to clash.
		/// </summary>
		private void ReverseAllLineStrings(object toolbarButton, System.EventArgs buttonEventArgs)
		{
            Application.Interaction(
				delegate(object sender, InteractionEventArgs e)
				{
					if (!Document.Map.IsConnected(true))
					{
						return;
					}

					// verify that current feature class can be reversed
					if (false == MapCommon.RuntimeReversibleVerification(_featureClass, Application))
					{
						return;
					}

					if (!Dialog.Record.Available)
					{
						ShowMessageBox(Resources.msgSelectExistingFeature, ProductInfo.CurrentProductName);
						return;
					}

					// All FIDs of the record set are loaded as a FeatureList and copied into the
					// List<Feature> that ReverseFeatures takes.
					FeatureList tmpList = new FeatureList(Document.Connection, Dialog.Record.Fids, true);
					List<Feature> features = new List<Feature>(tmpList.Count);
					features.AddRange(tmpList);
					tmpList = null;
					MapCommon.ReverseFeatures(Application, Document.Map, features);
				});
		}

		private void ReverseSingleLineString(object toolbarButton, System.EventArgs buttonEventArgs)
		{
            Application.Interaction(
				delegate(object sender, InteractionEventArgs e)
				{
					if (!Document.Map.IsConnected(true))
					{
						return;
					}

					// verify that current feature class can be reversed
					if (false == MapCommon.RuntimeReversibleVerification(_featureClass, Application))
					{
						return;
					}

					// Only the current record is reversed. A FID that no longer resolves ends
					// quietly.
					long fid = -1;
					if (!GetFID(out fid))
					{
						return;
					}

					Feature feature = _featureClass.GetFeature(fid);
					if (feature == null)
					{
						return;
					}

					List<Feature> list = new List<Feature>();
					list.Add(feature);
					MapCommon.ReverseFeatures(Application, Document.Map, list);
				});
		}

		/// <summary>
		/// Change or set the user defined geometry of a feature
		/// </summary>
		private void CreateGeometry(object sender, System.EventArgs e)
		{
            Application.Interaction(CreateGeometry_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate CreateGeometry_Interaction.
		/// </summary>
        private void CreateGeometry_Interaction(object sender, InteractionEventArgs e)
		{
			MapLogic mapLogic = Document.Map;
			FeatureClass featureClass = _featureClass;

			// Requires insert rights, which matches the enable rule for TBCreateGeometry.
			if (!MapLogicImpl.IsConnected(mapLogic, Application)
				|| !MapLogicImpl.IsUiEditable(featureClass, Application,
				PrivilegeType.Insert))
			{
				return;
			}

			long fid;
			if (!GetFID(out fid))
			{
				return;
			}

			Feature featureAttr = featureClass.GetFeature(fid);
			// currentFeatureAttr keeps the dialog's own feature, because featureAttr may be
			// replaced by a linked geometry row, or set to null, further down.
			Feature currentFeatureAttr = featureAttr;

			if (featureAttr == null)
				return;

			// A locked feature gets no geometry; the user is told and nothing is digitized.
			if (featureAttr.Locked == true)
			{
				Application.MessageBox(Resources.FeatureLockedSetGeomNotPossible);
				return;
			}

			bool geometryExists = false;
			FeatureClass featureClassGeometry;
			// With the default location definition, the geometry belongs to the feature itself.
			// Otherwise the before-digitizing event picks the geometry class: the same class
			// behaves like the default case, null aborts, and a different class is searched for a
			// row linked back to this feature.
			if (Document.Connection.LocationDefs.Selected == Document.Connection.LocationDefs.DefaultLocationDef)
			{
				featureClassGeometry = featureClass;
				geometryExists = featureAttr.Geometry != null;
			}
			else
			{
				featureClassGeometry = mapLogic.FireBeforeDigitizingEvent(featureClass);
				if (featureClassGeometry == featureClass)
				{
					geometryExists = featureAttr.Geometry != null;
				}
				else if (featureClassGeometry != null)
				{
					string whereClause = "{0}={1} AND {2}={3}";
					// For example, FID 42 in class 7 gives the clause FID_ATTR=42 AND
					// F_CLASS_ID_ATTR=7.
					whereClause = string.Format(whereClause, "FID_ATTR", featureAttr.FID, "F_CLASS_ID_ATTR", featureClass.ID);
					FeatureList features = featureClassGeometry.GetFeatures(whereClause);
					if (features != null && features.Count > 0)
					{
						// The first linked row becomes the target even when it has no geometry;
						// geometryExists is set only if its geometry is filled.
						featureAttr = features[0];
						if (features[0].Geometry !=  null)
						{
							geometryExists = true;
							featureAttr = features[0];
						}
					}
					else
					{
						// No linked row was found, so a new geometry row is inserted below.
						featureAttr = null;
					}

					// From here on featureClass is the geometry class. It supplies the digitize
					// title and is used for DigitizeFeatures and for the write.
					featureClass = featureClassGeometry;
				}
				else
				{
					return;
				}
			}

			if (geometryExists)
			{
				string warningText = Resources.msgFeatureAlreadyGeometry;
				string dialogTitle = Resources.sNewGeometry;

				// Compound parents stop after the warning, which carries the extra forbidden note.
				// Other classes are asked whether to replace the geometry.
				if (_isCompoundParent)
				{
					warningText += "\n" + string.Format(Resources.msgReplacingGeometryForbidden1, _classType);
				}

				if (_isCompoundParent)
				{
					Application.MessageBox(warningText, dialogTitle);
					return;
				}

				// The existing feature is highlighted only while the confirm box is open and is
				// unhighlighted afterwards, both times with append false.
				FeatureList tempHighlightFeature = new FeatureList();
				if (mapLogic.IsValid(MapLogic.Members.HighlightFeatures))
				{
					tempHighlightFeature.Add(featureAttr);
					mapLogic.HighlightFeatures(tempHighlightFeature, MapLogic.HighlightModes.Highlight, false);
				}

				string appendedText = "\n" + Resources.qReplaceIt;
				warningText = warningText + appendedText;

                bool result = Application.ConfirmBox(warningText, dialogTitle);

				if (mapLogic.IsValid(MapLogic.Members.HighlightFeatures))
				{
					mapLogic.HighlightFeatures(tempHighlightFeature, MapLogic.HighlightModes.Unhighlight, false);
				}

				if (!result)
				{
					return;
				}
			}

			string dialogTitleDigitize = string.Format(Resources.msgDigitizeGeometryOfFeature1, featureClass.Caption);

			// DontInsertTemporaryFeatureDelegate is passed as the insert callback. It does nothing
			// and returns true, and the geometry from the returned list is applied below.
			FeatureList featureListGeometry = mapLogic.DigitizeFeatures(featureClass, _classType, dialogTitleDigitize, null, true, null, DontInsertTemporaryFeatureDelegate, null);

			if (featureListGeometry == null || featureListGeometry.Count < 1)
			{
				return;
			}

			// Only the first digitized feature is used.
			Feature geom = featureListGeometry[0];

			try
			{
				// An existing row, either the feature itself or a linked row, receives the
				// geometry, plus ORIENTATION for points and line strings, and is then updated.
				// Without one, the digitized feature is inserted into the geometry class with both
				// class id columns set to the dialog's class id and both FID columns set to the
				// dialog feature's FID.
				if (featureAttr != null)
				{
					featureAttr.Geometry = geom.Geometry;
					if (featureClass.Type == FeatureClassType.Point
						|| featureClass.Type == FeatureClassType.LineString)
					{
						featureAttr.Attributes["ORIENTATION"].Value = geom.Attributes["ORIENTATION"].Value;
					}

					// create feature, this will not create the geometry
					featureClass.UpdateFeature(ref featureAttr);
				}
				else
				{
					// use setting just created
					featureAttr = geom;

					featureAttr.Attributes["F_CLASS_ID_GEOM"].Value = currentFeatureAttr.FeatureClass.ID;
					featureAttr.Attributes["F_CLASS_ID_ATTR"].Value = currentFeatureAttr.FeatureClass.ID;
					featureAttr.Attributes["FID_GEOM"].Value = currentFeatureAttr.FID;
					featureAttr.Attributes["FID_ATTR"].Value = currentFeatureAttr.FID;

					// create feature, this will not create the geometry
					featureClass.InsertFeature(ref featureAttr);
				}
			}
			catch (System.Exception ex)
			{
				if (!MapCommon.HandleFeatureClassGeneric(Application, ex, featureAttr.FeatureClass, featureAttr.FID))
				{
					throw;
				}
			}
			finally
			{
				// The record and the dialog are refreshed whether the write succeeded, was
				// handled, or throws.
				Dialog.Record.Refresh();
				Dialog.Refresh();
			}
		}


		/// <summary>
		/// Insert callback for CreateGeometry_Interaction. It ignores both arguments and returns
		/// true.
		/// </summary>
		private bool DontInsertTemporaryFeatureDelegate(ref Feature feature, bool readGeometryAfterInsert)
		{
			return true;
		}

		/// <summary>
		/// Connects an existing graphic entity as geometry to the current feature
		/// </summary>
		private void ConnectGeometry(object sender, System.EventArgs e)
		{
			// Runs directly on the click and lets the user pick an existing graphic entity whose
			// geometry is copied onto the current feature.
			FeatureList insertedFeatures = null;
			MapLogic mapLogic = Document.Map;

			if (!MapLogicImpl.IsConnected(mapLogic, Application)
				|| !MapLogicImpl.IsUiEditable(_featureClass, Application,
				PrivilegeType.Insert))
			{
				return;
			}

			long fid;
			if (!GetFID(out fid))
			{
				return;
			}

			Feature feature = _featureClass.GetFeature(fid);
			if (feature == null)
			{
				return;
			}

			if (feature.Geometry != null)
			{
				string warningText = Resources.msgFeatureAlreadyGeometry;
				string dialogTitle = Resources.sConnectGeometry;

				if (_isCompoundParent)
				{
					warningText += "\n" + string.Format(Resources.msgReplacingGeometryForbidden1, _classType);
				}

				// Compound parents and the web product only see the warning. Elsewhere a Windows
				// Forms Yes/No box asks whether to replace, with the feature highlighted while it
				// is open.
				if (_isCompoundParent || Product.Web == ProductInfo.CurrentlyRunning)
				{
					Application.MessageBox(warningText, dialogTitle);
					return;
				}

				FeatureList tempHighlightFeature = new FeatureList();
				if (mapLogic.IsValid(MapLogic.Members.HighlightFeatures))
				{
					tempHighlightFeature.Add(feature);
					mapLogic.HighlightFeatures(tempHighlightFeature, MapLogic.HighlightModes.Highlight, false);
				}

				string appendedText = "\n" + Resources.qReplaceIt;
				warningText = warningText + appendedText;

				DialogResult result = MessageBox.Show(warningText, dialogTitle,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (mapLogic.IsValid(MapLogic.Members.HighlightFeatures))
				{
					mapLogic.HighlightFeatures(tempHighlightFeature, MapLogic.HighlightModes.Unhighlight, false);
				}

				if (result != DialogResult.Yes)
				{
					return;
				}
			}

			string dialogTitleConnect = string.Format(Resources.msgChooseGeometryForFeature1, _featureClass.Caption);

			// The current feature's own FID is passed as the exclusion set.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> excludedFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(1);
			excludedFids.Add(feature.FID);

			insertedFeatures = new FeatureList();
			// The callback collects each picked feature into insertedFeatures, sets the ref to
			// null and returns true, so this method applies the pick itself.
			MapLogic.InsertFeatureDelegate collectFeature = delegate(ref Feature refFeature, bool readGeometryAfterInsert)
			{
				insertedFeatures.Add(refFeature);
				refFeature = null;
				return true;
			};

			Document.Map.InsertEntitiesFromGraphics(_featureClass, dialogTitleConnect, true, null, collectFeature, excludedFids);

			if (insertedFeatures == null || insertedFeatures.Count < 1)
			{
				return;
			}

			// Only the first pick is used, and only its geometry is copied. The existing feature
			// keeps its FID and its other attributes.
			Feature geom = insertedFeatures[0];
			feature.Geometry = geom.Geometry;

			if (_featureClass.Type == FeatureClassType.Point
				|| _featureClass.Type == FeatureClassType.LineString)
			{
				Autodesk.Map.IM.Data.Attribute orientation = feature.Attributes.Get("ORIENTATION");
				Autodesk.Map.IM.Data.Attribute newOrientation = geom.Attributes.Get("ORIENTATION");
				// The question appears only when the orientations differ by more than the column's
				// precision. With Scale 2 the tolerance is 0.01, so 45.00 against 45.005 keeps the
				// old value silently, while 45.00 against 90.00 asks. A null on either side skips
				// the question.
				if (!orientation.IsDBNull
					&& !newOrientation.IsDBNull
					&& Math.Abs(orientation.ValueDouble - newOrientation.ValueDouble) > Math.Pow(10d, -orientation.Scale))
				{
					string question = string.Format(Resources.msgUseNewOrientation, newOrientation.ValueDouble, orientation.ValueDouble);
					DialogResult useNew = MessageBox.Show(question, ProductInfo.CurrentProductName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (useNew == DialogResult.Yes)
					{
						orientation.Value = newOrientation.Value;
					}
				}
			}

			try
			{
				// Errors are passed to HandleFeatureClassGeneric and rethrown only when it reports
				// them as unhandled. The record is refreshed in every case.
				_featureClass.UpdateFeature(ref feature);
			}
			catch (System.Exception ex)
			{
				if (!MapCommon.HandleFeatureClassGeneric(Application, ex, feature.FeatureClass, feature.FID))
				{
					throw;
				}
			}
			finally
			{
				Dialog.Record.Refresh();
			}
		}


		/// <summary>
		/// Offers three label placement choices: all features of the class, the dialog's filtered
		/// FIDs, or the active feature. Filter starts at the active feature, and setting Filter
		/// recomputes defaultFeaturesCount.
		/// </summary>
		private class DialogSelectionProvider : DefaultSelectionProvider
		{
			/// <summary>
			/// Section and key under which CreateLabel_Interaction stores the chosen option per
			/// machine.
			/// </summary>
			internal const string ItemThemaDefaultFilter = @"Autodesk.Map.IM.Map.MapDialog";
			internal const string ItemKeyDefaultFilter = @"CREATE_LABEL_DEFAULT_OPTION";
			/// <summary>
			/// The option ids are stored as Filter. A value other than 1, 2 or 4 makes the Filter
			/// setter and the Features getter throw ArgumentException, and this includes a
			/// persisted value.
			/// </summary>
			const long OptionAllFeatures = 1;
			const long OptionFilteredFeatures = 2;
			const long OptionActiveFeatures = 4;
			long[] filteredFids = null;
			/// <summary>
			/// CreateLabel_Interaction passes long.MinValue when no record is available.
			/// </summary>
			long activeFid = long.MinValue;

			internal DialogSelectionProvider(FeatureClass featureClass, long activeFeatureId, long[] filteredFids)
			{
				this.defaultFeatureClass = featureClass;

				defaultSelectionOptions.Add(OptionAllFeatures, Resources.sLabelAllFeatures);
				defaultSelectionOptions.Add(OptionFilteredFeatures,
					string.Format(Resources.sLabelFilteredFeatures, filteredFids == null ? 0 : filteredFids.Length));
				defaultSelectionOptions.Add(OptionActiveFeatures, Resources.sLabelActiveFeature);

				this.filteredFids = filteredFids;
				this.activeFid = activeFeatureId;

				// Going through the property, rather than the base field, also sets the count for
				// the active option.
				Filter = OptionActiveFeatures;
			}

			public override IEnumerable<Feature> Features
			{
				get
				{
					switch (Filter)
					{

						case OptionAllFeatures:
							return new LabelEnumerable(defaultFeatureClass, null, null);
						case OptionFilteredFeatures:
							// A null FID array becomes empty, so the filtered option then yields
							// no features.
							return new LabelEnumerable(defaultFeatureClass, null, filteredFids == null ? new long[0] : filteredFids);
						case OptionActiveFeatures:
							// The active feature is looked up again on each read. If it no longer
							// exists, the option yields an empty set.
							long[] singleFeature = defaultFeatureClass.GetFeature(activeFid) == null ? new long[0] : new long[1] { activeFid };
							return new LabelEnumerable(defaultFeatureClass, null, singleFeature);
						default:
							throw new ArgumentException(string.Format("The current filter {0} is not defined by this IDynamicSelectionProvider instance", Filter));
					}
				}
			}

			public override long Filter
			{
				get
				{
					return base.Filter;
				}
				set
				{
					// The base stores the value first, so the switch reads the new option, and an
					// undefined value throws only after it has been stored.
					base.Filter = value;
					switch (Filter)
					{

						case OptionAllFeatures:
							// Choosing all features runs a count over the whole class through
							// GetFeatureCount(null).
							defaultFeaturesCount = defaultFeatureClass.GetFeatureCount(null);
							break;
						case OptionFilteredFeatures:
							defaultFeaturesCount = filteredFids == null ? 0 : filteredFids.Length;
							break;
						case OptionActiveFeatures:
							defaultFeaturesCount = defaultFeatureClass.GetFeature(activeFid) != null ? 1 : 0;
							break;
						default:
							throw new ArgumentException(string.Format("The current filter {0} is not defined by this IDynamicSelectionProvider instance", Filter));
					}
				}
			}
		}


		private void CreateLabel(object sender, System.EventArgs e)
		{
            Application.Interaction(CreateLabel_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate CreateLabel_Interaction.
		/// </summary>
        private void CreateLabel_Interaction(object sender, InteractionEventArgs e)
		{
			MapLogic mapLogic = Document.Map;

			if (!MapLogicImpl.IsConnected(mapLogic, Application))
			{
				return;
			}

			// Without an available record, no filtered FIDs and long.MinValue as the active FID
			// are passed.
			long[] fidsToBeConsidered = Dialog.Record.Available ? Dialog.Record.Fids : null;

			long activeFid = Dialog.Record.Available ? Dialog.Record.Fid() : long.MinValue;

			DialogSelectionProvider itemsForPlacingLabel = new DialogSelectionProvider(_featureClass, activeFid, fidsToBeConsidered);

			// The option stored per machine replaces the default, and the default is the
			// active-feature option when nothing is stored. The value after CreateLabel returns is
			// written back, so the user's last choice persists.
			itemsForPlacingLabel.Filter = Document.Settings.ReadInt64(DialogSelectionProvider.ItemThemaDefaultFilter, DialogSelectionProvider.ItemKeyDefaultFilter, Dependency.CurrentMachine, itemsForPlacingLabel.Filter);

			// The label call gets no explicit class (null), the two prompts, the orthogonal angle
			// from the connection, and the provider that supplies the features.
			FeatureList createdLabels = mapLogic.CreateLabel(null, Resources.PleaseSelectTheLabelPosition, Resources.PleaseSelectTheOrientation, MapCommon.GetOrthogonalAngle(Document.Connection), itemsForPlacingLabel);

			Document.Settings.Write(DialogSelectionProvider.ItemThemaDefaultFilter, DialogSelectionProvider.ItemKeyDefaultFilter, Dependency.CurrentMachine, itemsForPlacingLabel.Filter);

			// The message reports the number of created labels, which is 0 when CreateLabel
			// returns null.
			mapLogic.WriteMessage(string.Format(Resources.LabelsCreated, createdLabels == null ? 0 : createdLabels.Count));
		}

		/// <summary>
		/// Allows the user to select an existing area feature and digitize a hole into it.
		/// </summary>
		private void DigitizeHole(object sender, System.EventArgs e)
		{
			Application.Interaction(DigitizeHole_Interaction);
		}

		/// <summary>
		/// The lower level interaction method of the anonymous delegate DigitizeHole_Interaction.
		/// </summary>
        private void DigitizeHole_Interaction(object sender, InteractionEventArgs e)
		{
			DigitizeOrInsertHole(true);
		}

		/// <summary>
		/// Allows the user to select an existing multi-area feature and insert a hole or boundary into it.
		/// </summary>
		private void InsertHole(object sender, System.EventArgs e)
		{
			// Runs directly on the click, whereas DigitizeHole goes through
			// Application.Interaction.
			DigitizeOrInsertHole(false);
		}

		/// <summary>
		/// Requires insert rights and a current record, and loads the feature with GetFeature flags
		/// true and false. The map then either digitizes an inner ring or inserts one from picked
		/// entities, each with its own prompt.
		/// </summary>
		private void DigitizeOrInsertHole(bool digitize)
		{
			MapLogic mapLogic = Document.Map;

			if (!MapLogicImpl.IsConnected(mapLogic, Application)
				|| !MapLogicImpl.IsUiEditable(_featureClass, Application,
				PrivilegeType.Insert))
			{
				return;
			}

			long fid;
			if (!GetFID(out fid))
			{
				return;
			}

			Feature thisFeature = _featureClass.GetFeature(fid, true, false);

			if (thisFeature == null)
				return;

			if (digitize)
				thisFeature = mapLogic.DigitizeInnerRing(thisFeature, "\n" + Resources.msgDigitizeInnerRing);
			else
				thisFeature = mapLogic.InsertInnerRing(thisFeature, "\n" + Resources.msgSelectEntitiesInsertedInnerRing);
		}

		/// <summary>
		/// Update the map when a record has been deleted
		/// </summary>
		private void OnDeletedRecord(object sender, RecordModifyEventArgs e)
		{
			MapLogic mapLogic = Document.Map;
			// Deletes, inserts and updates in this dialog all regenerate the map from its
			// modification log in the same way.
			mapLogic.RegenenerateFromModificationLog();
		}

		/// <summary>
		/// Update the map when a record has been inserted
		/// </summary>
		private void OnInsertedRecord(object sender, RecordModifyEventArgs e)
		{
			MapLogic mapLogic = Document.Map;
			mapLogic.RegenenerateFromModificationLog();
		}

		/// <summary>
		/// Update the map when a record has been updated
		/// </summary>
		private void OnUpdatedRecord(object sender, RecordModifyEventArgs e)
		{
			MapLogic mapLogic = Document.Map;
			mapLogic.RegenenerateFromModificationLog();
		}

		/// <summary>
		/// Update the map after the data has been changed in another 
		/// dialog or via API (e.g., when a right click deletion of one 
		/// or more chart features was chosen).
		/// </summary>
		private void OnGlobalUpdated(object sender, System.EventArgs e)
		{
			MapLogic mapLogic = Document.Map;
			// Global updates cover changes made outside this dialog, and the map is refreshed the
			// same way.
			mapLogic.RegenenerateFromModificationLog();
		}

		private void Connection_MetaTablesLoaded(object sender, System.EventArgs e)
		{
			// Only _featureClass is looked up again. _classType, _isCompoundParent and
			// _parentRelations keep their values from OnInitToolBar.
			_featureClass = Dialog.Connection.FeatureClasses[Dialog.TableName];
		}

		/// <summary>
		/// Determines the id of the current planned feature.
		/// </summary>
		/// <param name="fid">The id of the feature as reference.</param>
		/// <returns>True if successfull, otherwise false</returns>
		private bool GetFID(out long fid)
		{
			// Get pointer to the current feature
			if (Dialog.Record.Available)
			{
				// On failure fid is -1 and the user has already seen the select-feature message,
				// so callers simply return.
				fid = Dialog.Record.Fid();
				return true;
			}
			else
			{
				fid = -1;
				ShowMessageBox(Resources.msgSelectExistingFeature, ProductInfo.CurrentProductName);
				return false;
			}
		}

		/// <summary>
		/// displays a message box in the context of the current application
		/// </summary>
		private void ShowMessageBox(string message, string title)
		{
			// The web product routes the message through Application.MessageBox; otherwise a
			// Windows Forms OK box with a warning icon is shown.
			if (Product.Web == ProductInfo.CurrentlyRunning)
			{
				Application.MessageBox(message, title);
			}
			else
			{
				MessageBox.Show(message, title,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Return the number of defined highlight relationships for this record dialog
		/// </summary>
		/// <returns>number of defined highlight relationships for this record dialog</returns>
		private int NoDefinedHighlightRelationships()
		{
			int count = 0;
			try
			{
				// Counts the rows in TB_GN_DIALOG_HIGHLIGHT for this dialog's id. The first column
				// of the single result row is the count.
				string cmdText = string.Format("select count(*) from TB_GN_DIALOG_HIGHLIGHT where dialog_id={0}",
					Dialog.Id);
				using (Command command = new Command(cmdText, Dialog.Connection))
				using (DataReader dataReader = command.ExecuteReader())
				{
					// No row leaves the count at 0, and an IMException below also yields 0.
					// OnInitToolBar treats both cases as no configured relationships.
					if (dataReader.Read())
						count = Convert.ToInt32(dataReader[0]);
				}
			}
			catch (IMException)
			{
				// Ignore error
			}

			return count;
		}

		/// <summary>
		/// Return true if for this feature class we have a defined parent relation and there is a reference
		/// to it filled out. If false parentRefColumnName and value have not to be written in and handled as
		/// meaningless
		/// </summary>
		/// <returns>true if for this feature class we have a defined parent relation and there is a reference
		/// to it filled out</returns>
		private bool GetReferenceToParent(out string parentRefColumnName, out object referenceValue)
		{
			parentRefColumnName = null;
			referenceValue = null;
			// Controls are scanned in order, and the first database-bound control whose non-empty
			// ValueReference and column name give a usable value wins.
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control control in Dialog.Controls)
			{
				if (control.SupportsDatabase)
				{
					string value = control.ValueReference;
					if (value != null && value.Length >= 1)
					{
						parentRefColumnName = control.ColumnName;
						if (parentRefColumnName != null && parentRefColumnName.Length >= 1)
						{
							// Text, character, date and time columns are skipped, as are types
							// that no case covers. VarChar returns the reference text as it is.
							// Integer and Integer64 convert it to long, so "125" becomes 125,
							// while "12a" or an overflowing number is skipped and the scan
							// continues.
							switch (control.ColumnDefinition.Type)
							{
								case DataType.Text:
								case DataType.Char:
								case DataType.NChar:
								case DataType.NClob:
								case DataType.NVarchar2:
								case DataType.Time:
								case DataType.Date:
								case DataType.DateTime:
									break;
								case DataType.VarChar:
									referenceValue = value;
									return true;
								case DataType.Integer:
								case DataType.Integer64:
									try
									{
										long valueLong = Convert.ToInt64(value);
										referenceValue = valueLong;
										return true;
									}
									catch (System.ArgumentException)
									{
									}
									catch (System.FormatException)
									{
									}
									catch (System.OverflowException)
									{
									}
									break;
							}
						}
					}
				}
			}

			// On false, parentRefColumnName can still hold the last examined column name, so
			// callers use the outputs only when the result is true.
			return false;
		}

		#endregion
	}
}
