/*
 * Dialog form that hosts a DocumentSettingsControl filling its client area and mostly forwards to
 * it. Every usable constructor chains into the four-argument one. That constructor passes the
 * default document name and connection identifier to the control, calls its Init with the
 * application and the existing-user flag, and subscribes to its Saved and Canceled events. Those
 * events set the dialog result and close the form. The public properties read or write the
 * control's values, so they reflect whatever the user entered there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Display;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Administrator.DocumentSettings;
using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

namespace Autodesk.Map.IM.Administrator
{
	/// <summary>
	/// Summary description for CreateIndustryModelForm.
	/// </summary>
	public class CreateIndustryModelForm : ApplicationForm
	{
		#region Windows Form Constructor/Destructor
		private System.ComponentModel.Container components;
		private Autodesk.Map.IM.Administrator.DocumentSettings.DocumentSettingsControl documentSettingsControl1;
		private System.Windows.Forms.Panel contentPanel;

        /// <summary>
        /// Marked obsolete as an error, so callers cannot compile against it; it would use the
        /// active application with existingUser false.
        /// </summary>
        [Obsolete("Use a constructor with application argument instead.", true)]
        [DelegationMethod]
        public CreateIndustryModelForm() : this(Forms.Application.Active, false)
        {
        }
        [Obsolete("Use a constructor with application argument instead.", true)]
        [DelegationMethod]
        public CreateIndustryModelForm(bool existingUser) : this(Forms.Application.Active, existingUser)
        {
        }

        /// <summary>
        /// Same as passing false for existingUser, which means an empty document name and no
        /// connection identifier.
        /// </summary>
        public CreateIndustryModelForm(Forms.Application application)
            : this(application, false)
        {
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public CreateIndustryModelForm(Forms.Application application, string documentName, ConnectionIdentifier connectionIdentifier)
            : this(application, documentName, connectionIdentifier, false)
		{
			
		}

        /// <summary>
        /// Class constructor
        /// </summary>
        public CreateIndustryModelForm(Forms.Application application, bool existingUser)
            : this(application, string.Empty, null, existingUser)
        {

        }
        /// <summary>
        /// Class constructor
        /// </summary>
        public CreateIndustryModelForm(Forms.Application application, string documentName, ConnectionIdentifier connectionIdentifier, bool existingUser)
            : base(application)
		{
			InitializeComponent();

			// The defaults are handed over before Init, so they are already in place when Init
			// runs with the application inherited from the base form.
			documentSettingsControl1.DefaultDocumentName = documentName;
			documentSettingsControl1.DefaultConnectionIdentifer = connectionIdentifier;
            documentSettingsControl1.Init(Application, existingUser);
			// The control reports how it finished through these events; the form adds no OK or
			// Cancel buttons of its own.
			documentSettingsControl1.Saved += new EventHandler(documentSettingsControl1_Saved);
			documentSettingsControl1.Canceled += new EventHandler(documentSettingsControl1_Canceled);
		    Closing += CreateIndustryModelForm_Closing;
		}

		void CreateIndustryModelForm_Closing(object sender, CancelEventArgs e)
		{
            // The hosted control is disposed as soon as closing starts, before the form's own
            // Dispose runs.
            documentSettingsControl1.Dispose();
		}

		void documentSettingsControl1_Canceled(object sender, EventArgs e)
		{
			// DialogResult tells the caller of ShowDialog which way the control finished, and
			// Close then ends the dialog.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		void documentSettingsControl1_Saved(object sender, EventArgs e)
		{
			// Saved maps to OK, mirroring the Canceled handler above.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true if the managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the content panel and the settings control, both docked to fill, with the control
		/// placed inside the panel. Scaling uses Dpi mode against the standard DPI from
		/// ControlHiPPIHelper, and KeyPreview lets the form see key presses before its child
		/// controls.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIndustryModelForm));
			this.documentSettingsControl1 = new Autodesk.Map.IM.Administrator.DocumentSettings.DocumentSettingsControl();
			this.documentSettingsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SuspendLayout();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// documentSettingsControl1
			// 
			resources.ApplyResources(this.documentSettingsControl1, "documentSettingsControl1");
			this.documentSettingsControl1.Name = "documentSettingsControl1";
			// 
			// CreateIndustryModelForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.contentPanel.Controls.Add(this.documentSettingsControl1);
			this.Controls.Add(this.contentPanel);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateIndustryModelForm";
			this.ShowIcon = false;
			this.ResumeLayout(false);
		}
		#endregion
	
        /// <summary>
        /// Gets the maximal length of a username.
        /// </summary>
        [Obsolete("Please use the validation framework in tools instead", true)]
		public int MaxUsernameLength
		{
			get { return documentSettingsControl1.MaxUserNameLength; }
		}

        /// <summary>
        /// Sets the default value of a specific property.
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="propertyValue">The default value of the property.</param>
        public void SetDefaultPropertyValue(string propertyName, string propertyValue)
		{
			// Forwards to the control, which decides which property names are accepted.
			documentSettingsControl1.SetDefaultPropertyValue(propertyName, propertyValue);
		}

        /// <summary>
        /// Gets or sets the connection identifier.
        /// </summary>
        public ConnectionIdentifier ConnectionIdentifier
        {
            // Read and written straight through to the control; the form keeps no copy of its own.
            get { return documentSettingsControl1.ConnectionIdentifier; }
            set { documentSettingsControl1.ConnectionIdentifier = value; }
        }

        /// <summary>
        /// Gets the coordinate system.
        /// </summary>
        public ICsDescription CoordinateSystem
        {
            // Like DatabaseSettings and DocumentCaption, this value comes straight from the
            // control and is not cached by the form.
            get { return documentSettingsControl1.CoordinateSystem; }
        }

        /// <summary>
        /// Gets the new topobase user.
        /// </summary>
        [Obsolete("Use the ConnectionIdentifier property instead to create your own connection.", false)]
        public TBConnection NewTopobaseUser
        {
            get { return documentSettingsControl1.NewTopobaseUser; }
        }

		/// <summary>
		/// Gets the database settings.
		/// </summary>
		/// <value>The new database settings.</value>
		public IDatabaseSettings DatabaseSettings
		{
            get { return documentSettingsControl1.DatabaseSettings; }
		}

	    /// <summary>
	    /// Gets or sets the caption of the document.
	    /// </summary>
	    public string DocumentCaption { get { return documentSettingsControl1.DocumentCaption; } set { documentSettingsControl1.DocumentCaption = value; } }
	}
	#endregion
}
