using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Attribute=Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Implements the layers' connection information.
	/// Some things to say about some properties: the "shared" properties and other stuff are cached at runtime.
	/// </summary>
	/// <status>Revised</status>
	internal class PlotConnection : IPlotConnection , IEquatable<IPlotConnection>
	{

		#region Fields

		/// <summary>
		/// Stays null on a detached connection, and so does document.
		/// </summary>
		private Forms.Application formsApplication;
        private Forms.Document document;
		/// <summary>
		/// Starts invalid. Both constructors clear the flag only after the TB connection has been
		/// stored.
		/// </summary>
		private bool invalid=true;
		// setting/library/other
		private IPlotSettings settings;
		private PlotLibrary plotLibrary;
        private TBConnection documentConnection;

		#endregion


			#region Constructors

		/// <summary>
		///   Initializes a new instance of the <see cref = "PlotConnection" /> class.
		/// </summary>
		/// <param name = "documentConnection">Topobase connection.</param>
		/// <status>Revision</status>
		internal PlotConnection(TBConnection documentConnection) {
			// A detached connection has no application and subscribes to no events. Application
			// unload therefore never invalidates it.
			if (documentConnection == null) {
				throw new ArgumentNullException("documentConnection");
			}

			this.documentConnection = documentConnection;
			this.invalid = false;

			// Library and settings are created after the instance is marked valid. Guarded members
			// such as Connection therefore do not throw if they are used from those constructors.
			plotLibrary = new PlotLibrary(this);
			settings = new PlotSettings(this);
		}


		/// <summary>
		///   Initializes a new instance of the <see cref = "PlotConnection" /> class.
		/// </summary>
		/// <param name = "formsApplication">Instance of the forms application object.</param>
		/// <param name = "documentConnection">Instance of the corresponding TB connection object.</param>
		/// <status>Revision</status>
		internal PlotConnection(Forms.Application formsApplication, TBConnection documentConnection) {
			if (formsApplication == null) {
				throw new ArgumentNullException("formsApplication");
			}
			if (documentConnection == null) {
				throw new ArgumentNullException("documentConnection");
			}

			this.formsApplication = formsApplication;
			this.documentConnection = documentConnection;
			// Null if no open document uses this TB connection.
			this.document = GetDocument(formsApplication, documentConnection);
			this.invalid = false;

			plotLibrary = new PlotLibrary(this);
			settings = new PlotSettings(this);
			// Subscribes last, so an unload can only invalidate a fully initialised instance.
			ConnectEvents();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this <see cref="IPlotConnection"/> is valid.
		/// </summary>
		/// <status>Revised</status>
		public bool Valid {
			get { return !invalid; }
		}


		/// <summary>
		///   Gets the topobase connection.
		/// </summary>
		/// <status>Revised</status>
		public TBConnection Connection {
			get {
				EnsureValidConnection();
				return documentConnection;
			}
		}

		/// <summary>
		///   Gets the library.
		/// </summary>
		/// <status>Revised</status>
		public IPlotLibrary Library {
			get {
				EnsureValidConnection();
				return plotLibrary;
			}
		}

	    /// <summary>
	    ///   Gets the set of the valid scale definitions.
	    /// </summary>
	    /// <status>Revised</status>
		public IEnumerable<IPlotScaleDef> ScaleDefinitions {
			get {
				// Reads the feature class on every access and builds a new list. Definitions with
				// an invalid scale are left out.
				var plotScaleDefFeatureClass = GetPlotFeatureClass("PLT_PLOT_SCALE");
				var result = new List<IPlotScaleDef>();
				foreach (var tbcPlotScaleDefFeature in plotScaleDefFeatureClass.GetFeatures()) {
					var plotScaleDef = new PlotScaleDef(tbcPlotScaleDefFeature);
					if (plotScaleDef.Scale.IsScaleValid) {
						result.Add(plotScaleDef);
					}
				}
				return result;
			}
		}


		/// <returns>The named FeatureClass in the current connection.</returns>
		/// <exception cref="ArgumentException">thrown if <paramref name="featureClassName"/> is null or an empty string</exception>
		/// <status>revised</status>
		public FeatureClass GetPlotFeatureClass(string featureClassName) {
			// Arguments are checked before validity, so a bad name fails with ArgumentException
			// even on an invalid connection.
			if ((featureClassName == null) || (featureClassName.Length == 0)) {
				throw new ArgumentException("Parameter must neither be null nor an empty string", "featureClassName");
			}
			EnsureValidConnection();
			return documentConnection.GetPlotFeatureClass(featureClassName);
		}


		/// <summary>
		///   Returns the named attribute of the named feature class in the current connection. If the name is not known, null will be returned.
		/// </summary>
		/// <param name = "featureClassName">Name of the feature class.</param>
		/// <param name = "attributeName">Name of the attribute.</param>
		/// <status>Revised</status>
		/// <exception cref="ArgumentException">thrown if featureClassName is null or an empty string</exception>
		/// <exception cref="ArgumentException">thrown if attributeName is null or an empty string</exception>
		[DelegationMethod]
		public Attribute GetPlotFeatureClassAttribute([NotNull] string featureClassName, [NotNull] string attributeName) {

			if (string.IsNullOrEmpty(featureClassName)) {
				throw new ArgumentException("Parameter must neither be null nor an empty string", "featureClassName");
			}

			if (string.IsNullOrEmpty(attributeName)) {
				throw new ArgumentException("Parameter must neither be null nor an empty string", "attributeName");
			}

			var featureClass = GetPlotFeatureClass(featureClassName);
			return featureClass.GetPlotAttribute(attributeName);
		}

		/// <summary>
		///   This method reads the predefined scale definition whose FID is given as parameter with 
		///   <tt>predefinedScaleId</tt>. If no definition with this FID exists, this method will 
		///   return <tt>null</tt>.
		/// </summary>
		/// <param name = "predefinedScaleId">FID of the scale definition whose definition shall be loaded</param>
		/// <returns>The corresponding plot scale definition.</returns>
		/// <status>Revised</status>
		public IPlotScaleDef GetPredefinedScale(long predefinedScaleId) {
			//  Read the FeatureClass and the Feature
			var scaleDefinitionFeatureClass = GetPlotFeatureClass("PLT_PLOT_SCALE");
			// A missing feature and an invalid scale both give null.
			var tbcFeature = scaleDefinitionFeatureClass.GetFeature(predefinedScaleId);
			if (tbcFeature != null) {
				var plotScaleDef = new PlotScaleDef(tbcFeature);
				if (plotScaleDef.Scale.IsScaleValid) {
					return plotScaleDef;
				}
			}
			return null;
		}

		/// <summary>
		/// Tries to resolve the preferred length unit to use when processing values from Topobase that are
		/// normally expressed in a distance unit (e.g. size, distance etc.). If the user has explicitly defined a
		/// different measuring unit than the one specified in the Topobase connection, both active Topobase
		/// connections as well as the settings instance are checked to find a suitable unit.
		/// </summary>
		/// <returns>The suitable default length unit to use when no unit has been specified.</returns>
		/// <status>reviewed</status>
		public MeasuringUnit GetDefaultLengthUnit() {
			MeasuringUnit defaultLengthUnit;
			bool lengthUnitUnique, fromSettingsOverride;
			GetDefaultLengthUnit(out defaultLengthUnit, out lengthUnitUnique, out fromSettingsOverride);
			return defaultLengthUnit;
		}

		/// <summary>
		/// Tries to resolve the preferred length unit to use when processing values from Topobase that are
		/// normally expressed in a distance unit (e.g. size, distance etc.). If the user has explicitly defined a
		/// different measuring unit than the one specified in the Topobase connection, both active Topobase
		/// connections as well as the settings instance are checked to find a suitable unit.
		/// </summary>
		/// <param name="defaultLengthUnit">The default length unit resolved.</param>
		/// <param name="lengthUnitUnique">true, if exactly one length unit was found in use by all active Topobase connections (which always
		///   has preferred = true</param>
		/// <param name="fromSettingsOverride">if set to <c>true</c> the unit applied is a user-defined override. In this case the unit has priority
		/// over any connection setting; otherwise the unit has been chosen automatically by a change in setting or an
		/// specific override in related Topobase connections (having priority over the general setting in the global
		/// settings instance).</param>
		/// <status>Revised</status>
		public void GetDefaultLengthUnit(
			out MeasuringUnit defaultLengthUnit,
			out bool lengthUnitUnique,
			out bool fromSettingsOverride) {

			var tbcLengthUnit = documentConnection.GetUnit(MeasuringUnitType.Length);
			lengthUnitUnique = false;
			fromSettingsOverride = false;

			// Detached: the connection's own unit is returned, and it is not reported as unique.
			if (formsApplication == null) {
				defaultLengthUnit = tbcLengthUnit;
				return;
			}

			// With one open document, its unit counts as unique without comparing anything.
			if (1 == formsApplication.Documents.Count) {
				lengthUnitUnique = true;
				defaultLengthUnit = tbcLengthUnit;
				return;
			}

			var notUnique = false;
			// The scan stops at the first document whose length unit differs. Example: units
			// meter, meter, foot end with notUnique true.
			foreach (Forms.Document doc in formsApplication.Documents) {
				MeasuringUnit unit = doc.Connection.GetUnit(MeasuringUnitType.Length);
				notUnique = (tbcLengthUnit != unit);
				if (notUnique) {
					break;
				}
			}

			if (!notUnique) {
				defaultLengthUnit = tbcLengthUnit;
				lengthUnitUnique = true;
				return;
			}

			// check settings, but user settings must not be by accident
			MeasuringUnit? overridingUnit = Settings.DefaultLengthUnit;
			fromSettingsOverride = overridingUnit.HasValue;
			if (fromSettingsOverride) {
				defaultLengthUnit = overridingUnit.Value;
				return;
			}
			defaultLengthUnit = tbcLengthUnit;
			return;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Research declaration see <see cref="IPlotConnection"/>.
		/// </summary>
		/// <status>Revised</status>
        public IPlotInfo CreatePlotInfoInstance()
        {
			return new PlotInfo();
		}

		/// <summary>
		/// Research declaration see <see cref="IPlotConnection"/>.
		/// </summary>
		/// <status>Revised</status>
		public IPlotDisplayModelInfo CreatePlotDisplayModelInfoInstance() {
			return new PlotDisplayModelInfo();
		}
		#endregion
		#region Events
		/// <summary>
		/// Research declaration see <see cref="IPlotConnection"/>.
		/// </summary>
		/// <status>Revised</status>
		public event EventHandler Invalidated;

		/// <summary>
		/// Raises the <see cref="E:Invalidated"/> event.
		/// </summary>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		/// <status>reviewed</status>
		protected virtual void OnInvalidated(EventArgs eventArgs) {
			// The library reference is dropped before listeners run, so none of them can reach it
			// through this connection.
			plotLibrary = null;
			if (Invalidated != null) {
				Invalidated(this, eventArgs);
			}
		}

		/// <summary>
		/// Ensures that the connection is valid or throws otherwise
		/// </summary>
		/// <exception cref="ConnectionInvalidatedException">thrown if the current plot connection is not valid</exception>
		/// <status>Revised</status>
		internal void EnsureValidConnection() {
			if (invalid) {
				throw new ConnectionInvalidatedException();
			}
		}
		#endregion



		#region Helper
		/// <summary>
		/// Default event listener for the invalidating events.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		/// <status>Revised</status>
		private void DefaultInvalidatingEventRaised(object sender, EventArgs eventArgs) {
			// Unload and WorkspaceClosed share this handler and can both fire. The flag makes the
			// second call a no-op.
			if (invalid) {
				return;
			}

			// Listeners are detached while the library reference still exists. The steps below
			// must stay in order: mark invalid, unhook events, flush locks, then notify.
			if (plotLibrary != null) {
				plotLibrary.DetachAllEventListeners();
			}

			// invalidating this
			invalid = true;
			// invalidating the library
			plotLibrary = null;
			// disconnect from event sources
			DisconnectEvents();
			// we must flush all locked plot capture before we
			// advertise our clients that we are dead to prevent nasty
			// null pointer exceptions when a lock is trying to invalidate
			// the plot map
			PlotBase.FlushLocks();
			// send the event
			OnInvalidated(new EventArgs());

			// reset the the invalidating eventhandler
			Invalidated = null;
		}


		/// <summary>
		/// Connects to the necessary events thats need to be listened to.
		/// </summary>
		/// <status>Revised</status>
		private void ConnectEvents() {
			// The events hooked here must match DisconnectEvents exactly, or the handler keeps the
			// connection alive after invalidation.
			formsApplication.Unload += DefaultInvalidatingEventRaised;
			formsApplication.WorkspaceClosed += DefaultInvalidatingEventRaised;
		}

		/// <summary>
		/// Disconnects from the necessary events previosuly connected with.
		/// </summary>
		/// <status>Revised</status>
		private void DisconnectEvents() {
			formsApplication.Unload -= DefaultInvalidatingEventRaised;
			formsApplication.WorkspaceClosed -= DefaultInvalidatingEventRaised;
		}


        /// <summary>
        /// Returns the <see cref="Document"/> which belongs to the specified <see cref="TBConnection"/>
        /// </summary>
        /// <param name="formsApplication">The application to scan (which has to contain the documentConnection's
        /// document).</param>
        /// <param name="documentConnection">The topobase connection to find the belonging document.</param>
        /// <returns>The requested document.</returns>
		/// <status>Revision</status>
        private Forms.Document GetDocument(Forms.Application formsApplication, TBConnection documentConnection) {
            Forms.Document result = null;

            foreach (Forms.Document doc in formsApplication.Documents) {
                // Compares references, so the document must hold this exact connection instance.
                if (doc.Connection == documentConnection) {
                    result = doc;
                    break;
                }
            }

            return result;
        }


		/// <summary>
		/// retrieves the document object of the current connection if existent otherwise NULL
		/// </summary>
		/// <status>reviewed</status>
		public Forms.Document Document
		{
			get { return document; }
		}


        /// <returns>The plot insertion settings.</returns>
        /// <status>Revision</status>
		public IPlotSettings Settings {
			get {
				EnsureValidConnection();
				return settings;
			}
		}

		/// <summary>
		/// Identity semantics: two wrappers of the same TB connection are never equal. The factory
		/// keeps one wrapper per document name.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public bool Equals(IPlotConnection other) {
			return other != null && ReferenceEquals(this, other);
		}

		public override bool Equals(object obj) {
			return Equals(obj as IPlotConnection);
		}
		#endregion

	}
}
