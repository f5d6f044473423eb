using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Common.Events
{
	/// <summary>
	/// Event args for value changed.
	/// </summary>
	public class TakeoffValueModifyEventArgs : System.EventArgs
	{
		ITakeoffEntity mEntity;
		/// <summary>
		/// The dictionary passed in is kept by reference and is not copied, so changes by the
		/// caller show through Types and Value.
		/// </summary>
		Dictionary<Autodesk.Takeoff.Common.Data.TakeoffValueType, IOverridableValue> mValueType2NewValueDic;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="entity">The takeoff Entity.</param>
		/// <param name="valueList">The New Override Value(s).</param>
		public TakeoffValueModifyEventArgs(ITakeoffEntity entity, Dictionary<Autodesk.Takeoff.Common.Data.TakeoffValueType, IOverridableValue> valueList)
		{
			this.mEntity = entity;
			this.mValueType2NewValueDic = valueList;
		}

		/// <summary>
		/// Gets alll the changed types.
		/// </summary>
		/// <value>The types.</value>
		public IEnumerable<Autodesk.Takeoff.Common.Data.TakeoffValueType> Types
		{
			get
			{
				// A null dictionary from the constructor makes this throw when it is read.
				return this.mValueType2NewValueDic.Keys;
			}
		}

		/// <summary>
		/// Gets the specific changed value by type.
		/// </summary>
		/// <param name="aType">The type.</param>
		/// <returns>The value that has been changed. Will return null if it isn't changed.</returns>
		public Autodesk.Takeoff.Common.Interfaces.IOverridableValue Value(Autodesk.Takeoff.Common.Data.TakeoffValueType aType)
		{
			// A type that is missing returns null instead of throwing, so callers can ask for any
			// type without checking Types first.
			if (this.mValueType2NewValueDic.ContainsKey(aType))
			{
				return mValueType2NewValueDic[aType];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the Takeoff Entity.
		/// </summary>
		/// <value>The takeoff entity.</value>
		public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
		{
			get
			{
				return this.mEntity;
			}
		}
	}

}
