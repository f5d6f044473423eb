using System;
using static NativeFunctions;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using System.Threading;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// C# clone of LcOwningVector; list of Concepts
/// </summary>
public partial class ConceptCollection : NativeHandle, IList<string>, IList
{
   #region In-Class IList Interface Functions
   /// <summary>
   /// The object is cast directly, so a value that is not a string throws InvalidCastException. The
   /// index returned is the first match, which may come before the new item if it is a duplicate.
   /// For example, adding "a" to ["a"] returns 0, not 1.
   /// </summary>
   int IList.Add(object value)
   {
    string   v_new = (string )value;
      Add(v_new);
      return IndexOf(v_new);
   }

  /// <summary>
  /// Appends a new element to the end of the collection
  /// </summary>
  public void Add(string item)
  {
     SwigAdd(item);
  }

  /// <summary>
  /// Removes all of the elements from the collection
  /// </summary>
  public void Clear()
  {
     SwigClear();
  }
  void  IList.Remove(object value)
   {
    // A value that is null or not a string is ignored without an exception, unlike IList.Add and
    // IList.Insert, which cast directly.
    string  cs_v = value as string;
    if(cs_v!=null)
      Remove(cs_v);
   }

  /// <summary>
  /// Removes the first occurrence of an element from the collection
  /// </summary>
  /// <param name="item">Element to remove</param>
  /// <returns>True if the element was found, false if not</returns>
  [return: MarshalAs(UnmanagedType.U1)]
   public bool Remove(string item)
   {
    return  CollectionImpl<string>.Remove(this, item);
   }
   void  IList.Insert(int  index, object value)
   {
    string  v_def = (string )value;
      Insert(index, v_def);
   }

  /// <summary>
  /// Inserts an element into the collection at the specified index
  /// </summary>
  /// <param name="index">Position at which to insert </param>
  /// <param name="item">Element to be inserted</param>
  public void  Insert(int  index, string item)
  {
    // The insert index may equal Count, which appends; the index check for other operations uses
    // the narrower range.
    CollectionImpl<string>.ValidateInsertIndex(  this , index);
    SwigInsertAt( index, item);
  }

  /// <summary>
  /// Removes the element at the specified index.
  /// </summary>
  /// <param name="index">Location of the element to be removed</param>
  public void RemoveAt(int  index)
  {
    // The index must already exist. For example, with Count 3, only indices 0 to 2 are valid.
    CollectionImpl<string>.ValidateIndex( this, index);
    SwigRemoveAt(index);
  }
  #endregion

  #region Functions From IList Interface

  /// <summary>
  /// This is an indexer.
  /// Retrieves the element at a given index.
  /// </summary>
  public string this[int index]
  {
    get
    {
    CollectionImpl<string>.ValidateIndex(this, index);
      return  SwigGetItem(index);
    }
    set
    {
      CollectionImpl<string>.ValidateIndex(this, index);
      SwigSetItem(index, value);
    }
  }
  #endregion

  #region Functions From iCollection Interface

  /// <summary>
  /// Append all elements from an enumerable object to the end of the collection
  /// </summary>
  /// <param name="from">The enumerable object containing the elements</param>
  public void AddRange(IEnumerable<string> from)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<string>.AddRange(this, from);
  }

  /// <summary>
  /// Remove all elements from the collection and replace them with a copy of the elements from an enumerable object
  /// </summary>
  /// <param name="from">The enumerable object containing the elements to be copied</param>
  public void CopyFrom(IEnumerable<string> from)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<string>.CopyFrom(this, from);
  }
  [return: MarshalAs(UnmanagedType.U1)]
   bool IList.Contains(object value)
   {
    string  cs_v = value as string;
    if( cs_v!=null)
    {
      // The wrapper is kept alive while the typed lookup runs.
      GC.KeepAlive(this);
       return Contains(cs_v);
    }
    return false;
   }

  /// <summary>
  /// Checks  whether the collection contains the specified element
  /// </summary>
  /// <param name="item">Element to be checked for</param>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Contains(string item)
  {
    // Uses the native index search, so the result follows the same matching rule as IndexOf.
    return  (SwigIndexOf( item) < 0) ? false:true;
  }
   void ICollection.CopyTo(Array  array, int  index)
   {
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<string>.CopyTo(this, array, index);
   }

  /// <summary>
  /// Copy all elements from the collection into another collection
  /// </summary>
  /// <param name="to">The collection to which the elements to be copied</param>
  public void CopyTo(ICollection<string> to)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<string>.CopyTo(this, to);
  }

  /// <summary>
  /// Copy all elements from the collection into another array
  /// </summary>
  /// <param name="array">Array to which the element should be copied</param>
  /// <param name="arrayIndex">Index in the array (first element = zero) at which the element will be copied.</param>
  public void CopyTo(string[] array, int arrayIndex)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<string>.CopyTo(this, array, arrayIndex);
  }
  #endregion

  #region Functions From IEnumerable<string> Interface

  /// <summary>
  /// Returns an ItemEnumerator object for this collection
  /// </summary>
  /// <returns>Returns an ItemEnumerator object for this collection.</returns>
  public IEnumerator<string> GetEnumerator()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
     // The enumerator is only created after the handle check, so a released collection fails here
     // and not part-way through iteration.
     return new ListEnumerator<string>(this);
  }
  #endregion

  #region Functions From ICollection<string> Interface

  /// <summary>
  /// Returns the number of elements in the collection
  /// </summary>
  public int Count
  {
    get
    {
       // The count is read from native code on every access and is not cached.
       return Size() ;
    }
  }
   int IList.IndexOf(object value)
   {
    string  cs_v = value as string;
     if(cs_v!=null)
     {
      GC.KeepAlive(this);
       return IndexOf(cs_v);
    }
     // Returns -1 for values that are null or not strings, the same result as a string that is not
     // found.
     return -1;
   }

  /// <summary>
  /// Returns the index position of the first occurrence of a specified element
  /// </summary>
  /// <param name="item">Element to find</param>
  /// <returns>Returns the zero-based index of the first occurrence of the element if found, -1 otherwise.</returns>
   public int IndexOf(string item)
   {
     return  SwigIndexOf( item );
   }
   bool ICollection<string>.IsReadOnly
   {

    [return: MarshalAs(UnmanagedType.U1)]
    get{ return  IsReadOnly;}
   }
   bool ICollection.IsSynchronized
   {

    [return: MarshalAs(UnmanagedType.U1)]
    get{ return false ;}
   }
   bool IList.IsFixedSize
   {

    [return: MarshalAs(UnmanagedType.U1)]
    get{ return false ;}
   }
   Object m_syncRoot;
   Object ICollection.SyncRoot
   {
    get
    {
      // Several threads may each create an object, but CompareExchange stores only the first one,
      // so every caller gets the same lock object.
      if( m_syncRoot ==  null)
          Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
        GC.KeepAlive(this);
        return m_syncRoot;
    }
   }
   IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
   #endregion

   #region Functions From IList Interface
   Object IList.this[int index]
   {
    get{ return  this[index];}
    set{ this[index]=(string )value;}
   }
   #endregion
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override void InternalCleanup(bool queue)
  {
    unsafe
    {
      // Same ownership rules as ReadAccessor.InternalCleanup, applied to the native owning concept
      // vector.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Schema::ConceptCollection should be supressed for eEXTERNAL");
      if ( GetNativePtr() == null)
        return ;
      switch ( NativeHandleImpl.GetOwnership(this) )
      {
       case NativeHandleOwnership.eREF_COUNTED:
       case NativeHandleOwnership.eWRAPPER:
        {
           LcUOwnSchemaConceptVector* nativeTypedPointer =  GetNativePtr();
           if (queue)
              LcUOwnSchemaConceptVector_d_w(  nativeTypedPointer);
           else
              LcUOwnSchemaConceptVector_d( nativeTypedPointer,  1);
          
           break ;
        }
       case NativeHandleOwnership.eWEAK_REFERENCE:
        {
           if (queue)
          {
             LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (handle != null )
              {
                 NativeHandleImpl.SetWeakRef(this, 0);
                 LcUWeakReferenceHandle_d(handle);
              }
          }
          else
             NativeHandleImpl.CleanupAnyWeakRef(this);
          break ;
        }
      }
      // The handle is cleared for every ownership kind, so later calls fail the runtime check.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  protected ConceptCollection(ref NativeHandleInit init) : base(ref init)
  {
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle  result;
    result = new ConceptCollection(ref reserved);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }
  
  /// <summary>
  /// Indicates whether the enclosing object is read-only.
  /// </summary>
  public override bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
       return InternalIsReadOnlyByOwnership() ;
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  /// <param name="handleIn">A pointer to the native entity</param>
  /// <param name="parent">This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.</param>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe ConceptCollection InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    ConceptCollection  result;
    LcUOwnSchemaConceptVector* nativeTypedPointer = (LcUOwnSchemaConceptVector*) handleIn.ToPointer();
    if (nativeTypedPointer == null)
    {
      return null;
    }
    else
    {
      NativeHandleInit init = new NativeHandleInit();
      init.NativePtr = nativeTypedPointer;
      init.Ownership = ownership;
      init.Source = parent;
      result = new ConceptCollection(ref init);
      NativeHandleImpl.GetOwnership(result);
       return result;
    }
  }
  internal unsafe Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUOwnSchemaConceptVector* GetNativePtr()
  {
     return (LcUOwnSchemaConceptVector*)NativeHandleImpl.GetHandle(this).ToPointer();
  }
  
  /// <summary>
  /// Remove the element at the specified index.
  /// </summary>
  internal unsafe void  SwigRemoveAt(int  i)
  {
    // The check is made with false, unlike the read paths, which pass true; this mutating path
    // uses the other mode.
    NativeHandleImpl.RuntimeChecks(this ,false );
    LcUOwnSchemaConceptVector*thisPtr = (LcUOwnSchemaConceptVector*) NativeHandleImpl.GetHandle(this).ToPointer();
    // The index is not checked here, so callers must validate it first, as RemoveAt does.
    VectorImpl.eraseAt(thisPtr,i);
    GC.KeepAlive( i);
    GC.KeepAlive (this);
  }
  internal unsafe void  SwigClear()
  {
    NativeHandleImpl.RuntimeChecks(this ,false );
    void*thisPtr = (void*) NativeHandleImpl.GetHandle(this).ToPointer();
    LcUOwnSchemaConceptVector_clear((sw*)thisPtr);
    GC.KeepAlive (this);
  }
}
}
