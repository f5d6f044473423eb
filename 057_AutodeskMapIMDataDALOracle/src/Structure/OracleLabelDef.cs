/*
 * Writes label definitions to an Oracle database. Create inserts one through a stored procedure,
 * Update rewrites its row in TB_LABEL_DEF with a parameterized UPDATE, and Drop deletes it through
 * another stored procedure. Stored procedures are qualified with the Oracle user name of the
 * system connection's identifier. After a successful Create or Update, NotifyServerMetaData passes
 * the definition's ID to Label.updateHashMap; Drop does not call it. Values are read from the
 * LabelDef held by the base class, with boolean flags sent as 1 or 0.
 */
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using System.Data;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    using Autodesk.Map.IM.Data.Provider;
    using JetBrains.Annotations;
    using System;
    using System.Globalization;
    using ConnectionIdentifier = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier;

    /// <summary>
    /// Oracle-specific persistence for one LabelDef. The connection and definition given to the
    /// constructor go to CommonLabelDef and are read back as TBConnection and LabelDef by every
    /// method below.
    /// </summary>
    public class OracleLabelDef : CommonLabelDef
    {
        public OracleLabelDef(TBConnection connection, LabelDef labelDef)
            : base(connection, labelDef)
        {

        }

        /// <summary>
        /// Deletes the definition by LabelDef.ID alone. No other field is sent and no result is
        /// checked.
        /// </summary>
        public override void Drop()
        {
            ConnectionIdentifier.Oracle oracleIdentifier = (ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            // Qualified with the system user's name, so the Label package is looked up in that
            // schema rather than the session's default one.
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Label.DropLabelDefinition", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                DataParameter dp = new DataParameter("ID", DbDataType.Int64, LabelDef.ID, ParameterDirection.Input);
                cmd.Parameters.Add(dp);

                cmd.ExecuteNonQuery();
            }
            
        }

        /// <summary>
        /// Returns true when at least one row with LabelDef.ID was updated. When none matched,
        /// nothing is notified and false is returned.
        /// </summary>
        public override bool Update()
        {
            // Only the table name is formatted into the text, using invariant culture. Every value
            // reaches the statement through a :placeholder, and each placeholder in the SET and
            // WHERE clauses has one DataParameter of the same name added below.
            string sqlStatement = string.Format(CultureInfo.InvariantCulture,
                                                @"UPDATE {0}
SET
  LABEL_ID = :labelId,
  NAME = :labelDefName,
  SELECT_STATEMENT = :SqlStatement,
  EXAMPLE = :example,
  POSITION_ALONG_OBJECT = :positionAlongObject,
  ABSOLUTE_OFFSET_Y = :AO_y,
  ABSOLUTE_OFFSET_X = :AO_x,
  RELATIVE_OFFSET_Y = :RO_y,
  RELATIVE_OFFSET_X = :RO_x,
  HORIZONTAL_ALIGNMENT = :horizontal_alignment,
  VERTICAL_ALIGNMENT = :vertical_alignment,
  ORIENTATION = :orientation,
  IS_RELATIVE_ORIENTATION = :is_relative_orientation,
  AUTO_LABEL = :autoLabel,
  USER_SELECTS_POSITION = :userSelPos,
  OVERWRITE_LABEL_TEXT_WITH_NULL = :overwriteLabelNull,
  SCALE_SELECT_STATEMENT = :scaleSelStatement,
  SELECT_STATEMENT_GEOMETRY = :geometrySelectStatement,
  SCALE = :scale,
  PRE = :pre,
  SUF = :suf,
  ACTIVE = :Active,
  TEXT_READABLE_ON_LAYOUT = :textReadable
WHERE ID = :labelDefId", "TB_LABEL_DEF");
            // Holds the affected row count, read after the using block has disposed the command.
            int res;
            using (Command cmd = new Command(sqlStatement, TBConnection))
            {
                var dp = new DataParameter("labelDefId", DbDataType.Int64, LabelDef.ID, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("labelId", DbDataType.Int64, LabelDef.LabelID, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("labelDefName", DbDataType.String, LabelDef.Name, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("SqlStatement", DbDataType.String, LabelDef.SelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("orientation", DbDataType.Double, LabelDef.Orientation, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("positionAlongObject", DbDataType.Int32, LabelDef.PositionAlongObject, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                // Boolean properties are bound as 1 for true and 0 for false, e.g. AutoLabel =
                // true binds 1.
                dp = new DataParameter("autoLabel", DbDataType.Int32, LabelDef.AutoLabel ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("example", DbDataType.String, LabelDef.Example, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("AO_y", DbDataType.Double, LabelDef.AbsoluteOffsetY, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("AO_x", DbDataType.Double, LabelDef.AbsoluteOffsetX, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("RO_y", DbDataType.Double, LabelDef.RelativeOffsetY, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("RO_x", DbDataType.Double, LabelDef.RelativeOffsetX, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                // IsRelativeOrientation and TextReadable are passed as they are, without the
                // ternary conversion used for the flags around them.
                dp = new DataParameter("is_relative_orientation", DbDataType.Int32, LabelDef.IsRelativeOrientation, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("userSelPos", DbDataType.Int32, LabelDef.UserSelectsPosition ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("overwriteLabelNull", DbDataType.Int32, LabelDef.OverwriteLabelTextWithNull ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("scaleSelStatement", DbDataType.String, LabelDef.ScaleSelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("scale", DbDataType.Int32, LabelDef.Scale ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("pre", DbDataType.String, LabelDef.Prefix, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("suf", DbDataType.String, LabelDef.Suffix, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("textReadable", DbDataType.Int32, LabelDef.TextReadable, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("geometrySelectStatement", DbDataType.String, LabelDef.GeomSelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp);

                dp = new DataParameter("horizontal_alignment", DbDataType.String, LabelDef.HorizontalAlignment, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("vertical_alignment", DbDataType.String, LabelDef.VerticalAlignment, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                dp = new DataParameter("Active", DbDataType.String, LabelDef.Active ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp);


                // ExecuteNonQuery returns the number of rows the UPDATE changed.
                res = cmd.ExecuteNonQuery();
            }

            if (res > 0)
            {
                // Runs only when a row changed, so an update that matched no row sends no
                // notification.
                this.NotifyServerMetaData(LabelDef.ID);
            }

            return res > 0;
        }

        /// <summary>
        /// Inserts the definition through Label.InsertLabelDefinition and returns its resulting ID.
        /// A positive LabelDef.ID is sent as labelDefId and returned unchanged. For a negative ID
        /// no labelDefId is sent, and the procedure's return value becomes the ID. Example: ID 42
        /// returns 42; ID -1 returns whatever RESULT holds after execution, converted with
        /// Convert.ToInt64.
        /// </summary>
        public override long Create()
        {
            ConnectionIdentifier.Oracle oracleIdentifier = (ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            using (Command cmd = new Command(oracleIdentifier.UserName + ".Label.InsertLabelDefinition", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                if (LabelDef.ID > 0)
                {
                    DataParameter dp = new DataParameter("labelDefId", DbDataType.Int64, LabelDef.ID, ParameterDirection.Input);
                    cmd.Parameters.Add(dp);
                }
                // The remaining parameters mirror those bound in Update, apart from Active, which
                // only Update binds.
                DataParameter dp_ = new DataParameter("labelId", DbDataType.Int64, LabelDef.LabelID, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("labelDefName", DbDataType.String, LabelDef.Name, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("SqlStatement", DbDataType.String, LabelDef.SelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("orientation", DbDataType.Double, LabelDef.Orientation, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("positionAlongObject", DbDataType.Int32, LabelDef.PositionAlongObject, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("autoLabel", DbDataType.Int32, LabelDef.AutoLabel ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("example", DbDataType.String, LabelDef.Example, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("AO_y", DbDataType.Double, LabelDef.AbsoluteOffsetY, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("AO_x", DbDataType.Double, LabelDef.AbsoluteOffsetX, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("RO_y", DbDataType.Double, LabelDef.RelativeOffsetY, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("RO_x", DbDataType.Double, LabelDef.RelativeOffsetX, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("is_relative_orientation", DbDataType.Int32, LabelDef.IsRelativeOrientation, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("userSelPos", DbDataType.Int32, LabelDef.UserSelectsPosition ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("overwriteLabelNull", DbDataType.Int32, LabelDef.OverwriteLabelTextWithNull ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("scaleSelStatement", DbDataType.String, LabelDef.ScaleSelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("scale", DbDataType.Int32, LabelDef.Scale ? 1 : 0, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("pre", DbDataType.String, LabelDef.Prefix, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("suf", DbDataType.String, LabelDef.Suffix, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("textReadable", DbDataType.Int32, LabelDef.TextReadable, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("geometrySelectStatement", DbDataType.String, LabelDef.GeomSelectStatement, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);

                dp_ = new DataParameter("horizontal_alignment", DbDataType.String, LabelDef.HorizontalAlignment, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);
                dp_ = new DataParameter("vertical_alignment", DbDataType.String, LabelDef.VerticalAlignment, ParameterDirection.Input);
                cmd.Parameters.Add(dp_);
                // The return-value parameter is added only for negative IDs. The same id < 0 test
                // below is the only place it is read, so it is never null when dereferenced.
                DataParameter returnvalue = null;
                if (LabelDef.ID < 0)
                {
                    returnvalue = new DataParameter("RESULT", DbDataType.Int64, ParameterDirection.ReturnValue);
                    cmd.Parameters.Add(returnvalue);
                }

                // For negative IDs this call fills RESULT, so it has to run before
                // returnvalue.Value is read.
                cmd.ExecuteNonQuery();

                long id = LabelDef.ID;
                if (id < 0)
                {
                    // A DBNull in RESULT makes Convert.ToInt64 throw InvalidCastException.
                    id = Convert.ToInt64(returnvalue.Value);
                }

                // Uses the final ID, so a definition inserted with a negative ID is announced
                // under the ID the procedure returned.
                this.NotifyServerMetaData(id);

                return id;
            }
        }

        /// <summary>
        /// Passes id to the Label.updateHashMap procedure in the system user's schema. Create and
        /// Update both call it after their own write has run, so an error thrown here makes them
        /// fail even though the row was already written.
        /// </summary>
        private void NotifyServerMetaData(long id)
        {
            ConnectionIdentifier.Oracle oracleIdentifier = (ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            using (Command cmd = new Command(oracleIdentifier.UserName + ".Label.updateHashMap", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new DataParameter("ID", DbDataType.Int64, id, ParameterDirection.Input));
                cmd.ExecuteNonQuery();
                }
        }
    }
}
