using System;
using System.Data;
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Converter.Properties;


namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// Performs the conversion job for the Oracle provider.
	/// </summary>
	public class OracleToTopobaseConverter : AbstractConverter
	{
		/// <summary>
		/// Constructor. Takes connections to the source database and the SysTable's database.
		/// Creates the conversion status table if the schema has not been touched yet. An existing status table
		/// might remain if the system crashed during the conversion process.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="sysConn"></param>
		public OracleToTopobaseConverter(Connection connection, SysConnection sysConn) : base(connection, sysConn)
		{
			// The state must be read before deciding whether to create the status table, and read
			// again afterwards so the field reflects the new OpenedSchema state.
			IdentifyConverterState();
			if (converterState == ConverterState.UntouchedSchema)
			{
				CreateTB_CONVERTER();
				IdentifyConverterState();
			}
		}

		/// <summary>
		/// Schema analysis worker
		/// </summary>
		/// <param name="display">The status display</param>
		/// <param name="parameters">object[0] = fromScratch</param>
		public override void AnalyzeSchema(IStatusDisplay display, params object[] parameters)
		{
			/// check parameters
			if (parameters.Length != 1)
			{
				// Exactly one element is required; the cast on the next line throws if that
				// element is not a bool.
				throw new ArgumentException("parameters must contain exactly one bool parameter (fromScratch)", "parameters");
			}
			bool fromScratch = (bool)parameters[0];

			/// initialize status display
			display.Minimum = 0;
			// The maximum is computed from the state held before IdentifyConverterState runs
			// below, so it can be based on a stale state from an earlier call.
			display.Maximum = EstimateAnalysisTableCount(fromScratch);
			display.Value = 0;

			/// identify converter state: this can be UntouchedSchema, OpenedSchema, IncompleteConversion or ValidTopobaseDocument
			IdentifyConverterState();

			/// if the document is already valid, create the status table again
			if (converterState == ConverterState.ValidTopobaseDocument)
			{
				// A valid document has TB_VERSION but no TB_CONVERTER; creating the table moves it
				// to IncompleteConversion so the analysis branch below runs.
				CreateTB_CONVERTER();
				IdentifyConverterState();
			}


			if (converterState == ConverterState.IncompleteConversion)
			{
				if (fromScratch)
				{
					// Tables already registered in TB_DICTIONARY or TB_DOMAIN, names containing
					// '$', names starting with 'TB_' and JOB_SWITCH are excluded. ESCAPE '/' makes
					// the underscore literal, otherwise 'TB_%' would also match names like 'TBX'.
					FillTB_CONVERTER(
						"insert into TB_CONVERTER " + 
						"select table_name, null, null, null, null from user_tables " +
						"WHERE table_name not like '%$%' AND table_name not like 'TB/_%' ESCAPE '/' AND table_name not like 'JOB_SWITCH' " +
						"AND table_name not in (SELECT f_class_name from TB_DICTIONARY) AND table_name not in (SELECT table_name FROM TB_DOMAIN)"
						, true);
				}
				// The primary SRID is only read when the Topobase structures exist, because
				// TB_INFO belongs to them; in OpenedSchema it keeps its previous value.
				primSRID = ReadPrimSRIDFromTopobaseStructure();
				PerformAnalysis(display);
			}
			else if (converterState == ConverterState.OpenedSchema)
			{
				if (fromScratch)
				{

					// Without Topobase structures there is no TB_DICTIONARY or TB_DOMAIN to filter
					// against, so only the name filters apply.
					FillTB_CONVERTER(
						"insert into TB_CONVERTER " +
						"select table_name, null, null, null, null from user_tables WHERE table_name not like '%$%' and table_name not like 'TB/_%' ESCAPE '/' and table_name not like 'JOB_SWITCH'"
						, true);
				}
				PerformAnalysis(display);
			}
			else
			{
				throw new ConverterException(String.Format(Resources.InvalidConverterStateExceptionMsg, converterState));
			}
		}



		/// <summary>
		/// Schema conversion worker
		/// </summary>
		/// <param name="display">The status display</param>
		/// <param name="parameters">no parameters</param>
		public override void ConvertSchema(IStatusDisplay display, params object[] parameters)
		{
			/// identify converter state: this can be UntouchedSchema, OpenedSchema, IncompleteConversion or ValidTopobaseDocument
			IdentifyConverterState();

			// Conversion only proceeds from IncompleteConversion; OpenedSchema and UntouchedSchema
			// fall through to the invalid-state exception.
			if (converterState == ConverterState.ValidTopobaseDocument)
			{
				throw new ValidTopobaseDocumentException(Resources.Valid_TB_Document_Exception_Msg);
			}
			else if (converterState == ConverterState.IncompleteConversion)
			{
				
					// Rows of type 'X' are removed before the stored procedure runs so it creates
					// no triggers for them.
					CleanupTB_CONVERTER();

					// call PLSQL method to create topobase structures and triggers
					try
					{
						ConnectionIdentifier.Oracle oraConnIdent = (ConnectionIdentifier.Oracle)((Connection)sysConnection).Identifier;
						// The procedure is qualified with the user of the system connection, so
						// the package is looked up in that schema, not in the converted one.
						string sp = oraConnIdent.UserName + ".Structure.convertToTopobase";
						using (Command cmd = new Command(sp, conn))
						{
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.ExecuteNonQuery();
						}
					}
					finally
					{
						/// read conversion results
						ReadConversionResults();
					}


					// generate XBASE files
					try
					{
						// Default feature rules can only be added once the converted schema opens
						// as a Topobase document.
						tbConn = new TBConnection(conn.Identifier, sysConnection);
						try
						{
							tbConn.Open();
						}
						catch (OpenTBConnectionFailedException ex)
						{
							throw new ConverterException(Resources.CouldNotOpenTBConnection_Msg, ex);
						}
						if (tbConn.FeatureClasses == null) { throw new ConverterException(Resources.CouldNoReadFeatureClasses_Msg); }

						foreach (FeatureClass fc in tbConn.FeatureClasses)
						{
							fc.AddDefaultFeatureRules();
						}
					}
					finally
					{
						// Refreshes the state whether or not rule generation failed, so callers
						// see the state the database is actually in.
						IdentifyConverterState();
					}
				
			}
			else
			{
				throw new ConverterException(String.Format(Resources.InvalidConverterStateExceptionMsg, converterState));
			}
		}




		/// <summary>
		/// Cleans up supporting database objects like result table, report table, etc
		/// </summary>
		public override void CleanupConverterObjects()
		{
			// A failed drop, for example when the table does not exist, is ignored so cleanup can
			// be called repeatedly.
			try
			{
				using (Command cmd = new Command("drop table TB_CONVERTER", conn))
				{
					cmd.ExecuteNonQuery();
				}
			}
			catch (DatabaseException)
			{
			}
		}
	
		/// <summary>
		/// Returns -1 if the document is a valid TB document, or the number of unconverted tables
		/// </summary>
		/// <returns></returns>
		public override int CountUnconvertedTables()
		{
			// -1 remains the result for UntouchedSchema and ValidTopobaseDocument, where
			// TB_CONVERTER is not queried.
			int cnt = -1;

			IdentifyConverterState();
			if (converterState == ConverterState.OpenedSchema || converterState == ConverterState.IncompleteConversion)
			{
				// Rows with a NULL status are not counted, because '<>' against NULL is not true
				// in SQL.
				using (Command cmd = new Command("select count(*) from TB_CONVERTER where status <> :state", conn))
				{
					DataParameter state = new DataParameter("state", DbDataType.String, ParameterDirection.Input);
					state.Value = "CONVERTED";
					cmd.Parameters.Add(state);

					using (DataReader dr = cmd.ExecuteReader())
					{
						if (dr.Read())
						{
							cnt = dr.GetInt32(0);
						}
					}
				}
			}
			return cnt;
		}


		/// <summary>
		/// Read database metadata to determine the converter's current state
		/// </summary>
		private void IdentifyConverterState()
		{
			// The state can be checked before any other work, so the connection is opened here if
			// needed.
			if (!conn.IsOpen)
			{
				conn.Open();
			}
			// determine current status
			int tb_version_count = 0;
			int tb_converter_count = 0;
			string sql = "select count(*) from user_tables where table_name = 'TB_VERSION'";
			using (Command cmd = new Command(sql, conn))
			{
				using (DataReader dr = cmd.ExecuteReader())
				{
					if (dr.Read())
					{
						tb_version_count = dr.GetInt32(0);
					}
				}
			}
			sql = "select count(*) from user_tables where table_name = 'TB_CONVERTER'";

			using (Command cmd = new Command(sql, conn))
			{
				using (DataReader dr = cmd.ExecuteReader())
				{
					if (dr.Read())
					{
						tb_converter_count = dr.GetInt32(0);
					}
				}
			}
			// State table: no TB_VERSION and no TB_CONVERTER is Untouched; only TB_CONVERTER is
			// Opened; both is Incomplete; only TB_VERSION is Valid.
			if (tb_version_count == 0 && tb_converter_count == 0)
			{
				converterState = ConverterState.UntouchedSchema;
			}
			else if (tb_version_count == 0 && tb_converter_count == 1)
			{
				converterState = ConverterState.OpenedSchema;
			}
			// both the converter status table and the Topobase structures exist
			else if(tb_version_count == 1 && tb_converter_count == 1)
			{
				converterState = ConverterState.IncompleteConversion;
			}
			else
			{
				converterState = ConverterState.ValidTopobaseDocument;
			}
		}


		/// <summary>
		///  Read Topobase coordinate system from old structure (before conversion)
		/// </summary>
		private int? ReadPrimSRIDFromTopobaseStructure()
		{
			int? primSRID = null;
			using (Command cmd = new Command("select value_number from TB_INFO where ID = 1004", conn))
			{
				using (DataReader dr = cmd.ExecuteReader())
				{
					// Both a missing row and a NULL value leave the result null.
					if (dr.Read() && !dr.IsDBNull(0))
					{
						int? sridRead = dr.GetInt32(0);
						// A stored 0 is treated as no coordinate system and also yields null.
						if (sridRead != 0)
						{
							primSRID = sridRead;
						}
					}
				}
			}
			return primSRID;
		}




		/// <summary>
		/// Creates the converter status table
		/// </summary>
		private void CreateTB_CONVERTER()
		{
            try
			{
                // TABLE_NAME is 30 bytes, matching the length of Oracle identifiers that fill it.
                using (Command cmd = new Command(
                    "CREATE TABLE TB_CONVERTER (" +
                        "TABLE_NAME    VARCHAR2(30 BYTE)   NOT NULL, " +
                        "TABLE_TYPE    VARCHAR2(1 BYTE), " +
                        "PRIMARY_GEOM  VARCHAR2(30 BYTE), " +
                        "STATUS        VARCHAR2(20 BYTE), " +
                        "ACTION        VARCHAR2(4000 BYTE) " +
                    ")", conn))
				{
					cmd.ExecuteNonQuery();
				}
			}
			catch (DatabaseException ex)
			{
				throw new ConverterException(String.Format(Resources.ExceptionTableCreation, ex.Message));
			}
		}


		/// <summary>
		/// Inserts "analysis basis" records into the conversion status table
		/// </summary>
		private void FillTB_CONVERTER(string insertSQL, bool truncateBefore)
		{
			// Truncate is DDL in Oracle and commits implicitly, so it cannot be rolled back
			// together with the insert.
			if (truncateBefore)
			{
				using (Command cmd = new Command("truncate table TB_CONVERTER", conn))
				{
					cmd.ExecuteNonQuery();
				}
			}
            using (Command cmd = new Command(insertSQL, conn))
			{
				cmd.ExecuteNonQuery();
			}
		}



		/// <summary>
		/// Analysis worker
		/// </summary>
		/// <param name="display">The status display</param>
		private void PerformAnalysis(IStatusDisplay display)
		{
			/// performing analysis by analyzing each connected table
			using (Command cmd = new Command("select table_name from TB_CONVERTER where status is null OR status = :state AND action is null", conn))
			{
				DataParameter state = new DataParameter("state", DbDataType.String, ParameterDirection.Input);
				state.Value = "ERROR";
				cmd.Parameters.Add(state);

				using (DataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						string table_name = dr.GetString(0);
						display.Status = String.Format(Resources.AnalyzerStatusMessage, table_name);
						TableConversionJob job = new TableConversionJob(this, table_name);
						// Indexed by table name, so re-analysis replaces an earlier job for the
						// same table instead of duplicating it.
						TableConversionJobs[job.TableName] = job;
						job.UpdateEntryInTB_CONVERTER();
						display.Value++;
					}
				}
			}
		}




		/// <summary>
		/// Counts the number of entries for "analysis basis"
		/// </summary>
		/// <param name="fromScratch"></param>
		/// <returns></returns>
		private int EstimateAnalysisTableCount(bool fromScratch)
		{
			int cnt = 0;
			string sql;

			/// counting the tables to analyze for this main step affects the progress status on display
			/// count all tables and ignore trigger special tables if the process is at the first step or if there are no Topobase structures in database
			if (converterState == ConverterState.ValidTopobaseDocument || converterState == ConverterState.UntouchedSchema || converterState == ConverterState.OpenedSchema)
			{
				// This count does not exclude JOB_SWITCH, so it can be one higher than the rows
				// the matching insert produces.
				sql = "select count(*) from user_tables WHERE table_name not like '%$%' and table_name not like 'TB/_%' ESCAPE '/'";
			}
			else if (fromScratch && converterState == ConverterState.IncompleteConversion)
			{
				sql = "select count(*) from user_tables WHERE table_name not like '%$%' AND table_name not like 'TB/_%' ESCAPE '/'" +
					"AND table_name not like 'JOB_SWITCH' AND table_name not in (SELECT f_class_name from TB_DICTIONARY) " +
					"AND table_name not in (SELECT table_name FROM TB_DOMAIN)";
			}
			else
			{
				// Same condition as the PerformAnalysis query, so the progress maximum equals the
				// rows it will visit.
				sql = "select count(*) from TB_CONVERTER where status is null OR status = 'ERROR' AND action is null";
			}

			using (Command cmd = new Command(sql, conn))
			{
				using (DataReader dr = cmd.ExecuteReader())
				{
					if (dr.Read())
					{
						cnt = dr.GetInt32(0);
					}
				}
			}
			return cnt;
		}

		/// <summary>
		/// Cleanup operation. Performs cleanup operations on status table with entries that shall not result in
		/// triggers or similar. This was done at SQL reading, but because of the feature class tables the cleanup shall
		/// take place after reading all entries in status table.
		/// </summary>
		private void CleanupTB_CONVERTER()
		{
			// cleaning up invalid entries: TB_CONVERTER entries for tables, that have grid extensions....
			using (Command cmd = new Command("delete from TB_CONVERTER where TABLE_TYPE = 'X'", conn))
			{
				cmd.ExecuteNonQuery();
			}
		}


		/// <summary>
		/// Reads the conversion results from table TB_CONVERTER
		/// </summary>
		private void ReadConversionResults()
		{
			// AND binds first: all CONVERTED rows plus ERROR rows that have an action text.
			using (Command cmd = new Command("select table_name, status, action from TB_CONVERTER where status = :convState OR status = :errState AND action is not null", conn))
			{
				DataParameter convState = new DataParameter("convState", DbDataType.String, ParameterDirection.Input);
				convState.Value = "CONVERTED";
				DataParameter errState = new DataParameter("errState", DbDataType.String, ParameterDirection.Input);
				errState.Value = "ERROR";
				cmd.Parameters.Add(convState);
				cmd.Parameters.Add(errState);
				using (DataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						string table_name = dr.GetString(0);
						string state = dr.GetString(1);
						// A CONVERTED row may have a NULL action, which is read as null.
						string action = dr.IsDBNull(2) ? null : dr.GetString(2);

						AbstractTableConversionJob job;
						TableConversionJobs.TryGetValue(table_name, out job);
						// Rows without a job from the current analysis run are skipped.
						if (job != null)
						{
							job.ActionText = action;
							if ("CONVERTED" == state)
							{
								job.ConversionSucceeded = true;
							}
						}
					}
				}
			}
		}


	}
}
