/*
 * Event data carrying a web Page in a public field, null until set.
 */
using System;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Events
{
	public class PreRenderEventArgs : EventArgs
	{
		public Page Page;

		public PreRenderEventArgs ()
		{
		}
	}
}
