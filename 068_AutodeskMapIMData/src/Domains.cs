/*
 * Holds the collection of domains registered in the TB_DOMAIN table. The base list creates empty
 * Domain instances from the factory passed to it and calls the overrides here to insert, update
 * and delete. Each database override asks the DAL factory for a new IDomain bound to the entry.
 * Lookups by name append the default suffix before querying the TABLE_NAME index, so "PIPE" and
 * "PIPE_TBD" find the same domain.
 */
using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
  public class Domains : MetaDataList<Domain>
  {
    public const string TABLE_NAME = "TB_DOMAIN";

    private Table _table;
    private readonly TBConnection _tbConnection;

    public Domains([NotNull] TBConnection tbConnection)
      : base(() => new Domain(tbConnection))
    {
      if (tbConnection == null)
      {
        throw new ArgumentNullException("tbConnection");
      }

      _tbConnection = tbConnection;
      }

    [NotNull]
    protected override Table Table
    {
      get
      {
        if (_table == null)
        {
          _table = new DBTable(_tbConnection, TABLE_NAME);
        }

        return _table;
      }
    }

    protected override void InsertInDatabase(Domain entry)
    {
      // Same rule as Domain.Create: the name as given, suffix included, must fit in 24 characters
      // and contain no space.
      if (entry.Name.Length > Domain.MAX_NAME_LENGTH || entry.Name.IndexOf(' ') >= 0)
      {
        throw new InvalidDomainNameException(entry.Name);
      }

      //Handle suffix
      entry.Name = Domain.RemoveDefaultSuffix(entry.Name);

      IDomain iDomain = Factory.GetInstance(_tbConnection).CreateDomain(_tbConnection, entry);
      // Create runs with the suffix-free name, and the ID it returns is stored through the
      // internal setter.
      entry.ID = iDomain.Create();

      entry.Name = Domain.AddDefaultSuffix(entry.Name);
    }

    protected override void UpdateInDatabase(Domain entry)
    {
      IDomain iDomain = Factory.GetInstance(_tbConnection).CreateDomain(_tbConnection, entry);
      iDomain.Update();
    }

    protected override void DeleteFromDatabase(Domain entry)
    {
      IDomain iDomain = Factory.GetInstance(_tbConnection).CreateDomain(_tbConnection, entry);
      iDomain.Drop();
    }

    public Boolean Contains(String dtName)
    {
      return Contains(this[dtName]);
    }

    public Domain Add(String dtName, String dtCaption)
    {
      Domain dom = new Domain(_tbConnection, dtName, dtCaption);
      Add(dom);

      // Returns the domain found again by its suffixed name after adding.
      return this[dtName];
    }

    public Domain this[String dtName]
    {
      get
      {
        String modifiedName = Domain.AddDefaultSuffix(dtName);

        Domain domain;
        // Returns null when no domain has that name.
        TryGetWithIndex(Domain.ATTR_TABLE_NAME, modifiedName, out domain);
        return domain;
      }
    }

    public Domain this[Int32 index]
    {
      get
      {
        Domain result;
        TryGetItemByIndex(index, out result);
        return result;
      }
    }

    public Domain this[Int64 id]
    {
      get
      {
        Domain result;
        TryGetWithIndex(Domain.ATTR_ID, id, out result);
        return result;
      }
    }

    [NotNull]
    public Domain Get([NotNull] String name)
    {
      Domain domain = this[name];
      if(domain != null)
      {
        return domain;
      }

      throw new DomainNotFoundException(name);
    }

    public void Remove(String dtName)
    {
      Remove(this[dtName]);
    }
  }
}
