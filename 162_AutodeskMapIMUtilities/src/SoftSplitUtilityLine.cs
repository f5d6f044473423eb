using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary> A logical line, grouping UtilityLines together based on common attribute feature.</summary>
    [DebuggerDisplay(
        "SoftSplitUtilityLine ({" + nameof(UtilityFeatureClass) + "." + nameof(UtilityFeatureClass.AttrFeatureClass)
        + "." + nameof(FeatureClass.Name) + ",nq}; {" + nameof(UtilityLines) + "." + nameof(UtilityLines.Count) + "} Lines, {"
        + nameof(LinesOrdered) + "?\"ordered\":\"unordered\",nq}{" + nameof(IsPartial) + "?\", only partially loaded\":\"\",nq})")]
    public class SoftSplitUtilityLine
    {
        /// <summary>Attribute feature used as connection in soft split.</summary>
        [NotNull]
        private Feature attrFeature;

        /// <summary><see cref="UtilityFeatureClass"/> of the lines and attribute.</summary>
        private readonly UtilityFeatureClass utilityFeatureClass;

        /// <summary> All lines connected via the attribute.</summary>
        private readonly List<UtilityLine> lines;

        /// <summary>Lines are not complete (e.g. some are outside spatial query).</summary>
        private readonly bool isPartial;

        /// <summary>Lines are sorted geometrically, <c>false</c> for Line2D/Line3D.</summary>
        private readonly bool linesOrdered;

        /// <summary>
        /// Default constructor (public to satify <see cref="DelegationMethodAttribute"/>).
        /// <c>This constructor and its <i>contract</i> must not be changed.</c>
        /// </summary>
        [DelegationMethod]
        public SoftSplitUtilityLine([NotNull] Feature attributeFeature, [NotNull] ICollection<UtilityLine> lines)
            : this(attributeFeature, lines, null)
        {
        }

        /// <summary>Constructor (needed for static methods).</summary>
        /// <param name="attributeFeature">The attribute.</param>
        /// <param name="lines">The lines.</param>
        /// <param name="isPartial">Indicates if partial</param>
        public SoftSplitUtilityLine([NotNull] Feature attributeFeature, [NotNull] ICollection<UtilityLine> lines, bool? isPartial)
        {
            // Null checks come first, because the type check below dereferences the feature's
            // class.
            if (attributeFeature == null) throw new ArgumentNullException(nameof(attributeFeature));
            if (lines == null) throw new ArgumentNullException(nameof(lines));
            if (attributeFeature.FeatureClass.Type != FeatureClassType.Attribute)
                throw new ArgumentException("feature is not of type attribute", nameof(attributeFeature));

            // set members that do not depend on isPartial
            attrFeature = attributeFeature;

            // The class is resolved from the attribute feature, so every line must belong to this
            // same utility class.
            utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attributeFeature);
            if (utilityFeatureClass == null)
                throw new ArgumentException("feature is not a utility feature.", nameof(attributeFeature));

            // check that all lines are part of this attribute feature
            foreach (UtilityLine tmpLine in lines)
            {
                // Lines are matched by attribute FID, not by reference. A line holding a different
                // object with the same FID is still accepted, while a line with no attribute
                // feature is rejected.
                if (tmpLine.AttrFeature == null || attributeFeature.FID != tmpLine.AttrFeature.FID)
                    throw new ArgumentException(Properties.Resources.ExceptionTextNotAllLinesHaveSameAttributeFeature, nameof(lines));
            }

            // determine the partial state
            if (isPartial.HasValue)
            {
                this.isPartial = isPartial.Value;
            }
            else
            {
                // When the caller does not know, partiality is worked out by counting the geometry
                // rows that point to this attribute FID. This costs one database query.
                long featureCount = utilityFeatureClass.GeomFeatureClass.GetFeatureCount(
                    string.Format(CultureInfo.InvariantCulture, "{0} = :fid", "FID_ATTR"),
                    new[] { new DataParameter("fid", DbDataType.Int64, attrFeature.FID, ParameterDirection.Input) });

                // Partiality is decided by count alone. With 3 lines given and 5 rows stored, the
                // instance is partial; an equal count means complete, even if the given lines are
                // not the stored ones.
                this.isPartial = (lines.Count != featureCount);
            }

            // This must run last, because it fills the readonly lines field that every accessor
            // below depends on.
            linesOrdered = OrderLinesGeometrically(lines, out this.lines);
        }

        /// <summary>
        /// Create an instance of <see cref="SoftSplitUtilityLine"/>, populating it with all logically
        /// connected lines (determined using the attribute feature).
        /// Please be aware that this method only works on models which are in fact really having only
        /// one attribute feature per soft split line. If any attribute feature is split (or as in previous
        /// models, one per line!), this method is not able to recognize the correct set of lines to work
        /// on.
        /// </summary>
        /// <param name="attrFeature">The attribute feature describing the logically continous line.</param>
        /// <returns>An instance of <see cref="SoftSplitUtilityLine"/>, even for unconnected lines.</returns>
        [NotNull]
        public static SoftSplitUtilityLine Create([NotNull] Feature attrFeature)
        {
            // The returned instance is flagged complete without counting, because the lines come
            // straight from the attribute feature itself.
            if (attrFeature == null) throw new ArgumentNullException(nameof(attrFeature));

            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFeature);
            if (utilityFeatureClass == null)
                throw new ArgumentException(Properties.Resources.ExceptionTextParameterDoesntBelongToUtilityModel, nameof(attrFeature));

            if (utilityFeatureClass.IsLine == false)
                throw new ArgumentException(Properties.Resources.ExceptionTextOnlyUtiliyLineAttrFeaturesAllowed, nameof(attrFeature));

            UtilityFeature[] utilityFeatures = utilityFeatureClass.GetUtilityFeatures(attrFeature);
            // This cast throws if the class yields a non-line feature, but the IsLine check above
            // keeps that from happening.
            var utilityLines = Array.ConvertAll(utilityFeatures, uf => (UtilityLine)uf);

            return new SoftSplitUtilityLine(attrFeature, utilityLines, false);
        }

        /// <summary>
        /// Create any number of instances of <see cref="SoftSplitUtilityLine"/>, populating it with
        /// all logically connected lines related to this set of lines identified by
        /// <paramref name="lines"/> (determined using the attribute feature).
        /// Each of those instances will have all available lines, which are logically connected, elements
        /// of their <see cref="UtilityLines"/> collection (which might NOT be all geometrically connected
        /// lines of that sline! Please be aware that this method only works on models which are in fact
        /// really having only one attribute feature per soft split line. If any attribute feature is split
        /// (or as in previous models, one per line!), this method is not able to recognize the correct set
        /// of lines to work on.
        /// </summary>
        /// <param name="lines">The starting set of lines (used to find out the relevant logical lines).</param>
        /// <returns>At least one instance of <see cref="SoftSplitUtilityLine"/> for every connected line.</returns>
        [NotNull]
        public static List<SoftSplitUtilityLine> CreateCollections([NotNull] ICollection<UtilityLine> lines)
        {
            if (lines == null) throw new ArgumentNullException(nameof(lines));
            // Empty input gives an empty list rather than null or an error.
            if (lines.Count == 0) return new List<SoftSplitUtilityLine>(0);

            // beware: lines might not even contain all of the associated lines...

            // first build a mapping Attribute FeatureID --> collection of associated lines
            var left = new MultiHashMap<Feature, UtilityLine, List<UtilityLine>>(
                FeatureIdEqualityComparer.Instance,
                ContainerManipulators.CollectingListManipulator<UtilityLine>.Instance);
            foreach (UtilityLine line in lines)
            {
                // Features are grouped by FID. Every line must have an attribute feature, or the
                // constructor below rejects the whole group.
                left.PutValue(line.AttrFeature, line);
            }

            // now build the return value, building a List comprised of instances of SoftSplitUtilityLine
            var softSplitLines = new List<SoftSplitUtilityLine>(left.Count);
            foreach (KeyValuePair<Feature, ICollection<UtilityLine>> kvp in left)
            {
                // A null flag makes each group count its stored rows, which costs one query per
                // attribute feature.
                softSplitLines.Add(new SoftSplitUtilityLine(kvp.Key, kvp.Value, null));
            }

            return softSplitLines;
        }

        /// <summary>Readonly list of utility lines.</summary>
        [NotNull]
        public ReadOnlyCollection<UtilityLine> UtilityLines
        {
            // Each call returns a new read-only wrapper, but it shares the same backing list,
            // which is never modified after construction.
            get { return lines.AsReadOnly(); }
        }

        /// <summary>Attribute feature.</summary>
        [NotNull]
        public Feature AttrFeature
        {
            get
            {
                return attrFeature;
            }
            private set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                attrFeature = value;
            }
        }

        /// <summary>Utility feature class.</summary>
        [NotNull]
        public UtilityFeatureClass UtilityFeatureClass
        {
            get { return utilityFeatureClass; }
        }

        /// <summary>Checks if this line data object is only partial.</summary>
        public bool IsPartial { get { return isPartial; } }

        /// <summary>Checks if this instance contains a geometrical sorted list of lines (<c>false</c> for Line2D/Line3D).</summary>
        public bool LinesOrdered { get { return linesOrdered; } }

        /// <summary>Geometric line for 2D (<c>null</c> if lines not sorted).</summary>
        public LineString Line2D { get { return GetJoinedGeometry(UtilityLine.JoinGeometries); } }

        /// <summary>Geometric line for 3D (<c>null</c> if lines not sorted).</summary>
        public LineString Line3D { get { return GetJoinedGeometry(UtilityLine.JoinGeometries3D); } }

        /// <summary> Gets a complete instance of a <see cref="SoftSplitUtilityLine"/> for a soft split.</summary>
        /// <returns>The complete <see cref="SoftSplitUtilityLine"/>.</returns>
        [NotNull]
        public SoftSplitUtilityLine GetCompleteSoftSplitLine()
        {
            // A complete instance returns itself; a partial one is rebuilt from the database, so
            // local changes to its lines are not carried over.
            if (IsPartial == false)
            {
                return this;
            }

            return Create(attrFeature);
        }

        /// <summary>Inserts the features of this line.</summary>
        /// <returns><c>true</c> if all lines have been inserted, <c>false</c> otherwise (partial/empty insert).</returns>
        public bool InsertFeatures()
        {
            bool done = true;

            // the first line creates the attribute feature, the rest point to it
            IEnumerator<UtilityLine> enu = UtilityLines.GetEnumerator();
            // An empty collection has nothing to insert, so it reports an empty insert.
            if (!enu.MoveNext()) return false;
            // The first insert creates the shared attribute feature. Each later insert reuses it
            // rather than making a duplicate, so this order must stay.
            done &= UtilityFeatureClass.InsertFeature(enu.Current, false); // skip attribute feature for first one
            while (enu.MoveNext())
            {
                done &= UtilityFeatureClass.InsertFeature(enu.Current, true); // DON'T skip attribute feature for any but first one
            }

            // The attribute field is refreshed from the first line, because inserting may have
            // replaced the attribute feature with the one just created.
            AttrFeature = UtilityLines[0].AttrFeature;

            return done;
        }

        /// <summary>Updates the features of this line.</summary>
        /// <returns><c>true</c> if all lines have been updated, <c>false</c> otherwise (partial/empty update).</returns>
        public bool UpdateFeatures()
        {
            if (UtilityLines.Count == 0) return false;
            List<UtilityFeature> lines = new List<UtilityFeature>(UtilityLines.Cast<UtilityFeature>());

            // The two flags mean the attribute features are never written and all lines are
            // updated.
            bool done = UtilityFeatureClass.UpdateFeatures(lines, false, true); // NEVER update attribute features, always UPDATE ALL
            // Reads index 0, which exists because an empty line collection returned above.
            AttrFeature = UtilityLines[0].AttrFeature;
            return done;
        }

        /// <summary>Deletes the features of this line.</summary>
        /// <returns><c>true</c> if all lines have been deleted, <c>false</c> otherwise (partial/empty delete).</returns>
        public bool DeleteFeatures()
        {
            bool done = true;

            foreach (UtilityLine line in UtilityLines)
            {
                // can just delete blindly, attribute feature is automatically deleted if empty
                done &= UtilityFeatureClass.DeleteFeature(line);
            }

            return done;
        }

        /// <summary>Gets the exterior points of the current soft split line.</summary>
        /// <param name="startPoint">The resulting start point of the line, may be <c>null</c>.</param>
        /// <param name="endPoint">The resulting end point of the line, may be <c>null</c>.</param>
        /// <returns>Indication if method was able to identify start or end point.</returns>
        public bool GetExteriorPointsOfLine([CanBeNull] out UtilityPoint startPoint, [CanBeNull] out UtilityPoint endPoint)
        {
            // initialize output
            startPoint = endPoint = null;

            // simple algorithm: use a multi-container to count FID of start/end points
            // the ones with count=1 are the exterior points
            var pointsDictionary = new MultiHashMap<long, PointType, List<PointType>>(ContainerManipulators.ListManipulator<PointType>.Instance);
            foreach (UtilityLine line in UtilityLines)
            {
                if (line.GeomFeature == null)
                { // we need utility line geometry, as we operate on the content of the lines...
                    // One line without geometry makes the whole result false, with both outputs
                    // left null.
                    return false;
                }

                UtilityPoint start, end;
                line.GetStartEndPoints(out start, out end);
                if (start != null)
                {
                    pointsDictionary.PutValue(start.GeomFeature.FID, new PointType(PointType.PType.Start, start));
                }

                if (end != null)
                {
                    pointsDictionary.PutValue(end.GeomFeature.FID, new PointType(PointType.PType.End, end));
                }
            }

            foreach (long fid in pointsDictionary.Keys)
            {
                // A closed ring has no count-1 point, so both outputs stay null. When there are
                // more than two count-1 points, the first start and first end found are kept, in
                // whatever order the map yields its keys.
                if (pointsDictionary.ValueCountOf(fid) == 1)
                {
                    IEnumerator<PointType> enu = pointsDictionary[fid].GetEnumerator();
                    bool doesMoveNext = enu.MoveNext(); // should alwyas be true, could be asserted
                    if (doesMoveNext)
                    {
                        PointType pType = enu.Current;
                        if (startPoint == null && pType.Type == PointType.PType.Start)
                        {
                            startPoint = pType.Point;
                        }
                        if (endPoint == null && pType.Type == PointType.PType.End)
                        {
                            endPoint = pType.Point;
                        }
                    }
                }
            }

            // final check if we actually got interior points (no attribute feature?)
            if (startPoint != null && startPoint.AttrFeature == null)
            {
                startPoint = null;
            }
            if (endPoint != null && endPoint.AttrFeature == null)
            {
                endPoint = null;
            }

            return (startPoint != null && endPoint != null);
        }

        /// <summary> The calculate length 2D.</summary>
        /// <returns>A value indicating 2D length.</returns>
        public double CalculateLength2D()
        {
            // In 2D classes the length column is LENGTH; in 3D classes the planar length lives in
            // LENGTH2D.
            string lengthAttrName = (UtilityFeatureClass.GeomFeatureClass.Dimensions == 2 ? "LENGTH" : "LENGTH2D");

            return CalculateLength(lengthAttrName);
        }

        /// <summary> The calculate length 3D.</summary>
        /// <returns>A value indicating 3D length.</returns>
        public double CalculateLength3D()
        {
            if (UtilityFeatureClass.GeomFeatureClass.Dimensions == 2)
            {
                return CalculateLength2D(); // seemlessly commute to LENGTH2D in 2D (saves 1 DB read!)
            }

            return CalculateLength("LENGTH3D");
        }

        // implementation: orders the lines and returns new container if necessary
        // returns whether given list already is ordered
        private static bool OrderLinesGeometrically([NotNull] ICollection<UtilityLine> lines, [NotNull] out List<UtilityLine> ordered)
        {
            // Zero or one line counts as already ordered, so Line2D and Line3D work, though with
            // zero lines they fail at index 0.
            if (lines.Count <= 1)
            {
                ordered = new List<UtilityLine>(lines);
                return true;
            }

            var array = new UtilityLine[lines.Count];
            lines.CopyTo(array, 0);

            UtilityFeature[] oarray;
            // Array covariance makes this `as` succeed without copying. The result is the same
            // array object, which the reference check below relies on.
            var earray = array as UtilityFeature[]; // C# failed to explicitly cast the UtilitLine array to the UF array...
            oarray = UtilityLine.OrderLinesGeometrically(earray);

            // If ordering returns the same array instance, it could not order the lines, so the
            // input order is kept and the lines are marked unordered.
            if (array == oarray)
            { // reference comparison is wanted here
                ordered = new List<UtilityLine>(lines);
                return false;
            }

            var orderedList = new List<UtilityLine>(oarray.Length);
            Array.ForEach(oarray, uf => orderedList.Add((UtilityLine)uf));
            ordered = orderedList;
            return true;
        }

        // helper struct
        private struct PointType
        {
            internal readonly PointType.PType Type;

            internal readonly UtilityPoint Point;

            internal PointType(PointType.PType type, [NotNull] UtilityPoint point)
            {
                Type = type;
                Point = point;
            }

            internal enum PType
            {
                Start,
                End
            }
        }

        /// <exception cref="InvalidOperationException">Lines to make geometry from are not geometrically sorted.</exception>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(InvalidOperationException))]
        private LineString GetJoinedGeometry([NotNull] JoinGeometriesDelegate joinGeometriesMethod)
        {
            // Joining relies on neighbouring lines touching, so unordered sets are refused rather
            // than joined into wrong geometry.
            if (LinesOrdered == false)
            {
                throw new InvalidOperationException("Only ordered utility line collections can return a line representation");
            }

            LineString resultLine = UtilityLines[0].Line;
            if (UtilityLines.Count == 1)
            {
                return resultLine;
            }

            for (int i = 1; i < UtilityLines.Count; i++)
            {
                UtilityLine tmpLine = UtilityLines[i];
                // Each line is appended to the running result within the geometry class's
                // tolerance, so n lines take n-1 joins.
                resultLine = joinGeometriesMethod(resultLine, tmpLine.Line, UtilityFeatureClass.GeomFeatureClass.Tolerance);
            }

            return resultLine;
        }

        // lengthAttributeName is expected as LineLength or LineLength3D
        private double CalculateLength([NotNull] string lengthAttrName)
        {
            double result = 0;

            UtilityLine feature;
            for (int i = 0; i < UtilityLines.Count; i++)
            {
                // if the geometrical feature is not cached, ignore it for length calculation
                feature = UtilityLines[i];
                // Lines not loaded with geometry add nothing, so a partial set gives a partial
                // total rather than an error.
                if (feature.GeomFeature == null)
                {
                    continue;
                }

                Data.Attribute tmpAttribute = feature.GeomFeature.Attributes[lengthAttrName];
                // Missing columns and null values are both skipped. Lines of 10 and 5 plus one
                // null line total 15.
                if (null != tmpAttribute && false == tmpAttribute.IsDBNull)
                {
                    result += tmpAttribute.ValueDouble;
                }
            }

            return result;
        }

        /// <summary> Method cointainer for delegate polymorphism</summary>
        [NotNull]
        private delegate LineString JoinGeometriesDelegate([NotNull] LineString lineStringOne, [NotNull] LineString lineStringTwo, double spatialTolerance);
    }
}
