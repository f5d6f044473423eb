namespace Autodesk.Map.IM.Forms.Interfaces
{
    /// <summary>
    /// No access modifier, so this interface is internal to its assembly.
    /// </summary>
    interface IMasterBox
    {
        void ClearValue();
        void ControlRefreshInternal();

        /// <summary>
        /// The master box this detail control follows; the master sets it to its own name.
        /// </summary>
        string MasterControlName { get; set; }

        /// <summary>
        /// The filter the master hands down to the detail control.
        /// </summary>
        string DetailFilter { get; set; }
    }
}
