namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element RadioButton
    /// in IM Forms Desktop
    /// </summary>
    internal interface IRadioButton
    {
        /// <summary>
        /// Gets or sets the Checked property
        /// </summary>
        bool Checked { get; set; }
    }
}
