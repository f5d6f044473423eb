using System.Collections.Generic;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.DwgBoundFeatureSourceCache
{
    /// <summary>
    /// Keeps, per connection, the feature sources changed through the map feature service, in the
    /// order of the changes, and whether each change went to the host's undo records.
    /// </summary>
    public interface IUndoHistoryManager
    {
        void Record(MgResourceIdentifier featureSourceId, bool addedToUndoRecords);

        IList<KeyValuePair<string, bool>> Records { get; }
    }

    public static class UndoHistoryManagerFactory
    {
        public static IUndoHistoryManager CreateInstance()
        {
            return new UndoHistoryManager();
        }

        private sealed class UndoHistoryManager : IUndoHistoryManager
        {
            private readonly List<KeyValuePair<string, bool>> records = new List<KeyValuePair<string, bool>>();

            public void Record(MgResourceIdentifier featureSourceId, bool addedToUndoRecords)
            {
                records.Add(new KeyValuePair<string, bool>(featureSourceId.ToString(), addedToUndoRecords));
            }

            public IList<KeyValuePair<string, bool>> Records
            {
                get { return records.AsReadOnly(); }
            }
        }
    }
}
