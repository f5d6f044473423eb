/*
 * Checks that making a name unique appends a numeric postfix, counted from the original name,
 * until the predicate accepts the candidate, and that a name that is already free comes back
 * unchanged.
 */
using System.Collections.Generic;
using Xunit;

namespace Autodesk.Map.IM.Tests
{
    public class UtilityTests
    {
        [Theory]
        [InlineData("Plan", "Plan_2")]
        [InlineData("Site", "Site")]
        public void MakeUniqueWithPostfix_CountsUpOnTheOriginalName(string suggested, string expected)
        {
            // With Plan and Plan_1 taken, Plan yields Plan_2, while Site is accepted on the first
            // try.
            var taken = new HashSet<string> { "Plan", "Plan_1" };
            Assert.Equal(expected, Utility.MakeUniqueWithPostfix(suggested, s => !taken.Contains(s)));
        }
    }
}
