/*
 * Carries the detail tab context to selection-change handlers; a null context is refused with
 * ArgumentNullException, and the value is read-only afterward.
 */
using System;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Provides arguments for the SelectionChanges event. </summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		[CLSCompliant(false)]
		public SelectionChangedEventArgs (IDetailTabContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			mContext = context;
		}

		[CLSCompliant(false)]
		public IDetailTabContext Context
		{
			get
			{
				return mContext;
			}
		}

		private IDetailTabContext mContext;
	}
}
