/*
 * Keeps one document plug-in and one feature group list for each connection in the connection's
 * UserTags, each stored under a key built from its type. The register methods remove any existing
 * entry before adding, so registering again replaces the old value. GetTemplatePlugIn only reads
 * and returns null when nothing is registered. GetFeatureGroupList builds and registers its list
 * the first time it is looked up.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    public static class Extensions
    {
        internal static void RegisterTemplatePlugIn(this TBConnection connection, DocumentPlugIn plugIn)
        {
            if (plugIn == null)
            {
                throw new ArgumentNullException("plugIn");
            }

            // Removing first lets a repeated registration replace the earlier plug-in under the
            // same type key.
            connection.UserTags.Remove(new UserTagKey(typeof (DocumentPlugIn)));
            connection.UserTags.Add(new UserTagKey(typeof (DocumentPlugIn)), plugIn);
        }

        internal static void UnregisterTemplatePlugIn(this TBConnection connection)
        {
            connection.UserTags.Remove(new UserTagKey(typeof (DocumentPlugIn)));
        }

        public static DocumentPlugIn GetTemplatePlugIn(this TBConnection connection)
        {
            DocumentPlugIn plugIn;

            if (!connection.UserTags.TryGetValue(new UserTagKey(typeof (DocumentPlugIn)), out plugIn))
            {
                return null;
            }

            return plugIn;
        }

        internal static void RegisterFeatureGroupList(this TBConnection connection, FeatureGroupList featureGroupList, bool unregisterWhenMetaTablesCleared)
        {
            connection.UserTags.Remove(new UserTagKey(typeof (FeatureGroupList)));
            connection.UserTags.Add(new UserTagKey(typeof (FeatureGroupList)), featureGroupList, unregisterWhenMetaTablesCleared);
        }

        internal static void UnregisterFeatureGroupList(this TBConnection connection)
        {
            connection.UserTags.Remove(new UserTagKey(typeof (FeatureGroupList)));
        }

        public static FeatureGroupList GetFeatureGroupList(this TBConnection connection)
        {
            FeatureGroupList featureGroupList;

            if (!connection.UserTags.TryGetValue(new UserTagKey(typeof (FeatureGroupList)), out featureGroupList))
            {
                bool dbMidstWrite;

                // Only the boolean result is used here: the dbMidstWrite output is ignored, and a
                // failed data-model check leaves the list null.
                if (DocumentPlugIn.CheckDataModel(connection, false, false, out dbMidstWrite, null, null))
                {
                    featureGroupList = new FeatureGroupList(connection);
                }
                else
                {
                    featureGroupList = null;
                }

                // The outcome is registered even when it is null, with the flag set to true, so a
                // later lookup can find this entry instead of repeating the check.
                RegisterFeatureGroupList(connection, featureGroupList, true);
            }

            return featureGroupList;
        }
    }
}
