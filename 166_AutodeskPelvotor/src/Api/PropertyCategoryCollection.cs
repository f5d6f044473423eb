/*
 * Presents a native property node as a read-only collection of property categories. Category
 * lookups turn a name, display name, combined name or stable-id search into an index. A negative
 * index means no match and gives null; otherwise a new PropertyCategory wraps this collection and
 * that index. Property lookups first find the category and then delegate to its Properties
 * collection, so a missing category and a missing property both yield null. Enumeration, JSON
 * conversion and GetAttribProps, which fills a DataPropertyCollection for one index, all read the
 * same native node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  public partial class PropertyCategoryCollection : NativeHandle,
                                            IEnumerable<PropertyCategory>
  {
    public PropertyCategory FindCategoryByName(String name)
    {
      var index = FindAttribFromInternalName(name, true);

      if (index < 0)
        return null;

      // Each call builds a new PropertyCategory holding this collection and the index, so two
      // lookups of the same name give separate objects.
      return new PropertyCategory(this,index);
    }
    
    public PropertyCategory FindCategoryByDisplayName(String displayName)
    {

      var index = FindAttribFromClassUserName(displayName, true);

      if (index < 0)
        return null;

      return new PropertyCategory(this, index);
    }
    
    public PropertyCategory FindCategoryByCombinedName(NamedConstant combinedName)
    {
      var index = FindAttrib(combinedName, true);
      if (index < 0)
        return null;

      return new PropertyCategory(this, index);
    }

    /// <summary>
    /// Takes no name: the index comes from FindAttribWithStableId, and a negative one yields null.
    /// </summary>
    public PropertyCategory FindCategoryWithStableId()
    {
      int index = FindAttribWithStableId();
      if (index < 0)
      {
        return null;
      }
      return new PropertyCategory(this, index);
    }

    public DataProperty FindPropertyByName(String categoryName, String propertyName)
    {
      var category = FindCategoryByName(categoryName);
      // Short-circuits on a missing category, so FindPropertyByName on Properties is called only
      // when the category exists.
      return category == null ? null :
         category.Properties.FindPropertyByName(propertyName);
    }
    public DataProperty FindPropertyByDisplayName(String categoryDisplayName, String propertyDisplayName)
    {
      var category = FindCategoryByDisplayName(categoryDisplayName);
      return category == null ? null :
         category.Properties.FindPropertyByDisplayName(propertyDisplayName);
    }
    public DataProperty FindPropertyByCombinedName(NamedConstant categoryCombinedName, NamedConstant propertyCombinedName)
    {
      var category = FindCategoryByCombinedName(categoryCombinedName);
      return category == null ? null :
        category.Properties.FindPropertyByCombinedName(propertyCombinedName);
    }

    /// <summary>
    /// The non-generic IEnumerable.GetEnumerator routes through this virtual method, while the
    /// generic GetEnumerator builds its own enumerator, so overriding one does not change the
    /// other.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IEnumerator InternalGetEnumerator()
    {
      this.RuntimeChecks(true);
      return new PropertyCategoryEnumerator(this);
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return InternalGetEnumerator();
    }
    public virtual IEnumerator<PropertyCategory> GetEnumerator()
    {
      this.RuntimeChecks(true);
      return new PropertyCategoryEnumerator(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string InternalToJson()
    {
      // ConvertToJson fills ret through an out parameter, and this method returns it as is.
      string ret;
      ConvertToJson(out ret);
      return ret;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
    protected override bool InternalIsReadOnlyByOwnership()
    {
      // Read-only no matter the ownership, matching IsReadOnly, which also returns true.
      return true;
    }

    // Internal constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected PropertyCategoryCollection(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var result = new PropertyCategoryCollection(ref reserved);
      // For a wrapper-owned handle, the native node is flagged as wrapper-owned right after
      // construction, and other ownership kinds leave that native flag untouched.
      if (NativeHandleOwnership.eWRAPPER == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result))
      {
        unsafe {
          var ptr = (LcOpPropertyNode *) (void*) (IntPtr) Internal.ApiImplementation.NativeHandleImpl.GetHandle(result);
          GC.KeepAlive(result);
          global::LcOpPropertyNode.SetWrapperOwned(ptr, true);
        }
      }
      return result;
    }
    public override Boolean IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return true;
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe PropertyCategoryCollection InternalCreator(
                            IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpPropertyNode* handle = (LcOpPropertyNode*)handleIn.ToPointer();
      if (handle == null)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)handle;
        init.Ownership = ownership;
        init.Source = parent;
        // Goes through InternalFactory instead of the constructor, so handles created here also
        // get the wrapper-owned flag when ownership is eWRAPPER.
        return (PropertyCategoryCollection)InternalFactory(ref init);
      }
    }
    internal unsafe LcOpPropertyNode* GetNativePtr()
    {
      void* pInt = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      return (LcOpPropertyNode*)pInt;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
    internal unsafe Boolean GetAttribProps(Int32 index, DataPropertyCollection ret)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* pInt = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      // A disposed ret is rejected, and a null ret reaches the native call as a null vector
      // pointer.
      if (!object.ReferenceEquals(ret,null) && ret.IsDisposed)
        throw new ArgumentException("Argument 'ret' has been Disposed", "ret");
      LcOaPropertyVector* nativeRet = null;
      if (ret != null)
      {
        nativeRet = (LcOaPropertyVector*)(void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle( ret);
      }
      // The Boolean is the native call's result, returned unchanged, and index is passed through
      // without a range check here.
      Boolean result = global::LcOpPropertyNode.GetAttribProps((LcOpPropertyNode*)pInt,index, nativeRet,(LcOpPropertyNode.PropSource) 15);
      GC.KeepAlive(index);
      GC.KeepAlive(ret);
      GC.KeepAlive(this);
      return result;
    }
  }
}
