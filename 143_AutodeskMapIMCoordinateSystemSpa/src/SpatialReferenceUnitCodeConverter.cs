/*
 * Adapts the shared UnitCodeConverter to this library. Each call forwards to a private
 * UnitCodeConverter and returns its result unchanged. Only GetUnitCodeType adds handling: it turns
 * library MgException errors into CoordinateSystemException carrying the library message.
 * CoordinateSystem.Unit uses this type to decide whether a unit code is a length, an angle or
 * unknown, and then converts length codes to MeasuringUnit.
 */
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  public class SpatialReferenceUnitCodeConverter : IUnitCodeConverter
  {
    /// <summary>
    /// Each adapter creates its own inner converter; instances share no state.
    /// </summary>
    readonly IUnitCodeConverter privateConverter = new UnitCodeConverter();

    public MeasuringUnit ConvertFromLinearLengthUnitCode(int apiSpecificLengthCode)
    {
      return privateConverter.ConvertFromLinearLengthUnitCode(apiSpecificLengthCode);
    }

    public int ConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode)
    {
      return privateConverter.ConvertToLinearLengthUnitCode(tbLengthUnitCode);
    }

    public bool TryConvertFromLinearLengthUnitCode(int apiSpecificLengthCode, out MeasuringUnit tbLengthUnitCode)
    {
      return privateConverter.TryConvertFromLinearLengthUnitCode(apiSpecificLengthCode, out tbLengthUnitCode);
    }

    public bool TryConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode, out int apiSpecificLinearLengthUnitCode)
    {
      return privateConverter.TryConvertToLinearLengthUnitCode(tbLengthUnitCode, out apiSpecificLinearLengthUnitCode);
    }

    public MeasuringUnitType GetUnitCodeType(int apiSpecificUnitCode)
    {
      try
      {
        return privateConverter.GetUnitCodeType(apiSpecificUnitCode);
      }
      catch (MgException e)
      {
        throw new CoordinateSystemException("Map SpatialReference exception: " + e.GetExceptionMessage(), e);
      }
    }
  }
}
