/*
 * Checks ClashResult and ClashResultGroup objects created directly with new. Their workflow fields
 * round-trip, and CreateCopyWithoutChildren copies those values. Nullable times start null but
 * cannot be set back to null, and a disposed result throws when read.
 */
using System;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    public class ClashResultTests
    {
        [Fact]
        public void AResultKeepsItsWorkflowValuesAndItsCopyHasThemToo()
        {
            var result = new ClashResult();
            result.Status = (ClashResultStatus)2;
            result.Description = "duct through beam";
            result.Priority = 3;
            result.Distance = -0.25;
            result.Center = new Point3D() + Vector3D.UnitZ * 4.0;

            // The copy is taken before Description changes, so it keeps the old text while the
            // original shows the new one. A copy without children reports no redlines.
            ClashResult copy = result.CreateCopyWithoutChildren();
            result.Description = "changed";

            Assert.False(result.IsReadOnly);
            Assert.Equal("changed", result.Description);
            Assert.Equal((ClashResultStatus)2, copy.Status);
            Assert.Equal("duct through beam", copy.Description);
            Assert.Equal(3, copy.Priority);
            Assert.Equal(-0.25, copy.Distance);
            Assert.Equal(4.0, copy.Center.Z);
            Assert.False(copy.HasRedlines);
        }

        [Fact]
        public void ATimeIsNullUntilSetAndCannotBeSetToNull()
        {
            var result = new ClashResult();
            // Times start null. Setting one to null later throws ArgumentOutOfRangeException
            // naming the property, instead of clearing it.
            Assert.Null(result.CreatedTime);

            var created = new DateTime(2024, 5, 1, 8, 30, 0, DateTimeKind.Utc);
            result.CreatedTime = created;
            Assert.Equal(created, result.CreatedTime);
            Assert.Null(result.ApprovedTime);

            var error = Assert.Throws<ArgumentOutOfRangeException>(() => result.ApprovedTime = null);
            Assert.Equal("ApprovedTime", error.ParamName);
        }

        [Fact]
        public void SimulationTimesAreNullOutsideASimulation()
        {
            var result = new ClashResult();

            // Outside a simulation, the type is the enum default, both simulation times are null
            // and the name is empty rather than null.
            Assert.Equal(default(SimulationType), result.SimulationType);
            Assert.Null(result.SimulationStartTime);
            Assert.Null(result.SimulationEndTime);
            Assert.Equal(string.Empty, result.SimulationName);
        }

        [Fact]
        public void ALinkMustBeGivenAndAResultWithoutItemsHasEmptySelections()
        {
            var result = new ClashResult();

            Assert.Null(result.ExternalLink);
            // ExternalLink starts null yet cannot be set to null. A result with no items has a
            // null Item1 but an empty, not null, Selection1.
            Assert.Throws<ArgumentNullException>(() => result.ExternalLink = null);
            Assert.Null(result.Item1);
            Assert.Empty(result.Selection1);
        }

        [Fact]
        public void AGroupKeepsItsValuesButAnEmptyGroupHasNoTime()
        {
            var group = new ClashResultGroup();
            group.Priority = 1;
            group.Description = "level 2";
            // A group with no results reads ResolvedTime back as null even right after it is set,
            // and ResolvedTimeVaries is false. Priority and Description do keep their values.
            group.ResolvedTime = new DateTime(2024, 6, 1, 0, 0, 0, DateTimeKind.Utc);

            Assert.Equal(1, group.Priority);
            Assert.Equal("level 2", group.Description);
            Assert.False(group.ResolvedTimeVaries);
            Assert.Null(group.ResolvedTime);
            Assert.Throws<ArgumentOutOfRangeException>(() => group.CreatedTime = null);
        }

        [Fact]
        public void ADisposedResultCannotBeRead()
        {
            var result = new ClashResult();
            result.Dispose();

            // ThrowsAny is used because the test requires only that some exception comes from a
            // read on a disposed result.
            Assert.ThrowsAny<Exception>(() => result.Priority);
        }
    }
}
