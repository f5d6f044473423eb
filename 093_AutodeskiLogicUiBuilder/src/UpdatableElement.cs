namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The definition of an element that can be updated
    /// </summary>
    public interface UpdatableElement
    {
        /// <summary>
        /// Refreshes the element's shown value through the given form connector.
        /// </summary>
        void UpdateValue(FormSpecificationWithConnector connector);
        /// <summary>
        /// Used to decide which elements need refreshing after a parameter changes.
        /// </summary>
        bool DependsOnParameter(string parameterName);
    }
}
