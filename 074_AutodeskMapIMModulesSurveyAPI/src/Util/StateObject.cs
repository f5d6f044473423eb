using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
  ///<summary>
  /// Represents a validationbase object which contains state knowledge.
  ///</summary>
  public abstract class StateObject : ValidationBaseNotify
  {
    /// <summary>
    /// Changed, Deleted and New are all derived from this single field, so there are no separate
    /// flags that could drift out of step with it.
    /// </summary>
    State state;

    ///<summary>
    ///Initializes a state object to state persistent.
    ///</summary>
    protected StateObject()
    {
      state = State.Persistent;
    }

    /// <summary>
    /// Initializes a state object to the specified state.
    /// </summary>
    /// <param name="state"></param>
    protected StateObject(State state)
    {
      // This sets the field directly, so StateChanged is not raised for the initial state.
      this.state = state;
    }

    /// <summary>
    /// Gets a value indicating whether the object or one of its properties has been changed.
    /// </summary>
    public virtual bool Changed
    {
      get
      {
        return state == State.New ||
               state == State.NewModified ||
               state == State.NewDeleted ||
               state == State.PersistentModified ||
               state == State.PersistentDeleted;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the object has been deleted.
    /// </summary>
    public virtual bool Deleted
    {
      get
      {
        return state == State.NewDeleted || state == State.PersistentDeleted || state == State.Deleted;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the object is new.
    /// </summary>
    public virtual bool New
    {
      get
        {
          return state == State.New || state == State.NewModified || state == State.NewDeleted;
        }
    }

    ///<summary>
    /// Gets or sets the state of the file object.
    ///</summary>
    public State State
    {
      get
      {
        return state;
      }
      internal set
      {
        state = value;
        // Every transition through the setter raises StateChanged, including the reset to
        // Persistent after Save.
        StateChanged();
      }
    }

    ///<summary>
    /// Sets the state of the object to modified.
    ///</summary>
    public virtual void SetModified()
    {
      // Modifying an object that is already modified leaves it alone. Modifying any deleted state
      // throws, so an edit can never bring a deleted object back.
      switch (State)
      {
        case State.New:
          State = State.NewModified;
          break;
        case State.NewDeleted:
          throw new InvalidStateOperationException(Resources.ExceptionTextObjectInStateNewDeletedCouldNotBeSetModified);

        case State.Persistent:
          State = State.PersistentModified;
          break;
        case State.PersistentDeleted:
          throw new InvalidStateOperationException(Resources.ExceptionTextObjectInStatePersistentDeletedCouldNotBeSetModified);

        case State.Deleted:
          throw new InvalidStateOperationException(Resources.ExceptionTextObjectInStateDeletedCouldNotBeSetModified);
        case State.NewModified:
        case State.PersistentModified:
          break;
      }
    }

    ///<summary>
    /// Sets the state of the object to deleted.
    ///</summary>
    public virtual void SetDeleted()
    {
      // Deleting a new object leads to NewDeleted, which Save ignores, so a row that was never
      // inserted is never sent to the database. Only Deleted, meaning already removed from the
      // database, refuses another delete.
      switch (State)
      {
        case State.New:
          State = State.NewDeleted;
          break;
        case State.NewModified:
          State = State.NewDeleted;
          break;

        case State.Persistent:
          State = State.PersistentDeleted;
          break;
        case State.PersistentModified:
          State = State.PersistentDeleted;
          break;

        case State.Deleted:
          throw new InvalidStateOperationException(Resources.ExceptionTextObjectInStateDeletedCouldNotBeSetDeleted);

        case State.NewDeleted: break;
        case State.PersistentDeleted: break;
      }
    }

    ///<summary>
    /// Saves the object, the saving depends on the objects state.
    ///</summary>
    public virtual void Save()
    {
      // The state changes only after the database call returns. If the call throws, the object
      // keeps its old state and a later Save retries it. Persistent, NewDeleted and Deleted do
      // nothing.
      switch (state)
      {
        case State.New:
          InsertObject();
          State = State.Persistent;
          break;
        case State.NewModified:
          InsertObject();
          State = State.Persistent;
          break;
        case State.PersistentModified:
          UpdateObject();
          State = State.Persistent;
          break;
        case State.PersistentDeleted:
          DeleteObject();
          State = State.Deleted;
          break;
      }
    }

    ///<summary>
    /// Throws a NotSupportedException.
    ///</summary>
    public virtual void Reset()
    {
      throw new NotSupportedException("This method is not supported on this object.");
    }

    /// <summary>
    /// Sets the IsModified flag to true then calls the base implementation.
    /// </summary>
    /// <param name="propertyName">An empty string will prompt display of ErrorMessage as a Form-level error.</param>
    protected override void NotifyAndValidate(string propertyName)
    {
      // Every property notification marks the object modified. On a deleted object this throws
      // before validation runs.
      SetModified();
      base.NotifyAndValidate(propertyName);
    }

    /// <summary>
    /// Sets the state of the object to the given state.
    /// </summary>
    /// <param name="state"></param>
    protected void SetInitialState(State state)
    {
      // This is the same as the state constructor: no StateChanged. It is meant for loading, where
      // no change event is wanted.
      this.state = state;
    }

    ///<summary>
    /// Implements the logic to run after the object has changed.
    ///</summary>
    protected virtual void StateChanged()
    {
    }

    ///<summary>
    /// Implements the logic to update the object in the database.
    ///</summary>
    protected virtual void Update()
    {
    }

    ///<summary>
    /// Implements the logic to delete the object from the database.
    ///</summary>
    protected virtual void Delete()
    {
    }

    ///<summary>
    /// Implements the logic to insert the object in the database.
    ///</summary>
    protected virtual void Insert()
    {
    }

    void UpdateObject()
    {
      try
      {
        Update();
      }
      catch (IndustryModelException ex)
      {
        string message;
        // Only database errors recognised as feature data errors are wrapped, together with the
        // row's table info. Any other IndustryModelException is rethrown unchanged with its stack
        // intact.
        if (SurveyExceptionUtil.IsFeatureDataException(ex, out message))
        {
          throw new UpdateFeatureDataException(RowTableInfo(), ex);
        }
        throw;
      }
    }

    private void DeleteObject()
    {
      try
      {
        Delete();
      }
      catch (IndustryModelException ex)
      {
        string message;
        if (SurveyExceptionUtil.IsFeatureDataException(ex, out message))
        {
          throw new DeleteFeatureDataException(RowTableInfo(), ex);
        }
        throw;
      }
    }

    private void InsertObject()
    {
      try
      {
        Insert();
      }
      catch (IndustryModelException ex)
      {
        string message;
        if (SurveyExceptionUtil.IsFeatureDataException(ex, out message))
        {
          throw new InsertFeatureDataException(RowTableInfo(), ex);
        }
        throw;
      }
    }

    ///<summary>
    /// Gets additional RowTable info to be attached to errors
    ///</summary>
    protected virtual string RowTableInfo()
    {
      return string.Empty;
    }
  }

  ///<summary>
  /// Represents an InvalidStateOperationException.
  ///</summary>
  public class InvalidStateOperationException : Exceptions.SurveyException
  {
    internal InvalidStateOperationException(string message) : base(message)
    {
    }
  }
}
