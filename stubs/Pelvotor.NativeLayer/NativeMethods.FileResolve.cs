// Part of the native-layer stand-in: the host's file resolver (LcOpFileResolver), which looks for a
// file that a model refers to, and the resolve callbacks (LcOpSwigFileResolveCB) that the API
// registers with it. The host cannot be had; this plain stand-in lets the API's own resolution code
// run: a resolve asks each registered external callback, then looks for the file as given (or beside
// the referring file), then asks the first interactive callback, and tells every monitor callback
// the outcome. The statuses are the values of the API's FileResolutionResponse. Also the host's
// file protocol that calls back a file protocol plug-in (LcOpSwigFileProtocol), with its default
// name for a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public unsafe delegate bool FileResolveExternalCallback(LcOpFileResolver* resolver, string file, bool resolvingToOpen, out string resolvedToOpen, out string resolvedToStore, out int status);
public unsafe delegate int FileResolveInteractiveCallback(LcOpFileResolver* resolver, string file, out string resolvedToOpen);
public unsafe delegate void FileResolveMonitorCallback(LcOpFileResolver* resolver, string file, string resolvedToOpen, string resolvedToStore, int status);

/// <summary>What the stand-in keeps for a resolver: the download flag, the referring file and the prompt (its flags are the block's first word).</summary>
internal sealed class FileResolverRecord
{
    public bool DownloadFile;
    public string ReferFilename, ReferFilenameAsSaved, InteractivePrompt;
}

/// <summary>The managed callbacks that a resolve callback made in managed code calls back.</summary>
internal sealed class FileResolveCBRecord
{
    public FileResolveExternalCallback External;
    public FileResolveInteractiveCallback Interactive;
    public FileResolveMonitorCallback Monitor;
}

public static unsafe partial class NativeMethods
{
    // FileResolutionResponse's values
    private const int ResponseUpdateReference = 1, ResponseIgnoreAll = 2;

    internal static readonly List<IntPtr> s_externalCBs = new List<IntPtr>(), s_interactiveCBs = new List<IntPtr>(), s_monitorCBs = new List<IntPtr>();

    public static LcOpFileResolver* FileResolverNew()
    {
        LcOpFileResolver* resolver = (LcOpFileResolver*)NativeRecordStore<FileResolverRecord>.New(new FileResolverRecord());
        *(int*)resolver = 0;
        return resolver;
    }

    public static void FileResolverDelete(LcOpFileResolver* resolver) { NativeRecordStore<FileResolverRecord>.Free(resolver); }
    public static bool FileResolverIsDownloadFile(LcOpFileResolver* resolver) { return NativeRecordStore<FileResolverRecord>.Of(resolver).DownloadFile; }
    public static void FileResolverSetDownloadFile(LcOpFileResolver* resolver, bool download) { NativeRecordStore<FileResolverRecord>.Of(resolver).DownloadFile = download; }
    public static string FileResolverGetReferFilename(LcOpFileResolver* resolver) { return NativeRecordStore<FileResolverRecord>.Of(resolver).ReferFilename; }
    public static void FileResolverSetReferFilename(LcOpFileResolver* resolver, string name) { NativeRecordStore<FileResolverRecord>.Of(resolver).ReferFilename = name; }
    public static string FileResolverGetReferFilenameAsSaved(LcOpFileResolver* resolver) { return NativeRecordStore<FileResolverRecord>.Of(resolver).ReferFilenameAsSaved; }
    public static void FileResolverSetReferFilenameAsSaved(LcOpFileResolver* resolver, string name) { NativeRecordStore<FileResolverRecord>.Of(resolver).ReferFilenameAsSaved = name; }
    public static string FileResolverGetInteractivePrompt(LcOpFileResolver* resolver) { return NativeRecordStore<FileResolverRecord>.Of(resolver).InteractivePrompt; }
    public static void FileResolverSetInteractivePrompt(LcOpFileResolver* resolver, string prompt) { NativeRecordStore<FileResolverRecord>.Of(resolver).InteractivePrompt = prompt; }

    /// <summary>
    /// Resolves a file reference: the first external callback that answers wins; else the file as
    /// given or beside the referring file; else, where interaction is allowed, the first interactive
    /// callback; else the reference is ignored. Every monitor callback is told the outcome.
    /// </summary>
    public static int FileResolverResolve(LcOpFileResolver* resolver, string file, bool resolveToOpen, out string resolvedToOpen, bool interactive, out string resolvedToStore)
    {
        int status = ResponseIgnoreAll;
        resolvedToOpen = null;
        resolvedToStore = null;
        bool resolved = false;
        foreach (IntPtr cb in Registered(s_externalCBs))
        {
            FileResolveExternalCallback external = NativeRecordStore<FileResolveCBRecord>.Of((void*)cb).External;
            if (external != null && external(resolver, file, resolveToOpen, out resolvedToOpen, out resolvedToStore, out status))
            {
                resolved = true;
                break;
            }
        }
        if (!resolved)
        {
            string found = FindFile(file, NativeRecordStore<FileResolverRecord>.Of(resolver).ReferFilename);
            if (found != null)
            {
                resolvedToOpen = resolvedToStore = found;
                status = ResponseUpdateReference;
            }
            else if (interactive)
            {
                foreach (IntPtr cb in Registered(s_interactiveCBs))
                {
                    FileResolveInteractiveCallback ask = NativeRecordStore<FileResolveCBRecord>.Of((void*)cb).Interactive;
                    if (ask == null) continue;
                    status = ask(resolver, file, out resolvedToOpen);
                    if (status == ResponseUpdateReference) resolvedToStore = resolvedToOpen;
                    break;
                }
            }
        }
        foreach (IntPtr cb in Registered(s_monitorCBs))
        {
            FileResolveMonitorCallback monitor = NativeRecordStore<FileResolveCBRecord>.Of((void*)cb).Monitor;
            if (monitor != null) monitor(resolver, file, resolvedToOpen, resolvedToStore, status);
        }
        return status;
    }

    private static string FindFile(string file, string referFilename)
    {
        if (string.IsNullOrEmpty(file)) return null;
        if (File.Exists(file)) return Path.GetFullPath(file);
        if (string.IsNullOrEmpty(referFilename)) return null;
        string beside = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(referFilename)), Path.GetFileName(file));
        return File.Exists(beside) ? beside : null;
    }

    private static IntPtr[] Registered(List<IntPtr> list) { lock (list) return list.ToArray(); }

    internal static void FileResolveCBRegister(List<IntPtr> list, LcOpSwigFileResolveCB* cb, bool register)
    {
        lock (list)
        {
            list.Remove((IntPtr)cb);
            if (register) list.Add((IntPtr)cb);
        }
    }

    /// <summary>A resolve callback written in managed code: the host's director object, which calls back the callbacks connected to it.</summary>
    public static LcOpSwigFileResolveCB* FileResolveCBNew() { return (LcOpSwigFileResolveCB*)NativeRecordStore<FileResolveCBRecord>.New(new FileResolveCBRecord()); }

    public static void FileResolveCBConnect(LcOpSwigFileResolveCB* cb, FileResolveExternalCallback external, FileResolveInteractiveCallback interactive, FileResolveMonitorCallback monitor)
    {
        FileResolveCBRecord record = NativeRecordStore<FileResolveCBRecord>.Of(cb);
        record.External = external;
        record.Interactive = interactive;
        record.Monitor = monitor;
    }

    /// <summary>Unregisters a resolve callback everywhere and frees it.</summary>
    public static void FileResolveCBDelete(LcOpSwigFileResolveCB* cb)
    {
        FileResolveCBRegister(s_externalCBs, cb, false);
        FileResolveCBRegister(s_interactiveCBs, cb, false);
        FileResolveCBRegister(s_monitorCBs, cb, false);
        NativeRecordStore<FileResolveCBRecord>.Free(cb);
    }
}

public static unsafe partial class Module1
{
    /// <summary>Frees a weak reference to a resolver: the stand-in's weak references hold nothing.</summary>
    public static void LcOpFileResolver_DereferenceAndFree(LcUWeakReferenceHandle* weakRef) { }
}

// The host's file protocol that calls back a protocol written in managed code, and its default name
// for a file of a protocol: the last part of the uri's path, unescaped.
internal sealed class FileProtocolRecord
{
}

public static unsafe partial class NativeMethods
{
    public static LcOpSwigFileProtocol* FileProtocolNew() { return (LcOpSwigFileProtocol*)NativeRecordStore<FileProtocolRecord>.New(new FileProtocolRecord()); }

    public static string FileProtocolDefaultDisplayName(string uri)
    {
        Uri parsed;
        if (!Uri.TryCreate(uri, UriKind.Absolute, out parsed)) return uri;
        string name = Path.GetFileName(Uri.UnescapeDataString(parsed.AbsolutePath).TrimEnd('/'));
        return string.IsNullOrEmpty(name) ? uri : name;
    }
}
