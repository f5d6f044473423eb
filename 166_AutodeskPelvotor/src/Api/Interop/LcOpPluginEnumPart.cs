/*
 * Bit flags naming parts of a scene or of viewer state. Several _ALL and mask members are unions
 * of the single flags, and some names share one value.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpPluginEnumPart
    {
        ePART_NONE = 0,
        ePART_ALL = 1073712959,
        ePART_SCENE_SET_ALL = 163840,
        ePART_SCENE_ALL = 315686912,
        /// <summary>
        /// Combines FRAG_TRANSFORM, GEOMETRY, APPEARANCE, APP_INDEX and FLAGS: 67108872 + 33554432
        /// + 16777216 + 8388608 + 4194304 = 130023432.
        /// </summary>
        ePART_FRAG_ALL = 130023432,
        ePART_NODE_ALL = 405798912,
        /// <summary>
        /// 3895 is the four CURRENT_* flags (3840) plus 32, 16, 4, 2 and 1.
        /// </summary>
        ePART_PROP_ALL = 3895,
        /// <summary>
        /// 12288 is UNDO_NOTIFY (4096) plus REDO_NOTIFY (8192), and UNDO_LOCK_NONE shares 4096 with
        /// UNDO_NOTIFY.
        /// </summary>
        ePART_UNDO_MASK = 12288,
        ePART_UNDO_LOCK_NONE = 4096,
        ePART_REDO_NOTIFY = 8192,
        ePART_UNDO_NOTIFY = 4096,
        /// <summary>
        /// This is int.MinValue, the sign bit, so any combination that includes it is negative.
        /// </summary>
        ePART_EVENT = -2147483648,
        ePART_VIEWER = 1073741824,
        ePART_ATTRIB = 536870912,
        ePART_NODE_CHILDREN = 268435456,
        ePART_NODE_ATTRIBS = 134217728,
        /// <summary>
        /// TEMP (8) plus PERM (67108864).
        /// </summary>
        ePART_FRAG_TRANSFORM = 67108872,
        ePART_FRAG_TRANSFORM_TEMP = 8,
        ePART_FRAG_TRANSFORM_PERM = 67108864,
        ePART_FRAG_GEOMETRY = 33554432,
        ePART_FRAG_APPEARANCE = 16777216,
        ePART_FRAG_APP_INDEX = 8388608,
        ePART_FRAG_FLAGS = 4194304,
        ePART_NODE_OVERRIDES = 2097152,
        ePART_NODE_NAMES = 1048576,
        ePART_SCENE_LIGHTS = 524288,
        ePART_SELECTION = 262144,
        ePART_SCENE_SET = 131072,
        ePART_PARTITION = 65536,
        ePART_SCENE_REF = 32768, 
        ePART_GLOBAL_PROPS = 16384,
        ePART_CURRENT_ANIMATION = 2048,
        ePART_CURRENT_SECTION_VIEW = 1024,
        ePART_CURRENT_PLAN_VIEW = 512,
        ePART_CURRENT_VIEW = 256,
        ePART_ADJUST_FAR_DISTANCE = 32,
        ePART_ADJUST_NEAR_DISTANCE = 32,
        ePART_AREA_CULL_THRESHOLD = 32,
        ePART_CULLING = 32,
        ePART_TARGET_FRAME_TIME = 16,
        ePART_SPEED = 16,
        ePART_HEADLIGHT_AMBIENT = 4,
        ePART_HEADLIGHT_INTENSITY = 4,
        ePART_HEADLIGHT = 4,
        ePART_BACKGROUND = 2,
        ePART_SAVED_VIEWS = 1,
    }
}
