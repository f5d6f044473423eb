/*
 * Named base for model data items. CreateElementSpec returns null here, and subclasses override it
 * to build their UI element.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public class InventorDatum
    {
        public string Name { get; set; }

        public InventorDatum() { }

        public InventorDatum(string name)
        {
            Name = name;
        }

        public virtual UiElement CreateElementSpec()
        {
            return null;
        }
    }
}
