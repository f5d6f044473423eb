/*
 * Wraps a native parsed formula so managed callers can check it, evaluate it and read its parse
 * errors. Instances come from InternalCreator, which packs a raw pointer, an ownership flag and a
 * parent into a NativeHandleInit and builds the wrapper through InternalFactory; a zero pointer
 * gives null. Each instance method calls NativeHandleImpl.RuntimeChecks, gets the raw pointer
 * through GetNativePtr and calls into Module1. It then calls GC.KeepAlive on this and on every
 * wrapper argument, so none can be collected while native code still uses its pointer. All three
 * Evaluate overloads reach the same native call and pass null pointers for the arguments they
 * lack.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop{
/// <summary>
/// LcTkFormula is a class that stores a parsed Table formula.
/// </summary>
public class LcTkFormula : NativeHandle
{


    /// <summary>
    /// This constructor can only be reached from this class and its subclasses; the public path is
    /// InternalFactory. The init struct goes by ref to the base NativeHandle constructor, which is
    /// why CA1045 is suppressed.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTkFormula(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init)
    {
    }


    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle  InternalFactory(ref  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
        LcTkFormula newC = new LcTkFormula(ref  reserved);
        // GetOwnership runs on the fully built instance, after the base constructor has consumed
        // the init data.
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newC);
        return newC;
    }



    #region Public Properties


    /// <summary>
    /// Always false for this type; the U1 attribute marshals the bool as a single byte.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return false;
      }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkFormula InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
      void * pUnsafe = handleIn.ToPointer();
      // A zero handle yields null instead of a wrapper around nothing, so callers must be ready
      // for a null result.
      if (pUnsafe == null) {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pUnsafe, ownership, parent);
      return (LcTkFormula)LcTkFormula.InternalFactory(ref init);
    }



    internal unsafe global::LcTkFormula* GetNativePtr()
    {
      void* ret = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      // After ToPointer only a raw pointer remains, so KeepAlive holds the wrapper reachable until
      // the handle has been read.
      GC.KeepAlive(this);
      return (global::LcTkFormula*)ret;
    }


    /// <summary>
    /// Return indication if this is a valid parsed formula
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid() {
      // IsValid passes true to RuntimeChecks, while the Evaluate overloads and the error getters
      // pass false.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      bool ret = Module1.cau(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Evaluate the formula with no other information.
    /// </summary>
    /// <param name="result">Return value of the formula evaluation.</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula * _this = GetNativePtr();
      // A null result is allowed and becomes a null native pointer below; only a disposed wrapper
      // is rejected, and that happens before any native call.
      if ((result != null) && result.IsDisposed) {
        throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      }
      global::LcUData * nativeResult = result == null ? (global::LcUData*)0 : (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      // There is no name or value vector here, so Evaluate(r) calls can(formula, r's handle, null,
      // null); the native bool is returned unchanged.
      bool ret = Module1.can(_this, nativeResult, (global::LcUConstWCharPtrVector*)0, (global::LcUConstWCharPtrVector*)0);
      GC.KeepAlive(result);
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Evaluate the formula with a set of named column values.
    /// </summary>
    /// <param name="result">Return value of the formula evaluation.</param>
    /// <param name="cell_name_vec">Vector of names of external dependency columns.
    /// </param>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result, LcUConstWCharPtrVector cell_name_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula * _this = GetNativePtr();
      if ((result != null) && result.IsDisposed) {
        throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      }
      // The same disposed check applies to the name vector; a null vector is let through.
      if ((cell_name_vec != null) && cell_name_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_name_vec' has been Disposed", "cell_name_vec");
      }
      global::LcUData * nativeResult = result == null ? (global::LcUData*)0 : (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      global::LcUConstWCharPtrVector * nativeCell_name_vec = cell_name_vec == null ? (global::LcUConstWCharPtrVector*)0 : (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_name_vec).ToPointer();
      // Only the value vector is null here, so this overload is the full call with cell_value_vec
      // left out.
      bool ret = Module1.can(_this, nativeResult, nativeCell_name_vec, (global::LcUConstWCharPtrVector*)0);
      GC.KeepAlive(result);
      GC.KeepAlive(cell_name_vec);
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Evaluate the formula with a set of named column values and explicit values for those columns.
    /// </summary>
    /// <param name="result">Return value of the formula evaluation.</param>
    /// <param name="cell_name_vec">Vector of names of external dependency columns.</param>
    /// <param name="cell_value_vec">Vector of values corresponding to external dependency columns.</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result, LcUConstWCharPtrVector cell_name_vec, LcUConstWCharPtrVector cell_value_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula * _this = GetNativePtr();
      if ((result != null) && result.IsDisposed) {
        throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      }
      if ((cell_name_vec != null) && cell_name_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_name_vec' has been Disposed", "cell_name_vec");
      }
      if ((cell_value_vec != null) && cell_value_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_value_vec' has been Disposed", "cell_value_vec");
      }
      global::LcUData * nativeResult = result == null ? (global::LcUData*)0 : (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      global::LcUConstWCharPtrVector * nativeCell_name_vec = cell_name_vec == null ? (global::LcUConstWCharPtrVector*)0 : (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_name_vec).ToPointer();
      global::LcUConstWCharPtrVector * nativeCell_value_vec = cell_value_vec == null ? (global::LcUConstWCharPtrVector*)0 : (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_value_vec).ToPointer();
      // All four pointers are supplied, and any of result, cell_name_vec or cell_value_vec that
      // was null reaches native code as a null pointer.
      bool ret = Module1.can(_this, nativeResult, nativeCell_name_vec, nativeCell_value_vec);
      // These KeepAlive calls come after the native call, so each argument's wrapper stays
      // reachable while native code is using its raw pointer.
      GC.KeepAlive(result);
      GC.KeepAlive(cell_name_vec);
      GC.KeepAlive(cell_value_vec);
      GC.KeepAlive(this);
      return ret;
    }



    /// <summary>
    /// Get the error string from parsing a "string" formula
    /// </summary>
    public unsafe String GetParseStorageStringErrorMessage() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // String(char*) copies characters from the returned pointer up to the first null character,
      // so the managed string does not depend on native memory after this line.
      String ret = new String(Module1.bwo(GetNativePtr()));
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Get the error code from parsing a "string" formula
    /// </summary>
    public unsafe LcTkFormulaErrorCode GetParseStorageStringErrorCode() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // The native integer is cast directly to LcTkFormulaErrorCode without validation, so a value
      // outside the defined members still comes through as that number.
      LcTkFormulaErrorCode ret = (LcTkFormulaErrorCode)Module1.bwp(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Get the error string from parsing a "display" formula
    /// </summary>
    public unsafe String GetParseDisplayStringErrorMessage() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // This follows the same copy-to-String pattern as the storage-string message, but reads from
      // Module1.bwq.
      String ret = new String(Module1.bwq(GetNativePtr()));
      GC.KeepAlive(this);
      return ret;
    }


    /// <summary>
    /// Get the error code from parsing a "display" formula
    /// </summary>
    public unsafe LcTkFormulaErrorCode GetParseDisplayStringErrorCode() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // This is the display-string counterpart of the storage error code and is cast the same way
      // without a check.
      LcTkFormulaErrorCode ret = (LcTkFormulaErrorCode)Module1.bwr(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }


  #endregion

}}
