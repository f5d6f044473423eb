/*
 * Analyses one Oracle table for conversion and records each problem it finds as a conflict in
 * ConversionConflicts. The constructor runs DoAnalysis at once. DoAnalysis reads the columns from
 * user_tab_columns and splits them into SDO_GEOMETRY columns (GeomColumns) and other columns with
 * their data types (noGeomColumns). It then gathers SRIDs and picks a table type from the geometry
 * types stored in the rows. That table type decides which reserved column and trigger name
 * conflicts are raised, so both ClearAndAdd methods must run after TableType is set and again
 * whenever it changes. RenameTable and UpdateEntryInTB_CONVERTER keep the TB_CONVERTER row and the
 * converter's job dictionary in step with the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	// Conversion job for a single oracle table
	public class TableConversionJob : AbstractTableConversionJob
	{
		/// <summary>
		/// The owning converter: its PrimarySRID is compared with the table's SRIDs, and its
		/// TableConversionJobs dictionary is re-keyed when the table is renamed.
		/// </summary>
		private readonly OracleToTopobaseConverter converter;
		/// <summary>
		/// Non-geometry columns keyed by column name, with their Oracle data type as value; filled
		/// once by DoAnalysis and tested against the reserved names of the table type.
		/// </summary>
		private readonly Dictionary<string, string> noGeomColumns;

		public TableConversionJob( OracleToTopobaseConverter converter, string tableName )
			: base( converter.Connection, tableName )
		{
			this.converter = converter;
			noGeomColumns = new Dictionary<string, string>();
			// Analysis runs inside the constructor, so a new job already holds its conflicts,
			// table type and primary geometry column; the two fields must be assigned before this
			// call because the analysis reads both.
			DoAnalysis();
		}

		/// <summary>
		/// Clears out and generates trigger name conflicts for a Topobase table.
		/// </summary>
		public override void ClearAndAddTriggerNameConflicts()
		{
			//Clear out a potentially stale list.
			List<ReservedTriggerNameConflict> reservedTriggerConflicts = new List<ReservedTriggerNameConflict>();
			// Matching conflicts are gathered first and removed in a second loop, so the
			// collection is not changed while it is being enumerated; repeated calls therefore
			// replace the trigger conflicts instead of piling up duplicates.
			foreach ( var conversionConflict in ConversionConflicts )
			{
				if ( conversionConflict is ReservedTriggerNameConflict )
				{
					reservedTriggerConflicts.Add( conversionConflict as ReservedTriggerNameConflict );
				}
			}
			foreach ( var conversionConflict in reservedTriggerConflicts )
			{
				ConversionConflicts.Remove( conversionConflict );
			}

			// Each of the four suffixed names is looked up as an existing trigger; e.g. for table
			// ROADS, a trigger named ROADS_BIR already in the schema raises a conflict for that
			// name.
			if ( TableType != TableType.DoNotConvert && TableType != TableType.Domain )
			{
				//Add trigger name conflicts (these only apply to non-dc and non-domain tables
				if ( CheckTriggerExistence( TableName + "_FID" ) > 0 )
				{
					ConversionConflicts.Add( new ReservedTriggerNameConflict( conn, this, TableName + "_FID" ) );
				}
				if ( CheckTriggerExistence( TableName + "_BIR" ) > 0 )
				{
					ConversionConflicts.Add( new ReservedTriggerNameConflict( conn, this, TableName + "_BIR" ) );
				}
				if ( CheckTriggerExistence( TableName + "_BUR" ) > 0 )
				{
					ConversionConflicts.Add( new ReservedTriggerNameConflict( conn, this, TableName + "_BUR" ) );
				}
				if ( CheckTriggerExistence( TableName + "_ADR" ) > 0 )
				{
					ConversionConflicts.Add( new ReservedTriggerNameConflict( conn, this, TableName + "_ADR" ) );
				}
			}
		}

		// Generates column name conflicts for the current table conversion job.
		public override void ClearAndAddColumnNameConflicts()
		{
			//Clear out a potentially stale list.
			List<ReservedColumnNameConflict> reservedColumnConflicts = new List<ReservedColumnNameConflict>();
			// Same two-pass clearing as for trigger conflicts; only conflicts that are
			// ReservedColumnNameConflict instances are dropped.
			foreach ( var conversionConflict in ConversionConflicts )
			{
				if ( conversionConflict is ReservedColumnNameConflict )
				{
					reservedColumnConflicts.Add( conversionConflict as ReservedColumnNameConflict );
				}
			}
			foreach ( var conversionConflict in reservedColumnConflicts )
			{
				ConversionConflicts.Remove( conversionConflict );
			}

			if ( TableType != TableType.DoNotConvert && TableType != TableType.Attribute && TableType != TableType.Domain )
			{
				// A geometry column named exactly GEOM raises a conflict only when it is not the
				// primary geometry column; the primary column may keep that name.
				foreach ( var geomColumn in GeomColumns )
				{
					if ( "GEOM" == geomColumn && geomColumn != PrimaryGeomColumn )
					{
						ConversionConflicts.Add( new ReservedGeometryColumnNameConflict( conn, this, geomColumn ) );
					}
				}
			}

			// Each branch tests every non-geometry column name and data type against the reserved
			// names of its table type; Unknown and DoNotConvert tables match no branch and get no
			// column conflicts here.
			if ( TableType == TableType.Attribute )
			{
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForAttributeConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ] ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForAttributeConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
			else if ( TableType == TableType.Point )
			{
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForPointConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ] ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForPointConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
			else if ( TableType == TableType.Line )
			{
				// Line and Collection checks also take the highest coordinate dimension in the
				// primary geometry column, which is 0 for an empty table or when there is no
				// primary column.
				int dimen = DetectMaxDimension( PrimaryGeomColumn );
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForLineConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ], dimen ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForLineConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
			else if ( TableType == TableType.Polygon )
			{
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForPolygonConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ] ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForPolygonConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
			else if ( TableType == TableType.Collection )
			{
				int dimen = DetectMaxDimension( PrimaryGeomColumn );
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForCollectionConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ], dimen ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForCollectionConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
			else if ( TableType == TableType.Domain )
			{
				foreach ( var columnName in noGeomColumns.Keys )
				{
					if ( ReservedColumnNameForDomainConflict.ResultsInConflict( columnName, noGeomColumns[ columnName ] ) )
					{
						ConversionConflicts.Add( new ReservedColumnNameForDomainConflict( conn, this, columnName, noGeomColumns[ columnName ] ) );
					}
				}
			}
		}

		public override void RenameTable( String newTableName )
		{
			// Upper-casing matters because the name is quoted below and quoted Oracle identifiers
			// keep their case; TB_CONVERTER then receives the same upper-case value.
			newTableName = newTableName.ToUpper();
			String sql = "alter table " + QuoteIdentifier( TableName ) + " rename to " + QuoteIdentifier( newTableName );
			using ( var command = new Autodesk.Map.IM.Data.Provider.Command( sql, Connection ) )
			{
				command.ExecuteNonQuery();
			}
			// The row is re-pointed while TableName still returns the old name, which the where
			// clause needs to find it.
			sql = "update TB_CONVERTER set table_name = :newTableName where table_name = :tableName";
			using ( var command = new Autodesk.Map.IM.Data.Provider.Command( sql, conn ) )
			{
				var newTableNameParam = new DataParameter( "newTableName", DbDataType.String, System.Data.ParameterDirection.Input );
				newTableNameParam.Value = newTableName;
				command.Parameters.Add( newTableNameParam );

				var tableNameParam = new DataParameter( "tableName", DbDataType.String, System.Data.ParameterDirection.Input );
				tableNameParam.Value = TableName;
				command.Parameters.Add( tableNameParam );

				command.ExecuteNonQuery();
			}

			// The job leaves the dictionary under its old key before tName changes and is added
			// back under the new one; doing these steps in another order would file it under the
			// wrong key.
			converter.TableConversionJobs.Remove( TableName );
			tName = newTableName;
			converter.TableConversionJobs.Add( TableName, this );
		}

		public override void UpdateEntryInTB_CONVERTER()
		{
			// True when any conflict is still unresolved, in which case the row's status becomes
			// TABLE_STATE_ERROR; otherwise it becomes TABLE_STATE_READY.
			bool isReady = HasUnresovedConflicts();
			using ( var command = new Autodesk.Map.IM.Data.Provider.Command(
				"update TB_CONVERTER set table_type = :type, primary_geom = :geom, status = :status, action = :action where table_name = :tableName", conn ) )
			{
				var typeParam = new DataParameter( "type", DbDataType.String, System.Data.ParameterDirection.Input );
				// The enum's integer value indexes TB_F_CLASS_TYPES; a negative value writes a
				// null table type instead of indexing out of range.
				int typeLength = ( int )TableType;
				typeParam.Value = typeLength < 0 ? null : TB_F_CLASS_TYPES[ typeLength ];
				command.Parameters.Add( typeParam );

				var geomParam = new DataParameter( "geom", DbDataType.String, System.Data.ParameterDirection.Input );
				// A null or empty primary geometry column is stored as null, as happens for
				// attribute tables and for tables with several geometry columns.
				geomParam.Value = string.IsNullOrEmpty( PrimaryGeomColumn ) ? null : PrimaryGeomColumn;
				command.Parameters.Add( geomParam );

				var statusParam = new DataParameter( "status", DbDataType.String, System.Data.ParameterDirection.Input );
				statusParam.Value = isReady ? TABLE_STATE_ERROR : TABLE_STATE_READY;
				command.Parameters.Add( statusParam );

				var actionParam = new DataParameter( "action", DbDataType.String, System.Data.ParameterDirection.Input );
				// The action column is cleared on every update.
				actionParam.Value = null;
				command.Parameters.Add( actionParam );

				var tableNameParam = new DataParameter( "tableName", DbDataType.String, System.Data.ParameterDirection.Input );
				tableNameParam.Value = TableName;
				command.Parameters.Add( tableNameParam );

				command.ExecuteNonQuery();
			}
		}

		public override void DeleteFromTB_CONVERTER()
		{
			using ( var command = new Autodesk.Map.IM.Data.Provider.Command( "delete from TB_CONVERTER where table_name = :tableName", conn ) )
			{
				var tableNameParam = new DataParameter( "tableName", DbDataType.String, System.Data.ParameterDirection.Input );
				tableNameParam.Value = TableName;
				command.Parameters.Add( tableNameParam );

				command.ExecuteNonQuery();
			}
		}

		public override bool HasUnresovedConflicts()
		{
			// Stops at the first conflict whose Resolved flag is false; an empty conflict list
			// yields false.
			bool hasConflicts = false;

			foreach ( var conflict in ConversionConflicts )
			{
				if ( !conflict.Resolved )
				{
					hasConflicts = true;
					break;
				}
			}

			return hasConflicts;
		}

		private void DoAnalysis()
		{
			//Check table name
			if ( TableName.Length > 25 )
			{
				// Names longer than 25 characters raise a conflict; a 26-character name does, a
				// 25-character one does not.
				ConversionConflicts.Add( new TableNameTooLongConflict( conn, this ) );
			}

			//Add geom columns to GeomColumns list
			using ( var command = new Command( "select column_name, data_type, data_type_owner from user_tab_columns where table_name = :tableName", conn ) )
			{
				var tableNameParam = new DataParameter( "tableName", DbDataType.String, System.Data.ParameterDirection.Input );
				tableNameParam.Value = TableName;
				command.Parameters.Add( tableNameParam );

				using ( var reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						var columnName = reader.GetString( 0 );
						var dataType = reader.GetString( 1 );
						var dataTypeOwner = reader.IsDBNull( 2 ) ? null : reader.GetString( 2 );

						if ( "SDO_GEOMETRY".Equals( dataType, StringComparison.InvariantCultureIgnoreCase ) )
						{
							GeomColumns.Add( columnName ); //Add column name to geom list
							// A geometry column whose type is not owned by MDSYS still counts as a
							// geometry column but also raises an owner conflict; a null owner
							// fails this test as well.
							if ( !"MDSYS".Equals( dataTypeOwner, StringComparison.InvariantCultureIgnoreCase ) )
							{
								ConversionConflicts.Add( new InvalidGeometryDataTypeOwnerConflict( Connection, this, columnName, dataTypeOwner ) );
							}
						}
						else
						{
							// Keys are column names, which user_tab_columns lists once per table,
							// so Add meets no duplicate keys.
							noGeomColumns.Add( columnName, dataType );
						}
					}
				}
			}

			//Check to see if we need to generate an SRID conflict.
			bool sridsAreEmpty = true;
			foreach ( var geomColumn in GeomColumns )
			{
				// Only the first row of the distinct SRID list is read, so a column holding
				// several SRIDs adds just one of them; a null SRID is kept as a null entry.
				string sql = "select distinct a." + QuoteIdentifier( geomColumn ) + ".sdo_srid from " + QuoteIdentifier( TableName ) + " a";
				using ( var command = new Command( sql, conn ) )
				{
					using ( var reader = command.ExecuteReader() )
					{
						if ( reader.Read() )
						{
							int? sridVal = null;
							if ( !reader.IsDBNull( 0 ) )
							{
								sridVal = reader.GetInt32( 0 );
							}
							if ( !SRIDs.Contains( sridVal ) )
							{
								SRIDs.Add( sridVal ); // SRID from table
							}
							sridsAreEmpty = false; // Table contains rows
						}
						else
						{
							// With no rows in the table, the SRID comes from the column's entry in
							// USER_SDO_GEOM_METADATA; with no entry there either, the column adds
							// nothing and sridsAreEmpty keeps its value.
							using ( var metadataCommand = new Command( "select srid from USER_SDO_GEOM_METADATA where table_name = :tableName AND column_name = :columnName", conn ) )
							{
								var metaTableParam = new DataParameter( "tableName", DbDataType.String, System.Data.ParameterDirection.Input );
								metaTableParam.Value = TableName;
								metadataCommand.Parameters.Add( metaTableParam );

								var metaColumnParam = new DataParameter( "columnName", DbDataType.String, System.Data.ParameterDirection.Input );
								metaColumnParam.Value = geomColumn;
								metadataCommand.Parameters.Add( metaColumnParam );

								using ( var metadataReader = metadataCommand.ExecuteReader() )
								{
									if ( metadataReader.Read() )
									{
										int? sridVal = null;
										if ( !metadataReader.IsDBNull( 0 ) )
										{
											sridVal = metadataReader.GetInt32( 0 );
										}
										if ( !SRIDs.Contains( sridVal ) )
										{
											SRIDs.Add( sridVal ); // Check SRID from metadata
										}
										sridsAreEmpty = false;
									}
								}
							}
						}
					}
				}
			}

			// if SRIDs were found but none of them is the primary SRID, this is a conflict
			if ( GeomColumns.Count > 0 && !SRIDs.Contains( converter.PrimarySRID ) && !sridsAreEmpty )
			{
				// A table whose SRIDs were all read as null still gets this conflict when
				// PrimarySRID is not null; a table where no SRID could be read at all gets none.
				ConversionConflicts.Add( new SRIDConflict( conn, this ) );
			}

			if ( GeomColumns.Count == 0 ) //We do not have any geom columns to process, table type is unknown
			{
				// With no geometry columns the type is Unknown and no column name conflicts are
				// computed.
				this.TableType = TableType.Unknown;
				ConversionConflicts.Add( new NoGeometryColumnConflict( conn, this ) );
			}
			else if ( GeomColumns.Count == 1 )
			{
				// For one geometry column the detected type decides the primary column: an
				// Attribute result, given for unsupported geometries, leaves no primary column, so
				// later dimension checks return 0.
				this.TableType = DetectTableType( GeomColumns[ 0 ] );
				if ( this.TableType == TableType.Attribute )
				{
					primGeomColumn = null;
				}
				else
				{
					primGeomColumn = GeomColumns[ 0 ];
				}

				// Runs only after TableType and primGeomColumn are set, because both feed the
				// reserved-name checks.
				ClearAndAddColumnNameConflicts();
			}
			else
			{
				// With several geometry columns no primary column is chosen, and the constructor
				// raises no column name conflicts in this case.
				primGeomColumn = null;
				ConversionConflicts.Add( new MultipleGeometryColumnsConflict( conn, this, GeomColumns ) );
			}

			// Trigger conflicts come last because they depend on the final TableType.
			ClearAndAddTriggerNameConflicts();
		}

		private static string QuoteIdentifier( string name )
		{
			// Double-quoting keeps the name exactly as given so it can be joined into SQL text; a
			// name that is empty or contains a double quote or a NUL character throws
			// ArgumentException instead.
			if ( string.IsNullOrEmpty( name ) || name.IndexOf( '"' ) >= 0 || name.IndexOf( '\0' ) >= 0 )
			{
				throw new ArgumentException( "Invalid Oracle identifier: " + name, nameof( name ) );
			}
			return "\"" + name + "\"";
		}

		private int CheckTriggerExistence( String whereLikeParam )
		{
			int numTriggers = 0;
			// Counts the user's triggers whose name equals the argument exactly; returns 0 if the
			// query gives no row.
			using ( var command = new Command( "select count(*) from user_objects where object_type = :type and object_name = :triggerName", conn ) )
			{
				var typeParam = new DataParameter( "type", DbDataType.String, System.Data.ParameterDirection.Input );
				typeParam.Value = "TRIGGER";
				command.Parameters.Add( typeParam );

				var triggerNameParam = new DataParameter( "triggerName", DbDataType.String, System.Data.ParameterDirection.Input );
				triggerNameParam.Value = whereLikeParam;
				command.Parameters.Add( triggerNameParam );

				using ( var reader = command.ExecuteReader() )
				{
					if ( reader.Read() )
					{
						numTriggers = reader.GetInt32( 0 );
					}
				}
			}
			return numTriggers;
		}

		protected override TableType DetectTableType( String geomColumnName )
		{
			// type, type2 and type3 hold the gtypes of the first three distinct (gtype, LRS
			// dimension, dimension) rows; -1 means no such row was read.
			int type = -1;
			int type2 = -1;
			int type3 = -1;
			bool hasLRSGeoms = false;
			bool hasSolids = false;
			bool nonZeroZ = false;

			string quotedColumn = QuoteIdentifier( geomColumnName );
			// Rows are distinct over all three values, so one gtype can appear more than once;
			// e.g. lines stored both in 2D and in 3D give type = 2 and type2 = 2.
			String sql = @"select distinct p." + quotedColumn + @".get_gtype(), p." + quotedColumn + @".get_lrs_dim(), p." + quotedColumn + @".get_dims() from " + QuoteIdentifier( TableName ) + " p";
			using ( var command = new Command( sql, conn ) )
			{
				using ( var reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						if ( !reader.IsDBNull( 0 ) )
						{
							// Only the gtype column is null-checked; rows whose geometry is null
							// are skipped.
							var gType = reader.GetInt32( 0 );
							var lrsDim = reader.GetInt32( 1 );
							var dim = reader.GetInt32( 2 );

							// get_gtype returns the simple SDO geometry type number, where 8 and
							// above are solid types.
							if ( gType >= 8 )
							{
								hasSolids = true;
							}

							// An LRS dimension above 0 marks measured geometries, and a dimension
							// above 2 marks a third coordinate.
							if ( lrsDim > 0 )
							{
								hasLRSGeoms = true;
							}

							if ( dim > 2 )
							{
								nonZeroZ = true;
							}

							// A fourth or later row overwrites type3; below, only whether type3 is
							// still -1 matters.
							if ( type == -1 )
							{
								type = gType;
							}
							else if ( type2 == -1 )
							{
								type2 = gType;
							}
							else
							{
								type3 = gType;
							}
						}
					}
				}
			}

			// Set before the checks; only the branch that finds no geometries clears it.
			primGeomColumnContainsGeometries = true;

			if ( hasLRSGeoms || hasSolids )
			{
				// LRS or solid geometries make the table an attribute table, with an
				// unsupported-type conflict that names LRS when both occur.
				CheckAndAddUnsupportedTypeConflict( geomColumnName, hasLRSGeoms ? Properties.Resources.LRSGeometry : Properties.Resources.Solid );
				return TableType.Attribute;
			}
			else if ( type == -1 && type2 == -1 && type3 == -1 ) //No geometries were found.
			{
				// An existing conflict for this column is reopened rather than duplicated, so
				// running detection again on a column without geometries marks it unresolved
				// again.
				UnspecifiedTypeConflict unspecifiedTypeConflict = null;
				foreach ( var conflict in ConversionConflicts )
				{
					if ( conflict is UnspecifiedTypeConflict && (conflict as UnspecifiedTypeConflict).GeomColumnName == geomColumnName )
					{
						unspecifiedTypeConflict = conflict as UnspecifiedTypeConflict;
						break;
					}
				}
				if ( unspecifiedTypeConflict == null )
				{
					ConversionConflicts.Add( new UnspecifiedTypeConflict( conn, this, geomColumnName ) );
				}
				else
				{
					unspecifiedTypeConflict.Reopen(); // Make certain this type conflict is not resolved.
				}
				primGeomColumnContainsGeometries = false;
				return TableType.Unknown;
			}
			else
			{
				// type % 4 folds single and multi types together: 1 and 5 give 1 (points), 2 and 6
				// give 2 (lines), 3 and 7 give 3 (polygons), while 4 gives 0 and falls through to
				// Collection. Each branch also requires the second gtype, if any, to fold the same
				// way and no third row.
				if ( type % 4 == 1 )
				{
					if ( type2 % 4 == 1 || type2 == -1 )
					{
						if ( type3 == -1 )
						{
							// Example: gtypes 1 and 5 give Collection in 2D, or Attribute when any
							// row has a third dimension, each with an unsupported-type conflict;
							// gtype 1 alone gives Point.
							if ( type == 5 || type2 == 5 ) //Multiple points count as collections
							{
								CheckAndAddUnsupportedTypeConflict( geomColumnName, nonZeroZ ? Properties.Resources.PointCloud : Properties.Resources.Multipoint );
								return nonZeroZ ? TableType.Attribute : TableType.Collection;
							}
							return TableType.Point;
						}
					}
				}
				if ( type % 4 == 2 )
				{
					if ( type2 % 4 == 2 || type2 == -1 )
					{
						if ( type3 == -1 )
						{
							return TableType.Line;
						}
					}
				}
				if ( type % 4 == 3 )
				{
					if ( type2 % 4 == 3 || type2 == -1 )
					{
						if ( type3 == -1 )
						{
							if ( nonZeroZ )
							{
								// 3D polygon columns are searched for the listed element type;
								// when one is found, the table becomes an attribute table with an
								// unsupported-type conflict.
								bool hasCompositeSurface = CheckUnsupportedEtypes( geomColumnName, 3, new[] { 1006 } );
								if ( hasCompositeSurface )
								{
									CheckAndAddUnsupportedTypeConflict( geomColumnName, Properties.Resources.CompositeSurface );
									return TableType.Attribute;
								}
							}
							return TableType.Polygon;
						}
					}
				}
				// Mixed geometry families, a third distinct row or gtype 4 end here; e.g. gtypes 1
				// and 2 give Collection.
				return TableType.Collection;
			}
		}

		private void CheckAndAddUnsupportedTypeConflict( string geomColumnName, string typeDescription )
		{
			// Adds at most one unsupported-type conflict per column; a later call for the same
			// column with another description keeps the first one.
			UnsupportedTypeConflict unsupportedTypeConflict = null;
			foreach ( var conflict in ConversionConflicts )
			{
				if ( conflict is UnsupportedTypeConflict && ( conflict as UnsupportedTypeConflict ).ColumnName == geomColumnName )
				{
					unsupportedTypeConflict = conflict as UnsupportedTypeConflict;
					break;
				}
			}
			if ( unsupportedTypeConflict == null )
			{
				ConversionConflicts.Add( new UnsupportedTypeConflict( conn, this, geomColumnName, typeDescription ) );
			}
		}

		private int DetectMaxDimension( String geomColumnName )
		{
			// A null or empty column name gives 0 without a query, and an empty table gives 0
			// because max returns null.
			if ( string.IsNullOrEmpty( geomColumnName ) )
			{
				return 0;
			}

			int dim = 0;

			String sql = @"select max(d." + QuoteIdentifier( geomColumnName ) + @".get_dims()) from " + QuoteIdentifier( TableName ) + " d";
			using ( var command = new Command( sql, conn ) )
			{
				using ( var reader = command.ExecuteReader() )
				{
					if ( reader.Read() )
					{
						if ( !reader.IsDBNull( 0 ) )
						{
							dim = reader.GetInt32( 0 );
						}
					}
				}
			}

			return dim;
		}

		private bool CheckUnsupportedEtypes( string geomColumnName, int gtype, int[] etypes )
		{
			bool hasEtype = false;
			var deNormalizedEtypes = new string[ etypes.Length ];
			for ( int i = 0; i < etypes.Length; i++ )
			{
				// The element types are integers formatted and joined with commas to form the IN
				// list.
				deNormalizedEtypes[ i ] = etypes[ i ].ToString();
			}
			string inClause = string.Join( ",", deNormalizedEtypes );
			string quotedTable = QuoteIdentifier( TableName );
			string quotedColumn = QuoteIdentifier( geomColumnName );
			// Returns every sdo_elem_info entry of each geometry with the given gtype that
			// contains one of the element types; the entries come as triples of offset, element
			// type and interpretation.
			string sql =
				$@"select column_value from {quotedTable} g, table(g.{quotedColumn}.sdo_elem_info) where g.{quotedColumn}.get_gtype() = {gtype} and exists (select column_value from table(g.{quotedColumn}.sdo_elem_info) where column_value in ({inClause}))";
			using ( var command = new Command( sql, conn ) )
			{
				using ( var reader = command.ExecuteReader() )
				{
					int index = 0;
					while ( reader.Read() && !hasEtype )
					{
						// Indexes 1, 4, 7 and so on hold the element type of each triple, and
						// reading stops at the first match. The counter runs across all returned
						// rows, so it relies on each geometry's entries arriving as whole triples
						// in order.
						if ( ( index - 1 ) % 3 == 0 ) // Check elem_types only
						{
							int etype = reader.GetInt32( 0 );
							hasEtype = etypes.Any( e => e == etype );
						}
						index++;
					}
				}
			}
			return hasEtype;
		}
	}
}
