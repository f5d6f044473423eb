using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common
{
	/// <summary>
	/// Formatting request for a contextual toolbar control.
	/// </summary>
	public class ToolbarFormat : System.EventArgs
	{
		/// <summary>
		/// The three fields are set once by the constructor; only the value can change afterwards.
		/// </summary>
		private FormatIdentify mFormatIdentify;
		private ContextualToolbarControlIdentify mControlIdentify;
		private object mValue;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="formatIdentify">Kind of formatting to apply</param>
		/// <param name="Controlidentify">Target toolbar control</param>
		/// <param name="value">Value to apply</param>
		public ToolbarFormat(FormatIdentify formatIdentify, ContextualToolbarControlIdentify Controlidentify, object value)
		{
			mFormatIdentify = formatIdentify;
			mControlIdentify = Controlidentify;
			mValue = value;
		}

		/// <summary>
		/// Kind of formatting
		/// </summary>
		public FormatIdentify Identify
		{
			get
			{
				return mFormatIdentify;
			}
		}

		/// <summary>
		/// Target toolbar control
		/// </summary>
		public ContextualToolbarControlIdentify ControlIdentify
		{
			get
			{
				return mControlIdentify;
			}
		}

		/// <summary>
		/// Value to apply
		/// </summary>
		public object Value
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
			}
		}

		/// <summary>
		/// Kinds of toolbar formatting.
		/// </summary>
		public enum FormatIdentify
		{
			/// <summary>
			/// The numbers are given explicitly, so a stored or compared number keeps its meaning
			/// even if members are reordered; do not renumber existing entries.
			/// </summary>
			SetEnable = 0,
			SetVisible = 1,
			SetCheck = 2,
			SetValue = 3,
			/// <summary>
			/// The member name is spelled SetLable; code refers to it by that name.
			/// </summary>
			SetLable = 4,
			SetHideAll = 5,
			SetAllVisible = 6,
			// What the select tool sends its rapid toolbar toggle and the single-click tool its transfer button
			OTHERS = 7,
			Utility = 8,
		}
	}
}
