/*
 * Provides a base for data model update classes built on SimpleXmlStructureUpdate, adding a
 * logger, a sequence-reset helper and the caption of the latest data model release. The
 * constructor that takes a connection subscribes to SimpleStructure.UpdateInfoMessageEvent and
 * forwards each structure update message to Log. Dispose removes that subscription, so instances
 * built that way should be disposed once the update work is finished.
 */
namespace Autodesk.Map.IM.DataModel
{
    using System;
    using System.Collections.Generic;

    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.DAL.Structure;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Update;
    using Autodesk.Map.IM.Tools.Logging;

    using JetBrains.Annotations;

    public abstract class BaseDataModel : SimpleXmlStructureUpdate, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposed;

        protected BaseDataModel()
        {
        }

        protected BaseDataModel([NotNull] Connection connection, [CanBeNull] ILogger log)
            : base(connection)
        {
            // A null logger is replaced by a NullLogger, so code using Log after this constructor
            // needs no null check.
            if (log == null)
            {
                log = new NullLogger();
            }

            this.Log = log;

            // The event now holds a reference to this instance until Dispose(true) removes the
            // handler.
            SimpleStructure.UpdateInfoMessageEvent += this.OnUpdateInfoMessage;
        }

        /// <summary>
        /// Dispose of the resources being used.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer is declared here; suppressing finalization keeps the standard dispose
            // pattern in place for subclasses that add one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the resources being used.
        /// </summary>
        /// <param name="disposing">Are we currently disposing?</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // The handler is removed only on an explicit Dispose, not on the finalizer path.
            if (disposing)
            {
                // free managed objects here
                SimpleStructure.UpdateInfoMessageEvent -= this.OnUpdateInfoMessage;
            }

            this.disposed = true;
        }

        [NotNull]
        protected ILogger Log { get; private set; }

        [NotNull]
        protected string GetLatestDataModelCaption()
        {
            return DataModelService.GetLatestVersionReleaseString();
        }

        /// <summary>
        /// This method will reset all sequences named in <paramref name="tableIdSequenceTuples"/> to the next ID of their table.
        /// </summary>
        protected void UpdateSequences([NotNull] IEnumerable<Tuple<string, string, string>> tableIdSequenceTuples)
        {
            // Item1 of each tuple is the table name, Item2 the ID column passed to GetNextID and
            // Item3 the sequence name; a table missing from the schema info is skipped without
            // error.
            var schemaInfo = this.Connection.GetSchemaInfo();
            var structureSupport = Factory.GetInstance(this.Connection).CreateStructureSupport(this.Connection);
            foreach (var tableIdSequenceTuple in tableIdSequenceTuples)
            {
                ITable table;
                if (!schemaInfo.TryGetTable(tableIdSequenceTuple.Item1, out table))
                {
                    continue;
                }

                var lastValue = table.GetNextID(tableIdSequenceTuple.Item2, Connection.UseIDGreaterThan10000.True);
                structureSupport.ResetSequence(tableIdSequenceTuple.Item3, lastValue);
            }
        }

        /// <summary>
        /// INDEX_ADD messages are logged at Progress; every other message type, listed or not, is
        /// logged at Info.
        /// </summary>
        private void OnUpdateInfoMessage([NotNull] object sender, [NotNull] UpdateInfoMessageEventArgs args)
        {
            LogLevel logLevel;
            switch (args.Type)
            {
                case UpdateMessageType.COLUMN_ADD:
                case UpdateMessageType.COLUMN_MODIFY:
                case UpdateMessageType.TABLE_ADD:
                case UpdateMessageType.SEQ_START_VALUE_CHANGE:
                    logLevel = LogLevel.Info;
                    break;
                case UpdateMessageType.INDEX_ADD:
                    logLevel = LogLevel.Progress;
                    break;
                default:
                    logLevel = LogLevel.Info;
                    break;
            }

            this.Log.Log(logLevel, args.Message);
        }
    }
}
