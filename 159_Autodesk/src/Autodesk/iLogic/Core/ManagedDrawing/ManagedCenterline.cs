/*
 * Pairs a native Inventor centerline with the name it is managed under and exposes both read-only
 * through IManagedCenterline; neither value is checked or changed after construction.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing;

[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Logging only")]
[SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "Don't know why")]
internal class ManagedCenterline : IManagedCenterline
{
    private readonly string _name;
    private readonly Inventor.Centerline _centerline;

    /// <summary>
    /// Both arguments are stored exactly as given, so a null name or centerline would be returned
    /// unchanged by the getters.
    /// </summary>
    internal ManagedCenterline(string name, Inventor.Centerline centerline)
    {
        _name = name;
        _centerline = centerline;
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
    public Inventor.Centerline NativeEntity
    {
        get
        {
            return _centerline;
        }
    }
}
