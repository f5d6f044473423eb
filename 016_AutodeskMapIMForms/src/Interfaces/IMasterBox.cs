namespace Autodesk.Map.IM.Forms.Interfaces
{
    /// <summary>
    /// No access modifier, so this interface is internal to its assembly.
    /// </summary>
    interface IMasterBox
    {
        void ClearValue();
        void ControlRefreshInternal();
    }
}
