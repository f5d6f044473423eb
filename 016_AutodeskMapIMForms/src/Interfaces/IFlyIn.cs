namespace Autodesk.Map.IM.Forms.Interfaces
{
    /// <summary>
    /// Interface for flyIn handling of Dialog windows.
    /// </summary>
    public interface IFlyIn
	{
        /// <summary>
        /// Gets the flag if a flyIn is already defined and available
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets or sets the flag, if FlyIn should fill the screen.
        /// If set different from the CurrentValue, forces state change.
        /// </summary>
        bool Fill { get; set; }

        /// <summary>
        /// Gets the Ideal Height for rendering the dialog in FlyIn style.
        /// </summary>
        /// <returns>Ideal height for the dialog in FlyIn style</returns>
        int IdealHeight { get; }

        /// <summary>
        /// Gets or sets the Fly-In height (different from ideal) to display 
        /// </summary>
        /// <value>Height of the Dialog to fly in (AUTO_HEIGHT = -1 for automatic) </value>
        int FlyInHeight { get; set; }
	}
}
