/*
 * Carries a lifecycle definition's numeric id and display name.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // A lifecycle definition.
    public partial class LfCycDef
    {
        public long Id { get; set; }

        public string DispName { get; set; }
    }
}
