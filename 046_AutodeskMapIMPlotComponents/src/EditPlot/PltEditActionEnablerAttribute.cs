using System;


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
    public class PltEditActionEnablerAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionEnablerAttribute"/> class.
        /// </summary>
        public PltEditActionEnablerAttribute()
        {
            // By default an action stays visible and enabled unless the attribute says otherwise.
            Visible = true;
            Enabled = true;
        }
        /// <summary>
        /// Gets or sets the action key.
        /// </summary>
        /// <value>The action key.</value>
        public string ActionKey { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the action should be visible or not.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the action should be enabled or not.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; }
    }
}
