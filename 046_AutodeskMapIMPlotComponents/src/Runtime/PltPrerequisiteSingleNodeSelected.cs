namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Requires one node of the correct type to be selected from the tree.
    /// </summary>
    public class PltPrerequisiteSingleNodeSelected : System.Attribute
    {
        /// <summary>
        /// No AttributeUsage, so the defaults apply: any target, once per element, inherited.
        /// </summary>
        public PltPrerequisiteSingleNodeSelected()
        {
        }
    }
}
