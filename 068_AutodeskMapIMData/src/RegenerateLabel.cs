/*
 * Represents one row of TB_REGENERATE_LABEL, which ties a feature class and a label definition to
 * a select statement whose first column yields IDs for a given feature. The comma-separated
 * attribute list is kept in two forms: the stored string and a cached set of names. SetAttribute,
 * UnSetAttribute and the Attributes setter each rewrite the string from the set. GetLabelList is
 * the entry point: it checks Active and the feature class, in one overload also checks whether a
 * watched attribute was modified, and then runs SelectFeatures against the connection.
 */
using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.Data
{
  [Field("ID", typeof(long), HasIndex=true, IndexIsUnique=true, IsReadOnly=true)]
  [Field("F_CLASS_ID", typeof(long), HasIndex=true, IndexIsUnique=false)]
  [Field("LABEL_DEF_ID", typeof(long))]
  [Field("SELECT_STATEMENT", typeof(string))]
  [Field("ATTRIBUTE_LIST", typeof(string))]
  [Field("ACTIVE", typeof(bool))]
  public class RegenerateLabel : MetaDataEntry
  {
    internal const string ATTR_ID = "ID";
    internal const string ATTR_F_CLASS_ID = "F_CLASS_ID";
    internal const string ATTR_LABEL_DEF_ID = "LABEL_DEF_ID";
    internal const string ATTR_SELECT_STATEMENT = "SELECT_STATEMENT";
    internal const string ATTR_ATTRIBUTE_LIST = "ATTRIBUTE_LIST";
    internal const string ATTR_ACTIVE = "ACTIVE";
    private HashSet _attributeSet;
    private TBConnection tbConnection;
    /// <summary>
    /// Int64.MinValue marks the parent feature class as not yet resolved. A resolved value of zero
    /// or less means there is none.
    /// </summary>
    private long _labelParentFcId = Int64.MinValue;

    internal RegenerateLabel(TBConnection connection)
    {
      this.tbConnection = connection;
    }

    internal RegenerateLabel(TBConnection connection, long featureClassID)
      : this(connection)
    {
      this.FClassID = featureClassID;
    }

    /// <summary>
    /// FClassID must be set before Attributes, because the Attributes setter rebuilds the set from
    /// the feature class with that ID.
    /// </summary>
    internal RegenerateLabel(TBConnection connection, long featureClassID, long labelDefID, string selectStatement, string attributes, bool active)
      : this(connection)
    {
      this.FClassID = featureClassID;
      this.LabelDefID = labelDefID;
      this.SelectStatement = selectStatement;
      this.Attributes = attributes;
      this.Active = active;
    }

    public long ID
    {
      get
      {
        return this.GetValueType<long>(ATTR_ID, -1L);
      }
    }

    [AttributeValidationRule("TB_REGENERATE_LABEL", "F_CLASS_ID")]
    public long FClassID
    {
      get
      {
        return this.GetValueType<long>(ATTR_F_CLASS_ID, -1L);
      }
      set
      {
        this[ATTR_F_CLASS_ID] = (object) value;
      }
    }

    [AttributeValidationRule("TB_REGENERATE_LABEL", "LABEL_DEF_ID")]
    public long LabelDefID
    {
      get
      {
        return this.GetValueType<long>(ATTR_LABEL_DEF_ID, -1L);
      }
      set
      {
        this[ATTR_LABEL_DEF_ID] = (object) value;
        // Clears the cached parent feature class, so LabelParentFc resolves it again for the new
        // definition.
        this._labelParentFcId = Int64.MinValue;
      }
    }

    public FeatureClass LabelParentFc
    {
      get
      {
        if (this._labelParentFcId != Int64.MinValue)
        {
          if (this._labelParentFcId <= 0L)
            return null;
          return (FeatureClass) this.tbConnection.FeatureClasses[this._labelParentFcId];
        }
        // The first resolution walks from the label definition to its label and then to the
        // label's parent feature class, and caches that class's ID. A LabelDefID of -1 is cached
        // as -1, so later reads return null without any lookup.
        long labelDefID = this.LabelDefID;
        if (labelDefID == -1L)
        {
          this._labelParentFcId = -1L;
          return null;
        }
        LabelDef labelDef = (LabelDef) this.tbConnection.LabelDefs[labelDefID];
        Label label = (Label) this.tbConnection.Labels[labelDef.LabelID];
        FeatureClass parentFeatureClass = label.ParentFeatureClass;
        this._labelParentFcId = parentFeatureClass.ID;
        return parentFeatureClass;
      }
    }

    [AttributeValidationRule("TB_REGENERATE_LABEL", "SELECT_STATEMENT")]
    public string SelectStatement
    {
      get
      {
        return this.GetObject<string>(ATTR_SELECT_STATEMENT);
      }
      set
      {
        this[ATTR_SELECT_STATEMENT] = (object) value;
      }
    }

    [AttributeValidationRule("TB_REGENERATE_LABEL", "ATTRIBUTE_LIST")]
    public string Attributes
    {
      get
      {
        return this.GetObject<string>(ATTR_ATTRIBUTE_LIST, String.Empty);
      }
      // Stores the raw text, then drops and rebuilds the set, which writes the text back in
      // normalized form. For example, "name, foo" on a class with a NAME attribute but no FOO
      // becomes "NAME". An empty value becomes the list of every attribute name of the class.
      set
      {
        this[ATTR_ATTRIBUTE_LIST] = (object) value;
        this._attributeSet = (HashSet) null;
        this.RebuildAttributesFromSet();
      }
    }

    private HashSet AttributesSet
    {
      get
      {
        if (this._attributeSet == null)
          this._attributeSet = this.BuildAttributeSet();
        return this._attributeSet;
      }
    }

    [AttributeValidationRule("TB_REGENERATE_LABEL", "ACTIVE")]
    public bool Active
    {
      get
      {
        return this.GetValueType<bool>(ATTR_ACTIVE, false);
      }
      set
      {
        this[ATTR_ACTIVE] = (object) value;
      }
    }

    public bool IsAttributeInSet(string attributeName)
    {
      return this.AttributesSet.Contains((object) attributeName.ToUpper());
    }

    public void SetAttribute(string attributeName)
    {
      // The stored list is rewritten only when Put returns true; otherwise it is left as it is.
      if (!this.AttributesSet.Put((object) attributeName.ToUpper()))
        return;
      this.RebuildAttributesFromSet();
    }

    public void UnSetAttribute(string attributeName)
    {
      string key = attributeName.ToUpper();
      HashSet attributesSet = this.AttributesSet;
      if (!attributesSet.Contains((object) key))
        return;
      // Removing the last name leaves an empty set, so the stored list becomes empty. When a set
      // is next built from that text, the empty list stands for every attribute of the class.
      attributesSet.Remove((object) key);
      this.RebuildAttributesFromSet();
    }

    public long[] GetLabelList(Feature feature)
    {
      // Only the first modified attribute that is in the watched set matters, and the query then
      // runs once for the feature's FID. Attribute names are matched as the attributes report
      // them, without upper-casing.
      if (this.Active && feature.FeatureClass.ID == this.FClassID)
      {
        HashSet attributesSet = this.AttributesSet;
        foreach (Attribute attribute in feature.Attributes)
        {
          if (attribute.Modified && attributesSet.Contains((object) attribute.Name))
            return this.SelectFeatures(feature.FID);
        }
      }
      return RegenerateLabel.EMPTY_LONG_ARRAY;
    }

    public long[] GetLabelList(long fid, FeatureClass fc)
    {
      // Unlike the Feature overload, this one ignores modified attributes and checks only Active
      // and the class ID.
      if (this.Active && (long) fc.ID == this.FClassID)
        return this.SelectFeatures(fid);
      return RegenerateLabel.EMPTY_LONG_ARRAY;
    }

    /// <summary>
    /// Keeps only the names that exist on the feature class, trimmed and upper-cased, and skips
    /// blank pieces between commas. If none survive, every attribute of the class is added, so the
    /// set is empty only for a class without attributes.
    /// </summary>
    private HashSet BuildAttributeSet()
    {
      FeatureClass featureClass = (FeatureClass) this.tbConnection.FeatureClasses[this.FClassID];
      HashSet hashSet = new HashSet(featureClass.Attributes.Count);
      string attributes = this.Attributes;
      if (attributes.Length > 0)
      {
        string[] strArray = attributes.Split(',');
        for (int index = 0; index < strArray.Length; ++index)
        {
          string attributeName = strArray[index].Trim();
          if (attributeName.Length > 0)
          {
            string upper = attributeName.ToUpper();
            if (featureClass.Attributes.Contains(upper))
              hashSet.Put((object) attributeName.ToUpper());
          }
        }
      }
      if (hashSet.Count == 0)
      {
        foreach (Attribute attribute in featureClass.Attributes)
          hashSet.Put((object) attribute.Name);
      }
      return hashSet;
    }

    private void RebuildAttributesFromSet()
    {
      HashSet attributesSet = this.AttributesSet;
      if (attributesSet.Count == 0)
      {
        this[ATTR_ATTRIBUTE_LIST] = (object) String.Empty;
      }
      else
      {
        this[ATTR_ATTRIBUTE_LIST] = (object) StringUtils.JoinToString((System.Collections.IEnumerable) attributesSet, ",");
      }
    }

    private long[] SelectFeatures(long fid)
    {
      // The statement marks the feature ID with $id, which becomes the :featureId parameter bound
      // to fid as Int64. Each row's first column is read as a long. With no rows, the shared empty
      // array is returned instead of a new one.
      string selectStatement = this.SelectStatement.Replace("$id", ":featureId");

      var tmpList = new System.Collections.ArrayList();
      using (Command command = new Command(selectStatement, (Connection) this.tbConnection))
      {
        DataParameter dataParameter = new DataParameter("featureId", DbDataType.Int64, (object) fid, System.Data.ParameterDirection.Input);
        command.Parameters.Add(dataParameter);
        using (DataReader dataReader = command.ExecuteReader())
        {
          while (dataReader.Read())
          {
            long id = dataReader.GetInt64(0);
            tmpList.Add(id);
          }
         }
      }

      long[] numArray;
      if (tmpList.Count != 0)
      {
        numArray = new long[tmpList.Count];
        tmpList.CopyTo(numArray, 0);
      }
      else
      {
        numArray = RegenerateLabel.EMPTY_LONG_ARRAY;
      }

      return numArray;
    }

    private static readonly long[] EMPTY_LONG_ARRAY = new long[0];
  }
}
