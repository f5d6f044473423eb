/*
 * Exposes internal parts of a TakeoffTable to outside callers as extension methods: the table's
 * enum identifier, the formula cache of its internal table, and a column variable reference looked
 * up by name.
 */
using System.Runtime.CompilerServices;

using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class TakeoffTableExtensions
    {
        public static LcTkFormulaCache GetFormulaCache(this TakeoffTable table)
        {
            return table.InternalTable.GetTableFormulaCache();
        }

        public static LcTkTableEnum GetTableEnum(this TakeoffTable table)
        {
            return table.TableEnum;
        }

        public static TakeoffVariableDefinition GetVariableDefinition(this TakeoffTable table, string columnName)
        {
            return table.InternalTable.GetColumnRef(columnName);
        }
    }
}
