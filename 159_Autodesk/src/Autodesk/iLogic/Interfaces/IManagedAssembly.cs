using System;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The ThisAssembly object of a rule: the rule's assembly with the components, patterns and
    /// constraints a rule adds and keeps up to date.
    /// </summary>
    public interface IManagedAssembly
    {
        Inventor.AssemblyDocument Document { get; }
        IManagedComponents Components { get; }
        IManagedPatterns Patterns { get; }
        IManagedConstraints Constraints { get; }
        IGeometry Geometry { get; }
        void BeginManage(string groupName = "");
        void EndManage(string groupName = "");
    }

    /// <summary>
    /// The components of ThisAssembly, added, placed and deleted by name.
    /// </summary>
    public interface IManagedComponents
    {
        void Delete(string occName);
    }

    /// <summary>
    /// The component patterns of ThisAssembly, added and deleted by name.
    /// </summary>
    public interface IManagedPatterns
    {
        void Delete(string pattName);
    }

    /// <summary>
    /// The constraints of ThisAssembly, added and deleted by name.
    /// </summary>
    public interface IManagedConstraints
    {
        void Delete(string consName);
    }

    /// <summary>
    /// A constraint (or the constraints of an iMate) that ThisAssembly's Constraints added.
    /// </summary>
    public interface IManagedConstraint
    {
        bool IsActive { get; set; }
    }

    /// <summary>
    /// Points in the document's length units, for placing components and drawing items.
    /// </summary>
    public interface IGeometry
    {
        Autodesk.iLogic.Types.DocumentUnitsPoint Point(double x, double y, double z);
        Autodesk.iLogic.Types.DocumentUnitsPoint2d Point2d(double x, double y);
    }
}
