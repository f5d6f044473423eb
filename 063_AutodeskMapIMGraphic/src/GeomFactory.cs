using System.Collections.Generic;
using System.Linq;
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// Authoring class for Geometry writing
    /// </summary>
    public abstract class GeomFactory
    {
        /// <summary>
        /// Built once when the type is initialised. Its empty DatabaseType and GeometryType match
        /// the rule in TryGetInstance that a null or empty database type means the default.
        /// </summary>
        private static readonly GeomFactory DefaultFactory = new DefaultGeomFactory();
        /// <summary>
        /// Null until the first plug-in registers. It is only ever replaced as a whole by Register
        /// and never changed in place, so a reader that takes one reference sees a consistent
        /// snapshot.
        /// </summary>
        private static BTree<string, BTree<string, GeomFactory>> RegisteredFactories = null;

        /// <summary>
        /// Database Type This GeomFactory is made for
        /// </summary>
        public abstract string DatabaseType { get; }

        /// <summary>
        /// Geometry Type this GeomFactory is made for
        /// </summary>
        public abstract string GeometryType { get; }

        /// <summary>
        /// Called from Connection to when a Datbase Values is made
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <param name="numberOfDimensions"></param>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public abstract DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry);

        /// <summary>
        /// Builds a point geometry from a 2D point
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point BuildGeometry(Autodesk.Map.IM.PlaneGeometry.Point2D p)
        {
            // No Z is passed, so the point comes out two-dimensional.
            return new Point(p.X, p.Y);
        }

        /// <summary>
        /// Builds a point geometry from a 3d point
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point BuildGeometry(Autodesk.Map.IM.SpaceGeometry.Point3D p)
        {
            return new Point(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Builds a point geometry from a 3d point
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point BuildGeometry(Autodesk.Map.IM.SpaceGeometry.Point3D p, [NotNull]Tolerance tol)
        {
            // The tolerance is checked before rounding, so a null tolerance throws without
            // touching p.
            if (tol == null) throw new ArgumentNullException("tol");
            // Rounding happens before the point is built, so the stored coordinates are the
            // rounded ones.
            p.RoundTo(tol);
            return BuildGeometry(p);
        }

        /// <summary>
        /// Builds a point geometry from a 2D point
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point BuildGeometry(Autodesk.Map.IM.PlaneGeometry.Point2D p, [NotNull]Tolerance tol)
        {
            if (tol == null) throw new ArgumentNullException("tol");
            p.RoundTo(tol);
            return BuildGeometry(p);
        }

        /// <summary>
        /// Builds a linestring geometry from a 2D Line
        /// </summary>
        /// <param name="line">The 2D Line or null</param>
        /// <returns>The LineString or null</returns>
        [CanBeNull]
        public LineString BuildGeometry([CanBeNull]Line2D line)
        {
            // Both null and an empty line give null rather than an empty LineString.
            if (line == null || line.Count == 0)
            {
                return null;
            }

            // Each segment adds its start point, and only the final segment adds its end. The end
            // of every earlier segment is stood in for by the start of the next one. Example:
            // line, arc, line gives five points: Straight, ArcBegin, ArcMidpoint, ArcEnd,
            // Straight.
            var linePoints = new List<LinePoint>();

            var lastSegment = (LineSegment2D)null;

            for (int i = 0, count = line.Count; i < count; ++i)
            {
                LineSegment2D currentSegment = line[i];

                switch (currentSegment.SegmentType)
                {
                    case SegmentType.StraightSegment:

                        // A straight segment that follows an arc starts where the arc ends, so
                        // that point is tagged ArcEnd and closes the arc.
                        if (lastSegment != null && lastSegment.SegmentType == SegmentType.ArcSegment)
                        {
                            linePoints.Add(new LinePoint(currentSegment.Start.X,
                                              currentSegment.Start.Y,
                                              Interpretations.ArcEnd));
                        }
                        else
                        {
                            linePoints.Add(new LinePoint(currentSegment.Start.X,
                                                         currentSegment.Start.Y,
                                                         Interpretations.Straight));
                        }

                        break;

                    case SegmentType.ArcSegment:

                        var arc = (ArcSegment2D)currentSegment;

                        // An arc adds only its start and midpoint here. Its end is added by the
                        // following segment's start, or by the closing step after the loop.
                        linePoints.Add(new LinePoint(arc.Start.X,
                                                     arc.Start.Y,
                                                     Interpretations.ArcBegin));
                        linePoints.Add(new LinePoint(arc.ArcMid.X,
                                                     arc.ArcMid.Y,
                                                     Interpretations.ArcMidpoint));

                        break;

                    default:

                        // Only straight and arc segments are supported. Any other segment type
                        // stops the conversion instead of dropping points.
                        throw new NotImplementedException();
                }

                lastSegment = currentSegment;
            }

            // The line is never empty at this point, so lastSegment is always set. Its end point
            // is what closes the point list.
            if (lastSegment != null)
            {
                switch (lastSegment.SegmentType)
                {
                    case SegmentType.StraightSegment:

                        linePoints.Add(new LinePoint(lastSegment.End.X,
                                                     lastSegment.End.Y,
                                                     Interpretations.Straight));

                        break;

                    case SegmentType.ArcSegment:

                        // When the line finishes on an arc, its end point closes that arc.
                        linePoints.Add(new LinePoint(lastSegment.End.X,
                                                     lastSegment.End.Y,
                                                     Interpretations.ArcEnd));

                        break;

                    default:

                        throw new NotImplementedException();
                }
            }

            return new LineString(linePoints);
        }

        /// <summary>
        /// Builds a linestring geometry from a 3D line
        /// </summary>
        /// <param name="line">The 3D Line or null</param>
        /// <returns>The LineString or null</returns>
        [CanBeNull]
        public LineString BuildGeometry([CanBeNull]Autodesk.Map.IM.SpaceGeometry.Line3D line)
        {
            if (line == null || line.Count == 0)
            {
                return null;
            }

            var linePoints = new List<LinePoint>();

            // A 3D line has no arcs, so every point takes the three-coordinate form. Example:
            // three segments give four points.
            for (int i = 0; i < line.Count; i++)
            {
                linePoints.Add(new LinePoint(line[i].Start.X,
                                             line[i].Start.Y,
                                             line[i].Start.Z));

                if (i == line.Count - 1)
                {
                    linePoints.Add(new LinePoint(line[i].End.X,
                                                 line[i].End.Y,
                                                 line[i].End.Z));
                }
            }
            
            return new LineString(linePoints);
        }

        /// <summary>
        /// Builds a linestring geometry from a 2D Line
        /// </summary>
        /// <param name="line">The 2D Line or null</param>
        /// <returns>The LineString or null</returns>
        [CanBeNull]
        public LineString BuildGeometry([CanBeNull]Line2D line, [NotNull]Tolerance tol)
        {
            // The tolerance is checked first, so a null tolerance throws even when the line is
            // null.
            if (tol == null) throw new ArgumentNullException("tol");
            if (line == null || line.Count == 0)
            {
                return null;
            }
            // The rounded line replaces only the local reference. The caller's line keeps its
            // original coordinates.
            line = line.GetRounded(tol);
            return BuildGeometry(line);
        }

        /// <summary>
        /// Builds a linestring geometry from a 3D line
        /// </summary>
        /// <param name="line">The 3D Line or null</param>
        /// <returns>The LineString or null</returns>
        [CanBeNull]
        public LineString BuildGeometry([CanBeNull]Autodesk.Map.IM.SpaceGeometry.Line3D line, [NotNull]Tolerance tol)
        {
            if (tol == null) throw new ArgumentNullException("tol");
            if (line == null || line.Count == 0)
            {
                return null;
            }
            // Rounding is applied to the whole line before the points are taken, so the start and
            // end points come from the rounded segments.
            line = line.GetRounded(tol);
            return BuildGeometry(line);}

        /// <summary>
        /// Builds a polygon geometry from a 2D polygon
        /// </summary>
        /// <param name="polygon">The 2D polygon or null</param>
        /// <returns>The polygon</returns>
        [CanBeNull]
        public Polygon BuildGeometry([CanBeNull]Polygon2D polygon)
        {
            if (polygon == null)
            {
                return null;
            }

            // Build outer ring
            var resultPolygon = new Polygon(BuildGeometry(polygon.OuterRing));

            // Build inner rings
            for (int i = 0, innerRingCount = polygon.InnerRingCount; i < innerRingCount; ++i)
            {
                // Each inner ring becomes its own Polygon before it is attached as a hole. The
                // holes keep the order of GetInnerRing.
                Polygon innerPolygon = new Polygon(BuildGeometry(polygon.GetInnerRing(i)));
                resultPolygon.AddHoleUnsafe(innerPolygon);
            }

            return resultPolygon;
        }

        /// <summary>
        /// Builds a polygon geometry from a 3D polygon
        /// </summary>
        /// <param name="polygon">The 3D polygon or null</param>
        /// <returns>The polygon</returns>
        [CanBeNull]
        public Polygon BuildGeometry([CanBeNull]Autodesk.Map.IM.SpaceGeometry.Polygon3D polygon)
        {
            if (polygon == null)
            {
                return null;
            }

            // Build outer ring
            var resultPolygon = new Polygon(BuildGeometry(polygon.OuterRing));

            // Build inner rings
            for (int i = 0, innerRingCount = polygon.InnerRingCount; i < innerRingCount; ++i)
            {
                Polygon innerPolygon = new Polygon(BuildGeometry(polygon.GetInnerRing(i)));
                resultPolygon.AddHoleUnsafe(innerPolygon);
            }

            return resultPolygon;
        }

        /// <summary>
        /// Builds a polygon geometry from a 2D polygon
        /// </summary>
        /// <param name="polygon">The 2D polygon or null</param>
        /// <returns>The polygon</returns>
        [CanBeNull]
        public Polygon BuildGeometry([CanBeNull]Polygon2D polygon, [NotNull]Tolerance tol)
        {
            if (tol == null) throw new ArgumentNullException("tol");
            if (polygon == null)
            {
                return null;
            }

            // Build outer ring
            var resultPolygon = new Polygon(BuildGeometry(polygon.OuterRing, tol));

            // Build inner rings
            for (int i = 0, innerRingCount = polygon.InnerRingCount; i < innerRingCount; ++i)
            {
                // Every ring is rounded with the same tolerance as the outer ring, so shared
                // coordinates round the same way.
                Polygon innerPolygon = new Polygon(BuildGeometry(polygon.GetInnerRing(i), tol));
                resultPolygon.AddHoleUnsafe(innerPolygon);
            }

            return resultPolygon;
        }

        /// <summary>
        /// Builds a polygon geometry from a 3D polygon
        /// </summary>
        /// <param name="polygon">The 3D polygon or null</param>
        /// <returns>The polygon</returns>
        [CanBeNull]
        public Polygon BuildGeometry([CanBeNull]Autodesk.Map.IM.SpaceGeometry.Polygon3D polygon, [NotNull]Tolerance tol)
        {
            if (tol == null) throw new ArgumentNullException("tol");
            if (polygon == null)
            {
                return null;
            }

            // Build outer ring
            var resultPolygon = new Polygon(BuildGeometry(polygon.OuterRing, tol));

            // Build inner rings
            for (int i = 0, innerRingCount = polygon.InnerRingCount; i < innerRingCount; ++i)
            {
                Polygon innerPolygon = new Polygon(BuildGeometry(polygon.GetInnerRing(i), tol));
                resultPolygon.AddHoleUnsafe(innerPolygon);
            }

            return resultPolygon;
        }

        /// <summary>
        /// The one and only default factory
        /// </summary>
        public static GeomFactory Default { get { return DefaultFactory; } }

        /// <summary>
        /// The protected register call (to make sure plugins don't screw eachother)
        /// </summary>
        /// <param name="definition"></param>
        [PlugInInit]
        protected virtual void Register(PlugInDefinition definition)
        {
            // Lock-free copy-on-write registration. A fresh register is built from the current
            // snapshot and published only if no other registration replaced it in the meantime.
            // Otherwise the loop starts over from the newer snapshot.
            BTree<string, BTree<string, GeomFactory>> originalFactoryRegister;
            BTree<string, BTree<string, GeomFactory>> factoryRegister;
            do
            {
                originalFactoryRegister = RegisteredFactories;
                // Keys compare ordinally, so database and geometry types are matched
                // case-sensitively.
                factoryRegister = new BTree<string, BTree<string, GeomFactory>>(StringComparer.Ordinal);

                // Copy the registered factories into the new register
                if (originalFactoryRegister != null)
                {
                    foreach (var p in originalFactoryRegister)
                    {
                        // The inner trees are cloned as well, so adding to them never alters the
                        // snapshot that readers may still hold.
                        factoryRegister.Add(p.Key, p.Value.Clone());
                    }
                }
                
                BTree<string, GeomFactory> geomTypeFactoryRegister;
                if (!factoryRegister.TryGetValue(DatabaseType, out geomTypeFactoryRegister))
                {
                    geomTypeFactoryRegister = new BTree<string, GeomFactory>(StringComparer.Ordinal);
                    factoryRegister.Add(DatabaseType, geomTypeFactoryRegister);
                }

                // When Put reports false, the method returns before publishing. The shared
                // register is left exactly as it was.
                if (!geomTypeFactoryRegister.Put(GeometryType, this))
                {
                    // This plugin has already registered a connection for this type
                    return;
                }
            } while (originalFactoryRegister != System.Threading.Interlocked.CompareExchange(ref RegisteredFactories, factoryRegister, originalFactoryRegister));
        }

        /// <summary>
        /// Called To Aquire an Instance of the desired Geom Factory
        /// Use TryGetInstance to check if the Element exists
        /// </summary>
        /// <param name="databaseType">Empty or null to get the DefaultDatabase</param>
        /// <param name="geometryType">if databaseType null then ignored</param>
        /// <returns>the instance</returns>
        [DelegationMethod]
        public static GeomFactory GetInstance(string databaseType, string geometryType)
        {
            GeomFactory result;
            if (TryGetInstance(databaseType, geometryType, out result))
            {
                return result;
            }

            // The same exception is thrown whether the database type or the geometry type is
            // unknown.
            throw new ArgumentOutOfRangeException("geometryType");
        }

        /// <summary>
        /// Called To Aquire an Instance of the desired Geom Factory
        /// </summary>
        /// <param name="databaseType">Empty or null to get the DefaultDatabase</param>
        /// <param name="geometryType">if databaseType null then ignored</param>
        /// <param name="instance">the outputted instance or null</param>
        /// <returns>true if successful</returns>
        public static bool TryGetInstance(string databaseType, string geometryType, out GeomFactory instance)
        {
            // empty string or null is the default
            if (string.IsNullOrEmpty(databaseType))
            {
                instance = Default;
                return true;
            }

            // we need plugins for this
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.Graphic);

            // Does the factory exists
            BTree<string, GeomFactory> geometriesForDatabase;
            if (RegisteredFactories != null &&
                RegisteredFactories.TryGetValue(databaseType, out geometriesForDatabase))
            {
                // Does the correct geometry registrar exist
                if (geometriesForDatabase.TryGetValue(geometryType, out instance))
                {
                    // Return the stored instance
                    return true; // the instance variable is outed
                }
            }

            // On failure, instance is always null.
            instance = null;
            return false;
        }

        /// <summary>
        /// Creates all the registered geometry factories, the default one first.
        /// </summary>
        /// <returns> All Identifiers </returns>
        public static IList<GeomFactory> CreateConnectionIdentifiers()
        {
            // A new list is built on each call, so callers may change it freely.
            var identifiers = new List<GeomFactory>();

            // Add Default
            identifiers.Add(Default);

            // Add Plugins
            if (RegisteredFactories != null)
            {
                foreach (var p in RegisteredFactories.Values)
                {
                    identifiers.AddRange(p.Values);
                }
            }

            return identifiers;
        }

        /// <summary>
        /// Creates Geometry from an FGF blob
        /// </summary>
        /// <param name="fgfGeom"></param>
        /// <returns></returns>
        [DelegationMethod]
        public Geometry BuildGeometry(byte[] fgfGeom)
        {
            // Delegates without using any factory state, so the result is the same for every
            // factory instance.
            return FgfGeometryConverter.BuildGeometry(fgfGeom);
        }

        /// <summary>
        /// Makes Geometry into an FGF byte array
        /// </summary>
        /// <param name="geom"></param>
        /// <param name="noDimensions"></param>
        /// <returns></returns>
        [DelegationMethod]
        public byte[] ConvertToFgf(Geometry geom, int noDimensions)
        {
            return FgfGeometryConverter.ConvertToFgf(geom, noDimensions);
        }

        #region Default Implementation
        /// <summary>
        /// Fallback factory used for a null or empty database type. It can build geometry but not
        /// database values.
        /// </summary>
        private class DefaultGeomFactory : GeomFactory
        {
            public override string DatabaseType
            {
                get { return String.Empty; }
            }

            public override string GeometryType
            {
                get { return string.Empty; }
            }

            public override DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry)
            {
                // The default connection doesn't know how to create database values.
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
