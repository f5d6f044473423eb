// Part of the native-layer stand-in: the host's SWIG entry points that the wrappers call through
// ApiInterop_internalJNI. The host's framework interface is one native object for as long as the
// host runs.
using System.Runtime.InteropServices;

public static unsafe class ApiInterop_internalJNI
{
    private static readonly LcRmFrameworkInterface* s_framework = (LcRmFrameworkInterface*)Marshal.AllocHGlobal(64);

    public static LcRmFrameworkInterface* LcRmFrameworkInterface_GetImpl() { return s_framework; }
}
