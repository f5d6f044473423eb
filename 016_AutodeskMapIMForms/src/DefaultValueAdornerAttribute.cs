/*
 * Declares the attribute that enum fields carry to describe one kind of default value. It gives
 * the key text, an optional placeholder pattern within that key, a resource key, a format
 * specifier and the DataType values the kind applies to. TryExtractUserValue splits the key around
 * the placeholder to recover a user-supplied value. The set of target data types is built lazily
 * from optional include and exclude lists, and it is cached until either list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public class DefaultValueAdornerAttribute : System.Attribute
    {
        private string _Key;
        private string _UserDefinedValuePattern;
        private string _UserDefinedValueNameResourceKey;
        private string _FormatSpecifier;
        private DataType[] targetTypes;
        private DataType[] excludeTypes;
        private DataType[] includeTypes;

        public DefaultValueAdornerAttribute()
        {
            // Null marks TargetDataTypes as not yet computed; the two empty lists mean no
            // filtering.
            targetTypes = null;
            excludeTypes = new DataType[0];
            includeTypes = new DataType[0];
        }

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string UserDefinedValuePattern
        {
            get { return _UserDefinedValuePattern; }
            set { _UserDefinedValuePattern = value; }
        }

        /// <summary>
        /// Whether value is the Key with a user value in place of the UserDefinedValuePattern, as
        /// "{Sequence(MYSEQ)}" for "{Sequence(?)}"; the user value ("MYSEQ") is handed back.
        /// </summary>
        public bool TryExtractUserValue(string value, ref string userValue)
        {
            // Whenever this returns false, userValue is left as the caller passed it.
            if (string.IsNullOrEmpty(_UserDefinedValuePattern) || string.IsNullOrEmpty(_Key) || value == null)
                return false;
            // Only the first occurrence of the pattern in Key is treated as the placeholder.
            int index = _Key.IndexOf(_UserDefinedValuePattern, System.StringComparison.Ordinal);
            if (index < 0)
                return false;
            string prefix = _Key.Substring(0, index);
            string suffix = _Key.Substring(index + _UserDefinedValuePattern.Length);
            // The length check keeps prefix and suffix from overlapping in value; a value that is
            // exactly prefix plus suffix passes and yields an empty user value.
            if (value.Length < prefix.Length + suffix.Length || !value.StartsWith(prefix, System.StringComparison.Ordinal) || !value.EndsWith(suffix, System.StringComparison.Ordinal))
                return false;
            userValue = value.Substring(prefix.Length, value.Length - prefix.Length - suffix.Length);
            return true;
        }

        public string UserDefinedValueNameResourceKey
        {
            get { return _UserDefinedValueNameResourceKey; }
            set { _UserDefinedValueNameResourceKey = value; }
        }

        public string FormatSpecifier
        {
            get { return _FormatSpecifier; }
            set { _FormatSpecifier = value; }
        }

        public DataType[] TargetDataTypes
        {
            get
            {
                if (targetTypes == null)
                {
                    // With neither list set, every DataType value is a target.
                    List<DataType> allTypes = new List<DataType>(Enum.GetValues(typeof(DataType)).Cast<DataType>());
                    bool hasIncludes = includeTypes.Length != 0;
                    bool hasExcludes = excludeTypes.Length != 0;

                    if (hasIncludes || hasExcludes)
                    {
                        List<DataType> filtered = new List<DataType>();
                        // A non-empty include list replaces the full set instead of adding to it,
                        // and excludes are removed afterwards, so include A,B with exclude B
                        // leaves just A.
                        if (hasIncludes)
                        {
                            filtered.AddRange(includeTypes);
                        }
                        else
                        {
                            filtered.AddRange(allTypes);
                        }

                        if (hasExcludes)
                        {
                            filtered.RemoveAll(dataType => excludeTypes.Contains(dataType));
                        }

                        allTypes = filtered;
                    }

                    // The result is cached until ExcludeDataTypes or IncludeDataTypes is set
                    // again.
                    targetTypes = allTypes.ToArray();
                }

                return targetTypes;
            }
        }

        [NotNull]
        public DataType[] ExcludeDataTypes
        {
            get { return excludeTypes; }
            set
            {
                // Null becomes an empty array so the getter never returns null, and clearing the
                // cache forces TargetDataTypes to be recomputed.
                excludeTypes = value ?? new DataType[0];
                targetTypes = null;
            }
        }

        [NotNull]
        public DataType[] IncludeDataTypes
        {
            get { return includeTypes; }
            set
            {
                includeTypes = value ?? new DataType[0];
                targetTypes = null;
            }
        }

        public bool AllDataTypes
        {
            get
            {
                // Only counts are compared, against the number of declared DataType values.
                return TargetDataTypes.Count() == Enum.GetValues(typeof(DataType)).Length;
            }
        }
    }
}
