using System;
using System.Collections.ObjectModel;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// A list of business objects loaded from a connection. Setting the connection loads the list
/// through <see cref="Initialize"/>; outside of loading, adding an object saves it and removing
/// one deletes it, through <see cref="Save"/> and <see cref="Delete"/>, which put it into or take
/// it out of the list themselves (with <see cref="Initializing"/> set).
/// </summary>
public abstract class BaseBOList<T> : Collection<T> where T : BaseBO
{
	private TBConnection connection;

	protected BaseBOList()
	{
	}

	protected BaseBOList(TBConnection connection)
	{
		Connection = connection;
	}

	public TBConnection Connection
	{
		get { return connection; }
		protected set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			connection = value;
			lock (this)
			{
				Initializing = true;
				try
				{
					Clear();
					Initialize();
				}
				finally
				{
					Initializing = false;
				}
			}
		}
	}

	/// <summary>
	/// True while the list changes itself, so that adding or removing neither saves nor deletes.
	/// </summary>
	protected internal bool Initializing { get; set; }

	protected internal abstract void Initialize();

	public abstract T CreateBO();

	protected internal abstract bool Save(T bo);

	protected internal abstract bool Delete(T bo);

	protected override void InsertItem(int index, T item)
	{
		if (Initializing)
		{
			base.InsertItem(index, item);
			return;
		}
		item.ResumeValues();
		Save(item);
	}

	protected override void RemoveItem(int index)
	{
		if (Initializing)
		{
			base.RemoveItem(index);
			return;
		}
		Delete(this[index]);
	}
}
