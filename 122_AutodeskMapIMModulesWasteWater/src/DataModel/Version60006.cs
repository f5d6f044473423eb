using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Tools.Threading;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using log4net;
using MethodInfoType = System.Reflection.MethodInfo;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel {
  /// <summary>
  /// Assigns existing pictures from the attached document manager table to the new picture attributes in the 
  /// observation feature classes.
  /// </summary>
  internal class Version60006 {
    private static readonly ILog logger = LogManager.GetLogger(MethodInfoType.GetCurrentMethod().DeclaringType);

    private const string documentManagerTableName = "TB_FEATURE_DOCUMENT";
    private readonly string[] observationFcNames = new[] { "WW_SECTION_OBSERVE", "WW_MANHOLE_OBSERVE", "WW_SITE_OBSERVE" };
    private const string observationPictureNamePlaceholder = "PICTURE_{0}";

    /// <summary>
    /// Extensions are compared without the leading dot and ignoring case; the set also grows at
    /// runtime when a numeric extension is found.
    /// </summary>
    private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> pictureFileExtensionWhiteList;
    /// <summary>
    /// IDs of attachments whose file was placed in a picture attribute. Only these rows are deleted
    /// later; an ID is removed again when no free picture attribute was left for it.
    /// </summary>
    private readonly Autodesk.Map.IM.Collections.Generic.HashSet<long> migratedDocManagerIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

    private readonly TBConnection tbConnection;
    private readonly XmlBasedDocumentStructureVersion structureVersion;

    public Version60006([NotNull] TBConnection tbConnection, [NotNull] XmlBasedDocumentStructureVersion structureVersion) {
      if (tbConnection == null) {
        throw new ArgumentNullException("tbConnection");
      }
      if (structureVersion == null) {
        throw new ArgumentNullException("structureVersion");
      }

      this.tbConnection = tbConnection;
      this.structureVersion = structureVersion;

      this.pictureFileExtensionWhiteList = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase) {
        "bmp",
        "gif",
        "jpg",
        "jpeg",
        "png",
        "tif",
        "tiff",
        "yuv",
        "ico"
      };

      // Extensions can also be numeric for PC3K which is from around 000 to 100. As the document structures can
      // only contains the max value, we need to add it all manually
      for (uint i = 0; i <= 100; i++) {
        // Adds "000" through "100"; for example 7 becomes "007", so a file "scan.007" matches.
        this.pictureFileExtensionWhiteList.Add(string.Format(CultureInfo.InvariantCulture, "{0:D3}", i));
      }
    }

    internal void UpdateStructure([CanBeNull] IStatusDisplay status) {
      status = status ?? new DummyStatusDisplay();
      this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version60006_GeneralDescription);

      Connection connection;
      if (this.tbConnection.IsJobEnabled) {
        connection = this.tbConnection.Jobs.JobConnection;
      } else {
        connection = this.tbConnection;
      }

      // Feature updates run on the consumer thread, and the deletes on this thread, all inside
      // this one transaction, so a background failure rolls back both.
      using (Transaction transaction = connection.BeginTransaction()) {
        try {
          // At most 200 pending updates are buffered between producer and consumer.
          using (ProducerConsumer<ProducerConsumerExchangeData> producerConsumer = new ProducerConsumer<ProducerConsumerExchangeData>(200)) {
            producerConsumer.RunConsumerInBackgroundThread(ConsumerThread, null);

            // Disposing the callback ends production, which lets the consumer loop finish once the
            // queue is drained.
            using (ProducerCallback<ProducerConsumerExchangeData> callback = producerConsumer.CreateProducerCallback()) {
              
              // Create class that is used for data retrieval in different methods
              ProducerData producerData = new ProducerData {
                Connection = connection,
                Callback = callback,
                Status = status
              };

              this.UpdateObservationFeatureClasses(producerData);
            }

            // Waits until the consumer has written every queued update, also after a cancel
            // request, so no update is still running when the transaction ends.
            producerConsumer.WaitForConsumers();

            if (status.CancelRequested) {
              transaction.Rollback();
              return;
            }

            // Runs only after every feature class has been read and every update has been written,
            // so migratedDocManagerIds is complete.
            this.CleanUpDocumentManagerTable(connection);
          }
        } catch (BackgroundThreadException ex) {
          // Only BackgroundThreadException rolls back here; any other exception leaves the using
          // block, which disposes the transaction without a commit.
          transaction.Rollback();
          logger.Error("Background thread happened during updating features", ex);
          throw new StructureUpdateException(Resources.Version60006_MessageTextOfBackgroundThreadExceptionOccurred, ex);
        }

        this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version60006_CommitChangesToDatabase);
        transaction.Commit();
      }

      // Some data has been modified, so let's reload this connection
      this.tbConnection.LoadMetaTables(new DummyStatusDisplay());
    }

    private void UpdateObservationFeatureClasses([NotNull] ProducerData producerData) {
      for (int i = 0; i < this.observationFcNames.Length; i++) {
        if (producerData.Status.CancelRequested) {
          // Abort immediately if cancel requested
          return;
        }

        string observationFCName = this.observationFcNames[i];
        string caption = this.tbConnection.FeatureClasses.Get(observationFCName).Caption;
        this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version60006_AssignPicturesToFeatureClass, caption);
        this.GetObservationPicturesForFeatureClass(producerData, observationFCName);
      }
    }
    /// <summary>
    /// Query for observation picture references of one observation feature class. The first column is the
    /// primary key, or the job version if the job module is used, then the document manager ID and the file name.
    /// 
    /// Then all available picture attributes 1..x of the observation feature class are added. Joined by the attachment parent ID.
    /// The rows are sorted by the first column and the document manager ID.
    /// </summary>
    private void GetObservationPicturesForFeatureClass([NotNull] ProducerData producerData, [NotNull] string observationFcName) {
      ITable observationTable = producerData.Connection.GetSchemaInfo().GetTable(observationFcName);

      // Columns of the query:
      // 0 - "o.FID" as primary key or "o.JOB_VERSION" if job enabled
      // 1 - "fd.ID"
      // 2 - "fd.FILENAME"
      // 3..x - Picture value of all pictures of the observation fc

      List<AbstractExpression> fields = new List<AbstractExpression>();

      QTable observationTableQuery = new QTable(observationTable, "o");
      QField primaryKeyField = new QField(observationTableQuery, "FID");
      // In job-enabled models the rows are grouped and updated by JOB_VERSION instead of FID; the
      // join to the attachment table still uses FID.
      if (observationTable.TryGetAttribute("JOB_VERSION", out IAttribute jobVersionAttribute)) {
        QField jobVersionField = new QField(jobVersionAttribute);
        fields.Add(jobVersionField);
      } else {
        fields.Add(primaryKeyField);
      }

      QTable documentManagerTableQuery = new QTable(documentManagerTableName, "fd");
      QField documentManagerFIDParentField = new QField(documentManagerTableQuery, "FID_PARENT");
      QField documentManagerIDField = new QField(documentManagerTableQuery, "ID");
      QField documentManagerFileNameField = new QField(documentManagerTableQuery, "FILENAME");

      fields.Add(documentManagerIDField);
      fields.Add(documentManagerFileNameField);

      int existingPictureAttributeCount = 0;
      var existingPictureAttributesList = new List<AttributeValuePair>();

      // Probes PICTURE_1, PICTURE_2, … until a name is missing, so a gap in the numbering ends the
      // list early.
      while (observationTable.TryGetAttribute(string.Format(CultureInfo.InvariantCulture, observationPictureNamePlaceholder, existingPictureAttributeCount + 1), out IAttribute existingPictureAttribute)) {
        fields.Add(new QField(existingPictureAttribute));
        existingPictureAttributesList.Add(new AttributeValuePair(existingPictureAttribute, null));
        existingPictureAttributeCount++;
      }

      AttributeValuePair[] existingPictureAttributes = existingPictureAttributesList.ToArray();

      SelectFromWhereOrderQuery query = new Query()
        .Select(fields.ToArray())
        .From(observationTableQuery)
        .InnerJoin(documentManagerTableQuery, primaryKeyField == documentManagerFIDParentField)
        .Where(Condition.IsNotNull(documentManagerFileNameField))
        .OrderBy(fields[0], documentManagerIDField);

      // Taken from the first record, so it is FID or JOB_VERSION, whichever column the query
      // selected first.
      string currentPrimaryKeyName = null;
      long currentPrimaryKeyValue = -1;
      var newDocumentManagerPictureIdPairs = new List<KeyValuePair<string, long?>>();

      foreach (Record record in query.Execute(producerData.Connection)) {
        if (producerData.Status.CancelRequested) {
          // Abort immediately if cancel requested
          return;
        }

        int fieldIndex = 0;
        if (currentPrimaryKeyName == null) {
          currentPrimaryKeyName = record.GetName(fieldIndex);
        }

        long? fid = record.GetInt64(fieldIndex++);
        if (fid != null) {
          // A new key value means the previous feature's pictures are complete, so they are
          // flushed before this row's picture is collected.
          if (currentPrimaryKeyValue != fid.Value && newDocumentManagerPictureIdPairs.Count > 0) {
            // ID has changed and a picture is pending to be assigned -> it has to be assigned to its parent feature class
            this.SetPictureNamesToAttributes(producerData, observationTable, currentPrimaryKeyName, currentPrimaryKeyValue, existingPictureAttributes, newDocumentManagerPictureIdPairs);
            newDocumentManagerPictureIdPairs.Clear();
          }

          long? documentManagerAttachmentID = record.GetInt64(fieldIndex++);
          string fileName = record.GetString(fieldIndex++);

          if (!this.IsPicture(fileName)) {
            this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version60006_SkippedMigratingDocumentManagerFileDueNoPictureType, fileName);
          } else {
            if (documentManagerAttachmentID != null) {
              // Marked as migrated in advance; SetPictureNamesToAttributes unmarks the ID when no
              // free slot is left for it.
              this.migratedDocManagerIds.Put(documentManagerAttachmentID.Value);
            }

            newDocumentManagerPictureIdPairs.Add(new KeyValuePair<string, long?>(fileName, documentManagerAttachmentID));
          }

          // The picture columns are read only from the first row of each feature; the values in
          // the later joined rows are the same, so they are skipped.
          if (currentPrimaryKeyValue != fid.Value) {
            // Feature has changed -> this is the first time it's seen in this query

            // Set current primary key value for next iteration
            currentPrimaryKeyValue = fid.Value;

            // Read existing values from database
            for (int i = 0; i < existingPictureAttributeCount; i++) {
              string existingValue = record.GetString(fieldIndex++);
              existingPictureAttributes[i].Value = existingValue;
            }
          }
        }
      }

      // Flushes the last feature, since there is no further row whose changed key would trigger
      // the flush.
      if (currentPrimaryKeyName != null && newDocumentManagerPictureIdPairs.Count > 0) {
        this.SetPictureNamesToAttributes(producerData, observationTable, currentPrimaryKeyName, currentPrimaryKeyValue, existingPictureAttributes, newDocumentManagerPictureIdPairs);
        newDocumentManagerPictureIdPairs.Clear();
      }
    }

    /// <summary>
    /// For the selected feature, sets the picture names to the passed observationTable and attributes
    /// </summary>
    /// <param name="producerData">Producer data context</param>
    /// <param name="observationFcTable">Table of the observation feature class</param>
    /// <param name="primaryKeyName">Name of the primary key attribute to update</param>
    /// <param name="primaryKeyValue">Value of the primary key attribute</param>
    /// <param name="existingPictureNames">Existing pictures for the selected table in the schema (read from database)</param>
    /// <param name="newDocumentManagerPictureIdPairs">Pairs of existing pictures and document manager ids that shall be assigned to the schema columns</param>
    private void SetPictureNamesToAttributes(
        [NotNull] ProducerData producerData,
        [NotNull] ITable observationFcTable,
        [NotNull] string primaryKeyName,
        long primaryKeyValue,
        [NotNull] AttributeValuePair[] existingPictureNames,
        [NotNull] IEnumerable<KeyValuePair<string, long?>> newDocumentManagerPictureIdPairs) {
      foreach (KeyValuePair<string, long?> kvp in newDocumentManagerPictureIdPairs) {
        string newPicture = kvp.Key;
        long? newDocumentManagerPictureId = kvp.Value;
        if (producerData.Status.CancelRequested) {
          // Abort immediately if cancel requested
          return;
        }

        // A file already stored in any picture attribute (case-insensitive) is not stored again.
        // Its attachment row still counts as migrated.
        bool newPictureAlreadyAssigned = existingPictureNames.Select(p => p.Value).Contains(newPicture, StringComparer.OrdinalIgnoreCase);
        if (!newPictureAlreadyAssigned) {
          // Fills the first empty slot. For example, with PICTURE_1 set and PICTURE_2 empty, the
          // next new file goes into PICTURE_2.
          int index = Array.FindIndex(existingPictureNames, p => string.IsNullOrEmpty(p.Value));

          if (index == -1) {
            // No picture available for assignment
            this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Error, Resources.Version60006_CannotMigrateFileBecauseNotEnoughAttributesAvailable, newPicture);
            if (newDocumentManagerPictureId != null) {
              // The attachment row is kept, so a file that found no free slot is not lost when the
              // table is cleaned up.
              this.migratedDocManagerIds.Remove(newDocumentManagerPictureId.Value);
            }
          } else {
            existingPictureNames[index].Value = newPicture;
          }
        }
      }

      if (producerData.Status.CancelRequested) {
        // Abort immediately if cancel requested
        return;
      }

      ISqlBuilder sqlBuilder = producerData.Connection.CreateSqlBuilder();

      string whereClause = sqlBuilder.BuildSingleCondition(primaryKeyName, DbDataType.Int64, primaryKeyValue, "pk", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => observationFcTable.GetAttribute(primaryKeyName)), out DataParameter whereClauseParameter);

      // Writes every picture attribute, including the unchanged ones, with the merged values for
      // this single key.
      ProducerConsumerExchangeData callData = new ProducerConsumerExchangeData(observationFcTable, existingPictureNames.Select(pair => pair.Attribute).ToArray(), existingPictureNames.Select(pair => pair.Value).Cast<object>().ToArray(), whereClause, whereClauseParameter);

      producerData.Callback.Produced(callData);
    }

    /// <summary>
    /// Determines whether the specified file name may be an image.
    /// </summary>
    /// <param name="fileName">Name of the file</param>
    /// <returns>True if the file name has an extension of an known image type, false otherwise.</returns>
    private bool IsPicture([NotNull] string fileName) {
      string extension;
      try {
        extension = Path.GetExtension(fileName);
      } catch (ArgumentException) {
        return false;
      }
      
      if (string.IsNullOrEmpty(extension)) {
        return false;
      }

      // Strips the leading dot: ".JPG" becomes "JPG".
      extension = extension.Substring(1, extension.Length - 1);
      if (this.pictureFileExtensionWhiteList.Contains(extension)) {
        return true;
      }

      // Any numeric extension from 0 to 65535 counts as a picture, including ones above 100. It is
      // cached so later checks hit the set directly.
      if (ushort.TryParse(extension, out _)) {
        // Extensions can also be numeric for PC3K which is from around 000 to 100. As the document structures can
        // only contains the max value, we need to add it all manually
        this.pictureFileExtensionWhiteList.Add(extension);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Runs on the background thread and applies each queued update until the producer side is
    /// finished.
    /// </summary>
    private static void ConsumerThread([NotNull] ConsumerCallback<ProducerConsumerExchangeData> callback, [CanBeNull] object state) {
      ProducerConsumerExchangeData callData = null;
      while (callback.Consume(out callData)) {
        callData.Table.Update(callData.Attributes, callData.Values, callData.Condition, callData.Parameters);
      }
    }

    /// <summary>
    /// Updates the document manager table to remove old entries that aren't used anymore.
    /// </summary>
    private void CleanUpDocumentManagerTable([NotNull] Connection connection) {
      this.structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version60006_CleanUpDocumentManagerTable);

      ITable docManagerTable = connection.GetSchemaInfo().GetTable(documentManagerTableName);

      ISqlBuilder sqlBuilder = connection.CreateSqlBuilder();

      // The ID list is split into several IN conditions, presumably to keep each statement within
      // size limits; an empty set issues no delete.
      foreach (KeyValuePair<string, IList<DataParameter>> condition in sqlBuilder.BuildMultipleInConditionsEnumerable("ID", DbDataType.Int64, this.migratedDocManagerIds, "id", new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => docManagerTable.GetAttribute("ID")))) {
        docManagerTable.Delete(condition.Key, condition.Value);
      }

      var observationFeatureClassIDs = this.observationFcNames.Select(fcName => this.tbConnection.FeatureClasses.Get(fcName).ID);
      // Also removes attachment rows with no file name whose parent belongs to one of the
      // observation feature classes.
      string sql = string.Format(CultureInfo.InvariantCulture, "FILENAME is null\r\nand FID_PARENT in (select u.FID from TB_UFID u where {0})", sqlBuilder.BuildInCondition("u.F_CLASS_ID", DbDataType.Int64, observationFeatureClassIDs, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => docManagerTable.GetAttribute("F_CLASS_ID"))));

      docManagerTable.Delete(sql, null);
    }

    private class ProducerConsumerExchangeData {
      internal ITable Table {
        get;
        private set;
      }
      internal IAttribute[] Attributes {
        get;
        private set;
      }
      internal object[] Values {
        get;
        private set;
      }
      internal string Condition {
        get;
        private set;
      }
      internal DataParameter[] Parameters {
        get;
        private set;
      }

      internal ProducerConsumerExchangeData([NotNull]ITable table, [NotNull]IAttribute[] attributes, [NotNull]object[] values, [NotNull]string condition, [NotNull]params DataParameter[] parameters) {
        Table = table;
        Attributes = attributes;
        Values = values;
        Condition = condition;
        Parameters = parameters;
      }
    }

    private class ProducerData {
      internal Connection Connection;
      internal ProducerCallback<ProducerConsumerExchangeData> Callback;
      internal IStatusDisplay Status;

      public ProducerData() {
        // Default Constructor
      }
    }

    [DebuggerDisplay("Attribute={Attribute.Name}; Value={Value}")]
    private class AttributeValuePair {
      internal AttributeValuePair([NotNull]IAttribute attribute, [CanBeNull] string value) {
        if (attribute == null) {
          throw new ArgumentNullException("attribute");
        }
        this.Attribute = attribute;
        this.Value = value;
      }

      [NotNull]
      internal IAttribute Attribute {
        get;
        private set;
      }

      [CanBeNull]
      internal string Value {
        get;
        set;
      }
    }
  }
}
