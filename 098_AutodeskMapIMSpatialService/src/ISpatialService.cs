using System;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// The interface of the spatial service.
	/// </summary>
	/// 
	/// <remarks>
	/// 
	/// Allows plug-ins to perform spatial services without having to take on the 
	/// dependencies of a specific spatial service provider.	
	/// 
	/// The default implementation of the spatial service is provided by the NullService class, which
	/// returns the argument geometries unchanged for most of the methods.
	/// 
	/// </remarks>
	public interface ISpatialService : IService, IDisposable
	{
		/// <summary>
		/// Get/set tolerance for spatial query methods.
		/// </summary>
		/// 
		///<remarks>
		/// Specifies the amount of offset to allow when determining the area of
		/// overlap or containment. Set this property to 0 for strict topology.
		/// </remarks>
		double SDOTolerance { get; set; }

        /// <summary>   
        /// Area      
        /// </summary>     
        double Area { get; }



        /// <summary>
        /// Handling of exceptions in OnAfterIntersection
        /// </summary>
        [CanBeNull]
        System.Exception HandledException { get; }

		/// <summary>
		/// Provides a response to exceptions caught in OnAfterIntersection.
		/// </summary>
		/// 
		/// <remarks>
		/// This method is exposed so that custom implementation of this service can gracefully
		/// handle various forms of exceptions without invoking the service routine that triggers those exceptions.
		/// The default response does nothing.
		/// </remarks>
		void OnAfterIntersection();

		/// <summary>
		/// Constructs a bufferpolygon from a geometry.
		/// </summary> 
		/// 
		/// <param name="geometry"></param>
		/// <param name="bufferZone"></param>
		/// 
		/// <exception cref="Autodesk.Map.IM.Exception.IndustryModelException"></exception>
		///			<ul>
		///				<li>If the argument geometry is null</li>
		/// </ul>	
		/// 
		/// <returns>
		/// BufferPolygon.
		///</returns>
		Geometry BufferPolygon(Geometry geometry, double bufferZone);

		/// <summary>
		/// Does a difference between a polygon and a secondary polygon.
		/// </summary> 
		/// 
		/// <param name="primPoly"></param>
		/// <param name="secPoly"></param>
		/// 
		/// <exception cref="Autodesk.Map.IM.Exception.IndustryModelException"></exception>
		///			<ul>
		///				<li>If the primary polygon or the secondary polygon is null</li>
		/// </ul>	
		Geometry DifferencePolygon(Polygon primPoly, Polygon secPoly);

        /// <summary>
        /// Does an intersection between a geometry and a secondary geometry.
        /// </summary> 
        /// 
        /// <param name="secGeom"></param>
        /// <param name="primGeom"></param>
        /// 
        /// <remarks>
        /// Intersects primPoly with secPoly and returns the polygon... The intersect returns classification of the secondary polygon with respect to the
        /// primary polygon or of the primary polygon with respect to the secondary
        /// polygon. (If the query window is used as the primary polygon, inside
        /// indicates that the polygon counts as part of the solution of the query
        /// geometry, and outside indicates that the polygon counts as part of the
        /// complement of the solution). 
        /// Note the following: The strings inside and outside can be either uppercase or lowercase. If everything works correctly each query only returns a single polygon. (If the classification of the input area were mixed in primary polygon, the
        /// result area of each smallest primary polygon could return inside by at least one secondary polygon.) 
        /// Tolerance specifies the amount of offset to allow when determining the area of overlap or containment.
        /// Set this property to 0 for strict topology.
        /// </remarks>
        /// 
        /// <exception cref="Autodesk.Map.IM.Exception.IndustryModelException"></exception>
        ///			<ul>
        ///				<li>If the primary or secondary geometry is null</li>
        /// </ul>	
        Geometry IntersectPolygon(Geometry primGeom, Geometry secGeom);

		/// <summary>
		/// 
		/// This method helps to obtain the union of the list of geometries
		/// 
		/// </summary>
		/// <param name="geomList">
		/// The list of geometries to be unioned. 
		/// <para> If all of the geometries fail, an exception will be thrown.</para>
		/// <para> If at least one of the geometries does not fail, an exception will be thrown</para>
		/// after retrieving all of the results or exceptions from the list of geometries.
		/// </param>
		Geometry UnionPolygon(List<Geometry> geomList);

	}
}
