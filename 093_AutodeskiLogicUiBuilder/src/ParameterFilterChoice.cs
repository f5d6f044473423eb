/*
 * Three parameter filter choices: all, key, or renamed parameters.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public enum ParameterFilterChoice { All, Key, Renamed }
}
