// Stands in for the CAD host's application type library (namespace Autodesk.AutoCAD.Interop):
// the base interfaces and object types that the extended interfaces, classes and event
// delegates of part 109 name. Declarations only; the host implements them.
namespace Autodesk.AutoCAD.Interop
{
    public partial interface IAcadApplication { }
    public partial interface IAcadUtility { }
    public partial interface IAcadPreferencesOutput { }
    public partial interface IAcadPopupMenus { }
    public partial interface IAcadPopupMenuItem { }

    public partial interface AcadPopupMenu { }
    public partial interface AcadPopupMenus { }
    public partial interface AcadPopupMenuItem { }
    public partial interface AcadPreferencesFiles { }
    public partial interface AcadSelectionSet { }
    public partial interface AcadSelectionSets { }
    public partial interface AcadToolbar { }
    public partial interface AcadToolbarItem { }
}
