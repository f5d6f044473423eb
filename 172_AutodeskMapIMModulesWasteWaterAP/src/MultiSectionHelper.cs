/*
 * Builds one continuous line from the geometry of one or more sections and answers position,
 * direction, clipping and elevation questions along it. The static Create methods pick a 2D or 3D
 * subclass from the dimensions of the first section's feature class. Each subclass joins the
 * sections' soft-split lines in list order and cleans the result up with the tolerance. It
 * reverses the joined line when reversedLineNeeded is set and caches it on first use. The base
 * class computes the start and end intermediate point positions by projecting points onto that
 * line. It takes start and end Z from prioritized fallbacks, caching both kinds of result with NaN
 * meaning "looked up, nothing found".
 */
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.Map.IM.Data.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Callers treat abscissas as distances from the start of the joined line, which is the last
    /// section's end when reversedLineNeeded is true.
    /// </summary>
    public abstract class MultiSectionHelper
    {
        #region fields

        /// <summary>
        /// Order matters: index 0 supplies the start values and the first line of the
        /// concatenation, and the last index supplies the end values.
        /// </summary>
        [NotNull] private readonly List<Section> sections;

        /// <summary>
        /// When true, the joined line is reversed and every start/end query swaps to the opposite
        /// end section, so "start" always means the start of the returned geometry.
        /// </summary>
        private readonly bool reversedLineNeeded;

        /// <summary>
        /// Taken from the first section's geometry feature class and reused for projecting points
        /// onto the line and for cleaning up the concatenated line.
        /// </summary>
        private readonly Tolerance tolerance;
        /// <summary>
        /// Cache for the property of the same name: null means not yet computed, NaN means computed
        /// but no intermediate point exists.
        /// </summary>
        private double? startIntermediatePointPosition;
        private double? endIntermediatePointPosition;

        /// <summary>
        /// Same caching rule as the intermediate point positions: null is "not computed", NaN is
        /// "no source gave a value".
        /// </summary>
        private double? startZ;
        private double? endZ;

        #endregion

        #region constructors

        /// <summary>
        /// Repeats the checks from Create because the nested subclasses call this constructor
        /// directly.
        /// </summary>
        protected MultiSectionHelper(
            [NotNull] ICollection<Section> sections,
            bool reversedLineNeeded)
        {
            if (sections == null)
            {
                throw new ArgumentNullException(nameof(sections));
            }

            if (sections.Count == 0)
            {
                throw new ArgumentException("Minimum one section is needed.", nameof(sections));
            }

            // Copies the references into a new list, so later changes to the caller's collection
            // do not change which sections are used.
            this.sections = new List<Section>(sections);

            this.reversedLineNeeded = reversedLineNeeded;

            // Sections[0] is guaranteed to exist by the empty check above.
            tolerance = Tolerance.CreateFromSDOTolerance(Sections[0].UtilityFeatureClass.GeomFeatureClass.SDOTolerance);
        }

        [NotNull]
        [DelegationMethod]
        public static MultiSectionHelper Create(
            [NotNull] ICollection<Section> sections,
            bool reversedLineNeeded)
        {
            if (sections == null)
            {
                throw new ArgumentNullException(nameof(sections));
            }

            if (sections.Count == 0)
            {
                throw new ArgumentException("Minimum one section is needed.", nameof(sections));
            }

            // ICollection has no indexer, so the loop reads only the first element and breaks. The
            // value 2 is only a fallback and is overwritten because the collection is known to be
            // non-empty.
            int dimensions = 2;
            foreach (Section section in sections)
            {
                dimensions = section.FeatureClass.Dimensions;
                break;
            }

            return Create(sections, reversedLineNeeded, dimensions);
        }

        [NotNull]
        [DelegationMethod]
        public static MultiSectionHelper Create([NotNull] ICollection<Section> sections, bool reversedLineNeeded, int dimensions)
        {
            // Any value other than 2 selects the 3D helper; for example, a dimension of 4 also
            // produces MultiSectionHelper3D.
            return dimensions == 2
                ? (MultiSectionHelper)new MultiSectionHelper2D(sections, reversedLineNeeded)
                : new MultiSectionHelper3D(sections, reversedLineNeeded);
        }

        #endregion

        #region public properties

        [NotNull]
        public List<Section> Sections => sections;

        public double? StartIntermediatePointPosition
        {
            get
            {
                // Computed once; after this, the field is either a number or NaN, never null
                // again.
                if (startIntermediatePointPosition == null)
                {
                    // With a reversed line, the joined geometry begins at the last section's end,
                    // so that end's intermediate point is the start point.
                    UtilityPoint point = reversedLineNeeded
                        ? Sections[Sections.Count - 1].EndIntermediatePoint
                        : Sections[0].StartIntermediatePoint;

                    if (point != null && point.Point != null)
                    {
                        // Projecting the point needs the concatenated line to be available and the
                        // point to lie on it within the tolerance; the subclass calls .Value on
                        // the projection result.
                        startIntermediatePointPosition = GetAbscissaOfPoint(point.Point);
                    }
                    else
                    {
                        // NaN records that there is no point, so later reads skip the lookup but
                        // still return null.
                        startIntermediatePointPosition = Double.NaN;
                    }
                }

                // Converts the NaN sentinel back to null for callers.
                return Double.IsNaN(startIntermediatePointPosition.Value) ? (double?)null : startIntermediatePointPosition;
            }
        }

        /// <summary>
        /// Mirror of StartIntermediatePointPosition: unreversed it uses the last section's end
        /// point, reversed the first section's start point.
        /// </summary>
        public double? EndIntermediatePointPosition
        {
            get
            {
                if (endIntermediatePointPosition == null)
                {
                    UtilityPoint point = reversedLineNeeded
                        ? Sections[0].StartIntermediatePoint
                        : Sections[Sections.Count - 1].EndIntermediatePoint;

                    if (point != null && point.Point != null)
                    {
                        endIntermediatePointPosition = GetAbscissaOfPoint(point.Point);
                    }
                    else
                    {
                        endIntermediatePointPosition = Double.NaN;
                    }
                }

                return Double.IsNaN(endIntermediatePointPosition.Value) ? (double?)null : endIntermediatePointPosition;
            }
        }

        ///<summary>
        /// The Z value at the start of the split geometry.
        /// </summary>
        public double? StartZ
        {
            get
            {
                if (startZ == null)
                {
                    // Reversal swaps which section and which end supplies the start elevation.
                    Func<double?>[] funcs = reversedLineNeeded
                        ? GetEndZFunctionsAsPrioritizedList()
                        : GetStartZFunctionsAsPrioritizedList();

                    // The first non-null source wins and later delegates are not invoked. For
                    // example, if StartZ is null and InputZ is 12.5, the result is 12.5 and the
                    // manhole is never read.
                    foreach (Func<double?> func in funcs)
                    {
                        double? currentZ = func.Invoke();
                        if (currentZ != null)
                        {
                            startZ = currentZ;
                            break;
                        }
                    }

                    if (startZ == null)
                    {
                        // All sources were null; NaN prevents re-running the delegates on every
                        // read.
                        startZ = double.NaN;
                    }
                }

                return double.IsNaN(startZ.Value) ? (double?)null : startZ;
            }
        }

        ///<summary>
        /// The Z value at the end of the split geometry.
        /// </summary>
        public double? EndZ
        {
            get
            {
                if (endZ == null)
                {
                    // Reversal swaps the sources just as in StartZ: the first section's start
                    // values become the end elevation.
                    Func<double?>[] funcs = reversedLineNeeded
                        ? GetStartZFunctionsAsPrioritizedList()
                        : GetEndZFunctionsAsPrioritizedList();

                    foreach (Func<double?> func in funcs)
                    {
                        double? currentZ = func.Invoke();
                        if (currentZ != null)
                        {
                            endZ = currentZ;
                            break;
                        }
                    }

                    if (endZ == null)
                    {
                        endZ = double.NaN;
                    }
                }

                return double.IsNaN(endZ.Value) ? (double?)null : endZ;
            }
        }

        #endregion

        #region public methods

        public abstract int Dimensions { get; }

        /// <summary>
        /// True only when every section has a geometry.
        /// </summary>
        public abstract bool GeomAvailable { get; }

        /// <summary>
        /// Both subclasses throw InvalidOperationException when the concatenated line cannot be
        /// built, and otherwise cache the length after the first call.
        /// </summary>
        public abstract double ConcatLineLength { get; }

        #endregion

        #region protected methods

        /// <summary>
        /// The abscissa is measured along the joined line after any reversal; the same scale is
        /// returned by GetAbscissaOfPoint.
        /// </summary>
        [NotNull]
        public abstract Point GetPointAt(double abscissa);

        /// <summary>
        /// The 3D helper measures this direction in plan, ignoring Z.
        /// </summary>
        public abstract double GetDirectionAt(double abscissa);

        [NotNull]
        public abstract LineString GetClippedLine(double startAbscissa, double endAbscissa);

        /// <summary>
        /// Maps a point onto its distance from the start of the joined, possibly reversed, line.
        /// </summary>
        protected abstract double GetAbscissaOfPoint([NotNull] Point point);

        #endregion

        #region private methods

        [NotNull]
        private Func<double?>[] GetStartZFunctionsAsPrioritizedList()
        {
            // Always the first section in stored order; the callers decide whether this is the
            // start or the end of the joined line.
            Section section = Sections[0];
            // The order is the priority: the section's own start Z, then its input Z, then the
            // bottom elevation of the start manhole.
            Func<double?>[] funcs =
            {
                () => section.StartZ,
                () => section.InputZ,
                () => (section.StartManhole as Manhole)?.BottomElevation
            };
            return funcs;
        }

        [NotNull]
        private Func<double?>[] GetEndZFunctionsAsPrioritizedList()
        {
            // Always the last section in stored order, mirroring
            // GetStartZFunctionsAsPrioritizedList.
            Section section = Sections[Sections.Count - 1];
            Func<double?>[] funcs =
            {
                () => section.EndZ,
                () => section.OutputZ,
                () => (section.EndManhole as Manhole)?.BottomElevation
            };
            return funcs;
        }

        #endregion

        #region nested helper classes

        private sealed class MultiSectionHelper2D : MultiSectionHelper
        {
            #region fields

            /// <summary>
            /// Null both before computation and when computation failed, so a failed build is
            /// retried on each access.
            /// </summary>
            private Line2D concatLine2D;
            private double? concatLineLength;

            #endregion

            internal MultiSectionHelper2D(
                [NotNull] ICollection<Section> sections,
                bool reversedLineNeeded)
                : base(sections, reversedLineNeeded)
            {
            }

            #region public properties

            public override int Dimensions => 2;
            public override bool GeomAvailable
            {
                get { return Sections.All(section => section.Geometry != null); }
            }

            #endregion

            #region public methods

            public override double ConcatLineLength
            {
                get
                {
                    if (concatLineLength == null)
                    {
                        // A null line means some section was unordered, missing a line, or not
                        // joinable.
                        if (ConcatLine2D == null)
                        {
                            throw new InvalidOperationException(
                                "The line length can only be calculated when ConcatLine2D is available");
                        }

                        // Cached so the length is computed only once per helper.
                        concatLineLength = ConcatLine2D.CalculateLength();
                    }

                    return concatLineLength.Value;
                }
            }

            #endregion

            #region private properties

            [CanBeNull]
            private Line2D ConcatLine2D
            {
                get
                {
                    if (concatLine2D == null)
                    {
                        concatLine2D = CalculateConcatLine2D();
                        // Reversal happens once, when the line is cached, so every abscissa query
                        // sees the same orientation.
                        if (reversedLineNeeded && concatLine2D != null)
                        {
                            concatLine2D = concatLine2D.GetReversed();
                        }
                    }

                    return concatLine2D;
                }
            }

            #endregion

            #region private methods

            public override Point GetPointAt(double abscissa)
            {
                // ConcatLine2D is used without a null check, so this requires a successfully built
                // line.
                Point2D point2D = ConcatLine2D.PointAt(abscissa);
                Point result = GeomFactory.Default.BuildGeometry(point2D);
                return result;
            }

            public override double GetDirectionAt(double abscissa)
            {
                // Direction of the tangent vector of the 2D line at that abscissa.
                double result = ConcatLine2D.VectorAt(abscissa).Direction;
                return result;
            }

            public override LineString GetClippedLine(double startAbscissa, double endAbscissa)
            {
                Line2D clippedLine2D = ConcatLine2D.GetClippedLine(startAbscissa, endAbscissa);
                LineString result = GeomFactory.Default.BuildGeometry(clippedLine2D);
                return result;
            }

            protected override double GetAbscissaOfPoint(Point point)
            {
                // Calling .Value on the nullable result throws InvalidOperationException if the
                // point is not found on the line within the tolerance.
                double? result = ConcatLine2D.AbscissaOf(point.ToPoint2D(), tolerance);
                return result.Value;
            }

            [CanBeNull]
            private Line2D CalculateConcatLine2D()
            {
                // Every section's soft-split line must be ordered and present; any failure makes
                // the whole concatenation null.
                SoftSplitUtilityLine firstUtilityLine = Sections[0].SoftSplitUtilityLine;
                if (!firstUtilityLine.LinesOrdered || firstUtilityLine.Line2D == null)
                {
                    return null;
                }

                Line2D sum = firstUtilityLine.Line2D.ToLine2D();

                // The capacity is the number of sections after the first; it is zero for a single
                // section, and the join step is then skipped.
                List<Line2D> rest = new List<Line2D>(Sections.Count - 1);
                for (int i = 1; i < Sections.Count; i++)
                {
                    SoftSplitUtilityLine utilityLine = Sections[i].SoftSplitUtilityLine;
                    if (!utilityLine.LinesOrdered)
                    {
                        return null;
                    }

                    // A null converted line stops the build, so one missing geometry invalidates
                    // the whole result.
                    Line2D line = utilityLine.Line2D.ToLine2D();
                    if (line == null)
                    {
                        return null;
                    }

                    rest.Add(line);
                }

                if (rest.Count > 0)
                {
                    // A null result means the lines could not be joined into one line, and the
                    // caller sees an unavailable line.
                    sum = sum.GetConcatenatedWith(rest, true);
                    if (sum == null)
                    {
                        return null;
                    }
                }

                // Cleanup with the feature class tolerance also runs for a single section.
                Line2D result = sum.GetCleanedUp(tolerance);
                return result;
            }

            #endregion
        }

        private sealed class MultiSectionHelper3D : MultiSectionHelper
        {
            #region fields

            /// <summary>
            /// Same caching and retry behaviour as concatLine2D in the 2D helper.
            /// </summary>
            private Line3D concatLine3D;
            private double? concatLineLength;

            #endregion

            internal MultiSectionHelper3D(
                [NotNull] ICollection<Section> sections,
                bool reversedLineNeeded)
                : base(sections, reversedLineNeeded)
            {
            }

            #region public properties

            public override int Dimensions => 3;
            public override bool GeomAvailable
            {
                get { return Sections.All(section => section.Geometry != null); }
            }

            #endregion

            #region public methods

            public override double ConcatLineLength
            {
                get
                {
                    if (concatLineLength == null)
                    {
                        if (ConcatLine3D == null)
                        {
                            throw new InvalidOperationException(
                                "The line length can only be calculated when ConcatLine3D is available");
                        }

                        concatLineLength = ConcatLine3D.CalculateLength();
                    }

                    return concatLineLength.Value;
                }
            }

            #endregion

            #region private properties

            [CanBeNull]
            private Line3D ConcatLine3D
            {
                get
                {
                    if (concatLine3D == null)
                    {
                        concatLine3D = CalculateConcatLine3D();

                        // The line is reversed once at caching time, as in the 2D helper.
                        if (reversedLineNeeded && concatLine3D != null)
                        {
                            concatLine3D = concatLine3D.GetReversed();
                        }
                    }

                    return concatLine3D;
                }
            }

            #endregion

            #region private methods

            public override Point GetPointAt(double abscissa)
            {
                // Needs a built line; a null ConcatLine3D is not checked here.
                Point3D point3D = ConcatLine3D.PointAt(abscissa);
                Point result = GeomFactory.Default.BuildGeometry(point3D);
                return result;
            }

            public override double GetDirectionAt(double abscissa)
            {
                Vector3D vector = ConcatLine3D.VectorAt(abscissa);
                // Only X and Y are kept, so for example a tangent of (3, 4, 10) gives the same
                // direction as (3, 4).
                double result = new Vector2D(vector.X, vector.Y).Direction;
                return result;
            }

            public override LineString GetClippedLine(double startAbscissa, double endAbscissa)
            {
                Line3D clippedLine3D = ConcatLine3D.GetClippedLine(startAbscissa, endAbscissa);
                LineString result = GeomFactory.Default.BuildGeometry(clippedLine3D);
                return result;
            }

            protected override double GetAbscissaOfPoint(Point point)
            {
                // Uses the full 3D point, so Z also affects whether the point matches the line
                // within the tolerance.
                double? result = ConcatLine3D.AbscissaOf(point.ToPoint3D(), tolerance);
                return result.Value;
            }

            [CanBeNull]
            private Line3D CalculateConcatLine3D()
            {
                // The same build rules as the 2D helper, but using each section's 3D line.
                SoftSplitUtilityLine firstUtilityLine = Sections[0].SoftSplitUtilityLine;
                if (!firstUtilityLine.LinesOrdered || firstUtilityLine.Line3D == null)
                {
                    return null;
                }

                Line3D sum = firstUtilityLine.Line3D.ToLine3D();

                List<Line3D> rest = new List<Line3D>(Sections.Count - 1);
                for (int i = 1; i < Sections.Count; i++)
                {
                    SoftSplitUtilityLine utilityLine = Sections[i].SoftSplitUtilityLine;
                    if (!utilityLine.LinesOrdered)
                    {
                        return null;
                    }

                    Line3D line = utilityLine.Line3D.ToLine3D();
                    if (line == null)
                    {
                        return null;
                    }

                    rest.Add(line);
                }

                if (rest.Count > 0)
                {
                    // A null result from the join aborts the build, and the 3D line is then
                    // unavailable to every query.
                    sum = sum.GetConcatenatedWith(rest, true);
                    if (sum == null)
                    {
                        return null;
                    }
                }

                // Cleanup uses the same tolerance as point projection.
                Line3D result = sum.GetCleanedUp(tolerance);
                return result;
            }

            #endregion
        }

        #endregion
    }
}
