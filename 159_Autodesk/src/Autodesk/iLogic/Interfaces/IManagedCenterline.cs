namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A centerline of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedCenterline : IManagedItem<Inventor.Centerline>
    {
    }

    /// <summary>
    /// A centermark of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedCentermark : IManagedItem<Inventor.Centermark>
    {
    }
}
