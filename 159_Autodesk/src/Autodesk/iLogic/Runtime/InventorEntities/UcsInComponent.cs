using System;
using Inventor;

namespace Autodesk.iLogic.Runtime.InventorEntities
{
    /// <summary>
    /// A coordinate system that constraints can join: a user coordinate system, or the origin of
    /// a document (its first three work planes). Its planes are numbered 0 = XY, 1 = XZ, 2 = YZ.
    /// </summary>
    public class UcsOrOrigin
    {
        internal UcsOrOrigin(UserCoordinateSystem ucs)
        {
            UserCoordinateSystem = ucs;
        }

        internal UcsOrOrigin(Document originOf)
        {
            OriginDocument = originOf;
        }

        /// <summary>
        /// Null for a document's origin.
        /// </summary>
        public UserCoordinateSystem UserCoordinateSystem { get; }

        /// <summary>
        /// Null for a user coordinate system.
        /// </summary>
        public Document OriginDocument { get; }

        public WorkPlane GetWorkPlane(int planeIndex)
        {
            if (planeIndex < 0 || planeIndex > 2)
                throw new ArgumentOutOfRangeException(nameof(planeIndex));
            if (UserCoordinateSystem != null)
                return planeIndex == 0 ? UserCoordinateSystem.XYPlane : planeIndex == 1 ? UserCoordinateSystem.XZPlane : UserCoordinateSystem.YZPlane;
            // The origin's work planes 1, 2, 3 are YZ, XZ, XY.
            return Core.ManagedAssembly.UcsToUcsConstraint.GetWorkPlanes(OriginDocument)[3 - planeIndex];
        }

        public bool IsSameUcs(UcsOrOrigin other)
        {
            return other != null && UserCoordinateSystem == other.UserCoordinateSystem && OriginDocument == other.OriginDocument;
        }
    }

    /// <summary>
    /// A coordinate system as seen from an assembly: in a component (Occurrence set) or in the
    /// assembly itself (Occurrence null).
    /// </summary>
    public class UcsInComponent
    {
        internal UcsInComponent(ComponentOccurrence occurrence, UcsOrOrigin ucs)
        {
            Occurrence = occurrence;
            Ucs = ucs;
        }

        public ComponentOccurrence Occurrence { get; }

        public UcsOrOrigin Ucs { get; }

        /// <summary>
        /// The same coordinate system of the same component (compared by reference).
        /// </summary>
        public bool CoordinateSystemsAreTheSame(UcsInComponent other)
        {
            return other != null && Occurrence == other.Occurrence && Ucs.IsSameUcs(other.Ucs);
        }

        /// <summary>
        /// 0, 1 or 2 for the coordinate system's XY, XZ or YZ plane; -1 for any other plane.
        /// </summary>
        public static int GetWorkplaneIndex(UserCoordinateSystem ucs, WorkPlane workPlane)
        {
            if (ucs == null || workPlane == null)
                return -1;
            if (workPlane == ucs.XYPlane)
                return 0;
            if (workPlane == ucs.XZPlane)
                return 1;
            if (workPlane == ucs.YZPlane)
                return 2;
            return -1;
        }
    }

    /// <summary>
    /// One standard plane (0 = XY, 1 = XZ, 2 = YZ) of a coordinate system as seen from an
    /// assembly.
    /// </summary>
    public class UcsWorkplaneInComponent
    {
        /// <summary>
        /// A plane of a user coordinate system, in a component or (no occurrence) in the assembly.
        /// </summary>
        internal UcsWorkplaneInComponent(ComponentOccurrence occurrence, UserCoordinateSystem ucs, int planeIndex)
            : this(new UcsInComponent(occurrence, new UcsOrOrigin(ucs)), planeIndex)
        {
        }

        /// <summary>
        /// A plane of the origin of the assembly itself.
        /// </summary>
        internal UcsWorkplaneInComponent(Document assemblyDocument, int planeIndex)
            : this(new UcsInComponent(null, new UcsOrOrigin(assemblyDocument)), planeIndex)
        {
        }

        /// <summary>
        /// A plane of the origin of a component.
        /// </summary>
        internal UcsWorkplaneInComponent(ComponentOccurrence occurrence, int planeIndex)
            : this(new UcsInComponent(occurrence, new UcsOrOrigin(occurrence.Definition.Document as Document)), planeIndex)
        {
        }

        private UcsWorkplaneInComponent(UcsInComponent ucsInComponent, int planeIndex)
        {
            UcsInComponent = ucsInComponent;
            PlaneIndex = planeIndex;
        }

        public UcsInComponent UcsInComponent { get; }

        public int PlaneIndex { get; }

        public ComponentOccurrence Occurrence => UcsInComponent.Occurrence;

        public UcsOrOrigin Ucs => UcsInComponent.Ucs;
    }

    /// <summary>
    /// Finds user coordinate systems by name.
    /// </summary>
    public static class UcsFinder
    {
        /// <summary>
        /// Null when none has the name.
        /// </summary>
        public static UserCoordinateSystem GetUcs(UserCoordinateSystems coordinateSystems, string ucsName)
        {
            if (coordinateSystems == null)
                return null;
            foreach (UserCoordinateSystem ucs in coordinateSystems)
            {
                if (string.Equals(ucs.Name, ucsName, StringComparison.OrdinalIgnoreCase))
                    return ucs;
            }
            return null;
        }

        /// <summary>
        /// The user coordinate system of that name in the component a rule names, or in the
        /// assembly itself for an empty component name; throws, naming the calling function, when
        /// there is none.
        /// </summary>
        public static UcsInComponent GetUcs(AssemblyDocument assemblyDocument, Autodesk.iLogic.Types.ComponentArgument component, string ucsName, string callerName)
        {
            ComponentOccurrence occurrence = null;
            UserCoordinateSystem ucs;
            if (Autodesk.iLogic.Types.ComponentArgument.IsContainingAssembly(component))
            {
                ucs = GetUcs(assemblyDocument.ComponentDefinition.UserCoordinateSystems, ucsName);
            }
            else
            {
                occurrence = global::iLogic.CadAssemblyUtil.FindComponent((Document)assemblyDocument, component, callerName);
                ucs = GetUcsInComponent(occurrence, ucsName);
            }
            if (ucs == null)
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1}", callerName, ucsName));
            return new UcsInComponent(occurrence, new UcsOrOrigin(ucs));
        }

        /// <summary>
        /// A user coordinate system of the component's part or assembly; null when none has the
        /// name.
        /// </summary>
        public static UserCoordinateSystem GetUcsInComponent(ComponentOccurrence occurrence, string ucsName)
        {
            ComponentDefinition definition = occurrence.Definition;
            UserCoordinateSystems coordinateSystems = (definition as PartComponentDefinition)?.UserCoordinateSystems
                ?? (definition as AssemblyComponentDefinition)?.UserCoordinateSystems;
            return GetUcs(coordinateSystems, ucsName);
        }
    }
}
