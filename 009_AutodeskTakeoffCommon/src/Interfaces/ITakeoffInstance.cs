using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Running instance: the application, core, form, settings and the active project.
    /// </summary>
    public interface ITakeoffInstance
    {
        /// <summary>
        /// This event is fired with the Forms Key Down Event gets called. 
        /// We handle the initial KeyDown event and forward them here to inform anyone
        /// who is register on this event that a key was pressed
        /// Thus this get fired just like the Form KeyDown event - but from anywhere
        /// no matter where the focus is actually set such as the viewer control.
        /// </summary>
        event EventHandler<KeyEventArgs> GlobalKeyDown;

        /// <summary>
        /// Counterpart of GlobalKeyDown for key release.
        /// </summary>
        event EventHandler<KeyEventArgs> GlobalKeyUp;

        /// <summary>
        /// The application that hosts this instance.
        /// </summary>
        ITakeoffApplication TakeoffApplication { get; }

        /// <summary>
        /// Core services of the instance.
        /// </summary>
        ITakeoffCore TakeoffCore { get; }

        /// <summary>
        /// The main form.
        /// </summary>
        ITakeoffForm TakeoffForm { get; }

        /// <summary>
        /// Settings of the instance.
        /// </summary>
        ITakeoffSettings TakeoffSettings { get; }

        /// <summary>
        /// The project that is currently open.
        /// </summary>
        ITakeoffProject ActiveProject { get; }

        /// <summary>
        /// Opens the project at projectPath.
        /// </summary>
        void OpenProject(string projectPath);

        /// <summary>
        /// Closes the active project.
        /// </summary>
        void CloseProject();

        /// <summary>
        /// Set this proeprty to true if you want to block any keyboard events from the global key down event earlier in the pipeline.
        /// Make sure you set it back to false after successfully getting the proper keystrokes.
        /// </summary>
        bool BlockGlobalKeyboardEvents { get; set; }
        /// <summary>
        /// Raised when BlockGlobalKeyboardEvents changes.
        /// </summary>
        event EventHandler<KeyboardLockedEventArgs> GlobalKeyboardEventLockChanged;
    }

}
