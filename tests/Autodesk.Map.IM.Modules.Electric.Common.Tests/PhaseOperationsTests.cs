using System;
using System.Linq;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The phase rules the phase reconfiguration and the loop detection rest on: which phases a device may take
    /// under its parent, and which single phases a combined phase holds (two connected features that share one
    /// collide).
    /// </summary>
    public class PhaseOperationsTests
    {
        [Fact]
        public void A_child_takes_only_phases_made_of_its_parents_letters()
        {
            Assert.True(PhaseOperations.IsPhaseCompatible(Phase.ABC, Phase.AC));
            Assert.True(PhaseOperations.IsPhaseCompatible(Phase.AB, Phase.B));
            Assert.False(PhaseOperations.IsPhaseCompatible(Phase.A, Phase.AB));
            Assert.False(PhaseOperations.IsPhaseCompatible(Phase.tbd, Phase.A));
        }

        [Fact]
        public void Combined_phase_ids_split_into_single_phases_and_unknown_ids_are_refused()
        {
            Assert.Equal(new[] { Phase.A, Phase.C }, ((long)Phase.AC).GetSinglePhases().ToArray());
            var collide = new[] { (long)Phase.AB, (long)Phase.BC }.SelectMany(id => id.GetSinglePhases()).GroupBy(p => p).Any(g => g.Count() > 1);
            Assert.True(collide);
            Assert.Empty(((long)Phase.tbd).GetSinglePhases());
            Assert.Throws<ArgumentOutOfRangeException>(() => 99L.GetSinglePhases());
        }
    }
}
