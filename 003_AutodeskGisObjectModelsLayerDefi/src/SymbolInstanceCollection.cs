using System.Collections.ObjectModel;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// The symbol instances of a composite symbolization or symbol collection, in drawing order.
    /// </summary>
    public class SymbolInstanceCollection : ObservableCollection<SymbolInstance>
    {
    }
}
