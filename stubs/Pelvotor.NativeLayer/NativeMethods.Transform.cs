// Stands in for the host's native transform (LcLTransform3f) reads that Transform3D calls: after
// its type flags the record holds a 4x4 matrix, row by row, whose upper-left 3x3 is the linear part
// and whose last column is the translation.
public static unsafe partial class NativeMethods
{
    private static double* TransformMatrix(LcLTransform3f* transform) { return (double*)((byte*)transform + 8); }

    public static LcLMatrix3f* Transform3fGetLinear(LcLTransform3f* transform)
    {
        var linear = (LcLMatrix3f*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(LcLMatrix3f));
        double* m = TransformMatrix(transform);
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++) linear->m[row * 3 + column] = m[row * 4 + column];
        }
        return linear;
    }

    public static void Transform3fGetTranslation(LcLTransform3f* transform, double* xyz)
    {
        double* m = TransformMatrix(transform);
        xyz[0] = m[3];
        xyz[1] = m[7];
        xyz[2] = m[11];
    }
}
