/*
 * Contract with one method, UpdateStructure, which takes a Version20010 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL
{
    public interface IVersion20010
    {
        void UpdateStructure(Version20010 version20010);
    }
}
