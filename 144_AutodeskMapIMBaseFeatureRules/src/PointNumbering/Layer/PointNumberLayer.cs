using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.PNAutomaticSetting;
using Autodesk.Map.IM.BaseFeatureRules.Properties;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer
{
  /// <summary>
  /// The point numbering of a document: which <see cref="PointNumberType"/> is active and the layer that makes the
  /// prefixes of that type. One instance per connection; the values live in the document's settings.
  /// </summary>
  public class PointNumberLayer
  {
    private const string KEY_ACTIVETYPE = "ActiveType";

    private readonly AutomaticPointNumberSettings settings;

    private PointNumberLayer(TBConnection connection)
    {
      settings = new AutomaticPointNumberSettings(connection);
    }

    /// <summary>The point number layer of <paramref name="connection"/>.</summary>
    public static PointNumberLayer GetInstance(TBConnection connection)
    {
      if (connection == null) throw new ArgumentNullException("connection");

      var key = new UserTagKey(typeof(PointNumberLayer));
      PointNumberLayer layer;
      if (!connection.UserTags.TryGetValue(key, out layer) || layer == null)
      {
        layer = new PointNumberLayer(connection);
        connection.UserTags.Add(key, layer);
      }
      return layer;
    }

    /// <summary>The numbering type in force; <see cref="PointNumberType.None"/> until one is chosen.</summary>
    public PointNumberType ActiveType
    {
      get { return (PointNumberType)settings.Read(KEY_ACTIVETYPE, (int)PointNumberType.None); }
      set { settings.Write(KEY_ACTIVETYPE, (int)value); }
    }

    /// <summary>The layer of <see cref="ActiveType"/> (the admin page reads its description for every type but Document).</summary>
    public PointNumberLayerBase ActiveLayer
    {
      get
      {
        switch (ActiveType)
        {
          case PointNumberType.Document:
            return new PNDocumentLayer(settings);
          case PointNumberType.RasterPlan:
            return new PNRasterPlanLayer(settings);
          default:
            return new PointNumberLayerBase(settings, ActiveType);
        }
      }
    }

    /// <summary>
    /// Whether <paramref name="increment"/> fits the active layer's increment width (at most IncrementSize digits).
    /// </summary>
    public bool ValidateIncrementValue(long? increment)
    {
      PointNumberLayerBase layer = ActiveLayer;
      if (increment == null || layer == null || increment.Value < 0) return false;
      return increment.Value.ToString(CultureInfo.InvariantCulture).Length <= layer.IncrementSize;
    }
  }

  /// <summary>
  /// The settings one numbering type keeps: the increment width and the exception prefix, whose counter numbers the
  /// points that get no prefix of their own. A type without prefixes of its own numbers through the exception prefix.
  /// </summary>
  public class PointNumberLayerBase
  {
    /// <summary>Six digits, the width of the default increment range (1 to 999999).</summary>
    private const int DEFAULT_INCREMENTSIZE = 6;

    private readonly AutomaticPointNumberSettings settings;
    private readonly PointNumberType type;

    internal PointNumberLayerBase(AutomaticPointNumberSettings settings, PointNumberType type)
    {
      this.settings = settings;
      this.type = type;
    }

    /// <summary>The name of the numbering type.</summary>
    public string Name
    {
      get { return type.ToString(); }
    }

    /// <summary>What the numbering type does, as the admin page shows it.</summary>
    public string Description
    {
      get { return Resources.ResourceManager.GetString("PointNumber" + type + "Description", Resources.Culture); }
    }

    /// <summary>Digits of the increment part of a point number.</summary>
    public int IncrementSize
    {
      get { return settings.Read(Key("IncrementSize"), DEFAULT_INCREMENTSIZE); }
      set { settings.Write(Key("IncrementSize"), value); }
    }

    /// <summary>Prefix of the points whose own prefix is missing or whose increment is out of range.</summary>
    public string ExceptionPrefix
    {
      get { return settings.Read(Key("ExceptionPrefix"), Resources.PointNumberingDefaultExceptionPrefix); }
      set { settings.Write(Key("ExceptionPrefix"), value); }
    }

    /// <summary>The prefix of <paramref name="feature"/>'s point number; null when the type gives none.</summary>
    public virtual string GetPrefix(Feature feature)
    {
      return null;
    }

    internal AutomaticPointNumberSettings Settings
    {
      get { return settings; }
    }

    /// <summary>The settings key of <paramref name="name"/> for this type.</summary>
    internal string Key(string name)
    {
      return type + "." + name;
    }
  }

  /// <summary>
  /// Document numbering: one prefix for every point of the document.
  /// </summary>
  public class PNDocumentLayer : PointNumberLayerBase
  {
    internal PNDocumentLayer(AutomaticPointNumberSettings settings)
      : base(settings, PointNumberType.Document)
    {
    }

    /// <summary>The prefix of all point numbers of the document.</summary>
    public string Prefix
    {
      get { return Settings.Read(Key("Prefix"), string.Empty); }
      set { Settings.Write(Key("Prefix"), value); }
    }

    public override string GetPrefix(Feature feature)
    {
      return Prefix;
    }
  }
}
