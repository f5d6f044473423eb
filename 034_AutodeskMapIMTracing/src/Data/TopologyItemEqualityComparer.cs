using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Data
{
	/// <summary>
	/// An <see cref="IEqualityComparer{T}"/> for <see cref="ITopologyItem"/>s based on the <see cref="ITopologyItem.Id"/> of the items.
	/// </summary>
	public class TopologyItemEqualityComparer : IEqualityComparer<ITopologyItem>
	{
		private static TopologyItemEqualityComparer instance;

		/// <summary>
		/// Gets a <see cref="TopologyItemEqualityComparer"/> instance.
		/// </summary>
		public static TopologyItemEqualityComparer Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TopologyItemEqualityComparer();
				}
				return instance;
			}
		}

		private TopologyItemEqualityComparer()
		{
		}

		/// <summary>
		/// Compares Id only, so a node and its stop-feature form match here, unlike Node.Equals.
		/// Null arguments throw.
		/// </summary>
		public bool Equals(ITopologyItem x, ITopologyItem y)
		{
			return x.Id == y.Id;
		}

		public int GetHashCode(ITopologyItem obj)
		{
			return obj.Id.GetHashCode();
		}
	}
}
