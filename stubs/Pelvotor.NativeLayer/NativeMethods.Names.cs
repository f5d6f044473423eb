// Stands in for the host's native name functions that NamedConstant calls (LcUName, a name with an
// internal and a user text, and the standard-name table). The host cannot be had: like the other
// functions here, each does nothing and returns the default value.
public static unsafe partial class NativeFunctions
{
    public static bool LcUName_ApiWrapperHandle_Equals(LcUName* a0, LcUName* a1) { return default; }
    public static int LcUName_ApiWrapper_GetInt(LcUName* a0) { return default; }
    public static bool LcUName_ApiWrapper_UserEquals(LcUName* a0, LcUName* a1) { return default; }
    public static int LcUName_ApiWrapperHandle_CalcHashCode(LcUName* a0) { return default; }
    public static sbyte* LcUName_ApiWrapperHandle_StandardInternalName(LcUName.StandardNameEnum a0) { return default; }
    public static sbyte* LcUName_ApiWrapper_GetName(LcUName* a0) { return default; }
    public static sbyte* LcUName_ApiWrapper_GetUserName(LcUName* a0) { return default; }
    public static sbyte* LcUName_ApiWrapper_ExtractBaseName(LcUName* a0) { return default; }
}

public static unsafe partial class ApiImpl
{
    public static void ApiDecRef(LcUName* a0) { if (a0 != null && --a0->m_RefCount <= 0) { NativeMethods.Free3(a0); } }
}
