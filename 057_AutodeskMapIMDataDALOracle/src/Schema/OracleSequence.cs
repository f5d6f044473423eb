using System;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	/// <summary>
	/// Represents a Sequence object in Oracle. 
	/// </summary>
	public class OracleSequence
	{
		private const string parameterOwnerName = "ownerName";
		private const string parameterTableName = "name";
		/// <summary>
		/// Finds the target only if the synonym points at an existing sequence. Synonyms for other
		/// object types give no row.
		/// </summary>
		private const string selectSynonymTarget = @"SELECT table_owner, table_name FROM all_synonyms s " +
			@"WHERE owner = :ownerName AND synonym_name = :name " +
			@"AND EXISTS ( " +
			@"SELECT 1 FROM all_sequences a " +
			@"WHERE a.sequence_owner = s.table_owner " +
			@"AND a.sequence_name = s.table_name)";

		private readonly Connection connection;
		private readonly string schemaName;
		private readonly string name;
		/// <summary>
		/// Tells "not looked up yet" apart from "looked up, no synonym", since a null target is a
		/// valid cached result.
		/// </summary>
		private bool synonymTargetSet;
		private bool isDeleted;
		private OracleSequence synonymTarget;

		internal OracleSequence(Connection connection, string schemaName, string name)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			if (schemaName == null)
			{
				new ArgumentNullException("schemaName");
			}

			if (name == null)
			{
				throw new ArgumentNullException(parameterTableName);
			}

			this.connection = connection;
			this.schemaName = schemaName;
			this.name = name;
		}

		/// <summary>
		/// Returns the name of the Oracle sequence.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Returns a flag indicating whether the object is a synonym.
		/// </summary>
		public bool IsSynonym
		{
			get { return SynonymTarget != null; }
		}

		/// <summary>
		/// Returns the target of the synonym, if this object is a synonym, or <code>null</code> if it is not.
		/// </summary>
		public OracleSequence SynonymTarget
		{
			get
			{
				if (!synonymTargetSet)
				{
					using (Command command = new Command(selectSynonymTarget, connection))
					{
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, SchemaName, System.Data.ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, System.Data.ParameterDirection.Input));

						using (DataReader dr = command.ExecuteReader())
						{
							// If several rows are returned, the last one wins.
							while (dr.Read())
							{
								string schemaName = dr.GetString(0);
								string tableName = dr.GetString(1);
								synonymTarget = new OracleSequence(connection, schemaName, tableName);
							}
						}
					}

					// The lookup result is cached even when no row is found, so later IsSynonym
					// calls do not query again.
					synonymTargetSet = true;
				}

				return synonymTarget;
			}
			// Lets a caller supply a known target and skip the database lookup.
			internal set
			{
				synonymTarget = value;
				synonymTargetSet = true;
			}
		}

		/// <summary>
		/// Returns the name of the schema containing the object.
		/// </summary>
		public string SchemaName
		{
			get { return schemaName; }
		}

		/// <summary>
		/// Fetches the next value from the Oracle Sequence and increments it by the interval set for the underlying Oracle Sequence.
		/// </summary>
		/// <returns>The next value of the sequence.</returns>
		public long GetNextValueAndIncrement()
		{
			StringBuilder builder = new StringBuilder();
			AppendFullName(builder);
			return GetNextValueAndIncrement(connection, builder.ToString());
		}

		/// <summary>
		/// Drops the sequence, or its synonym, from the database.
		/// </summary>
		public void Drop()
		{
			StringBuilder builder = new StringBuilder();
			// IsSynonym can query the database on first use. Drop then removes only the synonym,
			// never the sequence it points to.
			if (IsSynonym)
			{
				builder.Append("drop synonym ");
				AppendFullName(builder);
			}
			else
			{
				builder.Append("drop sequence ");
				AppendFullName(builder);
			}

			using (Command command = new Command(builder.ToString(), connection))
			{
				command.ExecuteNonQuery();
				// Set only after the statement succeeds, so a failed drop leaves the object not
				// deleted.
				isDeleted = true;
			}
		}

		internal Connection Connection
		{
			get { return connection; }
		}

		/// <summary>
		/// Gets a flag indicating whether the <see cref="SynonymTarget"/> value was already fetched or not.
		/// </summary>
		internal bool SynonymTargetSet
		{
			get { return synonymTargetSet; }
		}

		internal bool IsDeleted
		{
			get { return isDeleted; }
		}

		internal void AppendFullName(StringBuilder builder)
		{
			// With no schema name the object name is used unqualified and is resolved against the
			// session's current schema.
			if (!string.IsNullOrEmpty(schemaName))
			{
				builder.Append(schemaName);
				builder.Append('.');
			}
			builder.Append(name);
		}

		/// <summary>
		/// The name goes into the SQL text unquoted and may be schema-qualified, for example
		/// "S.SEQ".
		/// </summary>
		public static long GetNextValueAndIncrement(Connection connection, string name)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			if (name == null)
			{
				throw new ArgumentNullException(parameterTableName);
			}
			else if (name.Length == 0)
			{
				throw new ArgumentOutOfRangeException(parameterTableName);
			}

			StringBuilder builder = new StringBuilder();
			builder.Append("select ");
			builder.Append(name);
			builder.Append(".NEXTVAL from dual");

			using (Command command = new Command(builder.ToString(), connection))
			{
				// Each call advances the sequence, even if the caller then throws the value away.
				return Convert.ToInt64(command.ExecuteScalar());
			}

		}
	}
}
