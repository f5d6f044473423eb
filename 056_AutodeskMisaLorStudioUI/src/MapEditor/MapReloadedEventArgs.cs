/*
 * Delegates for map reload notices and zoom-to-scale requests.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    public delegate void MapReloadedEventHandler() ;
    public delegate void ZoomToScaleEventHandler(double mapScale) ;
}
