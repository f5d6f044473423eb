/*
 * Wraps a native group of clash test results as a managed object with the same IClashResult
 * surface as a single result. Name, status, assignees, geometry and paths come through Get/Set
 * helpers from the class or its base. The members here query the native group through
 * NativeMethods after NativeHandleImpl.RuntimeChecks. Each Varies property is answered by its own
 * native call. The created, approved and resolved time getters return null both when native code
 * reports several values and when the group has no children. The copy operations reach the
 * interface through explicit implementations.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Clash
{
    public partial class ClashResultGroup : GroupItem, IClashResult
    {
        #region ClashResultGroup creators

        /// <summary>
        /// Protected constructor, reached through InternalFactory or a subclass, that passes the
        /// native init data by reference to the GroupItem base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected ClashResultGroup(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Constructs the group wrapper and calls NativeHandleImpl.GetOwnership on it before
        /// returning it as a NativeHandle, so ownership is settled before any caller sees the
        /// object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle result = new ClashResultGroup(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        #endregion

        #region Read only

        /// <summary>
        /// As for a single result, read-only state comes from the handle's ownership through
        /// InternalIsReadOnlyByOwnership.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        #endregion

        #region Native pointer

        /// <summary>
        /// Returns the raw LcOclTestResultGroup pointer without RuntimeChecks. KeepAlive covers
        /// only this method, so callers such as SetExternalLink must keep the group alive
        /// themselves until they have finished with the pointer.
        /// </summary>
        internal unsafe global::LcOclTestResultGroup* GetNativePtr()
        {
            void* ptr = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcOclTestResultGroup*)ptr;
        }

        #endregion

        #region Name

        public virtual string DisplayName
        {
            get
            {
                return GetName();
            }
            set
            {
                SetName(value);
            }
        }

        #endregion

        #region Status

        public virtual ClashResultStatus Status
        {
            get
            {
                return GetStatus();
            }
            set
            {
                SetStatus(value);
            }
        }

        #endregion

        #region RunTest

        /// <summary>
        /// The group's test type arrives from native code and is converted with a plain numeric
        /// enum cast, so unmatched values pass through rather than being rejected. TestTypeVaries
        /// is read by a separate native call, so a caller that checks both makes two round trips.
        /// </summary>
        private unsafe ClashTestType GetRunTestType()
        {
            NativeHandleImpl.RuntimeChecks(this);

            LcOclClashTest.TestType type = global::NativeMethods.TestResultGroupGetTestType((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);
            return (ClashTestType)type;
        }

        public virtual ClashTestType TestType
        {
            get
            {
                return GetRunTestType();
            }
        }

        /// <summary>
        /// Asks the native group for its test type flag. In ClashResult the matching property is a
        /// constant false, but here every Varies value comes from the native group.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetRunTestTypeVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetTestTypeVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool TestTypeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetRunTestTypeVaries();
            }
        }

        #endregion

        #region Description

        public virtual string Description
        {
            get
            {
                return GetDescription();
            }
            set
            {
                SetDescription(value);
            }
        }

        #endregion

        #region Priority

        public virtual int Priority
        {
            get
            {
                return GetPriority();
            }
            set
            {
                SetPriority(value);
            }
        }

        #endregion

        #region Distance

        public virtual double Distance
        {
            get
            {
                return GetDistance();
            }
            set
            {
                SetDistance(value);
            }
        }

        #endregion

        #region Approved by

        public virtual Assignee ApprovedBy
        {
            get
            {
                return GetApprovedBy();
            }
            set
            {
                SetApprovedBy(value);
            }
        }

        /// <summary>
        /// Same steps as GetRunTestTypeVaries: check the handle, query the native group, keep the
        /// wrapper alive until the call returns, then return the flag. The other Varies helpers
        /// below differ only in the native function they call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetApprovedByVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetApprovedByVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool ApprovedByVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetApprovedByVaries();
            }
        }

        #endregion

        #region Assigned to

        public virtual Assignee AssignedTo
        {
            get
            {
                return GetAssignedTo();
            }
            set
            {
                SetAssignedTo(value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetAssignedToVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetAssignedToVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool AssignedToVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetAssignedToVaries();
            }
        }

        #endregion

        #region Resolved by

        public virtual Assignee ResolvedBy
        {
            get
            {
                return GetResolvedBy();
            }
            set
            {
                SetResolvedBy(value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetResolvedByVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetResolvedByVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool ResolvedByVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetResolvedByVaries();
            }
        }

        #endregion

        #region SimulationEventName

        /// <summary>
        /// Copies the native null-terminated event name into a managed string so the result does
        /// not depend on native memory afterwards. SimulationEventNameVaries is read by a separate
        /// native call.
        /// </summary>
        private unsafe string GetSimulationEventName()
        {
            NativeHandleImpl.RuntimeChecks(this);

            string result = new string(global::NativeMethods.TestResultGroupGetSimulationEventName((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer()));
            GC.KeepAlive(this);

            return result;
        }

        public virtual string SimulationName
        {
            get
            {
                return GetSimulationEventName();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetSimulationEventNameVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetSimulationEventNameVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool SimulationEventNameVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetSimulationEventNameVaries();
            }
        }

        #endregion

        #region Representative Result
        public virtual ClashResult RepresentativeResult
        {
            get
            {
                return GetRepresentativeResult();
            }
        }
        #endregion

        #region BoundingBox
        /// <summary>
        /// Bounding box, view bounds and centre call the same-named helpers as ClashResult; the
        /// group adds no geometry calls of its own here.
        /// </summary>
        public virtual BoundingBox3D BoundingBox
        {
            get
            {
                return GetBoundingBox();
            }
            set
            {
                SetBoundingBox(value);
            }
        }
        #endregion

        #region ViewBounds
        public virtual BoundingBox3D ViewBounds
        {
            get
            {
                return GetBoundingBoxForView();
            }
        }
        #endregion

        #region CenterPoint
        public virtual Point3D Center
        {
            get
            {
                return GetClashCenter();
            }
            set
            {
                SetClashCenter(value);
            }
        }
        #endregion

        #region Created Time

        /// <summary>
        /// Native flag for created time. The CreatedTime getter below does not consult this flag,
        /// or the approved and resolved ones; it relies instead on onlyMulti and the child count.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetCreatedTimeVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetCreatedTimeVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool CreatedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetCreatedTimeVaries();
            }
        }

        #endregion

        #region Approved Time

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetApprovedTimeVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetApprovedTimeVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool ApprovedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetApprovedTimeVaries();
            }
        }

        #endregion

        #region Resolved Time

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetResolvedTimeVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetResolvedTimeVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool ResolvedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetResolvedTimeVaries();
            }
        }

        #endregion


        #region Simulation Type

        /// <summary>
        /// Native flag for simulation type. The SimulationType getter does not read it and relies
        /// on the onlyMulti value from GetSimulationType instead.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetSimulationTypeVaries()
        {
            NativeHandleImpl.RuntimeChecks(this);

            bool result = global::NativeMethods.TestResultGroupGetSimulationTypeVaries((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer());
            GC.KeepAlive(this);

            return result;
        }

        public virtual bool SimulationTypeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetSimulationTypeVaries();
            }
        }

        #endregion

        #region Paths

        /// <summary>
        /// A new ModelItemCollection is built on each read and filled by AddItem1To, so callers
        /// always get their own collection. The three properties after it follow the same steps,
        /// each with its own Add helper.
        /// </summary>
        public virtual ModelItemCollection Selection1
        {
            get
            {

                ModelItemCollection selectionPaths = new ModelItemCollection();

                AddItem1To(selectionPaths);
                return selectionPaths;
            }
        }

        public virtual ModelItemCollection Selection2
        {
            get
            {

                ModelItemCollection selectionPaths = new ModelItemCollection();

                AddItem2To(selectionPaths);
                return selectionPaths;
            }
        }

        public virtual ModelItemCollection CompositeItemSelection1
        {
            get
            {
                ModelItemCollection selectionPaths = new ModelItemCollection();
                AddCompositeItem1To(selectionPaths);
                return selectionPaths;
            }
        }

        public virtual ModelItemCollection CompositeItemSelection2
        {
            get
            {
                ModelItemCollection selectionPaths = new ModelItemCollection();
                AddCompositeItem2To(selectionPaths);
                return selectionPaths;
            }
        }
        #endregion

        #region Properties

        #region IncludeSnapshot
        public virtual bool HasSavedViewpoint
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetHasSavedViewpoint();
            }
        }

        #endregion

        #region Redlines
        public virtual bool HasRedlines
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetHasRedlines();
            }
        }
        #endregion
        #endregion

        #region External Link
        /// <summary>
        /// Wraps the native link with NativeHandleOwnership.Weak and passes this group along to
        /// InternalCreator; a new wrapper is made on each read.
        /// </summary>
        private unsafe ExternalLink GetExternalLink()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ExternalLink.InternalCreator(new IntPtr(global::NativeMethods.TestResultGroupGetExternalLink((global::LcOclTestResultGroup*)NativeHandleImpl.GetHandle(this).ToPointer())), NativeHandleOwnership.Weak, this);
        }

        /// <summary>
        /// Checks happen in a fixed order: the handle is checked, then the native pointer is read.
        /// A null link then raises ArgumentNullException and a disposed link raises
        /// ArgumentException, both before the link's own handle is fetched.
        /// </summary>
        private unsafe void SetExternalLink(ExternalLink link)
        {
            NativeHandleImpl.RuntimeChecks(this, false);

            global::LcOclTestResultGroup* ptr = GetNativePtr();
            if (null == link)
            {
                throw new ArgumentNullException("link", "Argument 'link' is null");
            }

            if (null != link && link.IsDisposed)
            {
                throw new ArgumentException("Argument 'link' has been Disposed", "link");
            }

            global::LcOclTestIssueExternalLink* pLink = (global::LcOclTestIssueExternalLink*)NativeHandleImpl.GetHandle(link).ToPointer();

            global::NativeMethods.TestResultGroupSetExternalLink(ptr, pLink);

            // Only raw pointers reached TestResultGroupSetExternalLink, so both wrappers are kept
            // reachable until it has returned.
            GC.KeepAlive(link);
            GC.KeepAlive(this);
        }

        public virtual ExternalLink ExternalLink
        {
            get { return GetExternalLink(); }
            set { SetExternalLink(value); }
        }
        #endregion

        #region IClashResult

        #region CreatedTime
        /// <summary>
        /// Null has two causes here: GetCreatedTime sets onlyMulti through its ref parameter, or
        /// the group has no children. For example, a group with zero children gives null even when
        /// onlyMulti stays false, while a group with three children and onlyMulti false gives val.
        /// ApprovedTime and ResolvedTime use the same test.
        /// </summary>
        public virtual DateTime? CreatedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetCreatedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti && Children.Count > 0)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
            set
            {
                // Null is reserved for the no-single-value report, so writing it raises
                // ArgumentOutOfRangeException before SetCreatedTime is reached.
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException("CreatedTime", "You cannot set CreatedTime to a null time.  Null is only used to report that there is no single value amongst the results in a group.");
                }
                DateTime val = value.Value;
                SetCreatedTime(val);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region ApprovedTime
        public virtual DateTime? ApprovedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetApprovedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti && Children.Count > 0)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
            set
            {
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException("ApprovedTime", "You cannot set ApprovedTime to a null time.  Null is only used to report that there is no single value amongst the results in a group.");
                }
                DateTime val = value.Value;
                SetApprovedTime(val);
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region ResolvedTime

        public virtual DateTime? ResolvedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetResolvedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti && Children.Count > 0)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
            set
            {
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException("ResolvedTime", "You cannot set ResolvedTime to a null time.  Null is only used to report that there is no single value amongst the results in a group.");
                }
                DateTime val = value.Value;
                SetResolvedTime(val);
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region SimulationType
        /// <summary>
        /// Unlike the three time properties above, this getter does not look at Children.Count.
        /// Null comes only from the onlyMulti flag, so an empty group returns whatever
        /// GetSimulationType yields.
        /// </summary>
        public virtual SimulationType? SimulationType
        {
            get
            {
                bool onlyMulti = false;
                SimulationType val = GetSimulationType(ref onlyMulti);

                SimulationType? result = null;
                if (!onlyMulti)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
        }
        #endregion

        #region SimulationStartTime

        /// <summary>
        /// A start time counts as present only if GetSimulationStartTime writes back a type other
        /// than default(SimulationType); otherwise val is dropped and null is returned. No child
        /// count check is made here, and SimulationEndTime applies the same test.
        /// </summary>
        public virtual DateTime? SimulationStartTime
        {
            get
            {
                SimulationType simType = default(SimulationType);

                DateTime val = GetSimulationStartTime(ref simType);

                DateTime? result = null;
                if (default(SimulationType) != simType)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
        }

        #endregion

        #region SimulationEndTime

        public virtual DateTime? SimulationEndTime
        {
            get
            {
                SimulationType simType = default(SimulationType);

                DateTime val = GetSimulationEndTime(ref simType);

                DateTime? result = null;
                if (default(SimulationType) != simType)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
        }
        #endregion

        #region Comments
        /// <summary>
        /// Gets the collection of <see cref="Comment" /> associated with this
        /// object.
        /// </summary>
        public virtual CommentCollection Comments
        {
            // Forwards to the base class collection unchanged.
            get
            {
                return base.Comments;
            }
        }
        #endregion

        #endregion

        #region ICreateCopyWithoutChildren

        /// <summary>
        /// The result of CreateCopy is cast through object, which turns the conversion into a
        /// runtime check: it throws InvalidCastException if the returned copy does not implement
        /// IClashResult.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopy()
        {
            return (IClashResult)(object)CreateCopy();
        }

        /// <summary>
        /// Uses the same cast through object for the copy without children, so a copy that is not
        /// an IClashResult fails only at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopyWithoutChildren()
        {
            return (IClashResult)(object)CreateCopyWithoutChildren();
        }

        #endregion
    }
}
