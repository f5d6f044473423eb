/*
 * Defines the serializable exceptions for missing tables and fields, duplicate table mappings,
 * disallowed file names, features deleted in a job or outside their feature class, inapplicable
 * feature rules and unsupported data types. All derive from IndustryModelException and build their
 * messages by formatting resource strings, most with the current culture. The variants that take a
 * connection or table add the connection's SafeConnectionString to the message. Each type also has
 * a constructor that rebuilds it from serialization data.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data
{
	[Serializable]
	public class TableNotFoundException : IndustryModelException
	{
    /// <summary>
    /// Reads the name and connection from the table, so table must not be null.
    /// </summary>
    public TableNotFoundException(Table table)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextTableNotFoundWithConnection,
                      table.Name, table.Connection.Identifier.SafeConnectionString))
    {
    }

    public TableNotFoundException(String tableName, Connection connection)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextTableNotFoundWithConnection, tableName, connection.Identifier.SafeConnectionString))
    {
    }

    /// <summary>
    /// Variant without connection details, using the shorter resource message.
    /// </summary>
    public TableNotFoundException(String tableName)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextTableNotFound, tableName))
		{
		}

    protected TableNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Takes an already formatted message; the bool is ignored and only gives this constructor a
    /// signature different from the one taking a table name.
    /// </summary>
    protected TableNotFoundException(string message, bool dummy)
      : base(message)
    {
    }
  }


  /// <summary>
  /// Derives from TableNotFoundException, so handlers catching that type, such as
  /// DomainEntries.LoadDomainEntries, also catch this one.
  /// </summary>
  [Serializable]
  internal class TableNotFoundInWhereClauseException : TableNotFoundException
  {
    /// <summary>
    /// Formats the where clause into its own message and passes it through the message constructor,
    /// passing true for the ignored flag.
    /// </summary>
    public TableNotFoundInWhereClauseException(String whereClause)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextTableInWhereClauseNotFound, whereClause), true)
    {
    }

    protected TableNotFoundInWhereClauseException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  [Serializable]
  public class TableMappingEntryAlreadyExistsException : IndustryModelException
  {
    public TableMappingEntryAlreadyExistsException()
      : base(Properties.Resources.ExceptionTextTableMappingEntryAlreadyExists)
    {
    }

    protected TableMappingEntryAlreadyExistsException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  [Serializable]
  public class FieldNotFoundException : IndustryModelException
  {
    /// <summary>
    /// The message names the table, the field and the connection.
    /// </summary>
    public FieldNotFoundException(Table table, String fieldName)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextAttributeNotFoundWithConnection,
                      table.Name, fieldName, table.Connection.Identifier.SafeConnectionString))
    {
    }

    public FieldNotFoundException(String tableName, String fieldName, Connection connection)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextAttributeNotFoundWithConnection, tableName, fieldName, connection.Identifier.SafeConnectionString))
    {
    }

    public FieldNotFoundException(String tableName, String fieldName)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextAttributeNotFound, tableName,
                      fieldName))
    {
    }



    protected FieldNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  [Serializable]
  public class FileNameNotAllowedException : IndustryModelException
  {
    public FileNameNotAllowedException(String fileName)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextFileNameNotAllowed, fileName))
    {      
    }

    protected FileNameNotAllowedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }    
  }

  [Serializable]
  public class FeatureJobDeletedException : IndustryModelException
  {
    /// <summary>
    /// The message carries the feature's FID.
    /// </summary>
    internal FeatureJobDeletedException(Feature aFeature)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextFeatureDeletedInJob, aFeature.FID))
    {      
    }

    protected FeatureJobDeletedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }  

  [Serializable]
  public class FeatureRuleNotApplicableToFClassException : IndustryModelException
  {
    /// <summary>
    /// The message names the rule and the feature class.
    /// </summary>
    internal FeatureRuleNotApplicableToFClassException(String featureRule, String fcName)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextFeatureRuleNotApplicableToFClass, featureRule, fcName))
    {}

    protected FeatureRuleNotApplicableToFClassException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  [Serializable]
	public class UnsupportedDataTypeException : IndustryModelException
	{
    public UnsupportedDataTypeException(String type)
      : base(String.Format(Properties.Resources.ExceptionTextUnsupportedDataType, type))
		{
		}

    public UnsupportedDataTypeException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  [Serializable]
  public class WrongFeatureClassException : IndustryModelException
  {
    /// <summary>
    /// The message combines the feature's FID with the feature class caption.
    /// </summary>
    internal WrongFeatureClassException(FeatureClass featureClass, Feature feature)
      : base(
        String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextFeatureNotInFeatureClass,
                      feature.FID, featureClass.Caption))
    {

    }

    protected WrongFeatureClassException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }  
}
