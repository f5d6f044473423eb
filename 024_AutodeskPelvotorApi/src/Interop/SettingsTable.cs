using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Represents the Database table that stores the Takeoff project settings.
    /// </summary>
    public class SettingsTable : TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the Name column.
        /// </summary>
        public TakeoffColumnDefinition Name
        {
            get
            {
                // Settings are stored as name and value pairs; this returns the name column.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.SettingsTableNameColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Value column.
        /// </summary>
        public TakeoffColumnDefinition Value
        {
            get
            {
                // Same fixed-name lookup, with the object kept alive until the call returns.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.SettingsTableValueColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal constructor; the enum passed to the base class selects the settings table.
        /// </summary>
        internal SettingsTable() : base(LcTkTableEnum.Settings)
        {
        }
    }
}
