using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.Properties;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
  /// <summary>
  /// Validates a library group before it is stored: it needs a name, no other group of its parent
  /// may have the same name (compared case-insensitively), and a plot group has one template group
  /// at most.
  /// </summary>
  internal class PlotGroupAttributeValidator : BaseValidator, IAttributeValidator
  {
    private bool modifiedOnly;

    public bool ModifiedOnly
    {
      get { return modifiedOnly; }
      set { modifiedOnly = value; }
    }

    internal PlotGroupAttributeValidator( IPlotLibraryGroup toValidate )
      : base( toValidate )
    {
    }

    protected override void DoValidation()
    {
      Feature feature = ToValidate.Feature;
      Autodesk.Map.IM.Data.Attribute name = feature.GetPlotAttribute( PlotGroup.GroupNameAttribute );
      Autodesk.Map.IM.Data.Attribute parent = feature.GetPlotAttribute( PlotGroup.ParentGroupFidAttribute );
      Autodesk.Map.IM.Data.Attribute groupType = feature.GetPlotAttribute( PlotGroup.TemplateGroupAttribute );

      if ( modifiedOnly && !name.Modified && !parent.Modified && !groupType.Modified )
      {
        return;
      }

      if ( name.IsDBNull || string.IsNullOrEmpty( name.ValueString ) )
      {
        AddError( Resources.MsgPlotGroupNameNotDefined );
        if ( AbortOnFirstError )
        {
          return;
        }
      }
      else if ( !parent.IsDBNull && CountSiblings( feature, parent.ValueLong, PlotGroup.GroupNameAttribute, name.ValueString, "UPPER({0}) = UPPER(:value)" ) > 0 )
      {
        AddError( Resources.MsgPlotGroupDuplicateName );
        if ( AbortOnFirstError )
        {
          return;
        }
      }

      // Type 1 is the template group of a plot group.
      if ( !parent.IsDBNull && !groupType.IsDBNull && groupType.ValueInt == 1 &&
           CountSiblings( feature, parent.ValueLong, PlotGroup.TemplateGroupAttribute, 1, "{0} = :value" ) > 0 )
      {
        AddError( Resources.MsgTemplateGroupAlreadyExists );
      }
    }

    /// <summary>Counts the other groups of the same parent whose column matches the value.</summary>
    private static long CountSiblings( Feature feature, long parentFid, string column, object value, string comparison )
    {
      var parameters = new List<DataParameter>();
      parameters.Add( new DataParameter( "parentFid", DbDataType.Int64, parentFid, ParameterDirection.Input ) );
      parameters.Add( new DataParameter( "value", value is string ? DbDataType.String : DbDataType.Int32, value, ParameterDirection.Input ) );
      parameters.Add( new DataParameter( "fid", DbDataType.Int64, feature.FID, ParameterDirection.Input ) );
      string filter = string.Format( "{0} = :parentFid AND " + string.Format( comparison, column ) + " AND FID <> :fid", PlotGroup.ParentGroupFidAttribute );
      return feature.FeatureClass.GetFeatureCount( filter, parameters );
    }
  }
}
