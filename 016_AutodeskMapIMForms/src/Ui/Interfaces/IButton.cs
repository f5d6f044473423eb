namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
	/// <summary>
	/// Interface Definition for basic UI Control element Button
	/// in IM Forms Desktop
	/// </summary>
	internal interface IButton : ILayout
    {
        /// <summary>
        /// Gets or sets the PictureFile
        /// </summary>
        string PictureFile { get; set; }

        /// <summary>
        /// Gets or sets the Tooltip to pop up when mouse hovers the control
        /// </summary>
        string ToolTipText { get; set; }
    }
}
