using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Plot.Components {
	/// <summary>
	/// A base class for dialog plugins belonging to a <i>feature class</i> of a Facility Data Model.
	/// </summary>
	/// <remarks>
	/// This class can handle template-based plots (as well as non-template-based plots).<br/>
	/// If the property <see cref="IsTemplateBased"/> evaluates to <c>true</c>, record
	/// insertion and deletion are prohibited and the value of each template blocked attribute
	/// should be read-only (i.e. <i>locked</i>).<br/>
	/// <strong>Note</strong> that this class <strong>will not take
	/// any action upon changed values</strong> (as they are mapped to a template, if existing),
	/// so you have to override <see cref="DialogPlugIn.OnDataChanged"/> to process any value
	/// entered by the user.
	/// </remarks>
	public abstract class PltFeatureClassDialogPlugin : DialogPlugIn {
		#region Fields and Properties

		/// <summary>
		/// Set in PreLoad, replaced when the meta tables reload, and cleared when the connection
		/// reports itself invalidated. Null means there is no plot connection, so callers go
		/// through VerifyActivePlotConnection, which also checks Valid.
		/// </summary>
		private volatile IPlotConnection activePlotConnection;

		/// <summary>
		/// Created lazily by PluginAdapter, so a plugin that no test touches never allocates one.
		/// </summary>
		private PltFeatureClassDialogPluginAdapter dialogPluginAdapter;

		/// <summary>
		/// Owned by this plugin. GetPlotUpdateHandler creates it, and DetachPlotUpdateHandler
		/// disposes it and clears the field on Unload.
		/// </summary>
		private PltDialogPlotUpdateHandler updateHandler;

		/// <summary>
		/// A helper adapter binding <c>protected</c> members to <c>public</c> ones in unit tests. 
		/// </summary>
		public PltFeatureClassDialogPluginAdapter PluginAdapter {
			get {
				// Built on first access and reused after that, so every caller shares one adapter
				// bound to this plugin.
				if(dialogPluginAdapter == null) {
					dialogPluginAdapter = new PltFeatureClassDialogPluginAdapter(this);
				}

				return dialogPluginAdapter;
			}
		}

		#endregion

		#region Creation

		/// <summary>
		/// Insertion starts out refused. Whatever these flags say, template-based records are still
		/// refused in OnRecordInserting and OnRecordDeleting, because IsTemplateBased is ORed in
		/// there.
		/// </summary>
		protected PltFeatureClassDialogPlugin() {
			AllowRecordInsertion = false;
			AllowRecordDeletion = true;
			// With this on, OnRecordMoved re-locks or unlocks the template-blocked controls for
			// each record the user moves to.
			BlockControlsOnRecordMove = true;

			// Can't use <code>Loaded</code> event instead, because 'Accept buttons' 
			// and 'Purge' buttons (sometimes), tab 'Maintenance' and others 
			// are rendered disabled (actual state).
			PreLoad += DialogPlugIn_PreLoad;
			// Unload disposes the update handler, so a closed dialog leaves no handler alive.
			Unload += DialogPlugin_Unload;
		}

		/// <summary>
		/// Safe to run even when no handler was ever created, because DetachPlotUpdateHandler
		/// returns early on null.
		/// </summary>
		void DialogPlugin_Unload(object sender, System.EventArgs e) {
			DetachPlotUpdateHandler();
		}

		/// <summary>
		/// The connection is rebuilt on every PreLoad for the dialog's current document connection.
		/// </summary>
		void DialogPlugIn_PreLoad(object sender, System.EventArgs e) {
			if(activePlotConnection != null) {
				activePlotConnection.Invalidated -= ConnectionInvalidated;
			}
			PlotConnectionFactory factory = PlotConnectionFactory.Instance;
			IPlotConnection conn = factory.CreateConnection(Application, Document.Connection);
			activePlotConnection = conn;

			// Without a connection, neither the invalidation nor the meta-table handlers are
			// attached. Load is not hooked either, so control defaults are never recorded and
			// OnPltDialogPluginLoad is never called.
			if(activePlotConnection == null) {
				// No valid connection is available - so we don't need
				// to track any changing connection state.
				return;	
			}
			activePlotConnection.Invalidated += ConnectionInvalidated;
			// Reloading meta tables, for example after a purge, replaces the plot connection in
			// HandleMetaTablesLoaded.
			Document.Connection.MetaTablesLoaded -= HandleMetaTablesLoaded;
			Document.Connection.MetaTablesLoaded += HandleMetaTablesLoaded;

			// Hooked only here, after a connection exists, so the Load work below only runs for
			// dialogs that have a plot connection.
			Load -= DialogPlugIn_Load;
			Load += DialogPlugIn_Load;
		}

		private void DialogPlugIn_Load(object sender, EventArgs e) {
			// A dialog without controls keeps its previous defaults and skips
			// OnPltDialogPluginLoad.
			if(Dialog.Controls == null || Dialog.Controls.Count == 0) {
				return;
			}

			// Cleared first so each load records the lock state of the controls as they are now,
			// not stale entries from an earlier load.
			controlDefaults.Clear();

			// Only controls that are locked when the dialog loads are recorded, each mapped to
			// true. OnHandleControlDefaults later forces these back to locked instead of letting
			// template logic unlock them.
			foreach(Control control in Dialog.Controls) {
				// A null name is stored as an empty key. The dictionary ignores case, so when two
				// names differ only in case, only the first one is kept.
				string ctrlName = control.Name ?? String.Empty;
				if(controlDefaults.ContainsKey(ctrlName)) {
					continue;
				}
				if(control.IsLocked) {
					controlDefaults.Add(ctrlName, true);
				}
			}

			OnPltDialogPluginLoad();
		}

		#endregion

		#region Defaults

		/// <summary>
		/// Gets the plot that's currently mapped on the current plot feature.
		/// </summary>
		/// <remarks>
		/// The plot that's returned depends on the kind of plot feature class the
		/// implementor of this class is intended for.
		/// 
		/// <example>
		/// <list type="bullet">
		/// 	<item>
		/// 		If this instance [i.e. the dialog plugin] belongs to a plot feature class, it will return its
		/// 		<i>internal</i> it's mapped to.
		/// 	</item>
		/// 	<item>
		/// 		If this instance [i.e. the dialog plugin] belongs to a <i>proposed corridor feature class</i> 
		/// 		(or any other <i>link feature class</i> - e.g. <i>corridor feature classs</i>), it returns 
		/// 		the <i>detail plot</i> of its <i>plot profile</i> (which is mapped through an attribute of its 
		/// 		own).
		/// 	</item>
		/// 	<item>
		/// 		If this instance [i.e. the dialog plugin] belongs to a <i>pipe (network) part feature class</i>, 
		/// 		it returns the <i>detail plot</i> of its <i>plot profile</i> (which is mapped through an 
		/// 		attribute of its own).
		/// 	</item>
		/// </list>
		/// </example>
		/// 
		/// 	
		/// </remarks>
		/// <param name="currentFeature">
		/// 	The current plot feature - i.e. the result of <see cref="DialogPlugIn.CurrentFeature"/>
		/// 	[casted to <see cref="Feature"/> type].
		/// </param>
		/// <returns>
		/// 	A specialized plot instance rematerialized with the data of the
		/// 	(internal <c>detail</c> or <c>label</c>) plot feature that's mapped to
		/// 	this dialog plugin instance's plot feature.
		/// </returns>
		/// <exception cref="InvalidColumnValueException">
		/// 	A plot mapping attribute exists but does not contain a <i>valid</i> plot identifier.
		/// </exception>
		protected abstract IPlotBase ResolvePlotBase(Feature currentFeature);

		#region Control Defaults

		/// <summary>
		/// Case-insensitive by invariant culture, so lookups by attribute name match control names
		/// regardless of case.
		/// </summary>
		private readonly Dictionary<string, bool> controlDefaults = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// Returns the current default values of the controls. If the dialog
		/// is still in it's <i>initialization</i> phase (i.e. before the <i>Load</i>
		/// event callback was called), the default values are possibly <i>incomplete</i>
		/// or an <i>empty</i> collection.
		/// </summary>
		protected IDictionary<string, bool> ControlLockedDefaults {
			get {
				return controlDefaults;
			}
		}

		#endregion

		#region Dependent Feature Class's Plot Updating

		/// <summary>
		/// Gets the plot update handler that handles the resolution of <i>detail plots</i> and
		/// <i>profile plots</i> of dependent plot features (their plot references are mapped
		/// through attributes belonging to their respective feature class - i.e. <see cref="PltPlotDialogPlugin"/>s
		/// themselves are dependent on links [network or conduit parts, corridors] or proposed corridors).
		/// </summary>
		/// <returns>
		/// The handler of this instance; it is created on the first call.
		/// </returns>
		protected PltDialogPlotUpdateHandler GetPlotUpdateHandler() {
			// Lazily created once per plugin. After DetachPlotUpdateHandler, the next call creates
			// a new handler.
			if(updateHandler != null) {
				return updateHandler;
			}

			updateHandler = new PltDialogPlotUpdateHandler(this);
			return updateHandler;
		}

		/// <summary>
		/// Detaches the plot update handler from it's <i>dialog plugin</i> and renders it
		/// disposed.
		/// </summary>
		protected void DetachPlotUpdateHandler() {
			if(updateHandler == null) {
				return;
			}

			// The field is cleared before Dispose, so a re-entrant call during disposal sees null
			// and does not dispose the handler twice.
			PltDialogPlotUpdateHandler handler = updateHandler;
			updateHandler = null;
			handler.Dispose();
		}

		#endregion

		/// <summary>
		/// Determines whether the current plot feature is mapped to a template feature.
		/// </summary>
		/// <remarks>
		/// In case there is no active record or the current plot feature is <i>not</i> mapped
		/// to a template feature <c>false</c> will be returned.
		/// </remarks>
		protected bool IsTemplateBased {
			get {
				IPlotConnection activePlotConnection;
				long activeFid;
				// Returns false when there is no valid connection, no available record, or an FID
				// that is 0 or below.
				if(!VerifyActiveRecord(out activePlotConnection, out activeFid)) {
					return false;
				}

				var currentPlotFeature = Dialog.FeatureClass.GetFeature(activeFid);
				// Only an IPlot can carry a template. Any other IPlotBase that ResolvePlotBase
				// returns counts as not template-based.
				var plotFeature = currentPlotFeature == null ? null : ResolvePlotBase(currentPlotFeature) as IPlot;

				return plotFeature != null && plotFeature.PlotTemplate != null;
			}
		}

		#endregion

		#region Record Resolution

		/// <summary>
		/// Gets the current feature - i.e. <see cref="DialogPlugIn.CurrentFeature"/> [casted to <see cref="Feature"/> instance].
		/// </summary>
		protected virtual Feature CurrentFeature {
			get {
				IPlotConnection activePlotConnection;
				long activeFid;
				if(!VerifyActiveRecord(out activePlotConnection, out activeFid)) {
					return null;
				}

				// Resolved again from the feature class on every access, so the result follows the
				// record the dialog currently shows.
				return Dialog.FeatureClass.GetFeature(activeFid, true, false);
			}
		}

		/// <summary>
		/// Resolves the <i>template feature</i> that's mapped to the <i>current</i> plot feature.
		/// </summary>
		/// <returns>
		/// The default implementation always returns <see langword="null"/>.
		/// </returns>
		protected virtual Feature ResolveTemplateFeature(Feature currentPlotFeature) {
			return null;
		}

		#endregion

		#region Template-Blocked Attributes

		/// <summary>
		/// Gets a collection of attribute names that are mapped to a 
		/// <i>corresponding template feature</i> in case the active
		/// dialog plugin refers to a plot feature.
		/// </summary>
		/// <remarks>
		/// The default implementation returns the attribute names from 
		/// <see cref="DMConst"/>.
		/// </remarks>
		protected virtual ICollection<string> GetTemplateBlockedAttributes() {
			// The blocked set is looked up by the name of the dialog's feature class.
			return DMConst.GetTemplateBlockedAttributes(Dialog.FeatureClass.Name);
		}

		#endregion

		#region Dependent Plots

		/// <summary>
		/// Gets <i>plot reference</i> plot feature referred to by a <i>plot reference attribute</i>.
		/// </summary>
		/// <param name="currentFeature">
		/// The feature that contains the <i>plot reference attribute</i>.
		/// </param>
		/// <param name="parentPlotAttribute">
		/// The <i>plot reference attribute</i> that's mapped to possibly another plot feature.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// One of the parameters is <code>null</code>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// The parameter {@code parentPlotAttribute} is an empty string or the
		/// type of the attribute is not <i>number</i>.
		/// </exception>
		/// <exception cref="InvalidColumnValueException">
		/// The attribute exists but does not contain a <i>valid</i> plot identifier.
		/// </exception>
		protected IPlotBase GetParentPlotBase(Feature currentFeature, string parentPlotAttribute) {
			if(currentFeature == null) {
				throw new ArgumentNullException("currentFeature");
			}
			if(parentPlotAttribute == null) {
				throw new ArgumentNullException("parentPlotAttribute");
			}
			if(parentPlotAttribute.Length == 0) {
				throw new ArgumentException("The parameter must not be an empty string", "parentPlotAttribute");
			}

			Attribute attr = currentFeature.Attributes[parentPlotAttribute];
			// A missing attribute and an attribute that is not Number raise the same
			// ArgumentException.
			if(attr == null || attr.Type != DataType.Number) {
				throw new ArgumentException(
				string.Format("The feature does not have an attribute named {0} or it is not of type Number",
					parentPlotAttribute),
				"parentPlotAttribute"
				);
			}
			// A null reference and a non-positive ID, such as 0 or -1, both mean "no parent plot",
			// so null is returned instead of an exception.
			if(attr.IsDBNull) {
				return null;
			}

			long parentPlotId = attr.ValueLong;
			if(parentPlotId <= 0) {
				return null;
			}

			// This reads the field directly, without VerifyActivePlotConnection, so it depends on
			// a connection having been set up.
			IPlotLibrary plotLibrary = activePlotConnection.Library;
			IPlotBase parentPlot = plotLibrary.FindPlotBase(parentPlotId);
			return parentPlot;
		}

		#endregion

		#region Other Logic

		#region Control Enabling

		/// <summary>
		/// Sets the <see cref="Control.IsLocked"/> property of each control
		/// to <c>true</c> (or <c>false</c> if {@code enable} is set to <c>true</c>) whose
		/// name is part of the collection passed.
		/// </summary>
		/// <remarks>
		/// <strong>Note</strong> that the default value can only be restored if
		/// this method was called inside the <see cref="DialogPlugIn.Load"/> [or at least after it was
		/// called] event callback.
		/// </remarks>
		/// <param name="controlNames">
		/// A collection of controls that should be updated. If {@code null} is passed,
		/// no controls will be updated.
		/// </param>
		/// <param name="enable"> Specifies whether the controls should be locked or unlocked. </param>
		/// <see cref="Autodesk.Map.IM.Plot.Data.Model.DMConst.GetTemplateBlockedAttributes(string)"/>
		protected void SetControlsEnabled(IEnumerable<string> controlNames, bool enable) {
			// Subclasses are still told about the call, with an empty name list, even when there
			// was nothing to update.
			if(controlNames == null) {
				OnControlsEnabledChanged(new List<string>(), enable);
				return;
			}

			foreach(string controlName in controlNames) {
				var ctrl = Dialog.Controls.Item(controlName);
				// Conditions are checked in this order. Unknown names are skipped. Controls with a
				// recorded default are reset to that default and skip the requested state. After
				// that, the subclass can veto the change.
				if(ctrl != null && !OnHandleControlDefaults(ctrl) && OnControlEnabledChanging(ctrl, enable)) {
					ctrl.IsLocked = !enable;
					ctrl.Refresh();
				}
			}

			// Subclasses always receive an empty list here, not the names that were passed in.
			OnControlsEnabledChanged(new List<String>(), enable);
		}

		/// <summary>
		/// Disables all controls whose attribute values of the plot <i>template feature</i> that's
		/// mapped to this instance's plot feature <i>are not null</i>.
		/// </summary>
		/// <param name="controlsToDisableOnNotNull"> The controls targeted by this function. </param>
		/// <param name="mappedTemplateFeature"> The <i>plot template feature</i> mapped to this instance's plot feature. </param>
		/// <exception cref="ArgumentException">
		/// The feature class of {@code mappedTemplateFeature} is not equal to
		/// the current <i>active overall</i> feature class of this dialog plugin instance.
		/// </exception>
		protected void SetControlsEnabledOnNull(IEnumerable<string> controlsToDisableOnNotNull, Feature mappedTemplateFeature) {
			// Both checks run before the null test on the name list, so a wrong template feature
			// fails even when there is nothing to lock.
			if(mappedTemplateFeature == null) {
				throw new ArgumentNullException("mappedTemplateFeature");
			}
			if(!Dialog.FeatureClass.Equals(mappedTemplateFeature.FeatureClass)) {
				throw new ArgumentException(
				String.Format("The feature class of '{0}' ([{1}]) doesn't equal the one of this dialog plugin ([{2}])",
					"mappedTemplateFeature", mappedTemplateFeature.FeatureClass.Name, Dialog.FeatureClass.Name));
			}

			if(controlsToDisableOnNotNull == null) {
				return;
			}

			foreach(string controlName in controlsToDisableOnNotNull) {
				var ctrl = Dialog.Controls.Item(controlName);
				if(ctrl != null && !OnHandleControlDefaults(ctrl)) {
					Attribute templateAttr = mappedTemplateFeature.Attributes[controlName];
					if(ctrl != null) {
						// Lock the respective control if it's attribute in the template.
						ctrl.IsLocked = templateAttr != null && !templateAttr.IsDBNull;
						ctrl.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Determines wether the control's <see cref="Control.IsLocked"/> property may
		/// be changed to it's new value. The default implementation returns <c>true</c>.
		/// </summary>
		/// <param name="control"> The control that is processed. </param>
		/// <param name="willBeSetEnabled"> Determines whether the controls will be enabled or not. </param>
		protected virtual bool OnControlEnabledChanging(Control control, bool willBeSetEnabled) {
			return true;
		}

		/// <summary>
		/// Adjusts the <see cref="Control.IsLocked"/> property of all <i>controls</i> appointed by the
		/// collection of <i>control names</i> passed to <see cref="SetControlsEnabled"/>. <i>No further action</i>
		/// is taken by this method.
		/// </summary>
		/// <param name="initialControlNames">
		/// The control names passed to <see cref="SetControlsEnabled"/>.
		/// </param>
		/// <param name="haveBeenSetEnabled">
		/// The value passed to <see cref="SetControlsEnabled"/> - i.e. whether <i>locking</i>
		/// or <i>unlocking</i> was requested.
		/// </param>
		protected virtual void OnControlsEnabledChanged(ICollection<string> initialControlNames, bool haveBeenSetEnabled) { }

		/// <summary>
		/// Handles the control's <see cref="Control.IsLocked"/> property in such a way that
		/// it conforms to its default value.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the caller's subsequent handling is to be suppressed because this
		/// method already applied a modified value to the {@code IsLocked} property.
		/// </returns>
		protected virtual bool OnHandleControlDefaults(Control dialogControl) {
			string ctrlName = dialogControl.Name;

			// If the passed control is an undocumented control return false so that
			// the caller's logic performs an update as expected.
			bool defaultLockValue;
			// The TryGetValue hit covers only the controls that were locked when the dialog
			// loaded, because no other control is ever added to controlDefaults.
			if(controlDefaults.TryGetValue(ctrlName, out defaultLockValue)) {

				// NOTE:
				// All other code checks rely on the fact that each getter 
				// returns the control's *latest* value and setter are capable
				// to apply it *immediately*. So we apply the default lock 
				// state here.

				dialogControl.IsLocked = defaultLockValue;
				dialogControl.Refresh();

				// Returning true tells SetControlsEnabled and SetControlsEnabledOnNull that the
				// lock state is already final for this control.
				return true;
			}

			return false;
		}

		#endregion

		#region Record Utils

		/// <summary>
		/// Gets the plot connection of this instance or <c>null</c> if there is none.
		/// </summary>
		protected IPlotConnection PlotConnection {
			get {
				return activePlotConnection;
			}
		}

		/// <summary>
		/// Determines whether the <c>active</c> FDO record is valid regarding to its <i>ID</i>. In more detail, it
		/// checks the <see cref="Autodesk.Map.IM.Forms.DialogCore.Dialog.Record"/> property for <c>availability</c>
		/// and uses the existing <c>FID Provider</c> for the determination of its <i>id</i>.
		/// </summary>
		/// <remarks>
		/// Use this methods rather than calling <see cref="VerifyActivePlotConnection"/> if you are not only
		/// interested in returning the connection.
		/// </remarks>
		/// <param name="activePlotConnection"> The out connection object </param>
		/// <param name="activeFid"> The ID of the record or <i>(undefined)</i> if the method does return <c>false</c>. </param>
		/// <returns>
		/// <c>false</c> if no valid connection or no valid record is active; <c>true</c> otherwise.
		/// </returns>
		protected bool VerifyActiveRecord(out IPlotConnection activePlotConnection, out long activeFid) {
			// The sentinel is set before any early return, so callers never see an uninitialised
			// or positive ID on failure.
			activeFid = Int64.MinValue;

			if(!VerifyActivePlotConnection(out activePlotConnection)) {
				return false;
			}

			if(!Dialog.Record.Available) {
				// Not record is currently selected.
				return false;
			}

			activeFid = Dialog.Record.Fid();
			// Record FIDs of 0 or below do not identify a stored feature, so they are treated as
			// no record.
			if(activeFid <= 0L) {
				activeFid = Int64.MinValue;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether there's an active connection.
		/// </summary>
		/// <param name="activePlotConnection">
		/// The out connection object or <c>null</c> if the method returns <c>false</c>.
		/// </param>
		/// <returns>
		/// <c>false</c> if the connection is not active; <c>true</c> otherwise.
		/// </returns>
		protected bool VerifyActivePlotConnection(out IPlotConnection activePlotConnection) {
			// A connection that still exists but reports Valid as false counts as absent.
			if(this.activePlotConnection != null && this.activePlotConnection.Valid) {
				activePlotConnection = this.activePlotConnection;
				return true;
			}

			activePlotConnection = null;
			return false;
		}

		#endregion

		#region Event Handling

		private void ConnectionInvalidated(object sender, System.EventArgs args) {
			// The handler is detached before the field is cleared, so this connection cannot call
			// back into this plugin again.
			activePlotConnection.Invalidated -= ConnectionInvalidated;
			activePlotConnection = null;
			OnConnectionInvalidated();
		}

		/// <summary>
		/// Any old connection is unhooked before it is replaced, so only the newest connection can
		/// raise ConnectionInvalidated here.
		/// </summary>
		private void HandleMetaTablesLoaded(object sender, System.EventArgs e) {
			if(activePlotConnection != null) {
				activePlotConnection.Invalidated -= ConnectionInvalidated;
				activePlotConnection = null;
			}

			PlotConnectionFactory factory = PlotConnectionFactory.Instance;
			IPlotConnection conn = factory.CreateConnection(Application, Document.Connection);
			activePlotConnection = conn;
			if(conn != null) {
				conn.Invalidated += ConnectionInvalidated;
			}

			// Subclasses are notified only after the new connection is in place and hooked.
			OnMetaTablesLoaded();
		}

		/// <summary>
		/// Called up after <i>meta tables</i> were initially loaded or reloaded - i.e. a
		/// <i>purge</i> operation was performed.
		/// </summary>
		protected virtual void OnMetaTablesLoaded() { }

		/// <summary>
		/// Invoked by this instance when the plot connection associated to this
		/// instance's document has been invalidated.
		/// </summary>
		protected virtual void OnConnectionInvalidated() { }

		/// <summary>
		/// Invoked at the end of the <see cref="DialogPlugIn.Load"/> event, after the control
		/// defaults [see <see cref="ControlLockedDefaults"/>] have been recorded.
		/// </summary>
		protected virtual void OnPltDialogPluginLoad() { }

		#endregion
		#endregion

		#region Permissons

		public bool AllowRecordInsertion {
			get;
			set;
		}

		public bool AllowRecordDeletion {
			get;
			set;
		}

		/// <summary>
		/// Determines whether the template blocked controls are locked or unlocked
		/// each time the record is moved.
		/// </summary>
		public bool BlockControlsOnRecordMove {
			get;
			set;
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// A cancel already set by another handler is kept. This handler can only add a cancel,
		/// never remove one.
		/// </summary>
		public override void OnRecordInserting(object sender, RecordModifyCancelEventArgs e) {
			if(!e.Cancel) {
				e.Cancel = !AllowRecordInsertion || IsTemplateBased;
			}

			base.OnRecordInserting(sender, e);
		}

		public override void OnRecordDeleting(object sender, RecordModifyCancelEventArgs e) {
			if(!e.Cancel) {
				e.Cancel = !AllowRecordDeletion || IsTemplateBased;
			}

			base.OnRecordDeleting(sender, e);
		}

		/// <summary>
		/// Global deletion is always cancelled for these dialogs, whatever AllowRecordDeletion
		/// says.
		/// </summary>
		public override void OnRecordGlobalDeleting(object sender, CancelEventArgs e) {
			e.Cancel = true;
			base.OnRecordGlobalDeleting(sender, e);
		}

		/// <summary>
		/// The base handler runs first, so the dialog is already positioned on the new record
		/// before IsTemplateBased is evaluated.
		/// </summary>
		public override void OnRecordMoved(object sender, RecordMovedEventArgs e) {
			base.OnRecordMoved(sender, e);

			if(BlockControlsOnRecordMove) {
				var controlNames = GetTemplateBlockedAttributes();
				// Template-based records lock the blocked controls and other records unlock them.
				// Controls with a recorded default keep that default either way.
				SetControlsEnabled(controlNames, !IsTemplateBased);
			}
		}

		#endregion
		/// <summary>
		/// A helper adapter binding <c>protected</c> members to <c>public</c> ones in unit tests. 
		/// </summary>
		public class PltFeatureClassDialogPluginAdapter {
			/// <summary>
			/// The adapter holds a strong reference to its plugin, so it lives at least as long as
			/// the plugin does.
			/// </summary>
			private PltFeatureClassDialogPlugin dialogPlugin;

			/// <summary>
			/// Typically obtained through <see cref="PltFeatureClassDialogPlugin.PluginAdapter"/>.
			/// </summary>
			/// <param name="plugin"> The plugin that is being adapted. </param>
			internal PltFeatureClassDialogPluginAdapter([NotNull] PltFeatureClassDialogPlugin plugin) {
				dialogPlugin = plugin;
			}

			/// <summary>
			/// Gets the plot that's currently mapped on the current plot feature.
			/// </summary>
			/// <remarks>
			/// The plot that's returned depends on the kind of plot feature class the
			/// implementor of this class is intended for.
			/// 
			/// <example>
			/// <list type="bullet">
			/// 	<item>
			/// 		If this instance [i.e. the dialog plugin] belongs to a plot feature class, it will return its
			/// 		<i>internal</i> it's mapped to.
			/// 	</item>
			/// 	<item>
			/// 		If this instance [i.e. the dialog plugin] belongs to a <i>proposed corridor feature class</i> 
			/// 		(or any other <i>link feature class</i> - e.g. <i>corridor feature classs</i>), it returns 
			/// 		the <i>detail plot</i> of its <i>plot profile</i> (which is mapped through an attribute of its 
			/// 		own).
			/// 	</item>
			/// 	<item>
			/// 		If this instance [i.e. the dialog plugin] belongs to a <i>pipe (network) part feature class</i>, 
			/// 		it returns the <i>detail plot</i> of its <i>plot profile</i> (which is mapped through an 
			/// 		attribute of its own).
			/// 	</item>
			/// </list>
			/// </example>
			/// 
			/// 	
			/// </remarks>
			/// <param name="currentFeature">
			/// 	The current plot feature - i.e. the result of <see cref="DialogPlugIn.CurrentFeature"/>
			/// 	[casted to <see cref="Feature"/> type].
			/// </param>
			/// <returns>
			/// 	A specialized plot instance rematerialized with the data of the
			/// 	(internal <c>detail</c> or <c>label</c>) plot feature that's mapped to
			/// 	this dialog plugin instance's plot feature.
			/// </returns>
			/// <exception cref="InvalidColumnValueException">
			/// 	A plot mapping attribute exists but does not contain a <i>valid</i> plot identifier.
			/// </exception>
			public IPlotBase ResolvePlotBase(Feature currentFeature) {
				return dialogPlugin.ResolvePlotBase(currentFeature);
			}

			/// <summary>
			/// Resolves the <i>template feature</i> that's mapped to the <i>current</i> plot feature.
			/// </summary>
			/// <returns>
			/// The result of the adapted plugin's <c>ResolveTemplateFeature</c>.
			/// </returns>
			public Feature ResolveTemplateFeature(Feature currentPlotFeature) {
				return dialogPlugin.ResolveTemplateFeature(currentPlotFeature);
			}

			/// <summary>
			/// Gets the current feature - i.e. <see cref="DialogPlugIn.CurrentFeature"/> [casted to <see cref="Feature"/> instance].
			/// </summary>
			public Feature CurrentFeature {
				get {
					return dialogPlugin.CurrentFeature;
				}
			}
		}
	}
}
