/*
 * Shows a model component's type and description in two read-only text boxes. SetModelObject
 * stores the application definition and the component, then UpdateControls fills the boxes. The
 * type comes straight from the component. The description comes from the control info that the
 * definition returns for the component's Name, whether that is container info or widget info. On
 * resize, both boxes are widened to the space right of the type box, up to a shared maximum width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
	/// <summary>
	/// Summary ApplicationDefinitionDefaultComponentEditor
	/// </summary>
    [ToolboxItem(true)]
	public class ApplicationDefinitionDefaultComponentEditor : ApplicationDefinitionComponentEditor
    {
        /// <summary>
        /// Both references are replaced on every SetModelObject call and either may be null;
        /// UpdateControls checks each before use.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionComponent component;
        private System.Windows.Forms.TextBox textBoxType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.ComponentModel.Container components = null;

        #region Public Interface

        /// <summary>
        /// Stores both objects before refreshing. With a null component, both boxes keep whatever
        /// text they showed before.
        /// </summary>
        public override void SetModelObject(
            ApplicationDefinition applicationDefinition,
            ApplicationDefinitionComponent component)
        {
            this.applicationDefinition =  applicationDefinition;
            this.component = component;
            UpdateControls();
        }

        #endregion Public Interface

        #region Constructors and Destructors

        public ApplicationDefinitionDefaultComponentEditor()
        {
            InitializeComponent();
        }        
        
        protected override void Dispose( bool disposing )
        {
            // Only on disposing are designer components released; the base call runs in both
            // cases.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#endregion Constructors and Destructors

		#region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionDefaultComponentEditor));
            this.textBoxType = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxType
            // 
            resources.ApplyResources(this.textBoxType, "textBoxType");
            this.textBoxType.Name = "textBoxType";
            this.textBoxType.ReadOnly = true;
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            // 
            // ApplicationDefinitionDefaultComponentEditor
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxType);
            this.Controls.Add(this.labelType);
            this.Name = "ApplicationDefinitionDefaultComponentEditor";
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }        
		#endregion

        #region Event OnResize
        private void OnResize(object sender, EventArgs e)
        {
            // Width left of the right margin, measured from the type box's left edge. For example,
            // Width 400 and Left 120 give 280 minus the margin, then capped at MaxTextFieldWidth.
            int xPos = (this.Width - this.textBoxType.Left - MisaLorStudio.TextFieldRightMargin);
            if (xPos > MisaLorStudio.MaxTextFieldWidth) xPos = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxType.Width = xPos;
            // The description box takes the same width as the type box, computed from the type
            // box's position.
            this.textBoxDescription.Width = xPos;
        }
        #endregion Event OnResize

        #region Helper Methods
        private void UpdateControls()
        {
            if (this.component != null)
            {
                this.textBoxType.Text = component.Type;
            }
            // This branch reads component.Name, so it runs only when both the definition and
            // the component are set.
            if (this.applicationDefinition != null && this.component != null)
            {
                // The lookup is keyed by the component's Name and yields an untyped object; its
                // concrete type decides where the description is read from.
                object controlInfo = applicationDefinition.GetControlInfoFromId(this.component.Name);
                Site.Comm.ApplicationDefinitionContainerInfoType container = controlInfo as Site.Comm.ApplicationDefinitionContainerInfoType;
                if (container != null)
                {
                    this.textBoxDescription.Text = container.Description;
                }
                else 
                {
                    // If the info is neither container nor widget info, the description box keeps
                    // its previous text.
                    Site.Comm.ApplicationDefinitionWidgetInfoType widget = controlInfo as Site.Comm.ApplicationDefinitionWidgetInfoType;
                    if (widget != null)
                    {
                        this.textBoxDescription.Text = widget.Description;
                    }
                }
            }
        }
        #endregion Helper Methods
    }
}
