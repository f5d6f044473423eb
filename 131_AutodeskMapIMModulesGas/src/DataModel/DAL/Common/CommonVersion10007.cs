/*
 * Default version 10007 structure update that changes nothing; subclasses may override it.
 */
namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Common
{
    public class CommonVersion10007 : IVersion10007
    {
        public virtual void UpdateStructure(Version10007 version10007)
        {
        }
    }
}
