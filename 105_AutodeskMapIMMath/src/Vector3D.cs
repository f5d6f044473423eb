using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math;

/// <summary>
///     Defines a vector with 3 components.
/// </summary>
public class Vector3D : Vector
{
    /// <summary>
    ///     Creates a new instance of the Vector3D class for a 3-dimensional vector.
    /// </summary>
    public Vector3D()
        : base(3)
    {
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class that is a copy of an existing vector.
    /// </summary>
    /// <param name="vect">
    ///     The existing vector to copy.
    /// </param>
    public Vector3D(Vector3D vect)
        : base(3)
    {
        this[0] = vect.XComponent;
        this[1] = vect.YComponent;
        this[2] = vect.ZComponent;
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class with the specified coordinates.
    /// </summary>
    /// <param name="xComponent">
    ///     The x-component of the vector.
    /// </param>
    /// <param name="yComponent">
    ///     The y-component of the vector.
    /// </param>
    /// <param name="zComponent">
    ///     The z-component of the vector.
    /// </param>
    public Vector3D(double xComponent, double yComponent, double zComponent)
        : base(3)
    {
        this[0] = xComponent;
        this[1] = yComponent;
        this[2] = zComponent;
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class with a specified line angle.
    /// </summary>
    /// <param name="angle">
    ///     The angle of the new vector.
    /// </param>
    /// <param name="omega">
    ///     The omega-angle of the new vector.
    /// </param>
    /// <param name="unit">
    ///     The unit of the angle.
    /// </param>
    /// <param name="clockwise">
    ///     Direction of the angle (clockwise or counterclockwise).
    /// </param>
    public Vector3D(double angle, double omega, Calculations.UnitOfAngle unit, bool clockwise)
        : base(3)
    {
        // The angle is measured from omega; clockwise subtracts, counterclockwise adds, so for
        // omega 10 and angle 30 in degrees the result is -20 or 40.
        if (clockwise)
        {
            angle = omega - angle;
        }
        else
        {
            angle = omega + angle;
        }

        angle = Calculations.Convert(angle, unit, Calculations.UnitOfAngle.Radians);

        // Straight up and straight down are handled apart because Tan at PI/2 and 3PI/2 has no
        // finite value.
        if (Calculations.ToleranceEquals(angle, System.Math.PI / 2.0))
        {
            this[0] = 0;
            this[1] = 1;
        }
        else if (Calculations.ToleranceEquals(angle, 3.0 * System.Math.PI / 2.0))
        {
            this[0] = 0;
            this[1] = -1;
        }
        else if (angle > System.Math.PI / 2.0 && angle < 3.0 * System.Math.PI / 2.0)
        {
            this[0] = -1;
            this[1] = -System.Math.Tan(angle);
        }
        else
        {
            this[0] = 1;
            this[1] = System.Math.Tan(angle);
        }

        this[2] = 0.0;
        // Normalising turns (1, tan) or (-1, -tan) into a unit vector, e.g. (1, 1) becomes about
        // (0.7071, 0.7071).
        Normalise();
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class with a specified line angle in currently set orientation (direction).
    /// </summary>
    /// <param name="angle">
    ///     The angle of the new vector.
    /// </param>
    /// <param name="omega">
    ///     The omega-angle of the new vector.
    /// </param>
    /// <param name="unit">
    ///     The unit of the angle.
    /// </param>
    public Vector3D(double angle, double omega, Calculations.UnitOfAngle unit)
        : base(3)
    {
        // Reads the shared sense of rotation once, so the result follows whatever it holds at
        // construction time.
        bool clockwise = Calculations.SenseOfRotation;
        Vector3D result = new Vector3D(angle, omega, unit, clockwise);

        XComponent = result.XComponent;
        YComponent = result.YComponent;
        ZComponent = result.ZComponent;
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class by rotating a specified vector by the provided angle of rotation.
    /// </summary>
    /// <param name="vect">
    ///     The vector to be rotated.
    /// </param>
    /// <param name="angle">
    ///     The angle of rotation.
    /// </param>
    /// <param name="unit">
    ///     The unit of the provided angle rotation.
    /// </param>
    public Vector3D(Vector3D vect, double angle, Calculations.UnitOfAngle unit)
        : base(3)
    {
        // The input vector is copied first so that Rotate does not change the caller's vector.
        Vector3D vector = new Vector3D(vect.XComponent, vect.YComponent, vect.ZComponent);
        vector.Rotate(angle, unit);

        this[0] = vector.XComponent;
        this[1] = vector.YComponent;
        this[2] = vector.ZComponent;
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class that corresponds with the provided Point3D.
    /// </summary>
    /// <param name="pt">
    ///     The point for which to create the new vector3D.
    /// </param>
    public Vector3D(Point3D pt)
        : base(3)
    {
        this[0] = pt.X;
        this[1] = pt.Y;
        this[2] = pt.Z;
    }

    /// <summary>
    ///     Creates a new instance of the Vector3D class that corresponds with the direction from the point pt1
    ///     to the point pt2.
    /// </summary>
    /// <param name="pt1">
    ///     The point from which the direction is measured.
    /// </param>
    /// <param name="pt2">
    ///     The point where the direction points to.
    /// </param>
    public Vector3D(Point3D pt1, Point3D pt2)
        : base(3)
    {
        this[0] = pt2.X - pt1.X;
        this[1] = pt2.Y - pt1.Y;
        this[2] = pt2.Z - pt1.Z;
    }

    /// <summary>
    ///     Returns the signed angle between this vector and the specified vector.
    ///     The sign depends on the side of the specified vector and the currently set sense of rotation.
    /// </summary>
    /// <param name="vect">
    ///     The vector to calculate the angle with.
    /// </param>
    /// <param name="unit">
    ///     The unit of the angle.
    /// </param>
    /// <returns>
    ///     The signed angle between both vectors.
    /// </returns>
    public double Angle(Vector3D vect, Calculations.UnitOfAngle unit)
    {
        double result;
        // A zero-length vector on either side makes this a division by zero, giving NaN, and Acos
        // of NaN is NaN.
        double cos = (this * vect) / (Length * vect.Length);
        // Rounding can push the cosine a little past 1 or -1, where Acos gives NaN; values within
        // 1e-15 over the limit are snapped to 0 or PI.
        if (cos >= 1 && cos < 1.000000000000001)
        {
            result = 0;
        }
        else if (cos < -1 && cos > -1.000000000000001)
        {
            result = System.Math.PI;
        }
        else
        {
            result = System.Math.Acos(cos);
        }

        // The angle is negated when the vector lies on the left while the sense is clockwise, or
        // not on the left while it is counterclockwise. Collinear vectors count as not on the
        // left.
        if ((VectorOntheLeftSide(vect) && Calculations.SenseOfRotation) || (!VectorOntheLeftSide(vect) && !Calculations.SenseOfRotation))
        {
            result = -1 * result;
        }

        result = Calculations.Convert(result, Calculations.UnitOfAngle.Radians, unit);
        return result;
    }

    /// <summary>
    /// Same as the overload above, but the sense of rotation is passed in instead of read from
    /// Calculations.
    /// </summary>
    public double Angle(Vector3D vect, Calculations.UnitOfAngle unit, bool clockwise)
    {
        double result;
        double cos = (this * vect) / (Length * vect.Length);
        if (cos >= 1 && cos < 1.000000000000001)
        {
            result = 0;
        }
        else if (cos < -1 && cos > -1.000000000000001)
        {
            result = System.Math.PI;
        }
        else
        {
            result = System.Math.Acos(cos);
        }

        // clockwise != false means the same as clockwise.
        if ((VectorOntheLeftSide(vect) && clockwise != false) || (!VectorOntheLeftSide(vect) && !clockwise))
        {
            result = -1 * result;
        }

        result = Calculations.Convert(result, Calculations.UnitOfAngle.Radians, unit);
        return result;
    }

    /// <summary>
    ///     Returns the smallest angle between this vector and the specified vector.
    ///     This value is always positive and between 0 and PI: [0..PI].
    /// </summary>
    /// <param name="vect">
    ///     The vector to calculate the angle with.
    /// </param>
    /// <param name="unit">
    ///     The unit of the angle.
    /// </param>
    /// <returns>
    ///     The unsigned smallest angle between both vectors.
    /// </returns>
    public double SmallestAngle(Vector3D vect, Calculations.UnitOfAngle unit)
    {
        double result;
        double cos = (this * vect) / (Length * vect.Length);
        if (cos >= 1 && cos < 1.000000000000001)
        {
            result = 0;
        }
        else if (cos < -1 && cos > -1.000000000000001)
        {
            result = System.Math.PI;
        }
        else
        {
            result = System.Math.Acos(cos);
        }

        result = Calculations.Convert(result, Calculations.UnitOfAngle.Radians, unit);
        return result;
    }

    /// <summary>
    ///     Returns true if the provided vector is colinear with this instance, it returns false otherwise.
    ///     Two vectors are colinear if the inproducts of the normalised vectors generates the value 1 or -1.
    ///     Note 1: Colinear vectors can have the same or opposite direction.
    ///     Note 2: The vectors are normalised, but the provided vector is not changed.
    /// </summary>
    /// <param name="vect">
    ///     The vector to be compared with this instance.
    /// </param>
    public bool IsColinear(Vector3D vect)
    {
        // The absolute value makes opposite directions count as collinear as well; e.g. (1,0,0)
        // and (-2,0,0) give 1.
        double innProd = System.Math.Abs(ScalarProduct(vect) / (Length * vect.Length));
        return Calculations.ToleranceEquals(innProd, 1);

    }

    /// <summary>
    /// Tests collinearity by requiring every 3x3 determinant made from a unit axis, this vector and
    /// vect to be within Calculations.Tolerance of zero.
    /// </summary>
    public bool IsColinearBis(Vector3D vect)
    {
        Vector3D norm1 = new Vector3D(1, 0, 0.0);
        Vector3D norm2 = new Vector3D(0, 1, 0.0);
        Vector3D norm3 = new Vector3D(0, 0, 1);
        ThreeThreeMatrix matrix1 = new ThreeThreeMatrix(norm1, this, vect);
        ThreeThreeMatrix matrix2 = new ThreeThreeMatrix(norm2, this, vect);
        ThreeThreeMatrix matrix3 = new ThreeThreeMatrix(norm3, this, vect);
        return ((System.Math.Abs(matrix1.Determinant()) <= Calculations.Tolerance) && (System.Math.Abs(matrix2.Determinant()) <= Calculations.Tolerance) && (System.Math.Abs(matrix3.Determinant()) <= Calculations.Tolerance));
    }

    /// <summary>
    ///     Returns a normalised orthogonal vector to the current vector.
    ///     You will get the vector pointing to the left if the provided argument is true,
    ///     and the other one pointing to the right otherwise.
    /// </summary>
    /// <returns>
    ///     A normalised orthogonal vector.
    /// </returns>
    public Vector3D NormalisedOrthogonalVector(bool vectorPointingToTheLeft)
    {
        // Dividing the orthogonal vector by its own length yields unit length; a vector with zero
        // x and y gives a division by zero.
        Vector3D orth = OrthogonalVector(vectorPointingToTheLeft);
        double d = orth.Length;
        return orth / d;
    }

    /// <summary>
    ///     Returns a normalised orthogonal vector to the current vector, pointing to the left.
    /// </summary>
    public Vector3D NormalisedOrthogonalVector()
    {
        return NormalisedOrthogonalVector(true);
    }

    /// <summary>
    ///     Returns an orthogonal vector to this one with the same length as this vector.
    ///     You will get the vector pointing to the left if the provided argument is true,
    ///     and the other one pointing to the right otherwise.
    /// </summary>
    /// <param name="vectorPointingToTheLeft">
    ///     If vectorPointingToTheLeft is true, the vector will point to the left, otherwise it will point to the right.
    /// </param>
    public Vector3D OrthogonalVector(bool vectorPointingToTheLeft)
    {
        // Only x and y are used: (x, y) becomes (-y, x), a 90-degree counterclockwise turn in the
        // XY plane, and z is dropped. For (3, 4, 5) the left vector is (-4, 3, 0).
        Vector3D result = new Vector3D();
        result.XComponent = -1 * YComponent;
        result.YComponent = XComponent;
        result.ZComponent = 0;
        if (vectorPointingToTheLeft)
        {
            return result;
        }
        else
        {
            return (-1 * result);
        }
    }

    /// <summary>
    ///     Returns a orthogonal vector to this one pointing to the left.
    /// </summary>
    public Vector3D OrthogonalVector()
    {
        return OrthogonalVector(true);
    }

    /// <summary>
    ///     Rotates this vector by the specified angle.
    /// </summary>
    /// <param name="angle">
    ///     The angle of rotation.
    /// </param>
    /// <param name="unit">
    ///     The unit of the provided angle.
    /// </param>
    public void Rotate(double angle, Calculations.UnitOfAngle unit)
    {
        // Any unit other than gons or degrees is taken to be radians already.
        if (unit == Calculations.UnitOfAngle.Gons)
        {
            angle = Calculations.FromGonsToRadians(angle);
        }
        else if (unit == Calculations.UnitOfAngle.Degrees)
        {
            angle = Calculations.FromDegreesToRadians(angle);
        }

        double cos = System.Math.Cos(angle);
        double sin = System.Math.Sin(angle);
        // Rotation about the z axis; z stays unchanged, and a positive angle turns
        // counterclockwise.
        double[,] data = new[,] { { cos, -sin, 0 }, { sin, cos, 0 }, { 0, 0, 1 } };
        ThreeThreeMatrix matrix = new ThreeThreeMatrix(data);

        Vector3D result = matrix * this;
        XComponent = result.XComponent;
        YComponent = result.YComponent;
        ZComponent = result.ZComponent;
    }

    /// <summary>
    ///     Returns the scalar or inner product of this vector with the provided vector.
    /// </summary>
    /// <param name="vect">
    ///     The vector to calculate the scalar product with.
    /// </param>
    /// <returns>
    ///     The scalar product of this vector by the provided one.
    /// </returns>
    public double ScalarProduct(Vector3D vect)
    {
        return this * vect;
    }

    /// <summary>
    ///     Returns true if the provided vector is located on the left side of the current instance.
    /// </summary>
    /// <param name="vector">
    ///     The vector to be evaluated against the current instance.
    /// </param>
    public bool VectorOntheLeftSide(Vector3D vector)
    {
        TwoTwoMatrix matrix = new TwoTwoMatrix(this, vector);

        // The sign of the 2x2 determinant of the two vectors gives the side; ToleranceGreater
        // makes near-collinear vectors count as not on the left.
        return Calculations.ToleranceGreater(matrix.Determinant(), 0);
    }

    /// <summary>
    ///     Allows the comparison of 2 vectors with a given tolerance value.
    /// </summary>
    /// <param name="v1">
    ///     The first vector in the comparison.
    /// </param>
    /// <param name="v2">
    ///     The second vector in the comparison.
    /// </param>
    /// <param name="tolerance">
    ///     The given tolerance value of the comparison.
    /// </param>
    public static bool ToleranceEquals(Vector3D v1, Vector3D v2, double tolerance)
    {
        // Matching exactly or both being null returns early. If only one is null, the component
        // reads below throw.
        if (v1 == v2)
        {
            return true;
        }
        else
        {
            // Each component is checked on its own against the tolerance, so this is a per-axis
            // box test and not a distance test.
            if (System.Math.Abs(v1.XComponent - v2.XComponent) > tolerance)
            {
                return false;
            }
            else
            {
                if (System.Math.Abs(v1.YComponent - v2.YComponent) > tolerance)
                {
                    return false;
                }
                else
                {
                    if (System.Math.Abs(v1.ZComponent - v2.ZComponent) > tolerance)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Allows the comparison of 2 vectors with the tolerance value of the Geometry.Calculations class.
    /// </summary>
    /// <param name="v1">
    ///     The first vector in the comparison.
    /// </param>
    /// <param name="v2">
    ///     The second vector in the comparison.
    /// </param>
    public static bool ToleranceEquals(Vector3D v1, Vector3D v2)
    {
        if (v1 == v2)
        {
            return true;
        }
        else
        {
            if (System.Math.Abs(v1.XComponent - v2.XComponent) > Calculations.Tolerance)
            {
                return false;
            }
            else
            {
                if (System.Math.Abs(v1.YComponent - v2.YComponent) > Calculations.Tolerance)
                {
                    return false;
                }
                else
                {
                    if (System.Math.Abs(v1.ZComponent - v2.ZComponent) > Calculations.Tolerance)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Compares this vector to another object.
    ///     If the other object is a Vector3D and has the same value as this Vector3d, true is returned.
    ///     If not, false is returned.
    /// </summary>
    /// <param name="obj">
    ///     The object to compare to this vector.
    /// </param>
    /// <returns>
    ///     True if the other object is a Vector3D and has the same value as this Vector3D.
    ///     False otherwise.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Equality is exact, component by component, so this agrees with == and not with
        // ToleranceEquals.
        return (obj is Vector3D && this == (Vector3D)obj);
    }

    public override int GetHashCode()
    {
        // Components are truncated to int, so vectors equal under == always hash the same, while
        // vectors that differ only in fractions collide.
        return ((int)XComponent ^ (int)YComponent ^ (int)ZComponent);
    }

    /// <summary>
    ///     Returns true if both vectors have the same value for their respective components.
    /// </summary>
    /// <param name="vect1">
    ///     the first vector that will be tested for equality.
    /// </param>
    /// <param name="vect2">
    ///     the second vector that will be tested for equality.
    /// </param>
    public static bool operator ==(Vector3D vect1, Vector3D vect2)
    {
        // if both are null, return true
        object vectobj1 = vect1;
        object vectobj2 = vect2;

        if (vectobj1 == null && vectobj2 == null)
        {
            return true;
        }

        // if one is null, but not both, return false.
        if (vectobj1 == null && vectobj2 != null)
        {
            return false;
        }

        // if one is null, but not both, return false.
        if (vectobj1 != null && vectobj2 == null)
        {
            return false;
        }

        if (vect1.XComponent != vect2.XComponent)
        {
            return false;
        }

        if (vect1.YComponent != vect2.YComponent)
        {
            return false;
        }

        if (vect1.ZComponent != vect2.ZComponent)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    ///     Returns true if the vectors do not have equal components.
    /// </summary>
    /// <param name="vect1">
    ///     the first vector that will be tested for equality.
    /// </param>
    /// <param name="vect2">
    ///     the second vector that will be tested for equality.
    /// </param>
    public static bool operator !=(Vector3D vect1, Vector3D vect2)
    {
        return !(vect1 == vect2);
    }

    /// <summary>
    ///     Returns the scalar product of the provided vectors.
    /// </summary>
    /// <param name="vect1">
    ///     the left operand of the operator.
    /// </param>
    /// <param name="vect2">
    ///     the right operand of the operator.
    /// </param>
    public static double operator *(Vector3D vect1, Vector3D vect2)
    {
        return (vect1.XComponent * vect2.XComponent + vect1.YComponent * vect2.YComponent + vect1.ZComponent * vect2.ZComponent);
    }

    /// <summary>
    ///     Adds the vector on the right to the vector on the left and returns the resulting vector.
    /// </summary>
    /// <param name="vect1">
    ///     the left operand.
    /// </param>
    /// <param name="vect2">
    ///     the right operand.
    /// </param>
    /// <exception cref="InvalidDimensionException">
    ///     Cannot add a vector to another one if both of them do not have the same dimension.
    /// </exception>
    public static Vector3D operator +(Vector3D vect1, Vector3D vect2)
    {
        Vector result = (Vector)vect1 + (Vector)vect2;

        return new Vector3D(result[0], result[1], result[2]);
    }

    /// <summary>
    ///     Subtracts the vector on the right from the vector on the left and returns the resulting vector.
    /// </summary>
    /// <param name="vect1">
    ///     the left operand.
    /// </param>
    /// <param name="vect2">
    ///     the right operand.
    /// </param>
    /// <exception cref="InvalidDimensionException">
    ///     Cannot subtract a vector from another one if both of them do not have the same dimension.
    /// </exception>
    public static Vector3D operator -(Vector3D vect1, Vector3D vect2)
    {
        Vector result = (Vector)vect1 - (Vector)vect2;
        return new Vector3D(result[0], result[1], result[2]);
    }

    /// <summary>
    ///     Multiplies this vector with a scalar number and returns the result.
    /// </summary>
    /// <param name="d">
    ///     the left operand.
    /// </param>
    /// <param name="vect">
    ///     the right operand.
    /// </param>
    /// <exception cref="NotSupportedException">
    ///     Zero length vectors are not supported.
    /// </exception>
    public static Vector3D operator *(double d, Vector3D vect)
    {
        Vector result = d * (Vector)vect;
        return new Vector3D(result[0], result[1], result[2]);
    }

    /// <summary>
    ///     Multiplies this vector with a scalar number and returns the result.
    /// </summary>
    /// <param name="vect">
    ///     the left operand.
    /// </param>
    /// <param name="d">
    ///     the right operand.
    /// </param>
    /// <exception cref="NotSupportedException">
    ///     Zero length vectors are not supported.
    /// </exception>
    public static Vector3D operator *(Vector3D vect, double d)
    {
        Vector result = d * (Vector)vect;
        return new Vector3D(result[0], result[1], result[2]);
    }

    /// <summary>
    ///     Divides this vector with a scalar number and returns the result.
    /// </summary>
    /// <param name="vect">
    ///     the left operand.
    /// </param>
    /// <param name="d">
    ///     the right operator.
    /// </param>
    /// <exception cref="NotSupportedException">
    ///     Zero length vectors are not supported.
    /// </exception>
    public static Vector3D operator /(Vector3D vect, double d)
    {
        Vector result = (Vector)vect / d;
        return new Vector3D(result[0], result[1], result[2]);
    }

    /// <summary>
    ///     Returns or sets the x component of this vector.
    /// </summary>
    public double XComponent
    {
        get
        {
            return this[0];
        }
        set
        {
            this[0] = value;
        }
    }

    /// <summary>
    ///     Returns or sets the y component of the current vector.
    /// </summary>
    public double YComponent
    {
        get
        {
            return this[1];
        }
        set
        {
            this[1] = value;
        }
    }

    /// <summary>
    ///     Returns or sets the z component of the current vector.
    /// </summary>
    public double ZComponent
    {
        get
        {
            return this[2];
        }
        set
        {
            this[2] = value;
        }
    }
}
