using System;
using System.Xml;

using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Graphic;

using JetBrains.Annotations;

#pragma warning disable CS1591
namespace Autodesk.Map.IM.Data
{
  /// <summary>
  /// Implementation of a row object/ container
  /// </summary>
  public class Row : IEquatable<Row>
  {
    #region Definitions

    /// <summary>
    /// ToXmlString writes this text for DBNull and the XML constructor reads it back as DBNull. A
    /// text value that is exactly "NULL" therefore comes back as DBNull after a round trip.
    /// </summary>
    internal const string NULL_VALUE_STRING = "NULL";

    #endregion Definitions

    #region Constructors - Destructors

    /// <summary>
    /// Creates a new instance that represents a DB row on the database
    /// </summary>
    /// <param name="table"></param>
    /// <param name="rowNode"></param>
    public Row( [NotNull] Table table, [NotNull] XmlNode rowNode )
      : this( table, (object)null, table.Attributes )
    {
      if( table == null )
      {
        throw new ArgumentNullException( "table" );
      }

      if( rowNode == null )
      {
        throw new ArgumentNullException( "rowNode" );
      }

      // Only attributes with a matching child element are overwritten. The rest keep the key and
      // reference defaults set by the chained constructor. The attribute name is used as an XPath
      // expression relative to the row element.
      foreach( var attribute in Attributes )
      {
        var attributeNode = rowNode.SelectSingleNode( attribute.Name );
        if( attributeNode != null )
        {
          // The match is ordinal and case-sensitive, so "null" stays a string.
          if( attributeNode.InnerText.Equals( NULL_VALUE_STRING ) )
          {
            attribute.Value = DBNull.Value;
          }
          else if( attribute.Type == DataType.Date )
          {
            // Convert.ToDateTime parses with the current culture, so the text must be in that
            // culture's format.
            attribute.Value = Convert.ToDateTime( attributeNode.InnerText );
          }
          else
          {
            // Values of any other type are stored as the raw element text.
            attribute.Value = attributeNode.InnerText;
          }
        }
      }
    }

    /// <summary>
    /// Creates a new instance that represents a DB row on the database
    /// </summary>
    /// <param name="table"></param>
    public Row( [NotNull] Table table )
      : this( table, (object)null, table.Attributes )
    {
    }

    /// <summary>
    /// Creates a new instance that represents a DB row on the database
    /// </summary>
    /// <param name="table"></param>
    /// <param name="id"></param>
    public Row( [NotNull] Table table, [CanBeNull] object id )
      : this( table, id, table.Attributes )
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="table"></param>
    /// <param name="id"></param>
    /// <param name="useReferenceRows"></param>
    public Row( [NotNull] Table table, [CanBeNull] object id, bool useReferenceRows )
      : this( table, id, table.Attributes, useReferenceRows )
    {
    }

    /// <summary>
    /// A copy keeps the source key, so no new key is drawn. It also skips reference defaults, so
    /// they cannot overwrite the copied values. The geometry flag is carried over so the copy does
    /// not reload geometry.
    /// </summary>
    internal Row( [NotNull] Row row )
      : this( row.Table, row.Attributes.PrimaryKey.Value, row.Attributes, false )
    {
      this.isGeometryRead = row.GeometryRead;
    }

    /// <summary>
    /// Creates a new instance that represents a DB row on the database
    /// </summary>
    /// <param name="table"></param>
    /// <param name="id"></param>
    /// <param name="attributes"></param>
    public Row( [NotNull] Table table, [CanBeNull] object id, [NotNull] Attributes attributes )
      : this( table, id, attributes, true )
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="table"></param>
    /// <param name="id"></param>
    /// <param name="attributes"></param>
    /// <param name="useReferenceRows"></param>
    public Row( [NotNull] Table table, [CanBeNull] object id, [NotNull] Attributes attributes, bool useReferenceRows )
    {
      this.myTable = table;
      this.myAttributes = new Attributes( attributes, table );

      Attribute pk = this.myAttributes.PrimaryKey;
      if( pk != null )
      {
        // With no id, a non-RowID key gets a new value: feature classes take it from the
        // connection's NextFID, other tables from GetNextKey. A RowID key is left as it is.
        if( id == null )
        {
          if( pk.Type != DataType.RowID )
          {
            if( this.Table.IsFeatureClass )
            {
              pk.Value = ( this.Table.Connection as TBConnection ).NextFID;
            }
            else
            {
              pk.Value = this.Table.GetNextKey();
            }
          }
        }
        else
        {
          // The given id is assigned without raising the modified flag, so the key alone does not
          // mark the row as changed.
          pk.SetValuePreserveModifiedFlag( id );
        }
      }

      // set the default values for the row given by the reference row, if this
      // tb connection reference row
      // exists and it has a selected referenced feature class as the table's fc
      if( useReferenceRows )
      {
        // Reference defaults run after the key is set. They apply only when the connection is a
        // TBConnection with a reference row selected for this table.
        TBConnection tbConn = table.Connection as TBConnection;
        if( tbConn != null && tbConn.ReferenceRows != null )
        {
          ReferenceRow refRow = tbConn.ReferenceRows.GetSelectedRow( table );
          if( refRow != null )
          {
            refRow.SetDefaultValues( this );
          }
        }
      }
    }

    /// <summary>
    /// Internal constructor that does not check for null values, for performance
    /// </summary>
    /// <param name="table"></param>
    /// <param name="attributes"></param>
    /// <param name="value"></param>
    internal Row( [NotNull] Table table, [NotNull] Attributes attributes, [CanBeNull] object value )
    {
      // Draws no key and applies no reference defaults; the caller supplies the values.
      this.myTable = table;
      // the attributes are cloned for the row
      this.myAttributes = new Attributes( attributes, table, value );
    }

    #endregion // Constructors - Finalizers

    #region Properties

    /// <summary>
    /// Get the <see cref="Table"/> which is the parent of this row
    /// </summary>
    public Table Table
    {
      get { return this.myTable; }
    }

    /// <summary>
    /// Gets or sets the collection of attributes of this row
    /// </summary>
    [NotNull]
    public Attributes Attributes
    {
      get { return this.myAttributes; }
      set
      {
        if( value == null )
        {
          throw new ArgumentNullException( "value" );
        }

        this.myAttributes = value;
      }
    }

    /// <summary>
    /// Gets or sets the Geometry in case this is a FeatureClass
    /// Return null if this row has no geometry or is not a feature class at all
    /// </summary>
    [CanBeNull]
    public virtual Geometry Geometry
    {
      get
      {
        Attribute att = this.Attributes.Geometry;
        if( att != null )
        {
          // Geometry loads lazily on first read: the row is fetched again by key from the DBTable,
          // this time with geometry.
          if( !this.GeometryRead )
          {
            // if we are in dbtable, we need to load the geometry, too.
            DBTable dbTable = this.Table as DBTable;
            var tableRow = dbTable.GetRow( this.Attributes.PrimaryKey.Value, true, true );
            if( tableRow != null && tableRow.GeometryRead )
            {
              this.Attributes.Geometry.Value = tableRow.Geometry;
            }
            // Set even when the fetch returned nothing, so the lookup runs at most once until
            // GeometryRead is reset.
            this.GeometryRead = true;
          }
          return att.Value as Geometry;
        }
        return null; // no geometry at all
      }
      set
      {
        if( this.Table.IsAttributeTable )
        {
          throw new WrongFeatureClassTypeException();
        }

        // On a table without a geometry attribute the value is dropped and GeometryRead stays
        // unchanged.
        var att = this.Attributes.Geometry;
        if( att != null )
        {
          att.Value = value;
          this.isGeometryRead = true;
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool GeometryRead
    {
      get { return this.isGeometryRead; }
      set { this.isGeometryRead = value; }
    }

    /// <summary>
    /// Whether the primary key is assigned on the server side
    /// </summary>
    internal virtual bool UseServerSidePrimaryKey
    {
      get { return this.Attributes.PrimaryKey.IsDBNull; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Generates an xml string of the current row
    /// </summary>
    /// <returns>xml string containing node for each attribute of the row</returns>
    public string ToXmlString()
    {
      var doc = new XmlDocument();
      XmlNode node = doc.CreateNode( XmlNodeType.Element, this.Table.Name, String.Empty );

      foreach( Attribute attribute in this.Attributes )
      {
        // RowID attributes are left out, so the XML constructor leaves them as the chained
        // constructor set them.
        if( attribute.Type != DataType.RowID )
        {
          var child = doc.CreateElement( attribute.Name );
          if( attribute.Value == DBNull.Value )
          {
            child.InnerText = NULL_VALUE_STRING;
          }
          else
          {
            child.InnerText = attribute.ValueString;
          }
          node.AppendChild( child );
        }
      }
      // The element is never appended to the document; OuterXml still serializes it. The output is
      // one element named after the table, with one child per attribute, the shape the XML
      // constructor reads.
      return node.OuterXml;
    }

    public override bool Equals( [CanBeNull] object obj )
    {
      return this.Equals( obj as Row );
    }

    public override int GetHashCode()
    {
      // Equals compares by table and attribute values, so only what equal rows share is hashed.
      return this.Attributes.Count;
    }

    public void CopyValuesTo( [CanBeNull]Row target )
    {
      if( target == null )
      {
        return;
      }

      if( !target.Table.Equals( this.Table ) )
      {
        throw new ArgumentException( "Feature classes does not match" );
      }

      // System attributes and the GEOM column are never copied. Because the tables match, every
      // copied name exists on the target.
      foreach( Attribute current in this.Attributes )
      {
        if( current.IsSystemAttribute )
          continue;
        if( current.Name.Equals( "GEOM", StringComparison.InvariantCultureIgnoreCase ) )
          continue;

        target.Attributes.Get( current.Name ).Value = current.Value;
      }
    }

    /// <summary>
    /// Returns false for an empty name, a null target, an attribute missing on either row, or
    /// differing types. Otherwise it returns true, even when nothing was written.
    /// </summary>
    public bool TryCopyValueTo( [CanBeNull]string attributeName, [CanBeNull] Row target, bool checkForUnchangedValue )
    {
      if( String.IsNullOrEmpty( attributeName ) )
      {
        return false;
      }

      if( target == null )
      {
        return false;
      }

      Attribute targetAttr;
      Attribute sourceAttr;
      if( !target.Attributes.TryGet( attributeName, out targetAttr ) ||
          !Attributes.TryGet( attributeName, out sourceAttr ) )
      {
        return false;
      }

      if( !sourceAttr.Type.Equals( targetAttr.Type ) )
      {
        return false;
      }

      // Both null: nothing is written and the target keeps its state.
      if( sourceAttr.IsDBNull && targetAttr.IsDBNull )
      {
        return true;
      }

      if( sourceAttr.IsDBNull && !targetAttr.IsDBNull )
      {
        targetAttr.Value = null;
      }

      // With checkForUnchangedValue, an equal value is not reassigned and the target is left
      // untouched.
      if( checkForUnchangedValue &&
          Object.Equals( targetAttr.Value, sourceAttr.Value ) )
      {
        return true;
      }

      targetAttr.Value = sourceAttr.Value;
      return true;
    }

    /// <summary>
    /// A null value clears a nullable attribute (with no write if it is already DBNull). For a
    /// non-nullable attribute it is refused with false.
    /// </summary>
    public bool TrySetAttributeValue<T>( [CanBeNull]string attributeName, T? value )
      where T : struct
    {
      if( String.IsNullOrEmpty( attributeName ) )
      {
        return false;
      }

      Attribute attr;
      if( !this.Attributes.TryGet( attributeName, out attr ) )
      {
        return false;
      }

      if( attr.Nullable )
      {
        if( attr.IsDBNull && !value.HasValue )
        {
          return true;
        }

        if( !value.HasValue )
        {
          attr.Value = null;
          return true;
        }
      }
      else
      {
        if( !value.HasValue )
        {
          // NOT Nullable
          return false;
        }
      }
      attr.Value = value.Value;
      return true;
    }

    #endregion

    #region Implementation of IEquatable

    public bool Equals( [CanBeNull] Row other )
    {
      if( other == null )
      {
        return false;
      }

      if( !this.Table.Equals( other.Table ) )
      {
        return false;
      }

      int selfCount = this.Attributes.Count;
      int otherCount = other.Attributes.Count;

      if( selfCount != otherCount )
      {
        return false;
      }

      // Attributes are compared by position, so the same values in a different order are not
      // equal.
      for( int i = 0; i < selfCount; i++ )
      {
        if( !this.Attributes[ i ].Equals( other.Attributes[ i ] ) )
        {
          return false;
        }
      }

      return true;
    }

    public enum SqlRepresentationType
    {
      /// <summary>
      /// Marked obsolete as an error, so any use fails to compile. The value 0 stays reserved so
      /// Insert and Update keep 1 and 2.
      /// </summary>
      [Obsolete( "This value will no longe be available in Topobase 2011.Please use either " +
      "Autodesk.Map.IM.Data.DAL.BulkInserter (recommended) or Autodesk.Map.IM.Data.DAL.Oracle" +
      ".SQLLoaderFiles. Do not write your own loader files.", true )]
      Loader = 0,
      Insert = 1,
      Update = 2
    }

    #endregion

    #region Data

    [NotNull]
    protected Attributes myAttributes;

    protected Table myTable;
    
    protected bool isGeometryRead;

    #endregion

  } // Row
}
