using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Properties;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
  /// <summary>
  /// THis class validate that all modified attribute on the plot gets the same value than
  /// in the equivalent plot map in the plot template
  /// </summary>
  internal class PlotMapTemplateConformityValidator : BaseValidator
  {
    /// <summary>
    /// Only attributes changed since loading are checked against the template.
    /// </summary>
    private const bool InspectModifiedOnlyDefault = true;

    private readonly PlotAttributeValidator attributeValidator;

    private PlotMap templatePlotMap;

    internal PlotMapTemplateConformityValidator(PlotMap toValidate)
      : base(toValidate)      
    {
      // The attribute validator checks the parent plot, not this map.
      attributeValidator = new PlotAttributeValidator( toValidate.Parent );
      attributeValidator.ModifiedOnly = PlotMapTemplateConformityValidator.InspectModifiedOnlyDefault;
    }

    protected override void DoValidation()
    {
      PlotMap plotMap = (PlotMap)ToValidate;
      IPlot plot = plotMap.Parent as IPlot;
      PlotTemplate plotTemplate = plot == null ? null : plot.PlotTemplate as PlotTemplate;

      if ( plotTemplate == null )
      {
        return;
      }

      // get the plot map in the plot template that has the same draw index
      templatePlotMap = null;
      foreach ( PlotMap tempPlotMap in plotTemplate.Maps )
      {
        // Template maps are matched to plot maps by draw index; the first match is used.
        if ( tempPlotMap.DrawIndex == plotMap.DrawIndex )
        {
          templatePlotMap = tempPlotMap;
          break;
        }
      }

      // Perform the PlotAttribute validation of the (modified only) attributes of the map Feature
      attributeValidator.ValidateEntity();
      ICollection<string> errors = attributeValidator.ValidationErrors;

      if ( errors.Count > 0 )
      {
        AddError( errors );
        if ( AbortOnFirstError )
        {
          return;
        }
      }

      // Blocked attributes must match the template; predefined ones must match only when the
      // template has a value.
      ICollection<string> relatedAttributes = DMConst.GetTemplateBlockedAttributes(DMConst.PLT_PLOT_MAP_FEATCLASS);
      ICollection<string> predefinedAttributes = DMConst.GetTemplatePredefinedAttributes(DMConst.PLT_PLOT_MAP_FEATCLASS);
      if (( relatedAttributes == null || relatedAttributes.Count == 0 ) &&
          ( predefinedAttributes == null || predefinedAttributes.Count == 0 ))
      {
        return;
      }

      // validate the modified attributes 
      foreach ( Autodesk.Map.IM.Data.Attribute attribute in plotMap.Feature.Attributes )
      {
        // If only one of the two lists is null, this dereference still happens.
        if(relatedAttributes.Contains(attribute.Name)) 
        {
            if ( ValidateAttributes( attribute ,true) || !AbortOnFirstError)
            {
                continue;
            }
            // Stops at the first blocked mismatch when aborting; otherwise the loop goes on
            // collecting errors.
            return;
        } 
        else if(predefinedAttributes.Contains(attribute.Name))
        {
            if(ValidateAttributes(attribute,false))
            {
            }
            else if ( AbortOnFirstError )
            {
                return;
            }
        }

      }
    }

    private bool ValidateAttributes( Autodesk.Map.IM.Data.Attribute attribute, bool alwaysEqual)
    {
      if (!attribute.Modified)
      {
        return true;
      }

      // templatePlotMap stays null when no template map shares the draw index; there is then no
      // template attribute.
      Autodesk.Map.IM.Data.Attribute templateAttribute =
        templatePlotMap == null ? null : templatePlotMap.ReadAttribute(attribute.Name);

      if ( null != templateAttribute )
      {       
        // A cleared value never matches the template, even when the template value is empty too.
        if ( attribute.IsDBNull || !string.Equals(attribute.ValueString, templateAttribute.ValueString))
        {
          AddError(Resources.MsgMapAttributeNotIdenticalAsTemplate(attribute.Caption));
          return false;
        }
      }
      else if ( alwaysEqual && !attribute.IsDBNull)
      {
        AddError(Resources.MsgMapAttributeNotIdenticalAsTemplate(attribute.Caption));
        return false;
      }

      return true;
    }
  }
}
