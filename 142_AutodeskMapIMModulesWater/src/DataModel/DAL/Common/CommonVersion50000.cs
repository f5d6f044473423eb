/*
 * When the WA_LINE feature class has three dimensions, rewrites the select statement of label
 * definition 100 so that every ".LENGTH)" reads ".LENGTH3D)". The label is saved only when the
 * text actually changed.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common
{
    public class CommonVersion50000 : IVersion50000
    {
        public virtual void UpdateStructure(WaterUpdatePlugIn waterUpdatePlugIn)
        {
            FeatureClass lineFc = waterUpdatePlugIn.TBConnection.FeatureClasses["WA_LINE"];

            // A missing line class, or one with fewer or more than three dimensions, leaves the
            // label as it is.
            if (lineFc is { } && lineFc.Dimensions == 3)
            {
                LabelDef labelDef = waterUpdatePlugIn.TBConnection.LabelDefs[100L];
                if (labelDef is { })
                {
                    // For 3D lines the label uses LENGTH3D instead of LENGTH.
                    string replacedSelectStatement = labelDef.SelectStatement.Replace(".LENGTH)", ".LENGTH3D)");
                    // adjust the SelectStatement only when changes must be done
                    if (!String.Equals(replacedSelectStatement, labelDef.SelectStatement, StringComparison.Ordinal))
                    {
                        // Running the step a second time changes nothing, because ".LENGTH3D)" no
                        // longer contains ".LENGTH)".
                        labelDef.SelectStatement = replacedSelectStatement;
                        labelDef.Update();
                    }
                }
            }
        }
    }
}
