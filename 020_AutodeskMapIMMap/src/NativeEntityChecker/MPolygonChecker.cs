/*
 * Accepts an MPolygon entity only for polygon and collection classes. Any other class type adds a
 * not-valid message naming the native type and class type, and returns false.
 */
using Autodesk.Map;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
    internal class MPolygonChecker: INativeEntityChecker
    {
        public MPolygonChecker()
        {
            
        }

        public bool CheckFeatureClassType(MapInterface.NativeEntity nativeEntity, FeatureClassType classType, ref IErrorMessagesForm errorMessages)
        {
            switch(classType)
            {
                case FeatureClassType.Polygon:
                case FeatureClassType.Collection:
                    return true;
            }
            errorMessages.AddNotValidEntityTypeMessage(nativeEntity.NativeType, classType);
            return false;
        }
    }
}
