/*
 * Event data giving a web Page and a Stream, both null until set.
 */
using System;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Events
{
	public class PostRenderEventArgs : EventArgs
	{
		public Stream Stream;
		public Page Page;

		public PostRenderEventArgs ()
		{
		}
	}
}
