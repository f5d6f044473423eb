/*
 * Holds the member rows of one feature group, read from the TB_FEATURE_GROUP_FEATURE feature class
 * and filtered by that group's ID. Until the group has an ID, the list reports itself disconnected
 * and the table cannot be reached.
 */
using System;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Templates.Data
{
    public class FeatureGroupFeatureList : MetaDataList<FeatureGroupFeature>
    {
        internal const string FEATURE_CLASS_NAME = "TB_FEATURE_GROUP_FEATURE";

        private readonly FeatureGroup featureGroup;

        /// <summary>
        /// The base class gets a factory that creates empty entries; a null group is rejected
        /// because every later member operation depends on it.
        /// </summary>
        public FeatureGroupFeatureList(FeatureGroup featureGroup)
            : base(
                delegate() { return new Templates.Data.FeatureGroupFeature(); })
        {
            if (featureGroup == null)
                throw new ArgumentNullException("featureGroup");
            this.featureGroup = featureGroup;
        }

        public FeatureGroup FeatureGroup
        {
            get { return this.featureGroup; }
        }

        public new FeatureGroupFeature this[int index]
        {
            [DelegationMethod]
            get { return base.GetItemByIndex(index); }
        }

        protected override Autodesk.Map.IM.Data.Table Table
        {
            get
            {
                if (WorkDisconnected)
                    throw new InvalidOperationException();
                // The group must belong to a FeatureGroupList so that the connection can be
                // reached.
                FeatureGroupList c = (FeatureGroupList)featureGroup.Collection;
                return c.Connection.FeatureClasses[FEATURE_CLASS_NAME];
            }
        }

        public override bool WorkDisconnected
        {
            get { return !featureGroup.ID.HasValue; }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            QField fid = new QField(table, FeatureGroupFeature.ATTR_FEATURE_GROUP_ID);
            // Reads ID.Value directly, so this is valid only while the group has an ID.
            return fid == featureGroup.ID.Value;
        }
    }
}
