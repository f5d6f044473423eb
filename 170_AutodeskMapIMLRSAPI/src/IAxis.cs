namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// An axis of a linear referencing system, as implemented by <see cref="Axis"/>.
    /// </summary>
    public interface IAxis
    {
    }
}
