/*
 * Takes a case-insensitive snapshot of every constraint and joint name in an assembly, with flush
 * constraints also kept in their own set. It is used to list flush constraints and to make new
 * names that clash with none of them. The sets are filled once in the constructor and change
 * afterwards only through Remove.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    internal class FlushConstraintNamesSet
    {
        private readonly AssemblyDocument _assemblyDocument;
        /// <summary>
        /// Names of every constraint and joint, so generated names avoid joints too.
        /// </summary>
        private HashSet<string> _allConstraints = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Subset holding only the flush constraint names.
        /// </summary>
        private HashSet<string> _flushConstraints = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        internal FlushConstraintNamesSet(AssemblyDocument assemblyDocument)
        {
            _assemblyDocument = assemblyDocument;
            var compDef = _assemblyDocument.ComponentDefinition;

            foreach (AssemblyConstraint constraint in compDef.Constraints)
            {
                string name = constraint.Name;
                _allConstraints.Add(name);

                if (constraint.Type == ObjectTypeEnum.kFlushConstraintObject)
                    _flushConstraints.Add(name);
            }

            foreach (AssemblyJoint joint in compDef.Joints)
            {
                _allConstraints.Add(joint.Name);
            }
        }

        /// <summary>
        /// Exposes the live set rather than a copy, so a Remove call is seen by anyone enumerating
        /// it.
        /// </summary>
        internal ISet<string> FlushConstraints => _flushConstraints;

        internal bool Contains(string name) => _allConstraints.Contains(name);

        internal bool ContainsFlushConstraint(string name) => _flushConstraints.Contains(name);

        internal void Remove(string name)
        {
            _allConstraints.Remove(name);
            _flushConstraints.Remove(name);
        }

        private static readonly string[] planeSuffixes = { "XY", "XZ", "YZ" };

        /// <summary>
        /// Appends the plane suffix for planeIndex 0, 1 or 2, then a counter from 1 while the name
        /// is taken: base "Mate" with index 1 gives "Mate_XZ", or "Mate_XZ_1" and then "Mate_XZ_2"
        /// if those exist. The result is not added to the set, so two calls in a row return the
        /// same name. An index outside 0..2 throws.
        /// </summary>
        internal string GetUniqueName(string baseName, int planeIndex)
        {
            baseName = baseName + "_" + planeSuffixes[planeIndex];
            string uniqueName = baseName;
            int append = 1;

            while (_allConstraints.Contains(uniqueName))
            {
                uniqueName = baseName + "_" + (append++).ToString();
            }

            return uniqueName;
        }
    }
}
