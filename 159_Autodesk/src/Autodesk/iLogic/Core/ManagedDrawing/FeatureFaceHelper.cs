/*
 * Resolves specific faces on part features for drawing calls. It turns a pattern index argument
 * into a single element number, takes a face from one pattern element or from the original
 * feature, and picks hole faces by identifier. Every failure is an ArgumentException built from a
 * resource message that includes the caller name given to the constructor. Element and face
 * indices are 1-based, like the Inventor collections they index. GetPatternFeatureIndexInteger's
 * result is intended as the elementIndexInt of GetFaceOnPattern, which passes faceIndexInt on to
 * GetFace.
 */
using iLogic;
using System;
using Inventor;
using Autodesk.iLogic.Types;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
	class FeatureFaceHelper
	{
		/// <summary>
		/// The caller name is inserted into every exception message this helper builds.
		/// </summary>
		internal FeatureFaceHelper (string callerName)
		{
			VisibleCallerName = callerName;
		}

		string VisibleCallerName { get; }

		internal int GetPatternFeatureIndexInteger (PatternFeatureIndexArgument elementIndex, object feature, string featureName)
		{
			// When no array is given, the single Index is used, and a missing Index becomes 0.
			// GetFaceOnPattern treats 0, like 1, as the original feature.
			if (elementIndex.Indices == null)
			    return elementIndex.Index ?? 0;
			var arrayIndices = elementIndex.Indices;
			if (arrayIndices.Length == 0)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.EmptyArrayInPatternFeatureIndexArgument,
			                                                VisibleCallerName));
			// A one-entry array is taken as the element number itself.
			if (arrayIndices.Length == 1)
			    return arrayIndices [0];
			// Two or more entries are read as column and row, and only the first two are used. The
			// column varies fastest: with XCount 4, indices [3, 2] give (2 - 1) * 4 + 3 = 7.
			if (feature is RectangularPatternFeature) {
				var patternDef = ((RectangularPatternFeature)feature).Definition;
				int columns = GetPatternCountValue (patternDef.XCount);
				int rows = GetPatternCountValue (patternDef.YCount);
				if (arrayIndices [0] > columns || arrayIndices [1] > rows)
				    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.IndicesForPatternAreTooLarge,
				                                                VisibleCallerName, arrayIndices [0], arrayIndices [1], featureName, columns, rows));
				return (arrayIndices [1] - 1) * columns + arrayIndices [0];
			}
			// Arrays of two or more entries on any feature other than a rectangular pattern are
			// rejected.
			throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.RectangularPatternRequiredForIndexArray,
			                                            VisibleCallerName, featureName));
		}

		internal Face GetFaceOnPattern (object feature, string featureName, int elementIndexInt, int faceIndexInt)
		{
			// PatternElements is read by property name, so any feature type that exposes it is
			// accepted.
			var patternElements = CadObjectUtil.GetPropertyValue (feature, "PatternElements") as FeaturePatternElements;
			if (patternElements == null)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.PatternOccurrencesNotFound,
			                                                VisibleCallerName, featureName));
			if (elementIndexInt > patternElements.Count)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.PatternIndexTooLarge,
			                                                VisibleCallerName, elementIndexInt, featureName));
			// Element numbers from 2 upward select a pattern element. Numbers of 1 or lower fall
			// through to the original feature.
			if (elementIndexInt > 1) { // a pattern occurrence
				var element = patternElements [elementIndexInt];
				return GetFace (element.Faces, faceIndexInt, GeometryIntentHelper.GetElementPathName (featureName, elementIndexInt));
			}
			// The original feature is taken as the first parent feature of the pattern definition.
			// If it is not a PartFeature, the face is reported as not found.
			var originFeature = (CadObjectUtil.GetPropertyValue (CadObjectUtil.GetPropertyValue (feature, "Definition"), "ParentFeatures") as ObjectCollection)[1];
			var pf = originFeature as PartFeature;
			if (pf != null) // the first "occurrence" - the original feature
				return GetFace (pf.Faces, faceIndexInt, pf.Name);
			throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.FaceNotFound,
			                                            VisibleCallerName, GeometryIntentHelper.GetEntityPathName (featureName, elementIndexInt, faceIndexInt)));
		}

		internal Face GetFaceFromHoleFaceIdentifier (object feature, string featureName, HoleFaceIdentifierEnum holeFaceIdentifier)
		{
			var hole = feature as HoleFeature;
			if (hole == null)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.NotAHoleFeature, VisibleCallerName, featureName));
			var faces = hole.Faces;
			if (faces == null || faces.Count == 0)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.FeatureHasNoFaces, VisibleCallerName, featureName));
			// The hole type and the side and end face collections are read once, because several
			// cases and their predicates use them.
			var holeType = hole.HoleType;
			var sideFaces = hole.SideFaces;
			var endFaces = hole.EndFaces;
			Face result = null;

			switch (holeFaceIdentifier) {
			case HoleFaceIdentifierEnum.Cylindrical:
				if (sideFaces == null || sideFaces.Count == 0)
				    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.MainCylindricalFaceNotFound,
				                                                VisibleCallerName, featureName));
				// The main cylindrical face is taken as the first side face.
				return sideFaces [1];
			case HoleFaceIdentifierEnum.CounterBore:
				// Counterbore faces exist only on counterbore and spot face holes. Any other hole
				// type breaks out to the final exception. The face is a cylinder that is neither a
				// side face nor an end face.
				if (holeType == HoleTypeEnum.kCounterBoreHole || holeType == HoleTypeEnum.kSpotFaceHole)
				    return GetFaceFromList (faces, holeFaceIdentifier, featureName, delegate (Face face) {
					return face.SurfaceType == SurfaceTypeEnum.kCylinderSurface && !IsInFaces (sideFaces, face) && !IsInFaces (endFaces, face);
				});
			    break;
			case HoleFaceIdentifierEnum.CounterBoreFlat:
				if (holeType == HoleTypeEnum.kCounterBoreHole || holeType == HoleTypeEnum.kSpotFaceHole)
				    return GetFaceFromList (faces, holeFaceIdentifier, featureName, delegate (Face face) {
					// The counterbore floor is the first plane that is not an end face.
					return face.SurfaceType == SurfaceTypeEnum.kPlaneSurface && !IsInFaces (endFaces, face);
				});
			    break;
			case HoleFaceIdentifierEnum.CounterSink:
				if (holeType == HoleTypeEnum.kCounterSinkHole)
				    return GetFaceFromList (faces, holeFaceIdentifier, featureName, delegate (Face face) {
					// The countersink face is searched as a cone surface.
					return face.SurfaceType == SurfaceTypeEnum.kConeSurface && !IsInFaces (endFaces, face);
				});
			    break;
			// The drill end is the first end face and is accepted only when it is planar.
			// Otherwise the method throws at the end.
			case HoleFaceIdentifierEnum.DrillEndSpotCenter:
				if (endFaces == null || endFaces.Count == 0)
				    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.EndDrillPointFacesNotFound,
				                                                VisibleCallerName, featureName));
				result = endFaces [1];
				if (result.SurfaceType == SurfaceTypeEnum.kPlaneSurface)
				    return result;
			    break;
			case HoleFaceIdentifierEnum.SpotDrillEndSpotCenter:
				if (endFaces == null || endFaces.Count == 0)
				    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.EndDrillPointFacesNotFound, VisibleCallerName, featureName));

				result = endFaces [1];
				// For the spot drill end, the first end face must be a torus.
				if (result.SurfaceType == SurfaceTypeEnum.kTorusSurface)
				    return result;
			    break;
			}
			// Reached by every case that breaks, and by any identifier the switch does not list.
			throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.CannotFindIdentifiedHoleFaceOnFeature,
			                                            VisibleCallerName, holeFaceIdentifier, featureName));
		}

		/// <summary>
		/// Faces are compared by reference. A null collection contains nothing, so the predicates
		/// above still accept the face.
		/// </summary>
		static bool IsInFaces (Faces faces, Face face)
		{
			if (faces == null)
			    return false;
			foreach (Face f in faces)
				if (f == face)
				    return true;
			return false;
		}

		/// <summary>
		/// Returns the first face in collection order that passes the predicate, or throws the same
		/// error as an unmatched switch case.
		/// </summary>
		Face GetFaceFromList (Faces faces, HoleFaceIdentifierEnum holeFaceIdentifier, string featureName, Predicate<Face> testFunc)
		{
			foreach (Face face in faces)
				if (testFunc (face))
				    return face;
			throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.CannotFindIdentifiedHoleFaceOnFeature,
			                                            VisibleCallerName, holeFaceIdentifier, featureName));
		}

		internal Face GetFace (Faces faces, int index, string featureName)
		{
			// Valid indices run from 1 to Count. With 6 faces, 0 and 7 are both rejected, each
			// with its own message.
			if (index <= 0)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.FaceIndexZeroOrNegative,
			                                                VisibleCallerName, featureName));
			if (index > faces.Count)
			    throw new ArgumentException (string.Format (Autodesk.iLogic.Core.Resources.DrawingExceptionMessages.FaceIndexTooLarge,
			                                                VisibleCallerName, index, faces.Count, featureName));
			return faces [index];
		}

		static int GetPatternCountValue (object paramObject)
		{
			var countDim = paramObject as Parameter;
			// Anything that is not a Parameter counts as 0, and then any positive index fails the
			// size check in GetPatternFeatureIndexInteger.
			return countDim == null ? 0 : (int)countDim._Value;
		}
	}
}
