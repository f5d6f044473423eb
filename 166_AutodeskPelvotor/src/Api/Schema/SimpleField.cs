/*
 * Base for fields holding a single primitive value. It builds the reader and editor used to access
 * a field's data by reflection, closing SimpleReader<,> and SimpleEditor<,> over the concrete
 * field type and its SimpleType and then invoking a matching constructor. The subclasses in these
 * files supply SimpleType and the typed value methods.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices; 
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary> C# representation of C++ class Api::Schema::SimpleField </summary> 
  #pragma warning restore CS1591
  public partial class SimpleField : Field
  {
    #pragma warning disable CS1591
    internal sealed override IDataReadAccess GetReadAccess(ReadAccessor accessor)
    {
      // Looks up a constructor that takes the runtime field type and a ReadAccessor, and passes it
      // this field and the accessor. If no such constructor exists, GetConstructor returns null
      // and the Invoke call throws NullReferenceException.
      return (IDataReadAccess)ReadAccessType.GetConstructor(new[] { GetType() , typeof(ReadAccessor) }).Invoke(new Object[] { this, accessor });
    }

    internal sealed override IDataEditAccess GetEditAccess(EditAccessor accessor)
    {
      return (IDataEditAccess)EditAccessType.GetConstructor(new[] { GetType() , typeof(EditAccessor) }).Invoke(new Object[] { this, accessor });
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetReadAccessType()
    {
      // For a BooleanField this yields SimpleReader<BooleanField, bool>, since GetType() is the
      // runtime subclass and SimpleType is typeof(bool).
      return typeof(SimpleReader<,>).MakeGenericType(new[] { GetType(), SimpleType });
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetEditAccessType()
    {
      // Built the same way as the read type; for a DoubleField this yields
      // SimpleEditor<DoubleField, Double>.
      return typeof(SimpleEditor<,>).MakeGenericType(new[] { GetType(), SimpleType });
    }

    
    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected SimpleField(ref NativeHandleInit init) : base(ref init) {}
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      SimpleField field = new SimpleField(ref reserved);
      NativeHandleImpl.GetOwnership(field);
      return field;
    }
        
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return InternalIsReadOnlyByOwnership(); }
    }
                        
    internal unsafe LcUSchemaSimpleField* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
      return (LcUSchemaSimpleField*)_sepvar_convert_ret;
    }
    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref
    #pragma warning restore CS1591
 }
}
