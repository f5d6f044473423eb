// Stands in for the host's COM-interop helper functions (ApiComInterop) behind part 166's LcU CSV,
// page, session, unit-group and file-version wrappers. Kept for real: a CSV reader keeps the
// codepage set on it and a CSV writer a pending line break, until their file is closed; the page
// keeps the out-of-memory, GPU-reserved and stress-test flags set on it and logs the process's
// memory figures; the session's titles and registry names are the running program's own
// (its assembly's title, product, company and version), and its folder is one per process under
// the temporary folder. The records that the wrappers delete are freed.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

internal sealed class CsvRecord
{
    internal uint Codepage;
    internal bool NewLinePending;
    internal bool Closed;
}

public static unsafe class ApiComInterop
{
    private static bool s_outOfMemory, s_gpuReserved, s_stressTest;
    private static char* s_sessionDirectory;

    public static void CsvReaderSetCodepage(LcUCsvReader* reader, uint codepage) { NativeRecordStore<CsvRecord>.Of(reader).Codepage = codepage; }

    public static void CsvReaderCloseFile(LcUCsvReader* reader) { NativeRecordStore<CsvRecord>.Of(reader).Closed = true; }

    public static void CsvWriterForceNewLine(LcUCsvWriter* writer)
    {
        CsvRecord record = NativeRecordStore<CsvRecord>.Of(writer);
        if (!record.Closed) record.NewLinePending = true;
    }

    public static void CsvWriterCloseFile(LcUCsvWriter* writer)
    {
        CsvRecord record = NativeRecordStore<CsvRecord>.Of(writer);
        record.NewLinePending = false;
        record.Closed = true;
    }

    public static void PageLogMemStats()
    {
        Process process = Process.GetCurrentProcess();
        Trace.WriteLine(string.Format("Memory: working set {0}, private {1}, managed {2}", process.WorkingSet64, process.PrivateMemorySize64, GC.GetTotalMemory(false)));
    }

    public static bool PageIsOutOfMemory() { return s_outOfMemory; }

    public static void PageClearOutOfMemory() { s_outOfMemory = false; }

    public static void PageSetOutOfMemory() { s_outOfMemory = true; }

    public static bool PageHasGpuReservedMemory() { return s_gpuReserved; }

    public static void PageSetHasGpuReservedMemory(bool has_gpu_reserved_mem) { s_gpuReserved = has_gpu_reserved_mem; }

    public static bool PageIsStressTest() { return s_stressTest; }

    public static void PageSetStressTest(bool b) { s_stressTest = b; }

    private static Assembly Program { get { return Assembly.GetEntryAssembly() ?? typeof(ApiComInterop).Assembly; } }

    private static char* Attribute<T>(Func<T, string> text, string fallback) where T : Attribute
    {
        T attribute = (T)System.Attribute.GetCustomAttribute(Program, typeof(T));
        string value = attribute == null ? null : text(attribute);
        return (char*)Marshal.StringToHGlobalUni(string.IsNullOrEmpty(value) ? fallback : value);
    }

    public static char* SessionApplicationTitle() { return Attribute<AssemblyTitleAttribute>(a => a.Title, Program.GetName().Name); }

    public static char* SessionShortApplicationTitle() { return (char*)Marshal.StringToHGlobalUni(Program.GetName().Name); }

    public static char* SessionVersionReleaseTitle() { return (char*)Marshal.StringToHGlobalUni(Program.GetName().Version.ToString()); }

    public static bool SessionIsInitialised() { return s_sessionDirectory != null; }

    public static char* SessionRegistryCompanyW() { return Attribute<AssemblyCompanyAttribute>(a => a.Company, string.Empty); }

    public static char* SessionProductLineW() { return Attribute<AssemblyProductAttribute>(a => a.Product, Program.GetName().Name); }

    public static char* SessionReleaseNameW() { return (char*)Marshal.StringToHGlobalUni(Program.GetName().Version.ToString(2)); }

    /// <summary>The session's text under a key: its release name and product line; no other key is set here.</summary>
    public static char* SessionGetWideString(string key)
    {
        switch (key)
        {
            case "session.release_name": return SessionReleaseNameW();
            case "session.registry.product": return SessionProductLineW();
            default: return null;
        }
    }

    /// <summary>The session's own folder, made on first use.</summary>
    public static char* SessionGetSessionDirectory()
    {
        if (s_sessionDirectory == null)
        {
            string directory = Path.Combine(Path.GetTempPath(), "Session" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(directory);
            s_sessionDirectory = (char*)Marshal.StringToHGlobalUni(directory);
        }
        return s_sessionDirectory;
    }

    public static void QueueDeleteWeakReferenceHandle(LcUWeakReferenceHandle* handle) { }

    public static void QueueDeletePage(LcUPage* page) { NativeMethods.Free3(page); }

    public static void QueueDeleteSession(LcUSession* session) { NativeMethods.Free3(session); }

    public static void QueueDeleteNWFileVersion(LcUNWFileVersion* version) { NativeMethods.Free3(version); }

    public static void QueueDeleteSchemaUnitGroup(LcUSchemaUnitGroup* group) { NativeMethods.Free3(group); }

    public static void delete(void* record, int flags) { NativeMethods.Free3(record); }
}
