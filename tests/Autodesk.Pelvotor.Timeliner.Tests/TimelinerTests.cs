/*
 * Covers field collections, the undefined field, simulation statuses and task types through
 * wrappers over native objects. Fields match by id alone, and statuses are copied by value when
 * assigned. A task type wrapped with external ownership refuses writes, while a wrapper-owned one
 * over the same memory accepts them.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Timeliner.Tests
{
    public unsafe class TimelinerTests
    {
        private static TimelinerDataSourceField Field(string id, string name)
        {
            return TimelinerDataSourceField.InternalCreator((IntPtr)LcTlField.New(id, name), NativeHandleOwnership.eEXTERNAL, null);
        }

        private static SimulationStatus Status(string appearance)
        {
            var status = SimulationStatus.InternalCreator((IntPtr)global::Module1.SimulationStatusNew(), NativeHandleOwnership.eWRAPPER, null);
            status.SimulationAppearanceName = appearance;
            return status;
        }

        [Fact]
        public void FieldsAreFoundByIdAndIndexesAreChecked()
        {
            // The collection owns a new native vector; after the Insert at 0 the order is name,
            // start, end.
            var fields = TimelinerDataSourceFieldCollection.InternalCreator((IntPtr)LcTlFieldOwnPtrVec.New(), NativeHandleOwnership.eWRAPPER, null);
            fields.Add(Field("start", "Start date"));
            fields.Add(Field("end", "End date"));
            fields.Insert(0, Field("name", "Task name"));

            Assert.Equal(3, fields.Count);
            // IndexOf matches on id only, so an "end" field with another display name is found at
            // index 2.
            Assert.Equal(2, fields.IndexOf(Field("end", "another name")));
            Assert.Equal("name:Task name", fields[0].ToString());
            // Remove also matches by id, so an empty display name still removes "start". Two
            // fields remain, which puts index 2 out of range and index 5 past the end for Insert.
            Assert.True(fields.Remove(Field("start", "")));
            Assert.False(fields.Contains(Field("start", "Start date")));
            Assert.Throws<ArgumentOutOfRangeException>(() => fields[2]);
            Assert.Throws<ArgumentOutOfRangeException>(() => fields.Insert(5, Field("x", "y")));
            Assert.Throws<ArgumentNullException>(() => fields.Add(null));
        }

        [Fact]
        public void TheUndefinedFieldPrintsAsSuchAndHashesToZero()
        {
            var undefined = TimelinerDataSourceField.Undefined;

            Assert.True(undefined.IsUndefined);
            Assert.Equal("Undefined", undefined.ToString());
            Assert.Equal(0, undefined.GetHashCode());
            Assert.False(Field("id", "name").IsUndefined);
            Assert.True(undefined.IsReadOnly);
        }

        [Fact]
        public void AStatusCopyIsItsOwnAndCopyFromMakesThemEqual()
        {
            var red = Status("Red");
            // CreateCopy gives an independent status: renaming the copy leaves the original Red
            // until CopyFrom makes the two equal.
            var copy = red.CreateCopy();
            copy.SimulationAppearanceName = "Green";

            Assert.Equal("Red", red.SimulationAppearanceName);
            Assert.False(red.IsEqual(copy));
            red.CopyFrom(copy);
            Assert.True(red.IsEqual(copy));
            Assert.Throws<ArgumentNullException>(() => red.CopyFrom(null));
            Assert.Throws<ArgumentNullException>(() => red.IsEqual(null));
        }

        [Fact]
        public void ATaskTypeTakesAStatusByValueWhereItIsWritable()
        {
            // One zero-filled unmanaged item is wrapped twice. The wrapper with external ownership
            // refuses to set statuses, and the one with wrapper ownership accepts them.
            var item = (LcTlSimulationTaskTypeItem*)Marshal.AllocHGlobal(sizeof(LcTlSimulationTaskTypeItem));
            *item = default(LcTlSimulationTaskTypeItem);
            var init = new NativeHandleInit(item, NativeHandleOwnership.eEXTERNAL, null);
            var seen = (SimulationTaskType)SimulationTaskType.InternalFactory(ref init);
            init = new NativeHandleInit(item, NativeHandleOwnership.eWRAPPER, null);
            var taskType = (SimulationTaskType)SimulationTaskType.InternalFactory(ref init);

            var built = Status("Construct");
            Assert.Throws<InvalidOperationException>(() => seen.StartStatus = built);
            taskType.StartStatus = built;
            // Renaming the assigned status afterwards does not reach the task type, so the setter
            // stores a copy rather than the reference.
            built.SimulationAppearanceName = "Demolish";

            Assert.Equal("Construct", taskType.StartStatus.SimulationAppearanceName);
            // The zero-filled item's end status has an empty appearance name.
            Assert.Equal(string.Empty, taskType.EndStatus.SimulationAppearanceName);
            Assert.Throws<ArgumentNullException>(() => taskType.OverrunStatus = null);
        }
    }
}
