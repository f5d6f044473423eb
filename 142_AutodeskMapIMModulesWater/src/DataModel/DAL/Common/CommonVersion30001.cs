/*
 * Database-neutral step for version 3.0.1 that leaves the structure unchanged.
 */
namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common
{
    public class CommonVersion30001 : IVersion30001
    {
        public virtual void UpdateStructure(Version30001 version30001)
        {
        }
    }
}
