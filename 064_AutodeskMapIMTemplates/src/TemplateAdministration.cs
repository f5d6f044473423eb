using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    public class TemplateAdministration
    {
        /// <summary>
        /// Creates a template with the specified template features and template relations.
        /// </summary>
        /// <param name="templateList">The <see cref="TemplateList"/> for the new template.</param>
        /// <param name="referencePoint">The reference point to create the template relative to.</param>
        /// <param name="referenceOrientation">The reference orientation to create the template relative to.</param>
        /// <param name="name">The template name.</param>
        /// <param name="templateFeatures">The <see cref="TemplateFeatureInformation"/>s for the template features to create for the template.</param>
        /// <param name="templateRelations">The <see cref="TemplateRelationInformation"/>s for the template relations to create for the template.</param>
        /// <param name="enableFeatureTracking">Whether to enable feature tracking for the template.</param>
        /// <returns>The newly created <see cref="Autodesk.Map.IM.Data.Doc.Templates.Template"/>.</returns>
        [System.Obsolete("Use CreateTemplate(TemplateList,Point,MathOrientation,String,ICollection<TemplateFeatureInformation>,ICollection<TemplateRelationInformation>,bool) instead", true)]
        public static Template CreateTemplate(TemplateList templateList, Point referencePoint, double referenceOrientation, string name, ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations, bool enableFeatureTracking)
        {
            // The value is read as an azimuth and converted to a mathematical orientation in
            // radians before calling the current overload.
            double orientation = Conversion.FromAzimuth(referenceOrientation, MeasuringUnit.RadianClockwise, System.Math.PI / 2);
            return TemplateAdministration.CreateTemplate(templateList, referencePoint, new MathOrientation(orientation), name, templateFeatures, templateRelations, enableFeatureTracking, null);
        }

        /// <summary>
        /// Creates a template with the specified template features and template relations.
        /// </summary>
        /// <param name="templateList">The <see cref="TemplateList"/> for the new template.</param>
        /// <param name="referencePoint">The reference point to create the template relative to.</param>
        /// <param name="referenceOrientation">The reference orientation to create the template relative to.</param>
        /// <param name="name">The template name.</param>
        /// <param name="templateFeatures">The <see cref="TemplateFeatureInformation"/>s for the template features to create for the template.</param>
        /// <param name="templateRelations">The <see cref="TemplateRelationInformation"/>s for the template relations to create for the template.</param>
        /// <param name="enableFeatureTracking">Whether to enable feature tracking for the template.</param>
        /// <returns>The newly created <see cref="Autodesk.Map.IM.Data.Doc.Templates.Template"/>.</returns>
        public static Template CreateTemplate(TemplateList templateList, Point referencePoint, MathOrientation referenceOrientation, string name, ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations, bool enableFeatureTracking)
        {
            // A null user flag is passed, so the template keeps its default flag.
            return TemplateAdministration.CreateTemplate(templateList, referencePoint, referenceOrientation, name, templateFeatures, templateRelations, enableFeatureTracking, null);
        }

        /// <summary>
        /// Creates a template with the specified template features and template relations.
        /// </summary>
        /// <param name="templateList">The <see cref="TemplateList"/> for the new template.</param>
        /// <param name="referencePoint">The reference point to create the template relative to.</param>
        /// <param name="referenceOrientation">The reference orientation to create the template relative to.</param>
        /// <param name="name">The template name.</param>
        /// <param name="templateFeatures">The <see cref="TemplateFeatureInformation"/>s for the template features to create for the template.</param>
        /// <param name="templateRelations">The <see cref="TemplateRelationInformation"/>s for the template relations to create for the template.</param>
        /// <param name="enableFeatureTracking">Whether to enable feature tracking for the template.</param>
        /// <param name="userFlag">The user flag that should be set or <c>null</c>.</param>
        /// <returns>The newly created <see cref="Autodesk.Map.IM.Data.Doc.Templates.Template"/>.</returns>
        [System.Obsolete("Use CreateTemplate(TemplateList,Point,MathOrientation,String,ICollection<TemplateFeatureInformation>,ICollection<TemplateRelationInformation>,bool,string) instead", true)]
        public static Template CreateTemplate(TemplateList templateList, Point referencePoint, double referenceOrientation, string name, ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations, bool enableFeatureTracking, string userFlag)
        {
            // The value is read as an azimuth and converted to a mathematical orientation in
            // radians before calling the current overload.
            double orientation = Conversion.FromAzimuth(referenceOrientation, MeasuringUnit.RadianClockwise, System.Math.PI / 2);
            return TemplateAdministration.CreateTemplate(templateList, referencePoint, new MathOrientation(orientation), name, templateFeatures, templateRelations, enableFeatureTracking, userFlag);
        }

        /// <summary>
        /// Creates a template with the specified template features and template relations.
        /// </summary>
        /// <param name="templateList">The <see cref="TemplateList"/> for the new template.</param>
        /// <param name="referencePoint">The reference point to create the template relative to.</param>
        /// <param name="referenceOrientation">The reference orientation to create the template relative to.</param>
        /// <param name="name">The template name.</param>
        /// <param name="templateFeatures">The <see cref="TemplateFeatureInformation"/>s for the template features to create for the template.</param>
        /// <param name="templateRelations">The <see cref="TemplateRelationInformation"/>s for the template relations to create for the template.</param>
        /// <param name="enableFeatureTracking">Whether to enable feature tracking for the template.</param>
        /// <param name="userFlag">The user flag that should be set or <c>null</c>.</param>
        /// <returns>The newly created <see cref="Autodesk.Map.IM.Data.Doc.Templates.Template"/>.</returns>
        public static Template CreateTemplate(TemplateList templateList, Point referencePoint, MathOrientation referenceOrientation, string name, ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations, bool enableFeatureTracking, string userFlag)
        {
            if (templateList == null)
            {
                throw new System.ArgumentNullException("templateList");
            }
            if (referencePoint == null)
            {
                throw new System.ArgumentNullException("referencePoint");
            }
            if (name == null)
            {
                throw new System.ArgumentNullException("name");
            }
            if (templateFeatures == null)
            {
                throw new System.ArgumentNullException("templateFeatures");
            }
            if (templateRelations == null)
            {
                throw new System.ArgumentNullException("templateRelations");
            }
            // Call OnTemplateCreating() event for editing
            DocumentPlugIn docPlugIn = templateList.Connection.GetTemplatePlugIn();
            if (docPlugIn != null)
            {
                // The plug-in runs before any template object is built, so edits it makes to
                // either collection are reflected in the template.
                docPlugIn.OnTemplateCreating(templateFeatures, templateRelations);
            }

            Template template = new Template();
            template.Name = name;
            template.EnableFeatureTracking = enableFeatureTracking;
            // A null or empty flag leaves the template's default UserFlag untouched.
            if (!string.IsNullOrEmpty(userFlag))
            {
                template.UserFlag = userFlag;
            }

            HashMap<TemplateFeatureInformation, TemplateFeature> templateFeaturesToAdd = new HashMap<TemplateFeatureInformation, TemplateFeature>();
            GeometryTransformation referenceTransformation = GeometryTransformation.ToRelativeGeometry(referencePoint, referenceOrientation);
            // The unit is read once for all features, which assumes every feature's orientation
            // attribute uses the connection's angular unit.
            MeasuringUnit featureOrientationUnit = templateList.Connection.GetUnit(MeasuringUnitType.Angle);
            foreach (TemplateFeatureInformation tfi in templateFeatures)
            {
                Attribute oriAttribute = tfi.Feature.Attributes[AttributeNames.ATTR_ORIENTATION];
                TemplateFeature tf;
                // Geometry is stored relative to the reference point and orientation, so the
                // template can be placed again at another location and rotation.
                Geometry transformedGeometry = referenceTransformation.Transform(tfi.Feature.Geometry);
                if (null != oriAttribute && !oriAttribute.IsDBNull)
                {
                    double orientation = oriAttribute.ValueDouble;
                    // The orientation attribute is read in the connection's angular unit and is
                    // rotated together with the geometry. Features whose orientation is missing or
                    // DBNull are stored without an orientation.
                    double transformedOrientation = referenceTransformation.TransformOrientation(orientation, featureOrientationUnit);
                    tf = new TemplateFeature(transformedGeometry, transformedOrientation);
                }
                else
                {
                    tf = new TemplateFeature(transformedGeometry);
                }
                if (null != tfi.ReferenceRow)
                {
                    // A reference row that is not yet in the database is created first, because
                    // the template feature stores the row's ID.
                    if (!tfi.IsReferenceRowInDatabase)
                    {
                        tfi.ReferenceRow.Create();
                    }
                    tf.ReferenceRecordID = tfi.ReferenceRow.ID;
                }
                else
                {
                    tf.ReferenceRecordID = null;
                }
                tf.FeatureClassID = tfi.Feature.FeatureClass.ID;
                tf.Instantiate = tfi.Instantiate;
                if (!string.IsNullOrEmpty(tfi.UserFlag))
                {
                    tf.UserFlag = tfi.UserFlag;
                }
                templateFeaturesToAdd.Add(tfi, tf);
                template.Features.Add(tf);
            }

            foreach (TemplateRelationInformation tri in templateRelations)
            {
                TemplateFeature templateParentFeature;
                // Every relation endpoint must be one of the feature informations passed in this
                // call, matched by identity as a key. Otherwise the call throws before the
                // template is added to the list, though reference rows may already have been
                // created by then.
                if (!templateFeaturesToAdd.TryGetValue(tri.ParentFeature, out templateParentFeature))
                {
                    throw new TemplateFeatureForTemplateRelationNotFoundException(template);
                }
                TemplateFeature templateChildFeature;
                if (!templateFeaturesToAdd.TryGetValue(tri.ChildFeature, out templateChildFeature))
                {
                    throw new TemplateFeatureForTemplateRelationNotFoundException(template);
                }
                TemplateRelation tr = new TemplateRelation();
                tr.ParentFeature = templateParentFeature;
                tr.RelationID = tri.Relation.ID;
                tr.ChildFeature = templateChildFeature;
                template.Relations.Add(tr);
            }

            // The template only becomes part of the list after every feature and relation has been
            // built successfully.
            templateList.Add(template);
            return template;
        }

        /// <summary>
        /// Gets the <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. This method also gets all other
        /// <see cref="Feature"/>s that are necessary for linear geometry notations (these are at least all features of a specific topology (configuration setting of the repository).
        /// If there are normally created children or features the reference deleting took effect the change process will also affect other create features (up to topology level).
        /// This affected features will also be included in the <see cref="TemplateFeatureInformation"/>s collection if they are not subset of the specified feature collection
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> where the <see cref="Feature"/>s exists.</param>
        /// <param name="features">The <see cref="Feature"/>s to get the <see cref="TemplateFeatureInformation"/>s for.</param>
        /// <param name="withGeometry"><c>true</c> for getting also features that are from a feature class that has geometry, <c>false</c> otherwise.</param>
        /// <param name="filterTopologyFeatures"><c>true</c> for filtering the topology features, <c>false</c> otherwise</param>
        /// <returns>A collection of <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. Additionally added linear geometry features are included in the collection.</returns>
        public static ICollection<TemplateFeatureInformation> GetFeaturesForTemplate(TBConnection connection, ICollection<Feature> features, bool withGeometry, bool filterTopologyFeatures)
        {
            return TemplateAdministration.GetFeaturesForTemplate(connection, features, withGeometry, filterTopologyFeatures, new List<Feature>());
        }

        /// <summary>
        /// Gets the <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. This method also gets all other
        /// <see cref="Feature"/>s that are necessary for linear geometry notations (these are at least all features
        /// whith a specific topology (configuration setting of the repository).
        /// If there are normally created children or features the reference deleting took effect the change process will also affect other create features (up to topology level).
        /// This affected features will also be included in the <see cref="TemplateFeatureInformation"/>s collection if they are not subset of the specified feature collection.
        /// Features contained in the <paramref name="ignoreFeatures"/> collection are ignored (will then not create a template feature).
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> where the <see cref="Feature"/>s exists.</param>
        /// <param name="features">The <see cref="Feature"/>s to get the <see cref="TemplateFeatureInformation"/>s for.</param>
        /// <param name="withGeometry"><c>true</c> for getting also features that are from a feature class that has geometry, <c>false</c> otherwise.</param>
        /// <param name="filterTopologyFeatures"><c>true</c> for filtering the topology features, <c>false</c> otherwise</param>
        /// <param name="ignoreFeatures">A collection of <see cref="Feature"/>s that should not be included in the template.</param>
        /// <returns>A collection of <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. Additionally added
        /// linear geometry features are included in the collection. The <paramref name="ignoreFeatures"/> based features are not included if the are parents in
        /// hierarchical relations (WR - child reference breaking).</returns>
        [DelegationMethod]
        public static ICollection<TemplateFeatureInformation> GetFeaturesForTemplate(TBConnection connection, ICollection<Feature> features, bool withGeometry, bool filterTopologyFeatures, ICollection<Feature> ignoreFeatures)
        {
            // A null ignore list stays null, and the downstream null checks then treat it as
            // ignoring nothing. The FIDs are collected into a hash set so that the repeated
            // Contains lookups stay cheap.
            var fidsToIgnore = ignoreFeatures == null ? null : new Autodesk.Map.IM.Collections.Generic.HashSet<long>(ignoreFeatures.Count, EqualityComparers.Int64EqualityComparer.Instance);
            if (ignoreFeatures != null)
            {
                foreach (var feature in ignoreFeatures)
                {
                    fidsToIgnore.Put(feature.FID);
                }
            }
            return TemplateAdministration.GetFeaturesForTemplate(connection, features, withGeometry, filterTopologyFeatures, (ICollection<long>)fidsToIgnore);
        }

        /// <summary>
        /// Gets the <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. This method also gets all other
        /// <see cref="Feature"/>s that are necessary for linear geometry notations (these are at least all features
        /// whith a specific topology (configuration setting of the repository).
        /// If there are normally created children or features the reference deleting took effect the change process will also affect other create features (up to topology level).
        /// This affected features will also be included in the <see cref="TemplateFeatureInformation"/>s collection if they are not subset of the specified feature collection.
        /// Features whose FIDs are contained in the <paramref name="fidsToIgnore"/> collection are ignored (will then not create a template feature).
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> where the <see cref="Feature"/>s exists.</param>
        /// <param name="features">The <see cref="Feature"/>s to get the <see cref="TemplateFeatureInformation"/>s for.</param>
        /// <param name="withGeometry"><c>true</c> for getting also features that are from a feature class that has geometry, <c>false</c> otherwise.</param>
        /// <param name="filterTopologyFeatures"><c>true</c> for filtering the topology features, <c>false</c> otherwise</param>
        /// <param name="fidsToIgnore">A collection of FIDs of <see cref="Feature"/>s that should not be included in the template.</param>
        /// <returns>A collection of <see cref="TemplateFeatureInformation"/>s for the specified <see cref="Feature"/>s. Additionally added
        /// linear geometry features are included in the collection. The <paramref name="fidsToIgnore"/> based features are not included if the are parents in
        /// hierarchical relations (WR - child reference breaking).</returns>
        public static ICollection<TemplateFeatureInformation> GetFeaturesForTemplate(TBConnection connection, ICollection<Feature> features, bool withGeometry, bool filterTopologyFeatures, ICollection<long> fidsToIgnore)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }
            if (features == null)
            {
                throw new System.ArgumentNullException("features");
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> topologySupportFCs = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
            List<Feature> featuresList;

            // Support classes are only collected for topologies that are not stateful. When
            // filtering is off the set stays empty, and no feature is excluded for its class.
            if (filterTopologyFeatures)
            {
                foreach (Topology topology in connection.Topologies)
                {
                    // this version knows no stateful topology type (only Area and Logical), so every topology counts
                    {
                        foreach (var fClass in topology.SupportFeatureClasses)
                        {
                            topologySupportFCs.Add(fClass);
                        }
                    }
                }
            }

            featuresList = new List<Feature>();
            foreach (Feature feature in features)
            {
                // The filters are applied to the initial selection as well as to the children that
                // are discovered later.
                if (!topologySupportFCs.Contains(feature.FeatureClass))
                {
                    if (fidsToIgnore == null || !fidsToIgnore.Contains(feature.FID))
                    {
                        featuresList.Add(feature);
                    }
                }
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<Feature> childFeatures;
            // Repeat until a pass finds no new children, so grandchildren and deeper descendants
            // are collected as well. Each pass scans the whole grown list, not just the previous
            // pass's additions. The loop ends because a feature already in the list is never added
            // again.
            do
            {
                // Each pass skips features already in the list, topology support classes, ignored
                // FIDs and, without withGeometry, features that have geometry.
                childFeatures = GetFeaturesForTemplate(featuresList, withGeometry, topologySupportFCs, fidsToIgnore);
                featuresList.AddRange(childFeatures);
            }
            while (childFeatures.Count > 0);

            // Call OnGetFeaturesForTemplate() event for editing
            DocumentPlugIn docPlugIn = connection.GetTemplatePlugIn();
            if (docPlugIn != null)
            {
                // The plug-in receives the complete list, including discovered children, before
                // reference row identifiers are assigned, so any features it adds or removes still
                // get identifiers.
                docPlugIn.OnGetFeaturesForTemplate(featuresList, fidsToIgnore);
            }

            List<TemplateFeatureInformation> tfi = new List<TemplateFeatureInformation>();

            HashMap<FeatureClass, long> featureClassToFeatureCountInTemplate = new HashMap<FeatureClass, long>();
            List<ReferenceRow> newReferenceRows = new List<ReferenceRow>();
            foreach (Feature feature in featuresList)
            {
                long noOfFeaturesOfFC;
                if (!featureClassToFeatureCountInTemplate.TryGetValue(feature.FeatureClass, out noOfFeaturesOfFC))
                {
                    // The first feature of a class seeds its counter with the class's current
                    // reference row count. Later features of the same class continue from the
                    // cached value and do not query the count again.
                    noOfFeaturesOfFC = connection.ReferenceRows[feature.Table].Count;
                    featureClassToFeatureCountInTemplate.Add(feature.FeatureClass, noOfFeaturesOfFC);
                }
                string newReferenceRowId = string.Empty;


                // Keep counting up until the identifier is unused. With a class named Pipe holding
                // 3 reference rows, the counter starts at 3 and the first try is "Pipe_4"; if
                // "Pipe_4" already exists the next try is "Pipe_5". The counter is shared per
                // feature class across this call, so two features of the same class never receive
                // the same identifier.
                do
                {
                    ++featureClassToFeatureCountInTemplate[feature.FeatureClass];
                    newReferenceRowId = string.Format(CultureInfo.CurrentCulture, "{0}_{1}", feature.FeatureClass.Name, featureClassToFeatureCountInTemplate[feature.FeatureClass]);
                } while (connection.ReferenceRows.ExistsReferenceRow(feature.FeatureClass, newReferenceRowId));

                // All feature informations share one newReferenceRows list.
                tfi.Add(new TemplateFeatureInformation(feature, newReferenceRowId, newReferenceRows));
            }

            return tfi;
        }

        private static Autodesk.Map.IM.Collections.Generic.HashSet<Feature> GetFeaturesForTemplate(ICollection<Feature> features, bool withGeometry, Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> topologySupportFCs, ICollection<long> fidsToIgnore)
        {
            MultiHashMap<FeatureClass,Relation,List<Relation>> featuresWithParentAndChildRelation =
                GetRelations(features, false, true, withGeometry, false);

            Autodesk.Map.IM.Collections.Generic.HashSet<Feature> childFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<Feature>();

            foreach (Feature feature in features)
            {
                
                ICollection<Relation> childRelations;
                if (featuresWithParentAndChildRelation.TryGetValue(feature.FeatureClass, out childRelations))
                {
                    foreach (Relation relation in childRelations)
                    {
                        // The relation map is keyed by feature class and also holds relations
                        // where this class is the child, so only relations in which this feature
                        // is the parent are followed here.
                        if (!relation.RelationBetweenFeatureClasses || relation.ParentFeatureClass != feature.FeatureClass)
                        {
                            continue;
                        }
                        // The column name is put into the query text, while the parent key value
                        // is passed as a bound parameter.
                        string query = string.Format("{0} = :ParentValue", relation.ChildColumnName);
                        List<DataParameter> parameters = new List<DataParameter>(1);
                        parameters.Add(new DataParameter("ParentValue", feature.Attributes[relation.ParentColumnName].DbDataType, feature.Attributes[relation.ParentColumnName].Value, ParameterDirection.Input));
                        FeatureList optionalChildFeatures = relation.ChildFeatureClass.GetFeatures(query, parameters);
                        foreach (Feature childFeature in optionalChildFeatures)
                        {
                            if (!withGeometry && childFeature.Attributes.Geometry != null)
                                continue;
                            if (topologySupportFCs.Contains(childFeature.FeatureClass))
                                continue;

                            // i.E. exclude reference breaking also in this case
                            if (fidsToIgnore != null && fidsToIgnore.Contains(childFeature.FID))
                                continue; 

                            // Without this check the outer loop would never stop, because the same
                            // child would be returned on every pass.
                            if (features.Contains(childFeature))
                                continue; // yes -> it is already in the collection, don't add it again
                            // A child is only taken when every other parent it references is
                            // already in the collection. This keeps the template from referring to
                            // parents that are not part of it.
                            if (CheckChildFeatureForOtherParent(features, relation, childFeature))
                                childFeatures.Put(childFeature);
                        }
                    }
                }
            }

            return childFeatures;
        }

        /// <summary>
        /// Removes feature tracking from the specified template.
        /// </summary>
        /// <param name="template">The template to remove feature tracking from.</param>
        /// <param name="featureGroupList">The <see cref="Autodesk.Map.IM.Templates.Data.FeatureGroupList"/> to remove the feature tracking from.</param>
        public static void RemoveFeatureTracking(Template template, FeatureGroupList featureGroupList)
        {
            if (template == null)
            {
                throw new System.ArgumentNullException("template");
            }
            if (featureGroupList == null)
            {
                throw new System.ArgumentNullException("featureGroupList");
            }

            // remove all feature groups
            foreach (FeatureGroup featureGroup in featureGroupList[template])
            {
                featureGroupList.Remove(featureGroup);
            }

            // update the template
            template.EnableFeatureTracking = false;
            // Tracking is switched off before the template is saved, so the stored template
            // reflects the removed feature groups.
            template.Update();
        }

        private static bool CheckChildFeatureForOtherParent(ICollection<Feature> features, Relation rel, Feature childFeature)
        {
            // Only relations other than the one that led to this child are checked. A child whose
            // column for such a relation is DBNull has no parent there and does not block
            // inclusion.
            foreach (Relation childRelation in childFeature.FeatureClass.Connection.Relations[childFeature.FeatureClass.Name])
            {
                // DBNull in the child column means no parent through this relation, so it is
                // skipped.
                if (childRelation.RelationBetweenFeatureClasses && !childRelation.Equals(rel) &&
                    childRelation.ChildFeatureClass == childFeature.FeatureClass &&
                    childFeature.Attributes[childRelation.ChildColumnName].Value != System.DBNull.Value)
                {
                    Attribute childValue = childFeature.Attributes[childRelation.ChildColumnName];
                    List<DataParameter> parameters = new List<DataParameter>(1);
                    parameters.Add(new DataParameter("ChildValue", childValue.DbDataType, childValue.Value, ParameterDirection.Input));
                    FeatureList parentFeatures = childRelation.ParentFeatureClass.GetFeatures(childRelation.ParentColumnName + " = :ChildValue", parameters);
                    foreach (Feature parentFeature in parentFeatures)
                    {
                        // One parent outside the collection is enough to reject the child.
                        if (!features.Contains(parentFeature))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Retrieves the template relations (hierarchy relations between the provided <paramref name="templateFeatures"/>).
        /// </summary>
        /// <param name="templateFeatures">The <see cref="TemplateFeatureInformation"/>s to get the relations for.</param>
        /// <returns>The <see cref="TemplateRelationInformation"/>s for the specified <paramref name="templateFeatures"/>.</returns>
        public static ICollection<TemplateRelationInformation> GetTemplateRelations(ICollection<TemplateFeatureInformation> templateFeatures)
        {
            List<TemplateRelationInformation> templateRelations = new List<TemplateRelationInformation>();

            List<Feature> containedFeatures = new List<Feature>();
            MultiHashMap<FeatureClass, TemplateFeatureInformation, List<TemplateFeatureInformation>> tfisPerFC = new MultiHashMap<FeatureClass, TemplateFeatureInformation, List<TemplateFeatureInformation>>(ContainerManipulators.ListManipulator<TemplateFeatureInformation>.Instance);
            foreach (var tfi in templateFeatures)
            {
                tfisPerFC.AddValue(tfi.Feature.FeatureClass, tfi);
                containedFeatures.Add(tfi.Feature);
            }

            // Child relations only, with geometry allowed, and restricted to classes present among
            // the template features so that both ends of each relation can be matched.
            MultiHashMap<FeatureClass, Relation, List<Relation>> relMap = GetRelations(containedFeatures, false, true, true, true);

            foreach (var tfi in templateFeatures)
            {
                ICollection<Relation> fcRelations;
                if (!relMap.TryGetValue(tfi.Feature.FeatureClass, out fcRelations))
                    continue;

                foreach (Relation r in fcRelations)
                {
                    Attribute parentValue = tfi.Feature.Attributes[r.ParentColumnName];
                    // Indexing into the per-class map assumes the child class has entries.
                    // GetRelations was called with onlyUsedFeatureClasses set, so only relations
                    // whose child class is in the collection reach this point.
                    foreach (TemplateFeatureInformation childTFI in tfisPerFC[r.ChildFeatureClass])
                    {
                        // The child value's Equals is used, so a DBNull parent key matches
                        // children whose column is also DBNull.
                        if (childTFI.Feature.Attributes[r.ChildColumnName].Value.Equals(parentValue.Value))
                        {
                            TemplateRelationInformation tri = new TemplateRelationInformation(r, tfi, childTFI);
                            templateRelations.Add(tri);
                        }
                    }
                }
            }
            return templateRelations;
        }

        private static MultiHashMap<FeatureClass, Relation, List<Relation>> GetRelations(ICollection<Feature> features, bool parentFeatures, bool childFeatures, bool withGeometry, bool onlyUsedFeatureClasses)
        {
            MultiHashMap<FeatureClass, Relation, List<Relation>> relations = new MultiHashMap<FeatureClass, Relation, List<Relation>>(ContainerManipulators.ListManipulator<Relation>.Instance);
            MultiHashMap<FeatureClass, Feature, List<Feature>> featureClassToFeatures = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);

            foreach (Feature feature in features)
            {
                featureClassToFeatures.AddValue(feature.FeatureClass, feature);
            }

            foreach (FeatureClass usedFeatureClass in featureClassToFeatures.Keys)
            {
                TBConnection conn = usedFeatureClass.Connection;
                List<Relation> relevantRelations = conn.Relations[usedFeatureClass.Name];
                foreach (Relation relation in relevantRelations)
                {
                    // Relations that are not defined between feature classes are ignored.
                    if (!relation.RelationBetweenFeatureClasses)
                        continue; // relation with other formats (i.E. SQL definition or following enhancements)

                    // A self relation, where the parent and child class are the same, is only ever
                    // recorded as a child relation, because the child branch is checked first.
                    if (relation.ParentFeatureClass == usedFeatureClass && childFeatures)
                    {
                        // found child relation!
                        if ((withGeometry || null == relation.ChildFeatureClass.Attributes.Geometry)
                            && (!onlyUsedFeatureClasses || featureClassToFeatures.Keys.Contains(relation.ChildFeatureClass)))
                            relations.AddValue(usedFeatureClass, relation);
                    }
                    else if (relation.ChildFeatureClass == usedFeatureClass && parentFeatures)
                    {
                        // found parent relation!
                        if ((withGeometry || null == relation.ParentFeatureClass.Attributes.Geometry)
                            && (!onlyUsedFeatureClasses || featureClassToFeatures.Keys.Contains(relation.ParentFeatureClass)))
                            relations.AddValue(usedFeatureClass, relation);
                    }
                }
            }
            return relations;
        }
    }
}
