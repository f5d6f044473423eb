/*
 * Compact in-memory form of a TopologyFeature used during initialization, which also serves as a
 * 3D bounding box keyed by FID. The constructor stores the FID and definition and copies every
 * other attribute value except geometry into an array. Subclasses keep the geometry in their own
 * form and supply Geometry and the min/max coordinates. Unpacked rebuilds a TopologyFeature by
 * putting FID and geometry back at their definition indices, and Create picks the subclass from
 * the geometry type. Links holds the links attached through AddLink and RemoveLink, and equality
 * and hashing use only the FID.
 */
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    public abstract class PackedFeature : BoundingBox3D<long>
    {
        private readonly long fid;
        private readonly TopologyFeatureDefinition definition;
        private readonly object[] additionalAttributes;
        /// <summary>
        /// Typed as object because it is created and changed only through DynamicManipulator with
        /// reference equality on links; AddLink and RemoveLink pass it by ref, which lets the
        /// manipulator replace the container.
        /// </summary>
        private object links;

        internal PackedFeature(OnlineMode.TopologyFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            definition = feature.Definition;
            int fidIndex = definition.FidIndex;
            // A FID column is required; a geometry column is optional.
            if (fidIndex < 0)
            {
                throw new ArgumentException();
            }
            fid = feature.Fid;
            int geomIndex = definition.GeomIndex;
            // Example: five attributes with geometry leave three packed values, and without
            // geometry (GeomIndex below 0) they leave four. When the count is 0, the array stays
            // null.
            int attributeCount = feature.Definition.AttributeCount - (geomIndex < 0 ? 1 : 2);
            
            if (attributeCount > 0)
            {
                additionalAttributes = new object[attributeCount];
                int i = 0;
                int j = 0;
                using (IEnumerator<KeyValuePair<string, object>> enumer = feature.Attributes())
                {
                    while (enumer.MoveNext())
                    {
                        // i counts positions in the feature's attribute enumeration and j counts
                        // positions in the packed array; the positions at the FID and geometry
                        // indices are skipped.
                        if (i != fidIndex && i != geomIndex)
                        {
                            additionalAttributes[j++] = enumer.Current.Value;
                        }
                        i++;
                    }
                }
            }

            links = ContainerManipulators.DynamicManipulator<Link>.Instance.CreateContainer(EqualityComparers.ReferenceEqualityComparer<Link>.Instance);
        }

        public long Fid
        {
            get
            {
                return fid;
            }
        }

        public TopologyFeatureDefinition Definition
        {
            get
            {
                return definition;
            }
        }

        /// <summary>
        /// Returned read-only, so changes go through AddLink and RemoveLink; the internal setter
        /// replaces the whole container with a new one filled from the given collection.
        /// </summary>
        public System.Collections.Generic.ICollection<Link> Links
        {
            get
            {
                return ContainerManipulators.DynamicManipulator<Link>.Instance.GetReadOnlyCollection(links);
            }
            internal set
            {
                links = ContainerManipulators.DynamicManipulator<Link>.Instance.CreateContainer(EqualityComparers.ReferenceEqualityComparer<Link>.Instance, value);
            }
        }

        public OnlineMode.TopologyFeature Unpacked()
        {
            int fidIndex = definition.FidIndex;
            int geomIndex = definition.GeomIndex;

            // The slot count is rebuilt from the packed array: the packed values plus the FID,
            // plus one more when the definition has a geometry column. Example: three packed
            // values, FidIndex 0 and GeomIndex 1 give five slots: FID, geometry, then the three
            // values in their original order.
            int totalNumberOfAttributes = (additionalAttributes == null ? 1 : additionalAttributes.Length + 1);
            if (geomIndex >= 0)
            {
                totalNumberOfAttributes++;
            }
            object[] atts = new object[totalNumberOfAttributes];
            int k = 0;
            for (int i = 0; i < totalNumberOfAttributes; i++)
            {
                if (i == fidIndex)
                {
                    atts[i] = fid;
                }
                else if (i == geomIndex)
                {
                    // Geometry is recreated by the subclass on each unpack rather than stored.
                    atts[i] = Geometry;
                }
                else
                {
                    atts[i] = additionalAttributes[k++];
                }
            }
            return new OnlineMode.TopologyFeature(definition, atts);
        }

        internal void AddLink(Link link)
        {
            // A link is accepted only if this feature is its From or To end; when Put returns
            // false, as for a link already held, ArgumentOutOfRangeException is thrown.
            if (link.From != this && link.To != this)
            {
                throw new ArgumentException("Link must start or end here.");
            }
            if (!ContainerManipulators.DynamicManipulator<Link>.Instance.Put(ref links, link, EqualityComparers.ReferenceEqualityComparer<Link>.Instance))
            {
                throw new ArgumentOutOfRangeException("link");
            }
        }

        internal void RemoveLink(Link link)
        {
            // Removing a link that is not held throws ArgumentOutOfRangeException.
            if (!ContainerManipulators.DynamicManipulator<Link>.Instance.Remove(ref links, link, EqualityComparers.ReferenceEqualityComparer<Link>.Instance))
            {
                throw new ArgumentOutOfRangeException("link");
            }
        }

        public SpatialFeature CreateSpatialFeature()
        {
            // Unpacks first, so the spatial feature gets a freshly built geometry.
            return SpatialFeature.Create(Unpacked());
        }

        public abstract Autodesk.Map.IM.Graphic.Geometry Geometry { get; }

        #region BoundingBox3D<long> Members

        public override Autodesk.Map.IM.SpaceGeometry.Point3D MinPoint
        {
            get
            {
                return new Autodesk.Map.IM.SpaceGeometry.Point3D(MinX, MinY, MinZ);
            }
        }

        public override Autodesk.Map.IM.SpaceGeometry.Point3D MaxPoint
        {
            get
            {
                return new Autodesk.Map.IM.SpaceGeometry.Point3D(MaxX, MaxY, MaxZ);
            }
        }

        public override Autodesk.Map.IM.SpaceGeometry.Point3D Center
        {
            get { return MinPoint.CentralPoint(MaxPoint); }
        }

        /// <summary>
        /// Height is the Y extent and Depth the Z extent; the 2D subclasses fix MinZ and MaxZ at 0,
        /// so their Depth is 0.
        /// </summary>
        public override double Height
        {
            get { return MaxY - MinY; }
        }

        public override double Width
        {
            get { return MaxX - MinX; }
        }

        public override double Depth
        {
            get { return MaxZ - MinZ; }
        }

        public override long BoundedObject
        {
            get { return Fid; }
        }

        #endregion

        /// <summary>
        /// Null geometry, polygons, multi-geometries, collections and line strings that are empty
        /// or fail conversion all become PackedAttributeFeature. Points and valid line strings get
        /// the 2D class when the definition's Dimension is 2 and the 3D class for any other value.
        /// Any other geometry type throws NotImplementedException.
        /// </summary>
        internal static PackedFeature Create(OnlineMode.TopologyFeature feature)
        {
            Autodesk.Map.IM.Graphic.Geometry geometry = feature.Geometry;
            if (geometry == null)
            {
                return new PackedAttributeFeature(feature);
            }
            else if (geometry is Autodesk.Map.IM.Graphic.SimpleGeometry)
            {
                if (geometry is Autodesk.Map.IM.Graphic.Point)
                {
                    if (feature.Definition.Dimension == 2)
                    {
                        return new PackedPointFeature(feature, ((Autodesk.Map.IM.Graphic.Point)geometry).ToPoint2D());
                    }
                    else
                    {
                        return new PackedPoint3DFeature(feature, ((Autodesk.Map.IM.Graphic.Point)geometry).ToPoint3D());
                    }
                }
                else if (geometry is Autodesk.Map.IM.Graphic.Polygon)
                {
                    return new PackedAttributeFeature(feature);
                }
                else if (geometry is Autodesk.Map.IM.Graphic.LineString)
                {
                    Autodesk.Map.IM.Graphic.LineString lineString = geometry as Autodesk.Map.IM.Graphic.LineString;

                    try
                    {
                        if (feature.Definition.Dimension == 2)
                        {
                            Line2D line = lineString.ToLine2D();
                            // A line with no points is not packed as a line and falls through to
                            // the attribute-only form.
                            if (line.Count != 0)
                            {
                                return new PackedLineFeature(feature, lineString.ToLine2D());
                            }
                        }
                        else
                        {
                            Line3D line = lineString.ToLine3D();                            
                            if (line.Count != 0)
                            {
                                return new PackedLine3DFeature(feature, lineString.ToLine3D());
                            }
                        }
                    }
                    catch (Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException)
                    {
                        // Nothing to do here, will return packed attribute at end.
                    }
                    return new PackedAttributeFeature(feature);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            else if (geometry is Autodesk.Map.IM.Graphic.MultiPoint)
            {
                return new PackedAttributeFeature(feature);
            }
            else if (geometry is Autodesk.Map.IM.Graphic.MultiLineString)
            {
                return new PackedAttributeFeature(feature);
            }
            else if (geometry is Autodesk.Map.IM.Graphic.MultiPolygon)
            {
                return new PackedAttributeFeature(feature);
            }
            else if (geometry is Autodesk.Map.IM.Graphic.Collection)
            {
                return new PackedAttributeFeature(feature);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public override bool Equals(object obj)
        {
            // Two packed features are equal when their FIDs match, whatever their subclass or
            // attribute values.
            PackedFeature packedFeature = obj as PackedFeature;
            if (packedFeature != null)
                return (packedFeature.fid == fid);
            else
                return false;
        }

        public override int GetHashCode()
        {
            return fid.GetHashCode();
        }
    }
}
