/*
 * Cancelable event arguments that carry the values from before and after a selection change, with
 * Cancel preset by the constructor; the two values are reachable only through private properties.
 */
using System.ComponentModel;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// Summary description for SelectEventArgs.
	/// </summary>
	public class SelectEventArgs : CancelEventArgs
	{
		object beforeChange;
		object afterChange;

		private object BeforeChange
		{
			get { return beforeChange; }
			set { beforeChange = value; }
		}

		private object AfterChange
		{
			get { return afterChange; }
			set { afterChange = value; }
		}

		public SelectEventArgs( object before, object after, bool tocancel )
		{
			beforeChange = before;
			afterChange = after;
			Cancel = tocancel;
		}
	}
}
