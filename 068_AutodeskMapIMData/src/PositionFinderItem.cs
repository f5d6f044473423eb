/*
 * Exposes one numbered statement slot of a PositionFinderEntry as an object of its own. Each
 * string property reads or writes a column of the entry, using the column name together with the
 * slot number. InputType maps the slot to one of four typed properties on the entry. Items hold no
 * data of their own, so every change lands directly in the shared entry. A nested validation
 * attribute checks a property value against the database attribute named after the column and
 * slot, which it reaches through the entry's connection.
 */
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Tools.Interface;
using System;

namespace Autodesk.Map.IM.Data
{
  public class PositionFinderItem
  {
    private PositionFinderEntry _entry;
    private int _index;

    /// <summary>
    /// The caller's index is zero-based and is stored plus one, so index 0 addresses slot 1 and the
    /// column suffix "_1".
    /// </summary>
    internal PositionFinderItem(PositionFinderEntry entry, int index)
    {
      this._entry = entry;
      this._index = index + 1;
    }

    [PositionFinderItem.PositionFinderItemValidation(ColumnName = "SELECT_STMT")]
    public string SelectStatement
    {
      get
      {
        return this._entry.GetProperty("SELECT_STMT", this._index);
      }
      set
      {
        this._entry.SetProperty("SELECT_STMT", this._index, value);
      }
    }

    [PositionFinderItem.PositionFinderItemValidation(ColumnName = "GEOM_STMT")]
    public string GeometryStatement
    {
      get
      {
        return this._entry.GetProperty("GEOM_STMT", this._index);
      }
      set
      {
        this._entry.SetProperty("GEOM_STMT", this._index, value);
      }
    }

    [PositionFinderItem.PositionFinderItemValidation(ColumnName = "NOTFOUND_MSG")]
    public string NotFoundMsg
    {
      get
      {
        return this._entry.GetProperty("NOTFOUND_MSG", this._index);
      }
      set
      {
        this._entry.SetProperty("NOTFOUND_MSG", this._index, value);
      }
    }

    [PositionFinderItem.PositionFinderItemValidation(ColumnName = "STMT_TITLE")]
    public string StatementTitle
    {
      get
      {
        return this._entry.GetProperty("STMT_TITLE", this._index);
      }
      set
      {
        this._entry.SetProperty("STMT_TITLE", this._index, value);
      }
    }

    [PositionFinderItem.PositionFinderItemValidation(ColumnName = "INPUT_COLUMN")]
    public string InputColumn
    {
      get
      {
        return this._entry.GetProperty("INPUT_COLUMN", this._index);
      }
      set
      {
        this._entry.SetProperty("INPUT_COLUMN", this._index, value);
      }
    }

    /// <summary>
    /// Only slots 1 to 4 have backing properties on the entry. For any other slot the getter
    /// returns ComboBox and the setter does nothing.
    /// </summary>
    public PositionFinderEntry.InputType InputType
    {
      get
      {
        switch (this._index)
        {
          case 1:
            return this._entry.InputType1;
          case 2:
            return this._entry.InputType2;
          case 3:
            return this._entry.InputType3;
          case 4:
            return this._entry.InputType4;
          default:
            return PositionFinderEntry.InputType.ComboBox;
        }
      }
      set
      {
        switch (this._index)
        {
          case 1:
            this._entry.InputType1 = value;
            break;
          case 2:
            this._entry.InputType2 = value;
            break;
          case 3:
            this._entry.InputType3 = value;
            break;
          case 4:
            this._entry.InputType4 = value;
            break;
        }
      }
    }

    public int Index => this._index;

    private class PositionFinderItemValidation : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
      public WeakReference TargetInstance { get; set; }

      public string ColumnName { get; set; }

      /// <summary>
      /// The target is read from the weak reference once, when the delegate is created, not each
      /// time it runs. When the delegate runs, that target must wrap a PositionFinderItem, or the
      /// delegate throws InvalidOperationException.
      /// </summary>
      protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(
        PropertyDescriptor propertyDescriptor,
        System.Resources.ResourceManager resourceManager)
      {
        object target = this.TargetInstance.Target;
        return (Action<object, CustomValidationEventArgs>) ((sender, e) =>
      {
        if (target == null || !(target is IWrapper<PositionFinderItem>))
          throw new InvalidOperationException();
        PositionFinderItem wrappedObject = (target as IWrapper<PositionFinderItem>).WrappedObject;
        string targetText = e.TargetValue as string;
        // The database attribute name joins the column and the slot: ColumnName "GEOM_STMT" on
        // slot 2 gives "GEOM_STMT_2". That attribute's own rules then decide validity and the
        // error message.
        Attribute attribute = wrappedObject._entry.Connection.PositionFinder.DBTable.Attributes.Get(this.ColumnName + "_" + wrappedObject._index.ToString());
        AttributeValidationResult validationResult = attribute.IsValid((object) targetText);
        e.IsValid = validationResult == AttributeValidationResult.Succeed;
        e.ErrorMessage = attribute.GetValidationErrorMessage(validationResult, true, true);
      });
      }
    }
  }
}
