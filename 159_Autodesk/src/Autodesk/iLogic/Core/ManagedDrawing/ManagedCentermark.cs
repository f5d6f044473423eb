/*
 * Pairs a native Inventor centermark with the name it is managed under and exposes both read-only
 * through IManagedCentermark; the pair is fixed once constructed.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.ManagedDrawing;

[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Logging only")]
[SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "Don't know why")]
internal class ManagedCentermark : IManagedCentermark
{
    private readonly string _name;
    private readonly Inventor.Centermark _centermark;

    /// <summary>
    /// Instances are created by ManagedCentermarks, which replaces its cached instance whenever the
    /// native centermark behind a name changes.
    /// </summary>
    internal ManagedCentermark(string name, Inventor.Centermark centermark)
    {
        _name = name;
        _centermark = centermark;
    }

    /// <inheritdoc />
    public string Name
    {
        get
        {
            return _name;
        }
    }

    /// <inheritdoc />
    public Inventor.Centermark NativeEntity
    {
        get
        {
            return _centermark;
        }
    }
}
