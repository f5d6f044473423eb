using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects.Memento;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// Base of the schematics business objects: an object of a <see cref="BaseBOList{T}"/> that wraps
/// data access objects, records each property change as a memento so that <see cref="Reset"/> can
/// undo it, and is stored through its list when new and through <see cref="Update"/> otherwise.
/// </summary>
public abstract class BaseBO : IOriginator, INotifyPropertyChanged
{
	private readonly BaseBOList<BaseBO> boList;

	private readonly List<IncrementalMemento> mementos = new List<IncrementalMemento>();

	/// <summary>
	/// While true, property setters record no memento (the initial loads run with it set).
	/// </summary>
	protected bool isInitializing;

	protected BaseBO(BaseBOList<BaseBO> boList)
	{
		this.boList = boList;
	}

	/// <summary>
	/// The connection of the list this object belongs to.
	/// </summary>
	public TBConnection Connection => boList.Connection;

	/// <summary>
	/// True while the object is not stored yet; Save then adds it through its list.
	/// </summary>
	public bool New { get; set; }

	public int Version { get; set; }

	public event MementoCreatedEventHandler MementoCreated;

	public event MementoEventHandler UndoRequested;

	public event MementoEventHandler RedoRequested;

	public event MementoEventHandler ResetRequested;

	public event PropertyChangedEventHandler PropertyChanged;

	protected void FirePropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// Records a change of the named property before it is stored.
	/// </summary>
	protected void CreateMemento(string propertyName, object oldValue, object newValue)
	{
		if (isInitializing)
		{
			return;
		}
		IncrementalMemento memento = new IncrementalMemento(propertyName, oldValue, newValue);
		mementos.Add(memento);
		Version++;
		MementoCreated?.Invoke(this, memento);
	}

	/// <summary>
	/// Copies the current values into the data access objects before they are written.
	/// </summary>
	internal abstract void ResumeValues();

	/// <summary>
	/// Writes a stored object's changes to the database.
	/// </summary>
	protected abstract bool Update();

	/// <summary>
	/// Writes the object again after its stored form changed.
	/// </summary>
	internal virtual bool Migrate()
	{
		return Update();
	}

	/// <summary>
	/// Stores the object: a new one through its list, a stored one through Update. The recorded
	/// changes are dropped once it is stored.
	/// </summary>
	public bool Save()
	{
		ResumeValues();
		bool saved = New ? boList.Save(this) : Update();
		if (saved)
		{
			mementos.Clear();
			Version = 0;
		}
		return saved;
	}

	/// <summary>
	/// Deletes the object through its list.
	/// </summary>
	public bool Delete()
	{
		return boList.Delete(this);
	}

	/// <summary>
	/// Undoes every change recorded since the object was loaded or last saved, newest first.
	/// </summary>
	public void Reset()
	{
		if (ResetRequested != null && ResetRequested(this))
		{
			return;
		}
		lock (this)
		{
			isInitializing = true;
			try
			{
				for (int i = mementos.Count - 1; i >= 0; i--)
				{
					GetType().GetProperty(mementos[i].PropertyName).SetValue(this, mementos[i].OldValue, null);
				}
			}
			finally
			{
				isInitializing = false;
			}
		}
		mementos.Clear();
		Version = 0;
	}
}
