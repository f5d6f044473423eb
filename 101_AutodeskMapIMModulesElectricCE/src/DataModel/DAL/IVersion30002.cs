/*
 * Contract with one method, UpdateStructure, which takes a Version30002 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL
{
    public interface IVersion30002
    {
        void UpdateStructure(Version30002 version30002);
    }
}
