/*
 * A dialog window lets an administrator edit one profile definition across several navigation
 * pages, then writes the definition, its details and its sub-details to the database. Every page
 * shares the same UiContextData instance, set as its DataContext. When the panel switches link,
 * OnNavigated points the content frame at the link's URI and records the link in the pages map
 * with a null placeholder; frameNavigated later replaces that placeholder with the loaded page
 * object. On OK, each recorded page is checked for changes and validated. The first page that
 * fails is shown with a warning; if all pass, changed data is saved behind a progress form and the
 * window closes.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.Administrator.Pages;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Tools;
using Autodesk.Windows;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using Autodesk.Map.IM.Forms.Desktop;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace Autodesk.Map.IM.Profile.Administrator
{

    /// <summary>
    /// Partial implementation of ProfileDesginerDialog window class.
    /// </summary>
    public partial class ProfileDesigner : Window
    {
        /// <summary>
        /// The objects instance for UiContextData structure.
        /// </summary>
        private UiContextData contextData;

        /// <summary>
        /// Used to save original IDs of features in this definition.
        /// </summary>
        private List<String> originalDetails;

        /// <summary>
        /// Used to save original IDs of sub-features in this definition.
        /// </summary>
        private List<String> originalSubDetails;

        /// <summary>
        /// Hashmap to store navigationLink and Pages.
        /// </summary>
        private HashMap<NavigationLink, IDesignerPage> pages;

        /// <summary>
        /// Initializes a new instance of the <see cref="Autodesk.Map.IM.Profile.Administrator.ProfileDesigner"/> class.
        /// </summary>
        /// <param name="context">To serve as an UI context data passed to child controls.</param>
        public ProfileDesigner(UiContextData context)
        {
            // Checked before InitializeComponent, because the constructor itself and every handler
            // below dereference contextData.
            if (context == null)
            {
                throw new ArgumentNullException("context", "context couldn't be null");
            }

            this.contextData = context;

            this.InitializeComponent();

            // The ID snapshot is taken during construction, before any page can add or remove
            // details, so it holds the IDs as they were loaded.
            this.BackupOriginalFeatures();

            // The first navigation happens in the Loaded handler rather than here, so the frame's
            // Navigated handler can be attached first.
            this.Loaded += this.dialogLoaded;
            this.buttonOK.Click += this.buttonOKClick;
            this.buttonCancel.Click += this.buttonCancelClick;
            this.buttonHelp.Click += this.buttonHelpClick;
            this.buttonReset.Click += this.buttonResetClick;

            // The map starts empty. The child count only sizes it, and entries are added one by
            // one as links are visited.
            this.pages = new HashMap<NavigationLink, IDesignerPage>(this.navigationPanel.Children.Count);

            // The host service is assigned through the ComponentManager type rather than this
            // window, and it is bound to this context's document.
            ComponentManager.HostService = new TooltipHelpHostService(contextData.Document);
        }
        /// <summary>
        /// Gets context data.
        /// </summary>
        public UiContextData ContextData
        {
            get
            {
                return this.contextData;
            }
        }
        /// <summary>
        /// Reset button clicked event handler.
        /// </summary>
        /// <param name="sender">Button object instance.</param>
        /// <param name="e">Arguments</param>
        private void buttonResetClick(object sender, RoutedEventArgs e)
        {
            // Reset acts only on the page shown now; content that is not an IDesignerPage is
            // ignored.
            IDesignerPage page = this.contentFrame.Content as IDesignerPage;
            if (page != null)
            {
                page.Reset();
            }
        }

        /// <summary>
        /// Help button clicked event handler.
        /// </summary>
        /// <param name="sender">Button object instance.</param>
        /// <param name="e">Arguments</param>
        private void buttonHelpClick(object sender, RoutedEventArgs e)
        {
            this.contextData.Document.ApplicationObject.ShowHelp(Autodesk.Map.IM.Profile.Properties.Resources.Help_ProfileDesignerAdmin);
        }

        /// <summary>
        /// Cancel button clicked event handler.
        /// </summary>
        /// <param name="sender">Button object instance.</param>
        /// <param name="e">Arguments</param>
        private void buttonCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK button clicked event handler.
        /// </summary>
        /// <param name="sender">Button object instance.</param>
        /// <param name="e">Arguments</param>
        private void buttonOKClick(object sender, RoutedEventArgs e)
        {
            // Returns the view to the General page before validation. If every page passes, the
            // dialog closes from there; a failing page replaces it below.
            this.navigationPanel.NavigateTo(this.LnkGeneralPage);

            bool modified = false;

            // Optional, navigateTo each page one time to validate all pages at the first time
            foreach (KeyValuePair<NavigationLink, IDesignerPage> pair in this.pages)
            {
                // Only links visited during this session have entries, so pages never opened are
                // neither validated nor counted as modified.
                if (pair.Value.Modified)
                {
                    modified = true;
                }

                // Validation stops at the first failing page: the panel switches to it, the
                // context's validation message is shown, and the return leaves the window open
                // with nothing saved, even if earlier pages were modified.
                if (!pair.Value.Validate())
                {
                    this.navigationPanel.NavigateTo(pair.Key);
                    var message = new Autodesk.Windows.TaskDialog()
                    {
                        AllowDialogCancellation = false,
                        WindowTitle = Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle,
                        MainInstruction = this.contextData.ValidateMessage,
                        CommonButtons = TaskDialogCommonButtons.Ok,
                        MainIcon = TaskDialogIcon.Warning
                    };

                    message.Show();

                    return;
                }
            }
            // With no modified page, OK just closes the window like Cancel and writes nothing.
            if (modified)
            {
                // Passing true runs the save inside a modal progress form.
                this.SaveProfileDefinition(true);
            }
            
            this.Close();
        }

        /// <summary>
        /// Dialog loaded event handler.
        /// </summary>
        /// <param name="sender">Window object instance.</param>
        /// <param name="e">Arguments</param>
        private void dialogLoaded(object sender, RoutedEventArgs e)
        {
            // Attached here, before the first NavigateTo, so the General page's own Navigated
            // event is caught and that page receives the context data.
            this.contentFrame.Navigated += this.frameNavigated;
            this.navigationPanel.NavigateTo(this.LnkGeneralPage);
        }

        /// <summary>
        /// Content frame navigated event handler.
        /// </summary>
        /// <param name="sender">Frame object instance.</param>
        /// <param name="e">Arguments</param>
        private void frameNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // Navigations whose content is not a Page are skipped entirely and do not touch
                // the pages map.
                Page page = e.Content as Page;
                if (page == null)
                {
                    return;
                }

                // Every page binds to the same context object, so edits on one page are visible to
                // the others and to the save job.
                page.DataContext = this.contextData;
                // Clearing the journal leaves the frame with no back history, so movement between
                // pages comes only from the navigation panel.
                while (this.contentFrame.CanGoBack)
                {
                    this.contentFrame.RemoveBackEntry();
                }

                // Links are matched to the loaded page by the last segment of the URI. Only a null
                // placeholder is filled in, so the first page instance loaded for a link stays the
                // one that is validated, even if the frame loads that URI again later.
                foreach (KeyValuePair<NavigationLink, IDesignerPage> pair in this.pages)
                {
                    if (IsSameUri(pair.Key.TargetUri, e.Uri))
                    {
                        if (pair.Value == null)
                        {
                            this.pages[pair.Key] = e.Content as IDesignerPage;
                        }

                        break;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Errors are shown in a dialog instead of escaping the event handler.
                ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
            }
        }

        /// <summary>
        /// Default navigator object OnNavigated event handler.
        /// </summary>
        /// <param name="sender">NavigatorButton object instance.</param>
        /// <param name="args">EventArgs object.</param>
        private void OnNavigated(object sender, NavigationLink.NavigatedEventArgs args)
        {
            // Setting Source starts a frame navigation, which raises frameNavigated for the new
            // page.
            this.contentFrame.Source = args.TargetUri;

            // Determine whether to show the hierarchy of features navigation link
            if (args.StateName.Equals(this.LnkFeaturesPage.Name) ||
                args.StateName.Equals(this.LnkFeaturesAttributePage.Name) ||
                args.StateName.Equals(this.LnkFeaturesLinePage.Name) ||
                args.StateName.Equals(this.LnkFeaturesPolygonPage.Name))
            {
                this.LnkFeaturesAttributePage.Visibility = Visibility.Visible;
                this.LnkFeaturesLinePage.Visibility = Visibility.Visible;
                this.LnkFeaturesPolygonPage.Visibility = Visibility.Visible;
            }
            else
            {
                this.LnkFeaturesAttributePage.Visibility = Visibility.Collapsed;
                this.LnkFeaturesLinePage.Visibility = Visibility.Collapsed;
                this.LnkFeaturesPolygonPage.Visibility = Visibility.Collapsed;
            }

            NavigationPanel panel = sender as NavigationPanel;
            if (panel != null)
            {
                // Adds a null placeholder the first time a link is visited; frameNavigated fills
                // in the page instance once the frame has loaded it.
                if (!this.pages.ContainsKey(panel.CurrentLink))
                {
                    this.pages.Add(panel.CurrentLink, null);
                }
            }
        }

        /// <summary>
        /// Record original features that existed in current definition.
        /// </summary>
        private void BackupOriginalFeatures()
        {
            // Each call replaces both lists, so they hold only the IDs in the context at that
            // moment.
            this.originalDetails = new List<String>();
            this.originalSubDetails = new List<String>();
            foreach (DefinitionDetail unitDetail in this.contextData.ProfileDetails)
            {
                this.originalDetails.Add(unitDetail.ID);
            }

            foreach (DefinitionSubDetail subDetail in this.contextData.ProfileSubDetails)
            {
                this.originalSubDetails.Add(subDetail.ID);
            }
        }

        /// <summary>
        /// Save changes to Profile definition.
        /// </summary>
        /// <param name="withStatusForm">The flag that indicates if show status form.</param>
        /// <returns>Save processing is finished.</returns>
        private bool SaveProfileDefinition(bool withStatusForm)
        {
            // Both branches set this to true once the save returns, so false is never returned; an
            // exception thrown by the save propagates instead.
            bool end = false;

            if (withStatusForm)
            {
                using (StatusForm<UiContextData> statusForm = new StatusForm<UiContextData>
                    (SaveProfileDefinitionBackgroundJob))
                {
                    statusForm.Type = ProgressBarType.ProgressBarWithText;
                    statusForm.Parameters = new UiContextData[] { this.contextData };
                    statusForm.CancelButtonVisible = false;

                    // One progress step is counted per detail and per sub-detail, plus one for the
                    // definition. For example, 3 details and 2 sub-details give a maximum of 6.
                    // That matches the PerformStep calls in both the insert and the update branch,
                    // because deletions take no step.
                    int barCount = this.contextData.ProfileDetails.Count;
                    barCount += this.contextData.ProfileSubDetails.Count;
                    barCount++; // Plus 1 of Definition
                    statusForm.Maximum = barCount;

                    // ShowDialog blocks until the form has run SaveProfileDefinitionBackgroundJob
                    // with the Parameters set above.
                    statusForm.ShowDialog();

                    end = true;
                }
            }
            else
            {
                // Without a form, the display is null, so the job skips every status update and
                // step.
                this.SaveProfileDefinitionBackgroundJob(null, new UiContextData[] { this.contextData });
                end = true;
            }

            return end;
        }

        /// <summary>
        /// Save definition configuration.
        /// </summary>
        /// <param name="display">Save status display.</param>
        /// <param name="parameters">UI context data.</param>
        private void SaveProfileDefinitionBackgroundJob(IStatusDisplay display, UiContextData[] parameters)
        {
            // The job reads the context from its parameters rather than the field; both callers
            // pass this.contextData.
            UiContextData contextData = parameters[0];
            DefinitionDao<Definition> profileDao = new DefinitionDao<Definition>(contextData.Document.Connection);
            DefinitionDao<DefinitionDetail> profileDetailDao = new DefinitionDao<DefinitionDetail>(contextData.Document.Connection);
            DefinitionDao<DefinitionSubDetail> profileSubDetailDao = new DefinitionDao<DefinitionSubDetail>(contextData.Document.Connection);

            // For a new definition everything is inserted with Save, and the definition row is
            // written before its details and sub-details.
            if (contextData.IsNewDefinition)
            {
                profileDao.Save(contextData.ProfileDefintion);

                if (display != null)
                {
                    display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageSaveDefinition, contextData.ProfileDefintion.Title);
                    display.PerformStep();
                }

                foreach (DefinitionDetail detail in contextData.ProfileDetails)
                {
                    profileDetailDao.Save(detail);

                    if (display != null)
                    {
                        display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageSaveDefinitionDetail, detail.Title);
                        display.PerformStep();
                    }
                }

                foreach (DefinitionSubDetail subDetail in contextData.ProfileSubDetails)
                {
                    profileSubDetailDao.Save(subDetail);

                    if (display != null)
                    {
                        display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageSaveDefinitionSubDetail, subDetail.Title);
                        display.PerformStep();
                    }
                }
            }
            else
            {
                // For an existing definition the definition row is updated. Each detail is then
                // updated if its ID appears in ExistingDetailIDs, and inserted otherwise.
                profileDao.Update(contextData.ProfileDefintion);

                if (display != null)
                {
                    display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageUpdateDefinition, contextData.ProfileDefintion.Title);
                    display.PerformStep();
                }

                foreach (DefinitionDetail detail in contextData.ProfileDetails)
                {
                    if (contextData.ExistingDetailIDs.Contains(detail.ID))
                    {
                        profileDetailDao.Update(detail);

                        if (display != null)
                        {
                            display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageUpdateDefinitionDetail, detail.Title);
                            display.PerformStep();
                        }
                    }
                    else
                    {
                        profileDetailDao.Save(detail);

                        if (display != null)
                        {
                            display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageSaveDefinitionDetail, detail.Title);
                            display.PerformStep();
                        }
                    }
                }

                // A deleted ID is removed from the database only if it is in ExistingDetailIDs.
                // Details added and then removed in this session were never stored, so they are
                // skipped. Deletions do not advance the progress bar.
                if (contextData.DeletedDetailIDs.Count > 0)
                {
                    foreach (string id in contextData.DeletedDetailIDs)
                    {
                        if (contextData.ExistingDetailIDs.Contains(id))
                        {
                            profileDetailDao.DeleteByID(id);
                        }
                    }
                }

                // Sub-details follow the same rule as details: existing IDs are updated, others
                // inserted, and only those already stored are deleted below.
                foreach (DefinitionSubDetail subDetail in contextData.ProfileSubDetails)
                {
                    if (contextData.ExistingSubDetailIDs.Contains(subDetail.ID))
                    {
                        profileSubDetailDao.Update(subDetail);

                        if (display != null)
                        {
                            display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageUpdateDefinitionSubDetail, subDetail.Title);
                            display.PerformStep();
                        }
                    }
                    else
                    {
                        profileSubDetailDao.Save(subDetail);

                        if (display != null)
                        {
                            display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.AdminProgressDialogMessageSaveDefinitionSubDetail, subDetail.Title);
                            display.PerformStep();
                        }
                    }
                }

                if (contextData.DeletedSubDetailIDs.Count > 0)
                {
                    foreach (string id in contextData.DeletedSubDetailIDs)
                    {
                        if (contextData.ExistingSubDetailIDs.Contains(id))
                        {
                            profileSubDetailDao.DeleteByID(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dedicated to check two Uri are same.
        /// </summary>
        /// <param name="left">Left object.</param>
        /// <param name="right">Right object.</param>
        /// <returns>True for success</returns>
        private static bool IsSameUri(Uri left, Uri right)
        {
            // Only the text after the last '/' is compared, case-sensitively. For example,
            // "Pages/GeneralPage.xaml" and "/Component;component/Pages/GeneralPage.xaml" match, so
            // a relative reference and a pack-style reference to the same page file are treated as
            // equal. A URI with no '/' is compared as a whole.
            string[] leftToken = left.OriginalString.Split('/');
            string[] rightToken = right.OriginalString.Split('/');
            return leftToken.Length != 0 && rightToken.Length != 0 && leftToken[leftToken.Length - 1].Equals(rightToken[rightToken.Length - 1]);
        }
    }
}
