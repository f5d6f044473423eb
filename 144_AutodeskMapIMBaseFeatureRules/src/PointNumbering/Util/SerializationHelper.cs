using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.PNAutomaticSetting;
using System.Globalization;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using static Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer.PNRasterPlanLayer;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util
{
  /// <summary>
  /// Support serialization and deserialization
  /// </summary>
  internal static class SerializationHelper
  {
    /// <summary>
    /// Field separator of the bounding box text. It must not appear inside a field, which is why
    /// the prefix is escaped.
    /// </summary>
    const char SPLITCHARACTER = ';';
    #region CustomBodyTool

    /// <summary>
    /// Serialize Point numbering plan definition object to string
    /// </summary>
    /// <typeparam name="T">Point numbering plan definition</typeparam>
    /// <param name="obj">Point numbering plan definition object</param>
    /// <returns>String of point numbering plan definition object</returns>
    internal static string CustomSerializeObject<T>(T obj) where T : PNRasterPlanDefinition
    {
      if (obj == null) throw new ArgumentNullException("obj");
      StringBuilder sbBody = new StringBuilder(50);
      // A ';' in the prefix is written as '/', and deserialization does not turn it back, so such
      // a prefix comes back changed.
      sbBody.Append(obj.Prefix == null ? null : obj.Prefix.Replace(SPLITCHARACTER, '/'));
      sbBody.Append(SPLITCHARACTER);
      // Missing coordinates leave an empty field, so the text always has exactly five fields.
      // Example: "P1;100.5;;200;300".
      if (obj.EastingMinimum != null)
        sbBody.Append(Convert.ToString(obj.EastingMinimum.Value, CultureInfo.InvariantCulture));
      sbBody.Append(SPLITCHARACTER);
      if (obj.NorthingMinimum != null)
        sbBody.Append(Convert.ToString(obj.NorthingMinimum.Value, CultureInfo.InvariantCulture));
      sbBody.Append(SPLITCHARACTER);
      if (obj.EastingMaximum != null)
        sbBody.Append(Convert.ToString(obj.EastingMaximum.Value, CultureInfo.InvariantCulture));
      sbBody.Append(SPLITCHARACTER);
      if (obj.NorthingMaximum != null)
        sbBody.Append(Convert.ToString(obj.NorthingMaximum.Value, CultureInfo.InvariantCulture));

      // Coordinates use the invariant culture so that the text parses the same way whatever the
      // machine locale.
      return sbBody.ToString();
    }

    /// <summary>
    /// Deserialize Point numbering plan definition object from string
    /// </summary>
    /// <typeparam name="T">Point numbering plan definition</typeparam>
    /// <param name="customBody">String of point numbering plan definition object</param>
    /// <returns>Point numbering plan definition object</returns>
    internal static T CustomDeserializeObject<T>(string customBody) where T : PNRasterPlanDefinition, new()
    {
      // Empty text is rejected instead of producing a definition with every field unset.
      if (string.IsNullOrEmpty(customBody)) throw new ArgumentNullException("customBody");
      string[] splitBody = customBody.Split(SPLITCHARACTER);
      // Any other field count, for example from an unescaped ';', is treated as corrupt data.
      if (splitBody.Length != 5)
        throw new NotSupportedException("Point numbering plan raster bounding box definition is corrupt.");

      T location = new T();
      // Empty fields stay unset, which mirrors the null values dropped during serialization.
      if (!string.IsNullOrEmpty(splitBody[0]))
        location.Prefix = splitBody[0];

      if (!string.IsNullOrEmpty(splitBody[1]))
        location.EastingMinimum = Convert.ToDouble(splitBody[1], CultureInfo.InvariantCulture);

      if (!string.IsNullOrEmpty(splitBody[2]))
        location.NorthingMinimum = Convert.ToDouble(splitBody[2], CultureInfo.InvariantCulture);

      if (!string.IsNullOrEmpty(splitBody[3]))
        location.EastingMaximum = Convert.ToDouble(splitBody[3], CultureInfo.InvariantCulture);

      if (!string.IsNullOrEmpty(splitBody[4]))
        location.NorthingMaximum = Convert.ToDouble(splitBody[4], CultureInfo.InvariantCulture);

      return location;
    }
    #endregion

    #region XmlTool

    /// <summary>
    /// Serialize Object to XMl string
    /// </summary>
    /// <typeparam name="T">The object type</typeparam>
    /// <param name="obj">The object</param>
    /// <returns>A xml string</returns>
    internal static string XMLSerializeObject<T>(T obj) where T : class
    {
      if (obj == null) throw new ArgumentNullException("obj");

      string xmlBody;
      MemoryStream stream = null;
      try
      {
        stream = new MemoryStream();
        // The UTF-8 writer also puts an encoding declaration into the text; the stream is read
        // back as UTF-8 to match.
        XmlTextWriter xtw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
        // Uses the runtime type, so the properties of a derived object are written too, not only
        // those of T.
        XmlSerializer xs = new XmlSerializer(obj.GetType());
        xs.Serialize(xtw, obj);
        // Read after Serialize returns; the resulting text is decoded from the whole buffer.
        xmlBody = System.Text.Encoding.UTF8.GetString(stream.ToArray());
      }
      finally
      {
        if (stream != null) stream.Close();
      }

      return xmlBody;
    }

    /// <summary>
    /// Deseriaze object from XMl string
    /// </summary>
    /// <typeparam name="T">The object type</typeparam>
    /// <param name="xmlbody">The xml string</param>
    /// <returns>The object</returns>
    internal static T XMLDeserializeObject<T>(string xmlbody) where T : class
    {
      byte[] buffer = System.Text.Encoding.UTF8.GetBytes(xmlbody);
      MemoryStream stream = new MemoryStream(buffer);
      XmlSerializer ser = new XmlSerializer(typeof(T));
      // DTDs are refused and no external resources are resolved, so the stored text cannot pull in
      // outside content.
      XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

      // A root element that does not match T makes the deserializer throw an
      // InvalidOperationException.
      return (T)ser.Deserialize(XmlReader.Create(stream, settings));
    }

    #endregion
  }
}
