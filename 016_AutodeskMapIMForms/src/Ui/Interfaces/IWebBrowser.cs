namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Web Browser
    /// in IM Forms Desktop
    /// </summary>
    internal interface IWebBrowser
    {
        /// <summary>
        /// The current web browser set URL - this load the web page
        /// </summary>
        string Url { set; }

        /// <summary>
        /// The current embedded flag for this control:
        /// - Normally these flag is defined by the Designer.
        /// - DO NOT CHANGE DURING RUN-TIME (to this value)!!
        /// </summary>
        bool Embedded { get; set; }
    }
}
