/*
 * Checks a plot map entity and normalizes some of its values on the way: it tests the polygon
 * geometry, rewrites the orientation as a normalized azimuth, requires the insertion point X and Y
 * to be both set or both empty, checks the scale, and checks the draw order. Each failed check
 * records a message through AddError, and when AbortOnFirstError is set the run stops after the
 * first one. ModifiedOnly limits the orientation, scale and draw-order steps to attributes that
 * are missing or modified; the polygon and insertion-point checks always run. ValidateScale can
 * also write the numerator and denominator, or clear the predefined scale reference.
 */
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Templates;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
  /// <summary>
  /// Validates implicit constraints.
  /// </summary>
  internal class PlotMapAttributeValidator : BaseValidator, IAttributeValidator
  {
    /// <summary>
    /// Defaults to false, so every step runs unless a caller sets ModifiedOnly.
    /// </summary>
    private bool modifiedOnly;

    public bool ModifiedOnly
    {
      get { return modifiedOnly; }
      set { modifiedOnly = value; }
    }

    internal PlotMapAttributeValidator( IPlotEntity toValidate )
      : base( toValidate )
    {
    }

    /// <summary>
    /// This implementation of the Validate method validates the implicit constraints for
    /// a plot map.
    /// </summary>
    protected override void DoValidation()
    {
      bool abortOnFirstError = AbortOnFirstError;
      PlotMap plotMap = ToValidate as PlotMap;

      // Entities that are not a PlotMap get no errors at all.
      if ( plotMap == null)
      {
        return;
      }
      
      Feature feature = plotMap.Feature;

      // ---------------------------------------------- Polygon Validation --------------------------------------------------
      //
      // Check the plot map polygon geometry.
      Polygon polygon = feature.Geometry as Polygon;

      // A missing geometry or one that is not a Polygon fails the same way as a polygon that fails
      // IsValid at the feature class SDO tolerance.
      if ( polygon == null || !polygon.IsValid( feature.FeatureClass.SDOTolerance ) )
      {
        AddError( Resources.MsgPolygonNotValid );

        if ( abortOnFirstError )
        {
          return;
        }
      }

      // ---------------------------------------------------- Orientation -----------------------------------------------------
      //
      // Normalize the orientation attribute.
      Autodesk.Map.IM.Data.Attribute attribute = plotMap.ReadAttribute( DMConst.PLT_PLOT_MAPField_ORIENTATION );

      // Runs when ModifiedOnly is off, when the attribute is missing, or when it was modified; the
      // inner test then skips a missing attribute and NaN or infinite values.
      if ( !modifiedOnly || null == attribute || attribute.Modified )
      {
        if ( attribute != null && !double.IsNaN( attribute.ValueDouble ) && !double.IsInfinity( attribute.ValueDouble ) )
        {
          double azimuth = attribute.ValueDouble;
          MeasuringUnit angularMUnit = plotMap.Connection.Connection.GetUnit( MeasuringUnitType.Angular );
          // Normalization uses the connection's angular unit, and the result is written back, so
          // validation can change the entity.
          azimuth = Conversion.NormalizeAzimuth( azimuth, angularMUnit );
          attribute.Value = azimuth;
        }
      }

      // ---------------------------------------------- Insertion Point Validation --------------------------------------------------
      // Check the insertion point.
      attribute = plotMap.ReadAttribute(DMConst.PLT_PLOT_MAPField_MODEL_INSERTION_POINT_X);
      // NaN means "not set": a missing attribute, a null value, or a value whose string form is
      // empty.
      double x = double.NaN;
      if (attribute != null && attribute.Value != null && attribute.Value.ToString() != string.Empty)
      {
          x = attribute.ValueDouble;
      }

      attribute = plotMap.ReadAttribute(DMConst.PLT_PLOT_MAPField_MODEL_INSERTION_POINT_Y);
      double y = double.NaN;
      if (attribute != null && attribute.Value != null && attribute.Value.ToString() != string.Empty)
      {
          y = attribute.ValueDouble;
      }
        
      // Exactly one coordinate set is an error, e.g. X = 100 with an empty Y. Both set or both
      // empty passes.
      if (double.IsNaN( x ) && !double.IsNaN( y ))
      {
        AddError( Resources.MsgInsertionPointNotValid);

        if ( abortOnFirstError )
        {
          return;
        }
      }
      else if (!double.IsNaN(x) && double.IsNaN(y))
      {
          AddError(Resources.MsgInsertionPointNotValid);

          if (abortOnFirstError)
          {
              return;
          }
      }

      // ------------------------------------------------ Plot Map Scale Validation ---------------------------------------------------- 
      if ( !ValidateScale( plotMap ) )
      {
        AddError( Resources.MsgPlotScaleNotValid );
        if ( abortOnFirstError )
        {
          return;
        }
      }

      // Check the plot map draw order.
      attribute = plotMap.ReadAttribute( DMConst.PLT_PLOT_MAPField_DRAWORDER);

      if ( !modifiedOnly || attribute == null || attribute.Modified )
      {
        // A missing, NaN, infinite or negative draw order fails; 0 passes.
        if ( attribute == null || double.IsNaN( attribute.ValueDouble ) || double.IsInfinity(attribute.ValueDouble) || attribute.ValueDouble < 0 ) {
            AddError( Resources.MsgDrawOrderNotValid );

            return;
        } 
      }
    }

    /// <summary>
    /// Validate that specified plot map match a known scale or have number and denumerator
    /// constistent with eachother.
    /// </summary>
    /// <param name="plotMap">PlotMap to examine</param>
    /// <returns>true if validation success, false otherwise.</returns>
    private bool ValidateScale( PlotMap plotMap )
    {
      // The predefined scale reference takes priority; the numerator and denominator are only
      // checked on their own when it is absent or points to no known scale.
      Autodesk.Map.IM.Data.Attribute attribute = plotMap.ReadAttribute( DMConst.PLT_PLOT_MAPField_FID_PREDEFINED_SCALE );
      Autodesk.Map.IM.Data.Attribute numerator = plotMap.ReadAttribute( DMConst.PLT_PLOT_MAPField_SCALE_NUMERATOR );
      Autodesk.Map.IM.Data.Attribute denominator = plotMap.ReadAttribute( DMConst.PLT_PLOT_MAPField_SCALE_DENOMINATOR );

      // The check is skipped only when all three attributes exist and none of them was modified.
      if ( modifiedOnly &&
        attribute != null && !attribute.Modified &&
        numerator != null && !numerator.Modified &&
        denominator != null && !denominator.Modified )
      {
        return true;
      }

      if ( attribute != null )
      {
        long fid = attribute.ValueLong;
        IEnumerable<IPlotScaleDef> plotScaleDefs = plotMap.Connection.ScaleDefinitions;
        IPlotScaleDef found = null;

        // Linear search by FID over the connection's scale definitions; the first match wins.
        foreach ( IPlotScaleDef plotScaleDef in plotScaleDefs )
        {
          if ( plotScaleDef.Feature.FID == fid )
          {
            found = plotScaleDef;
            break;
          }
        }

        if ( found != null )
        {
          // A match copies its numerator and denominator into the feature and ends the check as
          // valid.
          numerator = plotMap.Feature.Attributes[ DMConst.PLT_PLOT_MAPField_SCALE_NUMERATOR ];
          denominator = plotMap.Feature.Attributes[ DMConst.PLT_PLOT_MAPField_SCALE_DENOMINATOR ];

          numerator.Value = found.Scale.Numerator;
          denominator.Value = found.Scale.Denominator;

          return true;
        }
        else
        {
          // An unknown reference is cleared, and the check falls through to the map's own
          // numerator and denominator.
          attribute.Value = null;
        }
      }

      if ( ( numerator != null && denominator == null ) || ( numerator == null && denominator != null ) )
      {
        return false;
      }

      if ( numerator != null && denominator != null )
      {
        try
        {
          // The Scale is built only to test the pair; an ArgumentException from its constructor
          // means the values are inconsistent. Other exceptions are not caught.
          Scale temp = new Scale( numerator.ValueDouble, denominator.ValueDouble );
        }
        catch ( System.ArgumentException  )
        {
          return false;
        }
      }

      // Also reached when both numerator and denominator are missing.
      return true;
    }
  }
}
