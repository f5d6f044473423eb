using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Use this attribute to describe a command's minimum required permission level, for a given 
    /// library target type.
    /// </summary>
    /// <remarks>
    /// If a command class is <i>not</i> marked with this attribute, it means that it is available for 
    /// all permission levels - including no access at all. 
    /// </remarks>
    /// <remarks>
    /// If a command class <i>is</i> marked with this attribute, but is <i>not</i> marked with an 
    /// attribute <see cref="PltMinPermissionAttribute"/> for the target-library type being selected in 
    /// the treeview, the command will be unavailable (the command button will be disabled).
    /// </remarks>
    /// <remarks>
    /// Multiple instances of this attribute may be applied to individual <see cref="IPltCommandExecute"/> 
    /// commands classes.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class PltMinPermissionAttribute : Attribute
    {
        /// <summary>
        /// Initializes an attribute.
        /// </summary>
        /// <param name="accessLevel">The minimum access level required to execute code.</param>
        /// <param name="libraryTargetType">. The type of library to which the level applies.</param>
        public PltMinPermissionAttribute(PlotLibraryAccessLevel accessLevel, PlotLibraryTargetType libraryTargetType)
        {
            // Each instance covers one library target type. AllowMultiple lets a command list one
            // instance per target type, and Inherited passes them on to derived command classes.
            MinimumAccessLevel = accessLevel;
            LibraryTargetType = libraryTargetType;
            // Defaults to true. Usages that don't want it set SetVisible = false as a named
            // argument, e.g. [PltMinPermission(level, type, SetVisible = false)].
            SetVisible = true;
        }


        /// <summary>
        /// Information about the specific type of access being described - 
        /// read-only, read-write known libraries or read-write remote libraries.
        /// </summary>
        public PlotLibraryAccessLevel MinimumAccessLevel { get; private set; }


        /// <summary>
        /// The target type referenced by this attribute.
        /// </summary>
        public PlotLibraryTargetType LibraryTargetType { get; private set; }


        /// <summary>
        /// If true, the menu item's visible attribute is set to the access rights
        /// </summary>
        public bool SetVisible { get; set; }
    }

}
