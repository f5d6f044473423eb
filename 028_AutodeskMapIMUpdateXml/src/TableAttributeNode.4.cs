/*
 * Models one attribute of a table, feature class or common node in an XML update structure and
 * turns it into a DAL attribute. Typed properties hold the values, and each change goes through
 * the base class helpers. Extra string and "Specified" properties connect those values to
 * XmlSerializer and decide which attributes and elements get written, based on the data type's
 * decoration flags. Setting Parent records whether the parent is a TableNode or CommonTableNode;
 * for such parents, measuring units, caption and description read as null and their setters do
 * nothing. Child RelationNodes live in Relations, and ConvertToDalInstance builds the final
 * attribute through an ISchemaInfo.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
  [Serializable, DebuggerDisplay("TableAttribute: {Name}, {Type,nq}; Op={Operation,nq}")]
  public partial class TableAttributeNode : StructureNode, IConvertibleToDal<IAttribute>, IWithParent, IWithChildren, IEquatable<string>,
    IWithParent<TableNode>, IWithParent<FeatureClassNode>, IWithParent<CommonNode>
  {
    /// <summary>
    /// One logger for the type; it records the warnings raised when a caption or description is set
    /// on an attribute whose parent is a plain table.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// New attributes start as nullable String columns, with an empty Relations collection that is
    /// given this node.
    /// </summary>
    public TableAttributeNode()
    {
      type = DataType.String;
      nullable = true;
      Relations = new ObservableCollection<RelationNode>(this);
    }

    protected TableAttributeNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The base constructor has restored the stored values, and every value-type property
      // is stored, so no default is set here: it would overwrite them.
    }

    [XmlAttribute("Name"), PrimaryKeyProperty(UniqueConstraintType.UniquePerParent), CanBeNull]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        // Passes NormalizeToUpper to ReplaceValue, so every assigned name goes through that
        // normalizer before it is stored.
        ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
      }
    }

    [XmlIgnore]
    public bool IsPrimaryKey
    {
      get
      {
        return isPrimaryKey;
      }
      set
      {
        this.ReplaceValue(ref isPrimaryKey, value, IS_PRIMARY_KEY_ATTRIBUTE_NAME);
      }
    }

    [XmlAttribute("IsPrimaryKey"), Browsable(false), CanBeNull, DiffIgnore]
    public string IsPrimaryKeyElement
    {
      get
      {
        // A null string makes XmlSerializer leave the attribute out, so IsPrimaryKey="true" is
        // written only for key columns and non-keys get no attribute at all.
        return IsPrimaryKey ? XmlConvert.ToString(IsPrimaryKey) : null;
      }
      set
      {
        // A missing or empty attribute means false. XmlConvert.ToBoolean accepts "true", "false",
        // "1" and "0" and throws FormatException on other text.
        if (!String.IsNullOrEmpty(value))
        {
          IsPrimaryKey = XmlConvert.ToBoolean(value);
        }
        else
        {
          IsPrimaryKey = false;
        }
      }
    }

    [XmlAttribute]
    [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(LocalizedEnumConverter))]
    public DataType Type
    {
      get
      {
        return type;
      }
      set
      {
        // Inside the setter, GetCurrentMethod().Name is "set_Type", and Substring(4) drops "set_"
        // to give "Type" as the property name. The other setters here use the same pattern.
        this.ReplaceValue(ref type, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool PrecisionSpecified
    {
      get
      {
        // XmlSerializer writes Precision only when this returns true, which happens only when the
        // current Type's decoration includes the Precision flag. The empty setter means reading
        // XML never changes it.
        return (Data.Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Precision) > 0;
      }
      set
      {
      }
    }

    [XmlAttribute]
    public int Precision
    {
      get
      {
        return precision;
      }
      set
      {
        this.ReplaceValue(ref precision, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool ScaleSpecified
    {
      get
      {
        // Same rule for Scale: it is serialized only if the data type carries a scale.
        return (Data.Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Scale) > 0;
      }
      set
      {
      }
    }

    [XmlAttribute]
    public int Scale
    {
      get
      {
        return scale;
      }
      set
      {
        this.ReplaceValue(ref scale, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool LengthSpecified
    {
      get
      {
        // Length is written only for data types whose decoration includes Length.
        return (Data.Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Length) > 0;
      }
      set
      {
      }
    }

    [XmlAttribute]
    public int Length
    {
      get
      {
        return length;
      }
      set
      {
        this.ReplaceValue(ref length, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlIgnore]
    [TypeConverter(typeof(LocalizedEnumConverter))]
    [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
    public MeasuringUnitType? MeasuringUnitType
    {
      get
      {
        // For a plain-table parent this reads as null, even if a value was stored earlier under
        // another parent.
        return isParentSimpleTableNode ? null : measuringUnitType;
      }
      set
      {
        // Assignments are silently ignored while the parent is a plain table.
        if (isParentSimpleTableNode)
        {
          return;
        }
        this.ReplaceValue(ref measuringUnitType, value, MethodBase.GetCurrentMethod().Name.Substring(4));
        // Unit type and concrete unit exclude each other, so setting one to a non-null value
        // clears the other. The cleared setter receives null, so the two setters do not call each
        // other in a loop.
        if (value != null)
        {
          MeasuringUnit = null;
        }
      }
    }

    [XmlElement("MeasuringUnitType"), Browsable(false), CanBeNull, DiffIgnore]
    public string MeasuringUnitTypeElement
    {
      get
      {
        return MeasuringUnitType != null ? MeasuringUnitType.ToString() : null;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          MeasuringUnitType = null;
        }
        else
        {
          // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not
          // defined.
          MeasuringUnitType = (MeasuringUnitType)Enum.Parse(typeof(MeasuringUnitType), value);
        }
      }
    }

    [XmlIgnore]
    [TypeConverter(typeof(LocalizedEnumConverter))]
    [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
    public MeasuringUnit? MeasuringUnit
    {
      get
      {
        return isParentSimpleTableNode ? null : measuringUnit;
      }
      set
      {
        if (isParentSimpleTableNode)
        {
          return;
        }
        this.ReplaceValue(ref measuringUnit, value, MethodBase.GetCurrentMethod().Name.Substring(4));
        if (value != null)
        {
          MeasuringUnitType = null;
        }
      }
    }

    [XmlElement("MeasuringUnit"), Browsable(false), CanBeNull, DiffIgnore]
    public string MeasuringUnitElement
    {
      get
      {
        return MeasuringUnit != null ? MeasuringUnit.ToString() : null;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          MeasuringUnit = null;
        }
        else
        {
          MeasuringUnit = (MeasuringUnit)Enum.Parse(typeof(MeasuringUnit), value);
        }
      }
    }

    [XmlIgnore, CanBeNull]
    public object Default
    {
      get
      {
        return defaultValue;
      }
      set
      {
        // Convert.GetTypeCode returns Empty for null, so null is accepted. Enum values report
        // their underlying type's code. Only values reporting TypeCode.Object are rejected.
        TypeCode typeCode = Convert.GetTypeCode(value);
        if (typeCode == TypeCode.Object)
        {
          throw new ArgumentException(
            "Only simple types like string, Int32, etc are allowed as default values.", "value");
        }

        if (value is IServerTimeStamp)
        {
          // A server time stamp is stored as its FunctionType, so the field keeps only the kind of
          // function and not the server object.
          value = ((IServerTimeStamp)value).FunctionType;
        }
        this.ReplaceValue(ref defaultValue, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlElement("Default"), Browsable(false), CanBeNull, DiffIgnore]
    public object DefaultElement
    {
      // We need typechecking here since the Default can either be a string or a time stamp type
      get
      {
        // Time-stamp defaults are written as their enum name; every other default is returned
        // unchanged.
        return (Default is TimeStampType) ? Default.ToString() : Default;
      }
      set
      {
        string strValue = value as string;
        if (strValue != null)
        {
          // Only Date and DateTime attributes turn text into a TimeStampType, matching names
          // case-insensitively. Text that does not match, and text for any other type, stays a
          // plain string default.
          if (Type == DataType.DateTime || Type == DataType.Date)
          {
            TimeStampType timestamp;
            
            if (Enum.TryParse(strValue, true, out timestamp))
              value = timestamp;
          }
        }

        Default = value;
      }
    }


    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool CaptionSpecified
    {
      get
      {
        // A caption is written only when the parent is not a plain table, the resource reports
        // that it needs serialization, and resource stripping is off.
        return !isParentSimpleTableNode && Caption != null && Caption.RequiresSerialization && !StripResourcesOnSerialize;
      }
      set
      {
      }
    }

    [XmlElement, CanBeNull]
    public ResourceElement Caption
    {
      get
      {
        if (isParentSimpleTableNode)
        {
          return null;
        }
        // On first read, an empty ResourceElement is created and wired to Caption_PropertyChanged.
        // For non-table parents the getter therefore never returns null.
        if (caption == null)
        {
          var name = MethodBase.GetCurrentMethod().Name.Substring(4);
          ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, name, null);
        }

        return caption;
      }
      set
      {
        if (isParentSimpleTableNode)
        {
          // Plain-table attributes cannot carry a caption, so the assignment is logged and
          // dropped.
          logger.Warn(Resources.WarningCaptionCannotBeSetForAnAttributeInATable);
          return;
        }

        var name = MethodBase.GetCurrentMethod().Name.Substring(4);
        ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, name, name);
      }
    }

    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool DescriptionSpecified
    {
      get
      {
        // Same conditions as CaptionSpecified, applied to the description.
        return !isParentSimpleTableNode && Description != null && Description.RequiresSerialization && !StripResourcesOnSerialize;
      }
      set
      {
      }
    }

    [XmlElement, CanBeNull]
    public ResourceElement Description
    {
      get
      {
        if (isParentSimpleTableNode)
        {
          return null;
        }
        // Lazily creates and wires an empty description, the same way Caption does.
        if (description == null)
        {
          var name = MethodBase.GetCurrentMethod().Name.Substring(4);
          ReplaceResourceElement(ref description, new ResourceElement(), Description_PropertyChanged, name, null);
        }

        return description;
      }
      set
      {
        if (isParentSimpleTableNode)
        {
          // The assignment is logged and dropped for plain-table parents.
          logger.Warn(Resources.WarningDescriptionCannotBeSetForAnAttributeInATable);
          return;
        }

        var name = MethodBase.GetCurrentMethod().Name.Substring(4);
        ReplaceResourceElement(ref description, value, Description_PropertyChanged, name, name);
      }
    }

    [XmlAttribute]
    public bool Nullable
    {
      get
      {
        return nullable;
      }
      set
      {
        this.ReplaceValue(ref nullable, value, MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    [XmlIgnore, Browsable(false), DiffIgnore, Obsolete("Only for XML serializer")]
    public bool RelationsSpecified
    {
      get
      {
        // An empty Relations collection is left out of the XML.
        return Relations.Count > 0;
      }
      set
      {
      }
    }

    [XmlArray, NotNull]
    public ObservableCollection<RelationNode> Relations
    {
      get
      {
        return relations;
      }
      [DelegationMethod]
      set
      {
        // The handler passed here forwards collection changes to RelationsCollectionChanged
        // listeners.
        this.ReplaceCollection(ref relations, value, (sender, args) => OnRelationsCollectionChanged(args), MethodBase.GetCurrentMethod().Name.Substring(4));
      }
    }

    public event NotifyCollectionChangedEventHandler RelationsCollectionChanged;

    private void OnRelationsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
      // Copying the delegate first means a listener that unsubscribes between the check and the
      // call cannot cause a null invocation.
      var eventHandler = RelationsCollectionChanged;
      if (eventHandler != null)
      {
        eventHandler(this, e);
      }
    }

    private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
      // Edits inside the caption resource are raised as a change of this node's Caption property.
      OnPropertyChanged("Caption");
    }

    private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
      OnPropertyChanged("Description");
    }

    [NotNull]
    public string GetFullName()
    {
      // A parent "PIPE" and name "DIAMETER" give "PIPE.DIAMETER". With no parent, the null formats
      // as empty text, giving ".DIAMETER".
      return String.Format("{0}.{1}", GetParentName(), Name);
    }

    [CanBeNull]
    private string GetParentName()
    {
      IWithChildren parent = Parent;
      if (parent == null)
        return null;

      if (parent is FeatureClassNode)
        return ((FeatureClassNode)parent).Name;

      if (parent is TableNode)
        return ((TableNode)parent).Name;

      if (parent is CommonNode)
        return ((CommonNode)parent).Name;

      // Any parent other than the three node types handled above is rejected.
      throw new InvalidOperationException(String.Format("Parent.Name cannot be used on types with having a parent type of {0}", parent.GetType().Name));
    }

    public override bool Delete()
    {
      // A detached node cannot delete itself and returns false.
      return Parent != null && Parent.DeleteChild(this);
    }

    public override int CompareTo(StructureNode other)
    {
      var row = other as TableAttributeNode;
      // Other node kinds, and null, compare as greater, so this attribute sorts before them.
      return row == null ? -1 : CompareTo(row);
    }

    #region Overrides

    public override int GetHashCode()
    {
      // Null or empty names hash to 0. Otherwise the hash is the name's case-sensitive string
      // hash.
      return String.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
    }

    #endregion Overrides

    [XmlIgnore, Browsable(false), DiffIgnore]
    public override bool AlwaysIncludeInDiffOutput
    {
      get
      {
        // Primary-key attributes are always part of diff output.
        return IsPrimaryKey;
      }
    }

    public bool Equals([CanBeNull] TableAttributeNode other)
    {
      return CompareTo(other) == 0;
    }

    public int CompareTo([CanBeNull] TableAttributeNode other)
    {
      if (other == null)
      {
        return -1;
      }
      // Key columns sort first. Inside each group, names compare case-insensitively with the
      // invariant culture: key "ID" comes before non-key "A", and "abc" equals "ABC".
      return IsPrimaryKey == other.IsPrimaryKey ? 
        String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase) : 
        IsPrimaryKey ? -1 : 1;
    }

    [XmlIgnore, DiffIgnore, Browsable(false)]
    public IWithChildren Parent
    {
      get
      {
        return parent;
      }
      set
      {
        this.ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
        // The flag is recomputed on every parent change and decides whether units, caption and
        // description are hidden.
        isParentSimpleTableNode = value is TableNode || value is CommonTableNode;
      }
    }

    #region Implementation of IWithParent

    /// <summary>
    /// Each typed view returns null when the parent is of another type; each setter goes through
    /// the main Parent setter, so the table flag is updated.
    /// </summary>
    TableNode IWithParent<TableNode>.Parent
    {
      get
      {
        return Parent as TableNode;
      }
      set
      {
        Parent = value;
      }
    }

    FeatureClassNode IWithParent<FeatureClassNode>.Parent
    {
      get
      {
        return Parent as FeatureClassNode;
      }
      set
      {
        Parent = value;
      }
    }

    CommonNode IWithParent<CommonNode>.Parent
    {
      get
      {
        return Parent as CommonNode;
      }
      set
      {
        Parent = value;
      }
    }


    #endregion Implementation of IWithParent

    #region Implementation of IWithChildren

    public bool Contains(IWithParent item)
    {
      if (item == null)
        throw new ArgumentNullException("item");

      // Only RelationNodes can be children; any other item gives false.
      return item is RelationNode && Contains((RelationNode)item);
    }

    [NotNull]
    public ICollection GetCollectionFromType([NotNull] Type itemType)
    {
      if (itemType == null)
        throw new ArgumentNullException("itemType");

      if (typeof(RelationNode).IsAssignableFrom(itemType))
        return Relations;

      // Item types other than RelationNode get an empty array instead of null.
      return new IWithParent[] { };
    }

    public bool DeleteChild([NotNull] IWithParent item)
    {
      if (item == null)
        throw new ArgumentNullException("item");

      var relationNode = item as RelationNode;
      if (relationNode != null)
        return DeleteChild(relationNode);

      // Only RelationNodes can be removed; any other child type throws.
      throw new NotSupportedException();
    }

    #endregion Implementation of IWithChildren

    public bool Contains([NotNull] RelationNode item)
    {
      if (item == null)
        throw new ArgumentNullException("item");

      return Relations.Contains(item);
    }

    public bool DeleteChild([NotNull] RelationNode item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }
      return Relations.Remove(item);
    }

    #region Implementation of IEquatable<string>

    public bool Equals([CanBeNull] string other)
    {
      // Ordinal, case-sensitive match on Name, unlike the case-insensitive CompareTo.
      return string.Equals(Name, other);
    }

    #endregion Implementation of IEquatable<string>

    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();
      // Nodes marked for deletion keep their name, so they still identify the existing attribute.
      if (Operation == StructureOperation.Delete)
        return; 

      // Random.Next(1, 999999) yields 1 to 999998, giving names such as "ATTR_4711".
      Name = "ATTR_" + randomGeneratorForDefaultValues.Next(1, 999999); 
    }

    #region Implementation of IConvertibleToDal<out IAttribute>

    [NotNull]
    public IAttribute ConvertToDalInstance([NotNull] ISchemaInfo schemaInfo)
    {
      if (schemaInfo == null)
        throw new ArgumentNullException("schemaInfo");

      // RowID attributes cannot be turned into DAL attributes and are refused here.
      if (Type == DataType.RowID)
        throw new InvalidOperationException("An attribute of type RowID can't be converted to a DAL instance.");

      int? length = null;
      int? precision = null;
      int? scale = null;

      // Only the sizes named in the type's decoration are passed on. For a type flagged with
      // Length only, length gets Length while precision and scale stay null.
      DataTypeDecoration decoration = Data.Attribute.GetDataTypeDecoration(Type);

      if ((decoration & DataTypeDecoration.Length) > 0)
        length = Length;

      if ((decoration & DataTypeDecoration.Precision) > 0)
        precision = Precision;

      if ((decoration & DataTypeDecoration.Scale) > 0)
        scale = Scale;

      object realDefault;
      // An abstract time-stamp default is turned into the server-specific time stamp by the
      // schema; other defaults pass through unchanged.
      if (Default is TimeStampType)
      {
        realDefault = schemaInfo.GetServerTimeStamp((TimeStampType)Default);
      }
      else
      {
        realDefault = Default;
      }

      // The DAL argument order is precision, scale, length, which differs from the order in which
      // the values were gathered.
      return schemaInfo.CreateAttribute(Name, Nullable, Type, precision,scale, length, realDefault);
    }

    #endregion Implementation of IConvertibleToDal<out IAttribute>
  }
}
