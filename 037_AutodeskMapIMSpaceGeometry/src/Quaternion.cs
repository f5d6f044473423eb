/*
 * Quaternion arithmetic for 3D rotations, built on the four components of Vector4D, with X, Y and
 * Z first and the scalar W last, as FromAxisAngle passes them to the base constructor. The
 * axis-angle and rotation-matrix constructors delegate to the static builders, whose results are
 * copied by the Vector4D base constructor. ToRotationMatrix is the link to vectors: Rotate applies
 * its matrix, and FromRotationMatrix inverts it. The operators and Slerp hold no state beyond the
 * four components, so each call returns a new quaternion, except where a method writes into the
 * output arguments it receives.
 */
using System;

namespace Autodesk.Map.IM.SpaceGeometry
{
    public class Quaternion : Vector4D
    {
        #region Constructor(s)

        public Quaternion()
        {
        }

        /// <summary>
        /// Writes the inherited m_values array directly instead of calling a base constructor with
        /// values, so it depends on the implicit base constructor having created that array.
        /// </summary>
        public Quaternion(Vector4D other)
        {
            m_values[0] = other[0];
            m_values[1] = other[1];
            m_values[2] = other[2];
            m_values[3] = other[3];
        }

        public Quaternion(double r0, double r1, double r2, double r3)
            : base(r0, r1, r2, r3)
        {
        }

        /// <summary>
        /// Build a quaternion that represents an axis and its
        /// counter-clockwise rotation about the axis
        /// </summary>
        public Quaternion(Vector3D axis, double angle)
            : base(FromAxisAngle(axis, angle))
        {
        }

        /// <summary>
        /// Build a quaternion from the three columns of a rotation
        /// matrix
        /// </summary>
        public Quaternion(Vector3D rotVec1, Vector3D rotVec2, Vector3D rotVec3)
            : base(FromRotationMatrix(rotVec1, rotVec2, rotVec3))
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public Quaternion(Quaternion other)
        {
            m_values[0] = other[0];
            m_values[1] = other[1];
            m_values[2] = other[2];
            m_values[3] = other[3];
        }

        #endregion Constructor(s)

        /// <summary>
        /// Hamilton product, which is not commutative: with p as the unit vector part along X and q
        /// along Y, r.Z = p.X*q.Y = 1, while swapping them gives r.Z = -p.Y*q.X = -1.
        /// </summary>
        public static Quaternion operator *(Quaternion p, Quaternion q)
        {
            Quaternion r = new Quaternion();

            r.X = p.W * q.X + p.X * q.W + p.Y * q.Z - p.Z * q.Y;
            r.Y = p.W * q.Y + p.Y * q.W + p.Z * q.X - p.X * q.Z;
            r.Z = p.W * q.Z + p.Z * q.W + p.X * q.Y - p.Y * q.X;
            r.W = p.W * q.W - p.X * q.X - p.Y * q.Y - p.Z * q.Z;

            return r;
        }

        public static Quaternion operator +(Quaternion a, Quaternion b)
        {
            return new Quaternion(a[0] + b[0], a[1] + b[1], a[2] + b[2], a[3] + b[3]);
        }

        public static Quaternion operator -(Quaternion a, Quaternion b)
        {
            return new Quaternion(a[0] - b[0], a[1] - b[1], a[2] - b[2], a[3] - b[3]);
        }

        public static Quaternion operator *(Quaternion x, double a)
        {
            return new Quaternion(x.X * a, x.Y * a, x.Z * a, x.W * a);
        }

        /// <summary>
        /// Plain double division, so a zero divisor gives infinities or NaN rather than an
        /// exception.
        /// </summary>
        public static Quaternion operator /(Quaternion x, double a)
        {
            return new Quaternion(x.X / a, x.Y / a, x.Z / a, x.W / a);
        }

        public static Quaternion operator -(Quaternion x)
        {
            return new Quaternion(-x.X, -x.Y, -x.Z, -x.W);
        }

        /// <summary>
        /// convert this quaternion into a rotation matrix, 
        /// represented by its column vectors
        /// </summary>
        public void ToRotationMatrix(ref Vector3D outRotVec1, ref Vector3D outRotVec2, ref Vector3D outRotVec3)
        {
            // Doubled products are computed once and shared by the nine matrix entries. The result
            // is a rotation matrix only for a unit quaternion; for the identity (0,0,0,1) every
            // product is zero and the columns become the unit axes.
            double tx = 2 * X;
            double ty = 2 * Y;
            double tz = 2 * Z;
            double twx = tx * W;
            double twy = ty * W;
            double twz = tz * W;
            double txx = tx * X;
            double txy = ty * X;
            double txz = tz * X;
            double tyy = ty * Y;
            double tyz = tz * Y;
            double tzz = tz * Z;

            outRotVec1.X = 1 - (tyy + tzz);
            outRotVec1.Y = txy + twz;
            outRotVec1.Z = txz - twy;
            outRotVec2.X = txy - twz;
            outRotVec2.Y = 1 - (txx + tzz);
            outRotVec2.Z = tyz + twx;
            outRotVec3.X = txz + twy;
            outRotVec3.Y = tyz - twx;
            outRotVec3.Z = 1 - (txx + tyy);
        }

        public static Quaternion FromRotationMatrix(Vector3D rotVec1, Vector3D rotVec2, Vector3D rotVec3)
        {
            Vector3D[] rot = { rotVec1, 
                             rotVec2, 
                             rotVec3 };

            Quaternion outQuat = new Quaternion();
            // Cyclic successor table, 0 to 1, 1 to 2, 2 to 0, giving the two other axes j and k
            // for the chosen diagonal index i.
            int[] next = { 1, 2, 0 };
            double trace = rot[0].X + rot[1].Y + rot[2].Z;
            double s = 0;

            // A positive trace means W is the largest component, so s = sqrt(trace+1) = 2W is
            // never small. For the identity matrix, trace 3 gives s 2, W 1, then s 0.25 and zero
            // vector part.
            if (trace > 0.0)
            {
                s = Math.Sqrt(trace + 1.0);
                outQuat.W = 0.5 * s;
                s = 0.5 / s;
                outQuat.X = (rot[1].Z - rot[2].Y) * s;
                outQuat.Y = (rot[2].X - rot[0].Z) * s;
                outQuat.Z = (rot[0].Y - rot[1].X) * s;
            }
            else
            {
                // Otherwise the largest diagonal entry is picked so the square root argument stays
                // positive and s is not close to zero. For a half turn about X (diagonal 1, -1,
                // -1), i is 0, s = sqrt(4) = 2, X = 1, and W, Y, Z come out 0.
                int i = 0;
                if (rot[1].Y > rot[0].X)
                {
                    i = 1;
                }
                if (rot[2].Z > rot[i][i])
                {
                    i = 2;
                }
                int j = next[i];
                int k = next[j];

                s = Math.Sqrt(rot[i][i] - rot[j][j] - rot[k][k] + 1.0);
                outQuat[i] = 0.5 * s;
                s = 0.5 / s;
                // rot[j][k] reads component k of column j, so these are the off-diagonal pairs of
                // the matrix.
                outQuat.W = (rot[j][k] - rot[k][j]) * s;
                outQuat[j] = (rot[j][i] + rot[i][j]) * s;
                outQuat[k] = (rot[k][i] + rot[i][k]) * s;
            }

            return outQuat;
        }

        /// <summary>
        /// Build a quaternion that represents an axis and its
        /// counter-clockwise rotation about the axis
        /// </summary>
        public static Quaternion FromAxisAngle(Vector3D axis, double angle)
        {
            // The axis is not normalized here, so a non-unit axis gives a non-unit quaternion. A
            // half turn about (0,0,1) yields vector part (0,0,1) and W = cos(pi/2), which is
            // nearly 0.
            Vector3D v = Math.Sin(angle / 2.0) * axis;
            return new Quaternion(v.X, v.Y, v.Z, Math.Cos(angle / 2.0));
        }

        /// <summary>
        /// convert this Quaternion from a transformation into its axis
        /// an angle transformation
        /// </summary>
        public void ToAxisAngle(out Vector3D rkAxis, out double rfAngle)
        {
            // Length2 is a squared length, hence the square root when the axis is normalized. The
            // clamp keeps Acos defined when rounding pushes W just past 1.
            double length = VectorOperations.Length2(VectorOperations.ToVectorXYZ(this));
            if (length > 1e-5)
            {
                rfAngle = 2.0 * Math.Acos(VectorOperations.Clamp(this.W, -1.0, 1.0));
                rkAxis = VectorOperations.ToVectorXYZ(this) / Math.Sqrt(length);
            }
            else
            {
                // A near-zero vector part means no rotation, so the X axis is returned as an
                // arbitrary but valid axis.
                rfAngle = 0.0;
                rkAxis = new Vector3D(1, 0, 0);
            }
        }

        /// <summary>
        /// return the inverse of a quaternion
        /// </summary>
        public Quaternion Inverse()
        {
            double lenSq = VectorOperations.Length2(this);
            if (lenSq > 0.0)
            {
                // Dividing by the negated squared norm negates every component, and restoring the
                // sign of W gives the conjugate over the squared norm. For (0,0,1,1), lenSq 2
                // gives (0,0,-0.5,0.5).
                Quaternion outQuat = this / -lenSq;
                outQuat.W = -outQuat.W;

                return outQuat;
            }
            else
            {
                // A zero quaternion has no inverse, so a parameterless-constructed quaternion is
                // returned instead of dividing by zero.
                return new Quaternion();
            }
        }

        /// <summary>
        /// rotate a 3D vector by the quaternion
        /// </summary>
        public Vector3D Rotate(Vector3D rkVector)
        {
            Vector3D[] rotationMatrix = new Vector3D[3];
            this.ToRotationMatrix(ref rotationMatrix[0], ref rotationMatrix[1], ref rotationMatrix[2]);

            Vector3D outVec;
            // Each dot product uses one row of the column-stored matrix, so the result is the
            // matrix times the vector.
            outVec.X = VectorOperations.Dot(rkVector, new Vector3D(rotationMatrix[0].X, rotationMatrix[1].X, rotationMatrix[2].X));
            outVec.Y = VectorOperations.Dot(rkVector, new Vector3D(rotationMatrix[0].Y, rotationMatrix[1].Y, rotationMatrix[2].Y));
            outVec.Z = VectorOperations.Dot(rkVector, new Vector3D(rotationMatrix[0].Z, rotationMatrix[1].Z, rotationMatrix[2].Z));

            return outVec;
        }

        /// <summary>
        /// align one vector to another
        /// </summary>
        public Quaternion Align(Vector3D rkV1, Vector3D rkV2)
        {
            // Uses only its arguments, not this instance. With unit inputs, the bisector halves
            // the angle: W becomes the cosine of the half angle, and the cross product becomes the
            // axis scaled by its sine.
            Quaternion rotation = new Quaternion();
            Vector3D bisector = VectorOperations.Normalized(rkV1 + rkV2);

            rotation.W = VectorOperations.Dot(rkV1, bisector);
            if (rotation.W != 0.0)
            {
                Vector3D cross = VectorOperations.Cross(rkV1, bisector);
                rotation.X = cross.X;
                rotation.Y = cross.Y;
                rotation.Z = cross.Z;
            }
            else
            {
                // W of zero means the inputs point opposite ways, so a half turn about any
                // perpendicular axis is used. (-z,0,x) dotted with (x,y,z) is 0, and the larger
                // component is kept in the length to avoid dividing by nearly zero.
                if (Math.Abs(rkV1.X) >= Math.Abs(rkV1.Y))
                {
                    double invLength = 1.0 / Math.Sqrt(rkV1.X * rkV1.X + rkV1.Z * rkV1.Z);
                    rotation.X = -rkV1.Z * invLength;
                    rotation.Y = 0.0;
                    rotation.Z = rkV1.X * invLength;
                }
                else
                {
                    double invLength = 1.0 / Math.Sqrt(rkV1.Y * rkV1.Y + rkV1.Z * rkV1.Z);
                    rotation.X = 0.0;
                    rotation.Y = rkV1.Z * invLength;
                    rotation.Z = -rkV1.Y * invLength;
                }
            }
            return rotation;
        }

        /// <summary>
        /// spherical linear interpolation
        /// </summary>
        public static Quaternion Slerp(double fT, Quaternion rkP, Quaternion rkQ)
        {
            // compute the cosine of the angle between the two vectors.
            double cosOmega = VectorOperations.Clamp(VectorOperations.Dot(rkP, rkQ), -1.0, 1.0);
            Quaternion temp = rkQ;

            // q and -q encode the same rotation, so flipping to a non-negative dot product makes
            // the interpolation take the shorter arc.
            if (cosOmega < 0.0)
            {
                cosOmega = -cosOmega;
                temp = -temp;
            }

            double omega = Math.Acos(cosOmega);  // extract theta from dot product's cos theta
            double scale0 = 0.0;
            double scale1 = 0.0;
            // Near-identical inputs make sin(omega) nearly zero, so linear weights replace the
            // division. For fT 0.5 and omega pi/2, both spherical weights are sin(pi/4), about
            // 0.7071.
            if (Math.Abs(omega) >= 1e-5)
            {
                // spherical interpolation
                double invSinOmega = 1.0 / Math.Sin(omega);
                scale0 = Math.Sin((1.0 - fT) * omega) * invSinOmega;
                scale1 = Math.Sin(fT * omega) * invSinOmega;
            }
            else
            {
                // linear interpolation
                scale0 = 1.0 - fT;
                scale1 = fT;
            }

            return rkP * scale0 + temp * scale1;
        }

        /// <summary>
        /// spherical linear interpolation with extra spins
        /// </summary>
        public Quaternion SlerpExtraSpins(double fT, Quaternion rkP, Quaternion rkQ, int iExtraSpins)
        {
            // compute the cosine of the angle between the two vectors.
            double cosOmega = VectorOperations.Clamp(VectorOperations.Dot(rkP, rkQ), -1.0, 1.0);
            // Unlike Slerp, there is no shorter-arc flip. At fT 1 with one extra spin, scale0 is
            // sin(-pi)/sin(omega), which is 0, and scale1 is -1, giving -rkQ, the same rotation.
            double omega = Math.Acos(cosOmega);  // extract theta from dot product's cos theta

            if (Math.Abs(omega) >= 1e-5)
            {
                double extraSpinRadian = Math.PI * iExtraSpins * fT;

                double invSinOmega = 1.0 / Math.Sin(omega);
                double scale0 = Math.Sin((1.0 - fT) * omega - extraSpinRadian) * invSinOmega;
                double scale1 = Math.Sin(fT * omega + extraSpinRadian) * invSinOmega;

                return rkP * scale0 + rkQ * scale1;
            }
            else
            {
                // For nearly equal inputs rkP is returned for every fT, and the extra spins are
                // ignored.
                return rkP;
            }
        }
    }
}
