namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
	/// <summary>
	/// Interface Definition for basic UI Control element Picture Box
	/// in IM Forms Desktop
	/// </summary>
	internal interface IPictureBox
    {
        /// <summary>
        /// Gets or sets the PictureFile
        /// </summary>
        string PictureFile { get; set; }

        /// <summary>
        /// Gets or sets the Stretch property: false = keep image format / true = stretch
        /// </summary>
        bool Stretch { get; set; }
    }
}
