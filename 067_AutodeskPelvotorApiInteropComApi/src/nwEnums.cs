/*
 * Declares seventeen enum types for the COM interop namespace. None of them names a member here,
 * so a value of any of them is handled only through its underlying int, and a default or unset
 * value is 0.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    // Enumerations of the type library that the interfaces of this assembly take or return.
    public enum nwEAngularUnits
    {
    }

    public enum nwEAnimCmdFlags
    {
    }

    public enum nwEAnimationCmd
    {
    }

    public enum nwECameraMode
    {
    }

    public enum nwEClipPlaneAlignment
    {
    }

    public enum nwECommentStatus
    {
    }

    public enum nwEFileAsType
    {
    }

    public enum nwELighting
    {
    }

    public enum nwELinearUnits
    {
    }

    public enum nwEParadigm
    {
    }

    public enum nwEPickFlags
    {
    }

    public enum nwERenderStyle
    {
    }

    public enum nwESavedViewType
    {
    }

    public enum nwESearchMode
    {
    }

    public enum nwESelTreeBottom
    {
    }

    public enum nwESelTreeTop
    {
    }

    public enum nwEURLDisplayType
    {
    }
}
