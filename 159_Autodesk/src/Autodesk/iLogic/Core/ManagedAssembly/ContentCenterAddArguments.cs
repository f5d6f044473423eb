using System;
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    /// <summary>
    /// What a rule gives to place a content center part: the family, and the row by its
    /// designation or by column name and value pairs.
    /// </summary>
    internal class ContentCenterAddArguments
    {
        internal ContentCenterAddArguments(string familyName, string designation, object[] findRow)
        {
            FamilyName = familyName;
            Designation = designation;
            FindRow = findRow;
        }

        internal string FamilyName { get; }

        internal string Designation { get; }

        /// <summary>
        /// Column name and value pairs: name, value, name, value, ...
        /// </summary>
        internal object[] FindRow { get; }
    }

    /// <summary>
    /// A content center part generated with values of the custom columns, as a custom part (in a
    /// folder and file of the rule's choosing) or as a standard member.
    /// </summary>
    internal class ContentCenterAddCustomArguments : ContentCenterAddArguments
    {
        internal ContentCenterAddCustomArguments(string familyName, string designation, object[] findRow,
                                                 object[] customValues, bool asCustom,
                                                 string partFolder, string partFilename)
            : base(familyName, designation, findRow)
        {
            CustomValues = customValues;
            AsCustom = asCustom;
            PartFolder = partFolder;
            PartFilename = partFilename;
        }

        /// <summary>
        /// Custom column name and value pairs: name, value, name, value, ...
        /// </summary>
        internal object[] CustomValues { get; }

        internal bool AsCustom { get; }

        internal string PartFolder { get; }

        internal string PartFilename { get; }

        internal NameValueMap GetCustomNameValueMap(InventorServer server)
        {
            var values = new Dictionary<string, ValueWithUnits>(StringComparer.OrdinalIgnoreCase);
            if (CustomValues != null)
            {
                for (int i = 0; i + 1 < CustomValues.Length; i += 2)
                {
                    object value = CustomValues[i + 1];
                    values[(string)CustomValues[i]] = value is bool b ? new ValueWithUnits(b) : new ValueWithUnits(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return GetCustomNameValueMap(values, server);
        }

        internal static NameValueMap GetCustomNameValueMap(Dictionary<string, ValueWithUnits> customValues, InventorServer server)
        {
            NameValueMap map = server.TransientObjects.CreateNameValueMap();
            foreach (KeyValuePair<string, ValueWithUnits> pair in customValues)
                map.Add(pair.Key, pair.Value.ToPlainObject());
            return map;
        }
    }
}
