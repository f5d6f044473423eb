using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
  
namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
    /// <summary>
    /// This page is responsible for handling any properties related with the top level of a Profile.
    /// This includes for instance the Title and the heights and widths that can be used in the Profile library
    /// </summary>
    public partial class GeneralPage : Page, IDesignerPage
    {
        class WindowWrapper : IWin32Window
        {
            private IntPtr _hwnd;
            public WindowWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }

            public IntPtr Handle
            {
                get { return _hwnd; }
            }
        } 
        
        readonly double DEFAULT_SCALE_HEIGHT = 1.0;
        readonly double DEFAULT_SCALE_WIDTH = 1.0;
        readonly double DEFAULT_OFFSET_DIS = 0;
        readonly double DEFAULT_OFFSET_ELE = 0;

        private ObservableCollection<DefinitionTemplate> templateSource = null;

        #region Public Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GeneralPage()
        {
            InitializeComponent();

            // Events are handled on the UserConrol instance.
            this.Loaded += new RoutedEventHandler(PageLoaded);
            this.Unloaded += new RoutedEventHandler(PageUnloaded);

            this.btnSaveAs.Click += new RoutedEventHandler(btnSaveAs_Click);
            this.btnSave.Click += new RoutedEventHandler(btnSave_Click);
            this.btnDelete.Click += new RoutedEventHandler(btnDelete_Click);
        }
        public UiContextData UiContextData
        {
            get
            {
                return (UiContextData)DataContext;
            }
        }
        /// <summary>
        /// Reset the Definition Properties to their default one of a blank page.
        /// </summary>
        public void Reset()
        {
            this.tbTitle.Text = string.Empty;
            this.numericHeight.Text = this.DEFAULT_SCALE_HEIGHT.ToString();
            this.numericLength.Text = this.DEFAULT_SCALE_WIDTH.ToString();
            this.numericOffsetDistance.Text = this.DEFAULT_OFFSET_DIS.ToString();
            this.numericOffsetElevation.Text = this.DEFAULT_OFFSET_ELE.ToString();

            // Reset counts as a user change, so the container treats the page as modified.
            this.Modified = true;
        }

        /// <summary>
        /// Will validate the selections and values in the Definition page, Profile library will not allow switching to other pages
        /// if the user has not met the validate rules.
        /// In the General Page we will check the ones related with Definition Title.
        /// </summary>
        /// <returns>Returns True if everything checks out, false otherwise.</returns>
        public bool Validate()
        {
            bool result = IsDefinitionTitleValid(this.tbTitle.Text);

            // Here to handle if there are any errors to be shown to the user.
            if (!result)
            {
                this.UiContextData.ValidateMessage = Autodesk.Map.IM.Profile.Properties.Resources.AdminProfileDesignerWarnMessageDefinitionTitle;
                // Identity lets the container find this page as the one that failed validation.
                this.UiContextData.ValidateTarget = Identity;
            }
            return result;
        }

        /// <summary>
        /// Gets the ID of the control
        /// This is needed for tracking components in the control (for example, if there is an error are we able to find the one
        /// that does not validate)
        /// </summary>
        public string Identity
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Lets the container know if this control has been modified by the user.
        /// </summary>
        public bool Modified
        {
            get;
            private set;
        }


        /// <summary>
        /// Update Modified property to true when UI changed.
        /// </summary>
        private void OnSourceUpdated(object sender, DataTransferEventArgs args)
        {
            Modified = true;
        }


        /// <summary>
        /// Event handler for Page Loaded event. Binds the definition and the available templates, and selects the current
        /// template in the drop down.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            //Bind the templates

            this.container.DataContext = UiContextData.ProfileDefintion;
            if (templateSource == null)
            {
                templateSource = new ObservableCollection<DefinitionTemplate>(AdminUtility.GetDefinitionTemplates(UiContextData.Document.Connection));
            }

            // The "none" entry goes to index 0 on every load, even when the collection already
            // exists from an earlier load, so each reload of the page adds another "none" entry at
            // the front. Other code relies on index 0 being a "none" entry: the else branch below
            // and the delete handler both select templateSource[0].
            templateSource.Insert(0, new NoneDefinitionTemplate());

            this.definitionTemplates.ItemsSource = templateSource;
            this.definitionTemplates.DisplayMemberPath = "Title";

            if (UiContextData.SelectedTemplate != null && !(UiContextData.SelectedTemplate is NoneDefinitionTemplate))
            {
                foreach (DefinitionTemplate template in templateSource)
                {
                    if (template.ID.Equals(UiContextData.SelectedTemplate.ID))
                    {
                        this.definitionTemplates.SelectedItem = template;
                        break;
                    }
                }

                this.btnDelete.IsEnabled = true;
            }
            else
            {
                this.definitionTemplates.SelectedIndex = 0;

                this.btnDelete.IsEnabled = false;
            }

            if (!UiContextData.ProfileDefintion.HeightScaleFactor.HasValue)
            {
                this.numericHeight.Text = this.DEFAULT_SCALE_HEIGHT.ToString();
            }

            if (!UiContextData.ProfileDefintion.WidthScaleFactor.HasValue)
            {
                this.numericLength.Text = this.DEFAULT_SCALE_WIDTH.ToString();
            }

            if (!UiContextData.ProfileDefintion.OriginDistance.HasValue)
            {
                this.numericOffsetDistance.Text = this.DEFAULT_OFFSET_DIS.ToString();
            }

            if (!UiContextData.ProfileDefintion.OriginHeight.HasValue)
            {
                this.numericOffsetElevation.Text = this.DEFAULT_OFFSET_ELE.ToString();
            }

            // The handler is attached only after the initial selection above, so choosing the
            // current template on load does not clear or reload the definition details.
            // PageUnloaded detaches it again, which keeps load and unload paired.
            this.definitionTemplates.SelectionChanged += new SelectionChangedEventHandler(templateSelectionChanged);

            // Reset after the defaults are written, so filling empty scale and offset fields on
            // load does not count as a user edit.
            Modified = false;

            string titleStr = ReflectionUtilities.GetPropertyName<Definition, string>(definition => definition.Title);
            // GetValueOrDefault gives 0 when the attribute declares no maximum length, and a
            // TextBox MaxLength of 0 means no limit.
            int maxLength = AttributeCache.GetAttribute(UiContextData.Document.Connection, typeof(Definition), titleStr).GetMaxLength().GetValueOrDefault();
            this.tbTitle.MaxLength = maxLength;  
        }

        /// <summary>
        /// Deal UnLoaded Event
        /// </summary>
        private void PageUnloaded(object sender, RoutedEventArgs e)
        {
            this.definitionTemplates.SelectionChanged -= new SelectionChangedEventHandler(templateSelectionChanged);
        }

        /// <summary>
        /// SelectionChanged Event, change according to the selected template
        /// </summary>
        private void templateSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                Modified = true;

                if (e.AddedItems[0] is NoneDefinitionTemplate)
                {
                    this.UiContextData.SelectedTemplate = null;

                    foreach (DefinitionDetail detail in this.UiContextData.ProfileDetailsFeatures)
                    {
                        this.UiContextData.RemoveProfileDetail(detail);
                    }

                    foreach (DefinitionDetail detail in this.UiContextData.ProfileDetailsDecoration)
                    {
                        this.UiContextData.RemoveDecorationDetail(detail);
                    }

                    this.numericHeight.Text = this.DEFAULT_SCALE_HEIGHT.ToString();
                    this.numericLength.Text = this.DEFAULT_SCALE_WIDTH.ToString();
                    this.numericOffsetDistance.Text = this.DEFAULT_OFFSET_DIS.ToString();
                    this.numericOffsetElevation.Text = this.DEFAULT_OFFSET_ELE.ToString();

                    this.btnDelete.IsEnabled = false;
                }
                else
                {
                    DefinitionTemplate template = e.AddedItems[0] as DefinitionTemplate;

                    UiContextData.SelectedTemplate = template;

                    if (template != null)
                    {
                        AdminUtility.LoadTemplateToUiContextData(template, UiContextData);
                    }

                    this.btnDelete.IsEnabled = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Event handler for when the delete button is pressed.This will delete the current element.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (definitionTemplates.SelectedItem != null && !(definitionTemplates.SelectedItem is NoneDefinitionTemplate))
            {
                DefinitionTemplate template = definitionTemplates.SelectedItem as DefinitionTemplate;

                string caption = string.Format("{0}-{1}", Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, Autodesk.Map.IM.Profile.Properties.Resources.AdminDeleteTemplateCaption);
                // FriendlyName usually holds the executable file name, for example "Designer.exe".
                // Stripping the extension gives "Designer", the name Process.GetProcessesByName
                // expects. The first matching process's main window then becomes the owner of the
                // confirmation dialog.
                string tName = AppDomain.CurrentDomain.FriendlyName;
                if (tName.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
                {
                    tName = tName.Substring(0, tName.LastIndexOf('.'));
                }
                Process[] tProcess = Process.GetProcessesByName(tName);
                var result = Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(new WindowWrapper(tProcess[0].MainWindowHandle), Autodesk.Map.IM.Profile.Properties.Resources.AdminDeleteTemplateConfirmMessage, TaskDialogButtons.YesNo, TaskDialogIcons.Warning);
                if (result == TaskDialogResult.Yes)
                {
                    // The template leaves the list before the database delete runs. Selecting
                    // index 0 afterwards picks the "none" entry, and the selection handler then
                    // clears the details and restores the default values.
                    this.templateSource.Remove(template);

                    DeleteProfileDefinitionTemplate(template, true);

                    // Index 0 exists here because the "none" entry is never deleted; the check
                    // above excludes it.
                    this.definitionTemplates.SelectedItem = this.templateSource[0];
                }
            }
        }

        /// <summary>
        /// Event handler for when the save button is pressed.This will save the current element.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (definitionTemplates.SelectedItem != null && !(definitionTemplates.SelectedItem is NoneDefinitionTemplate))
            {
                DefinitionTemplate template = definitionTemplates.SelectedItem as DefinitionTemplate;

                SaveTemplate(template, true);
            }
            else
            {
                // With no real template selected there is nothing to overwrite, so Save behaves
                // like Save As.
                ShowTemplateListDialog();
            }
            
        }

        /// <summary>
        /// Event handler for when the saveAs button is pressed.This will invoke another window.
        /// </summary>
        private void btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            ShowTemplateListDialog();
        }

        /// <summary>
        /// Called by the template list dialog after it has stored a template. The selection handler
        /// is detached while the combo box is updated, so selecting the saved template does not
        /// reload it from the database over the current edits. It is attached again at the end.
        /// </summary>
        private void DefinitionTemplateSaved(object sender, ProfileTemplateList.SavedDefinitionTemplateEventArgs e)
        {

            this.definitionTemplates.SelectionChanged -= new SelectionChangedEventHandler(templateSelectionChanged);

            bool isNew = true;

            DefinitionTemplate existTemplate = null;
            
            // The "none" entry has an empty ID. It is skipped so it can never match the saved
            // template.
            foreach (DefinitionTemplate template in this.templateSource)
            {
                if (template is NoneDefinitionTemplate)
                {
                    continue;
                }

                if (template.ID.Equals(e.DefinitionTemplate.ID))
                {
                    isNew = false;

                    existTemplate = template;

                    break;
                }
            }

            // An existing entry is reused rather than added, so one ID never appears twice in the
            // list. The context still receives the instance from the event.
            if (isNew)
            {
                this.templateSource.Add(e.DefinitionTemplate);

                this.definitionTemplates.SelectedItem = e.DefinitionTemplate;
            }
            else
            {
                this.definitionTemplates.SelectedItem = existTemplate;
            }

            this.btnDelete.IsEnabled = true;
            
            this.UiContextData.SelectedTemplate = e.DefinitionTemplate;

            this.definitionTemplates.SelectionChanged += new SelectionChangedEventHandler(templateSelectionChanged);
        }

        /// <summary>
        /// Save the template to the db
        /// </summary>
        private void SaveTemplate(DefinitionTemplate template, bool withStatusForm)
        {
            if (withStatusForm)
            {
                // Marquee style with a maximum of 1 matches the single PerformStep in the job.
                // Cancel is hidden because the job offers no way to stop between its delete and
                // create steps.
                using (StatusForm<UiContextData> frm = new StatusForm<UiContextData>(SaveProfileDefinitionBackgroundJob))
                {
                    frm.Type = ProgressBarType.ContinuousProgressBar;

                    frm.Parameters = new UiContextData[] { this.UiContextData };

                    frm.CancelButtonVisible = false;

                    frm.Maximum = 1;

                    frm.ShowDialog();
                }
            }
            else
            {
                SaveProfileDefinitionBackgroundJob(null, new UiContextData[] { this.UiContextData });
            }
            
        }

        /// <summary>
        /// Delete the template from the db
        /// </summary>
        private bool DeleteProfileDefinitionTemplate(DefinitionTemplate definition, bool withStatusForm)
        {
            bool success = false;

            if (withStatusForm)
            {
                using (StatusForm<DefinitionTemplate> frm = new StatusForm<DefinitionTemplate>(DeleteProfileDefinitionBackgroundJob))
                {
                    frm.Type = ProgressBarType.ContinuousProgressBar;

                    frm.Parameters = new DefinitionTemplate[] { definition };

                    frm.CancelButtonVisible = false; frm.Maximum = 1;

                    frm.ShowDialog();

                    success = true;
                }
            }
            else
            {
                DeleteProfileDefinitionBackgroundJob(null, new DefinitionTemplate[] { definition });

                success = true;
            }

            return success;
        }

        /// <summary>
        /// Background job to delete Profile Definition Template from the database.
        /// </summary>
        private void DeleteProfileDefinitionBackgroundJob(IStatusDisplay display, DefinitionTemplate[] parameters)
        {
            DefinitionTemplate definition = parameters[0];

            // Related features are removed before the template row itself, so no detail rows are
            // left pointing at a missing template.
            AdminUtility.DeleteTemplateDefinitionRelatedFeatures(definition);

            DefinitionDao<DefinitionTemplate> dao = new DefinitionDao<DefinitionTemplate>(definition.Connection);

            dao.DeleteByID(definition.ID);

            if (display != null)
            {
                display.PerformStep();
            }
        }

        /// <summary>
        /// Background job to save Profile Definition Template to the database.
        /// <remarks>
        /// Replace current database definition by save the new one from the details selected.
        /// </remarks>
        /// </summary>
        private void SaveProfileDefinitionBackgroundJob(IStatusDisplay display, UiContextData[] parameters)
        {
            UiContextData dets = parameters[0];

            // Saving replaces the stored details: the old related features are deleted, then the
            // template is rebuilt from the current context. If creation fails after the delete,
            // the template is left without details.
            AdminUtility.DeleteTemplateDefinitionRelatedFeatures(dets.SelectedTemplate);

            AdminUtility.CreateTemplateDefinitionWithUiContextData(dets.SelectedTemplate, dets);

            if (display != null)
            {
                display.PerformStep();
            }
        }

        private void ShowTemplateListDialog()
        {
            ProfileTemplateList frm = new ProfileTemplateList(this.UiContextData, 
                AdminUtility.GetDefinitionTemplates(this.UiContextData.Document.Connection));

            frm.DefinitionTemplateSaved += new EventHandler<ProfileTemplateList.SavedDefinitionTemplateEventArgs>(DefinitionTemplateSaved);

            frm.ShowDialog();
        }

        /// <summary>
        /// Determines if the title is valid.
        /// <remarks>
        /// In addition to the IsValid predefined attribute constraints, also check for a duplicate definition title.
        /// </remarks>
        /// </summary>
        private bool IsDefinitionTitleValid(string title)
        {
            bool isValid = true;

            // A null or empty title fails at once, without a database query.
            if (string.IsNullOrEmpty(title))
            {
                isValid = false;
            }
            else
            {
                Autodesk.Map.IM.Data.Attribute titleAttribute = AttributeCache.GetAttribute(UiContextData.Document.Connection, "TB_PROFILE_DEFINITION", "DEFINITION_TITLE");

                AttributeValidationResult attrResult = titleAttribute.IsValid(title);

                // Even when the attribute check fails, the duplicate check below still runs. The
                // result stays false either way.
                if (attrResult != AttributeValidationResult.Succeed)
                {
                    isValid = false;
                }

                DefinitionDao<Definition> dao = new DefinitionDao<Definition>(UiContextData.Document.Connection);

                // Every stored definition is loaded and compared in memory. The comparison is
                // ordinal and case-sensitive, so "Main" and "main" count as different titles.
                List<Definition> definitions = dao.LoadAll(true);

                if (definitions.Count > 0)
                {
                    foreach (Definition definition in definitions)
                    {
                        // Skipping the definition being edited lets it keep its own title when it
                        // is saved again.
                        if (definition.Title.Equals(title) && !(definition.ID.Equals(UiContextData.ProfileDefintion.ID)))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }

            return isValid;
        }

        #endregion

        /// <summary>
        /// Stands for "no template" as the first combo box entry. Title is hidden with new rather
        /// than overridden, so the "Title" display binding, which uses the runtime type, shows the
        /// resource text. Code that reads Title through a DefinitionTemplate reference still gets
        /// the base value.
        /// </summary>
        private class NoneDefinitionTemplate : DefinitionTemplate
        {
            public new string Title
            {
                get
                {
                    return Autodesk.Map.IM.Profile.Properties.Resources.AdminNoneDefinitionTemplateTitle;
                }
            }

            public override string ID
            {
                get
                {
                    // An empty ID keeps this entry from matching any stored template when the list
                    // is searched by ID.
                    return string.Empty;
                }
            }
        }
    }
}
