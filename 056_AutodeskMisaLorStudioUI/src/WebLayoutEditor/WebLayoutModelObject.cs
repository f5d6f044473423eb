using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Child class of the ModelObject class that defines a set of properties for the Web Layout resource
    /// </summary>
    public class WebLayoutModelObject : ModelObject
    {
        /// <summary>
        /// Adds typed setters for the web layout enums so each reports a change only when the value
        /// actually differs.
        /// </summary>
        public WebLayoutModelObject() : base() { }

        #region "Convenience Property Setter Methods For Enumerated Types"

        /// <summary>
        /// Sets a new BasicCommandActionType value to the given property
        /// </summary>
        /// <param name="property"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        protected void SetProperty(ref BasicCommandActionType property, BasicCommandActionType newValue, string propertyName)
        {
            // Enum values are compared typed here because after boxing they would never be
            // reference-equal and would always fire.
            if (property != newValue)
            {
                object oldValue = property;
                property = newValue;
                FirePropertyChangeEvent(propertyName, oldValue, newValue);
            }
        }
        /// <summary>
        /// Sets a new TargetViewerType value to the given property
        /// </summary>
        /// <param name="property"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        protected void SetProperty(ref TargetViewerType property, TargetViewerType newValue, string propertyName)
        {
            // Same rule as above: compare typed values before boxing, then fire one change event
            // with the old and new values.
            if (property != newValue)
            {
                object oldValue = property;
                property = newValue;
                FirePropertyChangeEvent(propertyName, oldValue, newValue);
            }
        }
        /// <summary>
        /// Sets a new UIItemFunctionType value to the given property
        /// </summary>
        /// <param name="property"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        protected void SetProperty(ref UIItemFunctionType property, UIItemFunctionType newValue, string propertyName)
        {
            // Setting an equal function type is a no-op and fires no event.
            if (property != newValue)
            {
                object oldValue = property;
                property = newValue;
                FirePropertyChangeEvent(propertyName, oldValue, newValue);
            }
        }
        /// <summary>
        /// Sets a new TargetType value to the given property
        /// </summary>
        /// <param name="property"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        protected void SetProperty(ref TargetType property, TargetType newValue, string propertyName)
        {
            // Setting an equal target type is a no-op and fires no event.
            if (property != newValue)
            {
                object oldValue = property;
                property = newValue;
                FirePropertyChangeEvent(propertyName, oldValue, newValue);
            }
        }

        #endregion
    }
}
