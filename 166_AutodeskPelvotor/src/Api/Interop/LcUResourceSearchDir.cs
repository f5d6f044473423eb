/*
 * Resource search directories as sequential indexes from 0; eNUM_DIRS equals 9, their count, fit
 * for sizing arrays indexed by them.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUResourceSearchDir {
        eDIR_USER = 0,
        eDIR_LOCAL,
        eDIR_PROJECT,
        eDIR_SITE,
        eDIR_APP,
        eDIR_INSTALL,
        eDIR_USER_APP_SHARED,
        eDIR_USER_INHERIT,
        eDIR_LOCAL_INHERIT,
        eNUM_DIRS
    }
}
