using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    /// <summary>
    /// Represents the Database table that stores the linkage between Takeoff objects and task items or classifications.
    /// </summary>
    public class ObjectStepTable : TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the Object ID column.
        /// </summary>
        public TakeoffColumnDefinition ObjectId
        {
            get
            {
                // GC.KeepAlive keeps this table reachable until the lookup returns; the column
                // name is fixed.
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ObjectStepTableObjectIDColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Step ID column.
        /// </summary>
        public TakeoffColumnDefinition StepId
        {
            get
            {
                // Each row links one object ID to one step ID.
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ObjectStepTableStepIDColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal constructor; the enum passed to the base class ties this wrapper to the
        /// object-step table.
        /// </summary>
        internal ObjectStepTable()
            : base(LcTkTableEnum.ObjectStep)
        {
        }
    }
}
