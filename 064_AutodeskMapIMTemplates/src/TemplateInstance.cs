using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// One placement of a template in the drawing: the features made from the template's features,
    /// and, for templates with feature tracking, the feature group that keeps them together with
    /// the placement (position, orientation, scale, mirroring).
    /// </summary>
    public class TemplateInstance
    {
        private readonly TBConnection connection;
        private readonly MapLogic map;
        private readonly long templateId;
        private FeatureGroup featureGroup;
        private readonly List<Feature> newCreatedFeatures = new List<Feature>();

        /// <summary>
        /// An instance of the template with the given id that is not placed yet; Insert places it.
        /// </summary>
        public TemplateInstance(TBConnection connection, MapLogic map, long templateId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
            this.map = map;
            this.templateId = templateId;
        }

        /// <summary>
        /// An instance of the template with the given id, on the connection and map of the document whose
        /// template plug-in places it.
        /// </summary>
        public TemplateInstance(DocumentPlugIn plugIn, long templateId)
            : this((plugIn ?? throw new ArgumentNullException("plugIn")).Document.Connection, plugIn.Document.Map, templateId)
        {
        }

        private TemplateInstance(TBConnection connection, MapLogic map, FeatureGroup featureGroup)
            : this(connection, map, featureGroup.TemplateID.GetValueOrDefault())
        {
            this.featureGroup = featureGroup;
        }

        /// <summary>
        /// The instance that a feature group keeps; null for no group.
        /// </summary>
        public static TemplateInstance GetTemplateInstance(TBConnection connection, MapLogic map, FeatureGroup featureGroup)
        {
            if (featureGroup == null)
                return null;
            return new TemplateInstance(connection, map, featureGroup);
        }

        /// <summary>
        /// The template this instance is made from.
        /// </summary>
        public Template Template
        {
            get { return connection.Templates[templateId]; }
        }

        /// <summary>
        /// The feature group of the instance: null before Insert and for templates without feature tracking.
        /// </summary>
        public FeatureGroup FeatureGroup
        {
            get { return featureGroup; }
        }

        /// <summary>
        /// The features the last Insert made, in the order of the template's features.
        /// </summary>
        public IList<Feature> NewCreatedFeatures
        {
            get { return newCreatedFeatures; }
        }

        /// <summary>
        /// Places the template with its reference point at the point, turned by the orientation.
        /// </summary>
        public void Insert(Point point, MathOrientation orientation)
        {
            Insert(GeometryTransformation.ToFeatureGeometry(point, orientation));
        }

        /// <summary>
        /// Makes a feature for each template feature to be instantiated: its reference row's values,
        /// its relative geometry and orientation carried by the transformation. Then sets the
        /// relations of the template between the new features and, with feature tracking, stores the
        /// feature group with the placement.
        /// </summary>
        public void Insert(GeometryTransformation transformation)
        {
            if (transformation == null)
                throw new ArgumentNullException("transformation");
            Template template = Template;
            if (template == null)
                throw new TemplateNotFoundException(templateId);

            MeasuringUnit angleUnit = connection.GetUnit(MeasuringUnitType.Angle);
            newCreatedFeatures.Clear();
            var byTemplateFeature = new Dictionary<long, Feature>();
            foreach (TemplateFeature templateFeature in template.Features)
            {
                if (!templateFeature.Instantiate)
                    continue;
                Feature feature = CreateFeature(template, templateFeature, transformation, angleUnit);
                byTemplateFeature[templateFeature.ID] = feature;
                newCreatedFeatures.Add(feature);
            }

            SetRelations(template, byTemplateFeature);

            if (template.EnableFeatureTracking)
            {
                var group = new FeatureGroup();
                group.TemplateID = templateId;
                transformation.RecalculateFeatureGroupValues(new GeometryTransformation(new PlaneGeometry.AffineTransformation()), group, angleUnit);
                foreach (KeyValuePair<long, Feature> created in byTemplateFeature)
                    group.Features.Add(new FeatureGroupFeature(created.Value, created.Key));
                GetFeatureGroupList().Add(group);
                featureGroup = group;
            }
        }

        /// <summary>
        /// Makes the feature of one template feature that the placement left out (not to be
        /// instantiated then) at the group's placement, sets the template's relations between it
        /// and the group's features, and adds it to the group.
        /// </summary>
        public void InstantiateFeature(TemplateFeature templateFeature)
        {
            if (templateFeature == null)
                throw new ArgumentNullException("templateFeature");
            if (featureGroup == null)
                throw new InvalidOperationException();
            Template template = Template;
            if (template == null)
                throw new TemplateNotFoundException(templateId);
            MeasuringUnit angleUnit = connection.GetUnit(MeasuringUnitType.Angle);
            GeometryTransformation placement = GeometryTransformation.FromFeatureGroup(featureGroup, angleUnit);
            if (placement == null)
                throw new InvalidOperationException();

            Feature feature = CreateFeature(template, templateFeature, placement, angleUnit);
            var byTemplateFeature = new Dictionary<long, Feature>();
            byTemplateFeature[templateFeature.ID] = feature;
            var related = new HashSet<long>();
            foreach (TemplateRelation templateRelation in template.Relations)
            {
                if (templateRelation.ParentFeatureID == templateFeature.ID)
                    related.Add(templateRelation.ChildFeatureID);
                else if (templateRelation.ChildFeatureID == templateFeature.ID)
                    related.Add(templateRelation.ParentFeatureID);
            }
            foreach (FeatureGroupFeature member in featureGroup.Features)
            {
                if (!member.TemplateFeatureId.HasValue || !related.Contains(member.TemplateFeatureId.Value))
                    continue;
                FeatureClass featureClass = connection.FeatureClasses[member.FeatureClassId];
                Feature memberFeature = featureClass == null ? null : featureClass.GetFeature(member.FeatureFid);
                if (memberFeature != null)
                    byTemplateFeature[member.TemplateFeatureId.Value] = memberFeature;
            }
            SetRelations(template, byTemplateFeature);

            featureGroup.Features.Add(new FeatureGroupFeature(feature, templateFeature.ID));
        }

        /// <summary>
        /// Inserts the feature of a template feature: its reference row's values, its relative
        /// geometry and orientation carried by the transformation.
        /// </summary>
        private Feature CreateFeature(Template template, TemplateFeature templateFeature, GeometryTransformation transformation, MeasuringUnit angleUnit)
        {
            FeatureClass featureClass = connection.FeatureClasses[templateFeature.FeatureClassID];
            if (featureClass == null)
                throw new FeatureClassInTemplateNotFoundException(template);

            Feature feature = featureClass.CreateFeature();
            if (templateFeature.ReferenceRecordID.HasValue)
                FindReferenceRow(template, featureClass, templateFeature.ReferenceRecordID.Value).SetReferenceAttributes(feature);
            if (templateFeature.RelativeGeometry != null)
                feature.Geometry = transformation.Transform(templateFeature.RelativeGeometry);
            Autodesk.Map.IM.Data.Attribute orientation = feature.Attributes[AttributeNames.ATTR_ORIENTATION];
            if (templateFeature.RelativeOrientation.HasValue && orientation != null)
                orientation.Value = transformation.TransformOrientation(templateFeature.RelativeOrientation.Value, angleUnit);

            featureClass.InsertFeature(ref feature);
            return feature;
        }

        /// <summary>
        /// Sets the template's relations between the features made from its template features.
        /// </summary>
        private void SetRelations(Template template, IDictionary<long, Feature> byTemplateFeature)
        {
            foreach (TemplateRelation templateRelation in template.Relations)
            {
                Feature parent, child;
                if (!byTemplateFeature.TryGetValue(templateRelation.ParentFeatureID, out parent)
                    || !byTemplateFeature.TryGetValue(templateRelation.ChildFeatureID, out child))
                    continue;
                Relation relation = connection.Relations[templateRelation.RelationID];
                if (relation == null)
                    throw new RelationInTemplateNotFoundException(template);
                string parentColumn = string.IsNullOrEmpty(relation.ParentColumnName) ? "FID" : relation.ParentColumnName;
                child.Attributes[relation.ChildColumnName].Value = parent.Attributes[parentColumn].Value;
                child.FeatureClass.UpdateFeature(ref child);
            }
        }

        private ReferenceRow FindReferenceRow(Template template, FeatureClass featureClass, long id)
        {
            foreach (ReferenceRow row in connection.ReferenceRows[featureClass])
            {
                if (row.ID == id)
                    return row;
            }
            throw new ReferenceRowInTemplateNotFoundException(template, id);
        }

        /// <summary>
        /// The placement the feature group keeps, as a transformation from the template's relative
        /// geometry into the drawing; null where the group lacks a value.
        /// </summary>
        public GeometryTransformation CalculateGeometryTransformation()
        {
            if (featureGroup == null)
                throw new InvalidOperationException();
            return GeometryTransformation.FromFeatureGroup(featureGroup, connection.GetUnit(MeasuringUnitType.Angle));
        }

        /// <summary>
        /// Moves every feature of the group by the transformation, but those whose ids are protected
        /// (already moved, or moved by another operation), and stores the new placement.
        /// </summary>
        public void Transform(GeometryTransformation transformation, ICollection<long> protect)
        {
            if (featureGroup == null)
                throw new InvalidOperationException();
            MeasuringUnit angleUnit = connection.GetUnit(MeasuringUnitType.Angle);
            foreach (FeatureGroupFeature member in featureGroup.Features)
            {
                if (protect != null && protect.Contains(member.FeatureFid))
                    continue;
                FeatureClass featureClass = connection.FeatureClasses[member.FeatureClassId];
                Feature feature = featureClass == null ? null : featureClass.GetFeature(member.FeatureFid);
                if (feature == null)
                    continue;
                if (feature.Geometry != null)
                    feature.Geometry = transformation.Transform(feature.Geometry);
                Autodesk.Map.IM.Data.Attribute orientation = feature.Attributes[AttributeNames.ATTR_ORIENTATION];
                if (orientation != null && !orientation.IsDBNull)
                    orientation.Value = transformation.TransformOrientation(orientation.ValueDouble, angleUnit);
                featureClass.UpdateFeature(ref feature);
            }

            GeometryTransformation placement = GeometryTransformation.FromFeatureGroup(featureGroup, angleUnit);
            if (placement != null)
            {
                transformation.RecalculateFeatureGroupValues(placement, featureGroup, angleUnit);
                featureGroup.Update();
            }
        }

        /// <summary>
        /// Scales the instance by the factor about its reference point.
        /// </summary>
        public void Scale(double scaleFactor, ICollection<long> protect)
        {
            if (featureGroup == null || featureGroup.Geom == null)
                throw new InvalidOperationException();
            Transform(GeometryTransformation.Scale(featureGroup.Geom, scaleFactor), protect);
        }

        /// <summary>
        /// Mirrors the instance at the line through the two points.
        /// </summary>
        public void MirrorAt(Point p, Point q, ICollection<long> protect)
        {
            Transform(GeometryTransformation.Mirror(p, q), protect);
        }

        /// <summary>
        /// Removes the instance's bookkeeping, the feature group; its features stay.
        /// </summary>
        public void Delete()
        {
            if (featureGroup == null)
                return;
            GetFeatureGroupList().Remove(featureGroup);
            featureGroup = null;
        }

        /// <summary>
        /// Deletes the features of the group, but those whose ids are kept (deleted already, or
        /// protected), then the group.
        /// </summary>
        public void Delete(ICollection<long> keep)
        {
            if (featureGroup == null)
                return;
            var members = new List<FeatureGroupFeature>(featureGroup.Features);
            foreach (FeatureGroupFeature member in members)
            {
                if (keep != null && keep.Contains(member.FeatureFid))
                    continue;
                FeatureClass featureClass = connection.FeatureClasses[member.FeatureClassId];
                if (featureClass != null)
                    featureClass.DeleteFeature(member.FeatureFid);
            }
            Delete();
        }

        /// <summary>
        /// The connection's feature group list, kept under the connection's user tags as the
        /// template plug-in keeps it.
        /// </summary>
        private FeatureGroupList GetFeatureGroupList()
        {
            FeatureGroupList list;
            if (featureGroup != null && featureGroup.Collection is FeatureGroupList)
                return (FeatureGroupList)featureGroup.Collection;
            if (!connection.UserTags.TryGetValue(new UserTagKey(typeof(FeatureGroupList)), out list) || list == null)
            {
                list = new FeatureGroupList(connection);
                connection.UserTags.Remove(new UserTagKey(typeof(FeatureGroupList)));
                connection.UserTags.Add(new UserTagKey(typeof(FeatureGroupList)), list, true);
            }
            return list;
        }
    }
}
