namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;

  using Autodesk.Map.IM.Data.DAL.Schema;
  using Autodesk.Map.IM.Data.DAL.SqLite.Properties;
  using Autodesk.Map.IM.Exception;

  /// <summary>
  /// Maps to Topmap's following error message:
  /// « Invalid FDO feature class geometry property definition for [table/class 'INDREGION', property 'SHAPE'] :
  /// The specified geometry property does not have a spatial index. »
  /// </summary>
  [Serializable]
  public class NoSpatialIndexFoundException : IndustryModelException, IConfigurationRelatedException
  {
    /// <summary>
    /// The message needs the table and attribute names, so a null attribute yields a null message
    /// in the base call and is then rejected here; a table-less attribute formats with an empty
    /// table name.
    /// </summary>
    internal NoSpatialIndexFoundException(IAttribute attribute)
      : base(attribute == null ? null : string.Format(CultureInfo.CurrentCulture, Resources.NoSpatialIndexFound, attribute.Table == null ? String.Empty : attribute.Table.Name, attribute.Name))
    {
      // This check runs only after the base constructor, which is why the base argument guards
      // null itself.
      if (attribute == null)
      {
        throw new ArgumentNullException("attribute");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NoSpatialIndexFoundException" /> class.
    /// </summary>
    /// <param name="info">Stores all the data needed to serialize or deserialize an object. This class cannot be inherited.</param>
    /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
    protected NoSpatialIndexFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }
  }
}
