/*
 * Applies the shared Common_V40001_50001 update under version 4.0.1, overriding only the version
 * number.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version40001 : Common_V40001_50001
    {
        public override Autodesk.Map.IM.Data.VersionNumber Version
        {
            get
            {
                return new VersionNumber(4, 0, 1);
            }
        }
    }
}
