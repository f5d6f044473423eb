/*
 * Lets managed code delete a COM popup menu item; the extern Delete has no managed body, so the
 * runtime forwards each call to the COM object.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A7FE6BC2-FC24-47A3-AFF7-67F5666B17A2")]
    [ComImport()]
    public class AcadPopupMenuItemClass : IAcadPopupMenuItem, AcadPopupMenuItem {
        
        // Methods
        [DispId(1610743826)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete();
    }
}
