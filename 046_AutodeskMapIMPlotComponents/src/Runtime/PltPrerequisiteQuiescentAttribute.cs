namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Requires an MG doc be open and in a quiescent state.
    /// </summary>
    public class PltPrerequisiteQuiescentAttribute : System.Attribute
    {
        /// <summary>
        /// No AttributeUsage, so the defaults apply: any target, once per element, inherited.
        /// </summary>
        public PltPrerequisiteQuiescentAttribute()
        {
        }
    }
}
