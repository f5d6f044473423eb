using System;
using static NativeFunctions;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// <para>
/// Contains metadata and accessor logic for accessing a data member.
/// </para>
/// <para>
/// The  <see cref="Field">Field</see> defines  the  data  type of the field,  as  well
///  as  special  handling  behaviors for specific features.
/// </para>
/// <para>
/// Note  - Classes derived from <see cref="Field">Field</see>  are  used  internally  by the schema support to
///  define  hook  typed  variations  used  to  handle  types not built-in to the
///  DataMember/DataClass infrastructure in C#.
/// </para>
/// </summary>
public partial class Field : NativeHandle
{
   virtual internal System.Type ReadAccessType
   {
      get
      {
         // Each access type is looked up once and then cached. A null result is not cached, so it
         // is looked up again on the next access.
         if (m_cachedReadAccessType == null)
            m_cachedReadAccessType = InternalGetReadAccessType();
         return m_cachedReadAccessType ;
      }
   }

   virtual internal System.Type EditAccessType
   {
      get
      {
         if (m_cachedEditAccessType == null)
            m_cachedEditAccessType = InternalGetEditAccessType();
         return m_cachedEditAccessType ;
      }
   }

  private System.Type m_cachedReadAccessType;
  private System.Type m_cachedEditAccessType;
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  protected Field(ref NativeHandleInit init) : base(ref init)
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
    result = new Field(ref reserved);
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
  /// Tests whether this field is equivalent to another field, meaning that the two fields
  ///  refer to the same underlying field and all dynamic information, such as the name
  ///  and thesaurus, is the same.
  /// </summary>
  /// <param name="value">Field being compared to this one</param>
  /// <returns>Returns the Boolean true if this field is equivalent to the one passed.</returns>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool ValueEquals(Field value)
  {
    return ValueEquals(value, this);
  }
  
  /// <summary>
  /// Tests whether two fields are equivalent, meaning that the two fields
  ///  refer to the same underlying field and all dynamic information, such as the name
  ///  and thesaurus, is the same.
  /// </summary>
  /// <param name="value1">Field being compared to</param>
  /// <param name="value2">Field being compared to</param>
  /// <returns>Returns the Boolean true if these fields are equivalent to the one passed.</returns>
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool ValueEquals(Field value1, Field value2)
  {
    // A null or disposed field is never equal to anything, including itself. For example,
    // ValueEquals(null, null) returns false.
    if ((null == value1) || (null == value2))
      return  false ;
    if (value1.IsDisposed || value2.IsDisposed)
      return  false ;
    // Checked after the disposal check, so one disposed wrapper passed twice still returns false.
    if (Object.ReferenceEquals(value1, value2))
      return  true ;
    
    Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaField*value1Ptr = (LcUSchemaField*) NativeHandleImpl.GetHandle(value1).ToPointer();
    Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaField*value2Ptr = (LcUSchemaField*) NativeHandleImpl.GetHandle(value2).ToPointer();
    // The same native pointer means the same native field, so native comparison is skipped.
    if (value1Ptr == value2Ptr)
       return  true ;
    // Unlike the instance methods, this makes no runtime check on either wrapper, so only the
    // disposal check above applies.
    bool retVal = LcUSchemaField_equivalentValue(value1Ptr, value2Ptr);
    return retVal;
  }
  internal unsafe Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaField* GetNativePtr()
  {
     return (LcUSchemaField*)NativeHandleImpl.GetHandle(this).ToPointer();
  }
  unsafe string  GetID()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaField*thisPtr = (LcUSchemaField*) NativeHandleImpl.GetHandle(this).ToPointer();
    // The native ID is converted as ASCII text, so characters outside ASCII are not expected to
    // survive the round trip.
    string  pVal = NativeHandleImpl.MarshalFromAscii(LcUSchemaField_getId(thisPtr));
     // Keeps this wrapper alive until the native string has been converted.
     GC.KeepAlive (this);
    return  pVal ;
  }

  /// <summary>
  /// Unique identification for this field.
  /// </summary>
  /// <remarks>
  /// The ID must begin with an alphabetic character and have no spaces
  /// (regular expression = ^\pL\w{1,127}$).
  /// By convention the id should be all lowercase with words separated by
  ///  underscore ("_") so that is is human readable.
  /// </remarks>
  public string Id
  {
    get{ return  GetID(); }
    set{ SetID(value); }
  }
  unsafe string  GetDisplayNameId()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaField*thisPtr = (LcUSchemaField*) NativeHandleImpl.GetHandle(this).ToPointer();
    // Converted as ASCII text, the same as the ID.
    string  pVal = NativeHandleImpl.MarshalFromAscii(LcUSchemaField_getDisplayNameId(thisPtr));
     GC.KeepAlive (this);
    return  pVal ;
  }

  /// <summary>
  /// Identification used for the DisplayName string in the Resources database.
  /// </summary>
  /// <remarks>
  /// In many cases this is the same as the ID.  However, for
  /// accesor fields, it may be different.
  /// </remarks>
  public string DisplayNameId
  {
    get{ return  GetDisplayNameId(); }
    set{ SetDisplayNameId(value); }
  }

  /// <summary>
  /// List of Concepts for which this Field provides more information.
  /// </summary>
  public ConceptCollection Concepts
  {
    get{ return  SwigGetConcepts(); }
  }
}
}
