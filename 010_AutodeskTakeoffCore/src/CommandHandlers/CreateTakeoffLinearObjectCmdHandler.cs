/*
 * Handles creation of a manual linear takeoff object. It reports Linear as its entity type, and
 * through SetValues it gives a new entity a length value and a count value, both built with the
 * unit of measure from the context.
 */
using System;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class CreateTakeoffLinearObjectCmdHandler : CreateManualObjectCmdHandler
    {
        public CreateTakeoffLinearObjectCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Set length value and count value
        /// </summary>
        /// <param name="newEntity"> associated entity</param>
        /// <param name="context"> command context</param>

        protected override void SetValues(ITakeoffEntity newEntity, TakeoffToolCmdContext context)
        {
            // The context is cast to the linear context because only that type carries Length and
            // UnitOfMeasure.
            CreateTakeoffLinearObjectContext cmdContext = context as CreateTakeoffLinearObjectContext;
            if (null == newEntity || null == context)
            {
                return;
            }
            // Length is taken as measured in the context, while the count value is built from the
            // unit alone, so both values share one unit.
            IOverridableValue lengthValue = ValueFactory.CreateLinearValue(cmdContext.Length, cmdContext.UnitOfMeasure);
            newEntity.SetValue(TakeoffValueType.Length, lengthValue);
            IOverridableValue counterValue = ValueFactory.CreateCountValue(cmdContext.UnitOfMeasure);
            newEntity.SetValue(TakeoffValueType.Count, counterValue);
        }


        protected override TakeoffEntityType TakeoffEntityType
        {
            get
            {
                return TakeoffEntityType.Linear;
            }
        }
    }
}
