/*
 * Contract with one method, UpdateStructure, which takes a Version20002 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL
{
    public interface IVersion20002
    {
        void UpdateStructure(Version20002 version20002);
    }
}
