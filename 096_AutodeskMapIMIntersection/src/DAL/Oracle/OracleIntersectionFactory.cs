/*
 * Oracle factory that registers itself at plug-in init so Oracle connections get an
 * OracleIntersection.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.DAL.Oracle
{
	public class OracleIntersectionFactory : IIntersectionFactory
	{
		[UsedImplicitly, PlugInInit]
		protected void Register()
		{
			// Registering "Oracle" twice throws InvalidOperationException from the service.
			IntersectionFactoryService.Instance.Register("Oracle", this);
		}

		public IIntersection CreateIntersection(Document document, Data.Intersection intersection, Job currentJob)
		{
			return new OracleIntersection(document, intersection, currentJob);
		}
	}
}
