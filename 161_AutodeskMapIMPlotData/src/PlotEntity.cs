using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using Attribute=Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data {

	/// <summary>
	///   Base of all plot items.
	/// </summary>
	/// <status>Revision</status>
	internal abstract class PlotEntity : IPlotEntity, IEquatable<IPlotEntity> {

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PlotEntity"/> class.
		/// </summary>
		/// <param name="plotConnection">The plot connection.</param>
		/// <param name="topobaseFeature">The topobase feature.</param>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="plotConnection"/> is <c>null</c></exception>
		protected PlotEntity(IPlotConnection plotConnection, Feature topobaseFeature) {
			// Only the connection is checked. Most members below dereference the feature.
			if (plotConnection == null) {
				throw new ArgumentNullException("plotConnection");
			}

			this.plotConnection = plotConnection;
			this.topobaseFeature = topobaseFeature;
		}
		#endregion

		#region implementation of IPlotEntity

		public IPlotConnection Connection {
			get { return plotConnection; }
		}

		/// <summary>
		///   Gets the topobase feature.
		/// </summary>
		/// <status>Revision</status>
		public Feature Feature {
			get { return topobaseFeature; }
		}

        /// <summary>
        /// This member checks for the existance of the plot entity in the connected topobase data.
        /// This is a runtime check and may be slow. This member is mainly targeting client code that acquired
        /// a referencing long but is unsure about its backing data in Topobase.
        /// </summary>
        /// <value><c>true</c> if this instance exists; otherwise, <c>false</c>.</value>
        /// <status>Revised</status>
        public bool Exists {
            get {
                List<DataParameter> parameters = new List<DataParameter>();
                // Runs a parameterized count by FID against the data source on every access.
                parameters.Add(new DataParameter("featureId", DbDataType.Int64, topobaseFeature.FID, ParameterDirection.Input));
                return topobaseFeature.FeatureClass.GetFeatureCount("FID = :featureId", parameters) > 0;
            }
        }

		/// <summary>
		/// Gets a value indicating whether this entity is toggled in update mode 
		/// or not.
		/// </summary>
		/// <status>Revised</status>
		public bool UpdateMode {
			get { return updateMode; }
            set { updateMode = value; }
		}


		/// <summary>
		/// Research declaration see <see cref="IPlotEntity"/>.
		/// </summary>
		/// <status>Review pending</status>
        public void Update()
        {
			VerifyValid();
			// The feature is passed by ref, so the entity follows any instance that UpdateFeature
			// puts in its place. A false result becomes UpdateFailedException.
			if (!topobaseFeature.FeatureClass.UpdateFeature(ref topobaseFeature)) {
				throw new UpdateFailedException();
			}
		}

		/// <summary>
		/// Research declaration see <see cref="IPlotEntity"/>.
		/// </summary>
		/// <status>Review pending</status>
        public void Refresh()
        {
			OnRefresh();
		}
		#endregion

		#region internal update helper

		/// <summary>
		/// Convenience method to call <c>Update()</c> on our feature conditionally based on <see cref="UpdateMode">
		/// update mode</see>.<br/>
		/// If <see cref="UpdateMode"/> is set to true, an update is skipped.
		/// </summary>
		/// <seealso cref="UpdateMode"/>
		/// <seealso cref="Update"/>
		/// <status>Revised</status>
		internal void ConditionalUpdate() {
			// While update mode is on, writes stay on the feature until an explicit Update, for
			// example when a PlotEntityUpdateContext is disposed.
			if (!UpdateMode) {
				Update();
			}
		}

		#endregion

		#region Helpers (implementation of convenience members)

		/// <summary>
		/// Convenience method to write a attribute to an underlying feature.
		/// </summary>
		/// <param name="columnName">The name of the column (attribute name) to use</param>
		/// <param name="value">A non-null value, or null (see remark)</param>
		/// <exception cref="ConnectionInvalidatedException">Thrown if the current plot connection is invalid.</exception>
		/// <exception cref="InvalidOperationException">Thrown if the attribute's schema does not allow null attribute values</exception>
		/// <exception cref="PlotDataModelMissingException">Thrown if the required data is not stored in the data source, due to
		///   a problem with the topobase connection's document data connection.</exception>
		/// <status>Revised</status>
		protected internal void WriteAttribute(string columnName, object value) {
			VerifyValid();
			Attribute attribute = GetAttribute(columnName);
			// Null is rejected only when the schema forbids it. Non-null values are assigned
			// without any further check here.
			if (!attribute.Nullable && value == null) {
				throw new InvalidOperationException(string.Format("The attribute {0} cannot be set to null", columnName));
			}
			attribute.Value = value;
		}

		/// <summary>
		/// Convenience method to retrieve a attribute from an underlying feature.
		/// </summary>
		/// <param name="columnName">The name of the attribute</param>
		/// <returns>The attribute in question of  <c>null</c></returns>
		/// <exception cref="ConnectionInvalidatedException">Thrown if the current plot connection is invalid.</exception>
		/// <exception cref="PlotDataModelMissingException">Thrown if the required data is not stored in the data source, due to
		///   a problem with the topobase connection's document data connection.</exception>
		/// <status>Revised</status>
		protected internal Attribute ReadAttribute(string columnName) {
			VerifyValid();
			Attribute attribute = GetAttribute(columnName);
			// DBNull is returned as null, so callers have a single case to test.
			return attribute.IsDBNull ? null : attribute;
		}

		/// <summary>
		/// Convenience method to retrieve a attribute from an underlying feature.
		/// </summary>
		/// <param name="columnName">The name of the attribute</param>
		/// <returns>The attribute in question or <c>null</c></returns>
		/// <exception cref="ConnectionInvalidatedException">Thrown if the current plot connection is invalid.</exception>
		/// <exception cref="PlotDataModelMissingException">Thrown if the required attribute is not present or does not exist.</exception>
		/// <status>Revised</status>
		protected internal Attribute GetAttribute(string columnName) {
			VerifyValid();
			// A missing column throws instead of returning null.
			Attribute plotAttribute = topobaseFeature.Attributes[columnName];
			if (null == plotAttribute) {
				throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, topobaseFeature.FeatureClass.Name,
					columnName);
			}
			return plotAttribute;
		}

		/// <summary>
		/// Convenience method to retrieve a string representation of an (optional) attribute from an underlying feature.
		/// </summary>
		/// <param name="columnName">Name of the attribute</param>
		/// <returns>The string representation of the attribute (or null)</returns>
		/// <exception cref="ConnectionInvalidatedException">Thrown if the current plot connection is invalid.</exception>
		/// <exception cref="PlotDataModelMissingException">Thrown if the required attribute is not present or does not exist.</exception>
		/// <status>Revised</status>
		protected internal string ReadString(string columnName) {
			VerifyValid();
			Attribute attribute = ReadAttribute(columnName);
			return (null == attribute ? null : attribute.ValueString);
		}


		/// <summary>
		/// Gets the named feature class.
		/// </summary>
		/// <param name="featureClassName">Name of the feature class.</param>
		/// <exception cref="ConnectionInvalidatedException">Thrown if the current plot connection is invalid.</exception>
		/// <status>Revised</status>
		protected internal FeatureClass GetFeatureClass(string featureClassName) {
			VerifyValid();
			// Reading Connection on the plot connection throws if that connection has become
			// invalid.
			var featureClass = plotConnection.Connection.FeatureClasses[featureClassName];
			if (featureClass == null) {
				throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, featureClassName);
			}
			return featureClass;
		}

		/// <summary>
		/// Verify that the <see cref="IPlotConnection"/> is connected.
		/// </summary>
		/// <exception cref="ConnectionInvalidatedException">thrown if the current plot connection is not valid</exception>
		/// <status>Revised</status>
		protected void VerifyValid()
        {
            // Every helper calls this first, so an invalidated connection fails fast with
            // ConnectionInvalidatedException.
            if (Connection.Valid)
            {
                return;
            }
            else
            {
                throw new ConnectionInvalidatedException();
            }
		}

		/// <summary> 
		/// Reloads the underlying feature from the data source.
		/// </summary>
		/// <exception cref="LibraryItemDoesNotExistException">thrown if the feature no longer exists</exception>
		/// <status>Revised</status>
		protected virtual void OnRefresh() {
			VerifyValid();

			// Refetches the feature by FID and replaces the instance. Changes not yet written on
			// the old instance are no longer reachable through this entity.
			Feature refreshedFeature = topobaseFeature.FeatureClass.GetFeature(topobaseFeature.FID);
			if (refreshedFeature == null) {
				throw new LibraryItemDoesNotExistException();
			}
			topobaseFeature = refreshedFeature;
		}


		/// <summary>
		/// Gets the parent feature of this instance.
		/// </summary>
		/// <param name="parentFeatureClass">The parent feature class.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="value">The value.</param>
		/// <returns>The parent feature with the matching column name and value</returns>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="parentFeatureClass"/> is <c>null</c></exception>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="columnName"/> is <c>null</c></exception>
		/// <exception cref="ArgumentException">thrown if <paramref name="columnName"/> is an empty string</exception>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="value"/> is <c>null</c></exception>
		/// <exception cref="PlotDataModelMissingException">thrown if parent feature class does not have an attribute with the given <c>columnName</c></exception>
		protected Feature GetParentFeature(FeatureClass parentFeatureClass, string columnName, object value) {
			if (parentFeatureClass == null) {
				throw new ArgumentNullException("parentFeatureClass");
			}

			if (columnName == null) {
				throw new ArgumentNullException("columnName");
			}

			if (columnName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string", "columnName");
			}

			if (value == null) {
				throw new ArgumentNullException("value");
			}

			VerifyValid();

			// The column is checked on the parent class before the query, so a bad name gives
			// PlotDataModelMissingException and not a query error.
			Attribute parentAttribute = parentFeatureClass.Attributes[columnName];
			if (null == parentAttribute) {
				throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, 
					parentFeatureClass.Name, columnName);
			}

			ICollection<DataParameter> parameters = new List<DataParameter>();
			// The parameter takes the column's own database type, so the key value is bound as
			// that type.
			parameters.Add(new DataParameter("parentKey", parentAttribute.DbDataType, value, ParameterDirection.Input));
			// Only the first matching feature is returned, and null when there is none.
			FeatureList candidates = parentFeatureClass.GetFeatures(true, string.Format("{0} = :parentKey", parentAttribute.Name), parameters);
			Feature matchingFeature = null;
			IEnumerator<Feature> enumerator = candidates.GetEnumerator();
			if (enumerator.MoveNext()) {
				matchingFeature = enumerator.Current;
			}
			return matchingFeature;
		}

		#endregion



		#region Interface support: Custom
		public override int GetHashCode() {
			return topobaseFeature.GetHashCode();
		}

		public bool Equals([CanBeNull] IPlotEntity other) {
			if (other != null) {
				Feature thisFeature = Feature;
				Feature otherFeature = other.Feature;
				FeatureClass thisFeatureClass = thisFeature.FeatureClass;
				FeatureClass otherFeatureClass = otherFeature.FeatureClass;
				// Equality is by stored row: same connection, same FID and same feature class. Two
				// wrappers of one row are equal.
				return thisFeatureClass.Connection == otherFeatureClass.Connection
					&& thisFeature.FID == otherFeature.FID
					&& thisFeatureClass.Equals(otherFeatureClass);
			}
			return false;
		}

		public override bool Equals([CanBeNull] object obj) {
			return Equals(obj as IPlotEntity);
		}
		#endregion

		#region Fields

		protected Feature topobaseFeature;
		private bool updateMode;
		/// <summary>
		/// The corresponding plot connection for this entity.
		/// </summary>
		protected IPlotConnection plotConnection;

		#endregion

	}

    /// <summary>
    /// For batch update of Plot entities. Example:<br/>
    /// <code>
    /// using(PlotEntityUpdateContext context = new PlotEntityUpdateContext(map))
    /// {
    ///	// more stuff
    /// } // this update the changes on context.Dispose();
    /// </code>
    /// </summary>
    /// <status>Revised</status>
    /// <threadsafety static="true" instance="false"/>
    public class PlotEntityUpdateContext : IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toUpdate"></param>
        /// <status>Revised</status>
        public PlotEntityUpdateContext(IPlotEntity toUpdate)
        {
            // A null entity fails on the next line with NullReferenceException.
            this.toUpdate = toUpdate;
            // From here on, ConditionalUpdate skips its writes until Dispose.
            this.toUpdate.UpdateMode = true;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        /// <status>Revising</status>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path does nothing, because toUpdate is a managed object. The disposed
            // flag makes a second Dispose a no-op.
            if (disposing && !disposed)
            {
                try
                {
                    // A single Update writes all deferred changes. If it throws, the finally block
                    // still clears update mode and the exception propagates.
                    toUpdate.Update();
                }
                finally
                {
                    toUpdate.UpdateMode = false;
                    toUpdate = null;
                    disposed = true;
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <status>Revising</status>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor - Backup for Dispose()
        /// </summary>
        /// <status>Revising</status>
        ~PlotEntityUpdateContext()
        {
            Dispose(false);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Context-wrapped plot entity
        /// </summary>
        private IPlotEntity toUpdate;

        /// <summary>
        /// Determines, whether the object has already been disposed
        /// </summary>
        private bool disposed = false;

        #endregion
    }
}
