using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>
  /// this class defines a resource xml element.
  /// </summary>
  [Serializable]
  [DebuggerDisplay ("Resource: Key: {Key}; Text: {Text}; Comment: {Comment}")]
  public sealed partial class ResourceElement : XmlUpdateNode, IComparable, ICloneable
  {



    /// <summary>
    /// This maps a parent type to the property names that take part in its generated key.
    /// Parent_PropertyChanged looks it up by the exact runtime type of the sender, so a parent type
    /// not listed here never triggers regeneration on property changes.
    /// </summary>
    [NotNull]
    private static IDictionary<Type, string[]> InitRequiresKeyGenerationDict()
    {
      IDictionary<Type, string[]> dict = new Dictionary<Type, string[]>();
      dict.Add (typeof (AreaTopologyNode), new[] { "Name" });
      dict.Add (typeof (DomainEntryNode), new[] { "Parent", "Id" });
      dict.Add (typeof (DomainTableNode), new[] { "Name" });
      dict.Add (typeof (FeatureClassNode), new[] { "Name" });
      dict.Add (typeof (FeatureClassViewNode), new[] { "Name" });
      dict.Add (typeof (LogicalTopologyNode), new[] { "Name" });
      dict.Add (typeof (TableAttributeNode), new[] { "Name" });
      dict.Add (typeof (TopicNode), new[] { "Name" });
      dict.Add (typeof (UpdateVersionNode), new[] { "Version" });
      dict.Add (typeof (UtilityModelNode), new[] { "Name" });
      dict.Add (typeof (VersionGraph), new[] { "DataModelCode" });
      dict.Add (typeof (CellNode), new[] { "Value" });



      return dict;
    }



    /// <summary>
    /// Initializes a new instance of the ResourceElement class.
    /// </summary>
    public ResourceElement()
    {
    }

    private ResourceElement ([NotNull] SerializationInfo info, StreamingContext context)
      : base (info, context)
    {
    }

    #region Properties

    /// <summary>
    ///   Gets or sets a value indicating whether the automatic update is enabled.<c>AutomaticUpdateEnabled</c> is readonly for XmlSerializer.
    /// </summary>
    /// <remarks>
    /// Service that wants to read from XML and automatically update the <c>AutomaticUpdateEnabled</c> should set the <c>AutomaticUpdateEnabled</c> manually after calling <c>Init</c>.
    /// </remarks>
    [XmlIgnore]
    [Browsable (false)]
    public override bool AutomaticUpdateEnabled
    {
      get
      {
        return base.AutomaticUpdateEnabled;
      }
      set
      {
        base.AutomaticUpdateEnabled = value;

        // Enabling automation regenerates the key at once. Disabling it leaves the current key as
        // it is.
        if (value) {
          this.UpdateKey();
        }
      }
    }

    /// <summary>
    ///   Gets or sets the key of the resource element
    /// </summary>
    /// <value>
    ///   <para>
    ///     The Key may be any non empty string that contains only letters, numbers
    ///     '_' .': ('&amp;#x41;'-'&amp;#x5A;' | '&amp;#x61;'-'&amp;#x7A;' | '&amp;#xC0;'-'&amp;#xD6;' | '&amp;#xD8;'-'&amp;#xF6;' | '&amp;#xF8;'-'&amp;#x131;'
    ///      | '&amp;#x134;'-'&amp;#x13E;' | '&amp;#x141;'-'&amp;#x148;' | '&amp;#x14A;'-'&amp;#x17E;' | '&amp;#x180;'-'&amp;#x1C3;' | '&amp;#x1CD;'-'&amp;#x1F0;'
    ///      | '&amp;#x1F4;'-'&amp;#x1F5;' | '&amp;#x1FA;'-'&amp;#x217;' | '&amp;#x250;'-'&amp;#x2A8;' | '&amp;#x2BB;'-'&amp;#x2C1;' | '&amp;#x386;' | '&amp;#x388;'-'&amp;#x38A;'
    ///      | '&amp;#x38C;' | '&amp;#x38E;'-'&amp;#x3A1;' | '&amp;#x3A3;'-'&amp;#x3CE;' | '&amp;#x3D0;'-'&amp;#x3D6;' | '&amp;#x3DA;' | '&amp;#x3DC;' | '&amp;#x3DE;' | '&amp;#x3E0;'
    ///      | '&amp;#x3E2;'-'&amp;#x3F3;' | '&amp;#x401;'-'&amp;#x40C;' | '&amp;#x40E;'-'&amp;#x44F;' | '&amp;#x451;'-'&amp;#x45C;' | '&amp;#x45E;'-'&amp;#x481;' | '&amp;#x490;'-'&amp;#x4C4;'
    ///      | '&amp;#x4C7;'-'&amp;#x4C8;' | '&amp;#x4CB;'-'&amp;#x4CC;' | '&amp;#x4D0;'-'&amp;#x4EB;' | '&amp;#x4EE;'-'&amp;#x4F5;' | '&amp;#x4F8;'-'&amp;#x4F9;' | '&amp;#x531;'-'&amp;#x556;'
    ///      | '&amp;#x559;' | '&amp;#x561;'-'&amp;#x586;' | '&amp;#x5D0;'-'&amp;#x5EA;' | '&amp;#x5F0;'-'&amp;#x5F2;' | '&amp;#x621;'-'&amp;#x63A;' | '&amp;#x641;'-'&amp;#x64A;'
    ///      | '&amp;#x671;'-'&amp;#x6B7;' | '&amp;#x6BA;'-'&amp;#x6BE;' | '&amp;#x6C0;'-'&amp;#x6CE;' | '&amp;#x6D0;'-'&amp;#x6D3;' | '&amp;#x6D5;' | '&amp;#x6E5;'-'&amp;#x6E6;' | '&amp;#x905;'-'&amp;#x939;'
    ///      | '&amp;#x93D;' | '&amp;#x958;'-'&amp;#x961;' | '&amp;#x985;'-'&amp;#x98C;' | '&amp;#x98F;'-'&amp;#x990;' | '&amp;#x993;'-'&amp;#x9A8;' | '&amp;#x9AA;'-'&amp;#x9B0;'
    ///      | '&amp;#x9B2;' | '&amp;#x9B6;'-'&amp;#x9B9;' | '&amp;#x9DC;'-'&amp;#x9DD;' | '&amp;#x9DF;'-'&amp;#x9E1;' | '&amp;#x9F0;'-'&amp;#x9F1;' | '&amp;#xA05;'-'&amp;#xA0A;' | '&amp;#xA0F;'-'&amp;#xA10;'
    ///      | '&amp;#xA13;'-'&amp;#xA28;' | '&amp;#xA2A;'-'&amp;#xA30;' | '&amp;#xA32;'-'&amp;#xA33;' | '&amp;#xA35;'-'&amp;#xA36;' | '&amp;#xA38;'-'&amp;#xA39;' | '&amp;#xA59;'-'&amp;#xA5C;'
    ///      | '&amp;#xA5E;' | '&amp;#xA72;'-'&amp;#xA74;' | '&amp;#xA85;'-'&amp;#xA8B;' | '&amp;#xA8D;' | '&amp;#xA8F;'-'&amp;#xA91;' | '&amp;#xA93;'-'&amp;#xAA8;'
    ///      | '&amp;#xAAA;'-'&amp;#xAB0;' | '&amp;#xAB2;'-'&amp;#xAB3;' | '&amp;#xAB5;'-'&amp;#xAB9;' | '&amp;#xABD;' | '&amp;#xAE0;' | '&amp;#xB05;'-'&amp;#xB0C;' | '&amp;#xB0F;'-'&amp;#xB10;'
    ///      | '&amp;#xB13;'-'&amp;#xB28;' | '&amp;#xB2A;'-'&amp;#xB30;' | '&amp;#xB32;'-'&amp;#xB33;' | '&amp;#xB36;'-'&amp;#xB39;' | '&amp;#xB3D;' | '&amp;#xB5C;'-'&amp;#xB5D;' | '&amp;#xB5F;'-'&amp;#xB61;'
    ///      | '&amp;#xB85;'-'&amp;#xB8A;' | '&amp;#xB8E;'-'&amp;#xB90;' | '&amp;#xB92;'-'&amp;#xB95;' | '&amp;#xB99;'-'&amp;#xB9A;' | '&amp;#xB9C;' | '&amp;#xB9E;'-'&amp;#xB9F;'
    ///      | '&amp;#xBA3;'-'&amp;#xBA4;' | '&amp;#xBA8;'-'&amp;#xBAA;' | '&amp;#xBAE;'-'&amp;#xBB5;' | '&amp;#xBB7;'-'&amp;#xBB9;' | '&amp;#xC05;'-'&amp;#xC0C;' | '&amp;#xC0E;'-'&amp;#xC10;'
    ///      | '&amp;#xC12;'-'&amp;#xC28;' | '&amp;#xC2A;'-'&amp;#xC33;' | '&amp;#xC35;'-'&amp;#xC39;' | '&amp;#xC60;'-'&amp;#xC61;' | '&amp;#xC85;'-'&amp;#xC8C;' | '&amp;#xC8E;'-'&amp;#xC90;'
    ///      | '&amp;#xC92;'-'&amp;#xCA8;' | '&amp;#xCAA;'-'&amp;#xCB3;' | '&amp;#xCB5;'-'&amp;#xCB9;' | '&amp;#xCDE;' | '&amp;#xCE0;'-'&amp;#xCE1;' | '&amp;#xD05;'-'&amp;#xD0C;'
    ///      | '&amp;#xD0E;'-'&amp;#xD10;' | '&amp;#xD12;'-'&amp;#xD28;' | '&amp;#xD2A;'-'&amp;#xD39;' | '&amp;#xD60;'-'&amp;#xD61;' | '&amp;#xE01;'-'&amp;#xE2E;' | '&amp;#xE30;' | '&amp;#xE32;'-'&amp;#xE33;'
    ///      | '&amp;#xE40;'-'&amp;#xE45;' | '&amp;#xE81;'-'&amp;#xE82;' | '&amp;#xE84;' | '&amp;#xE87;'-'&amp;#xE88;' | '&amp;#xE8A;' | '&amp;#xE8D;' | '&amp;#xE94;'-'&amp;#xE97;'
    ///      | '&amp;#xE99;'-'&amp;#xE9F;' | '&amp;#xEA1;'-'&amp;#xEA3;' | '&amp;#xEA5;' | '&amp;#xEA7;' | '&amp;#xEAA;'-'&amp;#xEAB;' | '&amp;#xEAD;'-'&amp;#xEAE;' | '&amp;#xEB0;' | '&amp;#xEB2;'-'&amp;#xEB3;'
    ///      | '&amp;#xEBD;' | '&amp;#xEC0;'-'&amp;#xEC4;' | '&amp;#xF40;'-'&amp;#xF47;' | '&amp;#xF49;'-'&amp;#xF69;' | '&amp;#x10A0;'-'&amp;#x10C5;' | '&amp;#x10D0;'-'&amp;#x10F6;'
    ///      | '&amp;#x1100;' | '&amp;#x1102;'-'&amp;#x1103;' | '&amp;#x1105;'-'&amp;#x1107;' | '&amp;#x1109;' | '&amp;#x110B;'-'&amp;#x110C;' | '&amp;#x110E;'-'&amp;#x1112;' | '&amp;#x113C;' | '&amp;#x113E;'
    ///      | '&amp;#x1140;' | '&amp;#x114C;' | '&amp;#x114E;' | '&amp;#x1150;' | '&amp;#x1154;'-'&amp;#x1155;' | '&amp;#x1159;' | '&amp;#x115F;'-'&amp;#x1161;' | '&amp;#x1163;' | '&amp;#x1165;' | '&amp;#x1167;'
    ///      | '&amp;#x1169;' | '&amp;#x116D;'-'&amp;#x116E;' | '&amp;#x1172;'-'&amp;#x1173;' | '&amp;#x1175;' | '&amp;#x119E;' | '&amp;#x11A8;' | '&amp;#x11AB;' | '&amp;#x11AE;'-'&amp;#x11AF;' | '&amp;#x11B7;'-'&amp;#x11B8;'
    ///      | '&amp;#x11BA;' | '&amp;#x11BC;'-'&amp;#x11C2;' | '&amp;#x11EB;' | '&amp;#x11F0;' | '&amp;#x11F9;' | '&amp;#x1E00;'-'&amp;#x1E9B;' | '&amp;#x1EA0;'-'&amp;#x1EF9;' | '&amp;#x1F00;'-'&amp;#x1F15;' | '&amp;#x1F18;'-'&amp;#x1F1D;'
    ///      | '&amp;#x1F20;'-'&amp;#x1F45;' | '&amp;#x1F48;'-'&amp;#x1F4D;' | '&amp;#x1F50;'-'&amp;#x1F57;' | '&amp;#x1F59;' | '&amp;#x1F5B;' | '&amp;#x1F5D;' | '&amp;#x1F5F;'-'&amp;#x1F7D;' | '&amp;#x1F80;'-'&amp;#x1FB4;'
    ///      | '&amp;#x1FB6;'-'&amp;#x1FBC;' | '&amp;#x1FBE;' | '&amp;#x1FC2;'-'&amp;#x1FC4;' | '&amp;#x1FC6;'-'&amp;#x1FCC;' | '&amp;#x1FD0;'-'&amp;#x1FD3;' | '&amp;#x1FD6;'-'&amp;#x1FDB;' | '&amp;#x1FE0;'-'&amp;#x1FEC;'
    ///      | '&amp;#x1FF2;'-'&amp;#x1FF4;' | '&amp;#x1FF6;'-'&amp;#x1FFC;' | '&amp;#x2126;' | '&amp;#x212A;'-'&amp;#x212B;' | '&amp;#x212E;' | '&amp;#x2180;'-'&amp;#x2182;' | '&amp;#x3041;'-'&amp;#x3094;' | '&amp;#x30A1;'-'&amp;#x30FA;'
    ///      | '&amp;#x3105;'-'&amp;#x312C;' | '&amp;#xAC00;'-'&amp;#xD7A3;' | '&amp;#x4E00;'-'&amp;#x9FA5;' | '&amp;#x3007;' | '&amp;#x3021;'-'&amp;#x3029;') | '_' | (CombiningChar | Extender)
    ///      </para>
    ///   <para>
    ///     The only valid additional character is '-', but this character occurs only in few cases, therefore replace it as well.
    ///   </para>
    /// </value>
    [XmlAttribute ("Key")]
    [CanBeNull]
    public string Key
    {
      get
      {
        return this.key;
      }
      set
      {
        // The first assignment from null passes no property name, while later changes pass the Key
        // attribute name. The value is handed to ReplaceValue together with the character
        // replacement.
        bool previouslyHadValue = (null != this.key);
        string propertyName = previouslyHadValue ? KEY_ATTRIBUTE_NAME : null;
        this.ReplaceValue (ref this.key, value,
                           propertyName,
                           ReplaceInvalidResourceKeyCharacters);
      }
    }

    [CanBeNull]
    [XmlText]
    public string Text
    {
      get
      {
        return this.text;
      }
      set
      {
        // A text edit made while automation is on marks the element as no longer belonging to the
        // external data model.
        if (this.ReplaceValue (ref this.text, value,
                                                       TEXT_PROPERTY_NAME) && this.AutomaticUpdateEnabled) {
          this.BelongsToExternalDataModel = false;
        }
      }
    }

    /// <remarks>
    /// Used by XmlSerializer.
    /// </remarks>
    [Obsolete ("Only for XML serializer")]
    [XmlIgnore]
    [Browsable (false)]
    public bool CommentSpecified
    {
      get
      {
        // XmlSerializer reads the NameSpecified pattern, so the Comment attribute is written only
        // when it is non-empty.
        return !string.IsNullOrEmpty (this.Comment);
      }
      // ReSharper disable ValueParameterNotUsed
      set
      // ReSharper restore ValueParameterNotUsed
      {
        // POINT Just not remove this property. Also never access it
        // This is the issue: http://support.microsoft.com/kb/836922/en-us
        // If C# would get a SetOnly modifier it would be different
        // Other support for a 'ShouldSerialize<Something>() : Bool' suffix is not
        // available in .NET 2.0
        // Having a 'NonSerialized Attribute', like in SOAP serialization is not
        // available as well.
        // Plus the poor implementation of the XmlSerializer doesn't check if
        // type obeys the rules.
        // Seems that is better to follow the rules
        // http://msdn.microsoft.com/en-us/library/828t40tk(VS.80).aspx

        // ReSharper disable UnreachableCode
        Debug.Assert (false);
        // ReSharper restore UnreachableCode
      }
    }

    /// <summary>
    ///   Gets or sets the comment.
    /// </summary>
    /// <value>The comment.</value>
    [XmlAttribute ("Comment")]
    [CanBeNull]
    public string Comment
    {
      get
      {
        return this.comment;
      }
      set
      {
        this.ReplaceValue (ref this.comment, value, COMMENT_ATTRIBUTE_NAME);
      }
    }

    /// <summary>Gets a value indicating whether the resource contains a non-null text.</summary>
    /// <returns>true if the resource contains a non-null text; otherwise, false.</returns>
    internal bool ContainsText
    {
      get
      {
        return !string.IsNullOrEmpty (this.Text);
      }
    }

    internal bool RequiresSerialization
    {
      get
      {
        // An element with only a generated key needs no output, because that key can be rebuilt
        // from its parent.
        return this.ContainsText || this.UserDefinedKey || !string.IsNullOrEmpty (this.Comment);
      }
    }

    [XmlIgnore]
    [Obsolete ("This property is obsolete, please use the [MaxValueValidation] attribute instead", true)]
    [ReadOnly (true)]
    public int? MaxTextLength
    {
      get
      {
        return this.maxTextLength;
      }
      set
      {
        this.ReplaceValue (ref this.maxTextLength, value,
                                                      "MaxTextLength");
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether the <see cref="Key" /> is user defined. If not, the key is dynamically generated.  [user defined key].
    /// </summary>
    /// <value><c>true</c> if key is user defined; otherwise, <c>false</c>.</value>
    [XmlIgnore]
    public bool UserDefinedKey
    {
      get
      {
        return this.userDefinedKey;
      }
      set
      {
        if (this.ReplaceValue (ref this.userDefinedKey, value,
                                                      USER_DEFINED_KEY_ATTRIBUTE_NAME)) {

          // Switching back to a generated key rebuilds it immediately. Switching to a user key
          // keeps the current value.
          if (! this.userDefinedKey) {
            this.UpdateKey();
          }

          if (this.AutomaticUpdateEnabled) {
            this.BelongsToExternalDataModel = false;
          }
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether the <see cref="Key" /> is user defined. If not, the key is dynamically generated.  [user defined key].
    /// </summary>
    /// <value><c>true</c> if key is user defined; otherwise, <c>false</c>.</value>
    [XmlAttribute ("UserDefinedKey")]
    [Browsable (false)]
    [CanBeNull]
    public string UserDefinedKeyElement
    {
      get
      {
        // The attribute is written only when the key is user defined. An absent attribute (null)
        // reads back as false. XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and
        // throws FormatException otherwise.
        return this.UserDefinedKey ? XmlConvert.ToString (true) : null;
      }
      set
      {
        if (value != null) {
          this.UserDefinedKey = XmlConvert.ToBoolean (value);
        } else {
          this.UserDefinedKey = false;
        }
      }
    }

    /// <summary>
    ///   Gets or sets the parent of the resource.
    /// </summary>
    /// <value>The parent.</value>
    [XmlIgnore]
    [Browsable (false)]
    [CanBeNull]
    public object Parent
    {
      get
      {
        return this.parent;
      }

      set
      {
        // The key is rebuilt and Parent is raised only when the reference really changes.
        if (this.ReplaceParent (ref this.parent, value)) {
          this.UpdateKey();

          OnPropertyChanged (new PropertyChangedEventArgs ("Parent"));
        }
      }
    }

    /// <summary>
    ///   Some resources have a parent as well as an additional field for a unique resource,
    ///   e.g. topology nodes are connected to a parent including additional fields, domain entries or label definitions are connected to
    ///   their names, attributes to the parent, ...
    ///   The resource key generation could be integrated into the resource object, if the resource object would be extended with a property
    ///   containing this field. The property must provide a not empty value, otherwise the key is not changed.
    /// </summary>
    [XmlIgnore]
    [Browsable (false)]
    [CanBeNull]
    public string ResourceKeyAddition
    {
      get
      {
        return this.resourceKeyAddition;
      }
      set
      {
        // The addition is part of several key formats, so any change rebuilds the key.
        if (this.ReplaceValue (ref this.resourceKeyAddition, value, "ResourceKeyAddition")) {
          UpdateKey();
        }
      }
    }

    [NotNull]
    private static IDictionary<Type, string []> RequiresKeyGenerationDict
    {
      get
      {
        if (requiresKeyGenerationDict == null) {
          requiresKeyGenerationDict = InitRequiresKeyGenerationDict();
        }
        return requiresKeyGenerationDict;
      }
    }


    #endregion

    #region Public Methods



    /// <summary>
    ///   Determines whether the specified <see cref="object" /> is equal to the current <see cref="object" />.
    /// </summary>
    /// <param name="obj"> The <see cref="object" /> to compare with the current <see cref="object" />.</param>
    /// <returns></returns>
    public override bool Equals ([CanBeNull] object obj)
    {
      ResourceElement other = obj as ResourceElement;
      if (other == null)
        return false;

      return this.Equals (other);
    }

    /// <summary>
    ///   Serves as a hash function for a particular type.
    /// </summary>
    /// <returns> A hash code for the current <see cref="object" />.</returns>
    public override int GetHashCode()
    {
      int hash = !string.IsNullOrEmpty (this.Text) ? this.Text.GetHashCode() : 0;
      if (!string.IsNullOrEmpty (this.Comment)) {
        hash ^= this.Comment.GetHashCode();
      } else {
        XmlUpdateNode.RotateHashCode (hash, 21);
      }
      return hash;
    }

    /// <summary>
    ///   Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns> A <see cref="string"/> that represents this instance. </returns>
    [JetBrains.Annotations.NotNull]
    public override string ToString()
    {
      return this.Text ?? string.Empty;
    }
    #endregion

    /// <summary>
    ///  Do nothing.
    /// </summary>
    public override void InitWithValidatingValues()
    {
    }

    public void UpdateKey()
    {
      // A user-defined key is never overwritten. Generation also needs a parent and enabled
      // automation.
      if (this.UserDefinedKey || this.Parent == null || !this.AutomaticUpdateEnabled) {
        return;
      }

      string oldKey = this.Key;
      string newKey = this.GetKey();

      // The key is assigned only when it differs, which avoids change notifications for identical
      // keys.
      if (! string.Equals (newKey, oldKey, StringComparison.InvariantCulture)) {
        this.Key = newKey;
      }
    }

    [CanBeNull]
    private string GetKey()
    {
      // The key is a type prefix plus identifying values of the parent, and the first matching
      // type check wins. Example: a FeatureClassNode named "Pipe Main" gives "fcPipe Main", which
      // becomes "fcPipe_Main".
      if (this.Parent == null) {
        return null;
      }

      string key;
      if (this.Parent is TopicNode) {
        key = "topic" + ((TopicNode)this.Parent).Name;
      } else if (this.Parent is FeatureClassNode) {
        key = "fc" + ((FeatureClassNode)this.Parent).Name;
      } else if (this.Parent is TableAttributeNode) {
        // Attribute, topology and utility model keys need ResourceKeyAddition. Without it, null is
        // returned.
        if (string.IsNullOrEmpty (this.ResourceKeyAddition)) {
          return null;
        }
        key = "attr" + ((TableAttributeNode)this.Parent).Name + this.ResourceKeyAddition;
      } else if (this.Parent is DomainTableNode) {
        key = "domain" + ((DomainTableNode)this.Parent).Name;
      } else if (this.Parent is DomainEntryNode) {
        // A domain entry key uses its table name, so it cannot be built while the entry has no
        // table.
        if (((DomainEntryNode)this.Parent).Parent == null) {
          return null;
        }
        key = "domainValue" + ((DomainEntryNode)this.Parent).Parent.Name + "_" + ((DomainEntryNode)this.Parent).Id + this.ResourceKeyAddition;
      } else if (this.Parent is TopologyNode) {
        if (string.IsNullOrEmpty (this.ResourceKeyAddition)) {
          return null;
        }
        key = "topology" + ((TopologyNode)this.Parent).Name + this.ResourceKeyAddition;
      } else if (this.Parent is UtilityModelNode) {
        if (string.IsNullOrEmpty (this.ResourceKeyAddition)) {
          return null;
        }
        key = "utilityModel" + ((UtilityModelNode)this.Parent).Name + this.ResourceKeyAddition;
      } else if (this.Parent is UpdateVersionNode) {
        // Dots become underscores. Example: version 2.1.0 gives "updateVersion2_1_0".
        key = "updateVersion" + ((UpdateVersionNode)this.Parent).Version.ToString().Replace (".", "_");
      } else if (this.Parent is VersionGraph) {
        if (((VersionGraph)this.Parent).DataModelCode == null) {
          return null;
        }

        key = "versionGraph" + ((VersionGraph)this.Parent).DataModelCode.ToString().Replace (".", "_");
      } else if (this.Parent is CellNode) {
        CellNode cellNode = (CellNode)this.Parent;
        string attributeName = cellNode.AttributeName;
        if (string.IsNullOrEmpty (attributeName)) {
          return null;
        }

        // The invariant culture makes the value part the same on every machine locale.
        key = "cellValue" + attributeName + '_' + Convert.ToString (cellNode.Value, CultureInfo.InvariantCulture);
      } else if (this.Parent is IntersectionNode) {
        key = "intersection" + ((IntersectionNode)this.Parent).Name + this.ResourceKeyAddition;
      } else if (this.Parent is LabelDefNode) {
        key = "lblDef" + ((LabelDefNode)this.Parent).Id + "Name";
      } else if (this.Parent is LinearReferenceSystemNode) {
        key = "lrs" + ((LinearReferenceSystemNode)this.Parent).Name;
      } else {
        // not supported a owner
        return Guid.NewGuid().ToString();
      }

      return ReplaceInvalidResourceKeyCharacters (key);
    }

    /// <summary>
    /// Replaces the invalid resource key characters.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    [CanBeNull]
    [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.ToString", Justification = "Behaviour is required")]
    private static string ReplaceInvalidResourceKeyCharacters ([CanBeNull] string key)
    {
      if (key == null) {
        return null;
      }

      StringBuilder result = new StringBuilder (key.Length);

      // Letters are kept, and digits are kept only when they are not the first character. Every
      // other character becomes '_', so the length never changes. Example: "3.1a" gives "__1a".
      foreach (char c in key) {
        if (Char.IsLetter (c)) {
          result.Append (c);
        } else if (Char.IsDigit (c) && result.Length > 0) {
          result.Append (c);
        } else {
          result.Append ('_');
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Handlers are removed from the old parent before the swap and added to the new one after it.
    /// The false result for the same reference keeps handlers from being attached twice.
    /// </summary>
    private bool ReplaceParent<TParent> ([CanBeNull] ref TParent parentField, [CanBeNull] TParent newParent)
    {
      if (ReferenceEquals (parentField, newParent)) {
        return false;
      }

      if (parentField is INotifyPropertyChanged) {
        ((INotifyPropertyChanged)parentField).PropertyChanged -= this.Parent_PropertyChanged;
      }

      if (parentField is IUpdateAutomation) {
        ((IUpdateAutomation)parentField).AutomaticUpdateChanged -= this.Parent_AutomaticUpdateChanged;
      }

      parentField = newParent;

      if (parentField is IUpdateAutomation) {
        ((IUpdateAutomation)parentField).AutomaticUpdateChanged += this.Parent_AutomaticUpdateChanged;
        // The element takes the automation flag of its new parent. Setting it to true rebuilds the
        // key with the new parent already in place.
        this.AutomaticUpdateEnabled = ((IUpdateAutomation)parentField).AutomaticUpdateEnabled;
      }

      if (parentField is INotifyPropertyChanged) {
        ((INotifyPropertyChanged)parentField).PropertyChanged += this.Parent_PropertyChanged;
      }

      return true;
    }

    private void Parent_PropertyChanged ([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
      if (!this.AutomaticUpdateEnabled || string.Equals (this.ResourceKeyAddition, e.PropertyName, StringComparison.OrdinalIgnoreCase)) {
        return;
      }

      // A parent marked for deletion does not cause its resources to regenerate keys.
      if (this.Parent is IOperation && ((IOperation)this.Parent).Operation == StructureOperation.Delete) {
        return;
      }

      string[] propertyNames;
      // Only properties listed for the sender's type trigger regeneration. Other property changes
      // are ignored.
      if (RequiresKeyGenerationDict.TryGetValue (sender.GetType(), out propertyNames)) {
        foreach (string propertyName in propertyNames) {
          if (string.Equals (propertyName, e.PropertyName, StringComparison.OrdinalIgnoreCase)) {
            this.UpdateKey();
            break;
          }
        }
      }
    }

    private void Parent_AutomaticUpdateChanged ([NotNull] object sender, [NotNull] EventArgs e)
    {
      IUpdateAutomation parentItem = (IUpdateAutomation) sender;
      // The element follows the parent's automation flag whenever it changes.
      this.AutomaticUpdateEnabled = parentItem.AutomaticUpdateEnabled;
    }

    /// <summary>
    /// Compares the current instance to another object of the same type and returns an integer that indicates whether the current instance precedes, 
    /// follows, or occurs in the same position in the sort order as the other object.
    /// </summary>
    /// <param name="obj">An object to compare with this instance.</param>
    /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This 
    ///   instance precedes <paramref name="obj" /> in the sort order. Zero This instance occurs in the same position in the sort order as <paramref name="obj" />.
    ///   Greater than zero This instance follows <paramref name="obj" /> in the sort order.</returns>
    int IComparable.CompareTo ([CanBeNull] object obj)
    {
      return this.CompareTo (obj as ResourceElement);
    }

    public int CompareTo ([CanBeNull]ResourceElement other)
    {
      if (ReferenceEquals (this, other)) {
        return 0;
      }

      if (other == null) {
        return -1;
      }

      // Ordinal comparison keeps the order independent of culture. Text is compared first, then
      // Comment, with null treated as empty.
      int result = string.Compare (this.Text ?? string.Empty, other.Text ?? string.Empty, StringComparison.Ordinal);

      if (result == 0) {
        result = string.Compare (this.Comment ?? string.Empty, other.Comment ?? string.Empty, StringComparison.Ordinal);
      }

      if (result == 0) {
        // Generated keys are left out of the comparison. When neither key is user defined,
        // elements with equal text and comment compare as 0.
        if (this.UserDefinedKey || other.UserDefinedKey) { // differentiate strongly typed keys
          result = string.Compare (this.Key ?? string.Empty, other.Key ?? string.Empty, StringComparison.Ordinal);
        }
      }

      // the Key is not relevant - because it depends on the resource element index in the tree
      // thus compare it only if one of the keys is a user defined one
      return result;
    }

    [NotNull]
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    [NotNull]
    public ResourceElement Clone()
    {
      // Fields are copied directly, bypassing the setters. Parent and ResourceKeyAddition are not
      // copied, so the clone is detached, and setting AutomaticUpdateEnabled last cannot rebuild
      // its key because it has no parent.
      return new ResourceElement
             {
               key = this.Key,
               text = this.Text,
               comment = this.Comment,
               userDefinedKey = this.UserDefinedKey,
               UnknownAttributes = CloneCollection (this.UnknownAttributes),
               UnknownElements = CloneCollection (this.UnknownElements),
               BelongsToExternalDataModel = this.BelongsToExternalDataModel,
               AutomaticUpdateEnabled = this.AutomaticUpdateEnabled
             };
    }
  }

  partial class ResourceElement
  {
    #region Equality

    /// <summary>
    ///   Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    ///   true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals ([CanBeNull] ResourceElement other)
    {
      // Equality follows CompareTo, so it uses the same text, comment and user-key rules.
      return CompareTo (other) == 0;
    }
    #endregion
  }
}
