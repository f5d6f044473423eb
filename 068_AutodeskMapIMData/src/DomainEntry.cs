/*
 * Wraps one row of a domain's table and exposes its columns as typed properties. Database nulls
 * read as null strings, DateTime.MinValue or -1, and those values turn back into database nulls on
 * write. Setters change only the row in memory: Update writes it through the domain's table when
 * any attribute is flagged modified, and Reset replaces it with a copy read again by ID. A new
 * entry gets a row created by the table, either with the table's next key or with an ID the caller
 * reserves, and DomainEntries.Insert passes that row to the table's InsertRow. Each property's
 * validation rule names one of the private Check methods, and all of them delegate to
 * ValidateAttributeValue.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
  [DebuggerDisplay("ID: {ID}, Value: {Value}, ShortValue: {ShortValue}, Priority: {Priority}, Active: {Active}, Created: {DateOfCreation}")]
  public class DomainEntry : IComparable, IComparable<DomainEntry>
  {
    [NotNull]
    private readonly Domain _domain;
    private Row _row;

    #region constructor
    // internally used to create already existing DomainEntries
    internal DomainEntry([NotNull] Domain domain, [NotNull] Row row)
    {
      if (domain == null)
      {
        throw new ArgumentNullException("domain");
      }

      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      _domain = domain;
      _row = row;
    }

    /// <summary>
    /// Asks the domain's table for its next key and converts it to Int64 before delegating to the
    /// constructor that takes an ID.
    /// </summary>
    public DomainEntry([NotNull] Domain domain, [CanBeNull] String val, [CanBeNull] String commentary, Boolean active)
      : this(domain, Convert.ToInt64(domain.Table.GetNextKey()), val, commentary, active)
    {
    }

    //This Constructor is used to reserved IDs
    public DomainEntry([NotNull] Domain domain, Int64 id, [CanBeNull] String val, [CanBeNull] String commentary, Boolean active)
    {
      if (domain == null)
      {
        throw new ArgumentNullException("domain");
      }

      _domain = domain;
      // The table builds the row with the given ID; it is written to the database when
      // DomainEntries.Insert passes it to InsertRow.
      _row = _domain.Table.CreateRow(id);
      Value = val;
      Commentary = commentary;
      Active = active;
    }
    #endregion

    public Int64 ID
    {
      get
      {
        return _row.Attributes.Get("ID").ValueLong;
      }
    }

    [NotNull]
    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckValueStatus")]
    public String Value
    {
      get
      {
        return _row.Attributes.Get("VALUE").ValueString;
      }

      set
      {
        _row.Attributes.Get("VALUE").Value = value;
      }
    }

    [CanBeNull]
    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckShortValueStatus")]
    public String ShortValue
    {
      get
      {
        // A database null reads as null.
        if (_row.Attributes.IsDBNull("SHORT_VALUE"))
        {
          return null;
        }

        return _row.Attributes.Get("SHORT_VALUE").ValueString;
      }

      set
      {
        _row.Attributes.Get("SHORT_VALUE").Value = value;
      }
    }

    [CanBeNull]
    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckCommentaryStatus")]
    public String Commentary
    {
      get
      {
        if (_row.Attributes.IsDBNull("COMMENTARY"))
        {
          return null;
        }

        return _row.Attributes.Get("COMMENTARY").ValueString;
      }

      set
      {
        _row.Attributes.Get("COMMENTARY").Value = value;
      }
    }

    [CanBeNull]
    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckDesignerStatus")]
    public String Designer
    {
      get
      {
        return _row.Attributes.IsDBNull("DESIGNER") ? null : _row.Attributes.Get("DESIGNER").ValueString;
      }

      set
      {
        _row.Attributes.Get("DESIGNER").Value = value;
      }
    }

    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckDateOfCreationStatus")]
    public DateTime DateOfCreation
    {
      get
      {
        Attribute attribute = _row.Attributes["DATE_OF_CREATION"];
        if (attribute.IsDBNull)
        {
          // A database null reads as DateTime.MinValue, and the setter maps MinValue back to a
          // database null, so the two round-trip.
          return DateTime.MinValue;
        }
        return attribute.ValueDateTime;
      }

      set
      {
        Attribute attribute = _row.Attributes["DATE_OF_CREATION"];
        if (value == DateTime.MinValue)
        {
          attribute.Value = DBNull.Value;
        }
        else
        {
          attribute.Value = value;
        }
      }
    }

    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckPriorityStatus")]
    public Int64 Priority
    {
      get
      {
        Attribute attribute = _row.Attributes["PRIORITY"];
        if (attribute.IsDBNull)
        {
          // A missing priority reads as -1.
          return -1L;
        }
        return attribute.ValueLong;
      }

      set
      {
        Attribute attribute = _row.Attributes["PRIORITY"];
        // Any negative value clears the column, so setting -5 reads back as -1.
        if (value < 0L)
        {
          attribute.Value = DBNull.Value;
        }
        else
        {
          attribute.Value = value;
        }
      }
    }

    [CustomValidationRule("Autodesk.Map.IM.Data.DomainEntry, Autodesk.Map.IM.Data", "CheckActiveStatus")]
    public Boolean Active
    {
      get
      {
        return _row.Attributes.Get("ACTIVE").ValueBool;
      }

      set
      {
        _row.Attributes.Get("ACTIVE").Value = value;
      }
    }

    internal Row Row
    {
      get
      {
        return _row;
      }
    }

    public Boolean Modified
    {
      get
      {
        // True as soon as any attribute of the row is flagged modified.
        foreach (Attribute attribute in _row.Attributes)
        {
          if (attribute.Modified)
          {
            return true;
          }
        }
        return false;
      }

      set
      {
        // Sets the flag on every attribute; Update uses this to mark the row as saved.
        foreach (Attribute attribute in _row.Attributes)
        {
          attribute.Modified = value;
        }
      }
    }


    public Boolean Update()
    {
      // Nothing has changed, so the database is not contacted and the call counts as a success.
      if (Modified == false)
      {
        return true;
      }

      // The table may return a different row object through ref; flags are cleared only after a
      // successful write, so a failed update keeps its changes marked.
      if (_domain.Table.UpdateRow(ref _row))
      {
        Modified = false;
        return true;
      }
      return false;
    }

    public void Reset()
    {
      // Discards unsaved changes by reading the row with this entry's ID from the table again.
      Reset(_domain.Table.GetRow(ID));
    }

    internal void Reset(Row row)
    {
      // Used by DomainEntries.Insert to adopt the row returned by the database.
      _row = row;
    }

    public override String ToString()
    {
      // An entry prints as its value.
      return Value;
    }

    public Int32 CompareTo(Object obj)
    {
      return CompareTo(obj as DomainEntry);
    }

    public Int32 CompareTo(DomainEntry other)
    {
      if (other == null)
      {
        // Any entry sorts before null.
        return -1;
      }
      // Equal priorities, including two missing ones, fall back to an invariant-culture comparison
      // of the values.
      if (Priority == other.Priority)
      {
        return String.Compare(Value, other.Value, StringComparison.InvariantCulture);
      }
      // An entry without a priority (-1) sorts after one that has a priority.
      if (Priority == -1L)
      {
        return 1;
      }
      if (other.Priority == -1L)
      {
        return -1;
      }
      // Otherwise the priority difference decides, e.g. 2 against 5 gives -3, so priority 2 comes
      // first.
      return (Int32)(Priority - other.Priority);
    }

    /// <summary>
    /// Each Check method is found by the name given in its property's CustomValidationRule string,
    /// so renaming a method breaks that rule.
    /// </summary>
    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckValueStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "VALUE");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckShortValueStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "SHORT_VALUE");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckCommentaryStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "COMMENTARY");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckDesignerStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "DESIGNER");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckDateOfCreationStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "DATE_OF_CREATION");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckPriorityStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "PRIORITY");
    }

    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private static void CheckActiveStatus(object sender, CustomValidationEventArgs e)
    {
      ValidateAttributeValue(e, "ACTIVE");
    }

    /// <summary>
    /// An entry counts as valid when IsValid returns the default result. The
    /// error message is always set, even when the entry is valid.
    /// </summary>
    private static void ValidateAttributeValue(CustomValidationEventArgs e, String attributeName)
    {
      // Throws when the validation target is not a DomainEntry.
      DomainEntry domainEntry = e.TargetValue as DomainEntry;
      if (domainEntry == null)
      {
        throw new ArgumentException("TargetValue is null.", "e");
      }
      // Reads the target's private row directly, which this static handler can do because it
      // belongs to the same class.
      Attribute attribute = domainEntry._row.Attributes.Get(attributeName);

      AttributeValidationResult validationResult = attribute.IsValid();
      e.IsValid = validationResult == default(AttributeValidationResult);
      e.ErrorMessage = Extensions.GetValidationErrorMessage(attribute, validationResult, true, true);
    }
  }
}
