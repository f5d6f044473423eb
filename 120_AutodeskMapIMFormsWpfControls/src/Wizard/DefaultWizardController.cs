/*
 * Drives a page-by-page WPF wizard: it creates or adopts a WizardControl, decides which navigation
 * links may be followed, and loads each page into the control's content frame with one shared data
 * object as its DataContext. Link enablement lives in per-link dictionaries that are filled when
 * the control loads. The link events (preview, can-navigate, navigated) and the frame events
 * (navigating, navigated) move control from a clicked link to a loaded page. Finish mode chains
 * NavigateToNextPage calls through the PageLoaded event until a page stops it. One background job
 * at a time can run on a worker thread, with the navigation panel and Cancel button disabled
 * meanwhile and re-enabled on the UI thread afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard
{
    // The WPF button: without this, Button names the forms framework's (016) Autodesk.Map.IM.Forms.Button of the enclosing namespace.
    using Button = System.Windows.Controls.Button;

    /// <summary>
    /// Pages reach the controller through BasePage.Controller, which is set when each page is
    /// loaded. A Create* method must be called first, because almost every member uses the
    /// wizardControl field it assigns.
    /// </summary>
    public class DefaultWizardController : IWizardController
    {
        /// <summary>
        /// Names passed to GetButton, RenameButton, HideButton and DefineDefaultButton;
        /// WizardControl.GetButton resolves them to its buttons.
        /// </summary>
        public const string BACK_BUTTON = "BackButton";
        public const string NEXT_BUTTON = "NextButton";
        public const string FINISH_BUTTON = "FinishButton";
        public const string CANCEL_BUTTON = "CancelButton";
        public const string HELP_BUTTON = "HelpButton";
        /// <summary>
        /// May be null. Then no workspace or edit-mode events are hooked, help goes to
        /// ApplicationDesktop, and background errors go straight to the exception dialog.
        /// </summary>
        [CanBeNull]
        private readonly Application application;
        /// <summary>
        /// The single object that the navigation panel and every loaded page use as DataContext, so
        /// all pages read and write the same model.
        /// </summary>
        private readonly object dataObject;
        /// <summary>
        /// Link name to link. When names repeat, only the first link with that name is kept, so
        /// EnableLink, DisableLink and NavigateToLink reach only that one.
        /// </summary>
        private readonly Dictionary<string, NavigationLink> linkNames = new Dictionary<string, NavigationLink>();
        /// <summary>
        /// Link to its position in links. Forward and back are decided by comparing these
        /// positions.
        /// </summary>
        private readonly Dictionary<NavigationLink, int> linkIndex = new Dictionary<NavigationLink, int>();
        /// <summary>
        /// Whether a link may be followed. NavigationLink_CanNavigate answers from it, and
        /// FindLastActiveLink scans it. Every link starts out false.
        /// </summary>
        private readonly Dictionary<NavigationLink, bool> linkState = new Dictionary<NavigationLink, bool>();
        /// <summary>
        /// Set by the Create* methods; each call replaces the previous control.
        /// </summary>
        private WizardControl wizardControl;
        /// <summary>
        /// Links in panel order, rebuilt on each AnalyzeLinks call.
        /// </summary>
        private NavigationLink[] links;
        /// <summary>
        /// Position of a link that was enabled only because the user reached the last enabled page,
        /// so that it can be disabled again when the user steps back; -1 means there is none.
        /// </summary>
        private int automaticallyEnabledLinkIndex;
        private CommandBinding finishCommandBinding;
        private CommandBinding helpCommandBinding;
        /// <summary>
        /// Guards backgroundThread between the UI thread, the worker's finally block and the unload
        /// handler.
        /// </summary>
        private readonly object backgroundThreadLock = new object();
        /// <summary>
        /// Non-null while a job runs; BeginExecuteInBackground refuses to start a second one.
        /// </summary>
        private Thread backgroundThread;
        /// <summary>
        /// True between OnFinish and the point where finish mode is dropped; exposed as
        /// IsFinishClicked.
        /// </summary>
        private bool isFinishClicked;

        /// <summary>
        /// Unlike the bare field, this throws a clear InvalidOperationException when no Create*
        /// method has run yet.
        /// </summary>
        [NotNull]
        protected WizardControl WizardControl
        {
            get
            {
                if (wizardControl == null)
                {
                    throw new System.InvalidOperationException("The method CreateWizardWindow was not called so far.");
                }
                return wizardControl;
            }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call to it fails to compile; it would
        /// only pass Application.Active on.
        /// </summary>
        [System.Obsolete("Use the constructor with application instance instead.", true)]
        public DefaultWizardController([NotNull] object dataObject)
            : this(Application.Active, dataObject)
        {
        }
        
        /// <summary>
        /// The application may be null, but the data object may not, since pages and the panel bind
        /// to it.
        /// </summary>
        public DefaultWizardController([CanBeNull] Application application, [NotNull] object dataObject)
        {
            if (dataObject == null)
            {
                throw new System.ArgumentNullException("dataObject");
            }
            this.application = application;
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Runs once the control is loaded. Links are indexed first, because NavigateToFirstPage at
        /// the end needs links and linkState. Hooking WorkspaceClosing and EditModeChanging blocks
        /// both actions for as long as the wizard is loaded.
        /// </summary>
        private void InitNavigationEventHandlersAndCommands()
        {
            AnalyzeLinks();
            wizardControl.ContentFrame.Navigated += ContentFrame_Navigated;
            wizardControl.ContentFrame.Navigating += ContentFrame_Navigating;
            finishCommandBinding = new CommandBinding(WizardControl.FinishCommand, OnFinish);
            wizardControl.CommandBindings.Add(finishCommandBinding);
            helpCommandBinding = new CommandBinding(ApplicationCommands.Help, OnHelp);
            wizardControl.CommandBindings.Add(helpCommandBinding);
            if (application != null)
            {
                application.WorkspaceClosing += WorkspaceClosing;
                application.EditModeChanging += EditModeChanging;
            }
            // Opens the first page only if the panel has no current link yet, for example on a
            // first load.
            if (wizardControl.NavigationPanel.CurrentLink == null)
            {
                NavigateToFirstPage();
            }
        }
        
        /// <summary>
        /// Undoes each subscription and binding made by InitNavigationEventHandlersAndCommands. The
        /// per-link handlers stay attached, and AnalyzeLinks skips links it already knows.
        /// </summary>
        private void CleanupNavigationEventHandlersAndCommands()
        {
            wizardControl.ContentFrame.Navigated -= ContentFrame_Navigated;
            wizardControl.ContentFrame.Navigating -= ContentFrame_Navigating;
            wizardControl.CommandBindings.Remove(finishCommandBinding);
            wizardControl.CommandBindings.Remove(helpCommandBinding);
            if (application != null)
            {
                application.WorkspaceClosing -= WorkspaceClosing;
                application.EditModeChanging -= EditModeChanging;
            }
        }

        /// <summary>
        /// Can run again on a reload. A link already in linkState keeps its state and index and
        /// gets no second set of handlers, but it is still added to the rebuilt links array.
        /// </summary>
        private void AnalyzeLinks()
        {
            // Each link's index is its position in links; only the first link with a given name
            // is reachable by name.
            var allLinks = new List<NavigationLink>();
            foreach (UIElement element in wizardControl.NavigationPanel.Children)
            {
                var link = element as NavigationLink;
                if (link == null)
                {
                    continue;
                }
                allLinks.Add(link);
                if (linkState.ContainsKey(link))
                {
                    continue;
                }
                if (!linkNames.ContainsKey(link.Name))
                {
                    linkNames.Add(link.Name, link);
                }
                linkState.Add(link, false);
                linkIndex.Add(link, allLinks.Count - 1);
                link.PreviewNavigated += NavigationLink_PreviewNavigated;
                link.CanNavigate += NavigationLink_CanNavigate;
                link.Navigated += NavigationLink_Navigated;
            }
            links = allLinks.ToArray();
        }

        /// <summary>
        /// Returns the highest index whose link is enabled, or -1 when none is. With states [true,
        /// true, false] it returns 1.
        /// </summary>
        private int FindLastActiveLink()
        {
            int lastActive = -1;
            for (int i = 0; i < links.Length; i++)
            {
                if (linkState[links[i]])
                {
                    lastActive = i;
                }
            }
            return lastActive;
        }

        /// <summary>
        /// The navigation panel gets the data object before initialisation so its links can bind to
        /// it. ConfigureWizardControl then runs after the handlers exist.
        /// </summary>
        protected virtual void OnWizardControlLoaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            wizardControl.NavigationPanel.DataContext = dataObject;
            InitNavigationEventHandlersAndCommands();
            ConfigureWizardControl();
        }

        /// <summary>
        /// The thread is copied under the lock and joined outside it. The worker's finally block
        /// takes the same lock, so joining while holding it would deadlock. Join waits only for the
        /// job; the UI re-enable it posts to the dispatcher runs later.
        /// </summary>
        protected virtual void OnWizardControlUnloaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            // wait until background thread has finished
            Thread threadToJoin;
            lock (backgroundThreadLock)
            {
                threadToJoin = backgroundThread;
            }
            if (threadToJoin != null)
            {
                try
                {
                    threadToJoin.Join();
                }
                catch (System.Threading.ThreadStateException)
                {
                    // maybe the background thread hasn't been started so far
                }
                lock (backgroundThreadLock)
                {
                    backgroundThread = null;
                }
            }
            CleanupNavigationEventHandlersAndCommands();
        }

        /// <summary>
        /// Cancels closing the workspace while the wizard is open, unless another handler already
        /// cancelled it, and shows a task dialog loaded from a XAML resource.
        /// </summary>
        private static void WorkspaceClosing([NotNull] object sender, [NotNull] CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                e.Cancel = true;
                Windows.TaskDialog td = Windows.TaskDialog.CreateFromFile(new System.Uri(
                                                                              "/Autodesk.Map.IM.Forms.WpfControls;component/TaskDialogs/TaskDialogs.xaml",
                                                                              System.UriKind.RelativeOrAbsolute), 
                                                                          "Wizard.WizardCurrentlyInUseTaskDialog", null);
                td.Show();
            }
        }

        /// <summary>
        /// Cancels any edit-mode change while the wizard is open and shows a warning that the
        /// wizard must be closed first. It skips the dialog when the change is already cancelled.
        /// </summary>
        private static void EditModeChanging(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                e.Cancel = true;
                Desktop.TaskDialog.Show(Properties.Resources.WizardCurrentlyInUse,
                                        Config.ProductInfo.CurrentProductName,
                                        Properties.Resources.CloseWizardBeforeChangeEditMode,
                                        TaskDialogButtons.Close, TaskDialogIcons.Warning);
            }
        }

        /// <summary>
        /// Hook for derived controllers, called after the handlers and commands are set up. By
        /// default Next becomes the default button, so Enter triggers it.
        /// </summary>
        protected virtual void ConfigureWizardControl()
        {
            DefineDefaultButton(NEXT_BUTTON);
        }

        /// <summary>
        /// Opens help for the current link's HelpContext, using an empty string when it is null.
        /// With no current link nothing happens.
        /// </summary>
        private void OnHelp([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            var currentLink = wizardControl.NavigationPanel.CurrentLink;
            if (currentLink != null)
            {
                string helpContext = currentLink.HelpContext ?? string.Empty;
                if (application != null)
                {
                    application.ShowHelp(helpContext);
                }
                else
                {
                    ApplicationDesktop.ShowHelp(helpContext);
                }
            }
        }

        /// <summary>
        /// Turns on finish mode and tries to advance. From then on, Finish_PageLoaded keeps
        /// advancing each newly loaded page until one stops the chain.
        /// </summary>
        public virtual void OnFinish([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            EnableFinishMode();
            NavigateToNextPage();
        }

        /// <summary>
        /// Runs for each page loaded in finish mode. An automatic page is awaited through its
        /// AutomaticTaskFinished event. A complete BasePage is passed on at once. Any other page
        /// ends finish mode, so the user stays there.
        /// </summary>
        private void Finish_PageLoaded([NotNull] object sender, [NotNull] NavigationEventArgs e)
        {
            if (e.Content is IAutomaticWizardPage)
            {
                ((IAutomaticWizardPage)e.Content).AutomaticTaskFinished += Finish_AutomaticTaskFinished;
            }
            else if (e.Content is BasePage && ((BasePage)e.Content).IsPageComplete())
            {
                NavigateToNextPage();
            }
            else
            {
                DisableFinishMode();
            }
        }

        /// <summary>
        /// Unsubscribes first so that a page's task drives the chain only once. Cancelled or failed
        /// ends finish mode; any other result moves on.
        /// </summary>
        private void Finish_AutomaticTaskFinished([NotNull] object sender, [NotNull] AutomaticTaskFinishedEventArgs e)
        {
            ((IAutomaticWizardPage)sender).AutomaticTaskFinished -= Finish_AutomaticTaskFinished;
            if (e.Result == TaskResult.Cancelled || e.Result == TaskResult.Failed)
            {
                DisableFinishMode();
            }
            else
            {
                NavigateToNextPage();
            }
        }

        /// <summary>
        /// Decides whether a link click may proceed; setting Handled cancels it. The UI is disabled
        /// only for the duration of this check and is always re-enabled by the finally block.
        /// </summary>
        private void NavigationLink_PreviewNavigated([NotNull] object sender, 
            [NotNull] NavigationLink.NavigatedEventArgs args)
        {
            try
            {
                DisableUiBeforeBackgroundThread();

                NavigationLink newLink = args.Source as NavigationLink;
                NavigationLink oldLink = wizardControl.NavigationPanel.CurrentLink;
                // A null link maps to -1, so a first navigation with no current link counts as
                // moving forward.
                int oldLinkIndex = oldLink == null ? -1 : linkIndex[oldLink];
                int newLinkIndex = newLink == null ? -1 : linkIndex[newLink];

                if (oldLinkIndex == newLinkIndex)
                {
                    // Do not navigate onto the same page
                    args.Handled = true;
                    return;
                }

                var currentPage = wizardControl.ContentFrame.Content as BasePage;
                // navigate to page behind...
                if (currentPage != null && oldLinkIndex < newLinkIndex && !currentPage.IsPageComplete())
                {
                    // if page is not completed, disable jump to following page
                    args.Handled = true;
                    return;
                }

                // Subscribers to PreviewNavigated get a chance to cancel after the built-in checks
                // pass.
                OnPreviewNavigated(args);
                if (args.Handled)
                {
                    return;
                }

                if (currentPage != null)
                {
                    // unregister the event handler, so that IsPageComplete did not changed if
                    // the synchronous ValueCommitted event is triggered when binding the 
                    // changed data model object
                    currentPage.UnregisterPropertyChangedHandler();
                }
            }
            finally
            {
                EnableUiAfterBackgroundThread();
            }
        }

        /// <summary>
        /// The panel asks here whether a link may be followed; the answer comes only from
        /// linkState, and Handled stops further handlers.
        /// </summary>
        private void NavigationLink_CanNavigate([NotNull] object sender, [NotNull] NavigationLink.CanNavigateEventArgs args)
        {
            var link = args.Source as NavigationLink;
            args.CanNavigate = linkState[link];
            args.Handled = true;
        }

        /// <summary>
        /// Runs after a link is accepted. The panel's CurrentLink is read as the link being left.
        /// Example with links A, B, C: landing on A (from -1) enables B and records 1. Landing on B
        /// enables C and records 2. Going back from B to A meets 1 == 2 - 1, so C is disabled again
        /// and the record is cleared.
        /// </summary>
        private void NavigationLink_Navigated([NotNull] object sender, [NotNull] NavigationLink.NavigatedEventArgs args)
        {
            var link = args.Source as NavigationLink;
            if (link != null)
            {
                NavigationLink currentLink = wizardControl.NavigationPanel.CurrentLink;
                int oldLinkIndex = currentLink == null ? -1 : linkIndex[currentLink];
                int newLinkIndex = linkIndex[link];
                int lastActiveLinkIndex = FindLastActiveLink();

                // Only a forward move onto the last enabled link enables the next one. Moving onto
                // an earlier page leaves the states unchanged.
                if (newLinkIndex > oldLinkIndex && newLinkIndex == lastActiveLinkIndex)
                {
                    if (newLinkIndex + 1 < links.Length)
                    {
                        linkState[links[newLinkIndex + 1]] = true;
                        wizardControl.NavigationPanel.ForceCanNavigateRequery(true);
                        automaticallyEnabledLinkIndex = newLinkIndex + 1;
                    }
                    else if (newLinkIndex == automaticallyEnabledLinkIndex)
                    {
                        automaticallyEnabledLinkIndex = -1;
                    }
                }
                else if (newLinkIndex < oldLinkIndex && oldLinkIndex == automaticallyEnabledLinkIndex - 1)
                {
                    linkState[links[automaticallyEnabledLinkIndex]] = false;
                    wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
                    automaticallyEnabledLinkIndex = -1;
                }
            }
            // Loading the target page happens only here, after the link states are updated, which
            // in turn fires ContentFrame_Navigating and ContentFrame_Navigated.
            wizardControl.ContentFrame.Source = args.TargetUri;
        }

        /// <summary>
        /// Lets the outgoing page release its UI before PageUnLoaded subscribers see the
        /// cancellable navigation arguments.
        /// </summary>
        private void ContentFrame_Navigating([NotNull] object sender, [NotNull] NavigatingCancelEventArgs e)
        {
            // clean up old page
            var oldPage = wizardControl.ContentFrame.Content as BasePage;
            if (oldPage == null)
            {
                // initial page
                return;
            }
            oldPage.CleanUpUI();
            OnPageUnLoaded(e);
        }

        /// <summary>
        /// Every Page gets the shared data object. A BasePage also gets this controller, builds its
        /// UI, and only then is PageLoaded raised, so finish mode sees an initialised page.
        /// </summary>
        private void ContentFrame_Navigated([NotNull] object sender, [NotNull] NavigationEventArgs e)
        {
            try
            {
                var page = e.Content as System.Windows.Controls.Page;
                if (page == null)
                {
                    return;
                }
                page.DataContext = dataObject;

                var wizardPage = page as BasePage;
                if (wizardPage != null)
                {
                    wizardPage.Controller = this;
                    wizardPage.InitUI();
                    OnPageLoaded(e);
                }
            }
            catch(System.Exception ex)
            {
                // This can happen for exceptions in findResource of the page.
                // The default application dispatcher unhandled exception message box would throw
                // an new invalid operation message box hiding the exception.
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        [NotNull]
        public WizardControl CreateWizardControl([CanBeNull] NavigationPanel navigationPanel)
        {
            // A null panel is passed on to WizardControl as given.
            wizardControl = new WizardControl(navigationPanel);
            ConfigureWizardControlInternal();
            return wizardControl;
        }

        [NotNull]
        public WizardControl CreateWizardControl([NotNull] ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }
            wizardControl = new WizardControl(navigationLinks);
            ConfigureWizardControlInternal();
            return wizardControl;
        }

        /// <summary>
        /// The window owns the control; the field points at it so that later calls act on the
        /// window's control.
        /// </summary>
        [NotNull]
        public WizardWindow CreateWizardWindow([CanBeNull] string title, [CanBeNull] NavigationPanel navigationPanel)
        {
            WizardWindow wizardWindow = new WizardWindow(application, title, navigationPanel);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        [NotNull]
        public WizardWindow CreateWizardWindow([CanBeNull] ImageSource icon, [CanBeNull] string title, 
            [CanBeNull] NavigationPanel navigationPanel)
        {
            // Unlike the overloads with a title only, this one builds the window with an icon and
            // without the application instance.
            WizardWindow wizardWindow = new WizardWindow(icon, title, navigationPanel);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        [NotNull]
        public WizardWindow CreateWizardWindow([CanBeNull] string title, [NotNull] ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }
            WizardWindow wizardWindow = new WizardWindow(application, title, navigationLinks);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        [NotNull]
        public WizardWindow CreateWizardWindow([CanBeNull] ImageSource icon, [CanBeNull] string title, 
            [NotNull] ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }
            WizardWindow wizardWindow = new WizardWindow(icon, title, navigationLinks);
            wizardControl = wizardWindow.WizardControl;
            ConfigureWizardControlInternal();
            return wizardWindow;
        }

        /// <summary>
        /// If the control is not loaded yet, setup is deferred to its Loaded event and cleanup to
        /// Unloaded. If it is already loaded, setup runs at once and no Loaded or Unloaded handler
        /// is attached.
        /// </summary>
        private void ConfigureWizardControlInternal()
        {
            if (!wizardControl.IsLoaded)
            {
                wizardControl.Loaded += OnWizardControlLoaded;
                wizardControl.Unloaded += OnWizardControlUnloaded;
            }
            else
            {
                InitNavigationEventHandlersAndCommands();
                ConfigureWizardControl();
            }
        }

        #region IWizardInput implementation

        #region operations

        /// <summary>
        /// Lets pages and callers tell a Finish-driven advance from a manual one.
        /// </summary>
        public bool IsFinishClicked
        {
            get { return isFinishClicked; }
        }

        /// <summary>
        /// Goes back only when the current page reports itself complete. The requery refreshes the
        /// link states before IsEnabled is checked. The move is queued on the dispatcher at
        /// Background priority, so it runs after the current call returns. If going back is not
        /// possible, finish mode ends. A frame content that is not an IWizardPage makes this a
        /// no-op.
        /// </summary>
        public void NavigateToPreviousPage()
        {
            var currentPage = wizardControl.ContentFrame.Content as IWizardPage;
            if (currentPage != null)
            {
                if (currentPage.IsPageComplete())
                {
                    var link = wizardControl.NavigationPanel.PreviousNavigationLink;
                    wizardControl.NavigationPanel.ForceCanNavigateRequery(false);

                    if (link != null && link.IsEnabled)
                    {
                        var wizardControlDispatcher = wizardControl.Dispatcher;
                        var genericDelegate = new GenericDelegate<NavigationLink>(
                            (NavigationLink navigationLink) =>
                                {
                                    try
                                    {
                                        wizardControl.NavigationPanel.NavigateTo(navigationLink);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // We have to handle all exceptions here, because this method is very
                                        // important to ensure that the wizard framework does not get stuck.
                                        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                                    }
                                });

                       wizardControlDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, genericDelegate, link);
                       return;
                    }
                }
                DisableFinishMode();
            }
        }

        /// <summary>
        /// Disables every link before the current one, which keeps the user from going back. The
        /// current link keeps its state.
        /// </summary>
        public void DisablePreviousNavigationLinks()
        {
            NavigationLink currentLink = wizardControl.NavigationPanel.CurrentLink;
            if (currentLink == null)
            {
                return;
            }
            int currentIndex = linkIndex[currentLink];
            for (int i = currentIndex - 1; i >= 0; i--)
            {
                linkState[links[i]] = false;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Disables every link after the current one, including any link enabled automatically.
        /// </summary>
        public void DisableFollowingNavigationLinks()
        {
            NavigationLink currentLink = wizardControl.NavigationPanel.CurrentLink;
            if (currentLink == null)
            {
                return;
            }
            int currentIndex = linkIndex[currentLink];
            for (int i = currentIndex + 1; i < links.Length; i++)
            {
                linkState[links[i]] = false;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Enables the given link and all links before it. A link not in linkIndex throws
        /// KeyNotFoundException.
        /// </summary>
        public void EnablePreviousNavigationLinks([NotNull] NavigationLink navigationLink)
        {
            if (navigationLink == null)
            {
                throw new System.ArgumentNullException("navigationLink");
            }
            int currentIndex = linkIndex[navigationLink];
            for (int i = currentIndex; i >= 0; i--)
            {
                linkState[links[i]] = true;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// If the current link was the last enabled one and is not the final link, the next link is
        /// recorded as automatically enabled, so stepping back disables it again. Example: current
        /// 1, last active 1, four links gives a record of 2.
        /// </summary>
        public void EnableNextLink()
        {
            NavigationLink currentLink = wizardControl.NavigationPanel.CurrentLink;
            if (currentLink == null)
            {
                return;
            }
            int currentIndex = linkIndex[currentLink];
            int lastActiveLink = FindLastActiveLink();
            EnableNextLink(currentLink);
            if (currentIndex == lastActiveLink && currentIndex < links.Length - 1)
            {
                automaticallyEnabledLinkIndex = currentIndex + 1;
            }
        }

        /// <summary>
        /// Enables only the link right after the given one. On the final link nothing changes.
        /// </summary>
        public void EnableNextLink([NotNull] NavigationLink currentNavigationLink)
        {
            if (currentNavigationLink == null)
            {
                throw new System.ArgumentNullException("currentNavigationLink");
            }
            int index = linkIndex[currentNavigationLink] + 1;
            if (index < links.Length)
            {
                currentNavigationLink = links[index];
                linkState[currentNavigationLink] = true;
                wizardControl.NavigationPanel.ForceCanNavigateRequery(true);
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary. A null or empty name
        /// throws ArgumentNullException.
        /// </summary>
        public void EnableLink([NotNull] string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new System.ArgumentNullException("linkName");
            }
            NavigationLink link = linkNames[linkName];
            linkState[link] = true;
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        public void DisableLink([NotNull] string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new System.ArgumentNullException("linkName");
            }
            NavigationLink link = linkNames[linkName];
            linkState[link] = false;
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// Pairs are checked and applied one by one. If a later pair is null or unknown, earlier
        /// pairs are already applied and the panel is not requeried.
        /// </summary>
        public void SetEnabledStateOfLinks(
            [NotNull] IEnumerable<KeyValuePair<NavigationLink, bool>> linkStatePairs)
        {
            if (linkStatePairs == null)
            {
                throw new System.ArgumentNullException("linkStatePairs");
            }
            foreach (var pair in linkStatePairs)
            {
                if (pair.Key == null)
                {
                    throw new System.ArgumentException("The list contains a null reference instead of a link reference.",
                        "linkStatePairs");
                }
                if (!linkState.ContainsKey(pair.Key))
                {
                    throw new System.ArgumentOutOfRangeException("linkStatePairs",
                        string.Format("The link '{0}' is not contained in the current wizard.", pair.Key.Name));
                }
                linkState[pair.Key] = pair.Value;
            }
            wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
        }

        /// <summary>
        /// The target is enabled first, so NavigationLink_CanNavigate lets the navigation through.
        /// The preview checks still apply, so a forward jump from an incomplete page is cancelled.
        /// </summary>
        public void NavigateToLink([NotNull] string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                throw new System.ArgumentNullException("linkName");
            }
            var link = linkNames[linkName];
            linkState[link] = true;
            wizardControl.NavigationPanel.NavigateTo(link);
        }

        [CanBeNull]
        public NavigationLink GetCurrentLink()
        {
            return wizardControl.NavigationPanel.CurrentLink;
        }

        /// <summary>
        /// Returns null when no button has that name.
        /// </summary>
        [CanBeNull]
        public System.Windows.Controls.Button GetButton([NotNull] string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new System.ArgumentNullException("buttonName");
            }
            return wizardControl.GetButton(buttonName);
        }

        /// <summary>
        /// Returns the previous content so the caller can restore it later.
        /// </summary>
        [CanBeNull]
        public object RenameButton([NotNull] string buttonName, [CanBeNull] object newContent)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new System.ArgumentNullException("buttonName");
            }
            var button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new System.ArgumentException("The specified button cannot be found.", "buttonName");
            }
            object oldContent = button.Content;
            button.Content = newContent;
            return oldContent;
        }

        /// <summary>
        /// Visibility.Hidden keeps the button's layout space, so the other buttons do not shift.
        /// </summary>
        public void HideButton([NotNull] string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new System.ArgumentNullException("buttonName");
            }
            var button = wizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new System.ArgumentException("The specified button cannot be found.", "buttonName");
            }
            button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Goes through the WizardControl property and therefore throws InvalidOperationException
        /// before any Create* call.
        /// </summary>
        public void DefineDefaultButton([NotNull] string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new System.ArgumentNullException("buttonName");
            }
            var button = WizardControl.GetButton(buttonName);
            if (button == null)
            {
                throw new System.ArgumentException("The specified button cannot be found.", "buttonName");
            }
            button.IsDefault = true;
        }

        /// <summary>
        /// True only if a link at least two positions ahead is enabled. Current 1 with last active
        /// 2 gives false, because a single next link does not count; last active 3 gives true.
        /// </summary>
        public bool AreFollowingLinksEnabled()
        {
            NavigationLink currentLink = wizardControl.NavigationPanel.CurrentLink;
            if (currentLink == null)
            {
                return false;
            }
            int currentIndex = linkIndex[currentLink];
            int lastActiveLink = FindLastActiveLink();
            return lastActiveLink > currentIndex + 1;
        }

        [NotNull]
        public virtual object DataObject
        {
            get { return dataObject; }
        }

        /// <summary>
        /// The UI is disabled before the lock is taken. The worker is a background thread, so it
        /// does not keep the process alive. The job receives the status display and items exactly
        /// as passed, either of which may be null.
        /// </summary>
        public virtual void BeginExecuteInBackground<T>([NotNull] Desktop.BackgroundJob<T> method,
            [CanBeNull] IStatusDisplay status, [CanBeNull] params T[] items)
        {
            DisableUiBeforeBackgroundThread();
            lock (backgroundThreadLock)
            {
                if (backgroundThread != null)
                {
                    throw new System.InvalidOperationException(
                        "The wizard framework supports only one background thread running at the same time.");
                }
                var execution = new BackgroundExecution<T>(status, method, items);
                backgroundThread = new Thread(ExecuteBackgroundJob) {IsBackground = true};
                backgroundThread.Start(execution);
            }
        }

        /// <summary>
        /// Runs on the worker thread. Casting to the non-generic base lets the thread start
        /// delegate run a job of any T. The thread field is cleared before the UI work is posted,
        /// so BackgroundExecutionFinished handlers can start a new job. Re-enabling the UI and
        /// raising the event are marshalled to the control's dispatcher, because WPF elements
        /// belong to their UI thread.
        /// </summary>
        private void ExecuteBackgroundJob([NotNull] object o)
        {
            try
            {
                var execution = (BackgroundExecution) o;
                execution.ExecuteBackgroundJob();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // the thread has been aborted by the shutdown process
                throw;
            }
            catch (System.Exception e)
            {
                // Handle all exception to ensure that following stuff runs.
                // If showing the error dialog is not possible because the background job
                // is not a user trigger job, we have to fall back to showing in our custom dialog.
                if (application == null || !application.HandleException(e, null))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(e, true, false);
                }
            }
            finally
            {
                lock (backgroundThreadLock)
                {
                    backgroundThread = null;
                }
            }
            wizardControl.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, new GenericDelegate(() =>
                    {
                        EnableUiAfterBackgroundThread();
                        OnBackgroundExecutionFinished();
                    }));
        }

        /// <summary>
        /// Disables the whole navigation panel and the Cancel button, if one exists. Only the UI
        /// thread may call this, since it touches WPF elements.
        /// </summary>
        public void DisableUiBeforeBackgroundThread()
        {
            DisableNavigationPanel();
            var button = wizardControl.GetButton(CANCEL_BUTTON);
            if (button != null)
            {
                button.IsEnabled = false;
            }
        }

        public void EnableUiAfterBackgroundThread()
        {
            EnableNavigationPanel();
            var button = wizardControl.GetButton(CANCEL_BUTTON);
            if (button != null)
            {
                button.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns a disposable that undoes the modal state. From a worker thread, both making the
        /// window modal and disposing are run synchronously on the window's dispatcher at Send
        /// priority, so the caller blocks until they finish.
        /// </summary>
        [NotNull]
        public IDisposable MakeModal()
        {
            // Both MakeModal and the Dispose method of the returned object have to run
            // on the UI thread. If this is called from a background thread, it is allowed to block for a while,
            // because the background thread does not have any other job until it has made the wizard modal.

            // find the wizard window of this wizard
            Window wizardWindow;
            // Walks up the logical Parent chain to the hosting Window. A control not inside a
            // window reaches null and throws.
            FrameworkElement parent = wizardControl;
            while (true)
            {
                if (parent is Window)
                {
                    wizardWindow = (Window) parent;
                    break;
                }
                if (parent == null)
                {
                    throw new InvalidOperationException("Unable to find wizard window.");
                }
                parent = parent.Parent as FrameworkElement;
            }

            var dispatcher = wizardWindow.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                // run synchronous if we are on the right thread
                return wizardWindow.MakeModal();
            }
            // ensure that the work is done on the right thread
            IDisposable modalHelper = null;
            System.Exception makeModalException = null;
            // The exception is captured inside the dispatcher call and rethrown afterwards, so it
            // surfaces on the calling thread instead of on the UI thread.
            dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
            {
                try
                {
                    modalHelper = wizardWindow.MakeModal();
                }
                catch (System.Exception makeModalExcep)
                {
                    makeModalException = makeModalExcep;
                }
            }));
            if (makeModalException != null)
            {
                // Transport exception to the background thread.
                // This is ugly, but all other options are worse...
                throw new BackgroundThreadException(makeModalException);
            }
            // The returned wrapper marshals Dispose back to the UI thread the same way, and
            // rethrows a failure there as BackgroundThreadException.
            return new CustomDisposable(() =>
            {
                System.Exception disposeException = null;
                dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, 
                    new System.Action(() =>
                    {
                        try
                        {
                            modalHelper.Dispose();
                        }
                        catch (System.Exception dispException)
                        {
                            disposeException = dispException;
                        }
                    }));
                if (disposeException != null)
                {
                    // Transport exception to the background thread.
                    // This is ugly, but all other options are worse...
                    throw new BackgroundThreadException(disposeException);
                }
            });
        }

        /// <summary>
        /// Non-generic base, so the thread entry point can run a job without knowing its item type.
        /// </summary>
        private abstract class BackgroundExecution
        {
            internal abstract void ExecuteBackgroundJob();
        }

        private class BackgroundExecution<T> : BackgroundExecution
        {
            private readonly IStatusDisplay statusDisplay;
            private readonly Desktop.BackgroundJob<T> backgroundJob;
            private readonly T[] parameters;

            public BackgroundExecution([CanBeNull] IStatusDisplay statusDisplay, 
                [NotNull] Desktop.BackgroundJob<T> backgroundJob, [CanBeNull] T[] parameters)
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
        #endregion

        #region navigation methods for derived classes
        /// <summary>
        /// Enables the first link before navigating, because CanNavigate refuses links whose state
        /// is false. With no links nothing happens.
        /// </summary>
        public virtual void NavigateToFirstPage()
        {
            if (links.Length != 0)
            {
                NavigationLink firstLink = links[0];
                linkState[firstLink] = true;
                wizardControl.NavigationPanel.NavigateTo(links[0]);
            }
        }

        /// <summary>
        /// Same flow as NavigateToPreviousPage, but with the next link. Failures inside the queued
        /// navigation are shown in a message box. When the page is incomplete or no enabled next
        /// link exists, finish mode ends, which is how a Finish chain stops at the end.
        /// </summary>
        public virtual void NavigateToNextPage()
        {
            var currentPage = wizardControl.ContentFrame.Content as IWizardPage;
            if (currentPage != null)
            {
                if (currentPage.IsPageComplete())
                {
                    var link = wizardControl.NavigationPanel.NextNavigationLink;
                    wizardControl.NavigationPanel.ForceCanNavigateRequery(false);
                    if (link != null && link.IsEnabled)
                    {
                        var wizardControlDispatcher = wizardControl.Dispatcher;
                        var genericDelegate = new GenericDelegate<NavigationLink>(
                            navigationLink =>
                                {
                                    try
                                    {
                                        wizardControl.NavigationPanel.NavigateTo(navigationLink);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // We have to handle all exceptions here, because this method is very
                                        // important to ensure that the wizard framework does not get stuck.
                                        MessageBox.Show(ex.ToString());
                                    }
                                });

                        wizardControlDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, genericDelegate, link);
                        return;
                    }
                }
                DisableFinishMode();
            }
        }

        /// <summary>
        /// Reloads the frame's current content.
        /// </summary>
        public void RefreshCurrentPage()
        {
            wizardControl.ContentFrame.Refresh();
        }

        #endregion

        #region navigation event handling
        /// <summary>
        /// Clears the flag and detaches Finish_PageLoaded, so later page loads no longer advance
        /// automatically.
        /// </summary>
        private void DisableFinishMode()
        {
            isFinishClicked = false;
            PageLoaded -= Finish_PageLoaded;
        }

        /// <summary>
        /// Attaching to PageLoaded means the chain continues only after ContentFrame_Navigated has
        /// initialised the next page.
        /// </summary>
        private void EnableFinishMode()
        {
            isFinishClicked = true;
            PageLoaded += Finish_PageLoaded;
        }
        #endregion

        #region UI Enablement
        public void EnableNavigationPanel()
        {
            wizardControl.NavigationPanel.IsEnabled = true;
        }

        public void DisableNavigationPanel()
        {
            wizardControl.NavigationPanel.IsEnabled = false;
        }
        #endregion
        #endregion

        #region IWizardController implementation

        #region events
        public event System.EventHandler<NavigationLink.NavigatedEventArgs> PreviewNavigated;

        /// <summary>
        /// Handlers get the same args object, so setting Handled cancels the link navigation in
        /// NavigationLink_PreviewNavigated.
        /// </summary>
        protected void OnPreviewNavigated([NotNull] NavigationLink.NavigatedEventArgs e)
        {
            if (PreviewNavigated != null)
            {
                PreviewNavigated(this, e);
            }
        }

        public event System.EventHandler<System.EventArgs> BackgroundExecutionFinished;

        /// <summary>
        /// Raised on the UI thread after the UI is re-enabled, including when the job threw.
        /// </summary>
        protected void OnBackgroundExecutionFinished()
        {
            if (BackgroundExecutionFinished != null)
            {
                BackgroundExecutionFinished(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler<NavigationEventArgs> PageLoaded;

        /// <summary>
        /// Raised only for BasePage content, after InitUI.
        /// </summary>
        protected void OnPageLoaded([NotNull] NavigationEventArgs args)
        {
            if (PageLoaded != null)
            {
                PageLoaded(this, args);
            }
        }

        public event System.EventHandler<NavigatingCancelEventArgs> PageUnLoaded;

        /// <summary>
        /// Raised only when the outgoing content is a BasePage, after its CleanUpUI.
        /// </summary>
        protected void OnPageUnLoaded([NotNull] NavigatingCancelEventArgs args)
        {
            if (PageUnLoaded != null)
            {
                PageUnLoaded(this, args);
            }
        }
        #endregion
        #endregion
    }
}
