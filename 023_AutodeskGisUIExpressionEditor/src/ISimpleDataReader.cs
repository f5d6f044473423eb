/*
 * Row-by-row reader: ReadNext advances, ReadValue reads the current value.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface ISimpleDataReader
    {
        bool ReadNext();
        object ReadValue();
        void Close();
    }
}
