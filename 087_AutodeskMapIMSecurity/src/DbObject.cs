namespace Autodesk.Map.IM.Security
{
	/// <summary>
	/// Description of a database object (table, view, package etc)
	/// </summary>
	public class DbObject
	{
		private Privileges _Privileges;
		private DbObjects _UserPrivileges;
		private string _Name ;
    private DbObjectType _ObjectType;
		private SynonymDefinition _SynonymDefinition;

    /// <summary>
    /// synonymDefinition is null for every object that is not a synonym.
    /// </summary>
    internal DbObject(DbObjects userPrivileges, string name, DbObjectType objectType, SynonymDefinition synonymDefinition)
		{
			this._Name = name;
      this._ObjectType = objectType;
			this._UserPrivileges = userPrivileges;
			this._Privileges = new Privileges(this);
      this._SynonymDefinition = synonymDefinition;
    }

		/// <summary>
		/// Return <see cref="Privileges" /> for this object
		/// </summary>
		public Privileges Privileges
		{
			get {	return this._Privileges; }
		}

		internal DbObjects GetUserPrivileges()
		{
			return _UserPrivileges ;
		}

		/// <summary>
		/// Return name for database object
		/// </summary>
		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// Return string representation for <see cref="DbObject" />
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

    /// <summary>
    /// Return database object type
    /// </summary>
    public DbObjectType ObjectType
    {
      get { return _ObjectType; }
    }


		/// <summary>
		/// Return <see langword="true" /> if this database object is a synonym
		/// </summary>
		public bool IsSynonym
		{
			get { return _SynonymDefinition != null; }
		}
		/// <summary>
		/// Return <see cref="SynonymDefinition" /> if <see cref="DbObject" /> is a synonym
		/// </summary>
		public SynonymDefinition SynonymDefinition
		{
			get { return _SynonymDefinition; }
		}
  
  }
}
