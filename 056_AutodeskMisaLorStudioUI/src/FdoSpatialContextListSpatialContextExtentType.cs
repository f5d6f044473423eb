/*
 * Two-valued enum, Static or Dynamic, naming the extent type of a spatial context in a list.
 */
using System.Windows.Forms;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Commands.DataStore;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Providers;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Geometry;
using OSGeo.FDO.Network;
using OSGeo.FDO.Raster;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Schema.Indexing;
using OSGeo.FDO.Schema.Overrides;
using OSGeo.FDO.Spatial;

namespace Autodesk.MisaLor.Studio.UI
{
    public enum FdoSpatialContextListSpatialContextExtentType
    {
        Static,
        Dynamic
    }
}
