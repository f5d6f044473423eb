namespace Autodesk.Map.IM.Profile.Administrator
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.DataValidation;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.WpfControls;
    using Autodesk.Map.IM.Profile.API;
    using Autodesk.Map.IM.Profile.Properties;
    using Autodesk.Map.IM.Tools;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// This class serves as a dialog window prompting users to choose from existing templates.
    /// </summary>
    public partial class ProfileTemplateList : Window
    {
        /// <summary>
        /// The objects instance for UiContextData structure.
        /// </summary>
        private UiContextData contextData;

        /// <summary>
        /// Used to save existing templates in current datasource.
        /// </summary>
        private ICollection<DefinitionTemplate> existingTemplates;

        /// <summary>
        /// Occurs when definition template saved.
        /// </summary>
        internal event EventHandler<SavedDefinitionTemplateEventArgs> DefinitionTemplateSaved;

        /// <summary>
        /// Initializes a new instance of the <see cref="Autodesk.Map.IM.Profile.Administrator.ProfileTemplateList"/> class.
        /// </summary>
        /// <param name="data">The UiContextData which param passed in through.</param>
        /// <param name="templates">Existing templates bound in definition.</param>
        internal ProfileTemplateList(UiContextData data, ICollection<DefinitionTemplate> templates)
        {
            this.InitializeComponent();
            // Fields are set before InitialTemplateList, which reads existingTemplates; a null
            // collection would throw there.
            contextData = data;
            existingTemplates = templates;
            InitialTemplateList();

            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            templateList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(templateList_SelectionChanged);

            // The title attribute is looked up by property name, so renaming Title is enough to
            // keep this lookup in step.
            string templateTitleAttriName = ReflectionUtilities.GetPropertyName<DefinitionTemplate, string>(definitionTemplate => definitionTemplate.Title);
            int? maxLength = AttributeCache.GetAttribute(contextData.Document.Connection, typeof(DefinitionTemplate), templateTitleAttriName).GetMaxLength();
            // If the attribute has no maximum length, this falls back to 0, which a WPF TextBox
            // treats as no length limit.
            templateName.MaxLength = maxLength.GetValueOrDefault();
        }

        /// <summary>
        /// Load selected item.
        /// </summary>
        /// <param name="sender">The sender item.</param>
        /// <param name="e">The event args.</param>
        private void templateList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // When a selection is cleared, AddedItems is empty and the typed name is left
            // unchanged.
            if (e.AddedItems.Count > 0)
            {
                DefinitionTemplate temp = e.AddedItems[0] as DefinitionTemplate;
                if (temp == null)
                {
                    return;
                }

                templateName.Text = temp.Title;
            }
        }

        /// <summary>
        /// Close the dialog without saving.
        /// </summary>
        /// <param name="sender">The sender item.</param>
        /// <param name="e">The event args.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saved the modification about the template.
        /// </summary>
        /// <param name="sender">The sender item.</param>
        /// <param name="e">The event args.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The name is trimmed, so a name made only of whitespace is rejected as empty and
            // surrounding spaces are never stored.
            string name = this.templateName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                TaskDialog.Show(this.GetWin32Window(), Autodesk.Map.IM.Profile.Properties.Resources.AdminTemplateNameEmptyWarnMessage, 
                    Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, null, TaskDialogButtons.OK, TaskDialogIcons.Warning, null, false);
                return;
            }

            // The name is validated against the definition title column rather than the template
            // title column used for MaxLength above.
            Autodesk.Map.IM.Data.Attribute titleAttri = AttributeCache.GetAttribute(contextData.Document.Connection, "TB_PROFILE_DEFINITION", "DEFINITION_TITLE");
            AttributeValidationResult result = titleAttri.IsValid(name);

            if (result != AttributeValidationResult.Succeed)
            {
                TaskDialog.Show(this.GetWin32Window(), Autodesk.Map.IM.Profile.Properties.Resources.AdminTemplateNameInvalidWarnMessage,
                    Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, null, TaskDialogButtons.OK, TaskDialogIcons.Warning, null, false);
                return;
            }

            DefinitionDao<DefinitionTemplate> templateDao = new DefinitionDao<DefinitionTemplate>(contextData.Document.Connection);

            // Prechecking about dupliate template name
            DefinitionTemplate dt = DuplicateNameChecking(name, templateDao);

            // Get selected definition template or default one 
            DefinitionTemplate definitionTemplate = null;
            if (templateList.SelectedItem != null)
            {
                definitionTemplate = templateList.SelectedItem as DefinitionTemplate;
                if (definitionTemplate != null)
                {
                    // Prechecking about dupliate template name
                    if (dt != null && !dt.ID.Equals(definitionTemplate.ID))
                    {
                        MessageBox.Show(Autodesk.Map.IM.Profile.Properties.Resources.AdminTemplateDialogDuplicateNameErrorMessage, Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    definitionTemplate.Title = name;

                    // Delete related features of the definition template
                    AdminUtility.DeleteTemplateDefinitionRelatedFeatures(definitionTemplate);
                }
            } 
            else
            {
                // Prechecking about dupliate template name
                if (dt != null)
                {
                    MessageBox.Show(Autodesk.Map.IM.Profile.Properties.Resources.AdminTemplateDialogDuplicateNameErrorMessage, Autodesk.Map.IM.Profile.Properties.Resources.ProfileDesignerTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // A new template gets the next ID from the DAO and is stored before its features
                // are created from the context.
                definitionTemplate = templateDao.CreateOne();
                definitionTemplate.Title = name;
                definitionTemplate.ID = templateDao.NextID().ToString();

                templateDao.Save(definitionTemplate);
            }

            // Save selected definition template of the existing one
            AdminUtility.CreateTemplateDefinitionWithUiContextData(definitionTemplate, contextData);

            SavedDefinitionTemplateEventArgs args = new SavedDefinitionTemplateEventArgs(definitionTemplate);
            // Subscribers are notified only after the save succeeds; every early return above
            // skips the event.
            this.OnDefinitionTemplateSaved(args);

            this.Close();
        }

        /// <summary>
        /// Show information about saved definition template.
        /// </summary>
        /// <param name="args">The arguments object.</param>
        private void OnDefinitionTemplateSaved(SavedDefinitionTemplateEventArgs args)
        {
            if (DefinitionTemplateSaved != null)
            {
                DefinitionTemplateSaved(this, args);
            }
        }

        /// <summary>
        /// Initialize the list of the existent templates from current definition.
        /// </summary>
        private void InitialTemplateList()
        {
            // With an empty collection, no source is bound and the list stays empty, so the only
            // way forward is to create a new template.
            if (existingTemplates.Count > 0)
            {
                templateList.ItemsSource = existingTemplates;
                templateList.DisplayMemberPath = "Title";
            }
        }

        /// <summary>
        /// Checking about name duplicate.
        /// </summary>
        /// <param name="templateName">Current templateName.</param>
        /// <param name="dao">To provide operations of persistence.</param>
        /// <returns>The definition template with same name existed.</returns>
        private DefinitionTemplate DuplicateNameChecking(string templateName, DefinitionDao<DefinitionTemplate> dao)
        {
            DefinitionTemplate dt = null;
            // Returns the first template whose title matches, or null if none does.
            List<DefinitionTemplate> definitonTempList = dao.LoadAll();
            if (definitonTempList.Count > 0)
            {
                foreach (DefinitionTemplate definitionTemplate in definitonTempList)
                {
                    if (definitionTemplate.Title.Equals(templateName))
                    {
                        dt = definitionTemplate;
                        break;
                    }
                }
            }

            return dt;

        }

        /// <summary>
        /// This class serves as storing certain selected template.
        /// </summary>
        internal class SavedDefinitionTemplateEventArgs : EventArgs
        {
            /// <summary>
            /// Store the selected definition template.
            /// </summary>
            private DefinitionTemplate template;

            /// <summary>
            /// Initializes a new instance of the SavedDefinitionTemplateEventArgs class.
            /// </summary>
            /// <param name="temp">The selected definition template.</param>
            public SavedDefinitionTemplateEventArgs(DefinitionTemplate temp)
            {
                // Subscribers always receive a template, so they need not check it for null.
                if (temp == null)
                {
                    throw new ArgumentNullException("temp");
                }

                this.template = temp;
            }

            /// <summary>
            /// Gets selectable definition template.
            /// </summary>
            public DefinitionTemplate DefinitionTemplate
            {
                get
                {
                    return this.template;
                }
            }
        }
    }
}
