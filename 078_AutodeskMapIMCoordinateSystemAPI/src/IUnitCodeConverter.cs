using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Allows for conversion between API-specific unit codes and the codes used in Autodesk.Map.IM.Data.UnitSupport
    /// </summary>
    public interface IUnitCodeConverter
    {
        /// <summary>
        /// Converts a API-specific length unit into Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit
        /// </summary>
        /// <param name="apiSpecificLengthCode">API-specific length code</param>
        /// <returns>Corresponding Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit</returns>
        MeasuringUnit ConvertFromLinearLengthUnitCode(int apiSpecificLengthCode);

        /// <summary>
        /// Tries to convert a API-specific length unit into Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit
        /// </summary>
        /// <param name="apiSpecificLengthCode">API-specific length code</param>
        /// <param name="tbLengthUnitCode">The converted length code</param>
        /// <returns><c>true</c>if successful, otherwise <c>false</c></returns>
        bool TryConvertFromLinearLengthUnitCode(int apiSpecificLengthCode, out MeasuringUnit tbLengthUnitCode);

        /// <summary>
        /// Converts a Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit code into API-specific length code
        /// </summary>
        /// <param name="tbLengthUnitCode">A Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit code</param>
        /// <returns>Corresponding API-specific length code</returns>
        int ConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode);

        /// <summary>
        /// Tries to convert a Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit length unit into API-specific unit code
        /// </summary>
        /// <param name="tbLengthUnitCode">The Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit length unit code</param>
        /// <param name="apiSpecificLinearLengthUnitCode">The converted API-specific unit code</param>
        /// <returns><c>true</c>if successful, otherwise <c>false</c></returns>
        bool TryConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode, out int apiSpecificLinearLengthUnitCode);

        /// <summary>
        /// Gets unit code type
        /// </summary>
        /// <param name="apiSpecificUnitCode"></param>
        /// <returns></returns>
        MeasuringUnitType GetUnitCodeType(int apiSpecificUnitCode);
    }
}
