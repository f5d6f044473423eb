/*
 * Declares a COM-imported interface through which managed code reads and writes string-valued
 * settings on a native preferences object and reaches the object's owning application. No managed
 * code implements these members. Each accessor is InternalCall, so the runtime forwards the call
 * to the wrapped COM object. Strings cross the boundary as BSTRs in both directions, and the
 * application reference comes back as an interface pointer. Most properties are read-write, two
 * are get-only, and one pair of methods stores and looks up a path keyed by a project name.
 */
namespace Autodesk.AutoCAD.Interop
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport together with the Guid makes the runtime treat this as the native interface with
    /// that IID. Casting a runtime-callable wrapper to it performs a QueryInterface for this GUID
    /// and throws InvalidCastException if the object lacks it. No InterfaceType attribute is given,
    /// so the default dual layout applies and early-bound calls go through vtable slots in
    /// declaration order. Moving, inserting or deleting any member shifts every later slot and
    /// sends calls to the wrong native function. The runtime does not lay out the base interface's
    /// members in this interface's slots, so each slot it exposes must be declared here.
    /// </summary>
    [ComImport]
    [DefaultMemberAttribute("SupportPath")]
    [GuidAttribute("41D3F1C1-67B2-4A20-8313-DD7AF7736794")]
    [TypeLibTypeAttribute(4160)]
    public interface IAcadPreferencesFiles2 : IAcadPreferencesFiles
    {
        
        // Generated from property 'Application'
        [DispIdAttribute(1610743808)]
        IAcadApplication Application
        {
            // The native interface pointer is wrapped in a runtime-callable wrapper typed as
            // IAcadApplication. With no setter, the owning object cannot be replaced through this
            // interface.
            [DispIdAttribute(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
        }

        // Generated from property 'SupportPath'
        [DispIdAttribute(0)]
        string SupportPath
        {
            // DispId 0 makes this the default value of the dispatch interface. A late-bound caller
            // that reads the object itself without naming a member reaches this getter, which is
            // why DefaultMember on the interface names SupportPath.
            [DispIdAttribute(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // The getter and setter share one DispId. Late-bound callers are routed by invoke kind
            // (property get versus property put), not by separate ids. The value is marshaled in
            // only: it is converted to a newly allocated BSTR for the call, and nothing the native
            // side does to that buffer is copied back.
            [DispIdAttribute(0)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'DriversPath'
        [DispIdAttribute(1610743811)]
        string DriversPath
        {
            // Read-write properties advance the DispId by two: 1610743811 here, then 1610743813
            // for MenuFile and 1610743815 for HelpFilePath. Each get-only property and each method
            // advances it by one: ConfigFile is 1610743819, LicenseServer 1610743820, and
            // TextEditor 1610743821. A new or reordered member has to keep these ids consistent
            // with the native object.
            [DispIdAttribute(1610743811)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // A null managed string reaches the native setter as a null BSTR pointer, not as an
            // empty string.
            [DispIdAttribute(1610743811)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'MenuFile'
        [DispIdAttribute(1610743813)]
        string MenuFile
        {
            // The marshaler copies the returned BSTR into a managed string and frees the native
            // buffer, so the value is a snapshot. Later changes on the native side are seen only
            // by reading the property again.
            [DispIdAttribute(1610743813)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // None of these signatures uses PreserveSig. If the native setter returns a failure
            // HRESULT, the runtime throws a managed exception (COMException or a mapped type) at
            // the assignment, and no value is returned silently.
            [DispIdAttribute(1610743813)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'HelpFilePath'
        [DispIdAttribute(1610743815)]
        string HelpFilePath
        {
            [DispIdAttribute(1610743815)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743815)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'DefaultInternetURL'
        [DispIdAttribute(1610743817)]
        string DefaultInternetURL
        {
            // Late-bound callers reach this getter through IDispatch by DispId 1610743817, while
            // early-bound callers use its vtable slot. Both paths lead to the same native accessor
            // only while id and position stay matched, so they change together or not at all.
            [DispIdAttribute(1610743817)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743817)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'ConfigFile'
        [DispIdAttribute(1610743819)]
        string ConfigFile
        {
            // ConfigFile exposes only a getter, so assigning it does not compile. Its id sits one
            // step above DefaultInternetURL's pair.
            [DispIdAttribute(1610743819)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
        }

        // Generated from property 'LicenseServer'
        [DispIdAttribute(1610743820)]
        string LicenseServer
        {
            // LicenseServer is also get-only. The TypeLibFunc flag here is informational metadata
            // carried over from the type library; it affects neither dispatch id, slot order nor
            // marshaling.
            [DispIdAttribute(1610743820)]
            [TypeLibFuncAttribute(64)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
        }

        // Generated from property 'TextEditor'
        [DispIdAttribute(1610743821)]
        string TextEditor
        {
            // From this read-write property onward, the ids return to steps of two: 1610743821
            // here and 1610743823 for MainDictionary.
            [DispIdAttribute(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743821)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'MainDictionary'
        [DispIdAttribute(1610743823)]
        string MainDictionary
        {
            // A null BSTR returned by the native getter arrives as a null managed string, not an
            // empty one. Callers that concatenate or split the result need to allow for both.
            [DispIdAttribute(1610743823)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743823)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'CustomDictionary'
        [DispIdAttribute(1610743825)]
        string CustomDictionary
        {
            [DispIdAttribute(1610743825)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // Each setter is a separate round trip to the native object. Assigning several
            // properties in sequence is not atomic, and nothing on the managed side undoes earlier
            // assignments if a later one throws.
            [DispIdAttribute(1610743825)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'AltFontFile'
        [DispIdAttribute(1610743827)]
        string AltFontFile
        {
            [DispIdAttribute(1610743827)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743827)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'FontFileMap'
        [DispIdAttribute(1610743829)]
        string FontFileMap
        {
            [DispIdAttribute(1610743829)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743829)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PrintFile'
        [DispIdAttribute(1610743831)]
        string PrintFile
        {
            [DispIdAttribute(1610743831)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743831)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PrintSpoolExecutable'
        [DispIdAttribute(1610743833)]
        string PrintSpoolExecutable
        {
            [DispIdAttribute(1610743833)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743833)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PostScriptPrologFile'
        [DispIdAttribute(1610743835)]
        string PostScriptPrologFile
        {
            [DispIdAttribute(1610743835)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743835)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PrintSpoolerPath'
        [DispIdAttribute(1610743837)]
        string PrintSpoolerPath
        {
            [DispIdAttribute(1610743837)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743837)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'AutoSavePath'
        [DispIdAttribute(1610743839)]
        string AutoSavePath
        {
            [DispIdAttribute(1610743839)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743839)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'TemplateDwgPath'
        [DispIdAttribute(1610743841)]
        string TemplateDwgPath
        {
            // Each read is a call into the native object and allocates a new managed string. In a
            // loop, read once and keep the local value.
            [DispIdAttribute(1610743841)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743841)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'LogFilePath'
        [DispIdAttribute(1610743843)]
        string LogFilePath
        {
            [DispIdAttribute(1610743843)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743843)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'TempFilePath'
        [DispIdAttribute(1610743845)]
        string TempFilePath
        {
            [DispIdAttribute(1610743845)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743845)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'TempXrefPath'
        [DispIdAttribute(1610743847)]
        string TempXrefPath
        {
            [DispIdAttribute(1610743847)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743847)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'TextureMapPath'
        [DispIdAttribute(1610743849)]
        string TextureMapPath
        {
            [DispIdAttribute(1610743849)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743849)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'AltTabletMenuFile'
        [DispIdAttribute(1610743851)]
        string AltTabletMenuFile
        {
            [DispIdAttribute(1610743851)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743851)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from method 'SetProjectFilePath'
        [DispIdAttribute(1610743853)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetProjectFilePath([In()] [MarshalAs(UnmanagedType.BStr)] string ProjectName, [In()] [MarshalAs(UnmanagedType.BStr)] string ProjectFilePath);

        // Generated from method 'GetProjectFilePath'
        [DispIdAttribute(1610743854)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string GetProjectFilePath([In()] [MarshalAs(UnmanagedType.BStr)] string ProjectName);

        // Generated from property 'PrinterConfigPath'
        [DispIdAttribute(1610743855)]
        string PrinterConfigPath
        {
            // Ids continue past the two project-file methods, which take 1610743853 and
            // 1610743854, one step each. That puts this read-write property at 1610743855 and
            // PrinterDescPath at 1610743857.
            [DispIdAttribute(1610743855)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743855)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PrinterDescPath'
        [DispIdAttribute(1610743857)]
        string PrinterDescPath
        {
            [DispIdAttribute(1610743857)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743857)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PrinterStyleSheetPath'
        [DispIdAttribute(1610743859)]
        string PrinterStyleSheetPath
        {
            [DispIdAttribute(1610743859)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743859)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'WorkspacePath'
        [DispIdAttribute(1610743861)]
        string WorkspacePath
        {
            [DispIdAttribute(1610743861)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743861)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'ObjectARXPath'
        [DispIdAttribute(1610743863)]
        string ObjectARXPath
        {
            // This getter and its setter both carry the same informational TypeLibFunc flag as
            // LicenseServer's getter. The property is still read-write and is called like any
            // other member here.
            [DispIdAttribute(1610743863)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [TypeLibFuncAttribute(64)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // The setter's attributes come in a different order from its siblings', which has no
            // effect. Only its DispId and its position after the getter matter to callers.
            [DispIdAttribute(1610743863)]
            [TypeLibFuncAttribute(64)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'ColorBookPath'
        [DispIdAttribute(1610743865)]
        string ColorBookPath
        {
            [DispIdAttribute(1610743865)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743865)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'ToolPalettePath'
        [DispIdAttribute(1610743867)]
        string ToolPalettePath
        {
            [DispIdAttribute(1610743867)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610743867)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'QNewTemplateFile'
        [DispIdAttribute(1610809344)]
        string QNewTemplateFile
        {
            // From here the ids start at a new base, 1610809344, and still step by two per
            // read-write property: PlotLogFilePath is 1610809346 and
            // PageSetupOverridesTemplateFile is 1610809348.
            [DispIdAttribute(1610809344)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610809344)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PlotLogFilePath'
        [DispIdAttribute(1610809346)]
        string PlotLogFilePath
        {
            [DispIdAttribute(1610809346)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispIdAttribute(1610809346)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        // Generated from property 'PageSetupOverridesTemplateFile'
        [DispIdAttribute(1610809348)]
        string PageSetupOverridesTemplateFile
        {
            [DispIdAttribute(1610809348)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            // As the last declared member, this accessor holds the final slot of the interface.
            // Declarations added below it shift nothing, while anything inserted above it moves
            // this slot.
            [DispIdAttribute(1610809348)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
