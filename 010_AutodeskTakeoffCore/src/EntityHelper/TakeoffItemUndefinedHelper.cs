/*
 * A helper for Undefined items. It names the kind, supplies no default dimension, and stores no
 * fields beyond the ones the shared item code fills.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores Undefined items in the project database.
    /// </summary>
    [Serializable]
    class TakeoffItemUndefinedHelper : TakeoffItemRecordHelper<IUndefinedTakeoffItem, InteropTakeoffObjectUndefined>
    {
        public TakeoffItemUndefinedHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemUndefinedHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override TakeoffEntityType ItemType
        {
            get { return TakeoffEntityType.Undefined; }
        }

        protected override string DefaultMappingDimension
        {
            // With null, the enum parse in `RedefineObject` fails, so the new object is mapped
            // with a null mapping value.
            get { return null; }
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_UNDEFINED;
        }
    }
}
