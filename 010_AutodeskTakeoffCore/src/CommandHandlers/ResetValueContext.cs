/*
 * Holds what a reset-value command should reset. For each entity it lists the dimension value
 * types and the quantity types, and for each takeoff object it lists the instance DWF properties.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class ResetValueContext : CmdContext
    {
        private IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> mDimensionEntities;
        public IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> DimensionEntities
        {
            get
            {
                return mDimensionEntities;
            }
        }

        private IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> mQuantityEntities;

        public IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> QuantityEntities
        {
            get
            {
                return mQuantityEntities;
            }
        }

        private IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> mObjectPropertyEntities;

        public IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> ObjectPropertyEntities
        {
            get
            {
                return mObjectPropertyEntities;
            }
        }

        /// <summary>
        /// Keeps the three dictionary references as given, with no copying or null checks, so a
        /// null argument stays null and later changes by the caller are visible here.
        /// </summary>
        public ResetValueContext(
            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
        {
            mDimensionEntities = dimensionEntities;
            mQuantityEntities = quantityEntities;
            mObjectPropertyEntities = objectPropertyEntities;
        }
    }
}
