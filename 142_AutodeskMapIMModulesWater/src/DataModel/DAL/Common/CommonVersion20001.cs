/*
 * Database-neutral step for version 2.0.1 that leaves the structure unchanged.
 */
namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common
{
    public class CommonVersion20001 : IVersion20001
    {
        public virtual void UpdateStructure(Version20001 version20001)
        {
        }
    }
}
