/*
 * Counts the drawing curves in a view that come from one named entity of a component occurrence.
 * Three strategies run in order, and each runs only when the ones before found nothing. The first
 * is the view's direct lookup for the entity. The second scans every curve in the view, matching
 * source entity identity and name. The third scans every curve with
 * AdoptUtil.IsDrawingCurveCreatedBy, matching occurrence and name only. Curves are gathered in a
 * list, but only their count is returned.
 */
using System;
using System.Collections.Generic;

using iLogic;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
	class DrawingCurvesFinder
	{
		/// <summary>
		/// Returns the drawing curve count of the given entity on the component occurrence.
		/// </summary>
		internal static int GetDrawingCurvesCountInView (object entity, string entityName, DrawingView view, ComponentOccurrence compOcc)
		{
			var arrCurves = new List<DrawingCurve> ();

			// A failing direct lookup is treated like an empty one, so the scans still run. The
			// enumerator is indexed from 1 to Count.
			try {
				DrawingCurvesEnumerator drawingCurves = view.get_DrawingCurves (entity);
				if (drawingCurves != null)
					for (int i = 1; i <= drawingCurves.Count; i++)
						arrCurves.Add (drawingCurves [i]);
			} catch {
				// ignore exceptions to manage or find entities
			}

			if (arrCurves.Count == 0) // if get_DrawingCurves() didn't find anything
				FindEntityCurves (arrCurves, entity, entityName, view, compOcc);
			if (arrCurves.Count == 0) {
				arrCurves.Clear ();
				FindEntityCurvesYA (arrCurves, entityName, view, compOcc);
			}

			return arrCurves.Count;
		}

		static void FindEntityCurves (List<DrawingCurve> arrCurves, object entity, string entityName, DrawingView view, ComponentOccurrence compOcc)
		{
			// Passing Type.Missing leaves out the optional argument, which asks for every curve in
			// the view.
			DrawingCurvesEnumerator allCurves = view.get_DrawingCurves (Type.Missing);
			CadObjectUtil.GetObjectType (entity);
			object entityNativeObject = CadObjectUtil.GetNativeObject (entity);
			Document document = GetModelPartForView (view);
			ComponentOccurrence ownerCompOcc = null;
			// An entity with no native object is handled only in part document views, where it is
			// taken to belong directly to compOcc. In other documents this strategy adds nothing.
			if (entityNativeObject == null) {
				if (document.DocumentType == DocumentTypeEnum.kPartDocumentObject) {
					ownerCompOcc = compOcc;
					entityNativeObject = entity;
				} else
					return;
			}

			foreach (DrawingCurve dc in allCurves) {
				object modelGeometry = dc.ModelGeometry;
				if (modelGeometry == null)
				    continue;
				ComponentOccurrence owner;
				// In the part case every curve's owner is compOcc itself, so the occurrence test
				// always passes.
				if (ownerCompOcc != null)
				    owner = ownerCompOcc;
				else {
					// Otherwise the owner is read through the ContainingOccurrence property, and
					// curves without one are skipped.
					owner = CadObjectUtil.GetPropertyValue (modelGeometry, "ContainingOccurrence") as ComponentOccurrence;
					if (owner == null)
					    continue;
				}
				if (owner != compOcc)
				    continue;
				object dcEntity;
				if (ownerCompOcc != null)
				    dcEntity = modelGeometry;
				else
				    dcEntity = AdoptUtil.FindSourceObject (modelGeometry);
				// A curve is kept only when its source entity is the same object as the target and
				// also carries entityName.
				if (dcEntity != null && dcEntity == entityNativeObject) {
					string name = AdoptUtil.GetEntityName (dcEntity);
					if (!string.IsNullOrEmpty (name) && string.Equals (name, entityName, StringComparison.OrdinalIgnoreCase))
						arrCurves.Add (dc);
				}
			}
		}

		/// <summary>
		/// Matches by occurrence and name alone, without checking the entity object.
		/// </summary>
		static void FindEntityCurvesYA (List<DrawingCurve> arrCurves, string entityName, DrawingView view, ComponentOccurrence compOcc)
		{
			var allCurves = view.get_DrawingCurves (Type.Missing);
			foreach (DrawingCurve dc in allCurves)
				if (AdoptUtil.IsDrawingCurveCreatedBy (dc, compOcc, entityName))
					arrCurves.Add (dc);
		}

		static Document GetModelPartForView (DrawingView view)
		{
			return view.ReferencedDocumentDescriptor.ReferencedDocument as Document;
		}
	}
}
