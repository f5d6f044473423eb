/*
 * Connects ClashResult to its native test result. The parameterless constructor allocates a native
 * record through NewRecord and takes ownership of it, while InternalCreator wraps an existing
 * pointer. Each private getter and setter forwards to ClashIssueNative with this as the handle,
 * picking the role or time slot by constant. UserTransitionStatus combines a status change with
 * the approver fields and reports which SavedItemParts it wrote.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// The members of ClashResult that reach its native record; the shared ones go through ClashIssueNative.
    /// </summary>
    public partial class ClashResult
    {
        /// <summary>
        /// Sets the status the user moves this result to, with the user and time as its approver, and
        /// gives the parts written, so that an edit copies them together.
        /// </summary>
        internal Autodesk.Pelvotor.Api.Interop.SavedItemParts UserTransitionStatus(ClashResultStatus status, Assignee current_user)
        {
            // Status is written first, so it changes even when no user is given.
            Status = status;
            // Status is always in the returned parts; approver parts are added only with a user.
            // Example: with a user the result is Status | ApprovedBy | ApprovedTime; with null it
            // is Status alone.
            Autodesk.Pelvotor.Api.Interop.SavedItemParts parts = Autodesk.Pelvotor.Api.Interop.SavedItemParts.Status;
            if (null != current_user)
            {
                ApprovedBy = current_user;
                // DateTime.Now is local time, unlike the UTC values the getters return.
                ApprovedTime = DateTime.Now;
                parts |= Autodesk.Pelvotor.Api.Interop.SavedItemParts.ApprovedBy | Autodesk.Pelvotor.Api.Interop.SavedItemParts.ApprovedTime;
            }
            return parts;
        }

        /// <summary>
        /// A new, empty clash result, owned by this wrapper.
        /// </summary>
        public ClashResult() : this(ref NewRecord())
        {
        }

        /// <summary>
        /// Returns a ref into a one-element array so that the chained constructor can take it by
        /// ref; the array element outlives the method, which a local would not.
        /// </summary>
        private static unsafe ref NativeHandleInit NewRecord()
        {
            var init = new NativeHandleInit[1];
            init[0].NativePtr = NativeMethods.TestResultNew();
            // eWRAPPER: the new wrapper owns the native record just allocated.
            init[0].Ownership = NativeHandleOwnership.eWRAPPER;
            return ref init[0];
        }

        /// <summary>
        /// Wraps a native clash result, or gives null for a null pointer.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static new unsafe ClashResult InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer gives null instead of a wrapper.
            if (null == handleIn.ToPointer())
            {
                return null;
            }
            var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
            // InternalFactory chooses the wrapper type; the cast throws if that type is not a
            // ClashResult.
            return (ClashResult)InternalFactory(ref init);
        }

        private ClashResultStatus GetStatus() { return ClashIssueNative.GetStatus(this); }
        private void SetStatus(ClashResultStatus value) { ClashIssueNative.SetStatus(this, value); }
        private string GetDescription() { return ClashIssueNative.GetDescription(this); }
        private void SetDescription(string value) { ClashIssueNative.SetDescription(this, value); }
        private int GetPriority() { return ClashIssueNative.GetPriority(this); }
        private void SetPriority(int value) { ClashIssueNative.SetPriority(this, value); }
        private double GetDistance() { return ClashIssueNative.GetDistance(this); }
        private void SetDistance(double value) { ClashIssueNative.SetDistance(this, value); }
        /// <summary>
        /// The three assignee pairs differ only in the role constant they pass.
        /// </summary>
        private Assignee GetApprovedBy() { return ClashIssueNative.GetAssignee(this, ClashIssueNative.ApprovedBy); }
        private void SetApprovedBy(Assignee value) { ClashIssueNative.SetAssignee(this, ClashIssueNative.ApprovedBy, value); }
        private Assignee GetAssignedTo() { return ClashIssueNative.GetAssignee(this, ClashIssueNative.AssignedTo); }
        private void SetAssignedTo(Assignee value) { ClashIssueNative.SetAssignee(this, ClashIssueNative.AssignedTo, value); }
        private Assignee GetResolvedBy() { return ClashIssueNative.GetAssignee(this, ClashIssueNative.ResolvedBy); }
        private void SetResolvedBy(Assignee value) { ClashIssueNative.SetAssignee(this, ClashIssueNative.ResolvedBy, value); }
        private ClashResult GetRepresentativeResult() { return ClashIssueNative.GetRepresentativeResult(this); }
        /// <summary>
        /// This getter and GetBoundingBoxForView read the same native box.
        /// </summary>
        private BoundingBox3D GetBoundingBox() { return ClashIssueNative.GetBox(this); }
        private void SetBoundingBox(BoundingBox3D value) { ClashIssueNative.SetBox(this, value); }
        private BoundingBox3D GetBoundingBoxForView() { return ClashIssueNative.GetBox(this); }
        private Point3D GetClashCenter() { return ClashIssueNative.GetCenter(this); }
        private void SetClashCenter(Point3D value) { ClashIssueNative.SetCenter(this, value); }
        private bool GetHasSavedViewpoint() { return ClashIssueNative.HasSavedViewpoint(this); }
        private bool GetHasRedlines() { return ClashIssueNative.HasRedlines(this); }
        /// <summary>
        /// AddTo skips null items, so each of these adds at most one item to items.
        /// </summary>
        private void AddItem1To(ModelItemCollection items) { ClashIssueNative.AddTo(items, Item1); }
        private void AddItem2To(ModelItemCollection items) { ClashIssueNative.AddTo(items, Item2); }
        private void AddCompositeItem1To(ModelItemCollection items) { ClashIssueNative.AddTo(items, CompositeItem1); }
        private void AddCompositeItem2To(ModelItemCollection items) { ClashIssueNative.AddTo(items, CompositeItem2); }
        /// <summary>
        /// onlyMulti is set when the native issue holds no single time for this slot.
        /// </summary>
        private DateTime GetCreatedTime(ref bool onlyMulti) { return ClashIssueNative.GetTime(this, ClashIssueNative.Created, ref onlyMulti); }
        private void SetCreatedTime(DateTime value) { ClashIssueNative.SetTime(this, ClashIssueNative.Created, value); }
        private DateTime GetApprovedTime(ref bool onlyMulti) { return ClashIssueNative.GetTime(this, ClashIssueNative.Approved, ref onlyMulti); }
        private void SetApprovedTime(DateTime value) { ClashIssueNative.SetTime(this, ClashIssueNative.Approved, value); }
        private DateTime GetResolvedTime(ref bool onlyMulti) { return ClashIssueNative.GetTime(this, ClashIssueNative.Resolved, ref onlyMulti); }
        private void SetResolvedTime(DateTime value) { ClashIssueNative.SetTime(this, ClashIssueNative.Resolved, value); }
        /// <summary>
        /// Start and end differ only in which native time is taken; type is filled from the same
        /// native call.
        /// </summary>
        private DateTime GetSimulationStartTime(ref SimulationType type) { return ClashIssueNative.GetSimulationTime(this, false, ref type); }
        private DateTime GetSimulationEndTime(ref SimulationType type) { return ClashIssueNative.GetSimulationTime(this, true, ref type); }

        private SimulationType GetSimulationType(ref bool onlyMulti)
        {
            // onlyMulti is set to false before the read, whatever the issue holds; only the type
            // comes from native code.
            onlyMulti = false;
            return ClashIssueNative.GetSimulationType(this);
        }
    }
}
