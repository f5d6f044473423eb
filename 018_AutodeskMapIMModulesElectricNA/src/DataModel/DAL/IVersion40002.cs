
/*
 * Declares one UpdateStructure method that receives a Version40002 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL
{
    public interface IVersion40002
    {

        void UpdateStructure(Version40002 version40002);
    }
}
