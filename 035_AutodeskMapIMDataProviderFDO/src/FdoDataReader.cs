using System;
using System.Data;
using System.Threading;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
	/// <summary>
	/// Enables the forward-only, read-only access to data using a data source
	/// </summary>
	internal class FdoDataReader : CommonDataReader
	{
		private readonly ADOWrapper.Data.IDataReader fdoAdoDataReader;
		private int isDisposed;

		internal FdoDataReader (CommonCommand command, ADOWrapper.Data.IDataReader dataReader) : base (command)
		{
			if (dataReader == null)
				throw new ArgumentNullException ("dataReader");

			this.fdoAdoDataReader = dataReader;
		}

		/// <summary>
		/// Releases the managed resources used by the <c>DbDataReader</c>
		/// and optionally releases the unmanaged resources.
		/// </summary>
		/// <param name="disposing">Flag indicating whether the method is called explicitely or
		/// from the finalizer</param>
		protected override void Dispose (bool disposing)
		{
			// CompareExchange flips the flag from 0 to 1 atomically, so only the first of several
			// concurrent or repeated Dispose calls gets past this point.
			if (Interlocked.CompareExchange (ref this.isDisposed, 1, 0) != 0)
				return;

			// The wrapped reader is disposed only on an explicit Dispose. From the finalizer it is
			// left alone, because it may already have been finalized.
			if (disposing) {
				// release managed resources
				fdoAdoDataReader.Dispose ();
			}
		}

		///<copydoc cref="CommonDataReader.IsDisposed"/>
		public override bool IsDisposed
		{
			get { return (this.isDisposed != 0); }
		}

		///<copydoc cref="CommonDataReader.IDataReader"/>
		protected override System.Data.IDataReader IDataReader
		{
			get
			{
				return fdoAdoDataReader;
			}
		}

		///<copydoc cref="DataReader.GetDatabaseValues(int)"/>
		public override DatabaseValues GetDatabaseValues (int i)
		{
			return fdoAdoDataReader.GetDatabaseValues(i);
		}

		///<copydoc cref="DataReader.GetGeometry(int)"/>
		public override Geometry GetGeometry (int i)
		{
			DatabaseValues databaseValues = this.GetDatabaseValues (i);
			// A null geometry yields null instead of an empty geometry, so callers can tell the
			// two apart.
			if (databaseValues.IsNullGeometry)
				return null;

			return databaseValues.BuildGeometry ();
		}

		///<copydoc cref="DataReader.GetFieldInformation"/>
		public override Autodesk.Map.IM.Data.Provider.DataReader.FieldInformation[] GetFieldInformation ()
		{
			System.Data.DataTable schemaTable = this.GetSchemaTable ();

			// Column ordinals are looked up once, before the loop. A schema table without any of
			// these three columns throws here.
			int[] ordinals = new int[] { schemaTable.Columns["ColumnName"].Ordinal, schemaTable.Columns["TypeName"].Ordinal, schemaTable.Columns["DataType"].Ordinal };

			DataRowCollection rows = schemaTable.Rows;
			DataReader.FieldInformation[] fieldInformations = new DataReader.FieldInformation[rows.Count];

			for (int i = 0; i < fieldInformations.Length; ++i) {
				System.Data.DataRow row = rows[i];

				string columnName = Convert.ToString (row[ordinals[0]]);
				string dataTypeName = (!row.IsNull (ordinals[1])) ? Convert.ToString (row[ordinals[1]]) : null;
				// An empty type name counts as "no type name", so it can never match the geometry
				// marker below.
				if (string.IsNullOrEmpty (dataTypeName))
					dataTypeName = null;

				// first check if we have a geometry
				Type dataType;
				// Geometry columns are recognised by their exact type name and reported as
				// DatabaseValues, whatever the DataType column holds.
				if (string.Equals (dataTypeName, ADOWrapper.DbConstants.DataTypeNameGeometry, StringComparison.Ordinal)) {
					dataType = typeof (DatabaseValues);
				} else {
					object o = row[ordinals[2]];

					string typeString = o as string;
					Type typeObject = o as Type;
					// DataType may hold either a type name or a Type. A name that Type.GetType
					// cannot resolve, or anything else in the cell, fails with
					// NotImplementedException.
					if (typeString != null) {
						dataType = Type.GetType (typeString);
						if (dataType == null)
							throw new NotImplementedException ();
					} else if (null != typeObject) {
						dataType = typeObject;
					} else {
						// Dear FDO, please stick to the spec and return a valid DataTable. Thank you.
						throw new NotImplementedException ();
					}
				}

				fieldInformations[i] = new DataReader.FieldInformation (columnName, null, null, null, null, true, dataTypeName, dataType);
			}
			return fieldInformations;
		}
	}
}
