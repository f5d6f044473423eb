/*
 * Reads a flush constraint as a link between the same plane of two coordinate systems. Each side
 * can be a user coordinate system or the first three origin work planes of the assembly or of a
 * component occurrence. Each side is recorded as a UcsWorkplaneInComponent with its plane index,
 * and the constraint's offset value is kept. A constraint is valid only when both sides resolve to
 * the same plane index. UcsToUcsConstraintCapture groups three such constraints on one pair of
 * coordinate systems.
 */
using System;
using System.Linq;
using Inventor;
using Autodesk.iLogic.Runtime.InventorEntities;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    public class UcsToUcsConstraint
    {
        private readonly AssemblyDocument _assemblyDocument;
        private readonly AssemblyComponentDefinition _assemblyCompDef;

        internal FlushConstraint FlushConstraint { get; }
        internal UcsWorkplaneInComponent PlaneOne { get; }
        internal UcsWorkplaneInComponent PlaneTwo { get; }

        internal string Name => FlushConstraint.Name;
        internal double Offset { get; }
        /// <summary>
        /// Both planes must resolve and share a plane index; an entity of any other kind leaves its
        /// plane null and the constraint invalid.
        /// </summary>
        internal bool IsValid => PlaneOne != null && PlaneTwo != null
            && PlaneOne.PlaneIndex == PlaneTwo.PlaneIndex;
        /// <summary>
        /// Reads PlaneOne, so it may only be used on a valid constraint.
        /// </summary>
        internal int PlaneIndex => PlaneOne.PlaneIndex;

        /// <summary>
        /// True when both sides refer to the same coordinate systems as the other constraint's
        /// sides, in the same order.
        /// </summary>
        internal bool CoordinateSystemsAreTheSame(UcsToUcsConstraint otherConstraint)
        {
            return PlaneOne.UcsInComponent.CoordinateSystemsAreTheSame(otherConstraint.PlaneOne.UcsInComponent)
                && PlaneTwo.UcsInComponent.CoordinateSystemsAreTheSame(otherConstraint.PlaneTwo.UcsInComponent);
        }

        /// <summary>
        /// Errors while resolving the two entities are swallowed and leave the planes null, which
        /// IsValid reports; the offset is read regardless.
        /// </summary>
        internal UcsToUcsConstraint(FlushConstraint constraint, AssemblyDocument assemDoc)
        {
            FlushConstraint = constraint;
            _assemblyDocument = assemDoc;
            _assemblyCompDef = _assemblyDocument.ComponentDefinition;

            try
            {
                PlaneOne = GetUcsWorkplaneFromConstraintEntity(constraint.EntityOne);

                PlaneTwo = GetUcsWorkplaneFromConstraintEntity(constraint.EntityTwo);
            }
            catch { }

            Offset = constraint.Offset._Value;
        }

        /// <summary>
        /// Proxies are reduced to their native work plane, and the containing occurrence is kept,
        /// or null for the assembly's own planes. Only coordinate system planes qualify. A name
        /// containing ":" marks a plane of a user coordinate system, found in the assembly or in
        /// the occurrence. Other names are checked against the first three work planes and accepted
        /// only at index 0 to 2. Everything else gives null.
        /// </summary>
        private UcsWorkplaneInComponent GetUcsWorkplaneFromConstraintEntity(object entity)
        {
            if (entity is WorkPlane workPlane)
            {
                WorkPlane nativeWorkplane = GetNativeWorkplane(workPlane);

                if (nativeWorkplane.IsCoordinateSystemElement)
                {
                    string wpName = nativeWorkplane.Name;
                    ComponentOccurrence componentOccurrence = nativeWorkplane == workPlane ? null
                        : (workPlane as WorkPlaneProxy).ContainingOccurrence;

                    if (wpName.Contains(":"))
                    {
                        //--- This workplane is part of a UCS subfolder and has a different name
                        string ucsName = wpName.Split(':')[0];
                        UserCoordinateSystem ucs = nativeWorkplane == workPlane
                            ? UcsFinder.GetUcs(_assemblyCompDef.UserCoordinateSystems, ucsName)
                            : UcsFinder.GetUcsInComponent(componentOccurrence, ucsName);
                        int planeIndex = UcsInComponent.GetWorkplaneIndex(ucs, nativeWorkplane);

                        return new UcsWorkplaneInComponent(componentOccurrence, ucs, planeIndex);
                    }
                    else
                    {
                        int index;

                        if (nativeWorkplane == workPlane)
                        {
                            index = GetWorkplaneIndex(_assemblyCompDef.WorkPlanes, nativeWorkplane);

                            if (index >= 0 && index <= 2)
                                return new UcsWorkplaneInComponent(_assemblyDocument as Document, index);
                        }
                        else
                        {
                            index = GetWorkplaneIndex(GetWorkPlanes(componentOccurrence.Definition.Document as Document),
                                 nativeWorkplane);

                            if (index >= 0 && index <= 2)
                                return new UcsWorkplaneInComponent(componentOccurrence, index);
                        }
                    }
                }
            }

            return null;
        }

        private static WorkPlane GetNativeWorkplane(WorkPlane wp)
        {
            var wpProxy = wp as WorkPlaneProxy;

            return wpProxy == null ? wp : wpProxy.NativeObject;
        }

        /// <summary>
        /// Checks only collection items 1 to 3 (the collection is 1-based) and reverses the order:
        /// item 1 gives 2, item 2 gives 1, item 3 gives 0. Any other plane gives -1.
        /// </summary>
        internal static int GetWorkplaneIndex(WorkPlanes workPlanes, WorkPlane workPlane)
        {
            for (int i = 0; i < 3; i++)
            {
                var wp = workPlanes[i + 1];

                if (workPlane == wp)
                    return 2 - i;
            }

            return -1;
        }

        /// <summary>
        /// Returns null for document types other than part and assembly.
        /// </summary>
        internal static WorkPlanes GetWorkPlanes(Document document)
        {
            if (document.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                return (document as PartDocument).ComponentDefinition.WorkPlanes;
            else if (document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                return (document as AssemblyDocument).ComponentDefinition.WorkPlanes;

            return null;
        }
    }
}
