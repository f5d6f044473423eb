/*
 * Reads the native 3D transform and its affine components into managed values. Transform3D returns
 * its linear part as a Matrix3 and copies its translation out through a three-double stack buffer.
 * Transform3DComponents reads and writes its four parts straight in the native record at byte
 * offsets: the scale as three doubles at 0, then two rotations, then the translation. Vectors are
 * copied out and in by value, while rotations read back as wrappers over the native memory and are
 * written by copying bytes.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Transform3D that read its native transform (LcLTransform3f): its linear part
    /// and its translation.
    /// </summary>
    public partial class Transform3D
    {
        private string ToStringImpl()
        {
            return string.Format(CultureInfo.CurrentCulture, "({0},{1})", GetLinear(), GetTranslation());
        }

        private unsafe Matrix3 GetLinear()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcLMatrix3f* linear = NativeMethods.Transform3fGetLinear(GetNativePtr());
            GC.KeepAlive(this);
            // The matrix is wrapped with eWRAPPER ownership and no parent, unlike the rotations
            // below, which are eEXTERNAL with this object as source.
            return Matrix3.InternalCreator((IntPtr)linear, NativeHandleOwnership.eWRAPPER, null);
        }

        private unsafe Vector3D GetTranslation()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The native call fills the three doubles; stackalloc memory needs no pinning and is
            // gone when the method returns, so its values are copied into a new Vector3D first.
            double* xyz = stackalloc double[3];
            NativeMethods.Transform3fGetTranslation(GetNativePtr(), xyz);
            GC.KeepAlive(this);
            return Vector3D.Create(xyz[0], xyz[1], xyz[2]);
        }
    }

    /// <summary>
    /// The members of Transform3DComponents that read and write its native components
    /// (LcLComponentAffine3f): scale, scale orientation, rotation and translation, in that order.
    /// </summary>
    public partial class Transform3DComponents
    {
        private string ToStringImpl()
        {
            return string.Format(CultureInfo.CurrentCulture, "({0},{1},{2},{3})", GetScale(), GetScaleOrientation(), GetRotation(), GetTranslation());
        }

        private unsafe byte* Part(int offset, bool readOnly)
        {
            // Getters pass true and setters false, the same read and write split the other native
            // calls use, so the check runs before any byte is read or written.
            NativeHandleImpl.RuntimeChecks(this, readOnly);
            byte* part = (byte*)GetNativePtr() + offset;
            GC.KeepAlive(this);
            return part;
        }

        private static unsafe int ScaleOrientationOffset { get { return 3 * sizeof(double); } }

        /// <summary>
        /// Offsets chain from the 24-byte scale: with a rotation of R bytes, the scale orientation
        /// starts at 24, the rotation at 24 + R and the translation at 24 + 2R.
        /// </summary>
        private static unsafe int RotationOffset { get { return ScaleOrientationOffset + sizeof(LcLRotation3f); } }

        private static unsafe int TranslationOffset { get { return RotationOffset + sizeof(LcLRotation3f); } }

        private unsafe Vector3D GetVector(int offset)
        {
            var xyz = (double*)Part(offset, true);
            return Vector3D.Create(xyz[0], xyz[1], xyz[2]);
        }

        private unsafe void SetVector(int offset, Vector3D value)
        {
            if ((object)value == null)
            {
                throw new ArgumentNullException("value");
            }
            var xyz = (double*)Part(offset, false);
            xyz[0] = value.X;
            xyz[1] = value.Y;
            xyz[2] = value.Z;
        }

        private unsafe Rotation3D GetRotationAt(int offset)
        {
            // The wrapper points into this record rather than at a copy, so it shows later writes
            // to the same part.
            return Rotation3D.InternalCreator((IntPtr)Part(offset, true), NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe void SetRotationAt(int offset, Rotation3D value)
        {
            if ((object)value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Copies exactly sizeof(LcLRotation3f) bytes of the value over the part; the value is
            // kept alive until the copy has finished.
            Buffer.MemoryCopy(value.GetNativePtr(), Part(offset, false), sizeof(LcLRotation3f), sizeof(LcLRotation3f));
            GC.KeepAlive(value);
        }

        private Vector3D GetScale() { return GetVector(0); }

        private void SetScale(Vector3D value) { SetVector(0, value); }

        private Rotation3D GetScaleOrientation() { return GetRotationAt(ScaleOrientationOffset); }

        private void SetScaleOrientation(Rotation3D value) { SetRotationAt(ScaleOrientationOffset, value); }

        private Rotation3D GetRotation() { return GetRotationAt(RotationOffset); }

        private void SetRotation(Rotation3D value) { SetRotationAt(RotationOffset, value); }

        private Vector3D GetTranslation() { return GetVector(TranslationOffset); }

        private void SetTranslation(Vector3D value) { SetVector(TranslationOffset, value); }
    }
}
