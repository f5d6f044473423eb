using System;


namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Attribute class for setting enabling parameters on edit actions for selected nodes of given node information type.
    /// <remarks>
    /// This attribute is designed for enabling some actions based on the enablings of other actions via <see cref="PltEditActionBase.Enabling"/> events.
    /// If you register an event handler like <see cref="PltEditActionBase.AdaptActionToPlot"/> or <see cref="PltEditActionBase.AdaptActionToTemplate"/> this setting
    /// has no meaning, cause the original enabling attributes of the element are overwritten at those locations manually.
    /// </remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class PltEditActionNodeTypeEnablerAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionNodeTypeEnablerAttribute"/> class.
        /// </summary>
        public PltEditActionNodeTypeEnablerAttribute()
        {
            // A null type is the default; a type is set to limit the entry to that kind of node.
            ValidNodeInformationType = null;
            // Enabled and visible are both true by default, so an entry that only names a type
            // changes neither.
            Enabled = true;
            Visible = true;
        }

        /// <summary>
        /// Gets or sets the type of the node information the property should be enabled for.
        /// </summary>
        /// <value>The type of the valid node information.</value>
        public Type ValidNodeInformationType { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the action should be enabled or not.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the action should be visible or not.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; }
    }
}
