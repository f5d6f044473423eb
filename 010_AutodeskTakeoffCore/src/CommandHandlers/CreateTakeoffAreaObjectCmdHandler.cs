/*
 * Creates manual area takeoff objects. The base handler builds the entity and files it under a
 * parent; this class supplies the Area entity type and fills in the measured area and perimeter
 * from the tool context.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.DataModel.Values;
using Markup = Autodesk.Takeoff.Common.Data.Markup;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class CreateTakeoffAreaObjectCmdHandler : CreateManualObjectCmdHandler
    {
        public CreateTakeoffAreaObjectCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {            
        }

        /// <summary>
        /// Expects a CreateTakeoffAreaObjectContext. Both values use the context's single unit of
        /// measure: the area becomes an area value under Area, and the perimeter becomes a linear
        /// value under Perimeter.
        /// </summary>
        protected override void SetValues(ITakeoffEntity newEntity, TakeoffToolCmdContext context)
        {
            CreateTakeoffAreaObjectContext areaContext = context as CreateTakeoffAreaObjectContext;
            if (newEntity == null || context == null)
            {
                return;
            }
            IOverridableValue areaValue = ValueFactory.CreateAreaValue(areaContext.Area, areaContext.UnitOfMeasure);
            newEntity.SetValue(TakeoffValueType.Area, areaValue);

            IOverridableValue linearValue = ValueFactory.CreateLinearValue(areaContext.Perimeter, areaContext.UnitOfMeasure);
            newEntity.SetValue(TakeoffValueType.Perimeter, linearValue);
        }

        protected override TakeoffEntityType TakeoffEntityType
        {
            get
            {
                return TakeoffEntityType.Area;
            }
        }
    }
}
