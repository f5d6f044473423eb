using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// Represents a group of clash results
    /// </summary>
    public class ClashResultGroup : GroupItem, IClashResult
    {
        #region IClashResult Implementation

        /// <summary>
        /// Get or update the time the clash was created
        /// </summary>
        ///
        /// <remarks>
        /// <para>
        /// The developer may retrieve the current value and re-write the same value.
        /// However updating the value will overwrite any data written by Navisworks.
        /// </para>
        /// <para>
        /// Will return null if the value for this group varies
        /// </para>
        /// </remarks>
        public virtual DateTime? CreatedTime
        {
            // Two cases yield null here: the members disagree (flag set) or the group has no
            // children, since an empty group has no creation time to report.
            get
            {
                bool isNull = false;
                DateTime createdTime = GetCreatedTime(ref isNull);
                // Children.Count is checked on every read; when there are no children the time is
                // null regardless of the flag.
                return isNull || Children.Count == 0 ? null : (DateTime?)createdTime;
            }

            // Writing a concrete time is allowed even while the group reads as varying; only null
            // is refused.
            set
            {
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException(
                       "CreatedTime",
                       "You cannot set CreatedTime to a null time.  " +
                       "Null is only used to report that there is no single " +
                       "value amongst the results in a group."
                    );
                }
                SetCreatedTime(value.Value);
            }
        }

        /// <summary>
        /// Gets or updates the time a result was approved
        /// </summary>
        ///
        /// <remarks>
        /// The developer is not required to manage when this value should be
        /// changed, only to write access to it.
        /// </remarks>
        public virtual DateTime? ApprovedTime
        {
            // Like CreatedTime, an empty group or disagreeing members yield null.
            get
            {
                bool isNull = false;
                DateTime createdTime = GetApprovedTime(ref isNull);
                return isNull || Children.Count == 0 ? null : (DateTime?)createdTime;
            }

            set
            {
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException(
                       "ApprovedTime",
                       "You cannot set ApprovedTime to a null time.  " +
                       "Null is only used to report that there is no single " +
                       "value amongst the results in a group."
                    );
                }
                SetApprovedTime(value.Value);
            }
        }

        /// <summary>
        /// Gets the simulation type for this result.
        /// </summary>
        public virtual SimulationType? SimulationType
        {
            // Unlike the time properties, this does not test Children.Count, so an empty group
            // relies on the native flag alone.
            get
            {
                bool isNull = false;
                SimulationType type = GetSimulationType(ref isNull);
                return isNull ? null : (SimulationType?)type;
            }
        }

        /// <summary>
        /// Gets the simulation start time for this result.
        /// </summary>
        public virtual DateTime? SimulationStartTime
        {
            // The simulation type written back by the native call acts as the presence flag;
            // default means no start time.
            get
            {
                SimulationType type = default(SimulationType);
                DateTime startTime = GetSimulationStartTime(ref type);
                return (type != default(SimulationType)) ? (DateTime?)startTime : null;
            }
        }

        /// <summary>
        /// Gets the simulation end time for this result.
        /// </summary>
        public virtual DateTime? SimulationEndTime
        {
            // Same presence rule as the start time: a default simulation type yields null.
            get
            {
                SimulationType type = default(SimulationType);
                DateTime endTime = GetSimulationEndTime(ref type);
                return (type != default(SimulationType)) ? (DateTime?)endTime : null;
            }
        }

        /// <summary>
        /// Get a collection of the comments associated with this result
        /// </summary>
        ///
        /// <remarks>
        /// Modify the content of this collection to change what is saved
        /// at the end of the workflow.
        /// </remarks>
        public virtual CommentCollection Comments
        {
            get { return base.Comments; }
        }

        /// <summary>
        /// Creates a copy of this item
        /// </summary>
        ///
        /// <returns>
        /// The new copied item
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopy()
        {
            return (IClashResult)base.CreateCopy();
        }

        /// <summary>
        /// Creates a copy of this item but not any of its children
        /// </summary>
        ///
        /// <returns>
        /// The new copied item
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopyWithoutChildren()
        {
            // Delegates to the base copy and casts to the interface; the cast holds only while the
            // base copy implements IClashResult.
            return (IClashResult)base.CreateCopyWithoutChildren();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="init">Native handle initialization data</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ClashResultGroup(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="reserved">Reserved for future use</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // This call will create a wrapper for the handle.  If necessary it will
            // create sub-level wrappers.
            ClashResultGroup wrapper = new ClashResultGroup(ref reserved);

            // This will mark the root wrapper as owned, by default it is borrowed.  The ownership
            // scheme is used to determine who will be responsible for the cleanup or cache removal
            // of the native portion of the wrapper.
            NativeHandleImpl.GetOwnership(wrapper);

            // Returns the wrapper already marked as owned, so the managed side handles cleanup of
            // the native part.
            return wrapper;
        }

        #endregion

        #region Native access

        internal unsafe LcOclTestResultGroup* GetNativePtr()
        {
            // The handle is reinterpreted as the native group type; this holds only for wrappers
            // created for groups.
            return (LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this);
        }

        /// <summary>
        /// Readonly is based on ownership in this case.  If the native object was returned from Navisworks,
        /// it will be readonly.  If it is owned by the user, it will be writable.  Modification is mitigated
        /// by the <see cref="ClashDocument"/> WriteAccess property.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Writability depends only on ownership; any further limit on writes is left to
                // the document's write access.
                return this.InternalIsReadOnlyByOwnership();
            }
        }

        #endregion

        #region Data access
        /// <summary>
        /// Get or update this group's name
        /// </summary>
        public virtual string DisplayName
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>
        /// Get or update the status of this group
        /// </summary>
        public virtual ClashResultStatus Status
        {
            get { return GetStatus(); }
            set { SetStatus(value); }
        }

        #region Varying properties

        /// <summary>
        /// Same order as the other native getters: runtime check, copy into a managed string, then
        /// KeepAlive.
        /// </summary>
        private unsafe string GetDescription()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            string result = new string(Module1.bia(GetNativePtr()));

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets or updates the description field on the result
        /// </summary>
        ///
        /// <remarks>
        /// Will return null if the result is varying
        /// </remarks>
        public virtual string Description
        {
            get { return GetDescription(); }
            set { SetDescription(value); }
        }

        /// <summary>
        /// The native varies flag is marshalled as a one-byte bool on the return.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetDescriptionVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhz(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the description field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool DescriptionVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetDescriptionVaries(); }
        }


        /// <summary>
        /// Gets or updates the distance for the representative result
        /// in this group
        /// </summary>
        public virtual double Distance
        {
            // Distance goes through the shared group accessor with no varies flag, so it reports
            // one value even when members differ.
            get { return GetDistance(); }
            set { SetDistance(value); }
        }

        private unsafe string GetApprovedBy()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            string result = new string(Module1.bhy(GetNativePtr()));

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets or updates the approving user on all members of this group
        /// </summary>
        ///
        /// <remarks>
        /// Will return null if the result is varying
        /// </remarks>
        public virtual string ApprovedBy
        {
            get { return GetApprovedBy(); }
            set { SetApprovedBy(value); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetApprovedByVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhx(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the approved by field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool ApprovedByVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetApprovedByVaries(); }
        }

        private unsafe string GetAssignedTo()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            string result = new string(Module1.bhw(GetNativePtr()));

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets or updates the project person to whom each member in this group is related
        /// </summary>
        ///
        /// <remarks>
        /// Will return null if the result is varying
        /// </remarks>
        public virtual string AssignedTo
        {
            get { return GetAssignedTo(); }
            set { SetAssignedTo(value); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetAssignedToVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhv(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the related to field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool AssignedToVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetAssignedToVaries(); }
        }

        /// <summary>
        /// The simulation name is copied into a managed string before KeepAlive, so later native
        /// changes do not affect it.
        /// </summary>
        private unsafe string GetSimulationEventName()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            string result = new string(Module1.bhu(GetNativePtr()));

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets the name of the Timeliner simulation for all members of this 
        /// collection.
        /// </summary>
        public virtual string SimulationName
        {
            get { return GetSimulationEventName(); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetSimulationEventNameVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bht(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the simulation event name varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool SimulationEventNameVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetSimulationEventNameVaries(); }
        }

        #endregion

        /// <summary>
        /// Used by the user interface.  For a group, this will return
        /// the first member for status purposes.
        ///
        /// If the result is not a group, it will just be itself.
        /// </summary>
        public virtual ClashResult RepresentativeResult
        {
            get { return GetRepresentativeResult(); }
        }

        /// <summary>
        /// Get or update the bounding box of this group
        /// </summary>
        public virtual BoundingBox3D BoundingBox
        {
            // The group exposes a single settable box with no varies flag; reading never returns
            // null for disagreement.
            get { return GetBoundingBox(); }
            set { SetBoundingBox(value); }
        }

        /// <summary>
        /// Gets a bounding box that may be appropriate for a 
        /// view. This bounding box is calculated from the default 
        /// bounding box and any redlines.
        /// </summary>
        public virtual BoundingBox3D ViewBounds
        {
            get { return GetBoundingBoxForView(); }
        }

        /// <summary>
        /// Gets or updates the center point of this group
        /// </summary>
        ///
        /// <remarks>
        /// Setting the value to null will reset this value to null
        /// and it will recalculate from the bounding box.  You can also reset it with the property setter.
        /// <para>
        /// Any result in a group can be changed to have a user defined center point.
        /// </para>
        /// </remarks>
        public virtual Point3D Center
        {
            get { return GetClashCenter(); }
            set { SetClashCenter(value); }
        }

        #region Agreeing properties
        /// <summary>
        /// These agreeing flags pair with the nullable time and type getters, so a caller can tell
        /// varying members apart from an empty group.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetCreatedTimeVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhs(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the create time field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool CreatedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetCreatedTimeVaries(); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetApprovedTimeVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhr(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the approval time field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool ApprovedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetApprovedTimeVaries(); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetSimulationTypeVaries()
        {
            // Threadsafety enforcement
            NativeHandleImpl.RuntimeChecks(this, true);

            // Get the native results
            bool result = Module1.bhq(GetNativePtr());

            // Keep this managed object safe from the finalizer while in this API call
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Gets whether or not the simulation type field varies 
        /// amongst the members of the collection.
        /// </summary>
        public virtual bool SimulationTypeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetSimulationTypeVaries(); }
        }

        #endregion

        /// <summary>
        /// Get the first selection of interest
        /// </summary>
        public virtual ModelItemCollection Selection1
        {
            get
            {
                // Each read builds a fresh collection; editing it changes nothing in the group.
                ModelItemCollection result = new ModelItemCollection();
                AddItem1To(result);

                return result;
            }
        }

        /// <summary>
        /// Get the second selection of interest
        /// </summary>
        public virtual ModelItemCollection Selection2
        {
            get
            {
                ModelItemCollection result = new ModelItemCollection();
                AddItem2To(result);

                return result;
            }
        }

        /// <summary>
        /// Get the item under the first composite item 
        /// where the clash occurred
        /// </summary>
        public virtual ModelItemCollection CompositeItemSelection1
        {
            get
            {
                ModelItemCollection result = new ModelItemCollection();
                AddCompositeItem1To(result);

                return result;
            }
        }

        /// <summary>
        /// Get the item under the second composite item 
        /// where the clash occurred
        /// </summary>
        public virtual ModelItemCollection CompositeItemSelection2
        {
            get
            {
                ModelItemCollection result = new ModelItemCollection();
                AddCompositeItem2To(result);

                return result;
            }
        }

        /// <summary>
        /// Result has a viewpoint associated with it 
        /// that can be restored.
        /// </summary>
        public virtual bool HasSavedViewpoint
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetHasSavedViewpoint(); }
        }

        /// <summary>
        /// Result has redlines associated with it 
        /// that can be restored.
        /// </summary>
        public virtual bool HasRedlines
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetHasRedlines(); }
        }

        #endregion
    }
}
