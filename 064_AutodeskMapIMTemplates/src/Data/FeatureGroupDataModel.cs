using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Data
{
    // The data model checks that FeatureGroup.CheckDataModel and FeatureGroupFeature.CheckDataModel
    // call: the table must exist in the connection and hold every field the entry class declares.
    internal static class FeatureGroupDataModel
    {
        internal static bool Check(TBConnection connection, string tableName, Type entryType, out bool needsRetry, out string localizedError)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The check reads the structure as it is; nothing here is worth retrying.
            needsRetry = false;
            FeatureClass fc = connection.FeatureClasses[tableName];
            if (fc == null)
            {
                localizedError = string.Format(Resources.ErrorFeatureClassNotFound, tableName);
                return false;
            }
            foreach (FieldAttribute field in entryType.GetCustomAttributes(typeof(FieldAttribute), true))
            {
                if (fc.Attributes[field.Name] == null)
                {
                    localizedError = Resources.TemplateDataModelInvalid;
                    return false;
                }
            }
            localizedError = null;
            return true;
        }
    }

    public partial class FeatureGroup
    {
        /// <summary>
        /// Checks that the connection holds the feature group table with every field of a feature group.
        /// </summary>
        public static bool CheckDataModel(TBConnection connection, out bool needsRetry, out string localizedError)
        {
            return FeatureGroupDataModel.Check(connection, DataModel.DMConst.TB_FEATURE_GROUP._Name, typeof(FeatureGroup), out needsRetry, out localizedError);
        }
    }

    public partial class FeatureGroupFeature
    {
        /// <summary>
        /// Checks that the connection holds the feature group member table with every field of a member.
        /// </summary>
        public static bool CheckDataModel(TBConnection connection, out bool needsRetry, out string localizedError)
        {
            return FeatureGroupDataModel.Check(connection, DataModel.DMConst.TB_FEATURE_GROUP_FEATURE._Name, typeof(FeatureGroupFeature), out needsRetry, out localizedError);
        }
    }
}
