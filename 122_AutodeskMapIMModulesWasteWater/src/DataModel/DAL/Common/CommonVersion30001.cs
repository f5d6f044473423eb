/*
 * Supplies the shared update step for structure version 30001, which makes no schema changes.
 */
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.Common
{
    public class CommonVersion30001 : IVersion30001
    {
        public void UpdateStructure(Version30001 version30001)
        {
           //Do nothing 
        }
    }
}
