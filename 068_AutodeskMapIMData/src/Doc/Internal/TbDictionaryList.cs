using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Internal
{
  /// <summary>
  /// Class to encapsulate a List of <see cref="TbDictionary"/> objects.
  /// </summary>
  /// <seealso cref="MetaDataList{TbDictionary}" />
  internal class TbDictionaryList : MetaDataList<TbDictionary>
  {
    internal const string TABLE_NAME = "TB_DICTIONARY";

    private DBTable table;

    /// <summary>
    /// Initializes a new instance of the <see cref="TbDictionaryList"/> class.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <exception cref="System.ArgumentNullException"> if <paramref name="connection"/> is <c>null</c>.</exception>
    internal TbDictionaryList(TBConnection connection)
        : base(() =>
               {
                 // Every loaded row starts as an empty entry that is filled from the table.
                 return new TbDictionary();
               })
    {
      // The connection is only used to open the table. It is not stored.
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }
      table = new DBTable(connection, TABLE_NAME);
    }

    /// <summary>
    /// Gets the <see cref="Table"/> target entry of the IDataPresenter.
    /// </summary>
    /// <value>The <see cref="Table"/> target entry of the IDataPresenter.</value>
    protected override Table Table
    {
      get
      {
        return table;
      }
    }

    /// <summary>
    /// Gets the <see cref="TbDictionary"/> with the specified index.
    /// </summary>
    /// <value><see cref="TbDictionary"/> stored at the specified <paramref name="index" /> in the List.</value>
    /// <param name="index">The index.</param>
    internal TbDictionary this[int index]
    {
      [DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }

    /// <summary>
    /// Gets the <see cref="TbDictionary"/> with the specified Feature Class id.
    /// </summary>
    /// <value><see cref="TbDictionary"/> stored at the specified <paramref name="fClassId" /> in the List.</value>
    /// <param name="fClassId">The id that specifies all dictionary entries to retrieve.</param>
    internal TbDictionary this[long fClassId]
    {
      get
      {
        // This lookup uses the unique F_CLASS_ID index and returns null when the id is absent.
        if (TryGetWithIndex("F_CLASS_ID", fClassId, out TbDictionary tbDictionary))
        {
          return tbDictionary;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the <see cref="TbDictionary"/> with the specified Feature Class name.
    /// </summary>
    /// <value><see cref="TbDictionary"/> stored at the specified <paramref name="name" /> in the List.</value>
    /// <param name="name">The Feature Class name that specifies all dictionary entries to retrieve.</param>
    [CanBeNull]
    [DelegationMethod]
    internal TbDictionary this[[NotNull] string name]
    {
      get
      {
        // The name index normalizes keys to invariant-culture uppercase, so lookups ignore case.
        if (TryGetWithIndex("F_CLASS_NAME", name, out TbDictionary tbDictionary))
        {
          return tbDictionary;
        }
        return null;
      }
    }

    /// <summary>
    /// Finds the children entries of the specified parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <returns>List of children entries.</returns>
    internal ICollection<TbDictionary> FindChildEntries(TbDictionary parent)
    {
      // A null parent looks up entries whose PARENT_F_CLASS_ID is null, which are the top-level
      // entries. The cast to object lets both branches share one type.
      if (TryGetWithIndex("PARENT_F_CLASS_ID", parent == null ? null : (object) parent.ID, out ICollection<TbDictionary> tbDictionarys))
      {
        return tbDictionarys;
      }

      // Callers get an empty array rather than null when nothing matches.
      return new TbDictionary[0];
    }

    /// <summary>
    /// Finds the children entries of the specified topic.
    /// </summary>
    /// <param name="topic">The topic.</param>
    /// <returns>List of children entries.</returns>
    internal ICollection<TbDictionary> FindChildEntries(Topic topic)
    {
      // A null topic looks up entries with no TOPIC_ID.
      if (TryGetWithIndex("TOPIC_ID", topic == null ? null : (object) topic.ID, out ICollection<TbDictionary> tbDictionarys))
      {
        return tbDictionarys;
      }

      return new TbDictionary[0];
    }

    /// <summary>
    /// Finds the entries with a related model,.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <returns>List of entries related to the model.</returns>
    internal ICollection<TbDictionary> FindEntriesWithModel(TbDictionary model)
    {
      // The model must not be null, because its ID is read directly.
      if (TryGetWithIndex("MODEL_F_CLASS_ID", model.ID, out ICollection<TbDictionary> tbDictionarys))
      {
        return tbDictionarys;
      }

      return new TbDictionary[0];
    }
  }
}
