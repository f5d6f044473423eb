/*
 * Holds the id, internal name and singular and plural display names of one custom object
 * definition.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // A custom object definition.
    public partial class CustEntDef
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string DispName { get; set; }

        public string DispNamePlural { get; set; }
    }
}
