/*
 * Declares a COM callback interface with one method for each primitive kind: triangle, line, point
 * and snap point. Each method receives the vertices of that primitive as InwSimpleVertex interface
 * pointers.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("1F4067D7-48FB-4759-BB8E-3E4A281FC841")]
    public interface InwSimplePrimitivesCB
    {
        #region Properties + methods
        /// <summary>
        /// Here DispId is placed before MethodImpl, but attribute order has no effect. The vtable
        /// slot comes only from this method's position in the declaration.
        /// </summary>
        [DispId(0x60020000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Triangle([In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v1,
            [In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v2,
            [In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v3);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020001)]
        void Line([In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v1, [In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v2);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020002)]
        void Point([In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v1);

        /// <summary>
        /// SnapPoint takes a single vertex, just as Point does, so the two are told apart only by
        /// which method gets called.
        /// </summary>
        [DispId(0x60020003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SnapPoint([In, MarshalAs(UnmanagedType.Interface)] InwSimpleVertex v1);
        #endregion
    }
}
