/*
 * Links a topology item to the TracingItem it was reached from; both are set only in the
 * constructor.
 */
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	internal class TracingItem
	{
		private ITopologyItem item;
		private TracingItem parent;

		public TracingItem(ITopologyItem item, TracingItem parent)
		{
	        this.item = item;
			this.parent = parent;
		}

		public ITopologyItem Item => item;

		public TracingItem Parent => parent;
    }
}
