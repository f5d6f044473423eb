/*
 * Navigation bar tool groups; NONE is 0, so a default value selects no group, and the last three
 * are 2D variants of steering wheels, pan and zoom.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcRmAutoCAMNavBarToolGroup {
        eNAVBAR_GROUP_NONE,
        eNAVBAR_GROUP_VIEWCUBE,
        eNAVBAR_GROUP_STEERINGWHEELS,
        eNAVBAR_GROUP_PAN,
        eNAVBAR_GROUP_ZOOM,
        eNAVBAR_GROUP_ORBIT,
        eNAVBAR_GROUP_LOOK,
        eNAVBAR_GROUP_WALK_FLY,
        eNAVBAR_GROUP_SELECT,
        eNAVBAR_GROUP_STEERINGWHEELS_2D,
        eNAVBAR_GROUP_PAN_2D,
        eNAVBAR_GROUP_ZOOM_2D
    }
}
