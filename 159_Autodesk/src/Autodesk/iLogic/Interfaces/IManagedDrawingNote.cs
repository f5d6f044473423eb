namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A note of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedDrawingNote : IManagedItem<Inventor.DrawingNote>
    {
    }
}

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A leader note of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedLeaderNote : IManagedDrawingNote
    {
    }
}
