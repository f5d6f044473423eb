/*
 * Regex matching: Matches tests this object, and GetMatches fills a collection the caller
 * supplies; the two flags control group handling and AND filtering.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    public interface IMatch
    {
        bool Matches(Regex regEx, bool hasGroups, bool andFilter);

        void GetMatches(Regex regEx, bool hasGroups, bool andFilter, ICollection<object> items);
    }
}
