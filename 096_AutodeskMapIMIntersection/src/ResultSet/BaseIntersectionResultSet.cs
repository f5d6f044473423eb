/*
 * Holds the result geometry, a result attribute and any exception handled while computing it.
 * Subclasses fill the protected fields in their constructors, and CanBeStored returns true unless
 * a subclass overrides it.
 */
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class BaseIntersectionResultSet : IIntersectionResultSet
{
    [CanBeNull]
    protected System.Exception handledException;
    [CanBeNull]
    protected Graphic.Geometry resultGeom;
    /// <summary>
    /// This default makes GetAttribute return an object even when no attribute is set.
    /// </summary>
    protected IResultAttribute attribute = new NullResultAttribute();

    public BaseIntersectionResultSet(System.Exception handledExceptionParam)
    {
        handledException = handledExceptionParam;
    }

    [CanBeNull]
    public System.Exception GetHandledException()
    {
        return handledException;
    }

    public bool HasException()
    {
        return handledException != null;
    }

    public virtual bool CanBeStored()
    {
        return true;
    }

    public IResultAttribute GetAttribute()
    {
        return attribute;
    }

    public Graphic.Geometry GetResultGeometry()
    {
        return resultGeom;
    }
}
