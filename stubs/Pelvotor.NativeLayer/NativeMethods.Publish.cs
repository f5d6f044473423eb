// Stands in for the host's native publish attribute functions that PublishProperties calls
// (LcOaExPublishAttribute: texts, dates and flags by their place in the record). The host cannot be
// had: like the other functions here, each does nothing and returns the default value.
public static unsafe partial class NativeMethods
{
    public static string PublishGetText(LcOaExPublishAttribute* attribute, int field) { return default; }
    public static void PublishSetText(LcOaExPublishAttribute* attribute, int field, string value) { }
    public static long PublishGetTicks(LcOaExPublishAttribute* attribute, int field) { return default; }
    public static void PublishSetTicks(LcOaExPublishAttribute* attribute, int field, long ticks) { }
    public static bool PublishGetFlag(LcOaExPublishAttribute* attribute, int field) { return default; }
    public static void PublishSetFlag(LcOaExPublishAttribute* attribute, int field, bool value) { }
}
