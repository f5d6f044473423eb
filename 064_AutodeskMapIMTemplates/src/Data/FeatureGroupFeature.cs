/*
 * Maps one membership row that links a feature group to a single feature, identified by feature
 * class ID and feature FID, and optionally to the template feature it came from. Rows are held in
 * a FeatureGroupFeatureList owned by their group. At insert time the entry reads the owning
 * group's ID through that list and stamps it, along with the creation date, into read-only fields,
 * so the group must already be stored.
 */
using System;
using System.Diagnostics;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Templates.Data
{
    [DebuggerDisplay("ID = {ID}, FeatureFid = {FeatureFid}")]
    [Field(ATTR_ID, typeof(Int64), IsReadOnly = true)]
    [Field(ATTR_FEATURE_GROUP_ID, typeof(Int64), IsReadOnly = true)]
    [Field(ATTR_FCLASS_ID, typeof(Int64))]
    [Field(ATTR_FEATURE_FID, typeof(Int64))]
    [Field(ATTR_FID_TEMPLATE_FEATURE, typeof(Int64))]
    [Field(ATTR_CREATION_DATE, typeof(DateTime), IsReadOnly = true, IsLazy = true)]
    [Field(ATTR_USER_FLAG, typeof(String), IsLazy = true)]
    public partial class FeatureGroupFeature : MetaDataEntry
    {
        #region Private Attributes
        internal const string ATTR_ID = "FID";
        internal const string ATTR_FEATURE_GROUP_ID = "FID_FEATURE_GROUP";
        internal const string ATTR_FCLASS_ID = "F_CLASS_ID";
        internal const string ATTR_FEATURE_FID = "FID_FEATURE";
        internal const string ATTR_FID_TEMPLATE_FEATURE = "FID_TEMPLATE_FEATURE";
        internal const string ATTR_CREATION_DATE = "DATE_CREATION";
        internal const string ATTR_USER_FLAG = "USER_FLAG";
        #endregion

        public FeatureGroupFeature()
        {
        }

        /// <summary>
        /// Copies only the identifying values of f and does not keep the feature object. f must not
        /// be null, while templateFeatureId may be null for members not derived from a template
        /// feature.
        /// </summary>
        public FeatureGroupFeature(Feature f, long? templateFeatureId) : this()
        {
            this.TemplateFeatureId = templateFeatureId;
            this.FeatureClassId = f.FeatureClass.ID;
            this.FeatureFid = f.FID;
        }

        /// <summary>
        /// Returns the ID of this FeatureGroupFeature.
        /// </summary>
        public long? ID
        {
            get
            {
                return GetNullable<long>(ATTR_ID);
            }
        }

        public long FeatureGroupId
        {
            get
            {
                // Passes -1 as the lookup default; the field is read-only and is written only in
                // OnInserting.
                return GetValueType<long>(ATTR_FEATURE_GROUP_ID, -1);
            }
        }

        public long FeatureClassId
        {
            get
            {
                // -1 is the lookup default, as for the other ID fields.
                return GetValueType<long>(ATTR_FCLASS_ID, -1);
            }
            internal set
            {
                this[ATTR_FCLASS_ID] = value;
            }
        }

        public long FeatureFid
        {
            get
            {
                return GetValueType<long>(ATTR_FEATURE_FID, -1);
            }
            internal set
            {
                this[ATTR_FEATURE_FID] = value;
            }
        }

        public long? TemplateFeatureId
        {
            get
            {
                return GetNullable<long>(ATTR_FID_TEMPLATE_FEATURE);
            }
            internal set
            {
                SetNullable<long>(ATTR_FID_TEMPLATE_FEATURE, value);
            }
        }

        public DateTime CreationDate
        {
            get
            {
                return GetValueType<DateTime>(ATTR_CREATION_DATE, DateTime.MinValue);
            }
        }

        public String UserFlag
        {
            get
            {
                return GetObject<string>(ATTR_USER_FLAG);
            }
            set
            {
                this[ATTR_USER_FLAG] = value;
            }
        }

        /// <summary>
        /// Requires that the entry sits in a FeatureGroupFeatureList whose group has an ID;
        /// otherwise InvalidOperationException is thrown and nothing is stamped.
        /// FeatureGroup.OnInserted meets this by inserting members only after the group itself.
        /// </summary>
        protected override void OnInserting()
        {
            FeatureGroupFeatureList featureCollection = ((FeatureGroupFeatureList)Collection);
            if (!featureCollection.FeatureGroup.ID.HasValue)
            {
                throw new InvalidOperationException();
            }
            // Both fields are read-only, so they are written through SetReadOnlyValue rather than
            // the indexer.
            SetReadOnlyValue(ATTR_FEATURE_GROUP_ID, featureCollection.FeatureGroup.ID.Value);
            SetReadOnlyValue(ATTR_CREATION_DATE, DateTime.Now);
        }

        /// <summary>
        /// Same check as the overload below, with the error text discarded.
        /// </summary>
        public static bool CheckDataModel(TBConnection connection)
        {
            string localizedError;
            return CheckDataModel(connection, out localizedError);
        }

        /// <summary>
        /// Checks the data model of the given connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="localizedError">contains a localized error string or null if the check was successful.</param>
        /// <returns>false if the check failed.</returns>
        public static bool CheckDataModel(TBConnection connection, out string localizedError)
        {
            // The retry flag is ignored; on success the error text is reset to null, whatever the
            // wider overload returned.
            var res = CheckDataModel(connection, out var needsRetry, out localizedError);
            if (res)
            {
                localizedError = null;
                return true;
            }
            return false;
        }
    }
}
