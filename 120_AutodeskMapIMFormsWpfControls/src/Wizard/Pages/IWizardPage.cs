using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Interface for all wizard pages.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>
        /// Gets or sets the controller.
        /// Note: Wizard page instance is created by using the <see cref="IWizardPageFactory.GetNewPage"/>
        /// function. The factory has a property member named Controller and you could do following 
        /// hack to get access to the controller function: pageInstance.Controller = factoryInstance.Controller;
        /// </summary>
        /// <value>The controller.</value>
        [NotNull]
        IWizardController Controller { get; set; }

        /// <summary>
        /// Called before gui dispplay.
        /// </summary>
        void InitUI();

        /// <summary>
        /// Called when UI leaves (important when they are called a second time)
        /// </summary>
        void CleanUpUI();

        /// <summary>
        /// Checks to see if the page is complete.
        /// </summary>
        /// <returns>
        /// true if the page is complete; otherwise, false.
        /// </returns>
        bool IsPageComplete();
    }
}
