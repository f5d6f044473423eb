/*
 * Wraps a native property handle as a .NET object that exposes its internal name, user name,
 * combined name and value, and bases its text form, hashing and equality on those native values.
 * Each accessor fetches the raw pointer through GetNativePtr, calls into NativeMethods, and then
 * calls GC.KeepAlive so the wrapper stays reachable until the native call has returned.
 * InternalCleanup releases the native object according to the ownership recorded at creation,
 * either queued or at once, and then clears the handle.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api {
public partial class DataProperty : NativeHandle 
{
#region System.Object members

/// <summary>
/// Display the object as a string.  This will include
/// the name and display name together with the value.
/// </summary>
/// <returns>A formatted string</returns>
public override string ToString()
{
  // A disposed wrapper has no native pointer to read, so it returns fixed text instead of reading
  // names or the value.
  if (IsDisposed)
    return "Disposed";

  var value = GetValue().ToString();
  string displayName = this.GetUserNameW();
  string name = this.GetInternalName();
  string description = string.Format(CultureInfo.CurrentCulture, "{0}({1}): {2})", name, displayName, value);
  GC.KeepAlive(this);
  return description;
}

/// <summary>
/// Return a integer hashcode value for the item.  We base this
/// just on the property's internal name and the current value so
/// if two items in the same collection share these attributes
/// then the collection will believe the items are the same.
/// </summary>
/// <returns>An integer hashcode value</returns>
public override int GetHashCode()
{
  if (IsDisposed)
    return 0;
  // The hash is the XOR of the internal name's hash and the value's hash, so two properties with
  // the same name and value get the same code; a disposed wrapper hashes to 0.
  int nameCode = GetInternalName().GetHashCode();
  int valueCode = GetValue().GetHashCode() ^ nameCode;
  GC.KeepAlive(this);
  return valueCode;
}

public override unsafe bool Equals(object obj)
{
  if (null == obj)
    return false;

  DataProperty other = obj as DataProperty;
  if ((object)other == null)
    return false;

  // The checks run cheapest first: type, disposal of either side, reference identity, identical
  // native pointers, and only then the native comparison.
  if (IsDisposed)
    return false;

  if (other.IsDisposed)
  {
    GC.KeepAlive(this);
    return false;
  }

  if (object.ReferenceEquals(this, other))
    return true;

  LcOaProperty* otherPtr = (LcOaProperty*)(void*)NativeHandleImpl.GetHandle(other);
  if (GetNativePtr() == otherPtr)
    return true;

  bool equal = NativeMethods.PropertiesEqual(GetNativePtr(), otherPtr);
  GC.KeepAlive(this);
  return equal;
}
#endregion

public Api.VariantData ParseCompatibleValue(string formattedValue)
{
  // TryParseCompatibleValue returns an empty VariantData when the string
  // cannot be converted; this version throws an exception instead.
  var data = TryParseCompatibleValue(formattedValue);

  if (data.IsNone)
    throw new FormatException("The format of formattedValue is not compatible with the current value of DataProperty");

  GC.KeepAlive(this);
  return data;
}

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup(bool queue)
  {
    // A queued release of an externally owned handle counts as an internal error; immediate
    // cleanup of an external handle skips the release branches and only clears the handle.
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      throw new InvalidOperationException("Internal error: !Api::DataProperty should be supressed for eEXTERNAL");

    void* handle = (void*)NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    if (handle != null)
    {
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
      if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
      {
        LcOaProperty* property = GetNativePtr();
        if (queue)
          NativeMethods.QueueReleaseProperty(property);
        else if (property != null)
          NativeMethods.DestroyProperty(property, 1u);
      }
      else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
      {
        // On the queued path the weak reference is detached from the wrapper before it is
        // released, so this wrapper cannot release it a second time.
        if (queue)
        {
          LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)(void*)NativeHandleImpl.GetWeakRef(this);
          if (weakRef != null)
          {
            NativeHandleImpl.SetWeakRef(this, null);
            NativeMethods.ReleaseWeakReference(weakRef);
          }
        }
        else
        {
          NativeHandleImpl.CleanupAnyWeakRef(this);
        }
      }
    }
    // The handle is cleared on every path, including external ownership, so no later call reaches
    // the native object through this wrapper.
    NativeHandleImpl.SetHandle(this, IntPtr.Zero);
    GC.KeepAlive(this);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
  protected DataProperty(ref NativeHandleInit init)
      : base(ref init) {
  }

  /// <summary>
  /// Properties are always reported as read-only, whatever their ownership.
  /// </summary>
  public override bool IsReadOnly {
    get { return true; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe DataProperty InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    LcOaProperty* property = (LcOaProperty*)handleIn.ToPointer();
    // A null native pointer gives a null result rather than a wrapper around nothing.
    if (property == null)
      return null;

    NativeHandleInit init;
    init.NativePtr = (void*)property;
    init.Ownership = ownership;
    init.Source = parent;
    return InternalFactory(ref init);
  }

  internal unsafe LcOaProperty* GetNativePtr()
  {
    void* handle = (void*)NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    return (LcOaProperty*)handle;
  }

  private unsafe string GetUserNameW()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcOaProperty* property = GetNativePtr();
    // The user name comes back as a wide-character string, while the internal name below is
    // decoded from UTF-8.
    string userName = new string(NativeMethods.GetPropertyUserName(property));
    GC.KeepAlive(this);
    return userName;
  }

  public string DisplayName {
    get { return GetUserNameW(); }
  }

  private unsafe string GetInternalName()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcOaProperty* property = GetNativePtr();
    string internalName = NativeHandleImpl.MarshalFromUtf8(NativeMethods.GetPropertyInternalName(property));
    GC.KeepAlive(this);
    return internalName;
  }

  public string Name {
    get { return GetInternalName(); }
  }

  private unsafe NamedConstant GetName()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcOaProperty* property = GetNativePtr();
    // Reads the pointer-sized value stored at the start of the native property and wraps it as an
    // externally owned NamedConstant whose source is this property.
    return NamedConstant.InternalCreator(new IntPtr(*(long*)property), NativeHandleOwnership.eEXTERNAL, this);
  }

  public NamedConstant CombinedName {
    get { return GetName(); }
  }

  public VariantData Value {
    get { return GetValue(); }
  }
}
}
