using System;

namespace Autodesk.Connectivity.WebServices
{
    // A component property value.
    public partial class CompProp
    {
        public object Val { get; set; }
    }
}
