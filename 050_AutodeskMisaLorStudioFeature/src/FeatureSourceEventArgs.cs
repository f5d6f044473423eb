using System;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Summary description for FeatureSourceEventArgs.
	/// </summary>
	public class FeatureSourceEventArgs : EventArgs
	{
		/// <summary>
		/// Data is null for changes that carry no object.
		/// </summary>
		public FeatureSourceEventArgs(ChangeTypeEnum type)
		{
			this.changeType = type;
			this.data = null;
		}

        /// <summary>
        /// Data is usually the changed object, such as a parameter, spatial context, extension or
        /// relate.
        /// </summary>
        public FeatureSourceEventArgs(ChangeTypeEnum type, object data)
		{
			this.changeType = type;
			this.data = data;
		}

		/// <summary>
		/// A flag that specified the type of change that has occurred
		/// </summary>
		public ChangeTypeEnum ChangeType
		{
			get { return this.changeType; }
		}

        /// <summary>
        /// Generally, the object that has changed (e.g. a <see cref="Parameter">Parameter</see>)
        /// </summary>
        public object Data
        {
            get { return this.data; }
        }


		/// <summary>
		/// Both fields are set only in the constructors, so an instance is immutable and can be
		/// passed to several handlers.
		/// </summary>
		private ChangeTypeEnum changeType;
        private object data;

        /// <summary>
        /// Values are numbered explicitly, so reordering members leaves them unchanged. This is not
        /// a flags enum, so each args instance reports exactly one kind of change. Handlers of
        /// provider or long-transaction changes should expect the dependent settings noted below to
        /// be reset.
        /// </summary>
        public enum ChangeTypeEnum
		{
            /// <summary>
            /// The Long-Transaction has changed.
            /// <remarks>
            /// Changing long transaction will reset the spatial context
            /// </remarks>
            /// </summary>
            FeatureSourceLongTransaction = 0,

            /// <summary>
            /// The FeatureSource Provider has changed.
            /// <remarks>
            /// Changing providers will reset the long transaction, the spatial context, and the property mapping to the FeatureSource.
            /// </remarks>
            /// </summary>
            FeatureSourceProvider = 1,

            /// <summary>
            /// The FeatureSource's Configuration has been updated (not the Schema).
            /// </summary>
            FeatureSourceConfiguration = 2,

            /// <summary>
            /// A <see cref="Parameter">Parameter</see>/<see cref="ConnectionProperty">ConnectionProperty</see> that defines the connection has be updated.
            /// </summary>
			ParameterUpdated = 3,
			
            /// <summary>
            /// A <see cref="Parameter">Parameter</see>/<see cref="ConnectionProperty">ConnectionProperty</see> that defines the connection was added.
            /// </summary>
            ParameterAdded = 4,

            /// <summary>
            /// A <see cref="Parameter">Parameter</see>/<see cref="ConnectionProperty">ConnectionProperty</see> that defines the connection was removed.
            /// </summary>
            ParameterRemoved = 5,

            /// <summary>
            /// A <see cref="SpatialContextDefinition">SpatialContextDefinition</see> that defines the connection has be updated.
            /// </summary>
            SpatialContextUpdated = 6,

            /// <summary>
            /// A <see cref="SpatialContextDefinition">SpatialContextDefinition</see> that defines the connection was added.
            /// </summary>
            SpatialContextAdded = 7,

            /// <summary>
            /// A <see cref="SpatialContextDefinition">SpatialContextDefinition</see> that defines the connection was removed.
            /// </summary>
            SpatialContextRemoved = 8,

            /// <summary>
            /// A <see cref="Feature.ExtensionInfo">ExtensionInfo</see> was added
            /// </summary>
			ExtensionAdded = 9,

            /// <summary>
            /// A <see cref="Feature.ExtensionInfo">ExtensionInfo</see> was removed
            /// </summary>
            ExtensionRemoved = 10,

            /// <summary>
            /// A <see cref="Feature.ExtensionInfo">ExtensionInfo</see> was updated
            /// </summary>
			ExtensionUpdated = 11,

            /// <summary>
            /// A <see cref="RelateDefinition">RelateDefinition</see> that defines the connection was added.
            /// </summary>
			RelateAdded = 12,

            /// <summary>
            /// A <see cref="RelateDefinition">RelateDefinition</see> that defines the connection was removed.
            /// </summary>
            RelateRemoved = 13,

            /// <summary>
            /// A <see cref="RelateDefinition">RelateDefinition</see> has be updated.
            /// </summary>
			RelateUpdated = 14,

            /// <summary>
            /// A <see cref="RelatePropertyDefinition">RelatePropertyDefinition</see> that defines the connection was added.
            /// </summary>
			RelatePropertyAdded = 15,

            /// <summary>
            /// A <see cref="RelatePropertyDefinition">RelatePropertyDefinition</see> that defines the connection was removed.
            /// </summary>
			RelatePropertyRemoved = 16,

            /// <summary>
            /// A <see cref="RelatePropertyDefinition">RelatePropertyDefinition</see> has be updated.
            /// </summary>
			RelatePropertyUpdated = 17,

            /// <summary>
            /// A <see cref="ExtensionCalculationProperty">ExtensionCalculationProperty</see> that defines the connection was added.
            /// </summary>
            CalculationAdded = 18,

            /// <summary>
            /// A <see cref="ExtensionCalculationProperty">ExtensionCalculationProperty</see> that defines the connection was removed.
            /// </summary>
            CalculationRemoved = 19,

            /// <summary>
            /// A <see cref="ExtensionCalculationProperty">ExtensionCalculationProperty</see> has be updated.
            /// </summary>
            CalculationUpdated = 20,

            /// <summary>
            /// A feature class of the schema was added, removed or renamed.
            /// </summary>
            ClassAdded = 21,
            ClassRemoved = 22,
            ClassNameChanged = 23,

            /// <summary>
            /// A property of a feature class was added, removed or renamed, or an identity property
            /// was added or removed.
            /// </summary>
            PropertyAdded = 24,
            PropertyRemoved = 25,
            PropertyNameChanged = 26,
            IdentityPropertyAdded = 27,
            IdentityPropertyRemoved = 28

		}
	}
}
