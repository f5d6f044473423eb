using System;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard
{
    /// <summary>
    /// Wizard page to controller communication.
    /// </summary>
    public interface IWizardController
    {
        /// <summary>
        /// Gets the data object. This is in most cases the data object of the
        /// <see cref="IWizardPage"/> instance.
        /// </summary>
        /// <value>The data object.</value>
        [NotNull]
        object DataObject { get; }

        /// <summary>
        /// Gets a value indicating whether the finish button has been clicked.
        /// </summary>
        /// <value>
        /// <c>true</c> if the finish button has been clicked; otherwise, <c>false</c>.
        /// </value>
        bool IsFinishClicked { get; }

        #region page navigation

        /// <summary>
        /// Navigates to first page.
        /// </summary>
        void NavigateToFirstPage();

        /// <summary>
        /// Navigates to next page.
        /// </summary>
        void NavigateToNextPage();

        /// <summary>
        /// Navigates to previous page.
        /// </summary>
        void NavigateToPreviousPage();

        /// <summary>
        /// Disables the previous navigation links.
        /// </summary>
        void DisablePreviousNavigationLinks();

        /// <summary>
        /// Disables the following navigation links.
        /// </summary>
        void DisableFollowingNavigationLinks();

        /// <summary>
        /// Enables the next navigation link. Note. When you enable this link, you also enable all other
        /// following links if the DisableFollowingNavigationLinks was called before.
        /// Use <see cref="EnablePreviousNavigationLinks"/> to restore the default behavior.
        /// </summary>
        void EnableNextLink();

        /// <summary>
        /// Disables all links in front of the received link.
        /// </summary>
        /// <param name="navigationLink">
        /// The navigation link.
        /// </param>
        void EnablePreviousNavigationLinks([NotNull] NavigationLink navigationLink);

        /// <summary>
        /// Disables all links before the <paramref name="currentNavigationLink"/>. 
        /// </summary>
        /// <param name="currentNavigationLink">The current navigation link.</param>
        void EnableNextLink([NotNull] NavigationLink currentNavigationLink);

        /// <summary>
        /// Enables the link named <paramref name="linkName"/>.
        /// </summary>
        /// <param name="linkName">
        /// Name of the navigation link.
        /// </param>
        void EnableLink([NotNull] string linkName);

        /// <summary>
        /// Disables the link named <paramref name="linkName"/>.
        /// </summary>
        /// <param name="linkName">
        /// Name of the navigation link.
        /// </param>
        void DisableLink([NotNull] string linkName);

        /// <summary>
        /// Navigates to link named <paramref name="linkName"/>.
        /// </summary>
        /// <param name="linkName">
        /// Name of the navigation link.
        /// </param>
        void NavigateToLink([NotNull] string linkName);
        #endregion

        /// <summary>
        /// Returns the button of interest.
        /// </summary>
        /// <param name="buttonName">
        /// The name of the button <see cref="NavigationContainer"/>.
        /// </param>
        /// <returns>
        /// The searched button or <see langword="null" /> in case the button wasn't found.
        /// </returns>
        [CanBeNull]
        System.Windows.Controls.Button GetButton([NotNull] string buttonName);

        /// <summary>
        /// Renames a button object.
        /// Note) the old content isn't overwritten. It is returned as object.
        /// So you could cast the old content or if the button content isn't a 
        /// string you could work with old content.
        /// </summary>
        /// <param name="buttonName">
        /// The name of the button <see cref="NavigationContainer"/>.
        /// </param>
        /// <param name="newContent">
        /// New content to set.
        /// </param>
        /// <returns>
        /// The button content this button had before we renamed it.
        /// </returns>
        [CanBeNull]
        object RenameButton([NotNull] string buttonName, [CanBeNull] object newContent);

        /// <summary>
        /// Hides the specified button.
        /// </summary>
        /// <param name="buttonName">
        /// The name of the button <see cref="NavigationContainer"/>.
        /// </param>
        void HideButton([NotNull] string buttonName);

        /// <summary>
        /// Defines the default button.
        /// Note 1) the keyboard event will only fired if the user first of all set the focus onto
        /// a control or changes the focus by using the tab key.
        /// Note 2) The user could still cancel the wizard via the potentially existing cancel button.
        /// Parameter 1) the default handler doesn't handler the Cancel and Back command. it
        /// delegates this work to the Finish and Next eventhandler.
        /// </summary>
        /// <param name="buttonName">
        /// The name of the button <see cref="NavigationContainer"/>.
        /// </param>
        void DefineDefaultButton([NotNull] string buttonName);

        /// <summary>
        /// Refreshes the current page.
        /// </summary>
        void RefreshCurrentPage();

        /// <summary>
        /// Determines whether following links are enabled.
        /// </summary>
        /// <returns>
        /// true if following links are enabled; otherwise, false.
        /// </returns>
        bool AreFollowingLinksEnabled();

        /// <summary>
        /// Begins execute in background thread of a located method.
        /// </summary>
        /// <typeparam name="T">
        /// The array type of the items linked to <paramref name="method"/>.
        /// </typeparam>
        /// <param name="method">
        /// The job to start in the background thread.
        /// </param>
        /// <param name="status">
        /// The <see cref="IStatusDisplay"/> to use for displaying progress. Use <see langword="null"/> to suppress this.
        /// </param>
        /// <param name="items">
        /// The items to pass to <paramref name="method"/> as a parameter.
        /// </param>
        void BeginExecuteInBackground<T>([NotNull] Desktop.BackgroundJob<T> method, [CanBeNull] IStatusDisplay status, [CanBeNull] params T[] items);

        /// <summary>
        /// Disables the UI before background thread.
        /// </summary>
        void DisableUiBeforeBackgroundThread();

        /// <summary>
        /// Enables the UI after background thread.
        /// </summary>
        void EnableUiAfterBackgroundThread();

        /// <summary>
        /// Makes the wizard modal. Disables the parent window and lets the wizard dispaly throbber.
        /// </summary>
        IDisposable MakeModal();

        #region events

        /// <summary>
        /// Occurs when the next link was clicked.
        /// </summary>
        event EventHandler<NavigationLink.NavigatedEventArgs> PreviewNavigated;

        /// <summary>
        /// Occurs when the background thread finished processing.
        /// </summary>
        event EventHandler<EventArgs> BackgroundExecutionFinished;

        /// <summary>
        /// Occurs when the page is loaded.
        /// </summary>
        event EventHandler<NavigationEventArgs> PageLoaded;

        /// <summary>
        /// Occurs when <see cref="Page"/> is unloaded.
        /// </summary>
        event EventHandler<NavigatingCancelEventArgs> PageUnLoaded;

        #endregion
    }
}
