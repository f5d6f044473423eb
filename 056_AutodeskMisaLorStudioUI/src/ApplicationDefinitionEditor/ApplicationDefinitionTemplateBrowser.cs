using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// A control that displays the available Application Definition templates.
    /// </summary>
    public partial class ApplicationDefinitionTemplateBrowser : UserControl
    {
        private ApplicationDefinition applicationDefinition;

        /// <summary>
        /// A single shared loader is used, so preview images are fetched once and reused by every
        /// browser instance.
        /// </summary>
        private ImageLoader imageLoader = ApplicationDefinitionTemplateImageLoader.GetInstance();

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationDefinitionTemplateBrowser"/> class.
        /// </summary>
        public ApplicationDefinitionTemplateBrowser()
        {
            InitializeComponent();

            listViewTemplates.LargeImageList = imageLoader.ImageList;
            // The loader raises ImageLoaded as images arrive, and the list is repainted so items
            // show their image once it exists.
            imageLoader.ImageLoaded +=new EventHandler(imageLoader_ImageLoaded);

            // The list is filled from the cached template set at construction. No definition is
            // set yet, so nothing is selected.
            GetTemplateList(false);
        }

        /// <summary>
        /// Gets or sets the current Application Definition being edited.
        /// </summary>
        public ApplicationDefinition ApplicationDefinition
        {
            get
            {
                return applicationDefinition;
            }
            set
            {
                // Assigning the same instance does nothing. The handler is removed from the old
                // definition before the swap, and added to the new one only after the selection is
                // synced, so the sync itself never reaches applicationDefinition_PropertyChanged.
                if (applicationDefinition != value)
                {
                    DeregisterControls();

                    applicationDefinition = value;

                    UpdateControls();

                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Registers the controls.
        /// </summary>
        private void RegisterControls()
        {
            if (applicationDefinition != null)
            {
                applicationDefinition.PropertyChanged +=new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the applicationDefinition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ApplicationDefinitionObjectPropertyChangeEventArgs"/> instance containing the event data.</param>
        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (sender is ApplicationDefinition)
            {
                // Any change to TemplateUrl, including one made by undoing a SetPropertyCommand,
                // moves the selection to match the model.
                if (e.Property == ApplicationDefinition.PROP_TEMPLATEURL)
                {
                    this.SelectTemplate(e.NewValue as string);
                }
            }
        }

        /// <summary>
        /// Deregisters the controls.
        /// </summary>
        private void DeregisterControls()
        {
            if (applicationDefinition != null)
            {
                applicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
            }
        }

        /// <summary>
        /// Updates the controls.
        /// </summary>
        private void UpdateControls()
        {
            // A null or empty TemplateUrl clears the selection.
            if (applicationDefinition != null && applicationDefinition.TemplateUrl != null && applicationDefinition.TemplateUrl.Length > 0)
            {
                // Reselecting is skipped when the selection already matches, which avoids a
                // clear-and-reselect that would raise SelectedIndexChanged.
                if (this.SelectedTemplate == null || this.SelectedTemplate.LocationUrl != applicationDefinition.TemplateUrl)
                {
                    this.SelectTemplate(applicationDefinition.TemplateUrl);
                }
            }
            else
            {
                this.SelectTemplate(null);
            }
        }

        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="locationUrl">The location URL.</param>
        private void SelectTemplate(string locationUrl)
        {
            // Every item is given an explicit Selected state, so only items whose LocationUrl
            // equals the argument end up selected.
            listViewTemplates.SelectedItems.Clear();
            foreach (ListViewItem item in listViewTemplates.Items)
            {
                ApplicationDefinitionTemplateInfoType templateInfo = item.Tag as ApplicationDefinitionTemplateInfoType;
                if (templateInfo != null && templateInfo.LocationUrl == locationUrl)
                {
                    item.Selected = true;
                }
                else
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// Gets the selected template.
        /// </summary>
        /// <value>The selected template.</value>
        private ApplicationDefinitionTemplateInfoType SelectedTemplate
        {
            get
            {
                ApplicationDefinitionTemplateInfoType templateInfo = null;

                if (listViewTemplates.SelectedItems != null && listViewTemplates.SelectedItems.Count > 0)
                {
                    templateInfo = listViewTemplates.SelectedItems[0].Tag as ApplicationDefinitionTemplateInfoType;
                }

                return templateInfo;
            }
        }

        /// <summary>
        /// Represents a callback instance that is called after an image has been loaded.
        /// </summary>
        private delegate void ImageLoadedCallback();

        /// <summary>
        /// Handles the ImageLoaded event of the imageLoader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void imageLoader_ImageLoaded(object sender, EventArgs e)
        {
            // ImageLoaded may be raised off the UI thread, so the repaint is marshalled with
            // Invoke. Invoke throws before the window handle exists, and a list without a handle
            // has nothing to repaint yet.
            if (this.IsHandleCreated)
            {
                this.Invoke(new ImageLoadedCallback(listViewTemplates.Invalidate));
            }
        }

        /// <summary>
        /// Manually update the list of templates.  Application Definition templates are cached so this method will return quickly.
        /// </summary>
        /// <param name="refresh">Whether to force a refresh of the template list from the server.</param>
        public void GetTemplateList(bool refresh)
        {
            listViewTemplates.Items.Clear();

            // With refresh false the cached set is returned. A null set or a null TemplateInfo
            // leaves the list empty.
            ApplicationDefinitionTemplateInfoSet infoSet = ApplicationDefinitionEditor.GetResourceManager().GetTemplateInfoList(refresh);

            if (infoSet != null && infoSet.TemplateInfo != null)
            {
                foreach (ApplicationDefinitionTemplateInfoType template in infoSet.TemplateInfo)
                {
                    ListViewItem item = new ListViewItem(template.Name);
                    // Preview image paths are resolved with a null base before they are handed to
                    // the loader.
                    item.ImageIndex = imageLoader.GetImageIndex(ApplicationDefinitionEditor.GetAbsoluteUrl(null, template.PreviewImageUrl));
                    item.ToolTipText = template.Description;
                    item.Tag = template;

                    listViewTemplates.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the refreshToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetTemplateList(true);
            // Clearing the items drops the selection, so the selection is reapplied from the
            // model.
            UpdateControls(); // override the selection even if we are refreshing
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the listViewTemplates control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listViewTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewTemplates.SelectedItems != null && listViewTemplates.SelectedItems.Count > 0)
            {
                ApplicationDefinitionTemplateInfoType templateInfo = listViewTemplates.SelectedItems[0].Tag as ApplicationDefinitionTemplateInfoType;
                if (templateInfo != null)
                {
                    // Instead of just updating the ApplicationDefinition.TemplateUrl property here, we actually
                    // create a SetPropertyCommand, so the template changed can be undone if needed.

                    CommandHandler handler = CommandHandler.FindCommandHandler(this);

                    // Nothing is changed without a command handler. When the selection already
                    // equals the model, for example after SelectTemplate echoes a property change,
                    // no command is added, so the undo stack gets no duplicate entries.
                    if (handler != null && applicationDefinition != null && templateInfo.LocationUrl != applicationDefinition.TemplateUrl)
                    {
                        SetPropertyCommand command = new SetPropertyCommand(applicationDefinition, ApplicationDefinition.PROP_TEMPLATEURL,
                            templateInfo.LocationUrl, LocalizedStrings.GetString("ApplicationDefinition.TemplateChange"));
                        handler.AddCommand(command);

                        listViewTemplates.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the DrawItem event of the listViewTemplates control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DrawListViewItemEventArgs"/> instance containing the event data.</param>
        private void listViewTemplates_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (applicationDefinition != null)
            {
                ApplicationDefinitionTemplateInfoType templateInfo = e.Item.Tag as ApplicationDefinitionTemplateInfoType;
                // The template marked is the one the model holds, not the list selection. With
                // bounds Left 0, Top 0, Right 100, Bottom 100, the left bracket runs (15,3),
                // (10,3), (10,82), (15,82), and the right bracket mirrors it at x 85 and 90.
                if (templateInfo != null && templateInfo.LocationUrl == applicationDefinition.TemplateUrl)
                {
                    // draw the borders 2pixels thick at the upper and lower left and right edges of the passed bounding rect in blue
                    Point[] edges = new Point[]
                        {
                            new Point(e.Bounds.Left + 15, e.Bounds.Top + 3),
                            new Point(e.Bounds.Left + 10, e.Bounds.Top + 3),
                            new Point(e.Bounds.Left + 10, e.Bounds.Bottom - 18),
                            new Point(e.Bounds.Left + 15, e.Bounds.Bottom - 18)
                        };
                    e.Graphics.DrawLines(new Pen(Color.Blue, 2.0f), edges);

                    edges = new Point[]
                        {
                            new Point(e.Bounds.Right - 15, e.Bounds.Top + 3),
                            new Point(e.Bounds.Right - 10, e.Bounds.Top + 3),
                            new Point(e.Bounds.Right - 10, e.Bounds.Bottom - 18),
                            new Point(e.Bounds.Right - 15, e.Bounds.Bottom - 18)
                        };
                    e.Graphics.DrawLines(new Pen(Color.Blue, 2.0f), edges);
                }
            }

            // do the rest of the drawing (label, image)
            e.DrawDefault=true;
        }
    }
}
