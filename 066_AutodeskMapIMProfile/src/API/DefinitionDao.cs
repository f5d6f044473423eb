using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Profile.Exceptions;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Provides basic functionaly for managing data in the definition or the definition detail table.
    /// </summary>
    /// <typeparam name="T">The type of the object to be hold in the model. This must be a subtype of <see cref="DefinitionDataPrototype"/>.</typeparam>
    public class DefinitionDao<T> where T : DefinitionDataPrototype, new()
    {
        #region Definition
        
        private const string PKColumnName = "ID";

        private readonly DBTable dbTable;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new definition dao based on a given connection.
        /// </summary>
        /// <param name="connection">The connection to work with.</param>
        public DefinitionDao(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", "Connection is null.");
            }
            // A throwaway T exists only to read its TableName. T's parameterless constructor must
            // therefore set it.
            T tableResource = new T();
            this.dbTable = new DBTable(connection, tableResource.TableName);
            tableResource = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets a value whether the needed table already exists.
        /// </summary>
        public bool DataStructureAvailable
        {
            get { return this.dbTable.Exists(); }
        }

        /// <summary>
        /// Gets a new empty object of type T
        /// </summary>
        /// <returns>An empty object of type T with an empty row with manually defined row ID.</returns>
        public T CreateOne()
        {
            // The row comes from this DAO's table, so it has that table's columns.
            T emptyObject = new T();
            // at least the row must be created to hold a foreign key
            emptyObject.DataRow = this.dbTable.CreateRow();
            return emptyObject;
        }

        /// <summary>
        /// Delete an existing object of type T.
        /// </summary>
        /// <param name="id">The ID of the row which should be deleted.</param>
        /// <returns>True if it was deleted successfully.</returns>
        public bool DeleteByID(string id)
        {
            // Quotes are doubled. A null id produces the condition ID = ''.
            string escapedID = id == null ? null : id.Replace("'", "''");
            bool result = this.dbTable.DeleteRow(PKColumnName + " = '" + escapedID + "'");
            return result;
        }

        /// <summary>
        /// Deletes all definition details with the specified <paramref name="parentID"/> and <paramref name="parentColumn"/> as foreign key
        /// </summary>
        /// <param name="parentID">The ID of the parent</param>
        /// <param name="parentColumn">The name of the foreign key column</param>
        /// <returns>The number of the rows which were deleted</returns>
        internal int DeleteByParentID(string parentID, string parentColumn)
        {
            if (string.IsNullOrEmpty(parentID))
            {
                throw new ArgumentNullException("parentID", "parentID couldn't be null or empty");
            }
            // The column name goes into the SQL unquoted, so it must be an existing column of this
            // table.
            if (string.IsNullOrEmpty(parentColumn) || !this.dbTable.Attributes.Contains(parentColumn))
            {
                throw new ArgumentException("specified parentColumn is empty or doesn't exist", "parentColumn");
            }
            
            string sqlCommand = string.Format(
                "DELETE FROM {0} WHERE {1} = '{2}'", 
                this.dbTable.Name, 
                parentColumn, 
                parentID.Replace("'", "''"));

            using (Command command = new Command(sqlCommand, this.dbTable.Connection))
            {
                // Returns the number of affected rows, which is 0 when nothing matched.
                return command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Loads all stored definitions (including inactive ones).
        /// </summary>
        /// <returns>A <see cref="List{T}"/> of objects that store all stored definitions.</returns>
        public List<T> LoadAll()
        {
            return this.LoadAll(true);
        }

        /// <summary>
        /// Loads all stored definitions - depending on parameter inactive can be taken (or hold back)
        /// </summary>
        /// <param name="loadInactived">indicates whether all stored definitions should be returned (default) or only those
        /// who are marked as active</param>
        /// <returns>A <see cref="List{T}"/> of objects that store all stored definitions.</returns>
        public List<T> LoadAll(bool loadInactived)
        {
            // true passes a null condition to load every row. false keeps only rows with ACTIVE =
            // 1.
            if (loadInactived)
            {
                //if all definitions must be returned - just return each existing in Db
                return this.LoadByCondition(null);
            }
            else
            {
                //build condition for returning only active definitions
                string condition = String.Format("{0} = 1", "ACTIVE");
                return this.LoadByCondition(condition);
            }
                
        }

        /// <summary>
        /// Loads all objects existing in the <see cref="TBConnection"/> table.
        /// </summary>
        /// <param name="sortedColumn">The column name to sort all objects with.</param>
        /// <returns>A <see cref="List{T}"/> of objects that store all existing objects who are existing within the table.</returns>
        public List<T> LoadAll(string sortedColumn)
        {
            List<T> result = new List<T>();

            // An empty filter loads every row, ordered by sortedColumn.
            Rows rows = this.dbTable.GetRows(string.Empty, sortedColumn);

            if (rows.Count > 0)
            {
                foreach (Row row in rows)
                {
                    T item = new T();
                    item.DataRow = row;
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads all objects who fulfills the <paramref name="condition"/>.
        /// </summary>
        /// <param name="condition">The condition that should be used.</param>
        /// <returns>A <see cref="List{T}"/> of objects of <typeparamref name="T"/>.</returns>
        public List<T> LoadByCondition(string condition)
        {
            List<T> result = new List<T>();
            // A null condition loads all rows. Each row is wrapped in a new T.
            Rows rows = this.dbTable.GetRows(false, condition);
            if (rows.Count > 0)
            {
                foreach (Row row in rows)
                {
                    T item = new T();
                    item.DataRow = row;
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads an object of type <typeparamref name="T"/> with the specified <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the object.</param>
        /// <returns>An object of type <typeparamref name="T"/>, the DataRow with the specified <paramref name="id"/>.</returns>
        public T LoadByID(string id)
        {
            Row row = this.dbTable.GetRow(id);
            T resultItem = new T();
            if (row != null)
            {
                resultItem.DataRow = row;
                return resultItem;
            }
            else
            {
                // The requested ID doubles as the exception's title. A missing row never returns
                // null here.
                throw new BadDataStructureException(BadDataStructureException.StructureType.Definition, id,
                    string.Format(Resources.DefinitionNotFoundExceptionMessage, resultItem.TableName, id)); //as identifier the current row id is used
            }
        }

        /// <summary>
        /// Gets the next row identifier for creating a new row.
        /// </summary>
        /// <returns>The row identifier for the new row.</returns>
        public object NextID()
        {
            return this.dbTable.GetNextKey();
        }

        public bool Save(T item)
        {
            //save the new row as a new object of type T
            Row dataRow = item.DataRow;
            // InsertRow takes the row by ref and may hand back another instance. Reassigning
            // DataRow also resets the item's cached fields.
            bool result = this.dbTable.InsertRow(ref dataRow, false);
            //update the current data row with the attribute values from the database structure
            //based row id might have changed
            item.DataRow = dataRow;
            return result;
        }

        public bool Update(T item)
        {
            Row dataRow = item.DataRow;
            // The same by-ref handback applies, and reassigning resets the item's cached fields.
            bool result = this.dbTable.UpdateRow(ref dataRow, false, false);
            item.DataRow = dataRow;
            return result;
        }

        #endregion

        internal static string GetUniqueID()
        {
            // Returns a new GUID as 36 characters: 8-4-4-4-12 hexadecimal digits separated by
            // hyphens.
            return Guid.NewGuid().ToString();
        }
    }
}
