using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // A behavior configuration and its behaviors, as the document server's behavior service reports them.
    public partial class BhvCfg
    {
        public Bhv[] BhvArray { get; set; }
    }

    // One behavior and how it is assigned.
    [Serializable, XmlType]
    public partial class Bhv
    {
        public long Id { get; set; }

        public BehaviorAssignmentType AssignTyp { get; set; }
    }
}
