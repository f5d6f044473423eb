using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Dimension unit changed context.
    /// </summary>
    public class DimensionUnitChangedContext : CmdContext
    {
        /// <summary>
        /// Creates a new instance of DimensionUnitChangedContext.
        /// </summary>
        public DimensionUnitChangedContext(IList<ITakeoffEntity> dimensionUnitChangedEntities)
        {
            // The list is kept by reference as given; it is not copied or checked for null.
            mDimensionUnitChangedEntities = dimensionUnitChangedEntities;
        }

        private IList<ITakeoffEntity> mDimensionUnitChangedEntities;

        /// <summary>
        /// Dimension Unit Changed Entities
        /// </summary>
        public IList<ITakeoffEntity> DimensionUnitChangedEntities
        {
            get { return mDimensionUnitChangedEntities; }            
        }
    }
}
