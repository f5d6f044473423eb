/*
 * Wraps a native diff operation object in a managed handle so its settings and results can be used
 * from .NET. Instances come from InternalFactory or InternalCreator, which pass a NativeHandleInit
 * to the protected constructor. GetNativePtr reads the stored native pointer back for calls.
 * InternalCleanup releases or detaches the native object according to its ownership kind, then
 * clears the stored handle. The public properties forward each get and set to paired Get/Set
 * methods; they cover match and diff switches, an info limit, result type and selection settings
 * for summary and details, and read-only access to two results and a detail list.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcOpDiff
    : NativeHandle
  {
    /// <summary>
    /// Only hands the init block to the base handle. Being protected, it is reached here through
    /// the two static creators.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDiff(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Wraps an init block that the caller has already filled in, and returns the new wrapper typed
    /// as the base NativeHandle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpDiff newHandle = new LcOpDiff(ref reserved);
      var ownership = NativeHandleImpl.GetOwnership(newHandle);
      return newHandle;
    }

    /// <summary>
    /// Reports false for every instance of this type, whatever its ownership.
    /// </summary>
    public override Boolean IsReadOnly
    {
      // U1 marshals the Boolean as a single byte across the native boundary, matching the other
      // Boolean members.
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Builds a wrapper around a raw native pointer, recording how the pointer is owned and which
    /// handle it came from.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static LcOpDiff InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        global::LcOpDiff* handle = (global::LcOpDiff*)handleIn.ToPointer();
        // A zero pointer yields null rather than a wrapper around nothing, so callers must check
        // the result.
        if (null == handle)
        {
          return null;
        }

        NativeHandleInit init;
        init.NativePtr = handle;
        init.Ownership = ownership;
        // The parent is stored as the source of the new handle.
        init.Source = parent;
        LcOpDiff newHandle = new LcOpDiff(ref init);
        var ownershipCheck = NativeHandleImpl.GetOwnership(newHandle);
        return newHandle;
      }
    }

    /// <summary>
    /// Returns the stored native pointer cast to the native type, for calls that need the raw
    /// object.
    /// </summary>
    internal unsafe global::LcOpDiff* GetNativePtr()
    {
      unsafe
      {
        void* toRet = NativeHandleImpl.GetHandle(this).ToPointer();
        // KeepAlive keeps this wrapper reachable until the pointer has been read, so cleanup
        // cannot zero the handle in the middle of the read.
        System.GC.KeepAlive(this);
        return (global::LcOpDiff*)toRet;
      }
    }

    /// <summary>
    /// Frees or detaches the native object. The queue flag selects between the two paths in each
    /// ownership case.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup([MarshalAsAttribute(UnmanagedType.U1)] Boolean queue)
    {
      unsafe
      {
        // On the queued path an externally owned handle is treated as an error and throws before
        // anything is released.
        if (queue)
        {
          if (NativeHandleImpl.GetOwnership(this) == NativeHandleOwnership.eEXTERNAL) 
          {
												throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiff should be supressed for eEXTERNAL");
          }
        }

        void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
        GC.KeepAlive(this);
        // With a zero handle the switch is skipped and only the final reset runs.
        if (null != handle)
        {
          switch (NativeHandleImpl.GetOwnership(this))
          {
            // The native object of an external handle is left untouched.
            case NativeHandleOwnership.eEXTERNAL:
              break;
            case NativeHandleOwnership.eREF_COUNTED:
            case NativeHandleOwnership.eWRAPPER:
              {
                // Queued: the native object is deleted outright. Not queued: it is only
                // disassociated, passing 1 as the second argument.
                if (queue)
                {
                  void* ptr = NativeHandleImpl.GetHandle(this).ToPointer();
                  GC.KeepAlive(this);
                  OpDiff.wdelete((global::LcOpDiff*)ptr);
                }
                else
                {
                  global::LcOpDiff* lhsPtr = (global::LcOpDiff*)NativeHandleImpl.GetHandle(this).ToPointer();
                  GC.KeepAlive(this);
                  if (null != lhsPtr)
                    LcPersistentControlInt.DisassociateObject(lhsPtr, 1);
                }
              }
              break;
            case NativeHandleOwnership.eWEAK_REFERENCE:
              // Queued: the stored weak reference is released. Not queued: CleanupAnyWeakRef
              // handles it.
              if (queue)
              {
                LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                if (null != weakRef)
                {
                  // The stored weak reference is set to zero before release, so the wrapper no
                  // longer holds a reference that has been freed.
                  NativeHandleImpl.SetWeakRef(this, 0);
                  LcUWeakReference.ReleaseWeakReference(weakRef);
                }
              }
              else
              {
                NativeHandleImpl.CleanupAnyWeakRef(this);
              }
              break;
            default:
              break;
          }
        }
        // The handle is reset on every path. A second cleanup call then finds a null handle and
        // releases nothing.
        NativeHandleImpl.SetHandle(this, new IntPtr(0));
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Like the Boolean properties below, this one holds no managed state; each access goes
    /// straight to the paired Get/Set method.
    /// </summary>
    public Boolean MatchGeometry
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetMatchGeometry();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetMatchGeometry(value);
       }
    }
    public Boolean DiffGeometry
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffGeometry();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffGeometry(value);
       }
    }
    public Boolean MatchName
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetMatchName();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetMatchName(value);
       }
    }
    public Boolean DiffName
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffName();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffName(value);
       }
    }
    public Boolean DiffOverriddenMaterial
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffOverriddenMaterial();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffOverriddenMaterial(value);
       }
    }
    public Boolean DiffOverriddenTransform
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffOverriddenTransform();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffOverriddenTransform(value);
       }
    }
    public Boolean DiffProperties
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffProperties();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffProperties(value);
       }
    }
    public Boolean MatchTree
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetMatchTree();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetMatchTree(value);
       }
    }
    public Boolean DiffTree
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffTree();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffTree(value);
       }
    }
    public Boolean MatchType
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetMatchType();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetMatchType(value);
       }
    }
    public Boolean DiffType
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffType();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffType(value);
       }
    }
    public Boolean MatchUniqueIds
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetMatchUniqueIds();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetMatchUniqueIds(value);
       }
    }
    public Boolean DiffUniqueIds
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffUniqueIds();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffUniqueIds(value);
       }
    }
    public Boolean DiffPath
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffPath();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffPath(value);
       }
    }
    /// <summary>
    /// The Int32 is passed through as-is. No range is checked here.
    /// </summary>
    public Int32 MaxInfo
    {
      get
      {
        return this.GetMaxInfo();
      }
      set
      {
        this.SetMaxInfo(value);
       }
    }
    public Boolean DiffInternalProperties
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return this.GetDiffInternalProperties();
      }
      [param: MarshalAsAttribute(UnmanagedType.U1)]
      set
      {
        this.SetDiffInternalProperties(value);
       }
    }
    /// <summary>
    /// Result type for the summary output. It is set separately from DetailsResultType.
    /// </summary>
    public LcOpDiffResultType SummaryResultType
    {
      get
      {
        return this.GetSummaryResultType();
      }
      set
      {
        this.SetSummaryResultType(value);
       }
    }
    /// <summary>
    /// The property name is spelled Behaviour, while its accessors call GetSummarySelectBehavior
    /// and SetSummarySelectBehavior.
    /// </summary>
    public SelectionBehavior SummarySelectBehaviour
    {
      get
      {
        return this.GetSummarySelectBehavior();
      }
      set
      {
        this.SetSummarySelectBehavior(value);
       }
    }
    /// <summary>
    /// Result type for the details output, paired with DetailsSelectBehaviour.
    /// </summary>
    public LcOpDiffResultType DetailsResultType
    {
      get
      {
        return this.GetDetailsResultType();
      }
      set
      {
        this.SetDetailsResultType(value);
       }
    }
    public SelectionBehavior DetailsSelectBehaviour
    {
      get
      {
        return this.GetDetailsSelectBehavior();
      }
      set
      {
        this.SetDetailsSelectBehavior(value);
       }
    }
    /// <summary>
    /// Read-only. Each read calls GetResult1 again instead of returning a cached value.
    /// </summary>
    public LcOpDiffResult Result1
    {
      get
      {
        return this.GetResult1();
      }
    }
    /// <summary>
    /// Read-only, fetched through GetResult2 on every access.
    /// </summary>
    public LcOpDiffResult Result2
    {
      get
      {
        return this.GetResult2();
      }
    }
    /// <summary>
    /// Read-only detail list, fetched through GetDetails on every access.
    /// </summary>
    public LcOpDiffDetailVector Details
    {
      get
      {
        return this.GetDetails();
      }
    }
  }
}
