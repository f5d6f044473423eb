using System;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// NULL spatial service class 
	/// </summary>
	public class NullService : ISpatialService
	{
		#region ISpatialService Members

		/// <summary>   
		/// Area; returns 0.0 for a NULL service
		/// </summary>     
		public double Area
		{
			// Fixed at zero, independent of any operation performed.
			get { return 0.0; }
		}

		/// <summary>
		/// Handling of exceptions in OnAfterIntersection(); returns 'null' for a NULL service 
		/// </summary>
		public System.Exception HandledException
		{
			// Stays null because OnAfterIntersection here catches nothing.
			get { return null; }
		}

		/// <summary>
		/// Get/set tolerance; gets 0.0005, sets nothing for a NULL service
		/// </summary>
		/// 
		///<remarks>
		/// Specifies the amount of offset to allow when determining the area of
		/// overlap or containment. Set this property to 0 for strict topology.
		/// </remarks>
		public double SDOTolerance
		{
			// The setter discards its value, so a caller setting 0 for strict topology still reads
			// back 0.0005.
			get { return 0.0005; }
			set { }
		}

		/// <summary>
		/// Constructs a bufferpolygon from a geometry; returns the initial geometry for a NULL service
		/// </summary>
		/// <param name="geometry"></param>
		/// <param name="bufferZone"></param>
		public Geometry BufferPolygon(Geometry geometry, double bufferZone)
		{
			// The same instance comes back unbuffered, and bufferZone is ignored, so a zero or
			// negative zone gives the same result as a positive one.
			return geometry;
		}

		/// <summary>
		/// Does a difference between a polygon and a secondary polygon; returns the primary polygon for a NULL service
		/// </summary>
		/// <param name="primPoly"></param>
		/// <param name="secPoly"></param>
		public Geometry DifferencePolygon(Polygon primPoly, Polygon secPoly)
		{
			// secPoly is ignored, so the result is the primary polygon instance itself, even when
			// the two overlap completely.
			return primPoly;
		}

		/// <summary>
		/// Does an intersection between a geometry and a secondary geometry; returns the primary geometry for a NULL service 
		/// </summary>
		/// <param name="primGeom"></param>
		/// <param name="secGeom"></param>
		public Geometry IntersectPolygon(Geometry primGeom, Geometry secGeom)
		{
			// secGeom is ignored, so disjoint inputs still yield the primary geometry rather than
			// an empty result.
			return primGeom;
		}

		/// <summary>
		/// Union of a list of geometries; returns an empty polygon for a NULL service. 
		/// </summary>
		/// <param name="geomList">
		/// The geometries to be unioned. 
		/// </param>
		/// <returns>An empty polygon</returns>
		public Geometry UnionPolygon(List<Geometry> geomList)
		{
			// Always a new empty polygon, whatever the list holds, including null, empty or
			// duplicate entries; callers never receive one of their own geometries back.
			return new Polygon();
		}

		/// <summary>
		/// Provides a response to exceptions caught in OnAfterIntersection; does nothing for a NULL service.
		/// </summary>
		/// <remarks>
		/// This method is exposed so that custom implementation of this service can gracefully
		/// handle various forms of exceptions without invoking the service routine that triggers those exceptions.
		/// The default response does nothing.
		/// </remarks>
		public void OnAfterIntersection()
		{
		}


		/// <summary>
		/// Dispose does nothing for a NULL service.
		/// </summary>
		public void Dispose()
		{
		}


		#endregion

		#region IService Members

		/// <summary>
		/// RegisterRequiredServices does nothing for a NULL service.
		/// </summary>
		public void RegisterRequiredServices()
		{
		}

		/// <summary>
		/// Indicates whether the NULL service is compatible with a service. 
		/// </summary>
		/// <param name="service"></param>
		/// <returns>false for a NULL service</returns>
		public bool IsCompatible(IService service)
		{
			// Reporting no compatibility with any service, including another NullService.
			return false;
		}

		#endregion
	}

}
