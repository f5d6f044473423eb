using System;
using System.Drawing;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Application-level identity and lifetime events, kept apart from the core takeoff services.
    /// </summary>
    public interface ITakeoffApplication
    {
        /// <summary>
        /// Product name and icon for display in window titles and dialogs.
        /// </summary>
        string ApplicationProductName { get;}

        Icon ApplicationIcon { get;}

        /// <summary>
        /// Raised once the application has started; subscribers that need the core should also
        /// check ITakeoffCore.Initialized.
        /// </summary>
        event EventHandler TakeoffApplicationStarted;

        event EventHandler TakeoffApplicationShutdown;

        /// <summary>
        /// Set the application title
        /// </summary>
        /// <param name="name">application title</param>
        /// <returns>if new name set </returns>
        bool SetFileName(string name);

        /// <summary>
        /// Identifies this running instance, so that separate instances can be told apart.
        /// </summary>
        string InstanceIdentifier { get; }
        
    }
}
