/*
 * Plugin categories numbered 0 to 20 with no gaps, where ePLUGIN_SCENE is zero and the default
 * value.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpPluginEnumPluginType
    {
        ePLUGIN_STATE_WATCHER = 20,
        ePLUGIN_RULE = 19,
        ePLUGIN_INPUT = 18,
        ePLUGIN_ANIM_FORMAT = 17,
        ePLUGIN_IMAGE_FORMAT = 16,
        ePLUGIN_MULTI_PROPERTY = 15,
        ePLUGIN_VIEW_RENDERER_FACTORY = 14,
        ePLUGIN_ANIM_SEQ_FACTORY = 13,
        ePLUGIN_TIMELINER = 12,
        /// <summary>
        /// These are separate codes from ePLUGIN_PROPERTY (4) and ePLUGIN_MULTI_PROPERTY (15).
        /// </summary>
        ePLUGIN_PROPERTY2 = 11,
        ePLUGIN_SELECTION_TREE = 10,
        ePLUGIN_PRESENTER = 9,
        ePLUGIN_GUI = 8,
        ePLUGIN_COMMENT = 7,
        ePLUGIN_CLASH_REPORT = 6,
        ePLUGIN_CLASH = 5,
        ePLUGIN_PROPERTY = 4,
        ePLUGIN_POLICY = 3,
        ePLUGIN_EXPORT = 2,
        ePLUGIN_SET = 1,
        ePLUGIN_SCENE = 0,
    }
}
