using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// If this attribute is defined on an operation class, regeneration will be suppressed while this
    /// operation is running.  When this operation exits, the system will attempt to return the drawing
    /// to the nearest possible available state.
    /// </summary>
    /// <remarks>
    /// Note that this attribute should be set in the class invoked by either the button or command,
    /// whichever receives the click event from the user.  
    /// i.e. If a button applies to Plot>Sheet Set>Create, this attribute should be included in 
    /// PltCmdSheetSetCreate, but NOT PltBtnCreate.
    /// </remarks>
    /// <example>
    /// This class is a marked example.
    /// <code>
    /// <![CDATA[
    /// [PltRequireTargetLibraryAttribute()]
    /// [PltSuppressRegenerationAttribute()]
    /// public class PltCmdSheetSetLoadSets : PltCmdImplBase, IPltCommandExecute
    /// {
    /// }
    /// ]]>
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Class)]
    public class PltSuppressRegenerationAttribute : Attribute
    {
        /// <summary>
        /// Allowed once per class and, by the AttributeUsage defaults, inherited by subclasses of a
        /// marked command. It belongs on whichever class receives the user's click.
        /// </summary>
        public PltSuppressRegenerationAttribute()
        {
        }
    }
}
