/*
 * Default version 20001 structure update that changes nothing; subclasses may override it.
 */
namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Common
{
    public class CommonVersion20001 : IVersion20001
    {
        public virtual void UpdateStructure(Version20001 version20001)
        {
        }
    }
}
