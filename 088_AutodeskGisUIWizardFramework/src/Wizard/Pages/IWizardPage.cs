namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
    /// <summary>
    /// Interface for every WizardFramework page.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>
        /// Gets and Sets the Controller of the page
        /// </summary>
        IWizardController Controller { get; set; }

        /// <summary>
        /// Method for initializing the page.
        /// </summary>
        void InitUI();
        /// <summary>
        /// Method for cleaning up the page.
        /// </summary>
        void CleanUpUI();
        /// <summary>
        /// Determines, if the page is complete completed or not.
        /// </summary>
        /// <returns>Returns "true" if the page is complete, else returns "false".</returns>
        bool IsPageComplete();
    }
}
