using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Dialog control that hosts a control named by assembly, namespace and class: a control of the
    /// forms framework, a Windows Forms control or a user control (IApiUserControl) of a plug-in.
    /// </summary>
    [DialogControl("API", 50)]
    public sealed class ApiControl : Control
    {
        private string mControlAssemblyName = "Autodesk.Map.IM.Forms.dll";
        private string mControlClassNamespace = "Autodesk.Map.IM.Forms";
        private string mControlClassName = "";
        private string mControlProperties = "";
        private object mControl;
        private bool mControlVisible;

        [DbSerializable]
        [Category("Specific")]
        [Editor(typeof(Editors.ApiControlEditor), typeof(UITypeEditor))]
        public string ControlAssemblyName
        {
            get => mControlAssemblyName;
            set => mControlAssemblyName = value;
        }

        [DbSerializable]
        [Category("Specific")]
        [Editor(typeof(Editors.ApiControlEditor), typeof(UITypeEditor))]
        public string ControlClassNamespace
        {
            get => mControlClassNamespace;
            set => mControlClassNamespace = value;
        }

        [DbSerializable]
        [Category("Specific")]
        [Editor(typeof(Editors.ApiControlEditor), typeof(UITypeEditor))]
        public string ControlClassName
        {
            get => mControlClassName;
            set => mControlClassName = value;
        }

        [DbSerializable]
        [Category("Specific")]
        [Editor(typeof(Editors.ApiControlPropertiesEditor), typeof(UITypeEditor))]
        public string ControlProperties
        {
            get => mControlProperties;
            set => mControlProperties = value;
        }

        /// <summary>
        /// The hosted control, created on first use from assembly, namespace and class name; null
        /// when that type cannot be found.
        /// </summary>
        [Browsable(false)]
        public object Control
        {
            get
            {
                if (mControl == null && !string.IsNullOrEmpty(mControlClassName))
                {
                    CreateHostedControl();
                }
                return mControl;
            }
        }

        /// <summary>
        /// Set by the dialog's control list on the first lookup, which also makes the hosted
        /// control visible; until then it stays hidden.
        /// </summary>
        [Browsable(false)]
        public bool IsInitialized { get; set; }

        [Browsable(false)]
        public bool ControlVisible
        {
            get => mControlVisible;
            set
            {
                mControlVisible = value;
                System.Windows.Forms.Control desktop = HostedDesktopControl;
                if (desktop != null)
                {
                    desktop.Visible = value;
                }
            }
        }

        /// <summary>
        /// Hands the designer's property request on to a hosted IApiUserControl.
        /// </summary>
        public void ShowControlPropertyDialog()
        {
            if (Control is IApiUserControl userControl)
            {
                userControl.ControlPropertyDialogRequested();
            }
        }

        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            _ = Control;
        }

        internal override void AddDatabaseEntry()
        {
            Autodesk.Map.IM.Data.Doc.Forms.ApiControl dbControl = new Autodesk.Map.IM.Data.Doc.Forms.ApiControl(Dialog.DataDocFormsDialog);
            dbControl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(dbControl);
            mDataDocFormsControl = dbControl;
            Id = dbControl.ID;
        }

        private System.Windows.Forms.Control HostedDesktopControl
        {
            get
            {
                if (mControl is System.Windows.Forms.Control winControl)
                {
                    return winControl;
                }
                return (mControl as Autodesk.Map.IM.Forms.Control)?.Desktop;
            }
        }

        private void CreateHostedControl()
        {
            Type type = FindType();
            if (type == null)
            {
                return;
            }
            mControl = Activator.CreateInstance(type);
            if (mControl is IApiUserControl userControl)
            {
                userControl.ApiControl = this;
                userControl.InitializeUserControl();
            }
            System.Windows.Forms.Control desktop = HostedDesktopControl;
            if (desktop != null && IsDesktop)
            {
                desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                desktop.Visible = mControlVisible;
                Controls.Add(desktop);
            }
        }

        /// <summary>
        /// The assembly is matched by its simple name (a ".dll" ending is dropped) among the loaded
        /// assemblies first, and loaded by that name otherwise.
        /// </summary>
        private Type FindType()
        {
            string assemblyName = mControlAssemblyName ?? "";
            if (assemblyName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                assemblyName = assemblyName.Substring(0, assemblyName.Length - 4);
            }
            string fullName = string.IsNullOrEmpty(mControlClassNamespace) ? mControlClassName : mControlClassNamespace + "." + mControlClassName;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase));
            if (assembly == null)
            {
                try
                {
                    assembly = Assembly.Load(assemblyName);
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
            }
            return assembly.GetType(fullName, false, true);
        }
    }
}
