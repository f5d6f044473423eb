/*
 * Represents a takeoff object whose measurement kind is not set: it is tagged Undefined, both
 * quantities use UnitType.Underfinded, and Defined always reports false. Clone builds a fresh
 * instance from the name and guid and hands it to the base CloneData.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    class UndefinedTakeoffObject : TakeoffObject, IUndefinedTakeoffObject
    {
        #region Construction, Serialization

        public UndefinedTakeoffObject() : this(Resources.STR_NEW_UNDEFINED_OBJECT, string.Empty) { }

        public UndefinedTakeoffObject(string name, string guid)  
            : base(name, guid)
        {
            mType = TakeoffEntityType.Undefined;	
			mQuantity1 = new TakeoffQuantity (UnitType.Underfinded);
			mQuantity2 = new TakeoffQuantity (UnitType.Underfinded);
		}

		/// <summary>
		/// Deserialization constructor; restoring state is left entirely to the base class, since
		/// the body adds nothing.
		/// </summary>
		protected UndefinedTakeoffObject (SerializationInfo info, StreamingContext context) : base (info, context) {}

        #endregion

        #region Public: TakeoffEntity Overrides
        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // Building a new instance rather than copying members gives the clone this class's
            // defaults before CloneData is applied.
            TakeoffEntity newEntity = new UndefinedTakeoffObject(this.mName, this.mGuid);
            CloneData(newEntity, bCloneObjects);

            return newEntity;
        }
        #endregion

        #region Public: TakeoffObject Overrides

        public override bool Defined
        {
            get { return false; }
        }

        #endregion
    }
}
