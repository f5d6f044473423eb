/*
 * Accepts an LWPolyline entity for line-string, polygon or collection classes. Any other class
 * type records a not-valid message with the native type and class type and returns false.
 */
using Autodesk.Map;
using Autodesk.Map.IM.Data;


namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
    internal class LWPolylineChecker: INativeEntityChecker
    {
        public LWPolylineChecker()
        {
            
        }

        public bool CheckFeatureClassType(MapInterface.NativeEntity nativeEntity, FeatureClassType classType, ref IErrorMessagesForm errorMessages)
        {
            if(classType != FeatureClassType.LineString && classType != FeatureClassType.Polygon && classType != FeatureClassType.Collection)
            {
                errorMessages.AddNotValidEntityTypeMessage(nativeEntity.NativeType, classType);
                return false;
            }

            return true;
        }
    }
}
