/*
 * Represents one domain, a named lookup table whose settings (ID, ACTIVE, CAPTION, READ_ONLY,
 * TABLE_DOES_NOT_EXIST, TABLE_NAME) are metadata attributes declared on the class. The properties
 * read and write those attributes through the base entry's getters and indexer. Every constructor
 * chains to the one taking only the connection, which gets from the DAL factory the IDomain that
 * does the database work of inserting values, creating and dropping. The domain's own rows are
 * reached lazily: Table opens a DBTable named after Name, and Entries builds a DomainEntries list
 * over that table and loads it on first access. Create strips the _TBD suffix from the name before
 * the domain is created in the database and adds it back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
  [DebuggerDisplay("ID: {ID}, Name: {Name}")]
  [Data.MetaData.Field("ID", typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Data.MetaData.Field("ACTIVE", typeof(Boolean))]
  [Data.MetaData.Field("CAPTION", typeof(String))]
  [Data.MetaData.Field("READ_ONLY", typeof(Boolean))]
  [Data.MetaData.Field("TABLE_DOES_NOT_EXIST", typeof(Boolean))]
  [Data.MetaData.Field("TABLE_NAME", typeof(String), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
  public class Domain : MetaDataEntry
  {
    #region Constants
    /// <summary>
    /// Upper bound on Name length, checked by Create and by Domains.InsertInDatabase before the
    /// suffix is stripped, so a trailing _TBD counts toward the 24 characters.
    /// </summary>
    public const int MAX_NAME_LENGTH = 24;

    public const string DefaultSuffix = "_TBD";
    #endregion

    #region Private Member
    private readonly TBConnection _tbConnection;
    private DBTable _table;
    private DomainEntries _entries;

		/// <summary>
		/// Database operations for this domain; created once per instance in the base constructor
		/// and used by InsertInto, Create and Drop.
		/// </summary>
		private readonly IDomain iDomain;
    #endregion

    #region Attributes
    internal const String ATTR_ID = "ID";
    internal const String ATTR_ACTIVE = "ACTIVE";
    internal const String ATTR_CAPTION = "CAPTION";
    internal const String ATTR_READ_ONLY = "READ_ONLY";
    internal const String ATTR_TABLE_DOES_NOT_EXIST = "TABLE_DOES_NOT_EXIST";
    internal const String ATTR_TABLE_NAME = "TABLE_NAME";
    #endregion

    #region Constructors
    /// <summary>
    /// Base constructor used by all the others; it sets no ID, name or caption, so ID reads as the
    /// getter's default of -1 until one is assigned.
    /// </summary>
    public Domain([NotNull] TBConnection tbConnection)
		{
			if(tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}

      _tbConnection = tbConnection;
			iDomain = DAL.Factory.GetInstance(_tbConnection).CreateDomain(_tbConnection, this);
		}

		public Domain([NotNull] TBConnection tbConnection, [NotNull] String name)
      : this(tbConnection, -1L, name, name)
		{
    }


    public Domain([NotNull] TBConnection tbConnection, [NotNull] String name, [NotNull] String caption)
      : this(tbConnection, -1L, name, caption)
		{
		}


    public Domain([NotNull] TBConnection tbConnection, Int64 id, [NotNull] String name)
      : this(tbConnection, id, name, name)
		{
		}


    public Domain([NotNull] TBConnection tbConnection, Int64 id, [NotNull] String name, [NotNull] String caption)
      :this(tbConnection)
    {
      // A null or empty name is rejected, and an empty caption falls back to the name, so new
      // Domain(conn, "PIPE", "") gets the caption "PIPE"; the domain starts active.
      if (String.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      if (caption.Length == 0)
      {
        caption = name;
      }

      // ID is declared read-only in the metadata, so it is written through SetReadOnlyValue rather
      // than the indexer; -1 marks a domain that has not been created in the database.
      SetReadOnlyValue(ATTR_ID, id);
      Name = name;
      Caption = caption;
      Active = true;
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets the unique identifier of this <see cref="Domain"/>.
    /// </summary>
    public Int64 ID
    {
      get
      {
        return GetValueType<Int64>(ATTR_ID, -1L);
      }

      internal set
      {
        SetReadOnlyValue(ATTR_ID, value);
      }
    }

    [NotNull]
    [AttributeValidationRule(Domains.TABLE_NAME, ATTR_TABLE_NAME)]
    [ValidationFactory(ValidationTarget.Domain)]
    public String Name
    {
      get
      {
        return GetObject<String>(ATTR_TABLE_NAME);
      }

      set
      {
        this[ATTR_TABLE_NAME] = value;
      }
    }


    [NotNull]
    [AttributeValidationRule(Domains.TABLE_NAME, ATTR_CAPTION)]
    public String Caption
    {
      get
      {
        return GetObject<String>(ATTR_CAPTION);
      }

      set
      {
        this[ATTR_CAPTION] = value;
      }
    }


    [AttributeValidationRule(Domains.TABLE_NAME, ATTR_ACTIVE)]
    public Boolean Active
    {
      get
      {
        return GetValueType<Boolean>(ATTR_ACTIVE, false);
      }

      set
      {
        this[ATTR_ACTIVE] = value;
      }
    }


    [NotNull]
    internal DBTable Table
    {
      get
      {
        // The table is built from Name on first access and then cached, so renaming the domain
        // later does not change which table this property returns.
        if (_table == null)
        {
          _table = new DBTable(_tbConnection, Name);
        }

        return _table;
      }
    }

    [NotNull]
    public DomainEntries Entries
    {
      get
      {
        // Loaded only on first access; later reads return the cached list, so call
        // LoadDomainEntries on it to pick up changes in the database.
        if (_entries == null)
        {
          _entries = new DomainEntries(_tbConnection, this);
          _entries.LoadDomainEntries();
        }

        return _entries;
      }
    }

    #endregion

    #region Public Methods
    public bool IsAllowedToBeDropped => !OwnedBy().Any();

    /// <summary>
    /// Yields at most one owner: an LRS ownership record when the connection has LRS definitions
    /// and Name exactly matches one of the two LRS behaviour domain names (ordinal, case-sensitive
    /// comparison). Any other domain yields nothing, which makes IsAllowedToBeDropped true.
    /// </summary>
    public IEnumerable<OwnedItemInfo> OwnedBy() 
    {
      if (_tbConnection.LrsDefinitions.Count != 0)
      {
        if (string.Equals(Name, "LRS_BEHAVIOR_TBD") || string.Equals(Name, "LRS_ORIENTATION_BEHAVIOR_TBD"))
          yield return new LrsOwnedDomainInfo(this);
      }
    }

    public bool InsertInto(object key, object value)
    {
      return iDomain.InsertInto(key, value);
    }

    /// <summary>
    /// Inserts each key/value pair through the IDomain in the hashtable's enumeration order, which
    /// Hashtable does not define.
    /// </summary>
    public bool InsertInto([NotNull] Hashtable hashTable)
    {
      if (hashTable == null)
      {
        throw new ArgumentNullException("hashTable");
      }

      IDictionaryEnumerator enumerator = hashTable.GetEnumerator();
      while (enumerator.MoveNext())
      {
        // Stops at the first failed pair and returns false; pairs inserted before it are not
        // undone here.
        if (!InsertInto(enumerator.Key, enumerator.Value))
        {
          return false;
        }
      }
      return true;
    }

    public Int64 GetNextFreeId() 
    { 
      return Convert.ToInt64(Table.GetNextKey()); 
    }

    [Obsolete("Use Domains.Add(Domain)")]
    internal Boolean Create()
    {
      // Validation uses the name as given, so "ABC DEF" or a 25-character name throws before the
      // database is touched.
      if (Name.Length > MAX_NAME_LENGTH || Name.IndexOf(' ') >= 0)
      {
        throw new InvalidDomainNameException(Name);
      }

      //Handle suffix
      Name = RemoveDefaultSuffix(Name);
    
      // The IDomain creates the domain from the suffix-free name and returns its ID; a returned -1
      // is treated as failure, and in that case Name is left without its suffix.
      SetReadOnlyValue(ATTR_ID, iDomain.Create());
      if (-1L == ID)
      {        
        return false;
      }

      // For example, "PIPE_TBD" is passed as "PIPE" during creation and reads "PIPE_TBD" again
      // here.
      Name = AddDefaultSuffix(Name);
      return true;
    }

    [Obsolete("Use Domains.Delete(Domain)")]
    public void Drop() => iDomain.Drop();
    #endregion

    #region Static Methods
    [NotNull]
    public static String AddDefaultSuffix([NotNull] String domainName)
    {
      if (domainName == null)
      {
        throw new ArgumentNullException("domainName");
      }

      // The check is ordinal and case-sensitive, so "pipe_tbd" becomes "pipe_tbd_TBD" while
      // "PIPE_TBD" is returned unchanged.
      if (!domainName.EndsWith(DefaultSuffix, StringComparison.Ordinal))
      {
        return domainName += DefaultSuffix;
      }

      return domainName;
    }

    [NotNull]
    public static String RemoveDefaultSuffix([NotNull] String domainName)
    {
      if (domainName == null)
      {
        throw new ArgumentNullException("domainName");
      }

      if (domainName.EndsWith(DefaultSuffix, StringComparison.Ordinal))
      {
        // Only the trailing occurrence is removed. For example, "A_TBD_B_TBD"
        // becomes "A_TBD_B".
        return domainName.Substring(0, domainName.Length - DefaultSuffix.Length);
      }

      return domainName;
    }
    #endregion
  }
}
