using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// ThisBOM in rule code: exports a bill of materials view and overrides or calculates the
    /// quantity of a row by part number.
    /// </summary>
    public interface ICadBom
    {
        void Export(string viewName, string fileName, FileFormatEnum fileFormat, string sheetName);
        void OverrideQuantity(string viewName, string partNumber, int quantity);
        string CalculateQuantity(string viewName, string partNumber);
    }
}
