/*
 * Base form that ties each window to an Application. The constructor files the form in
 * Application.Forms under a fresh GUID, Load asks the Application to place it under a name built
 * from assembly, type and Name, KeyUp hands keys to Tools.ProcessMenuShortCuts, and Close and
 * Dispose take the entry out again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace  Autodesk.Map.IM.Forms.Desktop
{
    [DebuggerStepThrough]
    [ComVisible(false)]
    public class ApplicationForm : System.Windows.Forms.Form
    {
        #region Constructor

        /// <summary>
        /// With error set to true, any compiled call to this constructor fails; it binds the form
        /// to Application.Active.
        /// </summary>
        [Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
        public ApplicationForm() : this(Autodesk.Map.IM.Forms.Application.Active)
        {
        } //End Constructor

        public ApplicationForm(Autodesk.Map.IM.Forms.Application application)
        {
            this.KeyUp += new KeyEventHandler(ApplicationForm_KeyUp);
            this.Load += new EventHandler(ApplicationForm_Load);
            mApplication = application;
            // The GUID has to exist before Init, which uses it as the key in Forms.
            this.mGuid = System.Guid.NewGuid().ToString();
            this.Init();
        } //End Constructor
        #endregion // Constructor

        #region  Fields

        private Autodesk.Map.IM.Forms.Application mApplication;
        private string mGuid;

        #endregion // Fields

        #region Properties
        [System.Reflection.Obfuscation(Exclude = true)]
        internal string Guid
        {
            get { return this.mGuid; }
        } //End Property

        /// <summary> returns the Application associated with this flyIn </summary>
        public Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                // Falls back to Application.Active when no application was given and keeps it, so
                // later reads return that same instance even after the active application changes.
                if (mApplication == null)
                {
                    mApplication = Autodesk.Map.IM.Forms.Application.Active;
                }
                return mApplication;
            }
            protected set { mApplication = value; }
        } //End Property
        #endregion // Properties

        #region Events

        private void ApplicationForm_KeyUp(Object sender, KeyEventArgs e)
        {
            Tools.ProcessMenuShortCuts(this, e);
        }

        private void ApplicationForm_Load(Object sender, EventArgs e)
        {
            // KeyPreview lets the form see keys before its focused control, which the KeyUp
            // shortcut handler depends on.
            this.KeyPreview = true;
            string name = this.GetType().Assembly.GetName().Name + "." +
                          GetType().Name;
            // A positive ordinal comparison against the empty string means Name is non-empty; e.g.
            // assembly "App", type "MainForm" and Name "main" give "App.MainForm.main".
            if (Operators.CompareString(Name, "", false) > 0)
            {
                name = name + "." + Name;
            }
            if (!DesignMode)
            {
                Application.LocateForm(this, name, true);
            }
        } //End Event

        #endregion // Events

        #region Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(ApplicationForm));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ApplicationForm";
            this.ResumeLayout(false);
            this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.App_Logo_16x16x32);
        }

        /// <summary>
        /// Hides Show rather than overriding it, so KeyPreview is set only when the call goes
        /// through an ApplicationForm reference; ShowDialog below works the same way.
        /// </summary>
        public new void Show()
        {
            this.KeyPreview = true;
            base.Show();
        }

        public new DialogResult ShowDialog()
        {
            this.KeyPreview = true;
            DialogResult result = base.ShowDialog();
            return result;
        }

        private void Init()
        {
            if (this.Application != null)
            {
                // Removing any existing entry first means Add never meets a key that is already
                // there.
                if (this.Application.Forms.ContainsKey(this.Guid))
                {
                    this.Application.Forms.Remove(this.Guid);
                }
                this.Application.Forms.Add(this.Guid, this);
            }
        } //End Sub

        /// <summary>
        /// Hides Form.Close rather than overriding it. Closing through a Form reference or the
        /// window's close button removes the entry from Forms when that disposes the form.
        /// </summary>
        public new void Close()
        {
            this.Application.Forms.Remove(this.Guid);
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs only on managed disposal and only when an Application is present, unlike Close,
            // which uses Application without a check.
            if (disposing && this.Application != null)
            {
                this.Application.Forms.Remove(this.Guid);
            }
            base.Dispose(disposing);
        }

        #endregion // Methods
    } //End Class
}
