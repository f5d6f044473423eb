/*
 * Lets the user pick a document that has the survey module, then one of its survey project groups,
 * then one of that group's projects, in three cascading comboboxes, and writes the chosen document
 * and project into the shared CoordinateExportData. InitUI must be called first because every
 * other member reads the data it stores. Each combobox's selection handler rebuilds the list below
 * it. The same handlers are rerun when a project turns out to be deleted or when the survey
 * application reports a selection change. The open-survey button starts the survey application and
 * subscribes to its events; those handlers are removed when it closes or when the panel is
 * disposed.
 */
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Modules.Survey.Client;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Data;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    public partial class ExportFieldCodeOptionPanel : UserControl, IThemeChange
    {
        /// <summary>
        /// Shared export state assigned in InitUI; null until then, so UpdateUI and the handlers
        /// depend on InitUI having run.
        /// </summary>
        private CoordinateExportData data;
        /// <summary>
        /// Replaced with a new instance each time a non-null document is selected; the group
        /// handler sets its group to obtain that group's projects.
        /// </summary>
        private SurveyProjectSelection surveyProjectSelection;

        /// <summary>
        /// IsThemeSupportable is set before InitializeComponent because InitializeComponent calls
        /// CreateThemeAwareControls, which reads it to choose themed or plain control types.
        /// </summary>
        public ExportFieldCodeOptionPanel(bool isThemeSupportable)
        {
            IsThemeSupportable = isThemeSupportable;
            InitializeComponent();
            if (IsThemeSupportable)
            {
                Register();
                // Owner drawing lets comboBox_DrawItem paint every item in the current theme
                // colors instead of the system colors.
                this.comboBoxDocuments.DrawMode = DrawMode.OwnerDrawFixed;
                this.comboBoxDocuments.DrawItem += new DrawItemEventHandler(comboBox_DrawItem);
                this.comboBoxProjects.DrawMode = DrawMode.OwnerDrawFixed;
                this.comboBoxProjects.DrawItem += new DrawItemEventHandler(comboBox_DrawItem);
                this.comboBoxProjectGroups.DrawMode = DrawMode.OwnerDrawFixed;
                this.comboBoxProjectGroups.DrawItem += new DrawItemEventHandler(comboBox_DrawItem);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExportFieldCodeOptionPanel()
            : this(false)
        {
        }

        /// <summary>
        /// Gets or Sets the comboBoxDocuments selected item
        /// </summary>
        private Document ComboBoxDocumentsSelectedItem
        {
            get
            {
                // Yields null both when nothing is selected and when the selected item is not a
                // Document.
                return this.comboBoxDocuments.SelectedItem as Document;
            }
            set
            {
                this.comboBoxDocuments.SelectedItem = value;
            }
        }

        /// <summary>
        /// Get-only, so it is fixed at construction; Dispose reads it to decide whether to
        /// unsubscribe from theme changes.
        /// </summary>
        public bool IsThemeSupportable { get; }

        /// <summary>
        /// On dialog loaded
        /// </summary>
        public void InitUI(CoordinateExportData data)
        {
            this.data = data;

            // With no survey documents, no data source is bound and no handler is subscribed;
            // UpdateUI then hides the whole panel.
            if (this.data.DocsWithSurvey.Count > 0)
            {
                this.comboBoxDocuments.DataSource = this.data.DocsWithSurvey;

                // Clear the selection before subscribing to selection changes, so that binding the data source does not trigger them.
                ComboBoxDocumentsSelectedItem = null;
                this.comboBoxDocuments.SelectedIndexChanged += comboBoxDocuments_SelectedIndexChanged;

                // A single document is selected automatically, which runs the handler just
                // subscribed and fills the project groups; with several, the user has to choose.
                if (this.comboBoxDocuments.Items.Count == 1)
                {
                    this.comboBoxDocuments.SelectedIndex = 0;
                }
                else
                {
                    this.comboBoxDocuments.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Update UI
        /// </summary>
        public void UpdateUI()
        {
            // The panel stays hidden whenever no survey documents exist, whatever the field code
            // setting says.
            if (!DocumentsWithSurveyModuleAvailable())
            {
                Visible = false;
                return;
            }

            // Otherwise visibility follows the export-field-code flag in the shared data.
            Visible = data.ExportFieldCode;

            // Update document selected item if export from dialog, because activate requires.
            if (data.SelectedSurveyDocument != null && data.SelectedSurveyDocument != ComboBoxDocumentsSelectedItem)
            {
                ComboBoxDocumentsSelectedItem = data.SelectedSurveyDocument;
            }

            // The button needs a document, since its click handler works from the selected survey
            // document.
            this.buttonOpenSurvey.Enabled = ComboBoxDocumentsSelectedItem != null;
        }

        /// <summary>
        /// Check documens with survey module available
        /// </summary>
        /// <returns>If available return true, else false.</returns>
        public bool DocumentsWithSurveyModuleAvailable()
        {
            // A null list and an empty list both count as unavailable.
            return data.DocsWithSurvey != null && data.DocsWithSurvey.Count > 0;
        }

        private void RefreshTheme()
        {
            // Only the themed button can recolor itself; when themes are not supported this is a
            // plain Button and nothing happens.
            if (this.buttonOpenSurvey is AcMapThemedButton)
            {
                (this.buttonOpenSurvey as AcMapThemedButton).SetThemeColor();
            }
        }

        /// <summary>
        /// Runs inside InitializeComponent before the designer code configures these controls, so
        /// the group box, button and labels exist in their themed or plain form by then; the
        /// comboboxes are always plain.
        /// </summary>
        private void CreateThemeAwareControls()
        {
            if (IsThemeSupportable)
            {
                this.groupBoxFieldCodeOption = new AcMapThemedGroupBox();
                this.buttonOpenSurvey = new AcMapThemedButton();
                this.labelSelectDocument = new AcMapThemedLabel() { TextFlags = TextFormatFlags.VerticalCenter };
                this.labelSelectProject = new AcMapThemedLabel() { TextFlags = TextFormatFlags.VerticalCenter };
                this.labelSelectProjectGroup = new AcMapThemedLabel() { TextFlags = TextFormatFlags.VerticalCenter };
            }
            else
            {
                this.groupBoxFieldCodeOption = new System.Windows.Forms.GroupBox();
                this.buttonOpenSurvey = new System.Windows.Forms.Button();
                this.labelSelectDocument = new System.Windows.Forms.Label();
                this.labelSelectProject = new System.Windows.Forms.Label();
                this.labelSelectProjectGroup = new System.Windows.Forms.Label();
            }
        }

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }

            // A negative index means there is no item to paint, so nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }

            // Background
            e.DrawBackground();
            // Disabled comboboxes get the theme's disabled background and text colors.
            Color backBrushColor = comboBox.Enabled ? AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            Color foreBrushColor = comboBox.Enabled ? AcMapCurrentTheme.ControlTextColor : AcMapCurrentTheme.ControlDisabledTextColor;
            using (SolidBrush backBrush = new SolidBrush(backBrushColor))
            {
                // The hover color is used only for the highlighted row of an open dropdown, not
                // for the closed box showing the selection.
                if (comboBox.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    backBrush.Color = AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                }

                e.Graphics.FillRectangle(backBrush, e.Bounds);// Fill ground
            }

            // Foreground and text
            using (SolidBrush foreBrush = new SolidBrush(foreBrushColor))
            {
                // Items are drawn by their Name, matching DisplayMember "Name"; any other type
                // falls back to ToString.
                Object entryObj = comboBox.Items[e.Index];
                if (entryObj is Document)
                {
                    Document document = entryObj as Document;
                    e.Graphics.DrawString(document.Name, e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
                else if (entryObj is SurveyProject)
                {
                    SurveyProject sProject = entryObj as SurveyProject;
                    e.Graphics.DrawString(sProject.Name, e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
                else if (entryObj is SurveyProjectGroup)
                {
                    SurveyProjectGroup sGroup = entryObj as SurveyProjectGroup;
                    e.Graphics.DrawString(sGroup.Name, e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    e.Graphics.DrawString(entryObj.ToString(), e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
            }
            
            e.DrawFocusRectangle();
        }
        
        /// <summary>
        /// Also called directly with null event args to rebuild the lists; it reads only sender, so
        /// any caller must pass comboBoxDocuments.
        /// </summary>
        private void comboBoxDocuments_SelectedIndexChanged(object sender, EventArgs e)
        {
            Document document = ((ComboBox)sender).SelectedItem as Document;
            // Stored even when null, so clearing the document also clears it in the shared data.
            data.SelectedSurveyDocument = document;

            if (document != null)
            {
                //get the surveyProjectGroups and send to the combobox
                surveyProjectSelection = new SurveyProjectSelection(document.Connection);

                if (surveyProjectSelection.SurveyProjectGroups != null)
                {
                    // An empty or null group list leaves the combobox without a data source, so it
                    // shows no items.
                    this.comboBoxProjectGroups.DataSource = surveyProjectSelection.SurveyProjectGroups.Count == 0 ? null : surveyProjectSelection.SurveyProjectGroups;
                }
                else
                {
                    this.comboBoxProjectGroups.DataSource = surveyProjectSelection.SurveyProjectGroups;
                }
            }
            else
            {
                this.comboBoxProjectGroups.DataSource = null;
            }

            // Binding a data source can leave the first item selected; the index is forced to -1
            // unless there is exactly one group, which is selected so its projects load at once.
            if (this.comboBoxProjectGroups.Items.Count == 1)
            {
                this.comboBoxProjectGroups.SelectedIndex = 0;
            }
            else
            {
                this.comboBoxProjectGroups.SelectedIndex = -1;
            }
        }

        private void comboBoxProjectGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            SurveyProjectGroup projectGroup = ((ComboBox)sender).SelectedItem as SurveyProjectGroup;

            if (projectGroup != null)
            {
                // SurveyProjects is read after the group is assigned, so the list bound below
                // belongs to this group.
                surveyProjectSelection.SurveyProjectGroup = projectGroup;
                if (surveyProjectSelection.SurveyProjects != null)
                {
                    this.comboBoxProjects.DataSource = surveyProjectSelection.SurveyProjects.Count == 0 ? null : surveyProjectSelection.SurveyProjects;
                }
                else
                {
                    this.comboBoxProjects.DataSource = surveyProjectSelection.SurveyProjects;
                }
            }
            else
            {
                this.comboBoxProjects.DataSource = null;
            }

            // Same rule as for groups: a single project is selected automatically, otherwise the
            // selection is cleared.
            if (this.comboBoxProjects.Items.Count == 1)
            {
                this.comboBoxProjects.SelectedIndex = 0;
            }
            else
            {
                this.comboBoxProjects.SelectedIndex = -1;
            }
        }

        private void comboBoxProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            SurveyProject project = comboBoxProjects.SelectedItem as SurveyProject;

            if (project != null)
            {
                try
                {
                    // Loading the project again from its connection and FID acts as an existence
                    // check; FeatureNotFoundException means it was deleted after the list was
                    // loaded.
                    SurveyProject surveyproject = new SurveyProject(project.Connection, project.FID);
                }
                catch (FeatureNotFoundException)
                {
                    // After the warning, the document handler rebuilds the group and project
                    // lists; returning early keeps the deleted project out of the shared data.
                    System.Windows.MessageBox.Show(Resources.ErrorTheSelectedSurveyProjectHasBeenDeleted, Resources.DialogTitleExport, MessageBoxButton.OK, MessageBoxImage.Warning);
                    //Reresh
                    comboBoxDocuments_SelectedIndexChanged(this.comboBoxDocuments, null);
                    return;
                }

            }

            // Stores null when no project is selected.
            data.SelectedSurveyProject = comboBoxProjects.SelectedItem as SurveyProject;
        }

        private void buttonOpenSurvey_Click(object sender, EventArgs e)
        {
            if (this.data.SelectedSurveyDocument != null)
            {
                // Only a plug-in object whose exact type is SurveyPlugIn matches; subclasses would
                // not.
                foreach (PlugIn plugIn in this.data.SelectedSurveyDocument.PlugIns)
                {
                    if (plugIn.PlugInObject.GetType() == typeof(SurveyPlugIn))
                    {
                        SurveyPlugIn surveyPlugIn = (SurveyPlugIn)plugIn.PlugInObject;
                        if (surveyPlugIn != null)
                        {
                            TBSurveyApplication surveyApp = TBSurveyApplication.Instance;
                            //Mark if open map survey first
                            bool isOpenSurveyAlreadyOpenBeforeApply = surveyApp.IsLoaded;

                            surveyPlugIn.SurveyApplicationCommand();

                            if (!isOpenSurveyAlreadyOpenBeforeApply) //means this command is open ms project selection dlg
                            {
                                // Initialize projectGroupID Selection in Map Survey
                                long projectGroupFID = -1;
                                long projectFID = -1;
                                // -1 is passed for a group or project combobox with nothing
                                // selected.
                                if (comboBoxProjectGroups.SelectedItem != null)
                                {
                                    projectGroupFID = ((SurveyProjectGroup)comboBoxProjectGroups.SelectedItem).FID;
                                }

                                if (comboBoxProjects.SelectedItem != null)
                                {
                                    projectFID = ((SurveyProject)comboBoxProjects.SelectedItem).FID;
                                }

                                surveyApp.SelectSurveyProjectSelection(projectGroupFID, projectFID, -1);

                            }

                            //Register survey project selection changed, once however often the button is clicked
                            surveyApp.ProjectsSelectionChanged -= new TBSurveyApplication.ProjectsSelectionChangedEventHandler(cache_PropertyChanged);
                            surveyApp.ProjectsSelectionChanged += new TBSurveyApplication.ProjectsSelectionChangedEventHandler(cache_PropertyChanged);

                            #region Handle 'data' and 'surveyProjectSelection' released

                            //Remove event handling when surveyApp closed
                            surveyApp.Closed -= surveyApp_Closed;
                            // Removing before adding keeps a single subscription however often the
                            // button is clicked.
                            surveyApp.Closed += surveyApp_Closed;

                            #endregion //Handle 'data' and 'surveyProjectSelection' released

                        }
                        // The search ends at the first SurveyPlugIn found.
                        return;
                    }
                }
            }
        }        

        /// <summary>
        /// Also called from Dispose with the panel as sender; it uses the singleton instance rather
        /// than sender, so both callers remove the same handlers, and removing a handler that was
        /// never added has no effect.
        /// </summary>
        private void surveyApp_Closed(object sender, EventArgs e)
        {
            TBSurveyApplication.Instance.ProjectsSelectionChanged -= new TBSurveyApplication.ProjectsSelectionChangedEventHandler(cache_PropertyChanged);
            TBSurveyApplication.Instance.Closed -= surveyApp_Closed;
        }

        /// <summary>
        /// A group or project selection change in the survey application reruns the document
        /// handler, which creates a new SurveyProjectSelection and rebinds both lists.
        /// </summary>
        private void cache_PropertyChanged(object sender, ProjectsSelectionChangedEventArgs e)
        {
            if ((e.ProjectSelectionChangedName == "SurveyProjectGroupSelection") || (e.ProjectSelectionChangedName == "SurveyProjectSelection"))
            {
                comboBoxDocuments_SelectedIndexChanged(this.comboBoxDocuments, null); //this is fake arg.
            }
        }

        //register interface IThemeChange 
        public void Register()
        {
            // Subscribes the panel so the theme reactor calls OnThemeChanged; Dispose removes the
            // subscription only when themes are supported, matching the constructor.
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        //unregister  IThemeChange
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        /// <summary>
        /// Only the button needs explicit recoloring; the owner-drawn comboboxes read the current
        /// theme colors each time an item is drawn.
        /// </summary>
        public void OnThemeChanged()
        {
            RefreshTheme();
        }
    }
}
