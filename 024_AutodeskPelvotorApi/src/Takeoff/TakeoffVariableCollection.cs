using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// Defines a collection of takeoff variables.
/// </summary>
public partial class TakeoffVariableCollection : NativeHandle, ICollection<TakeoffVariable>, IEnumerable
{
    /// <summary>
    /// Returns the number of values in the collection.
    /// </summary>
    public virtual int Count => GetNumCells();

    /// <summary>
    /// Not supported. Always returns false.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool ICollection<TakeoffVariable>.IsReadOnly
    {
        // The explicit interface reports writable even though Add, Clear and Remove always throw,
        // so callers cannot rely on this flag to detect a fixed collection.
        [EditorBrowsable(EditorBrowsableState.Never)]
        get => false;
    }

    /// <summary>
    /// Not supported. Throws InvalidOperationException.
    /// </summary>
    /// <param name="item"></param>
    /// <exception cref="InvalidOperationException"></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Add(TakeoffVariable item)
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Not supported. Throws InvalidOperationException.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Clear()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Checks whether the collection contains an item with
    /// a matching CellName.
    /// </summary>
    /// <param name="item"></param>
    /// <returns>
    /// True if item is in the collection, based on
    /// the item's CellName.
    /// </returns>
    public virtual bool Contains(TakeoffVariable item)
    {
        // Matching is by CellName only, so a different variable object with the same name counts
        // as contained; a null item throws before reaching the native lookup.
        int num = Find(item.CellName);
        bool flag = num != -1;
        // Keeps this wrapper reachable until the native lookup has returned, so its native vector
        // is not finalized mid-call.
        GC.KeepAlive(this);
        return flag;
    }

    /// <summary>
    /// Copies the variables in the collection into an array
    /// beginning at a supplied array index.
    /// </summary>
    /// <param name="targetArray">The destination array for the copied collection.</param>
    /// <param name="arrayIndex">An index into the destination array.</param>
    [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow")]
    [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void CopyTo(TakeoffVariable[] targetArray, int arrayIndex)
    {
        // No bounds check is made up front; an array too short for Count from arrayIndex fails
        // partway with some slots already written.
        var enumerator = GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var variable = enumerator.Current;
                targetArray[arrayIndex] = variable;
                arrayIndex++;
            }
        }
        finally
        {
            // Dispose runs even when an index is out of range, so the enumerator never outlives a
            // failed copy.
            enumerator?.Dispose();
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Not supported. Throws InvalidOperationException.
    /// </summary>
    /// <param name="item"></param>
    /// <exception cref="InvalidOperationException"></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool Remove(TakeoffVariable item)
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Creates an enumerator object for the collection.
    /// </summary>
    /// <returns>An enumerator.</returns>
    public virtual IEnumerator<TakeoffVariable> GetEnumerator()
    {
        // Each enumerator holds this collection, which keeps the native vector alive while
        // iterating.
        return new TakeoffVariableCollectionEnumerator(this);
    }

    /// <summary>
    /// Creates an enumerator object for the collection.
    /// </summary>
    /// <returns>An enumerator.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IEnumerator InternalGetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return InternalGetEnumerator();
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected TakeoffVariableCollection(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        var instance = new TakeoffVariableCollection(ref reserved);
        // Ownership is settled right after construction, so every wrapper leaving the factory
        // already knows whether it owns, borrows or adopts its handle.
        NativeHandleImpl.GetOwnership(instance);
        return instance;
    }

    /// <summary>
    /// Indicates whether the instance has been marked read-only.
    /// - Returns false if the instance has local ownership.
    /// - Returns the const status of the deriving object if it has borrowed ownership
    /// - Returns the const status of the owning object if it has adopted ownership
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            return InternalIsReadOnlyByOwnership();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe TakeoffVariableCollection InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        var handle = (LcTkCellVector*)handleIn.ToPointer();
        // A null native pointer yields null rather than a wrapper around nothing, so callers must
        // check the result.
        if (handle == null)
        {
            return null;
        }

        var init = new NativeHandleInit(handle, ownership, parent);
        return (TakeoffVariableCollection)InternalFactory(ref init);
    }

    internal unsafe LcTkCellVector* GetNativePtr()
    {
        var result = (LcTkCellVector*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Retrieves  the variable for a specified cell.
    /// </summary>
    /// <param name="cellIndex">Index of the cell whose variable is required.</param>
    /// <returns>The variable for the cell.</returns>
    public unsafe TakeoffVariable GetItem(int cellIndex)
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        // The cell is returned as Borrowed with this collection as parent, so the variable is
        // valid only while this collection keeps its native vector.
        var pdata = NativeMethods.TkCellVectorGetCell(GetNativePtr(), cellIndex);
        GC.KeepAlive(cellIndex);
        return TakeoffVariable.InternalCreator((IntPtr)pdata, NativeHandleOwnership.Borrowed, this);
    }

    internal unsafe long GetCellVectorID()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var num = NativeMethods.TkCellVectorGetId(GetNativePtr());
        GC.KeepAlive(this);
        return num;
    }

    internal unsafe void SetCellVectorID(long id)
    {
        // The false flag marks a mutating call, unlike the true passed by getters.
        NativeHandleImpl.RuntimeChecks(this, false);
        NativeMethods.TkCellVectorSetId(GetNativePtr(), id);
        GC.KeepAlive(id);
        GC.KeepAlive(this);
    }

    internal unsafe int GetNumCells()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var num = NativeMethods.TkCellVectorGetNumCells(GetNativePtr());
        GC.KeepAlive(this);
        return num;
    }

    internal unsafe bool GetValue(int cellIndex, VariantData value)
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativePtr = GetNativePtr();
        // Null is allowed and passed to native code as a null pointer; only an already disposed
        // value is rejected.
        if (value != null && value.IsDisposed)
        {
            throw new ArgumentException("Argument 'value' has been Disposed", nameof(value));
        }

        LcUData* native = null;
        if (value != (VariantData)null)
        {
            native = (LcUData*)((nint)NativeHandleImpl.GetHandle(value)).ToPointer();
        }

        var result = NativeMethods.TkCellVectorGetValue(nativePtr, cellIndex, native);
        GC.KeepAlive(cellIndex);
        GC.KeepAlive(value);
        GC.KeepAlive(this);
        return result;
    }

    internal unsafe void SetValue(int cellIndex, VariantData value, bool calculated)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativePtr = GetNativePtr();
        // Unlike GetValue, a null value is refused here because native code needs something to
        // store.
        if (null == value)
        {
            throw new ArgumentNullException("value", "Argument 'value' is null");
        }

        if (value != null && value.IsDisposed)
        {
            throw new ArgumentException("Argument 'value' has been Disposed", nameof(value));
        }

        var native = (LcUData*)((nint)NativeHandleImpl.GetHandle(value)).ToPointer();
        // The calculated flag is forwarded unchanged so native code can distinguish computed cell
        // values from entered ones.
        NativeMethods.TkCellVectorSetValue(nativePtr, cellIndex, native, calculated);
        GC.KeepAlive(cellIndex);
        GC.KeepAlive(value);
        GC.KeepAlive(calculated);
        GC.KeepAlive(this);
    }

    internal unsafe void AddItem(TakeoffVariable pdata)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativePtr = GetNativePtr();
        if (pdata != null && pdata.IsDisposed)
        {
            throw new ArgumentException("Argument 'pdata' has been Disposed", nameof(pdata));
        }

        // A null variable is forwarded as a null pointer; how native code treats it is left to
        // that side.
        LcTkCell* native = null;
        if (pdata != (TakeoffVariable)null)
        {
            native = (LcTkCell*)((nint)NativeHandleImpl.GetHandle(pdata)).ToPointer();
        }

        NativeMethods.TkCellVectorAddCell(nativePtr, native);
        GC.KeepAlive(pdata);
        GC.KeepAlive(this);
    }
}
