using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // The configuration of one entity class as the document server's services report it.
    public partial class EntClassCfg
    {
        public string Id { get; set; }

        public string DispName { get; set; }

        public bool IsLnkTarget { get; set; }

        public string[] BhvArray { get; set; }

        public EntClassPropCfg EntClassPropCfg { get; set; }
    }
}
