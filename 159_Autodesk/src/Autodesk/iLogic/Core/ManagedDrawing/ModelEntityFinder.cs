/*
 * Resolves a drawing entity (a curve segment, centerline or centermark) to the model entity it
 * shows, the document and occurrence holding that entity, and a name for it. The constructor picks
 * one processing method by runtime type. That method fills Sheet, DrawingView, ModelEntity,
 * ModelNativeEntity and ModelEntityName as side effects. GetEntityNameInContext reads ModelEntity
 * and DrawingView, so both must be set before it is called. For curve segments, a face found by
 * ModelFaceFinder is tried first and the raw model geometry second.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.ManagedDrawing;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core.Utility;
using iLogic.CaptureCurrentState;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ModelEntityFinder
    {
        /// <summary>
        /// Only the field matching the constructor's input is set; the others stay null.
        /// GetEntityNameInContext tests _centerline and _centermark for null to tell which path is
        /// running.
        /// </summary>
        private readonly DrawingCurveSegment _drawingCurveSegment;
        private readonly Centerline _centerline;

        private readonly Centermark _centermark;

        internal ModelEntityFinder(object drawingEntity)
        {
            // Starts as an empty context so the property is never null, even for an input of any
            // other type, which leaves every other property at its default.
            ModelEntityContext = new ModelEntityContext();

            if (drawingEntity is DrawingCurveSegment curveSegment)
            {
                _drawingCurveSegment = curveSegment;
                ProcessCurveSegment();
                return;
            }

            if (drawingEntity is Centerline centerline)
            {
                _centerline = centerline;
                ProcessCenterline();
                return;
            }

            if (drawingEntity is Centermark centermark)
            {
                _centermark = centermark;
                ProcessCentermark();
                return;
            }
        }

        #region Properties
        internal Sheet Sheet { get; private set; }

        internal DrawingView DrawingView { get; private set; }

        internal ModelEntityContext ModelEntityContext { get; private set; }

        internal object ModelEntity { get; private set; }

        internal object ModelNativeEntity { get; private set; }

        internal bool AffectedByAssemblyFeature { get; private set; }

        internal string ModelEntityName { get; set; }
        #endregion Properties

        #region Process Drawing Curve Segment
        /// <summary>
        /// Walks segment to curve to view to sheet, then resolves the model context once and reuses
        /// it for both naming attempts.
        /// </summary>
        private void ProcessCurveSegment()
        {
            var drawingCurve = _drawingCurveSegment.Parent;
            var view = drawingCurve.Parent;
            DrawingView = view;
            Sheet = view.Parent;
            object modelGeometry = drawingCurve.ModelGeometry;
            ModelEntityName = null;
            ModelEntityContext = GetModelEntityContext(modelGeometry, view);

            Face modelFace = null;
            object nativeFace = null;
            if (modelGeometry is Edge modelEdge)
            {
                var faceFinder = new ModelFaceFinder(view);
                modelFace = faceFinder.FindFace(modelEdge);
                if (modelFace != null)
                {
                    ModelEntity = modelFace;
                    GetEntityNameInContext(ModelEntityContext, GetGeometryName);
                    nativeFace = ModelNativeEntity;
                }
            }

            // Falls back to the edge geometry itself when the face gave no name or came from an
            // assembly feature. This overwrites ModelEntity and ModelNativeEntity, and
            // AffectedByAssemblyFeature stays true once set.
            if (string.IsNullOrEmpty(ModelEntityName) || AffectedByAssemblyFeature)
            {
                ModelEntity = modelGeometry;
                GetEntityNameInContext(ModelEntityContext, GetGeometryName);
            }

            // If no name was found in a non-assembly view but a face was, the face and its native
            // entity are restored, so callers get the face even unnamed.
            if (string.IsNullOrEmpty(ModelEntityName) && modelFace != null && !(ModelEntityContext.ViewModelDocument is AssemblyDocument))
            {
                ModelEntity = modelFace;
                ModelNativeEntity = nativeFace;
            }
        }
        #endregion Process Drawing Curve Segment

        #region Process Centerline
        /// <summary>
        /// Only work-feature centerlines are resolved; other types leave just Sheet set. The null
        /// context makes GetEntityNameInContext build the context from the work feature.
        /// </summary>
        private void ProcessCenterline()
        {
            Sheet = _centerline.Parent;
            if (_centerline.CenterlineType == CenterlineTypeEnum.kWorkFeatureCenterlineType)
            {
                DrawingView = DrawingDocumentUtil.GetDrawingView(_centerline);
                if (DrawingView != null)
                {
                    ModelEntity = _centerline.ModelWorkFeature;
                    GetEntityNameInContext(null, GetWorkFeatureName);
                }
            }
        }
        #endregion Process Centerline

        #region Process Centermark
        /// <summary>
        /// Mirrors ProcessCenterline for centermarks: only work-feature centermarks are resolved.
        /// </summary>
        private void ProcessCentermark()
        {
            Sheet = _centermark.Parent;
            if (_centermark.CentermarkType == CentermarkTypeEnum.kWorkFeatureCentermarkType)
            {
                DrawingView = DrawingDocumentUtil.GetDrawingView(_centermark);
                if (DrawingView != null)
                {
                    ModelEntity = _centermark.ModelWorkFeature;
                    GetEntityNameInContext(null, GetWorkFeatureName);
                }
            }
        }
        #endregion Process Centermark

        /// <summary>
        /// Get the document and component occurrence path for the specified drawing geometry.
        /// </summary>
        /// <param name="modelGeometry">A DrawingCurve.ModelGeometry.</param>
        /// <param name="view">The drawing view that the geometry belongs to.</param>
        private static ModelEntityContext GetModelEntityContext(object modelGeometry, DrawingView view)
        {
            // For a part view the view document contains the geometry. In an assembly, native work
            // features belong to the assembly itself. Other geometry is traced through its
            // ContainingOccurrence, and a suppressed occurrence or a non-part component document
            // leaves ContainingDocument null.
            var result = new ModelEntityContext();
            var viewDocument = GetModelDocument(view);
            if (viewDocument != null)
            {
                result.ViewModelDocument = viewDocument;
                if (viewDocument is PartDocument)
                {
                    result.ContainingDocument = viewDocument;
                }
                else if (viewDocument is AssemblyDocument assemblyDocument)
                {
                    if (GeometryIntentHelper.IsNativeWorkFeature(modelGeometry))
                    {
                        result.ContainingDocument = viewDocument;
                    }
                    else
                    {
                        // Find the component occurrence.
                        var compOcc = (modelGeometry as dynamic).ContainingOccurrence as ComponentOccurrence;
                        if (compOcc != null && !compOcc.Suppressed)
                        {
                            Document compDoc = null;
                            try
                            {
                                compDoc = (compOcc.Definition.Document as Document);
                            }
                            catch
                            {
                                // A failure while reading the component document is rethrown as an
                                // ArgumentException, which propagates out of the constructor.
                                throw new ArgumentException(ExceptionMsgs.CannotGetModelDocumentForDrawingCurve);
                            }

                            if (compDoc is PartDocument)
                            {
                                result.ContainingDocument = compDoc;
                                result.ComponentOccurrence = compOcc;
                                var compOccProvider = new CaptureDrawingCurveState(assemblyDocument, 0);
                                var path = compOccProvider.GetCompOccPath(compOcc);
                                // Strips trailing commas and spaces, so a path ending in ", "
                                // loses that separator.
                                path = path.TrimEnd(new[] { ',', ' ' });
                                result.ComponentOccurrencePath = path;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Names the current ModelEntity by using the supplied name function and the view
        /// document's type; a context that is already known is passed in to avoid recomputing it.
        /// </summary>
        private void GetEntityNameInContext(ModelEntityContext context, Func<object, string> getNameFunc)
        {
            var view = DrawingView;
            var drawingEntity = ModelEntity; // To clarify. ModelEntity is the input drawing entity, in the api this is normally ModelGeometry.
            // Builds the context from ModelEntity and stores it, replacing the constructor's empty
            // one.
            if (context is null)
            {
                context = GetModelEntityContext(drawingEntity, view);
                ModelEntityContext = context;
            }

            var viewModelDocument = context.ViewModelDocument;
            if (viewModelDocument != null)
            {
                if (viewModelDocument is PartDocument)
                {
                    ModelNativeEntity = drawingEntity;
                    ModelEntityName = getNameFunc(drawingEntity);
                }
                else if (viewModelDocument is AssemblyDocument)
                {
                    // For part geometry inside an occurrence, the entity is a proxy and
                    // NativeObject gives its counterpart in the part. If that counterpart's body
                    // is not in a PartDocument, the geometry is treated as produced by an assembly
                    // feature, and its source entity is looked up from the proxy instead.
                    if (context.ContainingDocument != null && context.ContainingDocument != viewModelDocument)
                    {
                        dynamic drawingEntityProxy = drawingEntity;
                        dynamic entity = drawingEntityProxy.NativeObject;
                        if (!(SolidBodyUtils.GetSurfaceBodyDocument(entity) is PartDocument))
                        {
                            AffectedByAssemblyFeature = true;
                            entity = SolidBodyUtils.GetSourceEntity(drawingEntity);
                        }
                        ModelNativeEntity = entity;
                        // A null entity leaves ModelEntityName at its previous value.
                        if (entity != null)
                        {
                            ModelEntityName = getNameFunc(entity);
                        }
                    }
                    else if (_centerline != null || _centermark != null)
                    {
                        ModelNativeEntity = drawingEntity;
                        ModelEntityName = getNameFunc(drawingEntity);
                    }
                }
            }
        }

        private string GetGeometryName(object modelGeometry)
        {
            return global::iLogic.EntityNameStorage.EntityNameUtil.GetEntityName(modelGeometry);
        }

        private string GetWorkFeatureName(object modelGeometry)
        {
            return global::iLogic.CadObjectUtil.GetName(modelGeometry);
        }

        /// <summary>
        /// Any exception while reading the referenced document is swallowed and null is returned.
        /// The caller then leaves the context without a view document, so no name is found.
        /// </summary>
        private static Document GetModelDocument(DrawingView view)
        {
            if (view.ReferencedDocumentDescriptor != null)
            {
                try
                {
                    return view.ReferencedDocumentDescriptor.ReferencedDocument as Document;
                }
                catch
                { }
            }
            return null;
        }
    }

    /// <summary>
    /// Filled by GetModelEntityContext; ComponentOccurrence and its path are set only for part
    /// geometry inside an assembly occurrence.
    /// </summary>
    internal class ModelEntityContext
    {
        internal Document ViewModelDocument { get; set; }
        internal ComponentOccurrence ComponentOccurrence { get; set; }
        internal string ComponentOccurrencePath { get; set; }
        internal Document ContainingDocument { get; set; }
    }
}
