/*
 * Decides, one constraint at a time, whether an assembly constraint stands alone or belongs to
 * three flush constraints that together tie one pair of coordinate systems. ConstraintToCapture is
 * called repeatedly on one instance. Three name sets remember rejected flush constraints and
 * grouped ones, so a group is returned once, through its plane-index-0 member, and its other
 * members return null. FindLinkedConstraints builds the name snapshot on first use and searches
 * the assembly's flush constraints for partners. PossibleUcsToUcsConstraint carries either one
 * constraint or the three-member array, and maps array slots to x, y and z offsets.
 */
using System;
using System.Collections.Generic;
using Inventor;
using Autodesk.iLogic.Runtime.InventorEntities;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    public class UcsToUcsConstraintCapture
    {
        /// <summary>
        /// Null when the document is not an assembly; every constraint is then returned on its own.
        /// </summary>
        private AssemblyDocument _assemblyDocument;
        private FlushConstraintNamesSet _constraintNames;
        /// <summary>
        /// Name of the plane-index-0 member of each group already returned.
        /// </summary>
        private readonly HashSet<string> _primaryUcsConstraints = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Names of the plane-index-1 and plane-index-2 members of returned groups.
        /// </summary>
        private readonly HashSet<string> _secondaryUcsConstraints = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Flush constraints already found invalid, or found without two partners.
        /// </summary>
        private readonly HashSet<string> _nonUcsFlushConstraints = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        public UcsToUcsConstraintCapture(Document doc)
        {
            _assemblyDocument = doc as AssemblyDocument;
        }

        /// <summary>
        /// Returns null when the constraint is already covered by a group returned earlier.
        /// Non-flush constraints are returned on their own.
        /// </summary>
        public PossibleUcsToUcsConstraint ConstraintToCapture(AssemblyConstraint constraint)
        {
            if (_assemblyDocument == null)
                return new PossibleUcsToUcsConstraint(constraint);

            if (constraint.Type == ObjectTypeEnum.kFlushConstraintObject)
            {
                string name = constraint.Name;

                if (_nonUcsFlushConstraints.Contains(name))
                    return new PossibleUcsToUcsConstraint(constraint);

                if (_secondaryUcsConstraints.Contains(name) || _primaryUcsConstraints.Contains(name))
                    return null;

                var ucsToUcs = new UcsToUcsConstraint(constraint as FlushConstraint, _assemblyDocument);

                if (!ucsToUcs.IsValid)
                {
                    _nonUcsFlushConstraints.Add(name);
                    return new PossibleUcsToUcsConstraint(constraint);
                }

                var linkedConstraints = FindLinkedConstraints(ucsToUcs);

                if (linkedConstraints[0] != null && linkedConstraints[1] != null
                    && linkedConstraints[2] != null)
                {
                    // A group whose first member was already returned is not returned again.
                    if (!_primaryUcsConstraints.Contains(linkedConstraints[0].Name))
                    {
                        _primaryUcsConstraints.Add(linkedConstraints[0].Name);
                        _secondaryUcsConstraints.Add(linkedConstraints[1].Name);
                        _secondaryUcsConstraints.Add(linkedConstraints[2].Name);

                        return new PossibleUcsToUcsConstraint(linkedConstraints);
                    }

                    return null;
                }
                else
                {
                    // Only the constraint being checked is marked; partners found for it are not,
                    // so each is checked again when reached.
                    _nonUcsFlushConstraints.Add(ucsToUcs.Name);
                    return new PossibleUcsToUcsConstraint(constraint);
                }
            }

            return new PossibleUcsToUcsConstraint(constraint);
        }

        /// <summary>
        /// Returns an array indexed by plane index and seeded with the given constraint. The search
        /// skips itself, rejected names and secondary names, and marks invalid candidates as
        /// rejected. A candidate is taken when its coordinate systems match and its slot is still
        /// empty. The search stops after two partners, and unfilled slots stay null.
        /// </summary>
        private UcsToUcsConstraint[] FindLinkedConstraints(UcsToUcsConstraint ucsToUcs)
        {
            if (_constraintNames == null)
                _constraintNames = new FlushConstraintNamesSet(_assemblyDocument);

            AssemblyComponentDefinition compDef = _assemblyDocument.ComponentDefinition;
            var ucsToUcsConstraints = new UcsToUcsConstraint[3];
            ucsToUcsConstraints[ucsToUcs.PlaneIndex] = ucsToUcs;
            int count = 0;

            foreach (string name in _constraintNames.FlushConstraints)
            {
                if (name == ucsToUcs.Name || _nonUcsFlushConstraints.Contains(name) || _secondaryUcsConstraints.Contains(name))
                    continue;

                // Looks the name up in the live assembly; a name that is no longer a flush
                // constraint is skipped.
                if (compDef.Constraints[name] is FlushConstraint other)
                {
                    var otherUcsTransform = new UcsToUcsConstraint(other, _assemblyDocument);

                    if (!otherUcsTransform.IsValid)
                    {
                        _nonUcsFlushConstraints.Add(other.Name);
                        continue;
                    }

                    if (otherUcsTransform.CoordinateSystemsAreTheSame(ucsToUcs)
                        && ucsToUcsConstraints[otherUcsTransform.PlaneIndex] == null)
                    {
                        ucsToUcsConstraints[otherUcsTransform.PlaneIndex] = otherUcsTransform;
                        count++;

                        if (count == 2)
                            break;
                    }
                }
            }

            return ucsToUcsConstraints;
        }
    }

    /// <summary>
    /// Wraps a constraint to capture. When UcsToUcs is set it holds three members by plane index,
    /// and Constraint is the plane-index-0 member.
    /// </summary>
    public class PossibleUcsToUcsConstraint
    {
        public AssemblyConstraint Constraint { get; }
        public UcsToUcsConstraint[] UcsToUcs { get; }
        public bool IsUcsToUcs => UcsToUcs != null;

        internal PossibleUcsToUcsConstraint(AssemblyConstraint constraint)
        {
            Constraint = constraint;
        }

        internal PossibleUcsToUcsConstraint(UcsToUcsConstraint[] ucsToUcs)
        {
            UcsToUcs = ucsToUcs;
            Constraint = ucsToUcs[0].FlushConstraint as AssemblyConstraint;
        }

        /// <summary>
        /// The index is in x, y, z order and is turned into a plane index first, so x (0) reads the
        /// plane-index-2 member's offset parameter.
        /// </summary>
        internal Parameter GetOffsetParameter(int index)
        {
            index = ConstraintIndexToXyz(index);
            return UcsToUcs[index].FlushConstraint.Offset;
        }

        /// <summary>
        /// Null for a lone constraint or when both secondary members still have default names;
        /// otherwise the names of the members at plane index 1 and 2.
        /// </summary>
        internal string[] ModifiedLinkedConstraintNames
        {
            get
            {
                if (!IsUcsToUcs || (UcsToUcs[1].FlushConstraint.IsDefaultName
                    && UcsToUcs[2].FlushConstraint.IsDefaultName))
                {
                    return null;
                }

                var names = new string[2];

                for (int i = 0; i < 2; i++)
                {
                    names[i] = UcsToUcs[i + 1].Name;
                }

                return names;
            }
        }

        /// <summary>
        /// Indexes 0, 1 and 2 give the x, y and z offset names; any other index gives an empty
        /// string.
        /// </summary>
        internal static string GetOffsetParameterName(int index)
        {
            switch (index)
            {
                case 0:
                    return "xOffset";
                case 1:
                    return "yOffset";
                case 2:
                    return "zOffset";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Swaps 0 and 2 and keeps 1; values outside 0..2 give -1.
        /// </summary>
        internal static int ConstraintIndexToXyz(int index)
        {
            if (index < 0 || index > 2)
                return -1;
            else
                return 2 - index;
        }
    }
}
