using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Intersection.ResultSet
{
	/// <summary>
	/// Zugriff auf einen Perimeter.
	/// </summary>
	internal interface IIntersectionResultSet
	{
		/// <summary>
		/// FeatureClass hat Ausnahmefehler.
		/// </summary>
		bool HasException();

		/// <summary>
		/// The exception that was handled (HandledException, as opposed to NonHandledException).
		/// </summary>
		System.Exception GetHandledException();

		/// <summary>
		/// Ermittelt, ob das Ergebnis gespeichert werden kann.
		/// </summary>
		bool CanBeStored();

		/// <summary>
		/// Ermittelt die zu schreibenden Sachdaten.
		/// </summary>
		IResultAttribute GetAttribute();

		/// <summary>
		/// Ermittelt die zu schreibenden Geometrien.
		/// </summary>
		Geometry GetResultGeometry();
	}
}
