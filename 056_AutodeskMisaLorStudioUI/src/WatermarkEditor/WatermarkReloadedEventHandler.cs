/*
 * Parameterless callback signature for signalling that watermark data was reloaded.
 */
namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public delegate void WatermarkReloadedEventHandler ();
}
