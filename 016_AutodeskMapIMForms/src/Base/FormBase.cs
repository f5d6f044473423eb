using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Settings;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;
using CancelEventHandler = Autodesk.Map.IM.Forms.Events.CancelEventHandler;

namespace Autodesk.Map.IM.Forms.Base
{
    /// <summary>
    /// A form of the forms framework: a window on the desktop (Ui.Desktop.FormBase), a page in the
    /// web client (Ui.Web.FormBase). The front end raises Load, Closing and Closed through
    /// PerformLoad, PerformClosing and PerformClosed, and asks the form for the bounds to open with
    /// (LoadLoaction) and to keep when it closes (SaveLoaction). The bounds are kept per user in
    /// the application's settings, under the form's name.
    /// </summary>
    [DefaultEvent("Load")]
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [Designer(typeof(Autodesk.Map.IM.Forms.DesignTime.ControlRootDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
    public class FormBase : ContainerControl
    {
        private const string SettingsTheme = "FormLocation";

        private readonly Application mApplication;
        private IFormBase mGui;
        private Point mLocation;
        private bool mIsOpen;

        #region Events

        private EventHandler LoadEvent;
        private CancelEventHandler ClosingEvent;
        private EventHandler ClosedEvent;

        public event EventHandler Load
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { LoadEvent = (EventHandler)Delegate.Combine(LoadEvent, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { LoadEvent = (EventHandler)Delegate.Remove(LoadEvent, value); }
        }

        public event CancelEventHandler Closing
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ClosingEvent = (CancelEventHandler)Delegate.Combine(ClosingEvent, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ClosingEvent = (CancelEventHandler)Delegate.Remove(ClosingEvent, value); }
        }

        public event EventHandler Closed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ClosedEvent = (EventHandler)Delegate.Combine(ClosedEvent, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ClosedEvent = (EventHandler)Delegate.Remove(ClosedEvent, value); }
        }

        #endregion

        /// <summary>
        /// For the designer, which creates the form by reflection: the active application.
        /// </summary>
        public FormBase() : this(Application.Active)
        {
        }

        public FormBase(Application application)
        {
            mApplication = application;
            // The front end is picked once, here, as for the option pages.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.FormBase(this);
            }
            else
            {
                mGui = new Ui.Web.FormBase(this);
            }
            Gui = (IControl)mGui;
            base.Initialize();
        }

        [Browsable(false)]
        public Application Application
        {
            get { return mApplication; }
        }

        [Browsable(false)]
        public new Ui.Desktop.FormBase Desktop
        {
            get { return (Ui.Desktop.FormBase)mGui; }
        }

        [Browsable(false)]
        public new Ui.Web.FormBase Web
        {
            get { return mGui as Ui.Web.FormBase; }
        }

        /// <summary>
        /// Where the window opens; LoadLoaction reads it, SaveLoaction keeps it.
        /// </summary>
        [Browsable(false)]
        public Point Location
        {
            get { return mLocation; }
            set { mLocation = value; }
        }

        /// <summary>
        /// True from ShowDialog until the form is closed.
        /// </summary>
        [Browsable(false)]
        public bool IsOpen
        {
            get { return mIsOpen; }
            set { mIsOpen = value; }
        }

        /// <summary>
        /// Reads the bounds kept for this form; a form never closed before keeps its own.
        /// </summary>
        internal void LoadLoaction()
        {
            Database settings = mApplication?.Settings;
            if (settings == null)
            {
                return;
            }
            int x = settings.ReadInt32(SettingsTheme, Name + ".X", Dependency.CurrentUser, int.MinValue);
            int y = settings.ReadInt32(SettingsTheme, Name + ".Y", Dependency.CurrentUser, int.MinValue);
            int width = settings.ReadInt32(SettingsTheme, Name + ".Width", Dependency.CurrentUser, 0);
            int height = settings.ReadInt32(SettingsTheme, Name + ".Height", Dependency.CurrentUser, 0);
            if (x != int.MinValue && y != int.MinValue)
            {
                mLocation = new Point(x, y);
            }
            if (width > 0 && height > 0)
            {
                Size = new Size(width, height);
            }
        }

        /// <summary>
        /// Keeps the window's bounds for the next time it opens.
        /// </summary>
        internal void SaveLoaction()
        {
            if (Desktop != null)
            {
                mLocation = Desktop.Location;
                Size = Desktop.Size;
            }
            Database settings = mApplication?.Settings;
            if (settings == null)
            {
                return;
            }
            settings.Write(SettingsTheme, Name + ".X", Dependency.CurrentUser, mLocation.X);
            settings.Write(SettingsTheme, Name + ".Y", Dependency.CurrentUser, mLocation.Y);
            settings.Write(SettingsTheme, Name + ".Width", Dependency.CurrentUser, Size.Width);
            settings.Write(SettingsTheme, Name + ".Height", Dependency.CurrentUser, Size.Height);
        }

        internal void PerformLoad()
        {
            Server.RaiseEv(LoadEvent, this, EventArgs.Empty);
        }

        internal void PerformClosing()
        {
            Server.RaiseEv(ClosingEvent, this, new CancelEventArgs());
        }

        internal void PerformClosed()
        {
            mIsOpen = false;
            Server.RaiseEv(ClosedEvent, this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the window; the front end then raises Closing and Closed.
        /// </summary>
        public void Close()
        {
            if (IsDesktop)
            {
                Desktop.Close();
            }
            else
            {
                mIsOpen = false;
            }
        }

        protected virtual void ReLayoutUnderHiPPI()
        {
            mGui.ReLayoutUnderHiPPI();
        }
    }
}
