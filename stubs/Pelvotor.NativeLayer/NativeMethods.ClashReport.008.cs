// Stands in for the host's clash report settings (LcClClashReport) and its clash result highlighter
// (LcClClashResultHighlighter), which part 008's wrappers call. The host registers the report's
// fields, status flags, group modes, drivers and formatters; the stand-in host registers none, and
// keeps the current choices, the filter mode and the viewpoint highlighting flag that are set. A
// highlighter keeps the test whose results it highlights and the result shown; the host's views,
// animation and redlines cannot be had: no result view is saved or loaded, nothing is filtered out.
using System;

internal sealed class ClashResultHighlighterRecord
{
    internal IntPtr Test;
    internal IntPtr Result;
}

public static unsafe partial class NativeFunctions
{
    private static bool s_clashReportInitialised;
    private static int s_clashReportGroupMode;
    private static int s_clashReportDriver;
    private static int s_clashReportFormatter;
    private static bool s_clashReportFilterMode;
    private static bool s_clashReportViewpointsRespectHighlighting;

    public static void LcClClashReport_Initialise() { s_clashReportInitialised = true; }
    public static void LcClClashReport_Terminate() { s_clashReportInitialised = false; }
    public static bool LcClClashReport_IsInitialised() { return s_clashReportInitialised; }
    public static int LcClClashReport_NumReportFields() { return 0; }
    public static LcClReportField* LcClClashReport_GetReportField(int index) { return null; }
    public static int LcClClashReport_NumStatusFlags() { return 0; }
    public static LcClStatusFlag* LcClClashReport_GetStatusFlag(int index) { return null; }
    public static int LcClClashReport_NumGroupModes() { return 0; }
    public static int LcClClashReport_GetCurrentGroupMode() { return s_clashReportGroupMode; }
    public static void LcClClashReport_SetCurrentGroupMode(int index) { s_clashReportGroupMode = index; }
    public static int LcClClashReport_NumReportDrivers() { return 0; }
    public static int LcClClashReport_GetCurrentReportDriver() { return s_clashReportDriver; }
    public static void LcClClashReport_SetCurrentReportDriver(int index) { s_clashReportDriver = index; }
    public static int LcClClashReport_NumReportFormatters() { return 0; }
    public static int LcClClashReport_GetCurrentReportFormatter() { return s_clashReportFormatter; }
    public static void LcClClashReport_SetCurrentReportFormatter(int index) { s_clashReportFormatter = index; }
    public static bool LcClClashReport_FormatterIsViewpoints(int index) { return false; }
    public static bool LcClClashReport_GetCurrentFilterMode() { return s_clashReportFilterMode; }
    public static void LcClClashReport_SetCurrentFilterMode(bool filter) { s_clashReportFilterMode = filter; }
    public static bool LcClClashReport_GetViewpointsRespectHighlighting() { return s_clashReportViewpointsRespectHighlighting; }
    public static void LcClClashReport_SetViewpointsRespectHighlighting(bool highlight) { s_clashReportViewpointsRespectHighlighting = highlight; }
}

public static unsafe partial class Module1
{
    private static bool s_highlighterInitialised;

    private static ClashResultHighlighterRecord HighlighterOf(LcClClashResultHighlighter* highlighter) { return NativeRecordStore<ClashResultHighlighterRecord>.Of(highlighter); }

    public static void bpp() { s_highlighterInitialised = true; }
    public static void bpo() { s_highlighterInitialised = false; }
    public static bool bpn() { return s_highlighterInitialised; }
    public static LcClClashDisplaySettings* bnx(LcClClashResultHighlighter* highlighter) { return null; }

    /// <summary>Begins highlighting the results of a test.</summary>
    public static void bpj(LcClClashResultHighlighter* highlighter, LcOclClashTest* test)
    {
        ClashResultHighlighterRecord record = HighlighterOf(highlighter);
        record.Test = (IntPtr)test;
        record.Result = IntPtr.Zero;
    }

    public static void bpi(LcClClashResultHighlighter* highlighter)
    {
        ClashResultHighlighterRecord record = HighlighterOf(highlighter);
        record.Test = IntPtr.Zero;
        record.Result = IntPtr.Zero;
    }

    public static bool bny(LcClClashResultHighlighter* highlighter) { return HighlighterOf(highlighter).Test != IntPtr.Zero; }

    /// <summary>Shows a result of the test being highlighted (a result of another test is not shown).</summary>
    public static void bph(LcClClashResultHighlighter* highlighter, LcOpSavedItem* item, LcOclClashTest* test)
    {
        ClashResultHighlighterRecord record = HighlighterOf(highlighter);
        if (record.Test != IntPtr.Zero && record.Test == (IntPtr)test) record.Result = (IntPtr)item;
    }

    public static void bpg(LcClClashResultHighlighter* highlighter) { }
    public static void bpf(LcClClashResultHighlighter* highlighter) { }
    public static bool bpe(LcClClashResultHighlighter* highlighter, LcOpSavedItem* item) { return false; }
    public static void bpd(LcClClashResultHighlighter* highlighter) { }
    public static void bpc(LcClClashResultHighlighter* highlighter, bool forceWipeRedlines, bool notAutoSave) { }
    public static bool bpb(LcClClashResultHighlighter* highlighter) { return false; }
    public static void bnz(LcClClashResultHighlighter* highlighter) { }
    public static void bui(LcClClashResultHighlighter* highlighter, LcOpSavedItem* item, bool forceDelete) { }
    public static bool bpa(LcClClashResultHighlighter* highlighter) { return false; }
    public static bool boz(LcClClashResultHighlighter* highlighter) { return false; }
}
