/*
 * Holds one reported issue as an enum value plus the values for its message, starting out
 * selected.
 */
using System;

namespace Autodesk.Map.IM.DBMaintenance
{
    //class to control the result message
    public class Result
    {
        public Result(Enum issue, params object[] values)
        {
            this.Issue = issue;
            // A call with no extra arguments gives an empty array here.
            this.Values = values;
            this.IsSelected = true;
        }

        public Enum Issue { get; set; }

        public object[] Values { get; set; }

        public bool IsSelected { get; set; }
    }
}
