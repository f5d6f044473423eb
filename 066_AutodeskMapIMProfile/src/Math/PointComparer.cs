using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Profile.Properties;
using Math = Autodesk.Map.IM.Math;

namespace Autodesk.Map.IM.Profile.Math
{
    /// <summary>
    /// Provides a class to compare two points.
    /// </summary>
    /// <typeparam name="T">Any point type that inherits from the <see cref="Autodesk.Map.IM.Graphic.Point"/></typeparam>
    /// <remarks>This class is useful, if it's necessary to sort a <see cref="List{T}"/> of points. Please take 
    /// care of, that there're only rectangular values in that list!!</remarks>
    public class PointComparer<T> : System.Collections.Generic.IComparer<T> where T : Point
    {
        /// <summary>
        /// Provides a enumeration to describe how the comparing should be calculated.
        /// </summary>
        public enum SortType
        {
            /// <summary>
            /// Ascending sorted list.
            /// </summary>
            Ascending,
            /// <summary>
            /// Descending sorted list.
            /// </summary>
            Descending
        }

        private double orientation;
        private SortType sort;

        /// <summary>
        /// Constructs a PointComparer with the orientation and the measuring unit degree.
        /// </summary>
        /// <param name="orientation">The orientation in which the comparing should be done.</param>
        /// <remarks>The default sort mode is set to <see cref="SortType.Ascending"/>.</remarks>
        public PointComparer(double orientation)
            : this(orientation, MeasuringUnit.DegreeCounterClockwise)
        { }

        /// <summary>
        /// Constructs a PointComparer with the orientation and the given measuring unit.
        /// </summary>
        /// <param name="orientation">The orientation in which the comparing should be done.</param>
        /// <param name="unit">The measuring unit which is used by the <paramref name="orientation"/>.</param>
        /// <remarks>The default sort mode is set to <see cref="SortType.Ascending"/>.</remarks>
        public PointComparer(double orientation, MeasuringUnit unit)
            : this(orientation, unit, SortType.Ascending)
        { }

        /// <summary>
        /// Constructs a PointComparer with the orientation, the given measuring unit and the given sort type.
        /// </summary>
        /// <param name="orientation">The orientation in which the comparing should be done.</param>
        /// <param name="unit">The measuring unit which is used by the <paramref name="orientation"/>.</param>
        /// <param name="sort">The <see cref="SortType"/> in which the list should be sorted.</param>
        public PointComparer(double orientation, MeasuringUnit unit, SortType sort)
        {
            // The orientation is stored in degrees whatever unit it came in. A zero orientation
            // skips rotation in Compare.
            this.orientation = Conversion.FromUnitToUnit(orientation, unit, MeasuringUnit.DegreeCounterClockwise);
            this.sort = sort;
        }
        #region IComparer<T> Members
        /// <summary>
        /// Compares the two points along the specified orientation by using their X-value.
        /// </summary>
        /// <param name="x">The first point in <typeparamref name="T"/>.</param>
        /// <param name="y">The second point in <typeparamref name="T"/>.</param>
        /// <returns>
        /// A value like defined by <see cref="System.Collections.Generic.IComparer{T}.Compare"/>.
        /// </returns>
        public int Compare(T x, T y)
        {
            double result = 0.0;
            if (this.orientation != 0)
            {
                // A rotated copy of y, turned about x by the negated orientation, is compared with
                // x itself. y is left unchanged.
                T tmp = GeometryTransformer2D.RotatedCopyBy(y, x, -orientation) as T;
                if (this.sort == SortType.Descending)
                {
                    // Descending swaps the operands, which reverses the sign of the difference.
                    result = tmp.X - x.X;
                }
                else
                {
                    result = x.X - tmp.X;
                }
            }
            else
            {
                // With zero orientation, points are ordered by their raw X values.
                if (this.sort == SortType.Descending)
                {
                    result = y.X - x.X;
                }
                else
                {
                    result = x.X - y.X;
                }
            }
            // The difference is clamped to -1, 0 or 1. For example, ascending with x.X = 3 and y.X
            // = 5 gives -2 and returns -1. A NaN difference is neither below nor equal to zero, so
            // it returns 1.
            if (result < 0)
                return -1;
            else
                return result == 0 ? 0 : 1;
        }
        #endregion
    }
}
