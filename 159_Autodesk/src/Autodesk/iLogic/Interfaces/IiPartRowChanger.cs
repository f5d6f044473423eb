namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// iPart (and iAssembly) in rule code: changes the member row of an iPart or iAssembly
    /// component and reads the current row's values.
    /// </summary>
    public interface IiPartRowChanger
    {
        double Tolerance { get; set; }
        void ChangeRow(object componentName, object rowSpec, params object[] customInput);
        System.Collections.IEnumerable Members(object componentName);
        void ChangeRowByTwoSizes(object componentName, string paramName1, string op1, double paramVal1, string paramName2, string op2, double paramVal2);
        int FindRow(object componentName, params object[] sizeArgs);
        string CurrentRowStringValue(string paramName);
        double CurrentRowValue(string paramName);
        string RowName(object componentName);
        int RowNumber(object componentName);
    }
}
