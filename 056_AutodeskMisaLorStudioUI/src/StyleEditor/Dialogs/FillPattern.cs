using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition.SymbolStyles;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
}
