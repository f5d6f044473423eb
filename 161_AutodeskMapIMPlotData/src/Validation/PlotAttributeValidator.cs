/*
 * Checks a PlotBase's paper width, paper height and scale attributes, adding one error for each
 * check that fails and returning early when AbortOnFirstError is set. With ModifiedOnly, values
 * that have not changed pass without being checked.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Properties;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
  /// <summary>
  /// Validates the implicit constraints of a plot or template feature: a positive paper size and a
  /// scale whose numerator and denominator form a valid pair.
  /// </summary>
  internal class PlotAttributeValidator : BaseValidator, IAttributeValidator
  {
    /// <summary>
    /// When true, only attributes marked Modified are checked.
    /// </summary>
    private bool modifiedOnly;

    public bool ModifiedOnly
    {
      get { return modifiedOnly; }
      set { modifiedOnly = value; }
    }

    internal PlotAttributeValidator( IPlotEntity toValidate )
      : base( toValidate )
    {
    }

    protected override void DoValidation()
    {
      PlotBase plot = ToValidate as PlotBase;

      // Any other plot entity passes with no errors.
      if ( plot == null )
      {
        return;
      }

      // A missing attribute counts as not positive and produces the error even in ModifiedOnly
      // mode.
      if ( !IsPositive( plot.ReadAttribute( DMConst.PLT_PLOTField_PAPER_WIDTH ) ) )
      {
        AddError( Resources.MsgPlotPaperWidthNotValid );
        if ( AbortOnFirstError )
        {
          return;
        }
      }

      if ( !IsPositive( plot.ReadAttribute( DMConst.PLT_PLOTField_PAPER_HEIGHT ) ) )
      {
        AddError( Resources.MsgPlotPaperHeightNotValid );
        if ( AbortOnFirstError )
        {
          return;
        }
      }

      Attribute numerator = plot.ReadAttribute( DMConst.PLT_PLOTField_SCALE_NUMERATOR );
      Attribute denominator = plot.ReadAttribute( DMConst.PLT_PLOTField_SCALE_DENOMINATOR );
      // The scale is skipped only when both attributes exist and neither changed; if either
      // changed, both are checked together, because validity depends on the pair.
      if ( modifiedOnly && numerator != null && !numerator.Modified && denominator != null && !denominator.Modified )
      {
        return;
      }

      // A single scale error is reported whichever part is missing, null or out of range.
      if ( numerator == null || denominator == null || numerator.IsDBNull || denominator.IsDBNull ||
           !IsValidScale( numerator.ValueDouble, denominator.ValueDouble ) )
      {
        AddError( Resources.MsgPlotScaleNotValid );
      }
    }

    private bool IsPositive( Attribute attribute )
    {
      if ( attribute == null )
      {
        return false;
      }

      // An unchanged stored value is not checked again.
      if ( modifiedOnly && !attribute.Modified )
      {
        return true;
      }

      // A null value fails, and so do zero and negative values.
      return !attribute.IsDBNull && attribute.ValueDouble > 0;
    }

    private static bool IsValidScale( double numerator, double denominator )
    {
      try
      {
        // 1 and 500 pass; 0 and 500 fail IsScaleValid, and NaN or infinity makes the constructor
        // throw ArgumentException, which is caught below and reported as invalid.
        return new Scale( numerator, denominator ).IsScaleValid;
      }
      catch ( System.ArgumentException )
      {
        return false;
      }
    }
  }
}
