using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Data.Model;
using Document=Autodesk.Map.IM.Forms.Document;
using Application=Autodesk.Map.IM.Forms.Application;

namespace Autodesk.Map.IM.Plot.Data {

    /// <summary>
    /// This factory provides access to the default Topobase connection based interface to the plot system.
    /// </summary>
    /// <status>reviewed</status>
    public sealed class PlotConnectionFactory {
        #region Singleton

		/// <summary>
		/// Created eagerly by the static initializer, so every caller shares one registry of
		/// connections.
		/// </summary>
		private static PlotConnectionFactory singelton = new PlotConnectionFactory();


		/// <summary>
		/// Prevent instancing of this class
		/// </summary>
		/// <status>reviewed</status>
        private PlotConnectionFactory() {
		
        }


		/// <summary>
		/// Gets the singleton instance of this.
		/// </summary>
		/// <status>reviewed</status>
		public static PlotConnectionFactory Instance {
			get { return singelton; }
		}
		#endregion

        #region get instance

		/// <summary>
		///   Gets the connection for the topobase connection.
		/// </summary>
		/// <param name = "documentConnection">Topobase connection.</param>
		/// <returns>The plotting specific wrapper for the parameter <c>documentConnection</c>.</returns>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="documentConnection"/> is null</exception>
		/// <status>reviewed</status>
		public IPlotConnection GetActiveConnection(TBConnection documentConnection) {
			if (documentConnection == null) {
				throw new ArgumentNullException("documentConnection");
			}

			// A null application means nothing is created. The caller gets an existing valid
			// connection or null.
			return GetConnection(null, documentConnection);
		}

		/// <summary>
		///   Gets the connection for the specified application and the topobase connection.
		/// </summary>
		/// <param name = "application">Forms Application instance.</param>
		/// <param name = "tbConnection">Topobase connection.</param>
		/// <returns>Instance of the connection.</returns>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="application"/> or <paramref name="tbConnection"/> is null</exception>
		/// <status>reviewed</status>
		public IPlotConnection CreateConnection(Application application, TBConnection tbConnection) {
			if (application == null) {
				throw new ArgumentNullException("application");
			}
			if (tbConnection == null) {
				throw new ArgumentNullException("tbConnection");
			}

			return GetConnection(application, tbConnection);
		}

		/// <summary>
		/// Researc declaration see <see cref="IPlotConnectionFactory"/>.
		/// </summary>
		/// <status>reviewed</status>
		public IPlotConnection CreateDetachedConnection(TBConnection tbConnection) {
			if (tbConnection == null) {
				throw new ArgumentNullException("tbConnection");
			}

			// Detached connections are not registered here and follow no application events.
			return new PlotConnection(tbConnection);
		}

		/// <summary>
		///   Determines whether the <see cref = "TBConnection" /> has the plot data model.
		/// </summary>
		/// <param name = "tbConnection">The Topobase connection.</param>
		/// <returns>
		///   <c>true</c> if the specified connection has plot data model; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">thrown if the parameter <paramref name="tbConnection"/> is null</exception>
		/// <status>reviewed</status>
		public bool HasPlotDataModel(TBConnection tbConnection) {
			if (tbConnection == null) {
				throw new ArgumentNullException("tbConnection");
			}

			DMCodes codes = tbConnection.DataModelCodes;
			// A connection without data model codes counts as having no plot model.
			return codes != null && codes.ContainsKey(DMConst.DataModelCode);
		}
		#endregion


		#region Methods

		/// <summary>
		/// Delivers an active plot connection or creates one if none exists and in working mode.
		/// </summary>
		/// <param name="application">Forms Application instance.</param>
		/// <param name="tbConnection">Topobase connection.</param>
		/// <returns>The appropriate active plot connection or null.</returns>
		/// <status>revised</status>
		private IPlotConnection GetConnection(Application application, TBConnection tbConnection) {
			// The same lock is taken in PlotConnectionInvalidated, so lookup, removal and
			// insertion never interleave with invalidation.
			lock (listLockObject) {

				// Keyed by document name, so there is at most one registered connection per
				// document name.
				string documentName = tbConnection.DocumentName;
				IPlotConnection result;
				if (activeConnections.TryGetValue(documentName, out result)) {
					if (result != null && result.Valid) {
						return result;
					}
					// A stale entry is removed and unsubscribed before any replacement is made.
					activeConnections.Remove(documentName);
					if (result != null) {
						result.Invalidated -= PlotConnectionInvalidated;
					}
				}

				// A connection is created only with an application and a plot data model.
				// Otherwise null is returned, even when a stale entry was just removed.
				if (application != null && HasPlotDataModel(tbConnection)) {
					var plotConnection = new PlotConnection(application, tbConnection);
					plotConnection.Invalidated += PlotConnectionInvalidated;
					activeConnections.Add(documentName, plotConnection);
					return plotConnection;
				}
			}
			return null;
		}

		/// <summary>
		/// This event listener listens on the invalidated event and removes the connection
		/// from the record. Inside the lock object.
		/// </summary>
		/// <param name="sender">The <see cref="IPlotConnection"/> invalidating</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the not used event data.</param>
		/// <status>Revised</status>
		[Obsolete]
		private void CurrentPlotConnectionInvalidated(object sender, EventArgs e) {
			currentActiveConnection.Invalidated -= CurrentPlotConnectionInvalidated;
			currentActiveConnection = null;
		}


		/// <summary>
		/// This event listener listens on the invalidated event and removes the connection
		/// from the record. Inside the lock object.
		/// </summary>
		/// <param name="sender">The <see cref="IPlotConnection"/> invalidating</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the not used event data.</param>
		/// <status>revised</status>
		private void PlotConnectionInvalidated(object sender, EventArgs e) {
			lock (listLockObject) {
				var toInvalidatePlotConnection = sender as IPlotConnection;
				// Senders that are not plot connections are ignored.
				if (toInvalidatePlotConnection == null) {
					return;
				}

				// The method returns right after Remove, because enumeration cannot continue once
				// the dictionary has changed.
				foreach (var activeConnection in activeConnections) {
					if (ReferenceEquals(toInvalidatePlotConnection, activeConnection.Value)) {
						toInvalidatePlotConnection.Invalidated -= PlotConnectionInvalidated;
						activeConnections.Remove(activeConnection.Key);
						return;
					}
				}
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// This represents the currently active plot connection.
		/// </summary>
		private IPlotConnection currentActiveConnection;

		private readonly Object listLockObject = new Object();
		private readonly Dictionary<string, IPlotConnection> activeConnections = new Dictionary<string, IPlotConnection>();
		#endregion

    }

}
