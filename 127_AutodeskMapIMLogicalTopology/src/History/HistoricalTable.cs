using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.LogicalTopology.History
{
    /// <summary>
    /// Use this class to snapshot old and new version of a feature.
    /// </summary>
    internal class HistoricalTable : Autodesk.Map.IM.Data.Table
    {
        private FeatureClass fc;
        
        /// <summary>
        /// Only job-enabled feature classes are accepted. Its attributes are taken from the feature
        /// class.
        /// </summary>
        internal HistoricalTable(Connection jobConnection, FeatureClass fc)
            : base(jobConnection, fc.Name)
        {
            if (!fc.IsJobEnabled)
            {
                throw new ArgumentException();
            }
            // Hack: AttributeCollection is using table where we need the featureclass.
            this.tableAttributes = ((Data.Table)fc).Attributes;
            this.fc = fc;
        }

        /// <summary>
        /// Builds a feature from the single row with this job version. It throws when there are
        /// zero rows or several.
        /// </summary>
        public Feature GetFeature(long jobVersion)
        {
            string condition = string.Format(NumberFormatInfo.InvariantInfo, "JOB_VERSION = {0}", jobVersion);
            Rows rows = GetRows(condition);
            if (rows.Count != 1)
            {
                throw new NotExactlyOneJobFeatureException(jobVersion);
            }
            Row row = rows[0];

            long fid = row.Attributes["FID"].ValueLong;
            Feature feature = fc.CreateFeature(fid);
            
            // ATTENTION: Don't use fc[i] or fc[name] because at this point we do not have the right FID.
            foreach (Data.Attribute rowAttribute in row.Attributes)
            {
                String attrName = rowAttribute.Name;
                // The fid is set when the feature is created, so it is not copied again.
                if (!"FID".Equals(attrName))
                {
                    ((Data.Row)feature).Attributes[attrName].Value = rowAttribute.Value;
                }
            }
            return feature;
        }

    }
}
