using System;

using Autodesk.Map.IM.Graphic;
namespace Autodesk.Map.IM.CoordinateSystem.API
{
	/// <summary>
	/// Defines a transformation from one coordinate system to another.
	/// </summary>
	public interface ITransformation : IDisposable
	{
		#region Properties

		/// <summary>
		/// Gets the input (from) coordinate system.
		/// </summary>
		ICoordinateSystem From { get; }

		/// <summary>
		/// Gets the output (to) coordinate system.
		/// </summary>
		ICoordinateSystem To { get; }

		/// <summary>
		/// Gets a value indicating whether transformation is needed
		/// </summary>
		bool IsTransformationNeeded { get; }

		/// <summary>
		/// Gets a value indicating whether the coordinate systems are disposed, too, when the transformation is disposed
		/// </summary>
		bool AutoDispose { get; }

		/// <summary>
		/// Gets a value indicating whether the transfromation is already disposed
		/// </summary>
		bool Disposed { get;}

		#endregion

		#region Methods

		/// <summary>
		/// Transforms a <see cref="Coordinate" /> in the input coordinate system to a <see cref="Coordinate" /> in the output coordinate system.
		/// </summary>
		/// <param name="coordinateIn">The coordinate to transform.</param>
		/// <returns>Data type: <see cref="Coordinate" />. The transformed coordinate.</returns>
		Coordinate Transform( Coordinate coordinateIn );

		/// <summary>
		/// Transforms a vector geometry (Point, Polygon, MultiLineString, ...) from one coordinate system to another.
		/// </summary>
		/// <param name="geom">The geometry to transform.</param>
		/// <returns>Data type: <see cref="Autodesk.Map.IM.Graphic.Geometry" />. The transformed geometry.</returns>
		Geometry Transform( Geometry geom );

		/// <summary>
		/// Transforms a <see cref="LinePoint" /> in the input coordinate system to a <see cref="LinePoint" /> in the output coordinate system.
		/// </summary>
		/// <param name="linePoint">The <see cref="LinePoint" /> oject to transform.</param>
		/// <returns>Data type: <see cref="LinePoint" />. The transformed LinePoint object.</returns>
		LinePoint Transform( LinePoint linePoint );

		/// <summary>
		/// Transforms a <see cref="Point" /> in the input coordinate system to a <see cref="Point" /> in the output coordinate system.
		/// </summary>
		/// <param name="point">The <see cref="Point" /> object to transform.</param>
		/// <returns>Data type: <see cref="Point" />. The transformed point.</returns>
		Point Transform( Point point );

		/// <summary>
		/// Transforms a LineString in the input coordinate system to a LineString in the output coordinate system.
		/// </summary>
		/// <param name="lineString">The <see cref="LineString" />object to transform.</param>
		/// <returns>Data type: <see cref="Autodesk.Map.IM.Graphic.LineString" />. The transformed LineString object.</returns>
		LineString Transform( LineString lineString );

		/// <summary>
		/// Transforms a Polygon in the input coordinate system to a Polygon in the output coordinate system.
		/// </summary>
		/// <param name="polygon">The <see cref="Polygon" /> object to transform.</param>
		/// <returns>Data type: <see cref="Polygon" />. The transformed <see cref="Polygon" /> object.</returns>
		Polygon Transform( Polygon polygon );

		/// <summary>
		/// Transforms a <see cref="Collection" /> in the input coordinate system to a <see cref="Collection" /> in the output coordinate system.
		/// </summary>
		/// <param name="collection">The <see cref="Collection" /> object to transform.</param>
		/// <returns>Data type: <see cref="Collection" />. The transformed <see cref="Collection" /> object.</returns>
		Collection Transform( Collection collection );

		/// <summary>
		/// Transforms a <see cref="MultiPoint" /> in the input coordinate system to a <see cref="MultiPoint" /> in the output coordinate system.
		/// </summary>
		/// <param name="multiPoint">A MultiPoint object to transform.</param>
		/// <returns>Data type: <see cref="MultiPoint" />. The transformed <see cref="MultiPoint" /> object.</returns>
		MultiPoint Transform( MultiPoint multiPoint );

		/// <summary>
		/// Transforms a <see cref="MultiLineString" /> in the input coordinate system to a <see cref="MultiLineString" /> in the output coordinate system.
		/// </summary>
		/// <param name="multiLineString">The <see cref="MultiLineString" /> object to transform.</param>
		/// <returns>Data type: <see cref="MultiLineString" />. The transformed <see cref="MultiLineString" /> object.</returns>
		MultiLineString Transform( MultiLineString multiLineString );

		/// <summary>
		/// Transforms a <see cref="MultiPolygon" /> in the input coordinate system to a <see cref="MultiPolygon" /> in the output coordinate system.
		/// </summary>
		/// <param name="multiPolygon">The <see cref="MultiPolygon" /> object to transform.</param>
		/// <returns>Data type: <see cref="MultiPolygon" />. The transformed <see cref="MultiPolygon" /> object.</returns>
		MultiPolygon Transform( MultiPolygon multiPolygon );

		#endregion
	}
}
