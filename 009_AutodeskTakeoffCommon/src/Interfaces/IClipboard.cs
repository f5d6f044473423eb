namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Define an interface for predefined system clip board.
    /// </summary>
    public interface IClipboard
    {        
        /// <summary>
        /// Clipboard operations; AllowCCP controls whether copy, cut and paste may run.
        /// </summary>
        void Copy();

        void Cut();

        void Paste();

        void Clear();

        object Data { get; set; }

        bool AllowCCP { get; set; }
    }
}
