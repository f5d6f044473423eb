/*
 * Handles editor events from the graphics and data events from the connection, and turns them into
 * feature updates, deletions and map regeneration. Geometry deletes are not run at once: they are
 * queued in _deleteActions, and a one-shot delete timer later hands the whole batch to
 * DeleteFidTidArray. That method resolves view classes, asks for confirmation, groups FIDs per
 * feature class and deletes them under an undo lock inside a draw burst. Modifications go through
 * a geometry-specific feature updater and fall back to regenerating the feature. Insert, update,
 * delete and rollback events collect FIDs into collectedFidsForRegeneration and regenerate from
 * the modification log.
 */
namespace Autodesk.Map.IM.Map
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using System.Timers;
	using System.Windows.Forms;
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Config;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Jobs3;
	using Autodesk.Map.IM.Data.Services;
	using Autodesk.Map.IM.Data.UnitSupport;
	using Autodesk.Map.IM.Events;
	using Autodesk.Map.IM.Exception;
	using Autodesk.Map.IM.Exception.DbException;
	using Autodesk.Map.IM.ExceptionDialog;
	using Autodesk.Map.IM.Forms;
	using Autodesk.Map.IM.Forms.UserControls;
	using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
	using Autodesk.Map.IM.Forms.UserControls.Utils;
	using Autodesk.Map.IM.Genuine;
	using Autodesk.Map.IM.Graphic;
	using Autodesk.Map.IM.Map.Properties;
	using Autodesk.Map.IM.Services;
	using Autodesk.Map.IM.Settings;
	using Autodesk.Map.IM.Tools;
	using Autodesk.Map.IM.Utilities;
	using JetBrains.Annotations;
	using log4net;
	using MessageBox = System.Windows.Forms.MessageBox;
	using Point = System.Drawing.Point;
	using ServiceRegistry = Autodesk.Map.IM.Services.ServiceRegistry;
	using Timer = System.Timers.Timer;
	using Autodesk.Map.IM.Map.MapServices;
	using Autodesk.Map.IM.Map.MapServices.ModificationService;
	using EventArgs = System.EventArgs;

	#region Nested type: MapLogicImpl

	/// <summary>
	/// Implementation of MapLogic for server databases
	/// </summary>
	internal partial class MapLogicImpl : MapLogic
	{
		#region Private data members

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Private types

		/// <summary>
		/// Only selects the undo text in AcquireUndoLock; both modes acquire the lock under the
		/// same name.
		/// </summary>
		private enum AcquireLockMode
		{
			Delete = 0,
			Digitize = 1,
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Map logic handler of edtior reactor action delete.
		/// Queues delete actions which are then processed by the delete timer.
		/// </summary>
		private void OnGeometryDeleted(MapInterface.EditorAction action)
		{
			// Actions with a negative FID or TID are dropped here, so they are neither queued nor
			// shown with the wait message.
			if (action.FID < 0 || action.TID < 0)
			{
				return;
			}

			// An enabled timer means an earlier delete is still waiting. Stopping it here and
			// starting it again below pushes the flush back, so a quick series of deletes is
			// handled as one batch.
			if (!_deleteTimer.Enabled)
			{
				// No delete action has been queued and delete timer hasn't fired yet.
				Message(Resources.PleaseWaitTopobaseProcessing);
			}
			else
			{
				// The delete timer hasn't fired yet. Restart the delete timer.
				// Don't regenerate every single delete action, but regenerate 
				// after a delay when no delete action occurrs.
				_deleteTimer.Stop();
			}

			try
			{
				// The lock on _deleteActions is shared with OnDeleteTimerElapsed, which reads and
				// clears the same list. The finally block releases it.
				if (!Monitor.TryEnter(_deleteActions))
				{
					Monitor.Enter(_deleteActions);
				}

				_deleteActions.Add(action);
				// With AutoReset off, the timer fires once after the last queued delete, and the
				// elapsed handler never has to stop it.
				_deleteTimer.AutoReset = false;
				_deleteTimer.Start();
			}
			finally
			{
				Monitor.Exit(_deleteActions);
			}
		}

		/// <summary>
		/// Map logic handler of edtior reactor action modify.
		/// </summary>
		private void OnGeometryModified(MapInterface.EditorAction action)
		{
			// Actions without valid ids or without a feature are ignored without any message.
			if (action.FID >= 0 && action.TID >= 0 && action.Feature != null)
			{
				FeatureClass fc = action.Feature.FeatureClass;
				Feature f = action.Feature;
				FeatureClass viewFC;
				// When the class is a view, the feature is read again from the underlying class,
				// and the action's Feature and TID are rewritten so the updater works on the real
				// class. If the feature is not found there, nothing is updated.
				if (ViewSupport.GetFeatureClassFromView(fc, action.FID, out viewFC))
				{
					if (viewFC != null)
					{
						fc = viewFC;
						f = fc.GetFeature(action.FID);
						if (f == null)
						{
							return;
						}

						action.Feature = f;
						action.TID = fc.ID;
					}
				}

				using (InitiateDrawBurst())
				{
					try
					{
						// A missing geometry is raised as an IMException, so it goes through the
						// same handler below as any other update failure.
						if (action.Geometry == null)
						{
							throw new IMException(18,
								Resources.msgGeometryIsInvalid);
						}

						// The updater is chosen by geometry type. A true result means it applied
						// the change itself and only a status message is needed; false falls back
						// to the slower full regeneration of this single feature.
						var isFeatureUpdater = FeatureUpdaterFactory.GetFeatureUpdater(action.GeomType, _application);
						bool quickUpdate = isFeatureUpdater.UpdateFeature(Message, action);
						// default, no special handling necessary
						if (quickUpdate) // feature updater could handle it
						{
							string format = Resources.FeatureInFeatureClassModified;
							string message = string.Format(format, f.FID, fc.Caption);
							Message(message);
						}
						else // old way of updating, but this is slow, workaround is to go for special cases
						// where the update can be handled easier.
						{
							RegenerateFeatures(false, new FeatureList(f));
						}
					}
					catch (Exception ex)
					{
						// Exceptions that HandleFeatureClassGeneric does not accept are rethrown.
						// Accepted ones still lead to a regeneration of the feature.
						if (!MapCommon.HandleFeatureClassGeneric(_application,
							    ex,
							    fc != null ? fc : (FeatureClass) null,
							    f != null ? f.FID : long.MinValue /* long.MinValue means unset for MapCommon.HandleFeatureClassGeneric*/
								, null))
						{
							throw;
						}
						// Completely regenerate features as workaround to guarantee correct positioning of data (labels)
						RegenerateFeatures(false, new FeatureList(f));
					}
				}
			}
		}

		/// <summary>
		/// Validates the member, connects and focuses, then passes the selected job's ID on as the
		/// workspace ID. With no selected job, the workspace ID is left unchanged.
		/// </summary>
		private void SetupDrawing(MapLogic.Members member)
		{
			CheckMemberValidity(member);
			EstablishConnection();
			SetFocus();

			Job job = _tbConnection.Jobs.Selected;
			if (job != null)
			{
				SetDBWorkspaceID(job.ID);
			}
		}

		/// <summary>
		/// Delete array of FID/TID's
		/// </summary>
		/// <param name="fta">Array od FID/TID's</param>
		private void DeleteFidTidArray(FidTidArray fta)
		{
			// An empty array returns before any dialog, status message or error form is created.
			if (fta.Count < 1)
			{
				return;
			}

			var aFidToRegenerate = new FidTidArray();

			// check if feature class is a view
			foreach (var fidTidPair in fta.ToArray())
			{
				FeatureClass fc = _tbConnection.FeatureClasses[fidTidPair.TID];
				if (fc != null)
				{
					long fid = fidTidPair.FID;
					FeatureClass deleteFc;
					if (ViewSupport.GetFeatureClassFromView(fc, fid, out deleteFc))
					{
						fc = deleteFc;
					}

					aFidToRegenerate.Add(fid, fc.ID);
				}
			}

			IErrorMessagesForm errorMessages = null;

			// An error form is created only outside Field Maintenance. Errors collected in it are
			// shown and the form is disposed in the finally block.
			if (Product.FieldMaintenanceProduct !=
			    ProductInfo.CurrentlyRunning)
			{
				errorMessages = formProvider.CreateErrorMessageForm(_tbConnection, Message);
			}

			try
			{
				using (MapDrawBurst burst = InitiateDrawBurst())
				{
					if (Product.FieldMaintenanceProduct !=
					    ProductInfo.CurrentlyRunning)
					{
						Document doc = null;
						// The loop does not break, so if several documents share this connection,
						// the last one is used.
						foreach (Document document in _application
							         .Documents) // get document from DocumentManager so FeaturePropertyForm is updated
						{
							if (document.Connection == _tbConnection)
							{
								doc = document;
							}
						}

						// Outside Field Maintenance the user confirms in DeleteConfirmDialog. In
						// Field Maintenance a yes/no prompt is shown only if the map interface
						// implements it; otherwise features are deleted without asking. Any early
						// return still disposes the burst without regeneration and runs the
						// finally block.
						try
						{
							var confirm = new DeleteConfirmDialog(doc, aFidToRegenerate.ToArray()
								.Select(pair => new FcFidPair(_tbConnection.FeatureClasses[pair.TID], pair.FID)).ToList());
							if (DialogResult.Yes != confirm.ShowDialog())
							{
								return;
							}
						}
						catch (TableViewNotExistsException) // SU not installed
						{
							_application.MessageBox(Resources.error_FeatureCannotBeDeleted,
								ProductInfo.CurrentProductName);
							return;
						}
					}
					else if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.GetYesNo))
					{
						var qMsg = string.Format(Resources.qDeleteFeaturesOf, aFidToRegenerate.Count);
						if (!_mapInterface.GetYesNo(qMsg))
						{
							return;
						}
					}

					// Groups FIDs per feature class in hash sets. Duplicate FIDs collapse, and
					// each class gets one DeleteFeatures call.
					var aParameters =
						new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
							EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
							ContainerManipulators.HashSetManipulator<long>.Instance,
							EqualityComparers.Int64EqualityComparer.Instance);
					foreach (var fidTidPair in aFidToRegenerate.ToArray())
					{
						var fc = _tbConnection.FeatureClasses[fidTidPair.TID];
						long fid = fidTidPair.FID;
						aParameters.PutValue(fc, fid);
					}

					// AcquireUndoLock may return null, which using accepts. All classes are
					// deleted while one lock is held.
					using (AcquireUndoLock(AcquireLockMode.Delete))
					{
						foreach (
							KeyValuePair<FeatureClass, ICollection<long>> keyValuePair in aParameters)
						{
							FeatureClass fc = keyValuePair.Key;
							ICollection<long> fids = keyValuePair.Value;
							try
							{
								fc.DeleteFeatures(fids);
							}
							catch (Exception ex)
							{
								// fidSingleton ends up as the last FID in the set's iteration
								// order. If the set is empty, the long.MinValue fallback marks the
								// FID as unset.
								long? fidSingleton = null;
								foreach (long fid in fids)
								{
									fidSingleton = fid;
								}

								if (!MapCommon.HandleFeatureClassGeneric(_application,
									    ex,
									    fc,
									    fidSingleton.GetValueOrDefault(long.MinValue),
									    errorMessages))
								{
									throw;
								}
							}
						}
					}

					// Regeneration is requested only when every class was deleted or its error was
					// handled; a rethrown exception skips it.
					burst.RegenerateAfterDisposal = true;
				}
			}
			finally
			{
				// Runs on cancel and on error as well, so the status message always ends with
				// Done.
				Message(Resources.Done);
				if (errorMessages != null)
				{
					errorMessages.ShowErrorMessages(true);
					errorMessages.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns the first geometry feature of the utility feature belonging to the attribute feature.
		/// </summary>
		/// <param name="attrFeature">attribute feature</param>
		/// <returns>first geometry feature or null if there is none</returns>
		private Feature GetFirstUtilityGeomFeature(Feature attrFeature)
		{
			// Returns null when the class has no utility counterpart or the feature has no utility
			// features. If there are several, only the first one's geometry feature is returned.
			var uAttribute = UtilityFeatureClassFactory.GetInstance(attrFeature.FeatureClass);
			if (uAttribute != null)
			{
				UtilityFeature[] uFac = uAttribute.GetUtilityFeatures(attrFeature);
				if (uFac.Length > 0)
				{
					UtilityFeature uG = uFac[0];
					return uG.GeomFeature;
				}
			}

			return null;
		}

		/// <summary>
		/// Acquires a lock for an undoable edit operation. If undo is disabled, nothing is acquired.
		/// </summary>
		/// <param name="acquireLockMode"></param>
		/// <returns>Undo lock object or null if not acquired.</returns>
		[CanBeNull]
		private IDisposable AcquireUndoLock(AcquireLockMode acquireLockMode)
		{
			// Stays null when no undo service is registered or recording is off. Callers therefore
			// use the result in a using block, which accepts null.
			IDisposable undoLock = null;
			if (ServiceRegistry.Active.TryGetUndoService(out var undoService) &&
			    undoService.UndoRecordingEnabled)
			{
				if (acquireLockMode == AcquireLockMode.Delete)
				{
					undoLock = undoService.AcquireLock("IM_MAP_MODIFICATION",
						Resources.UndoTextDeleteFeature);
				}
				else if (acquireLockMode == AcquireLockMode.Digitize)
				{
					undoLock = undoService.AcquireLock("IM_MAP_MODIFICATION",
						Resources.UndoTextDigitizeFeature);
				}
			}

			return undoLock;
		}

		private void OnGSClosed(object sender, EventArgs e)
		{
			if (_mapInterface != null)
			{
				// Unsubscribes from the closing map interface. Setting _graphicsConnection to -1
				// also stops OnMetaTablesLoaded from forwarding reloads to it.
				_mapInterface.Closed -= OnGSClosed;
				// remove our event handler when the MapInterface goes down 
				_mapInterface.EditorActionOccured -= OnEditorActionOccured;
				_mapInterface.ExecuteUserCommand -= OnExecuteUserCommand;
			}

			_graphicsConnection = -1;
		}

		private void OnFeatureDeleted(object sender, FidEventArgs e)
		{
			// Events that arrive while not connected are dropped. Otherwise the class ID and FID
			// are collected, and regeneration reads the modification log.
			if (!IsConnected(false))
			{
				return;
			}

			collectedFidsForRegeneration.PutValue(e.FeatureClass.ID, e.FID);
			RegenenerateFromModificationLog();
		}


		private void OnFeatureUpdated(object sender, FeatureEventArgs e)
		{
			if (!IsConnected(false))
			{
				return;
			}

			collectedFidsForRegeneration.PutValue(e.FeatureClass.ID, e.FID);
			RegenenerateFromModificationLog();
		}


		private void OnFeatureInserted(object sender, FeatureEventArgs e)
		{
			// Auto labels are created even when not connected; only the regeneration depends on
			// the connection.
			if (IsConnected(false))
			{
				collectedFidsForRegeneration.PutValue(e.FeatureClass.ID, e.FID);
				RegenenerateFromModificationLog();
			}

			CreateAutoUSLabels(e.Feature, false);
		}

		private void OnMetaTablesLoaded(object sender, EventArgs e)
		{
			if (_graphicsConnection > -1)
			{
				_mapInterface.ReloadMetaTables(_graphicsConnection);
			}
		}

		private void OnSelectedJobChanged(object sender, JobEventArgs e)
		{
			// Job selection changes update the workspace only while AutoRegenerate is on.
			if (AutoRegenerate && e != null)
			{
				Job newSelectedJob = e.Job;
				if (newSelectedJob != null)
				{
					SetDBWorkspaceID(newSelectedJob.ID);
				}
			}
		}

		private void OnJobStateChanged(object sender, JobStateEventArgs e)
		{
			if (AutoRegenerate)
			{
				RefreshGraphics();
			}
		}

		private void OnJobTopicStateChanged(object sender, JobTopicStateEventArgs e)
		{
			if (e.TopicsJobEventFired)
			{
				// JobTopicStateChanged is subsequently or additionally (pipeline) fired by JobStateChanged.
				// Check the real implementation which supplies more specific events. 
				return;
			}

			if (AutoRegenerate)
			{
				RefreshGraphics();
			}
		}

		private void OnJobHistoricalViewChanged(object sender, string historicalDate)
		{
			SetJobHistoricalView(historicalDate);
		}

		private void OnJobAfterRollback(TBConnection sender, JobRollbackEventArgs e)
		{
			RegenenerateFromModificationLog();
		}

		private void OnMapSettingsChanged(object sender, MapSettings.ChangedArgs e)
		{
			// Both handlers are removed while settings are rebuilt and added again at the end.
			// Application settings are loaded first, then overwritten with the values stored in
			// the database for this user.
			MapOptionsForm.MapSettingsChanged -= OnMapSettingsChanged;
			DocumentMapOptionsForm.MapSettingsChanged -= OnMapSettingsChanged;

			var applicationSettings = _application.Settings;
			Autodesk.Map.IM.Settings.Database database = new Autodesk.Map.IM.Settings.Database(_tbConnection,
				_userID.ToString());
			_documentMapSettings = new DocumentMapSettings(applicationSettings);
			_documentMapSettings.OverwriteFromDb(database);

			// This assigns the reactor state from the settings and tests it in one step. Turning
			// the reactor off flushes the queued deletes right away by calling the timer handler
			// directly.
			if (!(_mapInterface.EditorReactorActive = _documentMapSettings.EditorReactorOn))
			{
				_deleteTimer.Stop();
				// execute all pending delete operations. Otherwise the deleted items will just stay in the 
				// graphics until a save operation is executed.
				OnDeleteTimerElapsed(null, null);
			}

			MapOptionsForm.MapSettingsChanged += OnMapSettingsChanged;
			DocumentMapOptionsForm.MapSettingsChanged += OnMapSettingsChanged;
		}

		/// <summary>
		/// Callback for editor actions of the graphics
		/// </summary>
		private void OnEditorActionOccured(object sender, MapInterface.EditorActionEventArgs e)
		{
			int connectionHandle = e.ConnectionHandle;
			if (connectionHandle != -1 && connectionHandle != _graphicsConnection)
			{
				// wrong connection 
				// -1 = any connection, this must be the same graphics like map logic
				return;
			}

			DocumentMapSettings docSettings = DocumentSettings;
			if (docSettings == null)
			{
				// not initialized yet
				return;
			}

			MapInterface.EditorAction action = e.Action;
			// AutoRegenerate is taken from the event only while this action is dispatched and is
			// restored in finally, even if a handler throws. Deletes are only queued here, so the
			// later flush runs with whatever AutoRegenerate is set then.
			bool bFormerAutoRegenerate = AutoRegenerate;
			try
			{
				AutoRegenerate = e.AutoRegenerate;

				switch (action.Action)
				{
					case MapInterface.EditorAction.ActionType.Added:
					{
						OnGeometryAdded(action);
						break;
					}

					case MapInterface.EditorAction.ActionType.Deleted:
					{
						OnGeometryDeleted(action);
						break;
					}

					case MapInterface.EditorAction.ActionType.Modified:
					{
						OnGeometryModified(action);
						break;
					}
				}
			}
			finally
			{
				AutoRegenerate = bFormerAutoRegenerate;
			}
		}

		private void OnEditorExceptionOccured(object sender, MapInterface.EditorExceptionEventArgs e)
		{
			// An exception without a feature class is shown once: the first handler marks it
			// Handled and later handlers skip it. One with a feature class is shown only for this
			// connection, regardless of Handled.
			if (e.FeatureClass == null)
			{
				if (e.Handled)
				{
					return;
				}

				e.Handled = true;
			}
			else
			{
				if (e.FeatureClass.Connection != _tbConnection)
				{
					// wrong connection
					return;
				}
			}

			_application.MessageBox(e.Exception.Message, ProductInfo.CurrentProductName);
		}

		private void OnDeleteTimerElapsed(object sender, ElapsedEventArgs eea)
		{
			// Same lock as OnGeometryDeleted. It is also called directly with null arguments from
			// OnMapSettingsChanged.
			lock (_deleteActions)
			{
				int count = _deleteActions.Count;
				if (count > 0)
				{
					try
					{
						var fta = new FidTidArray();
						for (int i = 0; i < count; i++)
						{
							// Only entries that are Deleted editor actions are collected; any
							// other entry is skipped.
							var action = _deleteActions[i] as MapInterface.EditorAction;
							if (action != null && action.Action == MapInterface.EditorAction.ActionType.Deleted)
							{
								fta.Add(new FidTidPair(action.FID, action.TID));
							}
						}

						DeleteFidTidArray(fta);
					}
					finally
					{
						// The queue is cleared even when the user cancels or the delete throws, so
						// those queued deletes are discarded, not retried.
						_deleteActions.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Callback for execute user command
		/// </summary>
		private void OnExecuteUserCommand(object sender,
			MapInterface.ExecuteUserCommandEventArgs e)
		{
			// Commands are forwarded only for this logic's graphics connection and only when a
			// subscriber exists.
			if (e.ConnectionHandle == _graphicsConnection && UserCommand != null)
			{
				UserCommand(this, new UserCommandEventArgs(e.CommandName, e.Arguments));
			}
		}

		private void OnFeatureSelectedForLabelCreation(object sender, FeatureSelectedEventArgs args)
		{
			if (FeatureSelectedForLabelCreation != null)
			{
				FeatureSelectedForLabelCreation(sender, args);
			}
		}

		private void OnGraphicsGenerating(object sender, EventArgs e)
		{
			if (_tbConnection != null)
			{
				// Before graphics are generated, the database time is stored as the last access
				// time, both on the UFID object and in _lastAccess.
				_tbConnection.UFID.LastAccess = _lastAccess = _tbConnection.UFID.DatabaseTime;
			}
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// An immutable carrier of label creation options. Every value is set once in the constructor,
	/// since the setters are private.
	/// </summary>
	internal class DefaultCreateLabelSettings
	{
		#region Constructor

		public DefaultCreateLabelSettings([NotNull] IDynamicSelectionProvider selectionProvider,
			string promptForPosition, string promptForOrientation, [NotNull] LabelDef selectedLabelDef,
			IEnumerator<Feature> featureEnumerator, FeatureList listOfFeatures,
			MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValueOrientation, bool autoZoomToObject)
		{
			SelectionProvider = selectionProvider;
			DefaultValueOrientation = defaultValueOrientation;
			PromptForPosition = promptForPosition;
			PromptForOrientation = promptForOrientation;
			ListOfFeatures = listOfFeatures;
			FeatureEnumerator = featureEnumerator;
			SelectedLabelDef = selectedLabelDef;
			AutoZoomToObject = autoZoomToObject;
		}

		#endregion

		#region Public properties

		[NotNull]
		public IDynamicSelectionProvider SelectionProvider { get; private set; }

		public string PromptForPosition { get; private set; }

		[NotNull]
		public LabelDef SelectedLabelDef { get; private set; }

		[CanBeNull]
		public IEnumerator<Feature> FeatureEnumerator { get; private set; }

		[CanBeNull]
		public FeatureList ListOfFeatures { get; private set; }

		[CanBeNull]
		public MeasuringUnitOptions.MeasuringUnitDoubleOption DefaultValueOrientation { get; private set; }

		public string PromptForOrientation { get; private set; }

		public bool AutoZoomToObject { get; private set; }

		#endregion
	}

	#region MapLogicImplProvider

	/// <summary>
	/// Provider for MapLogicImpl class
	/// </summary>
	internal class MapLogicImplProvider : IMapLogicProvider
	{
		internal MapLogicImplProvider()
		{
		}

		#region IMapLogicProvider Members

		/// <summary>
		/// Check if this provider works in the current execution context
		/// </summary>
		/// <param name="context">Execution context</param>
		/// <returns></returns>
		public bool WorksWith(IMapLogicContext context)
		{
			// Only a Forms application context is accepted; any other context is left to other
			// providers.
			return context is Autodesk.Map.IM.Forms.Application;
		}

		/// <summary>
		/// Create a map logic instance for connection
		/// </summary>
		/// <param name="context">Execution context</param>
		/// <param name="conn">Connection</param>
		/// <returns>MapLogicImpl instance or null on error.</returns>
		public MapLogic Create(IMapLogicContext context, TBConnection conn)
		{
			// A coordinate-system validation failure becomes a MapClassInstantiationException that
			// names the default coordinate system ID (0 when there is none) and the document.
			// Other exceptions propagate unchanged.
			try
			{
				return new MapLogicImpl(context, conn);
			}
			catch (CsValidationStateException)
			{
				var coordsys = conn.DefaultCoordinateSystem;
				throw new MapClassInstantiationException(
					string.Format(Resources.msgCoordsysDocNotSupported, coordsys == null ? 0 : coordsys.Id,
						conn.DocumentName));
			}
		}

		#endregion
	}

	#endregion
}
