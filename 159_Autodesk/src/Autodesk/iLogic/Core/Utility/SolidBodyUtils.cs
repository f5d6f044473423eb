/*
 * Provides helpers over Inventor B-rep objects: testing edge membership and straightness, picking
 * a face's single outer loop, and finding the part document behind a body entity.
 * GetSurfaceBodyPartDocument first reads the document through the entity's parent body. If that
 * document is not a part, it retries with the source edge, face or vertex from GetSourceEntity,
 * and returns the result as an EntityWithPartDocument.
 */
using Autodesk.iLogic.Core;
using Inventor;

namespace Autodesk.iLogic.Core.Utility
{
    internal static class SolidBodyUtils
    {
        // This utility method checks to see if a specified edge is in an Edges collection object (which is normally associated with a face).
        internal static bool EdgesContainsEdge(Inventor.Edges edges, Inventor.Edge edge)
        {
            // Edges are matched by object identity through ==. An empty collection gives false.
            foreach (Inventor.Edge testEdge in edges)
            {
                if (testEdge == edge)
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool EdgeIsLinear(Edge edge)
        {
            // Both lines and line segments count as linear. Every other curve type does not.
            return edge.GeometryType == Inventor.CurveTypeEnum.kLineCurve || edge.GeometryType == Inventor.CurveTypeEnum.kLineSegmentCurve;
        }

        /// <summary>
        /// Returns null when the face has no outer loop or more than one, so a non-null result
        /// means exactly one.
        /// </summary>
        internal static EdgeLoop SingleOuterEdgeLoop(Face face)
        {
            Inventor.EdgeLoop outerLoop = null;

            foreach (Inventor.EdgeLoop loop in face.EdgeLoops)
            {
                if (loop.IsOuterEdgeLoop)
                {
                    if (outerLoop != null)
                    {
                        return null;
                    }
                    else
                    {
                        outerLoop = loop;
                    }
                }
            }

            return outerLoop;
        }

        internal static Document GetSurfaceBodyDocument(object entity)
        {
            // Parent is read late-bound, so any entity whose Parent converts to SurfaceBody is
            // accepted.
            SurfaceBody body = ((dynamic)entity).Parent;
            return body.ComponentDefinition.Document as Document;
        }

        internal static EntityWithPartDocument GetSurfaceBodyPartDocument(object entity)
        {
            if (GetSurfaceBodyDocument(entity) is PartDocument partDoc)
            {
                return new EntityWithPartDocument(entity, partDoc);
            }

            // Entity stays the caller's object, while SourceEntity holds the geometry whose body
            // lies in a part. The method returns null when neither document is a part.
            object sourceEntity = GetSourceEntity(entity);
            if (sourceEntity != null)
            {
                if (GetSurfaceBodyDocument(sourceEntity) is PartDocument sourcePartDoc)
                {
                    return new EntityWithPartDocument(entity, sourcePartDoc, sourceEntity);
                }
            }

            return null;
        }

        internal static object GetSourceEntity(object modelGeometry)
        {
            // Only Edge, Face and Vertex are handled. Any other type, or an exception from the
            // late-bound call, leaves null.
            object source = null;
            try
            {
                if (modelGeometry is Edge)
                {
                    source = ((dynamic)modelGeometry).GetSourceEdge(true);
                }
                else if (modelGeometry is Face)
                {
                    source = ((dynamic)modelGeometry).GetSourceFace(true);
                }
                else if (modelGeometry is Vertex)
                {
                    source = ((dynamic)modelGeometry).GetSourceVertex(true);
                }
            }
            catch { }
            return source;
        }
    }

    /// <summary>
    /// SourceEntity is set only by the three-argument constructor and is otherwise null.
    /// </summary>
    internal class EntityWithPartDocument
    {
        internal object Entity { get; }
        internal PartDocument PartDocument { get; }
        internal object SourceEntity { get; }

        internal EntityWithPartDocument(object entity, PartDocument partDoc)
        {
            Entity = entity;
            PartDocument = partDoc;
        }

        internal EntityWithPartDocument(object entity, PartDocument partDoc, object sourceEntity) : this(entity, partDoc)
        {
            SourceEntity = sourceEntity;
        }
    }
}
