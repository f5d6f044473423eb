/*
 * Holds the native reads and writes that ClashResult forwards to, keyed by a handle to a native
 * test issue. Every accessor turns the handle into an LcOclTestIssue pointer through Issue, makes
 * one native call, then calls GC.KeepAlive on the handle so it is not collected while the raw
 * pointer is still in use. Reads pass qconst true and writes false. Role and time-slot constants
 * choose which assignee or time a shared accessor touches.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// The native reads and writes that a clash result and a clash result group share: both wrap a
    /// native test issue.
    /// </summary>
    internal static unsafe class ClashIssueNative
    {
        /// <summary>
        /// Time-slot codes for GetTime and SetTime.
        /// </summary>
        internal const int Created = 0, Approved = 1, Resolved = 2;
        /// <summary>
        /// Role codes for GetAssignee and SetAssignee; they reuse the numbers 0 to 2 but are a
        /// separate argument.
        /// </summary>
        internal const int ApprovedBy = 0, AssignedTo = 1, ResolvedBy = 2;

        internal static LcOclTestIssue* Issue(NativeHandle issue, bool qconst)
        {
            // qconst tells the runtime checks whether the caller only reads (true) or writes
            // (false).
            NativeHandleImpl.RuntimeChecks(issue, qconst);
            return (LcOclTestIssue*)NativeHandleImpl.GetHandle(issue).ToPointer();
        }

        internal static ClashResultStatus GetStatus(NativeHandle issue)
        {
            // A plain cast of the native integer, so a code with no named member still comes back
            // as a bare value.
            var status = (ClashResultStatus)NativeMethods.TestIssueGetStatus(Issue(issue, true));
            GC.KeepAlive(issue);
            return status;
        }

        internal static void SetStatus(NativeHandle issue, ClashResultStatus value)
        {
            NativeMethods.TestIssueSetStatus(Issue(issue, false), (int)value);
            GC.KeepAlive(issue);
        }

        internal static string GetDescription(NativeHandle issue)
        {
            // new string(char*) copies up to the first null character, so the result does not
            // depend on native memory afterwards.
            var text = new string(NativeMethods.TestIssueGetDescription(Issue(issue, true)));
            GC.KeepAlive(issue);
            return text;
        }

        internal static void SetDescription(NativeHandle issue, string value)
        {
            // Null is refused before pinning; fixed keeps the string from moving during the native
            // call.
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            fixed (char* text = value)
            {
                NativeMethods.TestIssueSetDescription(Issue(issue, false), text);
            }
            GC.KeepAlive(issue);
        }

        internal static int GetPriority(NativeHandle issue)
        {
            int priority = NativeMethods.TestIssueGetPriority(Issue(issue, true));
            GC.KeepAlive(issue);
            return priority;
        }

        internal static void SetPriority(NativeHandle issue, int value)
        {
            NativeMethods.TestIssueSetPriority(Issue(issue, false), value);
            GC.KeepAlive(issue);
        }

        internal static double GetDistance(NativeHandle issue)
        {
            double distance = NativeMethods.TestIssueGetDistance(Issue(issue, true));
            GC.KeepAlive(issue);
            return distance;
        }

        internal static void SetDistance(NativeHandle issue, double value)
        {
            NativeMethods.TestIssueSetDistance(Issue(issue, false), value);
            GC.KeepAlive(issue);
        }

        internal static Assignee GetAssignee(NativeHandle issue, int role)
        {
            var assignee = NativeMethods.TestIssueGetAssignee(Issue(issue, true), role);
            GC.KeepAlive(issue);
            // eEXTERNAL marks the native assignee as not owned by the wrapper, and the issue is
            // passed as its parent.
            return Assignee.InternalCreator((IntPtr)assignee, NativeHandleOwnership.eEXTERNAL, issue);
        }

        internal static void SetAssignee(NativeHandle issue, int role, Assignee value)
        {
            // A null value sends a null pointer for that role; value is also kept alive, because
            // its native pointer is used in the call.
            var native = null == value ? null : (LcOpAssignee*)NativeHandleImpl.GetHandle(value).ToPointer();
            NativeMethods.TestIssueSetAssignee(Issue(issue, false), role, native);
            GC.KeepAlive(value);
            GC.KeepAlive(issue);
        }

        /// <summary>The time, with onlyMulti set where the issue holds no single one.</summary>
        internal static DateTime GetTime(NativeHandle issue, int which, ref bool onlyMulti)
        {
            long ticks;
            // The native call returns false when the issue holds no single time, so onlyMulti is
            // its negation; the ticks are read as UTC.
            onlyMulti = !NativeMethods.TestIssueGetTime(Issue(issue, true), which, &ticks);
            GC.KeepAlive(issue);
            return new DateTime(ticks, DateTimeKind.Utc);
        }

        internal static void SetTime(NativeHandle issue, int which, DateTime value)
        {
            // The DateTime is turned into native ticks by MarshalToDateTimeTicks.
            NativeMethods.TestIssueSetTime(Issue(issue, false), which, NativeHandleImpl.MarshalToDateTimeTicks(value));
            GC.KeepAlive(issue);
        }

        internal static SimulationType GetSimulationType(NativeHandle issue)
        {
            // Both times are written by the call, but only the simulation type is returned.
            long start, finish;
            var type = (SimulationType)NativeMethods.TestIssueGetSimulation(Issue(issue, true), &start, &finish);
            GC.KeepAlive(issue);
            return type;
        }

        internal static DateTime GetSimulationTime(NativeHandle issue, bool end, ref SimulationType type)
        {
            long start, finish;
            type = (SimulationType)NativeMethods.TestIssueGetSimulation(Issue(issue, true), &start, &finish);
            GC.KeepAlive(issue);
            // end picks the finish ticks, otherwise the start ticks, both as UTC; type receives
            // the same value GetSimulationType reads.
            return new DateTime(end ? finish : start, DateTimeKind.Utc);
        }

        internal static Point3D GetCenter(NativeHandle issue)
        {
            var center = NativeMethods.TestIssueGetCenter(Issue(issue, true));
            GC.KeepAlive(issue);
            // eWRAPPER with no parent: the returned point wrapper takes ownership of the native
            // point the call gave back.
            return Point3D.InternalCreator((IntPtr)center, NativeHandleOwnership.eWRAPPER, null);
        }

        internal static void SetCenter(NativeHandle issue, Point3D value)
        {
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            // The native point behind value is passed directly, so value is kept alive as well as
            // the issue.
            NativeMethods.TestIssueSetCenter(Issue(issue, false), (LcLPos3f*)NativeHandleImpl.GetHandle(value).ToPointer());
            GC.KeepAlive(value);
            GC.KeepAlive(issue);
        }

        internal static BoundingBox3D GetBox(NativeHandle issue)
        {
            var box = NativeMethods.TestIssueGetBox(Issue(issue, true));
            GC.KeepAlive(issue);
            // As with the centre, the box wrapper owns the native box and has no parent.
            return BoundingBox3D.InternalCreator((IntPtr)box, NativeHandleOwnership.eWRAPPER, null);
        }

        internal static void SetBox(NativeHandle issue, BoundingBox3D value)
        {
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            NativeMethods.TestIssueSetBox(Issue(issue, false), (LcLBox3f*)NativeHandleImpl.GetHandle(value).ToPointer());
            GC.KeepAlive(value);
            GC.KeepAlive(issue);
        }

        internal static bool HasSavedViewpoint(NativeHandle issue)
        {
            bool has = NativeMethods.TestIssueHasSavedViewpoint(Issue(issue, true));
            GC.KeepAlive(issue);
            return has;
        }

        internal static bool HasRedlines(NativeHandle issue)
        {
            bool has = NativeMethods.TestIssueHasRedlines(Issue(issue, true));
            GC.KeepAlive(issue);
            return has;
        }

        internal static ClashResult GetRepresentativeResult(NativeHandle issue)
        {
            var result = NativeMethods.TestIssueGetRepresentativeResult(Issue(issue, true));
            GC.KeepAlive(issue);
            // Created through SavedItem and cast, so the cast throws InvalidCastException if the
            // factory builds another SavedItem type; the issue is the parent.
            return (ClashResult)SavedItem.InternalCreator((IntPtr)result, NativeHandleOwnership.eEXTERNAL, issue);
        }

        internal static void AddTo(ModelItemCollection collection, ModelItem item)
        {
            // Null items are skipped, so each call adds at most one entry.
            if (null != item)
            {
                collection.Add(item);
            }
        }
    }
}
