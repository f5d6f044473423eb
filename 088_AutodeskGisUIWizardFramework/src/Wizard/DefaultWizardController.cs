using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using Autodesk.Gis.UI.WizardFramework.Wizard.Pages;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    /// <summary>
    /// This class represents the default controller which manages the <see cref="WizardControl">wizard user interface</see>.
    /// </summary>
    public class DefaultWizardController : IWizardController
    {
        /// <summary>
        /// This constant represents the name of the Back-Button-Form.
        /// </summary>
        public const string BACK_BUTTON = "BackButton";
        /// <summary>
        /// This constant represents the name of the Next-Button-Form.
        /// </summary>
        public const string NEXT_BUTTON = "NextButton";
        /// <summary>
        /// This constant represents the name of the Finish-Button-Form.
        /// </summary>
        public const string FINISH_BUTTON = "FinishButton";
        /// <summary>
        /// This constant represents the name of the Cancel-Button-Form.
        /// </summary>
        public const string CANCEL_BUTTON = "CancelButton";
        /// <summary>
        /// This constant represents the name of the Help-Button-Form.
        /// </summary>
        public const string HELP_BUTTON = "HelpButton";

        private readonly Dictionary<string, NavigationLink> linkNames = new Dictionary<string, NavigationLink>();
        private readonly Dictionary<NavigationLink, int> linkIndex = new Dictionary<NavigationLink, int>();
        private readonly Dictionary<NavigationLink, bool> linkState = new Dictionary<NavigationLink, bool>();
        private readonly object dataObject;
        private WizardControl wizardControl;
        private NavigationLink[] links;
        private int automaticallyEnabledLinkIndex;
        private CommandBinding finishCommandBinding;
        private CommandBinding helpCommandBinding;
        private Thread backgroundThread;
        /// <summary>
        /// This variable is set to true when the user clicks on the finish button to indicate the wizard to automatically navigate to the next page.
        /// </summary>
        private bool isFinishClicked;
        private readonly object backgroundThreadLock = new object();

        /// <summary>
        /// The WizardControl used by this DefaultWizardController.
        /// </summary>
        /// <exception cref="InvalidOperationException">If <see cref="WizardControl">wizardControl</see> is null.</exception>
        protected WizardControl WizardControl
        {
            get
            {
                // Throws while no control has been created; most members read the field directly
                // and fail with NullReferenceException instead.
                if (wizardControl != null)
                {
                    return wizardControl;
                }
                else
                {
                    throw new InvalidOperationException($"{nameof(wizardControl)} is null");
                }
            }
        }

        /// <summary>
        /// Initializes the DefaultWizardController with the specified object as <see cref="DefaultWizardController.DataObject">DataObject</see>.
        /// </summary>
        /// <param name="dataObject">The object which holds the data of the current wizard.</param>
        public DefaultWizardController(object dataObject)
        {
            // The data object is fixed for the controller's lifetime and given to the panel and
            // every page.
            if (dataObject == null)
            {
                throw new ArgumentNullException(nameof(dataObject));
            }

            this.dataObject = dataObject;
        }

        private void InitNavigationEventHandlersAndCommands()
        {
            AnalyzeLinks();

            wizardControl.ContentFrame.Navigated += ContentFrame_Navigated;
            wizardControl.ContentFrame.Navigating += ContentFrame_Navigating;

            finishCommandBinding = new CommandBinding(WizardControl.FinishCommand, OnFinish);
            wizardControl.CommandBindings.Add(finishCommandBinding);

            helpCommandBinding = new CommandBinding(ApplicationCommands.Help, OnHelp);
            wizardControl.CommandBindings.Add(helpCommandBinding);

            // On a reused control that already has a current link, the wizard stays where it is
            // instead of restarting.
            if (wizardControl.NavigationPanel.CurrentLink == null)
            {
                NavigateToFirstPage();
            }
        }

        private void CleanupNavigationEventHandlersAndCommands()
        {
            wizardControl.ContentFrame.Navigated -= ContentFrame_Navigated;
            wizardControl.ContentFrame.Navigating -= ContentFrame_Navigating;

            wizardControl.CommandBindings.Remove(finishCommandBinding);
            wizardControl.CommandBindings.Remove(helpCommandBinding);
        }

        private void AnalyzeLinks()
        {
            // Every link gets its panel position as index, a state and handlers; only the first
            // link with a given Name is reachable by name.
            var linkIndex = 0;
            var linkList = new List<NavigationLink>();
            foreach (var child in wizardControl.NavigationPanel.Children)
            {
                var link = child as NavigationLink;

                if (link != null)
                {
                    linkList.Add(link);

                    // ResetStatus clears the dictionaries first; handlers are removed before being
                    // added so a reset doesn't attach them twice.
                    if (!linkState.ContainsKey(link))
                    {
                        if (!linkNames.ContainsKey(link.Name))
                        {
                            linkNames.Add(link.Name, link);
                        }
                        linkState.Add(link, false);
                        this.linkIndex.Add(link, linkIndex);

                        link.PreviewNavigated -= NavigationLink_PreviewNavigated;
                        link.CanNavigate -= NavigationLink_CanNavigate;
                        link.Navigated -= NavigationLink_Navigated;
                        link.PreviewNavigated += NavigationLink_PreviewNavigated;
                        link.CanNavigate += NavigationLink_CanNavigate;
                        link.Navigated += NavigationLink_Navigated;
                    }
                    linkIndex++;
                }
            }

            // links keeps panel order, and its positions match linkIndex.
            links = linkList.ToArray();
        }

        /// <summary>
        /// Returns the highest enabled position, or -1 when none is enabled; gaps below it don't
        /// count.
        /// </summary>
        private int FindLastActiveLink()
        {
            int lastActiveLink = -1;
            for (var i = 0; i < links.Length; i++)
            {
                if (linkState[links[i]])
                {
                    lastActiveLink = i;
                }
            }
            return lastActiveLink;
        }

        /// <summary>
        /// This method is the event handler method for the loaded event of the <see cref="WizardControl"/>.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The routed event argument object.</param>
        protected virtual void OnWizardControlLoaded(object sender, RoutedEventArgs e)
        {
            // The panel gets the data object before links are analyzed, so bindings on the links
            // see it from the start.
            wizardControl.NavigationPanel.DataContext = dataObject;
            InitNavigationEventHandlersAndCommands();
            ConfigureWizardControl();
        }

        /// <summary>
        /// This method is the event handler method for the unloaded event of the <see cref="WizardControl"/>.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The routed event argument object.</param>
        protected virtual void OnWizardControlUnloaded(object sender, RoutedEventArgs e)
        {
            lock (backgroundThreadLock)
            {
                if (backgroundThread != null)
                {
                    // Stop the background thread
                    try
                    {
                        // Thread.Abort throws PlatformNotSupportedException on .NET 8, so this
                        // call never stops the job here; the catch keeps unloading going, and
                        // clearing the field only lets a new job be started while the old one may
                        // still run.
                        backgroundThread.Abort();
                    }
                    catch (ThreadStateException) { }
                    catch (PlatformNotSupportedException) { }
                    backgroundThread = null;
                }
            }

            CleanupNavigationEventHandlersAndCommands();
        }

        /// <summary>
        /// Performs the initial configuration of the wizard control.
        /// By default this method is configured to set the default button to the NextButton.
        /// You can overwrite this method if you want to specialize the initial configuration of the wizard.
        /// </summary>
        protected virtual void ConfigureWizardControl()
        {
            DefineDefaultButton(NEXT_BUTTON);
        }

        /// <summary>
        /// This method is the event handler method for the HelpCommand.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The executed routed event argument object.</param>
        void OnHelp(object sender, ExecutedRoutedEventArgs e)
        {
            var link = wizardControl.NavigationPanel.CurrentLink;
            if (link != null)
            {
                var helpContext = link.HelpContext;
            }
        }

        /// <summary>
        /// This method is the event handler method for the <see cref="WizardControl.FinishCommand"/>.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The executed routed event argument object.</param>
        public virtual void OnFinish(object sender, ExecutedRoutedEventArgs e)
        {
            // Finish mode must be on before navigating, so the next PageLoaded carries on through
            // the following pages.
            EnableFinishMode();
            NavigateToNextPage();
        }

        /// <summary>
        /// Makes sure that the next page is displayed after a background process has been finished or the current page has been completed.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The navigation event argument object.</param>
        private void Finish_PageLoaded(object sender, NavigationEventArgs e)
        {
            // Automatic pages move on only when their task reports back; other pages move on right
            // away if complete, or end finish mode.
            var automaticPage = e.Content as IAutomaticWizardPage;
            if (automaticPage != null)
            {
                // The handler removes itself in Finish_AutomaticTaskFinished, so each task result
                // is handled once.
                automaticPage.AutomaticTaskFinished += Finish_AutomaticTaskFinished;
            }
            else
            {
                var page = e.Content as BasePage;
                if (page != null && page.IsPageComplete())
                {
                    NavigateToNextPage();
                }
                else
                {
                    DisableFinishMode();
                }
            }
        }

        private void Finish_AutomaticTaskFinished(object sender, AutomaticTaskFinishedEventArgs e)
        {
            var taskDialog = (IAutomaticWizardPage)sender;
            taskDialog.AutomaticTaskFinished -= Finish_AutomaticTaskFinished;

            // Cancelled or failed tasks stop the run to the end and leave the user on this page;
            // any other result keeps going.
            if (e.TaskResult == TaskResult.Cancelled || e.TaskResult == TaskResult.Failed)
            {
                DisableFinishMode();
            }
            else
            {
                NavigateToNextPage();
            }
        }

        private void NavigationLink_PreviewNavigated(object sender, NavigationLink.NavigatedEventArgs args)
        {
            try
            {
                DisableUiBeforeBackgroundThread();

                var target = args.Source as NavigationLink;
                var current = wizardControl.NavigationPanel.CurrentLink;
                // Both indexes fall back to -1 when there is no link; a target that isn't in
                // linkIndex throws KeyNotFoundException.
                int currentIndex = current == null ? -1 : linkIndex[current];
                int targetIndex = target == null ? -1 : linkIndex[target];

                // Re-selecting the current link is swallowed so the page isn't reloaded.
                if (currentIndex == targetIndex)
                {
                    args.Handled = true;
                    return;
                }
                else
                {
                    var content = wizardControl.ContentFrame.Content as BasePage;
                    // Only forward moves need a complete page; moving back is always allowed.
                    if (content != null && currentIndex < targetIndex && !content.IsPageComplete())
                    {
                        args.Handled = true;
                        return;
                    }

                    // Subscribers to PreviewNavigated may cancel by setting Handled; the page's
                    // handler is kept in that case.
                    OnPreviewNavigated(args);
                    if (args.Handled)
                    {
                        return;
                    }

                    // must unregister before navigation to remove event registration from PageLoaded and avoid
                    // undesired going back from following pages because they are considered as not complete
                    if (content != null)
                    {
                        content.UnregisterPropertyChangedHandler();
                    }
                }
            }
            finally
            {
                // calls sync methods therefore a reentry is prevented
                EnableUiAfterBackgroundThread();
            }
        }

        private void NavigationLink_CanNavigate(object sender, NavigationLink.CanNavigateEventArgs args)
        {
            var target = args.Source as NavigationLink;
            // Throws if the source is not a link this controller registered; the dictionary holds
            // the only source of truth for whether a link may be opened.
            args.CanNavigate = linkState[target];
            args.Handled = true;
        }

        private void NavigationLink_Navigated(object sender, NavigationLink.NavigatedEventArgs args)
        {
            var target = args.Source as NavigationLink;
            if (target != null)
            {
                var current = wizardControl.NavigationPanel.CurrentLink;
                int currentIndex = current == null ? -1 : linkIndex[current];
                int targetIndex = linkIndex[target];

                int lastActiveLink = FindLastActiveLink();
                // Moving forward onto the furthest enabled link unlocks the one after it, so the
                // user can go on only one step past what has been reached. Example: links 0..4
                // with 0..2 enabled, going from 1 to 2 enables 3 and records 3 as automatically
                // enabled.
                if (targetIndex > currentIndex && targetIndex == lastActiveLink)
                {
                    if (targetIndex + 1 < links.Length)
                    {
                        // enable next link if target of the navigation is the last active link
                        linkState[links[targetIndex + 1]] = true;
                        wizardControl.NavigationPanel.ForceCanNavigateRequery(true);
                        automaticallyEnabledLinkIndex = targetIndex + 1;
                    }
                    else if (targetIndex == automaticallyEnabledLinkIndex)
                    {
                        automaticallyEnabledLinkIndex = -1;
                    }
                }
                else if (targetIndex < currentIndex && currentIndex == automaticallyEnabledLinkIndex - 1)
                {
                    // disable the last active link if current the last active link is the source of a navigation to
                    // a previous page
                    linkState[links[automaticallyEnabledLinkIndex]] = false;
                    wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
                    automaticallyEnabledLinkIndex = -1;
                }
            }

            // Runs even when Source is not a link, so the frame still follows the target URI.
            wizardControl.ContentFrame.Source = args.TargetUri;
        }

        private void ContentFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // cleanup UI after current page is left (-> e.g. unregister event handler for PropertyChanged etc...)
            var page = wizardControl.ContentFrame.Content as BasePage;

            // Frames showing something other than a BasePage skip the cleanup and the PageUnLoaded
            // event.
            if (page == null)
            {
                return;
            }

            page.CleanUpUI();
            OnPageUnLoaded(e);
        }

        private void ContentFrame_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                var element = e.Content as System.Windows.Controls.Page;

                if (element == null)
                {
                    return;
                }

                // all pages use the same data context as the wizard controller
                element.DataContext = dataObject;

                var page = element as BasePage;

                if (page != null)
                {
                    // The controller is set before InitUI, so the page can call back into it while
                    // setting itself up.
                    page.Controller = this;
                    page.InitUI();
                    OnPageLoaded(e);
                }
            }
            catch (Exception exception)
            {
                // Rethrowing the caught object resets its stack trace to this line.
                throw exception;
            }
        }

        /// <summary>
        /// Creates a WizardControl for the specified navigation panel.
        /// </summary>
        /// <param name="navigationPanel">The navigation panel to use.</param>
        /// <returns>The created WizardControl.</returns>
        public WizardControl CreateWizardControl(NavigationPanel navigationPanel)
        {
            wizardControl = new WizardControl(navigationPanel);
            ConfigureWizardControlInternal();
            return wizardControl;
        }

        /// <summary>
        /// Creates a WizardControl for the specified navigation links.
        /// </summary>
        /// <param name="navigationLinks">The navigation links to use.</param>
        /// <returns>The created WizardControl.</returns>
        public WizardControl CreateWizardControl(ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException(nameof(navigationLinks));
            }

            wizardControl = new WizardControl(navigationLinks);
            ConfigureWizardControlInternal();
            return wizardControl;
        }

        /// <summary>
        /// This method creates the WizardWindow containing the WizardControl with the passed navigation panel.
        /// </summary>
        /// <param name="title">The title of the wizard.</param>
        /// <param name="navigationPanel">The navigation panel to use.</param>
        /// <returns>The created WizardWindow.</returns>
        public WizardWindow CreateWizardWindow(string title, NavigationPanel navigationPanel)
        {
            WizardWindow wizardWindow = new WizardWindow(title, navigationPanel);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        /// <summary>
        /// This method creates the WizardWindow containing the WizardControl with the passed navigation links.
        /// </summary>
        /// <param name="title">The title of the wizard.</param>
        /// <param name="navigationLinks">The navigation links to use.</param>
        /// <returns>The created WizardWindow.</returns>
        public WizardWindow CreateWizardWindow(string title, ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException(nameof(navigationLinks));
            }

            WizardWindow wizardWindow = new WizardWindow(title, navigationLinks);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        /// <summary>
        /// Resets the wizard to the initial state.
        /// </summary>
        protected void ResetStatus()
        {
            // All three maps are cleared together, since links are registered only when they are
            // missing from linkState.
            linkNames.Clear();
            linkIndex.Clear();
            linkState.Clear();
            CleanupNavigationEventHandlersAndCommands();
            InitNavigationEventHandlersAndCommands();
            ConfigureWizardControl();
            NavigateToFirstPage();
        }

        /// <summary>
        /// Performs the configuration steps needed when a new wizard control is created and ready to use.
        /// </summary>
        private void ConfigureWizardControlInternal()
        {
            // Handlers and the first navigation need a loaded control; a loaded one is set up
            // right away but doesn't get the Loaded/Unloaded handlers.
            if (wizardControl.IsLoaded == false)
            {
                // if wizard control has not been loaded yet navigation cannot be processed and UI cannot be initialized
                // therefore we wait for the loaded event to be fired
                wizardControl.Loaded += OnWizardControlLoaded;
                wizardControl.Unloaded += OnWizardControlUnloaded;
            }
            else
            {
                // Wizard Controller exists already, it is sufficient to reset the link states and navigate to the first
                // page of the wizard
                InitNavigationEventHandlersAndCommands();
                ConfigureWizardControl();
            }
        }

        /// <summary>
        /// This method returns the value of <see cref="DefaultWizardController.isFinishClicked"/>.
        /// </summary>
        public bool IsFinishClicked
        {
            get
            {
                return isFinishClicked;
            }
        }

        /// <summary>
        /// Programmatically move to the previous wizard page.  
        /// This method ensures the correct state for the new current page.
        /// </summary>
        public void NavigateToPreviousPage()
        {
            var wizardPage = wizardControl.ContentFrame.Content as IWizardPage;

            if (wizardPage != null)
            {
                if (wizardPage.IsPageComplete())
                {
                    var previousPage = this.wizardControl.NavigationPanel.PreviousNavigationLink;
                    // Links re-query their CanNavigate state before the previous link's IsEnabled
                    // is read.
                    this.wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
                    if (previousPage != null && previousPage.IsEnabled)
                    {
                        GenericDelegate<NavigationLink> navigationDelegate = (NavigationLink navigationLink) =>
                        {
                            try
                            {
                                this.wizardControl.NavigationPanel.NavigateTo(navigationLink);
                            }
                            catch (Exception exception)
                            {
                                throw exception;
                            }
                        };

                        // Navigation is posted at Background priority so the current event
                        // finishes first; an exception inside it rethrows on the dispatcher.
                        this.wizardControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, navigationDelegate, previousPage);
                        return;
                    }
                }

                // Reached when the page is incomplete or there is no enabled previous link; a
                // non-wizard page leaves finish mode untouched.
                DisableFinishMode();
            }
        }

        /// <summary>
        /// Disables all NavigationLinks preceding the current active NavigationLink.
        /// </summary>
        public void DisablePreviousNavigationLinks()
        {
            var current = wizardControl.NavigationPanel.CurrentLink;

            if (current == null)
            {
                return;
            }

            // Starts one below the current link, so the current link stays enabled.
            for (var i = linkIndex[current] - 1; i >= 0; i--)
            {
                linkState[links[i]] = false;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Disables all NavigationLinks following the current active NavigationLink.
        /// </summary>
        public void DisableFollowingNavigationLinks()
        {
            var current = wizardControl.NavigationPanel.CurrentLink;

            if (current == null)
            {
                return;
            }

            for (int i = linkIndex[current] + 1; i < links.Length; i++)
            {
                linkState[links[i]] = false;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Disables all following NavigationLinks including the current NavigationLink. This method is designed to
        /// reset the decisions a user has made after the first wizard page.
        /// </summary>
        /// <param name="navigationLink">The NavigationLink from which the other NavigationLinks shall be disabled.</param>
        public void DisableFollowingNavigationLinks(NavigationLink navigationLink)
        {
            if (navigationLink == null)
            {
                return;
            }

            // Starts at the given link itself, so it is disabled too.
            for (int i = linkIndex[navigationLink]; i < links.Length; i++)
            {
                linkState[links[i]] = false;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Enables all NavigationLinks preceding or equal the NavigationLink.
        /// </summary>
        /// <param name="navigationLink">The NavigationLink up to which the previous NavigationLinks shall be enabled.</param>
        public void EnablePreviousNavigationLinks(NavigationLink navigationLink)
        {
            if (navigationLink == null)
            {
                throw new ArgumentNullException(nameof(navigationLink));
            }

            // Runs down to position 0 and includes the given link.
            for (int i = linkIndex[navigationLink]; i >= 0; i--)
            {
                linkState[links[i]] = true;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Enables the NavigationLink following the current active NavigationLink.
        /// </summary>
        /// <remarks>
        /// If the current NavigationLink is the last NavigationLink no exception is thrown.  
        /// Instead this method does nothing.
        /// </remarks>
        public void EnableNextLink()
        {
            var current = wizardControl.NavigationPanel.CurrentLink;

            if (current == null)
            {
                return;
            }

            var previousLinkIndex = linkIndex[current];
            var oldLastActiveLink = FindLastActiveLink();
            EnableNextLink(current);
            // Records the new link as auto-enabled only when the current link was the furthest
            // one, so a back step can lock it again.
            if (previousLinkIndex == oldLastActiveLink && previousLinkIndex < links.Length - 1)
            {
                automaticallyEnabledLinkIndex = previousLinkIndex + 1;
            }
        }

        /// <summary>
        /// Enables the NavigationLink following the current active NavigationLink.
        /// </summary>
        /// <param name="currentNavigationLink">The current active NavigationLink.</param>
        /// <remarks>
        /// If <i>currentNavigationLink</i> is the last NavigationLink no exception is thrown.  
        /// Instead this method does nothing.
        /// </remarks>
        /// <exception cref="ArgumentNullException"> is thrown if the parameter <i>currentNavigationLink</i> is null.</exception>
        public void EnableNextLink(NavigationLink currentNavigationLink)
        {
            if (currentNavigationLink == null)
            {
                throw new ArgumentNullException(nameof(currentNavigationLink));
            }

            // The variable ends up holding the next index; on the last link nothing changes.
            int currentLinkIndex = linkIndex[currentNavigationLink] + 1;
            if (currentLinkIndex < links.Length)
            {
                currentNavigationLink = links[currentLinkIndex];
                linkState[currentNavigationLink] = true;
                wizardControl.NavigationPanel.ForceCanNavigateRequery(true);
            }
        }

        /// <summary>
        /// Enables the NavigationLink with the specified name.
        /// </summary>
        public void EnableLink(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new ArgumentNullException(nameof(linkName));
            }

            // Unknown names throw KeyNotFoundException; empty names throw ArgumentNullException
            // rather than ArgumentException.
            var navigationLink = linkNames[linkName];
            linkState[navigationLink] = true;
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Finds the NavigationLink with the specified name.
        /// </summary>
        /// <param name="linkName">The name of the NavigationLink which should be searched.</param>
        /// <returns>The searched NavigationLink.</returns>
        public NavigationLink FindLink(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new ArgumentNullException(nameof(linkName));
            }

            return linkNames[linkName];
        }

        /// <summary>
        /// Determines whether the NavigationLink with the specified name is enabled or disabled.
        /// </summary>
        /// <param name="linkName">The name of the NavigationLink which should be searched.</param>
        public bool GetLinkStatus(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new ArgumentNullException(nameof(linkName));
            }
            var navigationLink = linkNames[linkName];
            return linkState[navigationLink];
        }

        /// <summary>
        /// Disables the NavigationLink with the specified name.
        /// </summary>
        public void DisableLink(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new ArgumentNullException(nameof(linkName));
            }

            var result = linkNames[linkName];
            linkState[result] = false;
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Changes the enable state of multiple <see cref="NavigationLink">NavigationLinks</see> at once.
        /// </summary>
        /// <param name="linkStatePairs">List containing <see cref="NavigationLink">NavigationLinks</see> and their new enable state.</param>
        /// <exception cref="ArgumentException">Is thrown if linkStatePairs contains a null reference.</exception>
        /// <exception cref="ArgumentNullException">Is thrown if linkStatePairs is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Is thrown if a <see cref="NavigationLink"/> from the collection is not contained in the current wizard.</exception>
        public void SetEnabledStateOfLinks(IEnumerable<KeyValuePair<NavigationLink, bool>> linkStatePairs)
        {
            if (linkStatePairs == null)
            {
                throw new ArgumentNullException(nameof(linkStatePairs));
            }

            foreach (var linkStatePair in linkStatePairs)
            {
                // Pairs before a bad entry are already applied when the exception is thrown, since
                // checks happen inside the loop.
                if (linkStatePair.Key == null)
                {
                    throw new ArgumentException("The list contains a null reference instead of a link reference.", nameof(linkStatePairs));
                }

                if (!linkState.ContainsKey(linkStatePair.Key))
                {
                    throw new ArgumentOutOfRangeException(nameof(linkStatePairs), string.Format(CultureInfo.CurrentCulture, "The link '{0}' is not contained in the current wizard.", linkStatePair.Key.Name));
                }

                linkState[linkStatePair.Key] = linkStatePair.Value;
            }

            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Navigates to the NavigationLink with the specified name.
        /// </summary>
        /// <param name="linkName">The name of the NavigationLink to which should be navigated.</param>
        public void NavigateToLink(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new ArgumentNullException(nameof(linkName));
            }

            var link = linkNames[linkName];
            // The link is enabled before navigating so that CanNavigate allows the jump.
            linkState[link] = true;
            wizardControl.NavigationPanel.NavigateTo(link);
        }

        /// <summary>
        /// Returns the currently selected NavigationLink.
        /// </summary>
        /// <returns>The currently selected NavigationLink.</returns>
        public NavigationLink GetCurrentLink()
        {
            return wizardControl.NavigationPanel.CurrentLink;
        }

        /// <summary>
        /// This method returns the <see cref="Button"/> with the given name.
        /// </summary>
        /// <param name="buttonName">The name of the button whose object should be returned.</param>
        /// <returns>The <see cref="Button"/> with the given name.</returns>
        public Button GetButton(string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            return wizardControl.GetButton(buttonName);
        }

        /// <summary>
        /// Sets the content of the specified button to the specified new content.
        /// </summary>
        /// <param name="buttonName">The name of the button whose content should be set.</param>
        /// <param name="newContent">The new content of the button.</param>
        /// <returns>The originally set content of the button.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if buttonName is null or the empty string.</exception>
        /// <exception cref="ArgumentException">If the specified button cannot be found.</exception>
        public object RenameButton(string buttonName, object newContent)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            // Returns the old content so a caller can restore it later.
            var button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new ArgumentException("The specified button cannot be found.", nameof(buttonName));
            }

            var result = button.Content;
            button.Content = newContent;

            return result;
        }

        /// <summary>
        /// This method hides the specified button.
        /// </summary>
        /// <param name="buttonName">The name of the button to hide.</param>
        /// <exception cref="ArgumentNullException">Is thrown if buttonName is null or the empty string.</exception>
        /// <exception cref="ArgumentException">If the specified button cannot be found.</exception>
        public void HideButton(string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            Button button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new ArgumentException("The specified button cannot be found.", nameof(buttonName));
            }
            button.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// This method enables the the specified button.
        /// </summary>
        /// <param name="buttonName">The name of the button to enable.</param>
        /// <exception cref="ArgumentNullException">Is thrown if buttonName is null or the empty string.</exception>
        /// <exception cref="ArgumentException">If the specified button cannot be found.</exception>
        [Obsolete("Since this method overwrites the binding of the navigation buttons it shouldn't be used. Read method documentation for more information.")]
        public void EnableButton(string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            Button button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new ArgumentException("The specified button cannot be found.", nameof(buttonName));
            }

            button.IsEnabled = true;
        }

        /// <summary>
        /// This method disables the the specified button.
        /// </summary>
        /// <param name="buttonName">The name of the button to disable.</param>
        /// <exception cref="ArgumentNullException">Is thrown if buttonName is null or the empty string.</exception>
        /// <exception cref="ArgumentException">If the specified button cannot be found.</exception>
        [Obsolete("Since this method overwrites the binding of the navigation buttons it shouldn't be used. Read method documentation for more information.")]
        public void DisableButton(string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            var button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new ArgumentException("The specified button cannot be found.", nameof(buttonName));
            }

            button.IsEnabled = false;
        }

        /// <summary>
        /// This method defines the default button for the wizard - changes the current dialog button.
        /// </summary>
        /// <param name="buttonName">The name of the button to make the default button.</param>
        /// <exception cref="ArgumentNullException">Is thrown if buttonName is null or the empty string.</exception>
        /// <exception cref="ArgumentException">If the specified button cannot be found.</exception>
        /// <remarks>Can be called only after wizard has been fully intialized.</remarks>
        public void DefineDefaultButton(string buttonName)
        {

            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException(nameof(buttonName));
            }

            // Uses the checking property, so this throws InvalidOperationException before a
            // control has been created.
            Button dialogButton = this.WizardControl.GetButton(buttonName);
            if (dialogButton == null)
            {
                throw new ArgumentException("The specified button cannot be found.", nameof(buttonName));
            }

            dialogButton.IsDefault = true;
        }

        /// <summary>
        /// Returns true if the links following the current link are enabled.
        /// </summary>
        public bool AreFollowingLinksEnabled()
        {
            var current = wizardControl.NavigationPanel.CurrentLink;

            if (current == null)
            {
                return false;
            }

            var currentLinkIndex = linkIndex[current];
            var lastLink = FindLastActiveLink();
            // True only when a link at least two past the current one is enabled; the directly
            // following link alone doesn't count.
            return lastLink > currentLinkIndex + 1;
        }

        /// <summary>
        /// This property returns the object that has been passed as <i>dataObject</i> to the constructor.
        /// </summary>
        public virtual object DataObject
        {
            get
            {
                return dataObject;
            }
        }

        private abstract class BackgroundExecution
        {
            internal abstract void ExecuteBackgroundJob();
        }

        private class BackgroundExecution<T> : BackgroundExecution
        {
            private readonly IStatusDisplay statusDisplay;
            private readonly BackgroundJob<T> backgroundJob;
            private readonly T[] parameters;

            public BackgroundExecution(IStatusDisplay statusDisplay, BackgroundJob<T> backgroundJob, T[] parameters)
            {
                this.statusDisplay = statusDisplay;
                this.backgroundJob = backgroundJob;
                this.parameters = parameters;
            }

            internal override void ExecuteBackgroundJob()
            {
                backgroundJob(statusDisplay, parameters);
            }
        }

        /// <summary>
        /// This method starts executing the given <see cref="BackgroundJob{T}">BackgroundJob</see> in a background thread.
        /// </summary>
        /// <typeparam name="T">The type of the parameter of the method <i>method</i>.</typeparam>
        /// <param name="method">The <see cref="BackgroundJob{T}">BackgroundJob</see> to execute.</param>
        /// <param name="status">The status display, which should be passed to the background job.</param>
        /// <param name="items">The parameters to pass to the method.</param>
        /// <exception cref="InvalidOperationException">
        /// If another background thread is running at that point.
        /// </exception>
        public virtual void BeginExecuteInBackground<T>(BackgroundJob<T> method, IStatusDisplay status, params T[] items)
        {
            // The UI is disabled before the lock check, so if another job is running the exception
            // leaves the UI disabled.
            DisableUiBeforeBackgroundThread();
            lock (backgroundThreadLock)
            {
                if (backgroundThread != null)
                {
                    throw new InvalidOperationException("The wizard framework supports only one background thread running at the same time.");
                }

                var execution = new BackgroundExecution<T>(status, method, items);
                // The thread is marked background so it doesn't keep the process alive on exit.
                backgroundThread = new Thread(ExecuteBackgroundJob);
                backgroundThread.IsBackground = true;
                backgroundThread.Start(execution);
            }
        }

        private void ExecuteBackgroundJob(object o)
        {
            Exception failure = null;
            try
            {
                ((BackgroundExecution)o).ExecuteBackgroundJob();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exception)
            {
                failure = exception;
            }
            finally
            {
                // The field is cleared in finally, so a new job can be started even after this one
                // threw.
                lock (backgroundThreadLock)
                {
                    backgroundThread = null;
                }
            }

            // calling EnableUiAfterBackgroundThread directly causes a deadlock on status status display
            wizardControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new GenericDelegate(() =>
            {
                EnableUiAfterBackgroundThread();
                if (failure != null)
                {
                    MessageBox.Show(failure.ToString());
                }
                OnBackgroundExecutionFinished();
            }));
        }

        /// <summary>
        /// This method can be used to prepare the UI if the wizard uses multi-threading.
        /// It should be called always <b>before</b> a new <see cref="NavigationLink">NavigationLink</see> is
        /// entered or a back navigation is performed.
        /// </summary>
        public void DisableUiBeforeBackgroundThread()
        {
            DisableNavigationPanel();

            var cancelButton = wizardControl.GetButton(CANCEL_BUTTON);
            if (cancelButton != null)
            {
                cancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// This method can be used to prepare the UI after the background thread has been stopped.
        /// It should be called always <b>in</b> the <see cref="NavigationLink">NavigationLink</see> via its
        /// <see cref="NavigationLink.Navigated">Navigated</see> event and not in the <c>PropertyChanged</c>
        /// event because the background thread can finish faster than the <c>Navigated</c> event of the
        /// <see cref="NavigationLink">NavigationLink</see> is fired which causes wrong cursor shapes and a possible
        /// exception when <see cref="NavigateToPreviousPage">NavigateToPreviousPage</see> is programmatically called in
        /// the automatic statuspage.
        /// </summary>
        public void EnableUiAfterBackgroundThread()
        {
            EnableNavigationPanel();

            var cancelButton = wizardControl.GetButton(CANCEL_BUTTON);
            if (cancelButton != null)
            {
                cancelButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// This method calls <see cref="UIElement.IsEnabled">IsEnabled = true</see> for the used navigation panel.
        /// </summary>
        public void EnableNavigationPanel()
        {
            wizardControl.NavigationPanel.IsEnabled = true;
        }

        /// <summary>
        /// This method calls <see cref="UIElement.IsEnabled">IsEnabled = false</see> for the used navigation panel.
        /// </summary>
        public void DisableNavigationPanel()
        {
            wizardControl.NavigationPanel.IsEnabled = false;
        }

        /// <summary>
        /// This method can be used to navigate to the first page of the wizard.
        /// </summary>
        public virtual void NavigateToFirstPage()
        {
            // A wizard with no links has no first page to open.
            if (links.Length == 0)
            {
                return;
            }

            var item = links[0];
            // The first link is enabled first, since CanNavigate reads this state.
            linkState[item] = true;

            wizardControl.NavigationPanel.NavigateTo(links[0]);
        }

        /// <summary>
        /// Programmatically move to the next wizard page.  
        /// This method ensures the correct state for the new current page.
        /// </summary>
        /// <remarks>
        /// If the wizard is on the last page nothing happens.  This method checks the validity of
        /// the current page and moves to the next page only if the page is valid.
        /// </remarks>
        public virtual void NavigateToNextPage()
        {
            var wizardPage = wizardControl.ContentFrame.Content as IWizardPage;

            if (wizardPage != null)
            {
                // An incomplete page, a last page or a disabled next link all end finish mode
                // instead of navigating.
                if (wizardPage.IsPageComplete())
                {
                    var nextPage = this.wizardControl.NavigationPanel.NextNavigationLink;
                    this.wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
                    if (nextPage != null && nextPage.IsEnabled)
                    {
                        GenericDelegate<NavigationLink> navigationDelegate = (NavigationLink navigationLink) =>
                        {
                            try
                            {
                                this.wizardControl.NavigationPanel.NavigateTo(navigationLink);
                            }
                            catch (Exception exception)
                            {
                                // Navigation errors here are shown in a message box instead of
                                // being thrown.
                                MessageBox.Show(exception.ToString());
                            }
                        };

                        this.wizardControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, navigationDelegate, nextPage);
                        return;
                    }
                }

                DisableFinishMode();
            }
        }

        /// <summary>
        /// Programmatically refreshes the current page.
        /// </summary>
        /// <remarks>
        /// This method reloads the content of the current page.
        /// </remarks>
        public void RefreshCurrentPage()
        {
            wizardControl.ContentFrame.Refresh();
        }

        private void DisableFinishMode()
        {
            isFinishClicked = false;
            // Removing a handler that isn't attached is harmless, so this may be called whether or
            // not finish mode is on.
            PageLoaded -= Finish_PageLoaded;
        }

        private void EnableFinishMode()
        {
            isFinishClicked = true;
            // Each call adds the handler again; two Finish clicks without a stop would fire it
            // twice per page.
            PageLoaded += Finish_PageLoaded;
        }

        /// <summary>
        /// This event is fired when a <see cref="NavigationLink"/> is entered.
        /// </summary>
        public event EventHandler<NavigationLink.NavigatedEventArgs> PreviewNavigated;
        /// <summary>
        /// Creates and fires the PreviewNavigated event.
        /// </summary>
        protected void OnPreviewNavigated(NavigationLink.NavigatedEventArgs e)
        {
            // The event is fired only when there are subscribers; with none it does nothing.
            if (PreviewNavigated != null)
            {
                PreviewNavigated(this, e);
            }
        }

        /// <summary>
        /// This event is fired when a background thread has been finished.
        /// </summary>
        public event EventHandler<EventArgs> BackgroundExecutionFinished;
        /// <summary>
        /// Creates and fires the BackgroundExecutionFinished event.
        /// </summary>
        protected void OnBackgroundExecutionFinished()
        {
            if (BackgroundExecutionFinished != null)
            {
                BackgroundExecutionFinished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event is fired when a <see cref="Page">Page</see> has been loaded.
        /// It is raised by method <see cref="OnPageLoaded">OnPageLoaded</see>.
        /// </summary>
        public event EventHandler<NavigationEventArgs> PageLoaded;
        /// <summary>
        /// Creates and fires the <see cref="PageLoaded"/> event.
        /// </summary>
        /// <param name="args">The NavigationEventArgs to be passed in the event.</param>
        protected void OnPageLoaded(NavigationEventArgs args)
        {
            if (PageLoaded != null)
            {
                PageLoaded(this, args);
            }
        }

        /// <summary>
        /// This event is fired when a <see cref="Page">Page</see> is left, i.e. is unloaded.
        /// It is raised by method OnPageUnLoaded(NavigatingCancelEventArgs args).
        /// </summary>
        public event EventHandler<NavigatingCancelEventArgs> PageUnLoaded;
        /// <summary>
        /// Creates and fires the <see cref="PageUnLoaded"/> event.
        /// </summary>
        /// <param name="args">The NavigatingCancelEventArgs to be passed in the event.</param>
        protected void OnPageUnLoaded(NavigatingCancelEventArgs args)
        {
            if (PageUnLoaded != null)
            {
                PageUnLoaded(this, args);
            }
        }
    }
}
