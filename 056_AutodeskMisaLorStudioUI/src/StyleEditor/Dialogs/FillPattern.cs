using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
}
