namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// Dead simple object that gets passed around.
    /// Has a label and value.
    /// </summary>
    public class ProgressValue 
    {
        /// <summary>
        /// Label stays null when the single-argument constructor is used.
        /// </summary>
        public ProgressValue(string label, string value)
        {
            Label = label;
            Value = value;
        }

        public ProgressValue(string value)
        {
            Value = value;
        }
        
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
