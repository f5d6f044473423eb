using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Given the code with references to Inventor enum members (such as kObjectTypeCodeOut), 
    /// and the types that were already imported or declared by the user, 
    /// figure out what types need to be declared in the code/rule source.
    /// </summary>
    internal class InventorEnumImporter
    {
        /// <summary>
        /// Both sets ignore case, so type names are matched without regard to case.
        /// </summary>
        private HashSet<string> _foundTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> _importedTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Members the user declared take away their enum type even when other found members use
        /// it.
        /// </summary>
        internal void AddEnumMembers(ObjectDuplicationAvoider duplicationAvoider)
        {
            foreach (string marker in duplicationAvoider.InventorEnumMembers)
            {
                string enumTypeName;
                if (InventorEnumTypeDictionary.EnumTypeNames.TryGetValue(marker, out enumTypeName))
                {
                    _foundTypes.Add(enumTypeName);
                }
            }
            foreach (string marker in duplicationAvoider.UserDeclaredInventorEnumMembers)
            {
                string enumTypeName;
                if (InventorEnumTypeDictionary.EnumTypeNames.TryGetValue(marker, out enumTypeName))
                {
                    _foundTypes.Remove(enumTypeName);
                }
            }
        }

        internal void AddImportedType(string typeName)
        {
            if (typeName == null) return;
            // Only the last segment of a qualified name is kept; a name with no dot, or a leading
            // dot, is ignored.
            int i = typeName.LastIndexOf(".");
            if (i > 0)
            {
                _importedTypes.Add(typeName.Substring(i + 1));
            }
        }

        /// <summary>
        /// This changes the found set in place and returns it, so later calls build on the reduced
        /// set.
        /// </summary>
        internal ISet<string> GetRequiredImports()
        {
            _foundTypes.ExceptWith(_importedTypes);
            return _foundTypes;
        }
    }

    /// <summary>
    /// Dictionary containing Inventor Enum member names as keys, paired with the enum type that they are in.
    /// </summary>
    internal static class InventorEnumTypeDictionary
    {
        private static Dictionary<string, string> _enumTypeNames;

        /// <summary>
        /// Keys are Inventor enum member names, e.g. "kObjectTypeCodeOut," values are the enumeration type
        /// that they are in, e.g. "ObjectTypeEnum." The names are all case insensitive.
        /// Member names found in more than one enum type are left out.
        /// </summary>
        internal static IDictionary<string, string> EnumTypeNames
        {
            get
            {
                // Built lazily from every public enum in the Inventor interop assembly; the build
                // is not locked against concurrent callers.
                if (_enumTypeNames == null)
                {
                    _enumTypeNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    IEnumerable<Type> types = typeof(Inventor.InventorServerObject).Assembly.GetTypes().Where(t => t.IsEnum && t.IsPublic);
                    HashSet<string> remove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (Type type in types)
                    {
                        string[] localNames = Enum.GetNames(type);
                        foreach (string localName in localNames)
                        {
                            // Only names starting with k are included, and the test ignores case.
                            if (localName.StartsWith("k", StringComparison.OrdinalIgnoreCase))
                            { 
                                if (remove.Contains(localName) || _enumTypeNames.ContainsKey(localName))
                                {
                                    // duplicate: the name is ambiguous, so it is removed below
                                    if (!remove.Contains(localName))
                                    {
                                        remove.Add(localName);
                                    }
                                }
                                else
                                {
                                    _enumTypeNames[localName] = type.Name;
                                }
                            }
                        }
                    }

                    // Ambiguous names are removed only after all types are scanned, so a name seen
                    // three times still ends up removed.
                    foreach (string localName in remove)
                    {
                        _enumTypeNames.Remove(localName);
                    }
                }

                return _enumTypeNames;
            }
        }
    }
}
