/*
 * Accepts a point entity for Basic, Point or collection classes, so a Label class is rejected. Any
 * rejected type adds a not-valid message with the native type and class type, and returns false.
 */
using Autodesk.Map;
using Autodesk.Map.IM.Data;


namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
    internal class PointChecker: INativeEntityChecker
    {
        public PointChecker()
        {
        }

        public bool CheckFeatureClassType(MapInterface.NativeEntity nativeEntity, FeatureClassType classType, ref IErrorMessagesForm errorMessages)
        {
            if(classType != FeatureClassType.Basic && classType != FeatureClassType.Point && classType != FeatureClassType.Collection)
            {
                errorMessages.AddNotValidEntityTypeMessage(nativeEntity.NativeType, classType);
                return false;
            }
            return true;
        }
    }
}
