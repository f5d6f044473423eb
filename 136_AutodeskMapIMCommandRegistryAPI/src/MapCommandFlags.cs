using System;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Flags used in the options parameter in the TBCommand class.
    /// </summary>
    [Flags]
    public enum MapCommandFlags
    {
        /// <summary>
        /// Default attribute used to indicate that the command
        /// is a modal command. These types of commands force
        /// the user to switch back to the parent command (normally
        /// the Select command).
        /// </summary>
        Modal = 0x00000000,
        /// <summary>
        /// Attribute used to set a command object as transparent to other
        /// command in progress.
        /// </summary>
        Transparent = 0x00000001,
        /// <summary>
        /// Attribute used to indicate that the command uses the PickSet
        /// functionality.
        /// </summary>
        UsePickSet = 0x00000002,
        /// <summary>
        /// Used internally only; determines if the current command is defined or undefined.
        /// </summary>
        Undefined = 0x00000200,
        /// <summary>
        /// Attribute used to indicate that the command is a command
        /// object to use as a session command object.
        /// </summary>
        Session = 0x00200000,
        /// <summary>
        /// Attribute used to indicate that the command is a command object that
        /// does not produce an undo marker.
        /// </summary>
        NoUndoMarker = 0x01000000,
        /// <summary>
        /// Attribute used to indicate that the command is a special
        /// in-command session object.
        /// </summary>
        ActionMacro = 0x08000000

    }
}
