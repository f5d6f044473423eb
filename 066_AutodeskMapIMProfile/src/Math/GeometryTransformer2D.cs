using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.Math
{
    using Math = Autodesk.Map.IM.Math;

    /// <summary>
    /// Provides functions for geometry transforming
    /// </summary>
    public class GeometryTransformer2D
    {
        /// <summary>
        /// Rotates the given point around a center with hte specified angle in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <param name="center">The center where to transform the point around.</param>
        /// <param name="angle">The angle to rotate in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</param>
        /// <returns>The Point after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static Point RotateBy(Point point, Point center, double angle)
        {
            // Forwards with Degree, which the private overload converts to radians.
            return RotateBy(point, center, angle, MeasuringUnit.DegreeCounterClockwise);
        }

        /// <summary>
        /// Rotates the given point around a center with the specified angle and measuring unit.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <param name="center">The center where to transform the point around.</param>
        /// <param name="angle">The angle to rotate.</param>
        /// <param name="unit">The <see cref="MeasuringUnit"/> of the <paramref name="angle"/>.</param>
        /// <returns>The Point after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        private static Point RotateBy(Point point, Point center, double angle, MeasuringUnit unit)
        {
            // convert the angle to radians, which Cos and Sin expect, if necessary
            double tmpAngle = angle;

            // The angle is converted only when given in another unit. The point itself is modified
            // and the same instance is returned.
            if (unit != MeasuringUnit.RadianCounterClockwise)
            {
                tmpAngle = Conversion.FromUnitToUnit(tmpAngle, unit, MeasuringUnit.RadianCounterClockwise);
            }

            // move point to origin
            MoveBy(point, -center.X, -center.Y);

            // create rotation matrix
            Math.Matrix rotationMatrix = new Math.Matrix(2, 2);
            // The matrix is [cos -sin; sin cos]. It is applied to the point after the center has
            // been shifted to the origin, and the shift is undone afterwards, so the turn is about
            // center rather than the origin.
            rotationMatrix[0, 0] = System.Math.Cos(tmpAngle);
            rotationMatrix[0, 1] = -System.Math.Sin(tmpAngle);
            rotationMatrix[1, 0] = System.Math.Sin(tmpAngle);
            // Both diagonal entries hold the cosine.
            rotationMatrix[1, 1] = rotationMatrix[0, 0];

            // create vector for shorter writing and readability
            Math.Vector vector = new Math.Vector(2);
            // Only X and Y take part in the rotation, and Z is left as it was.
            vector[0] = point.X;
            vector[1] = point.Y;

            // do transform
            Math.Vector transformationResult = rotationMatrix * vector;

            // set transformed point
            point.X = transformationResult[0];
            point.Y = transformationResult[1];

            // move point back
            MoveBy(point, center.X, center.Y);

            // Returns the argument itself, not a copy.
            return point;
        }

        /// <summary>
        /// Rotates a copy of the given <paramref name="point"/> around the <paramref name="center"/> with the specified <paramref name="angle"/> in 
        /// <see cref="MeasuringUnit.DegreeCounterClockwise"/>.
        /// </summary>
        /// <param name="point">The point to be used to create the copy.</param>
        /// <param name="center">The center where to transform the point around.</param>
        /// <param name="angle">The angle to rotate in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</param>
        /// <returns>The copy of the Point after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static Point RotatedCopyBy(Point point, Point center, double angle)
        {
            return RotatedCopyBy(point, center, angle, MeasuringUnit.DegreeCounterClockwise);
        }

        /// <summary>
        /// Rotates a copy of the given <paramref name="point"/> around the <paramref name="center"/> with the specified <paramref name="angle"/> in 
        /// the given <paramref name="unit"/>.
        /// </summary>
        /// <param name="point">The point to be used to create the copy.</param>
        /// <param name="center">The center where to transform the point around.</param>
        /// <param name="angle">The angle to rotate.</param>
        /// <param name="unit">The <see cref="MeasuringUnit"/> of the <paramref name="angle"/>.</param>
        /// <returns>The copy of the Point after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static Point RotatedCopyBy(Point point, Point center, double angle, MeasuringUnit unit)
        {
            // The copy keeps X, Y and Z, so the caller's point is never modified here.
            Point result = new Point(point.X, point.Y, point.Z);
            return RotateBy(result, center, angle, unit);
        }

        /// <summary>
        /// Rotates the given LineString around a center with the specified angle in <see cref="MeasuringUnit.DegreeCounterClockwise"/>..
        /// </summary>
        /// <param name="lineString">The LineString to be transformed.</param>
        /// <param name="center">The center where to transform the LineString around.</param>
        /// <param name="angle">The angle to rotate in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</param>
        /// <returns>The LineString after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static LineString RotateBy(LineString lineString, Point center, double angle)
        {
            return RotateBy(lineString, center, angle, MeasuringUnit.DegreeCounterClockwise);
        }

        /// <summary>
        /// Rotates the given LineString around a center with the specified angle and measuring unit.
        /// </summary>
        /// <param name="lineString">The LineString to be transformed.</param>
        /// <param name="center">The center where to transform the LineString around.</param>
        /// <param name="angle">The angle to rotate.</param>
        /// <param name="unit">The <see cref="MeasuringUnit"/> of the <paramref name="angle"/>.</param>
        /// <returns>The LineString after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static LineString RotateBy(LineString lineString, Point center, double angle, MeasuringUnit unit)
        {
            // Each point is rotated in place through the indexer. An empty LineString comes back
            // unchanged.
            for (int i = 0; i < lineString.Count; i++)
            {
                RotateBy(lineString[i], center, angle, unit);
            }

            // Returns the same LineString instance that was passed in.
            return lineString;
        }

        /// <summary>
        /// Rotates a copy of the given <paramref name="lineString"/> around the <paramref name="center"/> with the specified <paramref name="angle"/> in 
        /// <see cref="MeasuringUnit.DegreeCounterClockwise"/>.
        /// </summary>
        /// <param name="lineString">The LineString to be used to create a copy.</param>
        /// <param name="center">The center where to transform the LineString around.</param>
        /// <param name="angle">The angle to rotate in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</param>
        /// <returns>The copy of the LineString after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static LineString RotatedCopyBy(LineString lineString, Point center, double angle)
        {
            return RotatedCopyBy(lineString, center, angle, MeasuringUnit.DegreeCounterClockwise);
        }

        /// <summary>
        /// Rotates a copy of the given <paramref name="lineString"/> around the <paramref name="center"/> with the specified <paramref name="angle"/> in 
        /// the given <paramref name="unit"/>.
        /// </summary>
        /// <param name="lineString">The LineString to be used to create the copy.</param>
        /// <param name="center">The center where to transform the LineString around.</param>
        /// <param name="angle">The angle to rotate.</param>
        /// <param name="unit">The <see cref="MeasuringUnit"/> of the <paramref name="angle"/>.</param>
        /// <returns>The copy of the LineString after transforming in <see cref="MeasuringUnit.DegreeCounterClockwise"/>.</returns>
        public static LineString RotatedCopyBy(LineString lineString, Point center, double angle, MeasuringUnit unit)
        {
            // creates a copy of the list of LinePoints of the LineString
            LinePoint[] tmp = new LinePoint[lineString.Count];
            // A new array and a new LineString are built from the original's elements before
            // rotating.
            lineString.CopyTo(tmp, 0);

            // creates a new LineString with the copy of the old list
            LineString copy = new LineString(tmp);

            // transforms the new copy of the LineString
            return RotateBy(copy, center, angle, unit);
        }

        /// <summary>
        /// Scales the given point to the specified center with the specified factors.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <param name="center">The center where to transform the point to.</param>
        /// <param name="xFactor">The x-factor.</param>
        /// <param name="yFactor">The y-factor.</param>
        /// <returns>The Point after transforming.</returns>
        public static Point ScaleBy(Point point, Point center, double xFactor, double yFactor)
        {
            // move point to origin
            MoveBy(point, -center.X, -center.Y);

            // create transformation matrix
            Math.Matrix scaleMatrix = new Math.Matrix(2, 2);
            // The factors sit on the diagonal, and the scaling is relative to center. For example,
            // point (4, 6) with center (2, 2) and factors 2 and 0.5 moves to (2, 4), scales to (4,
            // 2), then moves back to (6, 4). A factor of 1 leaves that axis as it was, and 0
            // collapses it onto the center.
            scaleMatrix[0, 0] = xFactor;
            scaleMatrix[1, 1] = yFactor;

            // create vector for shorter writing and readability
            Math.Vector vector = new Math.Vector(2);
            // Z does not take part, so it is unchanged.
            vector[0] = point.X;
            vector[1] = point.Y;

            // do transform
            Math.Vector transformationResult = scaleMatrix * vector;

            // set transformed point
            point.X = transformationResult[0];
            point.Y = transformationResult[1];

            // move point back
            MoveBy(point, center.X, center.Y);

            // Returns the modified argument.
            return point;
        }

        /// <summary>
        /// Scales a copy of the given <paramref name="point"/> to the specified <paramref name="center"/> with the specified <paramref name="xFactor"/> and the 
        /// <paramref name="yFactor"/>.
        /// </summary>
        /// <param name="point">The point to be used to create the copy.</param>
        /// <param name="center">The center where to transform the point to.</param>
        /// <param name="xFactor">The x-factor.</param>
        /// <param name="yFactor">The y-factor.</param>
        /// <returns>The copy of the Point after transforming.</returns>
        public static Point ScaledCopyBy(Point point, Point center, double xFactor, double yFactor)
        {
            // The copy is built from X and Y only.
            Point result = new Point(point.X, point.Y);
            return ScaleBy(result, center, xFactor, yFactor);
        }

        /// <summary>
        /// Transforms the given <paramref name="point"/> according to the given <paramref name="matrix2d"/>.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <param name="matrix2d">The matrix with the transformation information.</param>
        /// <returns>The Point after transforming.</returns>
        public static Point TransformBy(Point point, Math.Matrix matrix2d)
        {
            // create vector for shorter writing and readability
            Math.Vector vector = new Math.Vector(2);
            // There is no centering: the matrix acts about the origin and needs two columns to
            // multiply the two-element vector.
            vector[0] = point.X;
            vector[1] = point.Y;

            // do transform
            Math.Vector transformationResult = matrix2d * vector;

            // set transformed point
            point.X = transformationResult[0];
            // Z is unchanged, and the argument is modified and returned.
            point.Y = transformationResult[1];

            return point;
        }

        /// <summary>
        /// Transforms a copy of the given <paramref name="point"/> according to the given <paramref name="matrix2d"/>.
        /// </summary>
        /// <param name="point">The point to use to create the copy.</param>
        /// <param name="matrix2d">The matrix with the transformation information.</param>
        /// <returns>The copy of the Point after transforming.</returns>
        public static Point TransformedCopyBy(Point point, Math.Matrix matrix2d)
        {
            // The copy's Z is set to 0 rather than taken from point.
            Point result = new Point(point.X, point.Y, 0);
            return TransformBy(result, matrix2d);
        }

        /// <summary>
        /// Moves a given point according to the specified x- and y-offset.
        /// </summary>
        /// <param name="point">The point ro be moved.</param>
        /// <param name="xOffset">The x-offset.</param>
        /// <param name="yOffset">The y-offset</param>
        /// <returns>The Point after moving.</returns>
        public static Point MoveBy(Point point, double xOffset, double yOffset)
        {
            // For example, (1, 2) moved by (3, -1) becomes (4, 1). The argument itself is changed
            // and returned.
            point.X += xOffset;
            point.Y += yOffset;

            return point;
        }

        /// <summary>
        /// Simply moves the given point around the specified x- and y-offset.
        /// </summary>
        /// <param name="point">The point to use as base of copy.</param>
        /// <param name="xOffset">The x-offset.</param>
        /// <param name="yOffset">The y-offset.</param>
        /// <returns>Returns a copy of the given <paramref name="point"/> after moving.</returns>
        public static Point MovedCopyBy(Point point, double xOffset, double yOffset)
        {
            // The copy is built from X and Y only.
            Point result = new Point(point.X, point.Y);
            return MoveBy(result, xOffset, yOffset);
        }

        /// <summary>
        /// Simply moves the given LineString around the specified x- and y-offset.
        /// </summary>
        /// <param name="lineString">The LineString to move.</param>
        /// <param name="xOffset">The x-offset.</param>
        /// <param name="yOffset">The y-offset.</param>
        /// <returns>The moved LineString.</returns>
        public static LineString MoveBy(LineString lineString, double xOffset, double yOffset)
        {
            // Every point is moved in place. An empty LineString is returned unchanged.
            for (int i = 0; i < lineString.Count; i++)
            {
                MoveBy(lineString[i], xOffset, yOffset);
            }

            return lineString;
        }

        /// <summary>
        /// Simply moves the given LineString around the specified x- and y-offset.
        /// </summary>
        /// <param name="lineString">The LineString to use as base of copy.</param>
        /// <param name="xOffset">The x-offset.</param>
        /// <param name="yOffset">The y-offset.</param>
        /// <returns>The moved LineString.</returns>
        public static LineString MovedCopyBy(LineString lineString, double xOffset, double yOffset)
        {
            // creates a copy of the list of LinePoints of the LineString
            LinePoint[] tmp = new LinePoint[lineString.Count];
            // A new array and a new LineString are built from the original's elements before
            // moving.
            lineString.CopyTo(tmp, 0);

            // creates a new LineString with the copy of the old list
            LineString copy = new LineString(tmp);

            // moves the new copy of the LineString
            return MoveBy(copy, xOffset, yOffset);
        }
    }
}
