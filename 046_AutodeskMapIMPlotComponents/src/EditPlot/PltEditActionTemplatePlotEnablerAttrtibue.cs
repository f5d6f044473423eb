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
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PltEditActionTemplatePlotEnablerAttrtibue : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionTemplatePlotEnablerAttrtibue"/> class.
        /// </summary>
        public PltEditActionTemplatePlotEnablerAttrtibue()
        {
            // By default the action is enabled on a template itself but not on its instances.
            EnabledOnTemplateInstance = false;
            Visible = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this action will be enabled when an instance of a template is selected, and not only the template.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the action is enabled for select instances as well as for the template, otherwise <c>false</c>.
        /// </value>
        public bool EnabledOnTemplateInstance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the action should be visible or not.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; }
    }
}
