using System;
using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Attribute class for setting enabling parameters on edit actions for plot and template editing.
    /// <remarks>
    /// This attribute is designed for enabling some actions based on the enablings of other actions via <see cref="PltEditActionBase.Enabling"/> events.
    /// If you register an event handler like <see cref="PltEditActionBase.AdaptActionToPlot"/> or <see cref="PltEditActionBase.AdaptActionToTemplate"/> this setting
    /// has no meaning, cause the original enabling attributes of the element are overwritten at those locations manually.
    /// </remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class PltEditActionRequiredPrivilegeAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionRequiredPrivilegeAttribute"/> class.
        /// </summary>
        public PltEditActionRequiredPrivilegeAttribute()
        {
            // By default a missing privilege only disables the action and leaves it visible.
            SetVisibleWhenMissing = true;
        }
        /// <summary>
        /// Gets or sets the required privilege for this action.
        /// </summary>
        /// <value>The privilege.</value>
        public PrivilegeType Privilege { get; set; }
        
        /// <summary>
        /// Gets or sets a value whether the action should be made visible, if the privilege is missing. Otherwise the action is just disabled.
        /// </summary>
        public bool SetVisibleWhenMissing { get; set; }
    }
}
