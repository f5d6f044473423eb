/*
 * Contract with one method, UpdateStructure, which takes a Version10014 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL
{
    public interface IVersion10014
    {
        void UpdateStructure(Version10014 version10014);
    }
}
