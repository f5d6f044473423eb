/*
 * Fallback factory that builds a DefaultIntersection; IntersectionFactoryService.GetFactory
 * returns a new one when no factory is registered for the connection's database type.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Intersection.DAL
{
	/// <summary>
	/// Default implementation of a IIntersectionFactory factory.
	/// </summary>
	internal class DefaultIntersectionFactory : IIntersectionFactory
	{
		public IIntersection CreateIntersection(Document document, Data.Intersection intersection, Job currentJob)
		{
			return new DefaultIntersection(document, intersection, currentJob);
		}
	}
}
