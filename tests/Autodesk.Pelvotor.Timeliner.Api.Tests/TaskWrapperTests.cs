/*
 * Round-trips planned start, planned end, the enabled flag and the unique ID through a task
 * wrapper built over a native task pointer. It then checks that a disposed wrapper throws
 * ObjectDisposedException on reads and that a zero pointer gives null rather than a wrapper.
 */
extern alias native;
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Timeliner.Api.Tests
{
    public class TaskWrapperTests
    {
        // The host hands a task over as a native pointer; the wrapper is made the way the API makes it.
        private static unsafe LcTlTask WrapNewTask()
        {
            void* task = native::Module1.@new(64U);
            // fixed pins the null-terminated byte buffer so both pointers passed below stay valid
            // during the InternalCreator call; the second pointer points two bytes into the same
            // buffer.
            fixed (byte* name = new byte[] { (byte)'c', (byte)'l', (byte)'L', (byte)'c', (byte)'T', (byte)'l', (byte)'T', (byte)'a', (byte)'s', (byte)'k', 0 })
            {
                return LcTlTask.InternalCreator((IntPtr)task, (sbyte*)name, (sbyte*)name + 2, NativeHandleOwnership.eEXTERNAL, null);
            }
        }

        [Fact]
        public void ATaskKeepsTheScheduleSetOnIt()
        {
            LcTlTask task = WrapNewTask();
            var start = new DateTime(2026, 3, 2, 8, 0, 0, DateTimeKind.Utc);
            task.SetTaskPlannedStart(start);
            // The end is five days after the start, so the reads below can tell the two values
            // apart.
            task.SetTaskPlannedEnd(start.AddDays(5));
            task.SetEnabled(true);
            task.SetUniqueID(42);

            Assert.Equal(start, task.PlannedStart());
            Assert.Equal(start.AddDays(5), task.PlannedEnd());
            Assert.True(task.IsEnabled());
            Assert.Equal(42, task.UniqueID());
        }

        [Fact]
        public void ADisposedTaskRefusesReadsAndANullPointerWrapsToNull()
        {
            LcTlTask task = WrapNewTask();
            task.Dispose();
            Assert.Throws<ObjectDisposedException>(() => task.PlannedStart());
            unsafe { Assert.Null(LcTlTask.InternalCreator(IntPtr.Zero, null, null, NativeHandleOwnership.eEXTERNAL, null)); }
        }
    }
}
