using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
   /// <summary>
   /// Represents a clash
   /// </summary>
   ///
   /// <remarks>
   /// <para>
   /// Most of the <see cref="ClashResult"/> properties are readonly.  
   /// These properties are maintained by Navisworks when a new test is run.
   /// Changes to these values will not be saved.
   /// </para>
   /// <para>
   /// The writable properties of a result describe user workflow on that result.
   /// The developer is not required to manage when these properties of a clash result should be
   /// changed, only to write access to them.
   /// </para>
   /// <para>
   /// If any the write access properties are changed while the clash is a member of 
   /// a <see cref="ClashResultGroup"/> the group containing memement of the result will have its appropriate properties updated.
   /// This propagation of property value is a recursive operation beginning with the directmost
   /// parent of the clashed result and working up the hierarchy.
   /// Other members of these groups may no longer conform to the new values and will be marked
   /// in their groups property as varying.
   /// </para>
   /// </remarks>
   public partial class ClashResult : SavedItem, IClashResult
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
      /// </remarks>
      public virtual DateTime? CreatedTime
      {

         // The getter reads through an out flag rather than a nullable return; when the flag comes
         // back set, the returned DateTime is not meaningful and null is reported instead.
         get
         {
            bool isNull = false;
            DateTime createdTime = GetCreatedTime(ref isNull);
            return isNull ? null : (DateTime?)createdTime;
         }

         // Null is reserved for reporting "no single value" on reads, so the setter rejects it
         // before any native write happens.
         set
         {
            // Checking HasValue first means value.Value below can never throw
            // InvalidOperationException; the caller sees ArgumentOutOfRangeException instead.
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
         // Same null protocol as CreatedTime: the out flag decides whether the returned time is
         // reported at all.
         get
         {
            bool isNull = false;
            DateTime createdTime = GetApprovedTime(ref isNull);
            return isNull ? null : (DateTime?)createdTime;
         }

         // As with CreatedTime, null can be read but never written, so a caller cannot clear an
         // approval time through this setter.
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
         // The native call signals an absent simulation type through the flag, so the enum value
         // is only trusted when the flag stays false.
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
         // Start time has no separate null flag; the simulation type written back by the native
         // call doubles as one. If it is left at the enum default, the time is treated as absent
         // and null is returned.
         get
         {
            // The type must start at default so that a native call which never writes it still
            // yields null rather than a stale value.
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
         // Mirrors SimulationStartTime: the end time is reported only when the returned simulation
         // type differs from the enum default.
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
      /// Any clash result that is generated by Navisworks is readonly.
      /// Results created by the developer (e.g <see cref="SavedItem"/>) are mutable.
      /// </summary>
      public override bool IsReadOnly
      {
         // U1 marshals the bool as a single byte to match the native boolean on the interop
         // boundary.
         [return: MarshalAs(UnmanagedType.U1)]
         get { return this.InternalIsReadOnlyByOwnership(); }
      }

      /// <summary>
      /// Get or visually update the result's status
      /// </summary>
      ///
      /// <remarks>
      /// Setting the status of a result do not cause any changes in the
      /// result's state.
      /// </remarks>
      public virtual ClashResultStatus Status
      {
         get { return GetStatus(); }
         set { SetStatus(value); }
      }

      /// <summary>
      /// Gets whether the APPROVE BY value varies in the collection
      /// </summary>
      public virtual bool ApprovedByVaries
      {
         // A single result has nothing to vary against, so every *Varies property on this class is
         // a constant false; only groups compute it.
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }


      /// <summary>
      /// Gets whether the approval time varies in the collection
      /// </summary>
      public virtual bool ApprovedTimeVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }


      /// <summary>
      /// Gets whether the create time varies in the collection
      /// </summary>
      public virtual bool CreatedTimeVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }


      /// <summary>
      /// Gets whether the description varies in the collection
      /// </summary>
      public virtual bool DescriptionVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }


      /// <summary>
      /// Gets whether the simulation event name varies in the collection
      /// </summary>
      public virtual bool SimulationEventNameVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }

      /// <summary>
      /// Gets whether the simulation type varies in the collection
      /// </summary>
      public virtual bool SimulationTypeVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
      }

      /// <summary>
      /// Gets whether the 'related to' varies in the collection
      /// </summary>
      public virtual bool AssignedToVaries
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return false; }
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
         // The base copy is cast to the interface; the cast holds only while the base produces an
         // object implementing IClashResult.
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
         return CreateCopyWithoutChildren();
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Internal constructor
      /// </summary>
      /// <param name="init">Native handle initialization data</param>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected ClashResult(ref NativeHandleInit init)
          : base(ref init)
      {
      }

      /// <summary>
      /// Internal use only
      /// </summary>
      /// <param name="reserved">Reserved for future use</param>
      /// <returns></returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         // This call will create a wrapper for the handle.  If necessary it will
         // create sub-level wrappers.
         ClashResult wrapper = new ClashResult(ref reserved);

         // This will mark the root wrapper as owned, by default it is borrowed.  The ownership
         // scheme is used to determine who will be responsible for the cleanup or cache removal
         // of the native portion of the wrapper.
         NativeHandleImpl.GetOwnership(wrapper);

         // The wrapper is returned as owned after GetOwnership, so the managed side becomes
         // responsible for cleanup or cache removal of the native part.
         return wrapper;
      }

      #endregion

      #region Native access

      internal unsafe LcOclTestResult* GetNativePtr()
      {
         // The stored handle is reinterpreted as the native result type; this is valid only while
         // the wrapper was built for that native type.
         return (LcOclTestResult*)NativeHandleImpl.GetHandle(this);
      }

      #endregion

      #region Data access

      /// <summary>
      /// Gets or updates this result's name
      /// </summary>
      ///
      /// <remarks>
      /// Not used because only groups have a name.
      /// </remarks>
      public virtual string DisplayName
      {
         get { return GetName(); }
         set { SetName(value); }
      }
      /// <summary>
      /// Each native getter follows the same order: runtime check, native read copied into a
      /// managed string, then KeepAlive, so the wrapper and its native object cannot be finalized
      /// mid-call.
      /// </summary>
      private unsafe string GetDescription()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         string result = new string(Module1.bih(GetNativePtr()));

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets or updates this result's description
      /// </summary>
      ///
      /// <remarks>
      /// The developer is not required to manage when this value should be
      /// changed, only to write access to it.
      /// </remarks>
      public virtual string Description
      {
         get { return GetDescription(); }
         set { SetDescription(value); }
      }

      /// <summary>
      /// Gets or updates this result's distance
      /// </summary>
      ///
      /// <remarks>
      /// If the result is a soft clash, the distance is 
      /// zero or less if the items clash.
      /// </remarks>
      /// <example>
      /// The ClashResult <see cref="Distance"/> property cannot be used to directly
      /// compare two results to determine if they are of equal distance. To accomplish
      /// this, you must check if the Results are equal in Soft Clash then determine if 
      /// the Result Distance is as desired (in this case, equal). 
      /// </example>
      public virtual double Distance
      {
         get { return GetDistance(); }
         set { SetDistance(value); }
      }

      private unsafe string GetApprovedBy()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         string result = new string(Module1.big(GetNativePtr()));

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets or updates the user that approved this result
      /// </summary>
      ///
      /// <remarks>
      /// The developer is not required to manage when this value should be
      /// changed, only to write access to it.
      /// </remarks>
      public virtual string ApprovedBy
      {
         get { return GetApprovedBy(); }
         set { SetApprovedBy(value); }
      }

      private unsafe string GetAssignedTo()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         string result = new string(Module1.bif(GetNativePtr()));

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets or updates the project person to whom this clash is related
      /// </summary>
      ///
      /// <remarks>
      /// The developer is not required to manage when this value should be
      /// changed, only to write access to it.
      /// </remarks>
      public virtual string AssignedTo
      {
         get { return GetAssignedTo(); }
         set { SetAssignedTo(value); }
      }

      private unsafe string GetSimulationEventName()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         string result = new string(Module1.bie(GetNativePtr()));

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets the simulation task name associated with this clash
      /// </summary>
      public virtual string SimulationName
      {
         get { return GetSimulationEventName(); }
      }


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
      /// Get this result's bounding box of interest
      /// </summary>
      ///
      /// <remarks>
      /// This bounding box may be user defined
      /// </remarks>
      public virtual BoundingBox3D BoundingBox
      {
         get { return GetBoundingBox(); }
         set { SetBoundingBox(value); }
      }

      /// <summary>
      /// Get a bounding box that is calculated from zero or more redlines and the 
      /// default bounding box of interest.
      ///
      /// This bounding box may be used to set the view
      /// </summary>
      public virtual BoundingBox3D ViewBounds
      {
         get { return GetBoundingBoxForView(); }
      }

      /// <summary>
      /// Get this result's center point
      /// </summary>
      ///
      /// <remarks>
      /// <para>
      /// Each <see cref="ClashResult"/> has a <see cref="Center"/> point by
      /// default.
      /// </para>
      /// <para>
      /// This center point can be modified by the user and setting it back to the
      /// center of the original bounding box will result in the value being reset
      /// to null.  You can also reset it with the property setter.
      /// </para>
      /// </remarks>
      public virtual Point3D Center
      {
         get { return GetClashCenter(); }
         set { SetClashCenter(value); }
      }

      /// <summary>
      /// Creates a copy of this item that does not contain any child results.
      /// </summary>
      ///
      /// <returns>
      /// The copied item without children.
      /// </returns>
      public unsafe ClashResult CreateCopyWithoutChildren()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         ClashResult result = InternalCreator(
             (IntPtr)Module1.bgx(GetNativePtr()),
             NativeHandleOwnership.Owned,
             this);

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      private unsafe ModelItem GetPath1()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         ModelItem result = ModelItem.InternalCustomCreator(
             (IntPtr)Module1.bft(*(long*)Module1.bhb(GetNativePtr())),
             this);

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets this clash's first component
      /// </summary>
      public ModelItem Item1
      {
         get { return GetPath1(); }
      }

      private unsafe ModelItem GetPath2()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         ModelItem result = ModelItem.InternalCustomCreator(
             (IntPtr)Module1.bft(*(long*)Module1.bhc(GetNativePtr())),
             this);

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Gets this clash's second component
      /// </summary>
      public ModelItem Item2
      {
         get { return GetPath2(); }
      }

      private unsafe ModelItem GetCompositePath1()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         ModelItem result = ModelItem.InternalCustomCreator(
             (IntPtr)Module1.bft(Module1.bid(GetNativePtr())),
             this);

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Composite item 1 of this result
      /// </summary>
      public ModelItem CompositeItem1
      {
         get { return GetCompositePath1(); }
      }


      private unsafe ModelItem GetCompositePath2()
      {
         // Threadsafety enforcement
         NativeHandleImpl.RuntimeChecks(this, true);

         // Get the native results
         ModelItem result = ModelItem.InternalCustomCreator(
             (IntPtr)Module1.bft(Module1.bic(GetNativePtr())),
             this);

         // Keep this managed object safe from the finalizer while in this API call
         GC.KeepAlive(this);

         return result;
      }

      /// <summary>
      /// Composite item 2 of this result
      /// </summary>
      public ModelItem CompositeItem2
      {
         get { return GetCompositePath2(); }
      }

      /// <summary>
      /// Get the first selection of interest
      /// </summary>
      public virtual ModelItemCollection Selection1
      {
         get
         {
            // A new collection is built on every read, so changes to it do not flow back to the
            // result.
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
