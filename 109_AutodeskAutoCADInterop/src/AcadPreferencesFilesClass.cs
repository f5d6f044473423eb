/*
 * Stores and reads back a path for a named project on a COM preferences object. Both methods pass
 * strings as BSTRs and do all their work on the COM side.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// DefaultMember makes late-bound reflection calls that give an empty member name resolve to
    /// SupportPath.
    /// </summary>
    [DefaultMember("SupportPath")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("62FE64E5-6177-4565-B372-C01CCB8747ED")]
    [ComImport()]
    public class AcadPreferencesFilesClass : IAcadPreferencesFiles, AcadPreferencesFiles {
        
        // Methods
        [DispId(1610743857)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProjectFilePath([In()] [MarshalAs(UnmanagedType.BStr)] string ProjectName, [In()] [MarshalAs(UnmanagedType.BStr)] string ProjectFilePath);
        /// <summary>
        /// This method takes the project name used with SetProjectFilePath. The marshaler converts
        /// the BSTR result into a managed string.
        /// </summary>
        [DispId(1610743858)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProjectFilePath([In()] [MarshalAs(UnmanagedType.BStr)] string ProjectName);
    }
}
