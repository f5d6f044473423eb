/*
 * SQL Server step for version 5.0.0 that replaces the whole select statement of label definition
 * 100. The new T-SQL text joins pipe, line and material, and the common step then runs on top of
 * it.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.SqlServer
{
    public class SqlServerVersion50000 : CommonVersion50000
    {
        public override void UpdateStructure(WaterUpdatePlugIn waterUpdatePlugIn)
        {
            Data.LabelDef labelDef = waterUpdatePlugIn.TBConnection.LabelDefs[100L];
            if (labelDef is { })
            {
                // Each part is passed through coalesce, so one NULL value becomes an empty string
                // instead of turning the whole space-joined label into NULL.
                labelDef.SelectStatement = "SELECT coalesce(cast(max(pipe.DIAMETER_NOMINAL) as varchar(MAX)),'')+' '+ coalesce(cast(round(sum(line.LENGTH),1)as varchar(MAX)), '')+' '+ coalesce(cast(max(material.VALUE)as varchar(MAX)), '')\r\nFROM WA_PIPE pipe LEFT OUTER JOIN WA_LINE line ON pipe.FID = line.FID_ATTR LEFT OUTER JOIN WA_MATERIAL_TBD material ON pipe.ID_MATERIAL = material.ID\r\nWHERE pipe.FID = $id";
                labelDef.Update();
            }

            // The base runs after the save, so its ".LENGTH)" replacement sees the
            // "sum(line.LENGTH)" just written and can switch it to LENGTH3D for 3D lines.
            base.UpdateStructure(waterUpdatePlugIn);
        }
    }
}
