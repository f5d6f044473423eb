/*
 * Event data carrying a single string Value, null until set.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
	public class DisplayInfoEventArgs : EventArgs
	{
		public string Value;
	}
}
