/*
 * Plug-in contract covering license and availability checks, event registration and removal, and
 * initialization with a host, class name and PlugIn.
 */
namespace Autodesk.Map.IM.Forms.Interfaces;

public interface IPlugIn
{
    bool LicenseAvailable();
    bool IsPlugInAvailable { get; }
    Forms.PlugIn PlugIn { get; }
    void PlugInInitEvents();
    void PlugInDeregisterEvents();
    void PlugInInit(IPlugInHost host, string className, Forms.PlugIn PlugIn);
}
