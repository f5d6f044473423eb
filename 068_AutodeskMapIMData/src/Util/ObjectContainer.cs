namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// Hands one object to a background job of a status form.
    /// </summary>
    public class ObjectContainer
    {
        public object O { get; set; }
    }
}
