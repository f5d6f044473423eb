/*
 * Picks the cell template for the reference column: the empty template for definitions that have
 * no reference definitions or are of Path type, and the normal one otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class ReferenceToColumnTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The direct cast keeps null as null and throws for items of any other type; a null
            // item gets no template.
            var definition = (CoordSysDefinitionBase)item;
            if (definition != null)
            {
                if (definition.ReferenceDefinitions.Count == 0 ||
                    definition.Type == DefinitionType.Path)
                {
                    return this.EmptyTemplate;
                }
                else 
                {
                    return this.NormalTemplate;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
