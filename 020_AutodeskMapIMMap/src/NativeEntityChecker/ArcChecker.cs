/*
 * Accepts an arc entity only for line-string and collection classes. Any other class type adds a
 * not-valid message naming the entity's native type and the class type, and returns false.
 */
using Autodesk.Map;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
    internal class ArcChecker: INativeEntityChecker
    {
        public ArcChecker()
        {
            
        }

        public bool CheckFeatureClassType(MapInterface.NativeEntity nativeEntity, FeatureClassType classType, ref IErrorMessagesForm errorMessages)
        {
            switch(classType)
            {
                case FeatureClassType.LineString:
                case FeatureClassType.Collection:
                    return true;
            }
            errorMessages.AddNotValidEntityTypeMessage(nativeEntity.NativeType, classType);
            return false;
        }
    }
}
