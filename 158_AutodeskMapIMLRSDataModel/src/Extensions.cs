/*
 * Extension methods that answer questions about a topic's feature classes and whether a feature
 * class is a database view. The two point/line checks share one test, applied first to the topic
 * and then to its direct child topics. Both exclude views through IsView, which reads the
 * connection's schema info.
 */
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.LRS.DataModel
{
    public static class Extensions
    {
        /// <summary>
        /// Returns true as soon as one non-view feature class of the topic has type Point or
        /// LineString.
        /// </summary>
        public static bool HasPointOrLineFeatureClasses(this Topic topic)
        {
            return (from featureClass in topic.FeatureClasses
                where !featureClass.IsView()
                where featureClass.Type == FeatureClassType.Point ||
                      featureClass.Type == FeatureClassType.LineString
                select featureClass).Any();
        }

        /// <summary>
        /// Checks only the topic and its immediate children. Grandchild topics are never examined,
        /// because each child is tested with the non-recursive check.
        /// </summary>
        public static bool HasAnyPointOrLineFeatureClasses(this Topic topic)
        {
            if (topic.HasPointOrLineFeatureClasses())
                return true;

            foreach (var subTopic in topic.ChildTopics)
            {
                if (subTopic.HasPointOrLineFeatureClasses())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A feature class qualifies if, for at least one LRS definition on its connection, its
        /// name matches none of that definition's five table names. The comparison is
        /// case-sensitive. When the connection has no definitions, nothing qualifies and the result
        /// is false.
        /// </summary>
        public static bool HasLrsConfigurableFeatureClasses(this Topic topic)
        {
            return (from fc in topic.FeatureClasses
                from lrsDefinition in fc.Connection.LrsDefinitions
                where !fc.Name.Equals(lrsDefinition.AxisAssetTableName) &&
                      !fc.Name.Equals(lrsDefinition.AxisSegmentTableName) &&
                      !fc.Name.Equals(lrsDefinition.AxisTableName) &&
                      !fc.Name.Equals(lrsDefinition.RouteSegmentTableName) &&
                      !fc.Name.Equals(lrsDefinition.RouteTableName)
                select fc).Any();
        }

        public static bool IsView(this FeatureClass featureClass)
        {
            if (featureClass == null)
                throw new System.ArgumentNullException("featureClass");

            Autodesk.Map.IM.Data.DAL.Schema.ITable table;
            // A table found in the schema decides by its own IsView flag. Otherwise the feature
            // class's TableDoesNotExist flag is the answer, so a class with no table counts as a
            // view.
            if (featureClass.Connection.GetSchemaInfo().TryGetTable(featureClass.Name, out table))
                return table.IsView;
            return featureClass.TableDoesNotExist;
        }
    }
}
