using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    /// <summary>
    /// Represents the Database table that stores Takeoff Resources.
    /// </summary>
    public class ResourceTable : TakeoffTable
    {
        /// <summary>
        /// Gets the definition of the RBS column.
        /// </summary>
        public TakeoffColumnDefinition RBS
        {
            // GC.KeepAlive keeps this table reachable until the lookup returns, so it cannot be
            // collected while that call is still running.
            get
            {
                // The column name is fixed, so each read returns the definition for the same
                // resource column.
                TakeoffColumnDefinition __ret_val =
                    GetFixedColumnDef(LcTkUtility.ResourceTableRBSColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Name column.
        /// </summary>
        public TakeoffColumnDefinition Name
        {
            get
            {
                // Same pattern as RBS: the lookup is by fixed name and the object is kept alive
                // until it returns.
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ResourceTableNameColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Description column.
        /// </summary>
        public TakeoffColumnDefinition Description
        {
            get
            {
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ResourceTableDescriptionColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Parent column.
        /// </summary>
        public TakeoffColumnDefinition Parent
        {
            get
            {
                // Parent holds the link from a resource to another row, which lets resources form
                // a hierarchy.
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ResourceTableParentColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Catalog ID column.
        /// </summary>
        public TakeoffColumnDefinition CatalogId
        {
            get
            {
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ResourceTableCatalogIDColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the definition of the Comment column.
        /// </summary>
        public TakeoffColumnDefinition Comment
        {
            get
            {
                TakeoffColumnDefinition __ret_val =
                                GetFixedColumnDef(LcTkUtility.ResourceTableCommentColumnName);
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Internal so only this assembly creates resource tables; the enum passed to the base
        /// class selects which underlying table is wrapped.
        /// </summary>
        internal ResourceTable()
            : base(LcTkTableEnum.Resource)
        {
        }
    }
}
