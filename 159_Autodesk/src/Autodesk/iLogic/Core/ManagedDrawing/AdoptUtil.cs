/*
 * Maps an Inventor edge, face or vertex, whether proxy or native, to the source entity that holds
 * its stored name, and reads that name. FindSourceObject returns null when nothing maps, and
 * GetSourceObject throws instead. IsDrawingCurveCreatedBy uses GetEntityName to test a drawing
 * curve's model geometry against an occurrence and a name. The one-argument GetEntityName accepts
 * only names from entity name storage, while the two-argument overload falls back to the work
 * feature name.
 */
using System;

using Inventor;
using EntityName = iLogic.EntityNameStorage;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
	class AdoptUtil
	{
		// return only the entity that stored the name: Edge, Face or Vertex
		public static object FindSourceObject (object inventorObject)
		{
			// Null input gives null, and so does any object that is none of the six handled types.
			if (inventorObject == null)
			    return null;
			// The casts are tried in a fixed order, and the first that succeeds supplies the
			// result. Every GetSource call passes true.
			var edgeProxy = inventorObject as EdgeProxy;
			if (edgeProxy != null)
			    return edgeProxy.GetSourceEdge (true);
			var edge = inventorObject as Edge;
			if (edge != null)
			    return edge.GetSourceEdge (true);
			var faceProxy = inventorObject as FaceProxy;
			if (faceProxy != null)
			    return faceProxy.GetSourceFace (true);
			var face = inventorObject as Face;
			if (face != null)
			    return face.GetSourceFace (true);
			var vertexProxy = inventorObject as VertexProxy;
			if (vertexProxy != null)
			    return vertexProxy.GetSourceVertex (true);
			var vertex = inventorObject as Vertex;
			if (vertex != null)
			    return vertex.GetSourceVertex (true);
			return null;
		}

		/// <summary>
		/// Strict form of FindSourceObject, used where a missing source entity must stop the
		/// caller.
		/// </summary>
		public static object GetSourceObject (object inventorObject)
		{
			var result = FindSourceObject (inventorObject);
			if (result == null)
			    throw new UnsupportedDrawingEntityException ("Resources.CannotGetSourceEntity");
			return result;
		}

		/// <summary> returns true if the drawing curve's source entity name in component occurrence is the searched name </summary>
		public static bool IsDrawingCurveCreatedBy (DrawingCurve dc, ComponentOccurrence compOcc, string entityName)
		{
			var modelGeometry = dc.ModelGeometry;
			if (modelGeometry == null)
			    return false;
			// Only edge and face proxies can match, so native edges and all other geometry give
			// false. The occurrence is compared with !=.
			if (modelGeometry is EdgeProxy) {
				var edgeProxy = modelGeometry as EdgeProxy;
				if (edgeProxy.ContainingOccurrence != compOcc)
				    return false;
				var edge = edgeProxy.NativeObject;
				if (string.Equals (GetEntityName (edge), entityName, StringComparison.OrdinalIgnoreCase)) // found on the edge itself
				    return true;
				// An edge also matches when any face bordering it carries the name, so a curve on
				// the boundary of a named face counts.
				foreach (object faceObj in edge.Faces) // search the faces of the edge
					if (string.Equals (GetEntityName (faceObj), entityName, StringComparison.OrdinalIgnoreCase))
					    return true;
				return false;
			}
			if (modelGeometry is FaceProxy) {
				var faceProxy = modelGeometry as FaceProxy;
				if (faceProxy.ContainingOccurrence != compOcc)
				    return false;
				return string.Equals (GetEntityName (faceProxy.NativeObject), entityName, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		/// <summary>
		/// Returns null when the name came only from the work feature fallback.
		/// </summary>
		internal static string GetEntityName (object inventorObject)
		{
			bool hasiLogicName;
			string name = GetEntityName (inventorObject, out hasiLogicName);
			return hasiLogicName ? name : null;
		}

		/// <summary>
		/// As opposed to CadObjectUtil.GetEntityName (), also returns workfeature English names.
		/// </summary>
		internal static string GetEntityName (object inventorObject, out bool hasiLogicName)
		{
			hasiLogicName = false;
			string name = EntityName.EntityNameUtil.GetEntityName (inventorObject);
			// An empty stored name counts as no name and falls through to the work feature lookup.
			if (!string.IsNullOrEmpty (name)) {
				hasiLogicName = true;
				return name;
			}
			return WorkFeatureTranslator.GetName1033 (inventorObject);
		}
	}
}
