using System;

namespace Autodesk.Connectivity.WebServices
{
    // A category with its behavior configurations.
    public partial class CatCfg
    {
        public Cat Cat { get; set; }

        public BhvCfg[] BhvCfgArray { get; set; }
    }
}
