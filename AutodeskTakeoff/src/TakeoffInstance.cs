using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff
{
    /// <summary>
    /// One running takeoff instance: its settings, its core, its main window and the project open
    /// in it. Projects are opened and closed through the core's project class.
    /// </summary>
    internal class TakeoffInstance : ITakeoffInstance
    {
        private readonly TakeoffApplication mApplication;
        private readonly TakeoffSettings mSettings;
        private readonly TakeoffCore mCore;
        private readonly TakeoffForm mForm;
        private ITakeoffProject mActiveProject;
        private bool mBlockGlobalKeyboardEvents;

        public event EventHandler<KeyEventArgs> GlobalKeyDown;
        public event EventHandler<KeyEventArgs> GlobalKeyUp;
        public event EventHandler<KeyboardLockedEventArgs> GlobalKeyboardEventLockChanged;

        /// <summary>
        /// The core is initialized before the main window is made, and learns of the window once it
        /// stands.
        /// </summary>
        public TakeoffInstance(TakeoffApplication application, string settingsFile)
        {
            mApplication = application;
            mSettings = new TakeoffSettings(this, settingsFile);
            mCore = new TakeoffCore(this);
            mCore.InitializeCore();
            mForm = new TakeoffForm(this);
            mCore.FormInitialized();
            mForm.KeyDown += (sender, e) => OnGlobalKey(GlobalKeyDown, e);
            mForm.KeyUp += (sender, e) => OnGlobalKey(GlobalKeyUp, e);
            mForm.FormClosed += (sender, e) =>
            {
                mCore.SaveCommandSettings();
                mSettings.FirstLaunch = false;
                mSettings.SaveLocalSettings();
            };
        }

        public ITakeoffApplication TakeoffApplication
        {
            get { return mApplication; }
        }

        public ITakeoffCore TakeoffCore
        {
            get { return mCore; }
        }

        public ITakeoffForm TakeoffForm
        {
            get { return mForm; }
        }

        public ITakeoffSettings TakeoffSettings
        {
            get { return mSettings; }
        }

        public ITakeoffProject ActiveProject
        {
            get { return mActiveProject; }
        }

        /// <summary>
        /// The viewer opens the project file and the project becomes the active one, then loads;
        /// one that fails to load does not stay. An open project is closed first.
        /// </summary>
        public void OpenProject(string projectPath)
        {
            CloseProject();
            TakeoffProject project = new TakeoffProject(this, projectPath);
            mActiveProject = project;
            Viewer.OpenProject(projectPath);
            if (!project.Load())
            {
                project.Dispose();
                Viewer.CloseFile();
                mActiveProject = null;
                return;
            }
            // the workbook's filter control (in no part) hands the project its filters: those stored, or none
            if (project.ProjectSettings.CustomFilterList == null)
            {
                project.ProjectSettings.CustomFilterList = new List<CustomFilter>();
            }
            mForm.IsFileOpened = true;
            mCore.ResetFormTitle();
        }

        public void CloseProject()
        {
            if (mActiveProject == null)
            {
                return;
            }
            mActiveProject.Close();
            mActiveProject.Dispose();
            Viewer.CloseFile();
            mActiveProject = null;
            mCore.ClearCommandStack();
            mForm.IsFileOpened = false;
            mCore.ResetFormTitle();
        }

        private CompositeViewer Viewer
        {
            get { return (CompositeViewer)mCore.ViewerControl; }
        }

        public bool BlockGlobalKeyboardEvents
        {
            get { return mBlockGlobalKeyboardEvents; }
            set
            {
                if (mBlockGlobalKeyboardEvents != value)
                {
                    mBlockGlobalKeyboardEvents = value;
                    EventHandler<KeyboardLockedEventArgs> handler = GlobalKeyboardEventLockChanged;
                    if (handler != null)
                    {
                        handler(this, new KeyboardLockedEventArgs(value));
                    }
                }
            }
        }

        private void OnGlobalKey(EventHandler<KeyEventArgs> handler, KeyEventArgs e)
        {
            if (!mBlockGlobalKeyboardEvents && handler != null)
            {
                handler(this, e);
            }
        }
    }
}
