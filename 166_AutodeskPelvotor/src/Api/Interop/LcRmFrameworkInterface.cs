/*
 * Wraps a native framework interface in a managed handle and gathers the assembly-wide plumbing
 * around it: marker attributes, version queries, plain configuration and result records, and
 * abstract user-interface hooks. The wrapper's native pointer lives in the NativeHandle base, and
 * GetNativePtr reads it back through NativeHandleImpl. GetImpl is the public entry point; it asks
 * the native layer for its instance and wraps it as externally owned. ApplicationVersion holds no
 * state; every property reads the executing assembly's version or a session string at the moment
 * it is called.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
 using Autodesk.Pelvotor.Internal.ApiImplementation;

public partial class LcRmFrameworkInterface : NativeHandle
{
  /// <summary>
  /// Forwards the init block by reference to NativeHandle, which takes the native pointer,
  /// ownership kind and source from it.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected
  LcRmFrameworkInterface(ref NativeHandleInit init)
  : base(ref init)
  {
  }


  /// <summary>
  /// Hides the base static factory, so a factory call made through this type yields a wrapper of
  /// this type, returned as NativeHandle.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle result = new LcRmFrameworkInterface(ref reserved);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  /// <summary>
  /// Always false, so this wrapper reports itself as writable whatever the native object is.
  /// </summary>
  public override bool IsReadOnly{
    [return: MarshalAs(UnmanagedType.U1)]
    get { return false; }
  }

  unsafe internal
    global::LcRmFrameworkInterface *
  GetNativePtr()
  {
#pragma warning disable 420
    void*
    temp = (void*)NativeHandleImpl.GetHandle(this);
    // Keeps this wrapper reachable until the raw handle has been read, so it cannot be collected
    // between fetching and casting the handle.
    GC.KeepAlive(this);
    global::LcRmFrameworkInterface*
    result = (global::LcRmFrameworkInterface*)temp;
    return result;
#pragma warning restore 420
  }

  public
  static
  unsafe
  LcRmFrameworkInterface
  GetImpl() {
    unsafe {
      // The native instance is wrapped with eEXTERNAL ownership and no parent handle, so the
      // wrapper is not tied to any other managed object.
      return InternalCreator(
        (global::System.IntPtr)(void*) ApiInterop_internalJNI.LcRmFrameworkInterface_GetImpl(),
        NativeHandleOwnership.eEXTERNAL, null);
    }
  }
}
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
using System;
using System.Reflection;
using System.Runtime.InteropServices;

#pragma warning disable 649

/// <summary>
/// Carries no data; only its presence on an assembly can be detected.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class AssemblySwigAttribute : System.Attribute {
        public AssemblySwigAttribute() { }
}

} // namespace Autodesk::Pelvotor::Internal::ApiImplementation

namespace vc.cppcli.attributes.gp {
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;


  /// <summary>
  /// Several may be applied to one assembly; the constructor keeps nothing from ns, so the instance
  /// holds no value, though the argument string still sits in the assembly's attribute metadata.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly,AllowMultiple=true)]
  internal class CppInlineNamespaceAttribute : System.Attribute
  {
    public CppInlineNamespaceAttribute(string ns)
    {
    }
  }
}

namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
 
	/// <summary>
	/// Restricted to assemblies, unlike RoamerPluginFactory below, which may be placed on any
	/// target.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class RoamerPluginFactoryAssmAttribute : System.Attribute { public RoamerPluginFactoryAssmAttribute(){ } }

}
namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
 
	[AttributeUsage(AttributeTargets.All)]
	public class RoamerPluginFactory : System.Attribute { public RoamerPluginFactory(){ } }

}
namespace Autodesk.Pelvotor.Api.ApplicationParts
{
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
 using Autodesk.Pelvotor.Api.Interop;

/// <summary>
/// Version metadata and API compatibility checks for this assembly
/// </summary>
public sealed class ApplicationVersion
{
  /// <summary>
  /// Internal, so outside code obtains instances only through VersionAccessor.Version.
  /// </summary>
  internal ApplicationVersion()
  {
  }

  /// <value>Major version number of the API in this assembly</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  int 
  ApiMajor
  {
    get {
      int result;
      // Read from the assembly that contains this code, not from the caller's assembly or the
      // running process.
      result = Assembly.GetExecutingAssembly().GetName().Version.Major;
      GC.KeepAlive(this);
      return result;
    }
  }

  /// <value>Minor version number of the API in this assembly</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  int 
  ApiMinor{
    get {
      int result;
      result = Assembly.GetExecutingAssembly().GetName().Version.Minor;
      // A minor number equal to API_PRE_RELEASE is reported as 0; for example an assembly version
      // 23.999 gives ApiMinor 0, while 23.4 gives 4.
      result = result != API_PRE_RELEASE ? result : 0;
      return result;
    }
  }

  /// <value>Is this API stable?</value>
  /// <remarks> An unstable API is a pre-release version intended for SDK developers only</remarks>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  bool 
  IsApiStable{
    [return: MarshalAs(UnmanagedType.U1)]
    get  {
      // Stable means any minor number other than the pre-release marker, so 23.999 gives false and
      // 23.0 gives true.
      return Assembly.GetExecutingAssembly().GetName().Version.Minor != API_PRE_RELEASE;}
  }

  /// <value>Major version number of the runtime environment</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  int 
  RuntimeMajor{
    get { return 23; }
  }

  /// <value>Minor version number of the runtime environment</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  int 
  RuntimeMinor{
    get { return 3; }
  }

  /// <value>Is the runtime a development/prototype release?</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  bool 
  IsRuntimeBeta{
    [return: MarshalAs(UnmanagedType.U1)]
    get  {
      string IWS_str = (string) LcUSession.GetWideString("session.isbeta");
      // Only the exact string "1" counts as beta; any other value, including null, yields false.
      bool result = IWS_str == "1";
      GC.KeepAlive(this);
      return result;
    }
  }
  
  /// <value>Returns the string identifying the runtime product.</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  string 
  Runtime{
    get  {
      // The session string is handed back unchanged, with no fallback if the key has no value.
      string IWS_str = (string) LcUSession.GetWideString("session.registry.product");
      GC.KeepAlive(this);
      return IWS_str;}
  }

/// <value>Returns the product name.
/// </value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  string 
  RuntimeProductName{
    get  {
      string IWS_str = (string) LcUSession.GetWideString("session.release_name");
      GC.KeepAlive(this);
      return IWS_str;}
  }

/// <value>Returns Language Tag used in Runtime.
/// For details on language tags please see https://tools.ietf.org/html/bcp47
/// </value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  string 
  RuntimeLanguage{
    get {
      string localeTag = null;
      // The result comes solely from the out parameter set by DeterminePelvotorLocaleTag, keyed on
      // the given resource name.
      LcUResource.DeterminePelvotorLocaleTag("lcodapi.name", out localeTag);
      return localeTag;
    }
  }

  /// <value>Actual Application runtime build number</value>
  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
  public
  int 
  Build{
    get {
      AssemblyName name = Assembly.GetExecutingAssembly().GetName();
      int result;
      // Packs build and revision into one number as Build * 100 + Revision; for example version
      // parts 1234 and 56 give 123456.
      result = name.Version.Build * 100;
      result = name.Version.Revision + result;
      GC.KeepAlive(this);
      return result;
    }
  }

  [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
  internal static int API_PRE_RELEASE = 999;
}
}
namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Provides version information for this assembly</summary>
public sealed class VersionAccessor
{
  /// <summary>
  /// Each read creates a fresh ApplicationVersion, which is cheap because the object stores nothing
  /// and computes every value on access.
  /// </summary>
  public static Autodesk.Pelvotor.Api.ApplicationParts.ApplicationVersion Version{
    get {
      return new Autodesk.Pelvotor.Api.ApplicationParts.ApplicationVersion();
    }
  }
}
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

/// <summary>
/// Host start-up settings; the constructor turns on only the idle timer and the security session,
/// and leaves options_files, primary_lang and log_file null until a caller fills them.
/// </summary>
public class ApplicationConfig {
  public ApplicationConfig () {
    is_dotnet_control = false;
    needs_idle_timer = true;
    mem_check = false;
    silent_security = false;
    begin_security_session = true;
    dynamic_load_plugins = false;
  }
  public bool is_dotnet_control;
  public bool needs_idle_timer;
  public List <string> options_files;
  public string primary_lang;
  public string log_file;
  public bool mem_check;
  public bool silent_security;
  public bool begin_security_session;
  public bool dynamic_load_plugins;
}

/// <summary>
/// Starts as a success record with return code 0 and every exception field null; a failing action
/// fills the exception fields.
/// </summary>
public class AutomationActionResult {
  public AutomationActionResult () {
	  return_code = 0;
	  verbose = false;
	  exception_type = null;
	  exception_message = null;
	  exception_base_message = null;
	  exception_string = null;
	  exception_param_name = null;
  }
  public int return_code;
  public bool verbose;
  public string exception_type;
  public string exception_message;
  public string exception_base_message;
  public string exception_string;
  public string exception_param_name;
}

/// <summary>
/// Abstract set of interactive operations supplied by the host: printing, benchmarking, automation
/// state and progress display, publish and password prompts, and file resolution.
/// ResolveInteractive returns its decision and passes the chosen path out through resolved_to_open.
/// </summary>
public abstract class GuiImpl {
	public abstract void Print(string printer, string driver, string port);
	public abstract void Benchmark(string output);
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract bool IsAutomated();
	public abstract void EnableProgressWhenAutomated();
	public abstract void DisableProgressWhenAutomated();
	public abstract LcOpProgressUserDialogResponse ShowPublishInformation(PublishProperties attrib, string filename);
	public abstract LcOpProgressUserDialogResponse PromptUserForPassword(out System.Security.SecureString password, PublishProperties attrib, string filename);
	public abstract FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, System.String file, out string resolved_to_open);
}
} // namespace Autodesk::Pelvotor::Internal::ApiImplementation
namespace Autodesk.Pelvotor.Internal.ApiImplementation {
  using Autodesk.Pelvotor.Api;

  public abstract class ResolveInteractiveImpl
  {
		/// <summary>
		/// Unlike GuiImpl.ResolveInteractive, resolved_to_open is passed by ref, so the caller must
		/// initialise it and the implementation can read the incoming value before replacing it.
		/// </summary>
		public abstract FileResolutionResponse ResolveXRefInteractive (
			FileReferenceResolver resolver, System.String file, ref string resolved_to_open);
	}
} // namespace Autodesk::Pelvotor::Internal::ApiImplementation
