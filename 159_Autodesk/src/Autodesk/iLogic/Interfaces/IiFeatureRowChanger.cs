namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// iFeature in rule code: changes the table row of an iFeature and reads the current row's
    /// values.
    /// </summary>
    public interface IiFeatureRowChanger
    {
        void ChangeRow(string featureName, object rowSpec);
        int FindRow(string featureName, params object[] sizeArgs);
        string CurrentRowStringValue(string paramName);
        double CurrentRowValue(string paramName);
        double Tolerance { get; set; }
        bool UseCustomMethod { get; set; }
    }
}
