using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Basic implementation for all classes that are using data model objects.
    /// </summary>
    public abstract class DefinitionDataPrototype : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Stores the Table name of this <see cref="Definition"/> type instance.
        /// </summary>
        private string tableNameField;

        /// <summary>
        /// Stores the DataRow related to this Definition
        /// </summary>
        protected Autodesk.Map.IM.Data.Row dataRowField;

        /// <summary>
        /// Connection to the Industry Model that is used by this <see cref="Definition"/>.
        /// </summary>
        protected TBConnection connectionField;
        #endregion

        /// <summary>
        /// CopyAllFieldsToRow runs on every read of DataRow, and ResetAllFields runs on every
        /// assignment.
        /// </summary>
        protected abstract void CopyAllFieldsToRow();
        protected abstract void ResetAllFields();

        public abstract string ID { get; set; }

        #region PropertyChanged
        /// <summary>
        /// Occurs when some property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so it cannot turn null between the check and the
            // call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets/sets the DataRow related to this Definition.
        /// </summary>
        internal Autodesk.Map.IM.Data.Row DataRow
        {
            get
            {
                // Pending field values are pushed into the row before it is handed out.
                this.CopyAllFieldsToRow();
                return this.dataRowField;
            }
            set
            {
                // The reset runs before the new row is stored, so values cached for the previous
                // row are dropped.
                this.ResetAllFields();
                this.dataRowField = value;
            }
        }

        /// <summary>
        /// Gets/sets the table name.
        /// </summary>
        internal string TableName
        {
            get { return this.tableNameField; }
            set { this.tableNameField = value; }
        }

        /// <summary>
        /// Gets the Database connection.
        /// </summary>
        internal TBConnection Connection
        {
            get
            {
                // The connection is taken from the row's table once and then cached. The cast
                // throws InvalidCastException if that connection is not a TBConnection. With
                // neither a connection nor a row set, this returns null.
                if (this.connectionField == null && this.dataRowField != null)
                {
                    this.connectionField = (TBConnection)this.dataRowField.Table.Connection;
                }
                return this.connectionField;
            }
        }
        #endregion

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
            // A row must be set. The column is checked against this row's attributes because it
            // goes into the SQL unquoted.
            if (string.IsNullOrEmpty(parentColumn) || !dataRowField.Attributes.Contains(parentColumn))
            {
                throw new ArgumentException("specified parentColumn is empty or doesn't exist", "parentColumn");
            }
            
            // Deletes from this object's own table, matching parentColumn against the escaped
            // parentID.
            string sqlCommand = string.Format("DELETE FROM {0} WHERE {1} = '{2}'", this.TableName, parentColumn, parentID.Replace("'", "''"));

            using (Command command = new Command(sqlCommand, this.dataRowField.Table.Connection))
            {
                return command.ExecuteNonQuery();
            }

        }
    }
}
