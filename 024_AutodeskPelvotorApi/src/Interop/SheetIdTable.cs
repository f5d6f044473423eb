using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Represents the Database table that stores the Takeoff sheet IDs.
    /// </summary>
    public class SheetIdTable: TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the Sheet ID column.
        /// </summary>
        public TakeoffColumnDefinition SheetId
        {
            get
            {
                // GC.KeepAlive keeps this table reachable until the lookup returns; the column
                // name is fixed.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.SheetIdTableSheetIdColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Display Name column.
        /// </summary>
        public TakeoffColumnDefinition DisplayName
        {
            get
            {
                // The display name lives in the column named by SheetIdTableNameColumnName.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.SheetIdTableNameColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal constructor; the enum passed to the base class selects the sheet-ID table.
        /// </summary>
        internal SheetIdTable() : base(LcTkTableEnum.SheetId)
        {
        }
    }
}
