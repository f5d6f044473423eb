/*
 * Checks whether a native entity fits a feature class type and reports problems through a shared
 * error form.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
    internal interface INativeEntityChecker
    {
        bool CheckFeatureClassType(MapInterface.NativeEntity nativeEntity, Autodesk.Map.IM.Data.FeatureClassType classType, ref IErrorMessagesForm errorMessages);
    }
}
