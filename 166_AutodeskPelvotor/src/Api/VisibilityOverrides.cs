using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The Scene visibility overrides structure
    /// </summary>
    public class VisibilityOverrides
    {
        private ModelItemCollection m_hidden;

        /// <summary>
        /// Construct the VisibilityOverrides object from the ModelItemCollection of hidden items
        /// </summary>
        /// <param name="hidden">ModelItemCollection of items that are hidden</param>
        public VisibilityOverrides(ModelItemCollection hidden)
        {
            // The collection is held by reference, not copied, so later changes to it show through
            // Hidden; null is accepted.
            m_hidden = hidden;
        }
        
        /// <summary>
        /// The collection of scene items that are currently hidden
        /// </summary>
        public ModelItemCollection Hidden
        {
            get { return m_hidden; }
        }
    }
}
