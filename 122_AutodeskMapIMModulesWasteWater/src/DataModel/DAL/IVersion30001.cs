/*
 * Lets an implementer receive a Version30001 instance through UpdateStructure.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL
{
    public interface IVersion30001 {

        void UpdateStructure(Version30001 version30001);
    }
}
