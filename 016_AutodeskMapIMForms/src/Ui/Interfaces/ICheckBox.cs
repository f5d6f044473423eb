namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
	/// <summary>
	/// Interface Definition for basic UI Control element Check Box
	/// in IM Forms Desktop
	/// </summary>
	internal interface ICheckBox
    {
        /// <summary>
        /// Gets or sets the Checked property
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Gets or sets the Tooltip for this control
        /// </summary>
        string ToolTipText { get; set; }
    }
}
