/*
 * Presents a native find condition as a read-only managed object with value-style ToString,
 * GetHashCode and Equals. The condition holds a category name, property name, options, comparison
 * and value. Pointers arriving through InternalCreator go through InternalFactory, which turns an
 * externally owned pointer into a private copy owned by the wrapper, so the wrapper does not
 * depend on the caller's native object staying alive. InternalCleanup later removes a reference to
 * that copy or destroys it. The public properties forward to getters that read the native object
 * on each call.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public partial class SearchCondition : NativeHandle
  {
    public override string ToString()
    {
      // A disposed instance returns a marker string instead of touching its freed native object.
      if(IsDisposed)
      {
        return "Disposed";
      }
      string text;
      text = "";
      // Parts are joined by single spaces in the order category, property, options, comparison,
      // value: category "A", property "P", options "F", comparison "O" and value "V" give "A P F O
      // V". With no category the text starts with a space, e.g. " P F O V", and with neither name
      // it is " F O V".
      if(null != GetAttrib())
      {
        NamedConstant attribMemberName;
        attribMemberName = GetAttrib();
        text = attribMemberName.ToString();
      }
      string flagsStr;
      string operatorStr;
      string valueStr;
      string spaceStr;
      if(null != GetPropW())
      {
        NamedConstant categoryName;
        categoryName = GetPropW();
        string propString;
        propString = categoryName.ToString();
        string spaceStr0;
        spaceStr0 = " ";
        string textAndSpace;
        textAndSpace = (text + spaceStr0);
        text = (textAndSpace + propString);
      }
      VariantData vd;
      vd = GetValue();
      valueStr = vd.ToString();
      spaceStr = " ";
      SearchConditionComparison pCon;
      pCon = GetCondition();
      operatorStr = pCon.ToString();
      string spaceStr1;
      spaceStr1 = " ";
      SearchConditionOptions pFlag;
      pFlag = GetFlags();
      flagsStr = pFlag.ToString();
      text = ((text + spaceStr1) + flagsStr + spaceStr1 + operatorStr + spaceStr + valueStr);
      // KeepAlive at the end keeps the wrapper alive across all the native reads above.
      System.GC.KeepAlive(this);
      return text;
    }
    public override int GetHashCode()
    {
      if(IsDisposed)
      {
        // Every disposed instance hashes to 0.
        return 0;
      }
      VariantData fieldValue;
      fieldValue = GetValue();
      int valueHash;
      // The value hash is XORed with the category and property hashes when they are present;
      // options and comparison do not contribute. For example, value hash 6 with category hash 3
      // gives 6 ^ 3 = 5, and with no property name 5 is returned.
      valueHash = fieldValue.GetHashCode();
      if(null != GetAttrib())
      {
        NamedConstant attribMemberName;
        attribMemberName = GetAttrib();
        valueHash = (valueHash ^ attribMemberName.GetHashCode());
      }
      if(null != GetPropW())
      {
        NamedConstant categoryName;
        categoryName = GetPropW();
        valueHash = (valueHash ^ categoryName.GetHashCode());
      }
      System.GC.KeepAlive(this);
      return valueHash;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if(queue && ((NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
      {
        throw new System.InvalidOperationException("Internal error: !Api::SearchCondition should be supressed for eEXTERNAL");
      }
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      if(((void*)IntPtr.Zero != thisPtr))
      {
        NativeHandleOwnership hownership;
        hownership = NativeHandleImpl.GetOwnership(this);
        // Only wrapper and ref-counted handles release the condition; weak references free just
        // their weak-reference handle, and other modes leave it alone.
        if(((NativeHandleOwnership.eWRAPPER != hownership) && (NativeHandleOwnership.eREF_COUNTED != hownership)))
        {
          if(((NativeHandleOwnership.eWEAK_REFERENCE == hownership)))
          {
            if(queue)
            {
              LcUWeakReferenceHandle* weakRefVar = (((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this))));
              if(((LcUWeakReferenceHandle*)default(LcUWeakReferenceHandle*) != weakRefVar))
              {
                // The weak-reference slot is zeroed before the free, so the wrapper keeps no freed
                // pointer.
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeModule.FreeWeakReference(weakRefVar);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
        else
        {
          if(queue)
          {
            void* theHandlevar = ((void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            NativeModule.RemoveReference((LcOpFindCondition*)theHandlevar);
          }
          else
          {
            LcOpFindCondition* theFinalHandlevar = ((LcOpFindCondition*)(void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            // Direct cleanup destroys the condition through its scalar deleting destructor,
            // skipping a null handle, for example one left by a failed allocation in
            // InternalFactory.
            if(((LcOpFindCondition*)default(LcOpFindCondition*) != theFinalHandlevar))
            {
              NativeModule.ScalarDeletingDestructor(theFinalHandlevar, 1u);
            }
          }
        }
      }
      IntPtr newHandle;
      newHandle = ((System.IntPtr)(((IntPtr)default(IntPtr))));
      // Zeroing the handle makes a repeated cleanup skip every release step.
      NativeHandleImpl.SetHandle(this, newHandle);
      System.GC.KeepAlive(this);
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected SearchCondition(ref NativeHandleInit init) : 
            base(ref init)
    {
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // An externally owned pointer is copy-constructed into new storage from
      // NativeModule.OperatorNew, so the wrapper owns its own condition and can destroy it in
      // InternalCleanup.
      if((NativeHandleOwnership.eEXTERNAL == reserved.Ownership))
      {
        LcOpFindCondition* wrapperHandlevar = (LcOpFindCondition*)NativeModule.OperatorNew(40ul, false);
        LcOpFindCondition* handlevar;
        bool cSuccessvar = false;
        try
        {
          // If the storage could not be obtained, no copy is made and the wrapper ends up with a
          // null handle.
          if(((LcOpFindCondition*)default(LcOpFindCondition*) != wrapperHandlevar))
          {
            handlevar = NativeModule.CopyConstruct(wrapperHandlevar, (LcOpFindCondition*)reserved.NativePtr);
          }
          else
          {
            handlevar = null;
          }
          cSuccessvar = true;
        }
        finally
        {
          // cSuccessvar becomes true only after the copy returns, so if CopyConstruct throws, the
          // raw storage is released here before the exception propagates.
          if(!cSuccessvar)
          {
            NativeModule.OperatorDelete(wrapperHandlevar);
          }
        }
        reserved.NativePtr = ((void*)handlevar);
        // From here on the wrapper counts as eWRAPPER, so cleanup removes a reference or destroys
        // the copy instead of leaving it untouched.
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }
      SearchCondition result;
      result = new SearchCondition(ref reserved);
      NativeHandleOwnership hownership;
      hownership = NativeHandleImpl.GetOwnership( result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return true;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static new SearchCondition InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpFindCondition* handlevar = ((LcOpFindCondition*)handleIn.ToPointer());
      if(((LcOpFindCondition*)default(LcOpFindCondition*) == handlevar))
      {
        return null;
      }
      NativeHandleInit initvar;
      initvar = new NativeHandleInit();
      initvar.NativePtr = ((void*)handlevar);
      initvar.Ownership = ownership;
      initvar.Source = parent;
      SearchCondition result;
      // Going through InternalFactory applies the copy step to eEXTERNAL pointers; pointers with
      // any other ownership are wrapped as given.
      result = ((SearchCondition)SearchCondition.InternalFactory(ref initvar));
      return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if(null == obj)
      {
        return false;
      }
      SearchCondition other;
      other = (obj as SearchCondition);
      if(null == other)
      {
        return false;
      }
      // Disposal is checked before identity, so a disposed instance is not equal even to itself.
      if(IsDisposed)
      {
        return false;
      }
      if(other.IsDisposed)
      {
        System.GC.KeepAlive(this);
        return false;
      }
      if(object.ReferenceEquals(this, other))
      {
        return true;
      }
      LcOpFindCondition* otherPtr = ((LcOpFindCondition*)(void*)NativeHandleImpl.GetHandle(other));
      // Two wrappers over the same native pointer compare equal without a native call; otherwise
      // NativeModule.IsEquivalentTo decides.
      if(GetNativePtr() == otherPtr)
      {
        return true;
      }
      bool result;
      result = NativeModule.IsEquivalentTo(GetNativePtr(), otherPtr);
      System.GC.KeepAlive(this);
      return result;
    }

    internal unsafe LcOpFindCondition* GetNativePtr()
    {
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      return ((LcOpFindCondition*)thisPtr);
    }
    unsafe NamedConstant GetAttrib()
    {
      // RuntimeChecks runs before the native handle is dereferenced.
      NativeHandleImpl.RuntimeChecks( this, true);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      // The first eight bytes of the native condition are read as the category name's pointer and
      // wrapped as eEXTERNAL, with this condition as parent.
      return NamedConstant.InternalCreator((IntPtr)(*((long*)thisPtr)), NativeHandleOwnership.eEXTERNAL, this);
    }
    public NamedConstant CategoryCombinedName
    {
      get
      {
        return this.GetAttrib();
      }
    }
    public NamedConstant PropertyCombinedName
    {
      get
      {
        return this.GetPropW();
      }
    }
    public SearchConditionOptions Options
    {
      get
      {
        return this.GetFlags();
      }
    }
    public SearchConditionComparison Comparison
    {
      get
      {
        return this.GetCondition();
      }
    }
    public VariantData Value
    {
      get
      {
        return this.GetValue();
      }
    }
  }
}
