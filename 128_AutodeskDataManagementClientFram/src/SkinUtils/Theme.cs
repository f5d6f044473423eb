/*
 * Theme choices: Default is explicitly zero, Dark is one and Light is two.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    public enum Theme
    {
        Default = 0,
        Dark,
        Light,
    }
}
