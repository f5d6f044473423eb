using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    /// <summary>
    /// Public interface for all generic wizard framework classes.
    /// </summary>
    public interface IWizardController
    {
        /// <summary>
        /// Gets the DataObject
        /// </summary>
        object DataObject { get; }

        /// <summary>
        /// Gets, if finish button was clicked
        /// </summary>
        bool IsFinishClicked { get; }

        /// <summary>
        /// Navigates to the first page of the framework.
        /// </summary>
        void NavigateToFirstPage();
        /// <summary>
        /// Navigates to the page defined as next link sibling of the navigation
        /// link defined as current link...
        /// </summary>
        void NavigateToNextPage();
        /// <summary>
        /// Navigates to the page defined as previous link sibling of the navigation
        /// link defined as current link...
        /// </summary>
        void NavigateToPreviousPage();
        
        /// <summary>
        /// Disables all links that are before the current selected link
        /// </summary>
        void DisablePreviousNavigationLinks();
        /// <summary>
        /// Disables all links that are following the current selected link
        /// </summary>
        void DisableFollowingNavigationLinks();
        /// <summary>
        /// Enables all links that are before the link navigationLink
        /// </summary>
        /// <param name="navigationLink"></param>
        void EnablePreviousNavigationLinks( NavigationLink navigationLink );
        /// <summary>
        /// Enables the link following the current selected link
        /// </summary>
        void EnableNextLink();
        /// <summary>
        /// Enables the link following the link navigationLink
        /// </summary>
        /// <param name="currentNavigationLink"></param>
        void EnableNextLink( NavigationLink currentNavigationLink );
        /// <summary>
        /// Enables the navigation link specified by bookmarkName.
        /// </summary>
        /// <param name="linkName">Name of the desired link which should be enabled.</param>
        void EnableLink(string linkName);
        /// <summary>
        /// Disables the navigation link specified by bookmarkName.
        /// </summary>
        /// <param name="linkName">Name of the desired link which should be disabled.</param>
        void DisableLink(string linkName);
        /// <summary>
        /// Navigates to the link specified by bookmarkName.
        /// </summary>
        /// <param name="linkName">Name of the desired link which should be set as the actual link.</param>
        void NavigateToLink(string linkName);
        /// <summary>
        /// Gets a navigation button with a given name
        /// </summary>
        /// <param name="buttonName">The name of the desired button.</param>
        /// <returns>Returns a System.Windows.Controls.Button, if a navigation button with the desired
        /// name... exists, Returns null if otherwise.</returns>
        Button GetButton(string buttonName);
        /// <summary>
        /// Renames a navigation button with a given name.
        /// </summary>
        /// <param name="buttonName">Name of the desired button.</param>
        /// <param name="newContent">New value of the desired buttons Content property.</param>
        /// <returns>Returns old value of the buttons Content property.</returns>
        object RenameButton(string buttonName, object newContent);
        /// <summary>
        /// Makes a navigation button with a given name invisible.
        /// </summary>
        /// <param name="buttonName">Name of the desired button.</param>
        void HideButton(string buttonName);

        /// <summary>
        /// Makes a navigation button with a given name visible and enables it.
        /// </summary>
        /// <param name="buttonName">Name of the desired button.</param>
		/// <remarks>Since this method overwrites the binding of the navigation buttons it shouldn't 
        /// be used. In case you really need to visualize a button, you should use HideButton method
        /// and implement the binding with IsVisible property.<br/>After clicking on it, this method
        /// makes the navigation link the "old" link to which the .NET ContentFrame navigates to..</remarks>
        [Obsolete("Since this method overwrites the binding of the navigation buttons it shouldn't be used. Read method documentation for more information.")]
        void EnableButton( string buttonName );
        /// <summary>
        /// Makes a navigation button with a given name disabled.
        /// </summary>
        /// <param name="buttonName">Name of the desired button.</param>
		/// <remarks>Since this method overwrites the binding of the navigation buttons it
		/// shouldn't be used. After clicking on a button, this method makes the
		/// navigation link the "old" link to which the .NET ContentFrame 
		/// navigates to..</remarks>
        [Obsolete("Since this method overwrites the binding of the navigation buttons it shouldn't be used. Read method documentation for more information.")]
        void DisableButton( string buttonName );
        /// <summary>
        /// Defines the default button for a page.
        /// </summary>
        /// <param name="buttonName">Name of the default button for the page.</param>
        void DefineDefaultButton(string buttonName);
        /// <summary>
        /// Refreshes the current displayed page.
        /// </summary>
        void RefreshCurrentPage();
        /// <summary>
        /// Checks if all links after the current link can be navigated.
        /// </summary>
        /// <returns>True, if all links after current link can be navigated. False, if not.</returns>
        bool AreFollowingLinksEnabled();
        /// <summary>
        /// Performs the specified method on a background thread. The user interface (UI) stays responding
        /// during the execution on the background thread. During the execution it is not possible to 
        /// navigate back or trigger any other logic. The "Finish" button is disabled in this stage.
        /// </summary>
        /// <typeparam name="T">Generic type of the items.</typeparam>
        /// <param name="method">Method to execute on a background thread.</param>
        /// <param name="status">Status interface to report the status to.</param>
        /// <param name="items">Items to call the execution method with.</param>
        void BeginExecuteInBackground<T>(BackgroundJob<T> method, IStatusDisplay status, params T[] items);
        /// <summary>
        /// Disables the user interface before an action on a background thread.
        /// </summary>
        void DisableUiBeforeBackgroundThread();
        /// <summary>
        /// Enables the user interface after an action on a background thread.
        /// </summary>
        void EnableUiAfterBackgroundThread();

        /// <summary>
        /// Gets triggered when a navigation to a page of this wizard is initiated. For example when Next or Next button is pressed.
        /// </summary>
        event EventHandler<NavigationLink.NavigatedEventArgs> PreviewNavigated;

        /// <summary>
        /// Occurs when the action on the background thread is finished.
        /// </summary>
        event EventHandler<EventArgs> BackgroundExecutionFinished;

        /// <summary>
        /// Called when the page is fully loaded.
        /// </summary>
        event EventHandler<System.Windows.Navigation.NavigationEventArgs> PageLoaded;

        /// <summary>
        /// Called when the page is unloaded.
        /// </summary>
        event EventHandler<System.Windows.Navigation.NavigatingCancelEventArgs> PageUnLoaded;
    }
}
