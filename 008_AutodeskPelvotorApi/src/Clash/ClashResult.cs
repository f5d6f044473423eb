/*
 * Wraps a single native clash test result as a managed object and exposes its name, status,
 * assignees, times, geometry, model item paths and external link as properties. Most properties
 * forward to Get/Set helpers that the class or its base provides. The private members here reach
 * the native result directly: they check the handle with NativeHandleImpl.RuntimeChecks, cast it
 * to an LcOclTestResult pointer and call into NativeMethods, and most then call GC.KeepAlive. The
 * nullable time getters turn the native multi-value flag into null. The Varies flags are constant
 * false, since a single result holds one value per field.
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
    public partial class ClashResult : SavedItem, IClashResult
    {
        #region ClashResult creators

        /// <summary>
        /// Reached only through InternalFactory or a subclass, and passes the native init data by
        /// reference to the base wrapper. The attributes hide it from editor completion and silence
        /// the rule against ref parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected ClashResult(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Builds the wrapper from the init data and calls NativeHandleImpl.GetOwnership on it
        /// before returning it as a NativeHandle, so ownership is settled before any caller
        /// receives the object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle result = new ClashResult(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        #endregion

        #region Read only

        /// <summary>
        /// Read-only state comes from how the handle is owned, through
        /// InternalIsReadOnlyByOwnership, rather than from a flag stored in this class.
        /// </summary>
        public override bool IsReadOnly
        {
            // U1 marshals the bool as a single byte; every bool getter below carries the same
            // attribute.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        #endregion

        #region Native pointer

        /// <summary>
        /// Returns the raw LcOclTestResult pointer without running RuntimeChecks. KeepAlive here
        /// keeps the wrapper reachable only until the pointer has been read, so a caller must keep
        /// the object alive itself for as long as it uses the pointer, as SetExternalLink does with
        /// its trailing KeepAlive(this).
        /// </summary>
        internal unsafe global::LcOclTestResult* GetNativePtr()
        {
            void* ptr = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcOclTestResult*)ptr;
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
        /// Reads the test type from native code and converts it with a plain enum cast, so
        /// ClashTestType must share numeric values with LcOclClashTest.TestType. A value with no
        /// matching member passes through unchecked rather than being rejected.
        /// </summary>
        private unsafe ClashTestType GetRunTestType()
        {
            NativeHandleImpl.RuntimeChecks(this);

            LcOclClashTest.TestType type = global::NativeMethods.TestResultGetTestType((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer());
            // Keeps this wrapper reachable until the native call has returned, so it cannot be
            // collected while its raw pointer is still in use. The same step follows most native
            // calls in this class.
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

        #endregion

        #region SimulationEventName

        /// <summary>
        /// Copies the native null-terminated event name into a new managed string, so the returned
        /// value no longer depends on native memory after the call. SimulationName is the public
        /// property over this helper.
        /// </summary>
        private unsafe string GetSimulationEventName()
        {
            NativeHandleImpl.RuntimeChecks(this);

            string result = new string(global::NativeMethods.TestResultGetSimulationEventName((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer()));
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

        #region CreateCopyWithoutChildren

        /// <summary>
        /// Explicit IClashResult implementation that forwards to the public CreateCopy and casts
        /// its result to the interface. The cast throws InvalidCastException if the copy does not
        /// implement IClashResult.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopy()
        {
            return (IClashResult) CreateCopy();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        IClashResult IClashResult.CreateCopyWithoutChildren()
        {
            return CreateCopyWithoutChildren();
        }
        /// <summary>
        /// Asks native code for a copy of this result without its children. The returned pointer is
        /// wrapped through InternalCreator with NativeHandleOwnership.Hard, with this result passed
        /// along. The cast to ClashResult throws if the created wrapper is of another type.
        /// </summary>
        public unsafe ClashResult CreateCopyWithoutChildren()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return (ClashResult) InternalCreator(new IntPtr(global::NativeMethods.TestResultCreateCopyWithoutChildren((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer())), NativeHandleOwnership.Hard, this);
        }

        #endregion

        #region Paths

        /// <summary>
        /// Builds a new ModelItem on every call. The value from TestResultGetPath1 is dereferenced
        /// as a pointer to an LcOaPath pointer, a fresh path handle is created from it, and this
        /// result is passed to InternalCustomCreator as its NativeHandle argument. GetPath2 follows
        /// the same steps for the second item.
        /// </summary>
        private unsafe ModelItem GetPath1()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ModelItem.InternalCustomCreator(new IntPtr(global::NativeMethods.CreatePathHandle(*(global::LcOaPath**)global::NativeMethods.TestResultGetPath1((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer()))), (NativeHandle) this);
        }

        public ModelItem Item1
        {
            get { return GetPath1(); }
        }

        private unsafe ModelItem GetPath2()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ModelItem.InternalCustomCreator(new IntPtr(global::NativeMethods.CreatePathHandle(*(global::LcOaPath**)global::NativeMethods.TestResultGetPath2((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer()))), (NativeHandle) this);
        }

        public ModelItem Item2
        {
            get { return GetPath2(); }
        }

        /// <summary>
        /// Unlike GetPath1, the composite getter passes its native result straight to
        /// CreatePathHandle without the extra dereference, so the two kinds of native getter return
        /// differently shaped values. Keep the casts matched if either signature changes.
        /// </summary>
        private unsafe ModelItem GetCompositePath1()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ModelItem.InternalCustomCreator(new IntPtr(global::NativeMethods.CreatePathHandle(global::NativeMethods.TestResultGetCompositePath1((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer()))), (NativeHandle) this);
        }

        public ModelItem CompositeItem1
        {
            get { return GetCompositePath1(); }
        }

        private unsafe ModelItem GetCompositePath2()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ModelItem.InternalCustomCreator(new IntPtr(global::NativeMethods.CreatePathHandle(global::NativeMethods.TestResultGetCompositePath2((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer()))), (NativeHandle) this);
        }

        public ModelItem CompositeItem2
        {
            get { return GetCompositePath2(); }
        }

        #endregion

        #region Paths

        /// <summary>
        /// Builds a new ModelItemCollection on each read and fills it through AddItem1To, so every
        /// caller gets its own collection. The other three selection properties follow the same
        /// pattern, each with its own Add helper.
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
        /// Wraps the native external link with NativeHandleOwnership.Weak, in contrast to the Hard
        /// ownership given to the copy in CreateCopyWithoutChildren. A new wrapper is made on each
        /// read.
        /// </summary>
        private unsafe ExternalLink GetExternalLink()
        {
            NativeHandleImpl.RuntimeChecks(this);

            return ExternalLink.InternalCreator(new IntPtr(global::NativeMethods.TestResultGetExternalLink((global::LcOclTestResult*)NativeHandleImpl.GetHandle(this).ToPointer())), NativeHandleOwnership.Weak, this);
        }

        /// <summary>
        /// Replaces the native link with the given one. A null link raises ArgumentNullException
        /// and a disposed one raises ArgumentException, both before the link's own handle is read.
        /// </summary>
        private unsafe void SetExternalLink(ExternalLink link)
        {
            NativeHandleImpl.RuntimeChecks(this, false);

            global::LcOclTestResult* ptr = GetNativePtr();
            if (null == link)
            {
                throw new ArgumentNullException("link", "Argument 'link' is null");
            }

            if (null != link && link.IsDisposed)
            {
                throw new ArgumentException("Argument 'link' has been Disposed", "link");
            }

            global::LcOclTestIssueExternalLink* pLink = (global::LcOclTestIssueExternalLink*)NativeHandleImpl.GetHandle(link).ToPointer();

            global::NativeMethods.TestResultSetExternalLink(ptr, pLink);

            // Only raw pointers were passed to TestResultSetExternalLink, so both wrappers must
            // stay reachable until it has returned.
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
        /// <summary>
        /// Null signals that there is no single value. GetCreatedTime sets onlyMulti through its
        /// ref parameter, and when that flag is set the returned DateTime is discarded. For
        /// example, if onlyMulti comes back true the getter yields null whatever val holds; if it
        /// stays false the getter yields val.
        /// </summary>
        public virtual DateTime? CreatedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetCreatedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti)
                {
                    result = val;
                }
                GC.KeepAlive(this);

                return result;
            }
            set
            {
                // Null is reserved for reporting the multi-value case, so it cannot be written
                // back: a null value raises ArgumentOutOfRangeException before SetCreatedTime
                // runs. ApprovedTime and ResolvedTime below apply the same rule.
                if (!value.HasValue)
                {
                    throw new ArgumentOutOfRangeException("CreatedTime", "You cannot set CreatedTime to a null time.  Null is only used to report that there is no single value amongst the results in a group.");
                }
                DateTime val = value.Value;
                SetCreatedTime(val);
                GC.KeepAlive(this);
            }
        }

        public virtual DateTime? ApprovedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetApprovedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti)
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

        public virtual DateTime? ResolvedTime
        {
            get
            {
                bool onlyMulti = false;
                DateTime val = GetResolvedTime(ref onlyMulti);

                DateTime? result = null;
                if (!onlyMulti)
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

        /// <summary>
        /// Read-only, and follows the same onlyMulti rule as CreatedTime: it returns null when the
        /// native side reports no single value.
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

        /// <summary>
        /// Whether a start time is present is judged by the type that GetSimulationStartTime writes
        /// back. If simType is still default(SimulationType), val is discarded and null is
        /// returned; any other type returns val. SimulationEndTime uses the same test.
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

        #region IGroupItem

        /// <summary>
        /// A single result holds exactly one value for every field, so this flag and the other
        /// Varies flags below return a constant false. ClashResultGroup answers the same questions
        /// from native data.
        /// </summary>
        public virtual bool TestTypeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool ApprovedByVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool ApprovedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool ResolvedByVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool ResolvedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool CreatedTimeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool SimulationEventNameVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool SimulationTypeVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool AssignedToVaries
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        #endregion
    }
}
