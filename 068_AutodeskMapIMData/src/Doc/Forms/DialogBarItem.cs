using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Table = Autodesk.Map.IM.Data.DAL.Queries.QTable;
using Column = Autodesk.Map.IM.Data.DAL.Queries.QField;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using System.Diagnostics;
namespace Autodesk.Map.IM.Data.Doc.Forms
{
  /// <summary>
  /// Represents a Dialog Bar item in Doc.Forms
  /// </summary>
  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_PICTUREFILE, typeof(string))]
  [Field(ATTR_PARENT_NAME, typeof(string))]
  [Field(ATTR_CAPTION, typeof(string))]
  [Field(ATTR_NAME, typeof(string))]
  public class DialogBarItem : MetaDataEntry, IEquatable<DialogBarItem>
  {
    public const string ATTR_PICTUREFILE = "PICTUREFILE";
    public const string ATTR_PARENT_NAME = "PARENT_NAME";
    public const string ATTR_CAPTION = "CAPTION";
    public const string ATTR_NAME = "NAME";
    public const string ATTR_ID = "ID";

    public DialogBarItem() { }
    /// <summary>
    /// Gets the ID of Bar item
    /// </summary>
    public string ID
    {
      get
      {
        // Returns null when the ID has not been set.
        return this.GetObject<string>(ATTR_ID);
      }
    }
    /// <summary>
    /// Gets the Picture file associated with the Bar item
    /// </summary>
    [AttributeValidationRule("TB_GN_DIALOG_BAR_ITEM", DialogBarItem.ATTR_PICTUREFILE)]
    public string PictureFile
    {
      get
      {
        return this.GetObject<string>(ATTR_PICTUREFILE);
      }
      set
      {
        this[ATTR_PICTUREFILE] = value;
      }
    }
    /// <summary>
    /// Gets the Parent associated with the Bar item
    /// </summary>
    [AttributeValidationRule("TB_GN_DIALOG_BAR_ITEM", DialogBarItem.ATTR_PARENT_NAME)]
    public string ParentName
    {
      get
      {
        return this.GetObject<string>(ATTR_PARENT_NAME);
      }
      set
      {
        this[ATTR_PARENT_NAME] = value;
      }
    }
    /// <summary>
    /// Gets the caption associated with the Bar item
    /// </summary>
    [AttributeValidationRule("TB_GN_DIALOG_BAR_ITEM", DialogBarItem.ATTR_CAPTION)]
    public string Caption
    {
      get
      {
        return this.GetObject<string>(ATTR_CAPTION);
      }
      set
      {
        this[ATTR_CAPTION] = value;
      }
    }
    /// <summary>
    /// Gets the name associated with the Bar item
    /// </summary>
    [AttributeValidationRule("TB_GN_DIALOG_BAR_ITEM", DialogBarItem.ATTR_NAME)]
    public string Name
    {
      get
      {
        return this.GetObject<string>(ATTR_NAME);
      }
      set
      {
        this[ATTR_NAME] = value;
      }
    }

    public bool Equals(DialogBarItem other)
    {
      if (other == null)
        return false;
      // IDs are compared as case-sensitive strings.
      string s1 = this.GetObject<string>(ATTR_ID);
      string s2 = other.GetObject<string>(ATTR_ID);

      // When either ID is null, equality falls back to reference identity, so an item without an
      // ID equals only itself.
      if ((s1 != null) && (s2 != null))
        return s1.Equals(s2);
      else
        return this == other;
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogBarItem);
    }

    public override int GetHashCode()
    {
      // The hash comes from the string ID; an item without an ID hashes by reference identity.
      string id = this.ID;
      return id != null ? id.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

  }

}
