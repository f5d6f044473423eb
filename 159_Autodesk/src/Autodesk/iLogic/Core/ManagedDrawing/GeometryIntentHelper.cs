/*
 * Finds a model entity in the model referenced by a drawing view and turns it into a
 * GeometryIntent on that view's sheet. The entity is found either by its entity name or by a
 * feature plus an optional pattern element and a face index. GetGeometryIntent is the entry point.
 * It first resolves the entity, which records the containing occurrence in _compOcc and, in
 * feature mode, a path text in _EntityName. GetEntityIntentInView then maps the entity to a hidden
 * centermark, a hidden centerline or a drawing curve. Curve lookup tries the view's direct query
 * first, then two full scans of the view's curves that read _compOcc and _EntityName, so the
 * entity must be resolved before any curve is looked up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    // Helper class for building geometry intents on drawing views from model entities or feature faces.
    internal class GeometryIntentHelper
    {
        private readonly InventorServer _invServer;
        private readonly ComponentArgument _Part;

        /// <summary>
        /// In name mode this holds the constructor argument. In feature mode it is null until
        /// GetGeometryIntent fills it with the text from GetEntityPathName, which both the error
        /// messages and the curve scans compare against.
        /// </summary>
        private string _EntityName;
        private readonly bool _useFeatureName;
        private readonly string _featureName;
        private readonly PatternFeatureIndexArgument _elementIndex;
        private readonly FaceIndexArgument _faceIndex;

        /// <summary>
        /// A value of zero is passed on to CreateGeometryIntent as null rather than as an intent.
        /// </summary>
        private readonly PointIntentEnum _IntentValue;

        /// <summary>
        /// Sheet-space point, used only to choose between several matching curves. When it is null,
        /// curves are matched by model geometry instead.
        /// </summary>
        private readonly Point2d _ClosestPoint;

        /// <summary>
        /// Occurrence that contains the resolved entity, or null when the part argument is the
        /// containing assembly. The two lookup methods write it, and both curve scans read it.
        /// </summary>
        private ComponentOccurrence _compOcc;

        /// <summary>
        /// Name mode: the entity is looked up directly by entityName, and _useFeatureName stays
        /// false.
        /// </summary>
        internal GeometryIntentHelper(
            InventorServer server,
            string callerName,
            ComponentArgument part,
            string entityName,
            PointIntentEnum intent,
            Point2d closestPoint)
            : this(server, callerName, part, intent, closestPoint)
        {
            _EntityName = entityName;
            _IntentValue = intent;
        }

        /// <summary>
        /// Feature mode: the entity is a face taken from a named feature, optionally from one
        /// element of a pattern.
        /// </summary>
        internal GeometryIntentHelper(
            InventorServer server,
            string callerName,
            ComponentArgument part,
            string featureName,
            PatternFeatureIndexArgument elementIndex,
            FaceIndexArgument faceIndex,
            PointIntentEnum intent,
            Point2d closestPoint)
            : this(server, callerName, part, intent, closestPoint)
        {
            _EntityName = null;

            _useFeatureName = true;
            _featureName = featureName;
            _elementIndex = elementIndex;
            _faceIndex = faceIndex;
        }

        private GeometryIntentHelper(InventorServer server, string callerName, ComponentArgument part, PointIntentEnum intent, Point2d closestPoint)
        {
            _invServer = server;
            VisibleCallerName = callerName;
            _Part = part;

            _IntentValue = intent;

            _ClosestPoint = closestPoint;

        }

        private string VisibleCallerName { get; }

        /// <summary>
        /// Throws InventorHostException when the entity can't be resolved or no drawing curve
        /// matches it. The no-curves message names the part only when its display name is not
        /// empty.
        /// </summary>
        internal GeometryIntent GetGeometryIntent(DrawingView view, string parameterName, bool mayReturnCenterMark, ref Centermark outCM)
        {

            GeometryIntent tf;
            NativeObjectSearchScope scope = new NativeObjectSearchScope(view);
            Sheet sheet = (Sheet)view.Parent;
            string partName = ComponentArgument.GetDisplayName(_Part);

            object pEntity;

            // if we don't have a feature name, we need to find a matching drawing curve that was created by the entity name directly
            if (!_useFeatureName)
            {
                pEntity = getEntityProxyFromPart(view, _Part, _EntityName, true, scope);
            }
            else
            {
                // if we have a feature name, we need to locate the feature on the part and then find
                // a matching drawing curve created by the face on the matching feature.
                pEntity = GetFeatureFaceFromPart(view, _Part, _featureName, _elementIndex, _faceIndex, scope);
                // set the entity name for downstream error messages
                _EntityName = GetEntityPathName(_featureName, _elementIndex, _faceIndex);
            }

            if (pEntity == null)
            {
                throw new InventorHostException(string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.CouldNotGetEntity0from1, _EntityName, parameterName));
            }

            try
            {
                tf = GetEntityIntentInView(pEntity,
                                           ((_IntentValue != 0) ? _IntentValue : (object)null),
                                           _ClosestPoint,
                                           view);
            }
            catch (NoDrawingCurvesException nd)
            {
                string msg;
                if (string.IsNullOrEmpty(partName))
                {
                    msg = string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.NoDrawingCurvesFoundForEntity0, VisibleCallerName, _EntityName, view.Name);
                }
                else
                {
                    msg = string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.Part0NoDrawingCurvesFoundForEntity1,
                        new object[] { VisibleCallerName, _EntityName, partName, view.Name });
                }

                throw new InventorHostException(IvErrorManager.GetErrorString(msg, nd));
            }



            return tf;
        }

        private Document GetModelPartForView(DrawingView view)
        {
            return view.ReferencedDocumentDescriptor.ReferencedDocument as Document;
        }

        /// <summary>
        /// Appends to arrCurves every view curve whose model geometry meets three tests: it lies in
        /// the same occurrence as _compOcc, it maps back to the same source object as the entity's
        /// native object, and its entity name equals _EntityName ignoring case.
        /// </summary>
        private void FindEntityCurves(object pEntity, DrawingView pView, List<DrawingCurve> arrCurves)
        {
            DrawingCurvesEnumerator curves = pView.get_DrawingCurves(Type.Missing);
            {
                object pTypeObj;
                ObjectTypeEnum enumType;
                enumType = CadObjectUtil.GetObjectType(pEntity);
                pTypeObj = CadObjectUtil.GetNativeObject(pEntity);
                Document modelDoc = GetModelPartForView(pView);
                ComponentOccurrence activeReferenceOccurrence = null;
                // An entity with no native object is matched only in an assembly view. There, the
                // entity itself becomes the comparison target and every curve is treated as
                // belonging to _compOcc. In a part view the scan ends with nothing added.
                if (pTypeObj == null)
                {
                    if (modelDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                    {
                        activeReferenceOccurrence = _compOcc;
                        pTypeObj = pEntity;
                    }
                    else
                    {
                        return;
                    }
                }

                foreach (DrawingCurve iCurve in curves)
                {
                    object iGeometry = iCurve.ModelGeometry;
                    if (iGeometry != null)
                    {
                        ComponentOccurrence occ;
                        if (activeReferenceOccurrence != null)
                        {
                            occ = activeReferenceOccurrence;
                        }
                        else
                        {
                            // In the normal path, curves whose geometry reports no containing
                            // occurrence are skipped.
                            occ = CadObjectUtil.GetPropertyValue(iGeometry, "ContainingOccurrence") as ComponentOccurrence;
                            if (occ == null)
                            {
                                continue;
                            }
                        }

                        // Occurrences are compared as object references, not by name.
                        if (occ == _compOcc)
                        {
                            object pReferenceNativeObj = null;
                            if (activeReferenceOccurrence != null)
                            {
                                // With a forced occurrence the curve's geometry is compared as is.
                                // Otherwise AdoptUtil first maps it back to its source object.
                                pReferenceNativeObj = iGeometry;
                            }
                            else
                            {
                                pReferenceNativeObj = AdoptUtil.FindSourceObject(iGeometry);
                            }

                            if (pReferenceNativeObj != null)
                            {
                                if (pReferenceNativeObj == pTypeObj)
                                {
                                    string name = AdoptUtil.GetEntityName(pReferenceNativeObj);
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        if (string.Equals(name, _EntityName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            arrCurves.Add(iCurve);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Last scan: keeps each curve that AdoptUtil reports as created by _EntityName within
        /// _compOcc.
        /// </summary>
        private void FindEntityCurvesYA(object pEntity, DrawingView pView, List<DrawingCurve> arrCurves)
        {
            DrawingCurvesEnumerator curves = pView.get_DrawingCurves(Type.Missing);
            {
                foreach (DrawingCurve iCurve in curves)
                {
                    bool createdBy = AdoptUtil.IsDrawingCurveCreatedBy(iCurve, _compOcc, _EntityName);
                    if (createdBy)
                    {
                        arrCurves.Add(iCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies by the object type reported through CadObjectUtil rather than by .NET
        /// interface type.
        /// </summary>
        internal static bool IsNativeWorkFeature(object pEntity)
        {
            ObjectTypeEnum enOType = CadObjectUtil.GetObjectType(pEntity);
            switch (enOType)
            {
                case ObjectTypeEnum.kWorkPlaneObject:
                case ObjectTypeEnum.kWorkAxisObject:
                case ObjectTypeEnum.kWorkPointObject:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the .NET interfaces for work point, work axis and work plane.
        /// </summary>
        internal static bool IsWorkFeatureOrProxy(object pEntity)
        {
            if (pEntity is WorkPoint || pEntity is WorkAxis || pEntity is WorkPlane)
                return true;
            return false;
        }

        /// <summary>
        /// Tests only the proxy interfaces of the three work feature kinds.
        /// </summary>
        internal static bool IsWorkFeatureProxy(object pEntity)
        {
            if (pEntity is WorkPointProxy || pEntity is WorkAxisProxy || pEntity is WorkPlaneProxy)
                return true;
            return false;
        }

        /// <summary>
        /// Adds a centermark for the work feature and hides it only when the sheet's centermark
        /// count grew. A newly created centermark therefore stays invisible yet still usable for a
        /// geometry intent.
        /// </summary>
        private Centermark ConvertWorkFeatureToCentermark(Sheet sheet, DrawingView view, object wf, object style, object layer)
        {
            int countBeforeAdd = sheet.Centermarks.Count;
            Centermark cm = sheet.Centermarks.AddByWorkFeature(wf, view, style, layer);
            int countAfterAdd = sheet.Centermarks.Count;

            if (countBeforeAdd != countAfterAdd)
            {
                cm.Visible = false;
            }
            return cm;
        }

        /// <summary>
        /// Same count check as the centermark version, applied to the sheet's centerlines.
        /// </summary>
        private Centerline ConvertWorkFeatureToCenterline(Sheet sheet, DrawingView view, object wf, object style, object layer)
        {
            int countBeforeAdd = sheet.Centerlines.Count;
            Centerline cl = sheet.Centerlines.AddByWorkFeature(wf, view, style, layer);
            int countAfterAdd = sheet.Centerlines.Count;

            if (countBeforeAdd != countAfterAdd)
            {
                cl.Visible = false;
            }
            return cl;
        }

        /// <summary>
        /// Tries the options in this order: a centermark for work points and axes, a centerline for
        /// work planes and axes, and finally the drawing curves of the entity. Throws
        /// NoDrawingCurvesException when no curve is found.
        /// </summary>
        private GeometryIntent GetEntityIntentInView(
            object pEntity,
            object intentValue,
            Point2d closestPoint2d,
            DrawingView pView)
        {
            Sheet sheet = (Sheet)pView.Parent;

            // Any exception from adding the centermark is swallowed, and the code moves on to the
            // next option.
            if (pEntity is WorkPoint || pEntity is WorkAxis)
            {
                Centermark cm = null;
                try
                {
                    cm = ConvertWorkFeatureToCentermark(sheet, pView, pEntity, Type.Missing, Type.Missing);
                }
                catch
                {
                    cm = null;
                }
                if (cm != null)
                {
                    return sheet.CreateGeometryIntent(cm, cm.Position);
                }
            }

            // A work axis whose centermark attempt failed also reaches this branch and tries a
            // centerline.
            if (pEntity is WorkPlane || pEntity is WorkAxis)
            {
                Centerline cln = null;
                try
                {
                    cln = ConvertWorkFeatureToCenterline(sheet, pView, pEntity, Type.Missing, Type.Missing);
                }
                catch
                {
                    cln = null;
                }

                if (cln != null)
                {
                    return sheet.CreateGeometryIntent(cln, Type.Missing);
                }
            }

            List<DrawingCurve> arrCurves = new List<DrawingCurve>();
            try
            {
                // wrap it in a try catch as the call below can fail...
                DrawingCurvesEnumerator curves = pView.get_DrawingCurves(pEntity);
                if (curves != null)
                {
                    // The enumerator is indexed from 1, so the loop runs from 1 to Count
                    // inclusive.
                    for (int i = 1; i <= curves.Count; i++)
                    {
                        arrCurves.Add(curves[i]);
                    }
                }
            }
            catch { }
            // Each fallback scan runs only while the list is still empty.
            if (arrCurves.Count == 0)
            {
                FindEntityCurves(pEntity, pView, arrCurves);
            }

            if (arrCurves.Count == 0)
            {
                arrCurves.Clear();
                FindEntityCurvesYA(pEntity, pView, arrCurves);
            }

            if (arrCurves.Count == 0)
            {
                // GetGeometryIntent catches this and reports it with the caller, entity, part and
                // view names.
                throw new NoDrawingCurvesException();
            }

            DrawingCurve iCurve;
            // A single curve is used directly. With several, the closest point or the model
            // geometry decides.
            if (arrCurves.Count == 1)
            {
                iCurve = arrCurves.ToArray()[0];
            }
            else
            {
                iCurve = GetDrawingCurveForProxy(sheet, pView, arrCurves, pEntity, closestPoint2d);
            }

            GeometryIntent pGeometryIntent = sheet.CreateGeometryIntent(iCurve, intentValue);
            return pGeometryIntent;

        }

        /// <summary>
        /// Prefers the curve whose ModelGeometry is the same object as proxy, then falls back to
        /// the first curve. Throws only when the list is empty.
        /// </summary>
        private DrawingCurve GetDrawingCurveForProxy(Sheet sheet, DrawingView view, List<DrawingCurve> curves, object proxy)
        {
            foreach (DrawingCurve iCurve in curves)
            {
                object pModelGeom = iCurve.ModelGeometry;
                if (pModelGeom == proxy)
                {
                    return iCurve;
                }
            }

            if (curves.Count > 0)
            {
                return curves.ToArray()[0];
            }

            throw new InventorHostException(DrawingExceptionMessages.NoAppropriateDrawingCurveWasFoundForGivenGeometry);
        }

        /// <summary>
        /// Maps the closest point and each curve's range-box midpoint into view space and picks the
        /// nearest curve. Example: midpoints (1,1) and (5,1) with a point at (4.5,1), and view
        /// space equal to sheet space, give distances 3.5 and 0.5, so the second curve is chosen.
        /// </summary>
        private DrawingCurve GetDrawingCurveForProxy(Sheet sheet, DrawingView view, List<DrawingCurve> curves, object proxy, Point2d closestPoint)
        {
            int iIndex = curves.Count;
            if (iIndex == 1)
            {
                return curves.ToArray()[0];
            }

            // logic for many curves found:
            if (closestPoint == null)
            {
                return GetDrawingCurveForProxy(sheet, view, curves, proxy);
            }

            else
            {
                Point2d point = closestPoint;
                Point2d point2 = view.SheetToDrawingViewSpace(point);

                int out_index = -1;
                double minDistance = 0.0;
                for (int i = 0; i < iIndex; i++)
                {
                    Box2d rangeBox2d = curves.ToArray()[i].Evaluator2D.RangeBox;
                    Point2d point3 = _invServer.TransientGeometry.CreatePoint2d((rangeBox2d.MaxPoint.X + rangeBox2d.MinPoint.X) / 2.0, (rangeBox2d.MaxPoint.Y + rangeBox2d.MinPoint.Y) / 2.0);
                    Point2d point4 = view.SheetToDrawingViewSpace(point3);
                    double distance = point4.DistanceTo(point2);
                    // The strict comparison means that on equal distances the earlier curve wins.
                    if (out_index == -1 || distance < minDistance)
                    {
                        minDistance = distance;
                        out_index = i;
                    }
                }

                if (out_index >= 0)
                {
                    return curves.ToArray()[out_index];
                }
            }

            throw new InventorHostException(DrawingExceptionMessages.NoAppropriateDrawingCurveWasFoundForGivenGeometry);
        }


        /// <summary>
        /// Searches the view's referenced document, passing along whether the view shows a flat
        /// pattern, then stores the entity's containing occurrence in _compOcc.
        /// </summary>
        private object getEntityProxyFromPart(DrawingView view, ComponentArgument part, string entityName,
           bool usethrow, NativeObjectSearchScope scope)
        {
            object pEntity = CadAssemblyUtil.FindComponentEntity(((Document)view.ReferencedDocumentDescriptor.ReferencedDocument), view.IsFlatPatternView,
                        part,
                        entityName, VisibleCallerName);

            if (ComponentArgument.IsContainingAssembly(part))
            {
                _compOcc = null;
            }
            else
            {
                _compOcc = CadObjectUtil.GetPropertyValue(pEntity, "ContainingOccurrence") as ComponentOccurrence;
            }
            return pEntity;
        }

        private object GetFeatureFaceFromPart(DrawingView view, ComponentArgument part, string featureName,
                                               PatternFeatureIndexArgument elementIndex, FaceIndexArgument faceIndex, NativeObjectSearchScope scope)
        {
            // The feature is found in the view's referenced document, and its containing
            // occurrence is stored in _compOcc the same way as for entities.
            object feature = CadAssemblyUtil.FindPartComponentFeature(
                ((Document)view.ReferencedDocumentDescriptor.ReferencedDocument),
                part, featureName, VisibleCallerName);

            if (ComponentArgument.IsContainingAssembly(part))
            {
                _compOcc = null;
            }
            else
            {
                _compOcc = CadObjectUtil.GetPropertyValue(feature, "ContainingOccurrence") as ComponentOccurrence;
            }

            // A face index that has no value becomes 0.
            int idx = faceIndex.Index.GetValueOrDefault();

            FeatureFaceHelper helper = new FeatureFaceHelper(VisibleCallerName);

            // An element index is accepted only on rectangular, circular or sketch-driven pattern
            // features, and never together with a hole face identifier. Any other feature type
            // throws ArgumentException.
            if (elementIndex != null)
            {
                if (feature is RectangularPatternFeature || feature is CircularPatternFeature || feature is SketchDrivenPatternFeature)
                {
                    if (faceIndex.HoleFaceIdentifier.HasValue)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.CannotUseHoleFaceIdentifierOnPattern, VisibleCallerName, featureName));
                    }

                    int pfIdx = helper.GetPatternFeatureIndexInteger(elementIndex, feature, featureName);

                    return helper.GetFaceOnPattern(feature, featureName, pfIdx, idx);

                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.FeatureIsNotAPattern, VisibleCallerName, featureName));
                }
            }
            else
            {

                // Without an element index, a hole face identifier takes precedence over the plain
                // face index.
                if (faceIndex.HoleFaceIdentifier.HasValue)
                {
                    return helper.GetFaceFromHoleFaceIdentifier(feature, featureName, faceIndex.HoleFaceIdentifier.Value);
                }

                // Faces are read through a property lookup. A feature that has no Faces property,
                // or no faces, throws ArgumentException.
                Faces faces = CadObjectUtil.GetPropertyValue(feature, "Faces") as Faces;
                if (faces == null || faces.Count == 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DrawingExceptionMessages.FeatureHasNoFaces, VisibleCallerName, featureName));
                }

                return helper.GetFace(faces, idx, featureName);
            }
        }

        /// <summary>
        /// Builds the text used as _EntityName in feature mode. For example, "Hole1" without an
        /// element index gives "featureName: Hole1, faceIndex: " followed by the face index
        /// argument's string form.
        /// </summary>
        internal static string GetEntityPathName(string featureName, PatternFeatureIndexArgument elementIndex, FaceIndexArgument faceIndex)
        {
            if (elementIndex != null)
            {
                return string.Format("featureName: {0}, occurenceIndex: {1}, faceIndex: {2}", featureName, elementIndex, faceIndex);
            }
            else
            {
                return string.Format("featureName: {0}, faceIndex: {1}", featureName, faceIndex);
            }
        }

        internal static string GetElementPathName(string featureName, int elementIndex)
        {
            return string.Format("featureName: {0}, occurenceIndex: {1}", featureName, elementIndex);
        }
    }
}
