/*
 * Sets up the volume kind of takeoff item. Its first quantity is volume-typed and labelled with
 * the volume value name. Both quantities are created with the extra true flag, as in the linear
 * item. AppendChild guards the base append with CanAddChild, and Clone rebuilds the item from its
 * name before CloneData copies the rest.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using System;

namespace Autodesk.Takeoff.DataModel.Entities
{
	/// <summary>
	/// Volume takeoff item
	/// </summary>
	[Serializable()]
	internal class VolumeTakeoffItem : TakeoffItem, IVolumeTakeoffItem
	{
		#region Override TakeoffEntityDefinition

		public VolumeTakeoffItem() : this(Resources.STR_NEW_VOLUME_ITEM)
		{

		}

		public VolumeTakeoffItem(string name) : base(name)
		{
			mType = TakeoffEntityType.Volume;

			mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Volume), 
				Utilities.UOM.UnitType.Volume, true);

			mQuantity2 = new TakeoffQuantity(Utilities.UOM.UnitType.Underfinded, true);
		}

		/// <summary>
		/// Constructor of volume takeoff item
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected VolumeTakeoffItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		  : base(info, context)
		{
		}

		public override bool AppendChild(ITakeoffEntity te)
		{
			// A rejected child returns false and the base append is never called.
			if (CanAddChild(te))
				return base.AppendChild(te);

			return false;
		}

		/// <summary>
		/// Clone this takeoff entity to a new one
		/// </summary>
		/// <returns></returns>
		public override ITakeoffEntity Clone(bool bCloneObjects)
		{
			// Only the name carries over through the constructor; everything else comes from
			// CloneData.
			TakeoffEntity clone = new VolumeTakeoffItem(mName);

			CloneData(clone, bCloneObjects);

			return clone;
		}

		#endregion
	}
}
