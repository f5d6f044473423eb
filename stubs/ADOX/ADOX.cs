// Stand-in for the ADO extensions for schema work (ADOX): catalogs, tables, columns and keys are
// kept in memory; creating a catalog opens a connection of the ADODB stand-in.
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ThirdParty.craxddrt20")]

namespace ADOX
{
    public enum DataTypeEnum
    {
        adEmpty = 0,
        adInteger = 3,
        adDouble = 5,
        adWChar = 130
    }

    public enum KeyTypeEnum
    {
        adKeyPrimary = 1,
        adKeyForeign = 2,
        adKeyUnique = 3
    }

    public partial class Catalog
    {
        public Tables Tables { get; } = new Tables();

        public object ActiveConnection { get; set; }

        // The catalog created on each connection string: the database that the report engine's stand-in reads.
        internal static readonly Dictionary<string, Catalog> Created = new Dictionary<string, Catalog>();

        /// <summary>
        /// Stores the catalog in memory under its connection string and creates no database, unlike
        /// ADOX, whose Create makes a new one from the connection string.
        /// </summary>
        public object Create(string connectionString)
        {
            Created[connectionString] = this;
            ActiveConnection = new ADODB.Connection(connectionString);
            return ActiveConnection;
        }
    }

    public partial class CatalogClass : Catalog
    {
    }

    public partial class Tables : List<Table>
    {
        public void Append(object item)
        {
            Add((Table)item);
        }
    }

    public partial class Table
    {
        public string Name { get; set; }

        public Catalog ParentCatalog { get; set; }

        public Columns Columns { get; } = new Columns();

        public Keys Keys { get; } = new Keys();
    }

    public partial class Columns
    {
        private readonly List<Column> mColumns = new List<Column>();

        public int Count
        {
            get { return mColumns.Count; }
        }

        public object this[object index]
        {
            // A name that matches no column gives null here, where ADOX raises an item-not-found
            // error.
            get { return index is int ? mColumns[(int)index] : mColumns.Find(c => c.Name == (string)index); }
        }

        public void Append(object item, DataTypeEnum type, int definedSize)
        {
            Column column = item as Column ?? new Column { Name = (string)item };
            column.Type = type;
            column.DefinedSize = definedSize;
            mColumns.Add(column);
        }
    }

    public partial class Column
    {
        public string Name { get; set; }

        public DataTypeEnum Type { get; set; }

        public int DefinedSize { get; set; }

        public Catalog ParentCatalog { get; set; }

        public Properties Properties { get; } = new Properties();
    }

    public partial class Properties
    {
        private readonly Dictionary<object, Property> mProperties = new Dictionary<object, Property>();

        public Property this[object index]
        {
            get
            {
                Property property;
                // An unknown name adds an empty property here, where ADOX raises an item-not-found
                // error.
                if (!mProperties.TryGetValue(index, out property))
                {
                    property = new Property();
                    mProperties[index] = property;
                }
                return property;
            }
        }
    }

    public partial class Property
    {
        public object Value { get; set; }
    }

    public partial class Key
    {
        public string Name { get; set; }

        public KeyTypeEnum Type { get; set; }

        public object Column { get; set; }

        public string RelatedTable { get; set; }

        public string RelatedColumn { get; set; }
    }

    public partial class Keys : List<Key>
    {
        public void Append(object item, KeyTypeEnum type, object column, string relatedTable, string relatedColumn)
        {
            Add(new Key { Name = (string)item, Type = type, Column = column, RelatedTable = relatedTable, RelatedColumn = relatedColumn });
        }
    }
}
