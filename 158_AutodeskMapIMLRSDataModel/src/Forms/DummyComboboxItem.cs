/*
 * Carries nothing but a settable Caption string.
 */
namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    internal class DummyComboboxItem
    {
        public string Caption { get; set; }
    }
}
