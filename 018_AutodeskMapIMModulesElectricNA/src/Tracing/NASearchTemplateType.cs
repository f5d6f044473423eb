/*
 * Two enum members with implicit values, ComputeLoad = 0 and LoadTransfer = 1.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.Tracing
{
    internal enum NASearchTemplateType
    {
        ComputeLoad,
        LoadTransfer
    }
}
