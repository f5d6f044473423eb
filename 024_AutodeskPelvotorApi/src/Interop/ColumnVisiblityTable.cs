using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Represents the Database table that storees the definition of the visible columns in the Takeoff panels.
    /// </summary>
    public class ColumnVisiblityTable: TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the Panel column.
        /// </summary>
        public TakeoffColumnDefinition Panel
        {
            get
            {
                // GC.KeepAlive keeps this table reachable until the lookup returns; the column
                // name is fixed.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ColumnVisibilityTablePanelColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Column column.
        /// </summary>
        public TakeoffColumnDefinition Column
        {
            get
            {
                // Each row is keyed by panel plus column, and stores that column's visibility and
                // width.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ColumnVisibilityTableColumnColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Visibility column.
        /// </summary>
        public TakeoffColumnDefinition Visibility
        {
            get
            {
                // Same fixed-name lookup, with the object kept alive until the call returns.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ColumnVisibilityTableVisibilityColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Width column.
        /// </summary>
        public TakeoffColumnDefinition Width
        {
            get
            {
                // Same fixed-name lookup, with the object kept alive until the call returns.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ColumnVisibilityTableWidthColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal constructor; the enum passed to the base class selects the column-visibility
        /// table.
        /// </summary>
        internal ColumnVisiblityTable() : base(LcTkTableEnum.ColumnVisibility)
        {
        }
    }
}
