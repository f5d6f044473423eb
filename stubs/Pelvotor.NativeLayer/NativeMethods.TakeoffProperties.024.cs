// Stands in for the host's take-off properties file, property groups and properties behind part
// 024's LcTkPropertiesFile, LcTkPropertyGroup and LcTkProperty wrappers. Kept for real: each kind
// is marked initialised for the managed side between its Initialise and Terminate, and the
// properties file's state stands from its initialising until TerminateState. The host's
// properties file cannot be had: a file holds no groups and a group no properties, names are
// empty, a property has no units and is not selected.
public static unsafe partial class NativeMethods
{
    private static bool s_propertiesFileInitialised, s_propertiesFileStateValid, s_propertyGroupInitialised, s_propertyInitialised;

    public static bool PropertiesFileIsValid() { return s_propertiesFileStateValid; }
    public static void PropertiesFileTerminateState() { s_propertiesFileStateValid = false; }
    public static void PropertiesFileInitialise() { s_propertiesFileInitialised = s_propertiesFileStateValid = true; }
    public static void PropertiesFileTerminate() { s_propertiesFileInitialised = false; }
    public static bool PropertiesFileIsInitialised() { return s_propertiesFileInitialised; }
    public static char* PropertiesFileGetFileName(LcTkPropertiesFile* file) { return Module1.TakeoffNoName; }
    public static int PropertiesFileGetPropertyGroupNum(LcTkPropertiesFile* file) { return 0; }
    public static LcTkPropertyGroup* PropertiesFileGetPropertyGroup(LcTkPropertiesFile* file, int index) { return null; }

    public static void PropertyGroupInitialise() { s_propertyGroupInitialised = true; }
    public static void PropertyGroupTerminate() { s_propertyGroupInitialised = false; }
    public static bool PropertyGroupIsInitialised() { return s_propertyGroupInitialised; }
    public static char* PropertyGroupGetName(LcTkPropertyGroup* group) { return Module1.TakeoffNoName; }
    public static int PropertyGroupGetPropertyNum(LcTkPropertyGroup* group) { return 0; }
    public static LcTkProperty* PropertyGroupGetProperty(LcTkPropertyGroup* group, int index) { return null; }

    public static void PropertyInitialise() { s_propertyInitialised = true; }
    public static void PropertyTerminate() { s_propertyInitialised = false; }
    public static bool PropertyIsInitialised() { return s_propertyInitialised; }
    public static char* PropertyGetName(LcTkProperty* property) { return Module1.TakeoffNoName; }
    public static LcTkUnit.Units PropertyGetImperialUnits(LcTkProperty* property) { return LcTkUnit.Units.Unspecified; }
    public static LcTkUnit.Units PropertyGetMetricUnits(LcTkProperty* property) { return LcTkUnit.Units.Unspecified; }
    public static LcTkUnitGroup.UnitGroup PropertyGetUnitsGroup(LcTkProperty* property) { return LcTkUnitGroup.UnitGroup.None; }
    public static bool PropertyGetSelected(LcTkProperty* property) { return false; }
}

public static unsafe partial class Module1
{
    internal static char* TakeoffNoName { get { return s_noName; } }
}
