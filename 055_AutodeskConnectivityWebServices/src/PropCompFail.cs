/*
 * Groups, under one property definition id, two arrays: constraint failures and content-source
 * equivalence failures.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // The compliance failures of one property.
    public partial class PropCompFail
    {
        public long PropDefId { get; set; }

        public PropConstrFail[] PropConstrFailArray { get; set; }

        public PropEquivFail[] PropEquivFailArray { get; set; }
    }
}
