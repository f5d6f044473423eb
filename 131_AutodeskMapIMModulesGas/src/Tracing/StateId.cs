/*
 * State codes for tracing, with Other and TBD set apart at 10000 and 10001.
 */
namespace Autodesk.Map.IM.Modules.Gas.Tracing
{
    public enum StateId
    {
        Unknown = 1,
        Active = 2,
        Inactive = 3,
        Other = 10000,
        TBD = 10001
    }
}
