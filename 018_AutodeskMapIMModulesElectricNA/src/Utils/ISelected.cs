
/*
 * Contract with a settable Selected flag, a SetSelected method and a SelectionChanged event.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.Utils
{
    public interface ISelected
    {
        event System.EventHandler SelectionChanged; 
        bool Selected { get; set; }
        void SetSelected(bool selected);
    }
}
