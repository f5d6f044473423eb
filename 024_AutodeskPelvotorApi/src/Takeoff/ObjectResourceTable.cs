using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    /// <summary>
    /// Represents the Database table that stores the linkage between Takeoff objects and resources.
    /// </summary>
    public class ObjectResourceTable : TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the Object Step ID column.
        /// </summary>
        public TakeoffColumnDefinition ObjectStepId
        {
            get
            {
                // GC.KeepAlive keeps this table reachable until the lookup returns; the column
                // name is fixed.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ObjectResourceTableObjectStepIDColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Step Resource ID column.
        /// </summary>
        public TakeoffColumnDefinition StepResourceId
        {
            get
            {
                // Together with ObjectStepId, this column links an object-step row to a
                // step-resource row.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ObjectResourceTableStepResourceIDColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal constructor; the enum passed to the base class ties this wrapper to the
        /// object-resource table.
        /// </summary>
        internal ObjectResourceTable()
            : base(LcTkTableEnum.ObjectResource)
        {
        }
    }
}
