
/*
 * Declares one UpdateStructure method that receives a Version20025 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL
{
    public interface IVersion20025
    {
        void UpdateStructure(Version20025 version20025);
    }
}
