using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using LogicalFlow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Configuration node for logical topology</summary>
  [Serializable]
  public partial class LogicalTopologyNode : TopologyNode
  {
      private LogicalFlow defaultFlow = LogicalFlow.Forward;
      private System.Collections.ObjectModel.ObservableCollection<Pair<string>> allowedConnectionNames;
      private System.Collections.ObjectModel.ObservableCollection<string> featureClasses;
      private double defaultPointSnap = 0.05;

    /// <summary>Constructor</summary>
    public LogicalTopologyNode()
    {
      // Same defaults as the field initializers, which the serialization constructor below keeps,
      // so a node built in code and one read back start out alike.
      defaultFlow = LogicalFlow.Forward;
      defaultPointSnap = 0.05;
      AllowedConnectionNames = new System.Collections.ObjectModel.ObservableCollection<Pair<string>>();
      FeatureClasses = new System.Collections.ObjectModel.ObservableCollection<string>();
    }

    /// <summary>Constructor</summary>
    protected LogicalTopologyNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The defaults are field initializers, which run before the base constructor restores the
      // stored values; the collections are not created in this constructor and are expected to be
      // filled elsewhere.
    }

    /// <summary>Default flow</summary>
    [XmlAttribute]
    [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(LocalizedEnumConverter))]
    public LogicalFlow DefaultFlow
    {
      get { return defaultFlow; }
      set { ReplaceValue(ref defaultFlow, value, nameof(DefaultFlow)); }
    }

    /// <summary>Default point snap</summary>
    [XmlAttribute]
    public double DefaultPointSnap
    {
      get { return defaultPointSnap; }
      set { ReplaceValue(ref defaultPointSnap, value, nameof(DefaultPointSnap)); }
    }

    /// <summary>Features classes</summary>
    [NotNull]
    [XmlArray]
    [XmlArrayItem("FeatureClass", typeof(string))]
    public System.Collections.ObjectModel.ObservableCollection<string> FeatureClasses
    {
      get { return featureClasses; }
      [DelegationMethod]
      set
      {
        // Replacing the collection moves the change handler to the new one, so edits inside the
        // list raise a FeatureClasses change.
        ReplaceCollection(ref featureClasses, value, (sender, args) => OnPropertyChanged(nameof(FeatureClasses)), nameof(FeatureClasses));
      }
    }

    /// <summary>Allowed connection names</summary>
    [NotNull]
    [XmlArray]
    [Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(UITypeEditor))]
    public System.Collections.ObjectModel.ObservableCollection<Pair<string>> AllowedConnectionNames
    {
      get { return allowedConnectionNames; }
      [DelegationMethod]
      set
      {
        ReplaceCollection(ref allowedConnectionNames, value, (sender, args) => OnPropertyChanged(nameof(AllowedConnectionNames)), nameof(AllowedConnectionNames));
      }
    }

    /// <summary>
    /// This array contains the current values of AllowedConnectionNames.
    /// </summary>
    /// <remarks>Used by xaml.</remarks>
    [NotNull]
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public string[,] AllowedConnectionNamesArray
    {
      get
      {
        // One row per pair: column 0 holds First and column 1 holds Second. An empty list gives a
        // 0 by 2 array, never null.
        var array = new string[AllowedConnectionNames.Count, 2];
        var count = 0;
        foreach (var pair in AllowedConnectionNames)
        {
          array[count, 0] = pair.First;
          array[count, 1] = pair.Second;
          count++;
        }
        return array;
      }
    }

    /// <summary>Compares nodes</summary>
    public override int CompareTo(StructureNode other)
    {
      var node = other as LogicalTopologyNode;
      if (node == null)
      {
        // Ordering across kinds: area topology nodes sort before logical ones and every other kind
        // sorts after them.
        if (other is AreaTopologyNode)
          return 1;
        return -1;
      }
      // Same type, so ordering falls to the name-based overload below.
      return CompareTo(node);
    }

    /// <summary>Returns hash code</summary>
    public override int GetHashCode()
    {
      // Mixing in the type name keeps this hash apart from other topology nodes that share the
      // same base hash.
      return base.GetHashCode() ^ "LogicalTopologyNode".GetHashCode();
    }

    /// <summary>Compares trees</summary>
    public bool Equals([CanBeNull] LogicalTopologyNode other)
    {
      // Equality is name only, case-insensitive, so two nodes with different flow or snap settings
      // still count as equal.
      return CompareTo(other) == 0;
    }

    /// <summary>Compares trees</summary>
    public int CompareTo([CanBeNull] LogicalTopologyNode other)
    {
      // Null sorts after any node here, so Equals(null) is false.
      if (other == null)
        return -1;
      return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>Inits with valid values</summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();
      // A node marked for deletion only needs the base values, so no sample name is set.
      if (Operation == StructureOperation.Delete)
        return;

      // The sample name gets a suffix from 1 to 999998, because the upper bound of Next is
      // exclusive.
      Name = $"LOGICAL_TOPO_{randomGeneratorForDefaultValues.Next(1, 999999)}";
    }
  }
}
