/*
 * Class-level attribute that tags a dialog control with a group name and a priority number, both
 * settable by constructor or property.
 */
using System;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DialogControl : Attribute
	{
		private int mPriority = 0;

		private string mGroupName = "";

		public int Priority
		{
			get
			{
				return mPriority;
			}
			set
			{
				mPriority = value;
			}
		}

		public string GroupName
		{
			get
			{
				return mGroupName;
			}
			set
			{
				mGroupName = value;
			}
		}

		public DialogControl()
		{
			mPriority = 0;
			mGroupName = "";
		}

		/// <summary>
		/// The fields are reset to their defaults and then overwritten, so the arguments always
		/// win, and a null groupName is stored as null.
		/// </summary>
		public DialogControl(string groupName, int priority)
		{
			mPriority = 0;
			mGroupName = "";
			mGroupName = groupName;
			mPriority = priority;
		}
	}
}
