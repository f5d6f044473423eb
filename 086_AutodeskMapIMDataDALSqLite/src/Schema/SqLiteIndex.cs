using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Schema
{
    /// <summary>
    /// SqLiteIndex.
    /// </summary>
    public class SqLiteIndex : IIndex
    {
        /// <summary>
        /// The table
        /// </summary>
        private readonly SqLiteTable table;

        /// <summary>
        /// The name
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The attributes
        /// </summary>
        private readonly SqLiteAttribute[] attributes;

        /// <summary>
        /// The unique
        /// </summary>
        private readonly bool unique;

        /// <summary>
        /// The is auto index
        /// </summary>
        private bool isAutoIndex = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqLiteIndex"/> class.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="name">The name.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="unique">if set to <c>true</c> [unique].</param>
        internal SqLiteIndex(SqLiteTable table, string name, SqLiteAttribute[] attributes, bool unique)
        {
            // The attribute array is kept as given, not copied, so the caller must not change it
            // afterwards.
            this.table = table;
            this.attributes = attributes;
            this.name = name;
            this.unique = unique;
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public SqLiteTable Table
        {
            get
            {
                return this.table;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public List<SqLiteAttribute> Attributes
        {
            get
            {
                // The copy is a new array each time, so callers may change the returned list
                // without touching the index's own attribute array; the attribute objects
                // themselves are shared.
                SqLiteAttribute[] result = new SqLiteAttribute[this.attributes.Length];
                for (int i = 0; i < this.attributes.Length; i++)
                {
                    result[i] = this.attributes[i];
                }

                return new List<SqLiteAttribute>(result);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [unique].
        /// </summary>
        /// <value><c>true</c> if [unique]; otherwise, <c>false</c>.</value>
        public bool Unique
        {
            get
            {
                return this.unique;
            }
        }

        /// <summary>
        /// Drops this instance.
        /// </summary>
        public void Drop()
        {
            StringBuilder command = new StringBuilder();
            command.Append("drop index ");
            // The name is appended as written, without quoting, so a name that needs quoting in
            // SQLite makes the statement fail.
            command.Append(this.name);
            using Command cmd = new Command(command.ToString(), this.table.Connection);
            // The table's cached state is reset before the statement runs, so it is reset even
            // when the drop then fails.
            this.table.Reset();
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is auto index.
        /// </summary>
        /// <value><c>true</c> if this instance is auto index; otherwise, <c>false</c>.</value>
        public bool IsAutoIndex
        {
            get
            {
                return this.isAutoIndex;
            }

            internal set
            {
                // Only code in this assembly marks an index as automatic; it stays false
                // otherwise.
                this.isAutoIndex = value;
            }
        }

        /// <summary>
        /// The parent table.
        /// </summary>
        /// <value>The table.</value>
        [DelegationMethod]
        ITable IIndex.Table
        {
            get
            {
                return this.table;
            }
        }

        /// <summary>
        /// The set of attributes.
        /// </summary>
        /// <value>The attributes.</value>
        IList<IAttribute> IIndex.Attributes
        {
            get
            {
                // Builds a fresh list typed as the interface, so the explicit interface view is
                // also a copy and cannot alter the index.
                SqLiteAttribute[] outputAttributes = this.attributes;
                List<IAttribute> toReturn = new List<IAttribute>(outputAttributes.Length);
                for (int i = 0; i < outputAttributes.Length; i++)
                {
                    toReturn.Add(outputAttributes[i]);
                }

                return toReturn;
            }
        }
    }
}
