using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;

using MgsUI=Autodesk.MisaLor.Studio.UI;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Base class for all Studio controls that edit a resource
    /// </summary>
    /// <remarks>
    /// For some additional considerations that should be taken when developing
    /// a ResourceControl see the reference to the TabLayoutPanel 
    /// </remarks>
    /// <seealso cref="TabLayoutPanel"/>
    [ToolboxItem(false)]
    public class ResourceControl : UserControl, ICommandHandlerSource
    {
        public const string ResourceNeedsSavedIndicator = "*";
        public event EventHandler ResourceChanged;

        #region Command Handling

        private CommandHandler commandHandler = new CommandHandler();
        [Browsable(false)]
        protected CommandHandler CommandHandler
        {
            get { return commandHandler; }
        }

        //Added properties that call CommandHandler properties, so that we dont have to make CommandHandler visible 

        /// <summary>
        /// Gets whether the command handler has an undoable command on its stack
        /// </summary>
        public virtual bool Undoable
        {
            get { return CommandHandler.Undoable; }
        }

        /// <summary>
        /// Gets whether the command handler has an undone command on its stack
        /// </summary>
        public virtual bool Redoable
        {
            get { return CommandHandler.Redoable; }
        }

        /// <summary>
        /// Gets the description of the undoable command on top of the stack
        /// </summary>
        public virtual string UndoableDescription
        {
            get { return CommandHandler.UndoableDescription; }
        }

        /// <summary>
        /// Gets the description of the undone command on top of the stack
        /// </summary>
        public virtual string RedoableDescription
        {
            get { return CommandHandler.RedoableDescription; }
        }

        /// <summary>
        /// Undoes the command on top of the command handler's command stack
        /// </summary>
        public virtual void Undo()
        {
            CommandHandler.Undo();
        }

        /// <summary>
        /// Redoes the command on top of the command handler's command stack
        /// </summary>
        public virtual void Redo()
        {
            CommandHandler.Redo();
        }

        /// <summary>
        /// Gets the command handler of this editor control.
        /// </summary>
        /// <returns>The command handler instance of this control</returns>
        public CommandHandler GetCommandHandler()
        {
            return this.CommandHandler;
        }

        #endregion

        SiteConnection connection;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        private ResourceInfo resourceInfo;
        private TemplateType resourceTemplateType;
        private bool needsSave;
        private string intendedResourcePath;
        private ResourceInfo supportingResource;

        /// <summary>
        /// The connection use by this resource control to communicate
        /// with the MisaLor site
        /// </summary>
        public SiteConnection SiteConnection
        {
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>
        /// Constructs a new instance of this control
        /// </summary>
        public ResourceControl() : base()
        {
            InitializeComponent();

            // The unsaved-changes flag follows the command stack: any state off the commit point
            // marks the resource as needing save.
            this.CommandHandler.CommandStackStateChanged += new CommandHandler.CommandStackStateChangedEventHandler(this.CommandHandler_CommandStackStateChanged);
           
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // ResourceControl
            //
            this.Name = "ResourceControl"; //NOXLATE

            this.ResumeLayout(false);
        }
        #endregion

        #region Resource Editing Properties & Methods

        /// <summary>
        /// Get the resource type of resource this control edits
        /// </summary>
        [Browsable(false)]
        public virtual ResourceType ResourceType
        {
            get
            {
                // Subclasses must override this; the base getter always throws, which includes the
                // title text for a new resource.
                throw new Exception();
            }
        }

        /// <summary>
        /// Gets or sets the resource info of the resource this control edits
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ResourceInfo ResourceInfo
        {
            get { return resourceInfo; }
            set 
            { 
                resourceInfo = value; 
                UpdateParentPageText();
            }
        }

        /// <summary>
        /// Gets or sets this control's template type
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public TemplateType ResourceTemplateType
        {
            get { return resourceTemplateType; }
            set { resourceTemplateType = value; }
        }

        /// <summary>
        /// Gets or sets whether this resource control needs to save its edited resource
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool NeedsSave
        {
            get { return needsSave; }
            set
            {
                // The tab title is rebuilt only when the flag actually changes.
                bool updateText = needsSave != value;
                needsSave = value;
                if (updateText) 
                {
                    UpdateParentPageText();
                }
            }
        }

        /// <summary>
        /// Gets or sets the path this control's resource should be saved to
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public string IntendedResourcePath
        {
            get { return intendedResourcePath; }
            set { intendedResourcePath = value; }
        }

        /// <summary>
        /// Gets or sets the supporting resource for this resource control
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ResourceInfo SupportingResource
        {
            get { return supportingResource; }
            set { supportingResource = value; } 
        }

        #endregion

        #region Resource Editing Methods

        /// <summary>
        /// Asynchronous end edit call made before saving of the resource takes place
        /// </summary>
        public virtual void EndEditing()
        {
        }

        /// <summary>
        /// Returns whether this resource control is currently editing a resource
        /// </summary>
        /// <returns>
        /// Whether this resource control is currently editing a resource
        /// </returns>
        public virtual bool IsEditing()
        {
            return false;
        }

        /// <summary>
        /// Template method called from the Save method. It provides an opportunity
        /// for children to initialize an editor control's bits and prepare it for 
        /// uploading, for example.
        /// </summary>
        /// <param name="destination">The resource info of the destiation to which the resource is posted to</param>
        protected virtual void UploadChangesHook(ResourceInfo destination)
        {
        }

        /// <summary>
        /// Saves the resource to its current resource info. If the resource is new, this
        /// will post the edited resource to the Library repository.
        /// </summary>
        public void Save()
        {
            Save(ResourceInfo);
        }

        /// <summary>
        /// Saves the resource to the given destination resource info. If the resource is new, this
        /// will post the edited resource to the Library repository. If a destination resource
        /// info was set, the edited resource will be saved to that location instead. This is
        /// done primarily when a new resource has been created and a SaveAs method is called.
        /// </summary>
        /// <param name="destination">The destination resource this control is edting is to be saved to</param>
        public void Save(ResourceInfo destination)
        {
            if (!CanSave())
            {
                MessageBox.Show(this, 
                    LocalizedStrings.GetString("ResourceControl.UnableToSave")); //NOXLATE
                return;
            }

            //apply pending command - the last command executed by the editor control
            CommandHandler.ApplyPendingCommand();
            //call other applicable asynch methods
            EndEditing();
            //call the template method that uploads the control's edited content
            UploadChangesHook(destination);
            
            // Commit marks the current stack as the commit point, which clears the unsaved-changes
            // flag through the state change handler.
            CommandHandler.Commit();

            //once done uploading, reflect the changes
            NeedsSave = false;
            // Switching to the destination happens only on the first save or a save to another
            // path, which also updates the tab title.
            if (ResourceInfo == null || ResourceInfo.FullName != destination.FullName)
            {
                ResourceInfo = destination;
            }
            //do post-upload bookkeeping
            PostSaveHook();
        }

        /// <summary>
        /// Template method to be overriden by editor control that have limitations
        /// on how its resource should be saved or not, for example, the ability to
        /// notify the site if the editing control's edited resource is missing a
        /// mandatory supporting resources.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Method called after a successful post to the site
        /// </summary>
        protected virtual void PostSaveHook()
        {
        }

        #endregion


        #region Optional Property and Method Handling

        /// <summary>
        /// Opens the resource from the Site
        /// </summary>
        public virtual void Open()
        {
        }

        /// <summary>
        /// Closes the resource
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Gets or sets the view mode of a resource control
        /// </summary>
        [Browsable(false)]
        [DefaultValue(PanelViewMode.None)]
        public virtual PanelViewMode PanelViewMode
        {
            get
            {
                return PanelViewMode.None;
            }
            set
            {
            }
        }
        #endregion

        #region Private Helper Methods
        
        /// <summary>
        /// Updates the parent page text
        /// </summary>
        private void UpdateParentPageText()
        {
            // Walks up to the nearest TabPage only, so an editor nested under several tabs renames
            // just the closest one.
            for (Control c = this.Parent; c != null; c = c.Parent)
            {
                TabPage page = c as TabPage;

                if (page != null)
                {
                    string text = string.Empty;
                    string toolTipText = string.Empty;

                    if (resourceInfo != null)
                    {
                        text = resourceInfo.Name;
                        toolTipText = resourceInfo.FullName;
                    }
                    else
                    {
                        // Builds the key from the resource type, so a new resource's title comes
                        // from the overridden ResourceType.
                        text = SiteLocalizedStrings.GetString("SiteExplorer.New" + ResourceType); //NOXLATE
                        toolTipText = text;
                    }

                    if (NeedsSave)
                    {
                        // The asterisk is added to both the title and the tooltip, so a saved
                        // resource shows its plain name again.
                        text += ResourceNeedsSavedIndicator;
                        toolTipText += ResourceNeedsSavedIndicator;
                    }

                    page.Text = text;
                    page.ToolTipText = toolTipText;

                    break;
                }
            }
        }

        /// <summary>
        /// Finds the first resource control up the parent chain. This method is usefult
        /// primarily as a utility for encapsulated child control that may need to
        /// query on their parent utility. Such encapsulated controls are themselves not
        /// derived from a resource control, hence a handle to the resource control is not
        /// immediately available.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static ResourceControl FindResourceControl(Control control)
        {
            while (control != null && !(control is ResourceControl))
            {
                control = control.Parent;
            }
            return control as ResourceControl;
        }
        #endregion

        #region Eventing

        /// <summary>
        /// Handler to the CommandStackStateChanged event used to set the resource control state
        /// </summary>
        /// <param name="source">The command handler that posted the event</param>
        /// <param name="reachedCommitPoint">Whether the command stack has reached its commit point</param>
        private void CommandHandler_CommandStackStateChanged(CommandHandler source, bool reachedCommitPoint)
        {
            this.NeedsSave = !reachedCommitPoint;
            FireResourceChanged();
        }
        #endregion

        #region "XML File Saving implementation"

        /// <summary>
        /// Gets if the resource supports sharing as an XML file
        /// </summary>
        public virtual bool CanSaveAsXmlFile
        {
            get { return true; }
        }

        /// <summary>
        /// Saves this resource's XML document to the given file path
        /// </summary>
        /// <param name="filePath">The path to save the resource as an XML file.</param>
        public virtual void SaveAsXmlFile(string filePath)
        {
            //apply pending command - the last command executed by the editor control
            CommandHandler.ApplyPendingCommand();
            //call other applicable asynch methods
            EndEditing();

            try
            {
                this.WriteXmlToFile(filePath);
            }
            catch (Exception ex)
            {
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this,
                        LocalizedStrings.GetString(ex.Message),
                        LocalizedStrings.GetString("ResourceControl.UnableToSaveAsXML"), //NOXLATE
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Saves the XML document to the specified file using the format defined
        /// by the implementing class.
        /// </summary>
        /// <param name="filePath">The path to save the file.</param>
        public virtual void WriteXmlToFile(string filePath)
        {
            throw new NotSupportedException();
        }
        #endregion

        protected void FireResourceChanged()
        {
            if (this.ResourceChanged != null)
                this.ResourceChanged(this, EventArgs.Empty);
        }
    }
}
