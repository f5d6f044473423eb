using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop{
/// <summary>
/// static utility class to provide certain utility functions for the enum based
/// Takeoff tables, these functions are standalone and do not require the parent
/// table
/// </summary>
public class LcTkTableUtility : NativeHandle
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkTableUtility(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init)
    {
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle  InternalFactory(ref  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
        LcTkTableUtility newC = new LcTkTableUtility(ref  reserved);
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newC);
        return newC;
    }



    #region Public Properties


    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return false;
      }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkTableUtility InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
      void * pUnsafe = handleIn.ToPointer();
      if (pUnsafe == null) {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pUnsafe, ownership, parent);
      return (LcTkTableUtility)LcTkTableUtility.InternalFactory(ref init);
    }



    internal unsafe global::LcTkTableUtility* GetNativePtr()
    {
      void* ret = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcTkTableUtility*)ret;
    }


    /// <summary>
    /// get the column reference name, the column that the child table uses to
    /// reference its parent.
    /// </summary>
    public static unsafe String GetReferenceColumnName(LcTkTableEnum parent_table, LcTkTableEnum child_table) {
      // The native string is copied into a new managed string before returning. The argument order
      // matters: the parent table comes first, then the child.
      String ret = new String(Module1.cak((global::LcTkTableEnumeration.LcTkTableName)parent_table, (global::LcTkTableEnumeration.LcTkTableName)child_table));
      // The enum arguments are value types, so these KeepAlive calls have no effect on lifetime.
      GC.KeepAlive(parent_table);
      GC.KeepAlive(child_table);
      return ret;
    }


    /// <summary>
    /// to facilitate formula inheritance, get the parent class of the hierarchy for formula 
    /// evaluation of this object 
    /// </summary>
    public static LcTkTableEnum GetFormulaInheritanceParentTableNameEnum(LcTkTableEnum table_enum) {
      // Returns the table whose formulas this table inherits. The native result is cast back to
      // the managed enum without any range check.
      LcTkTableEnum ret = (LcTkTableEnum)Module1.caj((global::LcTkTableEnumeration.LcTkTableName)table_enum);
      GC.KeepAlive(table_enum);
      return ret;
    }


  #endregion

}}
