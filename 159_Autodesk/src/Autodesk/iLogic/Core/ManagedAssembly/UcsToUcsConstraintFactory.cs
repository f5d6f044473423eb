/*
 * Creates or updates three flush constraints that tie each work plane of one UCS to the matching
 * plane of another: a main constraint under the caller's name and two linked ones. The constructor
 * validates the names and resolves both UCSs. CreateOrUpdate then reuses existing constraints,
 * found by names stored on the main constraint, by the caller's names or by scanning every flush
 * constraint. It deletes ones that no longer match, adds missing ones, and sets offsets and names.
 * The linked names are stored as attributes on the main constraint so that later runs and
 * DeleteLinkedConstraints can find them.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Runtime.InventorEntities;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;
using Attribute = Inventor.Attribute;
using VTS = Inventor.ValueTypeEnum;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    internal class UcsToUcsConstraintFactory
    {
        /// <summary>
        /// Slot 0 holds the main constraint; slots 1 and 2 hold the linked ones for planes 1 and 2.
        /// The list is null until CreateOrUpdate runs.
        /// </summary>
        private List<FlushConstraint> _constraints;
        private readonly ManagedConstraints _managedConstraints;

        private readonly AssemblyDocument _assemblyDocument;
        private readonly AssemblyComponentDefinition _assemblyCompDef;

        private readonly string _constraintName;
        /// <summary>
        /// Two entries; blank ones are filled in by CreateOrUpdate. This is the caller's own array
        /// when one was passed, so those writes are visible to the caller.
        /// </summary>
        private readonly string[] _linkedConstraintNames;

        private readonly UcsInComponent _ucs1;
        private readonly UcsInComponent _ucs2;
        /// <summary>
        /// Indexed through ConstraintIndexToXyz, not directly by constraint index.
        /// </summary>
        private readonly object[] _offsets;

        /// <summary>
        /// These names locate linked names stored by earlier runs; changing them would leave those
        /// stored names unread.
        /// </summary>
        private const string LinkedNamesAttributeSetName = "iLogicConstraintSetLinkedConstraints";
        private const string LinkedNamesAttributeName1 = "iLogicConstraintSetLinkedName1";
        private const string LinkedNamesAttributeName2 = "iLogicConstraintSetLinkedName2";

        /// <summary>
        /// Returns null until CreateOrUpdate has run.
        /// </summary>
        internal IList<FlushConstraint> Constraints
        {
            get { return _constraints; }
        }

        internal UcsToUcsConstraintFactory(
              ManagedConstraints managedConstraints
            , string constraintName
            , string[] linkedConstraintNames
            , ComponentArgument component1
            , string ucsName1
            , ComponentArgument component2
            , string ucsName2
            , object[] offsets
            )
        {
            _managedConstraints = managedConstraints;
            _assemblyDocument = managedConstraints.AssemblyDocument;
            _assemblyCompDef = _assemblyDocument.ComponentDefinition;

            // A null name throws here, because Trim is called on it.
            _constraintName = constraintName.Trim();

            if (linkedConstraintNames != null)
            {
                // Validation trims the entries of the caller's array in place.
                ValidateLinkedConstraintNames(linkedConstraintNames);
            }
            else
            {
                // All empty names.
                linkedConstraintNames = new string[2];
            }

            _linkedConstraintNames = linkedConstraintNames;

            _ucs1 = UcsFinder.GetUcs(_assemblyDocument, component1, ucsName1.Trim(), _managedConstraints.VisibleCallerName);
            _ucs2 = UcsFinder.GetUcs(_assemblyDocument, component2, ucsName2.Trim(), _managedConstraints.VisibleCallerName);

            _offsets = offsets;
        }

        internal void CreateOrUpdate()
        {
            // Pre-filled with three nulls so later code can assign by index and detect missing
            // constraints.
            _constraints = new List<FlushConstraint>
            {
                null,
                null,
                null
            };

            var assemblyCompDef = _assemblyCompDef;

            // A null result is treated as "no existing main constraint".
            var mainConstraint = _managedConstraints.NeedCreateConstraint(
                assemblyCompDef,
                _constraintName,
                ObjectTypeEnum.kFlushConstraintObject) as FlushConstraint;

            // Starts from the document's flush constraint names. It is updated as constraints are
            // deleted and is used both to scan for reusable constraints and to check that names
            // are unique.
            var allNames = new FlushConstraintNamesSet(_assemblyDocument);

            // With no main constraint there are no stored names, so both entries are null.
            var storedLinkedConstraintNames = (mainConstraint != null)
                             ? GetLinkedNamesFromAttributes(mainConstraint)
                             : new string[2];

            // Use the caller's names if defined, or the stored ones if not.
            for (var planeIndex = 0; planeIndex < 2; ++planeIndex)
            {
                FlushConstraint constraint = null;
                // Plane indexes 0 and 1 map to constraint slots 1 and 2, which are also the plane
                // indexes checked by ConstraintIsCorrect.
                var linkIndex = planeIndex + 1;

                for (var pass = 0; pass < 2; ++pass)
                {
                    // Stored names first, caller names second.
                    var nameToTry = (pass == 0)
                                        ? storedLinkedConstraintNames[planeIndex]
                                        : _linkedConstraintNames[planeIndex];

                    // Also stops when both names are null, since string.Equals treats two nulls as
                    // equal.
                    if ((pass == 1) && string.Equals(
                            storedLinkedConstraintNames[planeIndex],
                            _linkedConstraintNames[planeIndex],
                            StringComparison.OrdinalIgnoreCase))
                    {
                        // Same as the previous search -- nothing to do now.
                        break;
                    }

                    if (!string.IsNullOrEmpty(nameToTry))
                    {
                        var linkedConstraint = _managedConstraints.NeedCreateConstraint(
                            assemblyCompDef,
                            nameToTry,
                            ObjectTypeEnum.kFlushConstraintObject) as FlushConstraint;

                        if (linkedConstraint != null)
                        {
                            if (!ConstraintIsCorrect(linkedConstraint, linkIndex))
                            {
                                // The name is removed from allNames as well, so the scan and
                                // uniqueness checks below no longer see the deleted constraint.
                                allNames.Remove(linkedConstraint.Name);
                                _managedConstraints.DeleteConstraint(linkedConstraint);
                            }
                            else
                            {
                                constraint = linkedConstraint;
                                break;
                            }
                        }
                    }
                }

                string nameOfFoundConstraint = null;

                if (constraint == null)
                {
                    // Falls back to any flush constraint that already links these planes, skipping
                    // the main name so the main constraint is never taken as a linked one.
                    constraint = FindLinkableConstraint(allNames, linkIndex, _constraintName);

                    if (constraint != null)
                    {
                        nameOfFoundConstraint = constraint.Name;
                    }
                }

                // Only blank caller names are filled. The order of preference is the name of a
                // constraint found by scanning, then the stored name, then a new unique name from
                // allNames.
                if (string.IsNullOrWhiteSpace(_linkedConstraintNames[planeIndex]))
                {
                    if (!string.IsNullOrWhiteSpace(nameOfFoundConstraint))
                    {
                        _linkedConstraintNames[planeIndex] = nameOfFoundConstraint;
                    }
                    else if (!string.IsNullOrWhiteSpace(storedLinkedConstraintNames[planeIndex]))
                    {
                        _linkedConstraintNames[planeIndex] = storedLinkedConstraintNames[planeIndex];
                    }
                    else
                    {
                        _linkedConstraintNames[planeIndex] = allNames.GetUniqueName(_constraintName, linkIndex);
                    }
                }

                _constraints[linkIndex] = constraint;
            }

            if (mainConstraint != null)
            {
                // Check main constraint; delete it if invalid.
                if (!ConstraintIsCorrect(mainConstraint, 0))
                {
                    // The slot stays null, so the creation loop below adds a fresh main
                    // constraint.
                    _managedConstraints.DeleteConstraint(mainConstraint);
                }
                else
                {
                    _constraints[0] = mainConstraint;
                }
            }

            // Create the missing constraints, then set offsets and names.
            for (var constraintIndex = 0; constraintIndex < 3; ++constraintIndex)
            {
                if (_constraints[constraintIndex] == null)
                {
                    // Plane i of each UCS is used for constraint i, through an occurrence proxy
                    // when the UCS sits inside a component.
                    var plane1 = GetWorkPlaneOrProxy(_ucs1, constraintIndex);
                    var plane2 = GetWorkPlaneOrProxy(_ucs2, constraintIndex);

                    _constraints[constraintIndex] =
                        (FlushConstraint)assemblyCompDef.Constraints.AddFlushConstraint(plane1, plane2);
                }

                var constraint = _constraints[constraintIndex];

                // _offsets must have an entry at every index this mapping returns.
                var offsetIndex = PossibleUcsToUcsConstraint.ConstraintIndexToXyz(constraintIndex);
                var offset = _offsets[offsetIndex];

                _managedConstraints.UpdateValueParameter(offset, constraint.Offset);

                var constraintName = GetConstraintName(constraintIndex);

                // Applies to linked constraints only. If the target name differs from the
                // constraint's current name and is held by another flush constraint, the call
                // throws instead of renaming over that constraint.
                if ((constraintIndex > 0)
                    && !string.Equals(constraintName, constraint.Name, StringComparison.OrdinalIgnoreCase)
                    && allNames.Contains(constraintName))
                {
                    // Would change that constraint.
                    throw new ArgumentException(
                        string.Format(ExceptionMsgs.LinkedConstraintNameNotUnique,
                            _managedConstraints.VisibleCallerName,
                            constraintName));
                }

                _managedConstraints.SetNameAndManaged(constraint, constraintName);

                // Only the main constraint needs the attributes.
                if (constraintIndex == 0)
                {
                    // Runs after the loop has filled blank linked names, so the stored attributes
                    // hold the final names, including generated ones.
                    EnsureLinkedNameAttributes(constraint);
                }
            }
        }

        internal static void DeleteLinkedConstraints(AssemblyConstraint mainConstraint, ManagedConstraints managedConstraints)
        {
            // Only flush constraints can carry the linked-name attributes, so other types are left
            // alone.
            if (mainConstraint.Type != ObjectTypeEnum.kFlushConstraintObject)
            {
                return;
            }

            var mainFlushConstraint = (FlushConstraint)mainConstraint;

            var linknames = GetLinkedNamesFromAttributes(mainFlushConstraint);

            foreach (var name in linknames)
            {
                // Skips blank names and any stored name equal to the main name, so the main
                // constraint itself is not deleted here.
                if (!string.IsNullOrEmpty(name) && !string.Equals(name, mainConstraint.Name, StringComparison.OrdinalIgnoreCase))
                {
                    managedConstraints.Delete(name);
                }
            }

            // The attribute set is removed after the linked constraints are deleted.
            DeleteAttributes(mainFlushConstraint);
        }

        /// <summary>
        /// Index 0 gives the main name and 1 and 2 give the linked names; any other index gives an
        /// empty string.
        /// </summary>
        private string GetConstraintName(int planeIndex)
        {
            switch (planeIndex)
            {
                case 0:
                    return _constraintName;

                case 1:
                    return _linkedConstraintNames[0];

                case 2:
                    return _linkedConstraintNames[1];

                default:
                    return string.Empty;
            }
        }

        private bool ConstraintIsCorrect(FlushConstraint constraint, int planeIndex)
        {
            var possible = new UcsToUcsConstraint(constraint, _assemblyDocument);

            // All four tests must pass. The constraint must decode as a valid UCS-to-UCS
            // constraint on the expected plane, with plane one from _ucs1 and plane two from
            // _ucs2, so a constraint with the two UCSs swapped does not match.
            return possible.IsValid
                   && (possible.PlaneIndex == planeIndex)
                   && UcsIsTheSame(possible.PlaneOne, _ucs1)
                   && UcsIsTheSame(possible.PlaneTwo, _ucs2);
        }

        private FlushConstraint FindLinkableConstraint(FlushConstraintNamesSet allNames, int planeIndex, string nameToExclude)
        {
            foreach (var name in allNames.FlushConstraints)
            {
                if (!string.Equals(name, nameToExclude, StringComparison.OrdinalIgnoreCase))
                {
                    var constraint = _assemblyCompDef.Constraints[name] as FlushConstraint;

                    if (ConstraintIsCorrect(constraint, planeIndex))
                    {
                        return constraint;
                    }
                }
            }

            return null;
        }

        private static object GetWorkPlaneOrProxy(UcsInComponent ucsInComponent, int planeIndex)
        {
            var plane = ucsInComponent.Ucs.GetWorkPlane(planeIndex);

            if (null != ucsInComponent.Occurrence)
            {
                // UCSess in a component and its workplanes don't depend directly on
                // those of a subassembly that contains it. I.e. the XY work plane of
                // Ucs1 is different than the Ucs1 XY workplane of the single instance
                // of the inner assembly.
                // You can however create a geometry proxy through an occurrence path:

                object result;
                ucsInComponent.Occurrence.CreateGeometryProxy(plane, out result);
                return result;
            }

            return plane;
        }

        private static bool UcsIsTheSame(UcsWorkplaneInComponent plane, UcsInComponent ucs)
        {
            // Occurrences are compared with ==, which is reference equality; a UCS at the top
            // level has a null occurrence on both sides.
            return (plane.Occurrence == ucs.Occurrence)
                   && plane.Ucs.IsSameUcs(ucs.Ucs);
        }

        private void ValidateLinkedConstraintNames(string[] linkedConstraintNames)
        {
            var callerName = _managedConstraints.VisibleCallerName;

            // Blank checks come before trimming, so whitespace-only names are rejected. Later
            // comparisons use the trimmed names and ignore case, so "Mate1 " and "mate1" count as
            // the same name.
            if (linkedConstraintNames.Length < 2)
            {
                throw new ArgumentException(
                    string.Format(ExceptionMsgs.TwoLinkedConstraintNamesRequired, callerName, _constraintName));
            }

            if (string.IsNullOrWhiteSpace(linkedConstraintNames[0]))
            {
                throw new ArgumentException(
                    string.Format(ExceptionMsgs.FirstLinkedConstraintNameIsBlank, callerName, _constraintName));
            }

            if (string.IsNullOrWhiteSpace(linkedConstraintNames[1]))
            {
                throw new ArgumentException(
                    string.Format(ExceptionMsgs.SecondLinkedConstraintNameIsBlank, callerName, _constraintName));
            }

            linkedConstraintNames[0] = linkedConstraintNames[0].Trim();
            linkedConstraintNames[1] = linkedConstraintNames[1].Trim();

            if (string.Equals(linkedConstraintNames[0], linkedConstraintNames[1], StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(
                    string.Format(ExceptionMsgs.LinkedConstraintNamesMustBeDifferent, callerName, _constraintName));
            }

            if (string.Equals(linkedConstraintNames[0], _constraintName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(linkedConstraintNames[1], _constraintName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(
                    string.Format(ExceptionMsgs.LinkedConstraintNamesMustBeDifferentThanMainName, callerName, _constraintName));
            }
        }

        private void EnsureLinkedNameAttributes(FlushConstraint constraint)
        {
            var attribSet = GetLinkedNamesAttributeSet(constraint);

            if (null == attribSet)
            {
                attribSet = constraint.AttributeSets.Add(LinkedNamesAttributeSetName);
            }

            EnsureAttribute(attribSet, LinkedNamesAttributeName1, _linkedConstraintNames[0]);
            EnsureAttribute(attribSet, LinkedNamesAttributeName2, _linkedConstraintNames[1]);
        }

        private static void EnsureAttribute(AttributeSet attribSet, string name, string value)
        {
            if (attribSet.NameIsUsed[name])
            {
                var attrib = attribSet[name];

                // An existing string attribute is rewritten only when its value differs. An
                // attribute of any other type is deleted and re-added as a string.
                if (attrib.ValueType == VTS.kStringType)
                {
                    if (attrib.Value as string != value)
                    {
                        attrib.Value = value;
                    }
                }
                else
                {
                    attrib.Delete();
                    attribSet.Add(name, VTS.kStringType, value);
                }
            }
            else
            {
                attribSet.Add(name, VTS.kStringType, value);
            }
        }

        private static string[] GetLinkedNamesFromAttributes(FlushConstraint constraint)
        {
            // A missing set or attribute, or a value that is not a string, leaves that entry null.
            string[] result = new string[2];
            AttributeSet attribSet = GetLinkedNamesAttributeSet(constraint);

            if (null != attribSet)
            {
                if (attribSet.NameIsUsed[LinkedNamesAttributeName1])
                {
                    result[0] = attribSet[LinkedNamesAttributeName1].Value as string;
                }

                if (attribSet.NameIsUsed[LinkedNamesAttributeName2])
                {
                    result[1] = attribSet[LinkedNamesAttributeName2].Value as string;
                }
            }

            return result;
        }

        internal static void DeleteAttributes(FlushConstraint constraint)
        {
            AttributeSet attribSet = GetLinkedNamesAttributeSet(constraint);

            if (null != attribSet)
            {
                // Each attribute is deleted before the set itself is deleted.
                foreach (Attribute attrib in attribSet)
                {
                    attrib.Delete();
                }

                attribSet.Delete();
            }
        }

        private static AttributeSet GetLinkedNamesAttributeSet(FlushConstraint constraint)
        {
            AttributeSets attribSets = constraint.AttributeSets;

            // Returns null when the constraint has no linked-name attribute set.
            if (attribSets.NameIsUsed[LinkedNamesAttributeSetName])
            {
                return attribSets[LinkedNamesAttributeSetName];
            }

            return null;
        }

    }
}
