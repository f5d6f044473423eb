
/*
 * Declares one UpdateStructure method that receives a Version30010 instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL
{
    public interface IVersion30010
    {
        void UpdateStructure(Version30010 version30010);
    }
}
