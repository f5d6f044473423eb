using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Taking one feature as input, the method returns the correct label or NULL if the original feature is NULL.
    /// </summary>
	internal delegate Autodesk.Map.IM.Data.Feature ValidateLabelFeature(Autodesk.Map.IM.Data.Feature originalFeature);
}
