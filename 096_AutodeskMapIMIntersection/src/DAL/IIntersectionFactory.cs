using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Intersection.DAL
{
	/// <summary>
	/// Interface for instantiating IIntersection interfaces.
	/// </summary>
	internal interface IIntersectionFactory
	{
		/// <summary>
		/// Instantiates an IIntersection interface.
		/// </summary>
		/// <param name="document">Active MBA document.</param>
		/// <param name="intersection">Responsible instance of <see cref="Data.Intersection"/>.</param>
		/// <returns>IIntersection.</returns>
		IIntersection CreateIntersection(Document document, Data.Intersection intersection, Job currentJob);
	}
}
