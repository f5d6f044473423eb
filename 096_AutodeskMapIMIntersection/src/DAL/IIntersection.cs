using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.DAL
{
	/// <summary>
	/// Provides access to intersection related database objects.
	/// </summary>
	public interface IIntersection
	{
		/// <summary>
		/// Runs the intersection; form must not be null.
		/// </summary>
		void DoIntersection([NotNull] IStatusDisplay form);
	}
}
