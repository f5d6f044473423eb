/*
 * Checks that a plot matches its plot template. It first runs a PlotAttributeValidator on the plot
 * and copies its errors, then compares the display model, the paper orientation and size, and the
 * scale, in that order. The ModifiedOnly setting is shared with the inner validator, and each
 * comparison skips itself when ModifiedOnly is on and its attributes are unmodified. Nothing is
 * checked when the entity is not an IPlot or has no template.
 */
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Properties;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
  /// <summary>
  /// This class implements validation of template conformity for a plot feature
  /// </summary>
  internal class PlotTemplateConformityValidator : BaseValidator, ITemplateConformityValidator
  {
    /// <summary>
    /// The PlotAttributeValidator used to check the plot feature.
    /// </summary>
    PlotAttributeValidator attributeValidator = null;

    /// <summary>
    /// The setter also pushes the value to the inner attribute validator, so both always filter on
    /// modification the same way.
    /// </summary>
    public bool ModifiedOnly 
    {
      get { return modifiedOnly; }
      set
      {
        modifiedOnly = value;
        attributeValidator.ModifiedOnly = value;
      }
    }

    /// <summary>
    /// Field initializers run before the constructor body, so the inner validator also starts with
    /// true.
    /// </summary>
    private bool modifiedOnly = true;

    /// <summary>
    /// Initializes a new validator for the specified plot.
    /// </summary>
    /// <param name="toValidate">the feature row to validate</param>
    internal PlotTemplateConformityValidator( IPlotBase toValidate )
      : base( toValidate )
    {
      attributeValidator = new PlotAttributeValidator( toValidate );
      attributeValidator.ModifiedOnly = modifiedOnly;
    }
    
    protected override void DoValidation()
    {      
      IPlot plot = ToValidate as IPlot;
      PlotTemplate plotTemplate = plot == null ? null: plot.PlotTemplate as PlotTemplate;
      
      if ( plot == null || plotTemplate == null )
      {
        return;
      }

      bool abortOnFirstError = AbortOnFirstError;     
      // The cast assumes the IPlot is a Plot; any other implementation throws
      // InvalidCastException.
      Plot toValidate = (Plot) plot;

      // Perform the PlotAttribute validation of the (modified only) attributes of the Plot Feature
      attributeValidator.ValidateEntity();
      // Errors from the attribute validator are added to this validator's own list.
      ICollection<string> errors = attributeValidator.ValidationErrors;

      if ( errors.Count > 0 )
      {
        AddError( errors );
        if ( abortOnFirstError )
        {
          return;
        }
      }

      // validate display model
      if ( false == ValidateDisplayModel(toValidate, plotTemplate) && abortOnFirstError )
      {
        return;
      }

      // validate paper width/height and landscape
      if ( !ValidatePlotSettings( toValidate, plotTemplate, abortOnFirstError ) && abortOnFirstError)   
      {
        return;
      }

      // A null main map means the template has no plot maps, and ValidateScale then compares the
      // plot scales directly.
      IPlotMap templateMainMap = plotTemplate.MainMap;

      if ( !ValidateScale( toValidate, plotTemplate, templateMainMap ) && abortOnFirstError )   
      {
        return;
      }    
    }


    private bool ValidateDisplayModel( Plot plot, PlotTemplate plotTemplate )
    {
      Autodesk.Map.IM.Data.Attribute paperDisplayModel = plot.ReadAttribute(DMConst.PLT_PLOTField_DISPLAYMODEL);
      Autodesk.Map.IM.Data.Attribute modelDisplayModel = plot.ReadAttribute(DMConst.PLT_PLOTField_DISPLAYMODEL_MAP);

      // The check is rerun when either display model attribute is missing or modified.
      if ( !modifiedOnly || paperDisplayModel == null || paperDisplayModel.Modified || modelDisplayModel == null || modelDisplayModel.Modified ) {
        Autodesk.Map.IM.Data.Attribute templatePaperDisplayModel = plotTemplate.ReadAttribute(DMConst.PLT_PLOTField_DISPLAYMODEL);

        // When the template has no display model attribute, any display model is accepted.
        if ( null != templatePaperDisplayModel )
        {
          string templateDisplayModel = templatePaperDisplayModel.ValueString;
          string plotTemplateDisplayModel = (null == paperDisplayModel) ? null : paperDisplayModel.ValueString;

          // A missing or empty value on either side always mismatches, because the comparer
          // returns false for those. Otherwise case is ignored and backslashes count as slashes,
          // so "Maps\Base" equals "maps/base".
          if (!ResourceIdComparer.Instance.Equals(templateDisplayModel, plotTemplateDisplayModel))
          {
            AddError( Resources.MsgTemplatePlotDisplayModelNotMatch );
            return false;
          }                                      
        }
      }

      return true;
    }


    private bool ValidatePlotSettings( Plot plot, PlotTemplate plotTemplate, bool abortOnFirstError)
    {
      Autodesk.Map.IM.Data.Attribute paperWidth = plot.ReadAttribute(DMConst.PLT_PLOTField_PAPER_WIDTH);
      Autodesk.Map.IM.Data.Attribute paperHeight = plot.ReadAttribute(DMConst.PLT_PLOTField_PAPER_HEIGHT);
      Autodesk.Map.IM.Data.Attribute landscapeMode = plot.ReadAttribute(DMConst.PLT_PLOTField_LANDSCAPE);
      bool result = true;

      if ( !modifiedOnly || paperWidth.Modified || paperHeight.Modified || landscapeMode.Modified ) {
        IPlotInfo templatePlotinfo = plotTemplate.PlotInfo;
        // The landscape flag is compared directly with the template's plot info.
        if (templatePlotinfo.IsLandscape != landscapeMode.ValueBool )
        {
          result = false;
          AddError( Resources.MsgTemplatePlotPaperOrientationMismatch );

          if ( abortOnFirstError )
          {
            return result;
          }
        }

        // Sizes are compared with exact double equality, so 210 against 210.0001 is a mismatch.
        // This is the last test, so it returns whatever the abort flag says.
        if ( templatePlotinfo.PaperHeight != paperHeight.ValueDouble ||
          templatePlotinfo.PaperWidth != paperWidth.ValueDouble )
        {
          result = false;

          AddError( Resources.MsgTemplatePlotPaperSizeMismatch );
          return result;
        }
      }

      return result;
    }


    private bool ValidateScale( Plot plot, PlotTemplate plotTemplate, IPlotMap templateMainMap )
    {
      Autodesk.Map.IM.Data.Attribute plotScaleNumerator = plot.ReadAttribute(DMConst.PLT_PLOTField_SCALE_NUMERATOR);
      Autodesk.Map.IM.Data.Attribute plotScaleDenominator = plot.ReadAttribute(DMConst.PLT_PLOTField_SCALE_DENOMINATOR);

      // The check runs when ModifiedOnly is off or either scale attribute was modified.
      if ( !modifiedOnly || plotScaleNumerator.Modified || plotScaleDenominator.Modified )
      {
        if ( templateMainMap == null )            // No plot maps
        {
          // Without template maps, the plot's PlotScale must equal the template's PlotScale.
          if ( !plot.PlotScale.Equals( plotTemplate.PlotScale ))
          {
            AddError( Resources.MsgTemplatePlotScaleMismatch );
            return false;
          }
        }
        else                                         // There is at least one plot class map.
        {
          // An ArgumentException from the Scale constructor is not caught here and leaves
          // DoValidation.
          Scale currentScale = new Scale( plotScaleNumerator.ValueDouble, plotScaleDenominator.ValueDouble );
          Scale templateScale = templateMainMap.PlotMapScale;

          // When the template main map's scale is not valid, any plot scale is accepted.
          if ( templateScale.IsScaleValid && !templateScale.Equals( currentScale ) )
          {
            AddError( Resources.MsgTemplatePlotScaleMismatch );
            return false;
          }
        }
      }

      return true;
    }


    private bool ValidateOrientation( Plot plot, PlotTemplate plotTemplate, IPlotMap templateMainMap )
    {
      Autodesk.Map.IM.Data.Attribute orientation = plot.ReadAttribute(DMConst.PLT_PLOTField_ORIENTATION);

      if (!modifiedOnly ||  null == orientation || orientation.Modified )
      {
        if ( templateMainMap == null )          // No plot maps
        {
          if ( !plot.Rotation.Equals( plotTemplate.Rotation ))
          {
            AddError( Resources.MsgTemplatePlotRotationMismatch );
            return false;
          }
        }
        else                                    // There is at least one plot class map.
        {
          double templateMapOrientation = templateMainMap.Orientation;

          if ( !double.IsNaN( templateMapOrientation ) && null != orientation )
          {
            if ( !orientation.ValueDouble.Equals( templateMapOrientation ) )
            {
              AddError( Resources.MsgTemplatePlotRotationMismatch );
              return false;
            }
          }
        }
      }

      return true;
    }
  }
}
