/*
 * Keeps a most-recent-first list of at most five display models, each a pair of resource id and
 * name, and stores it in the security-level settings of the plot theme. The list lives in two
 * parallel string collections, ids and names, that share one index; the constructor pairs them
 * back and UpdateSettings splits them again. Duplicates are found by resource id alone through a
 * nested comparer built on Validation.ResourceIdComparer. Every public change to the list ends in
 * UpdateSettings, except a removal that finds nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotLastUsedPlotDisplayModels : IPlotLastUsedPlotDisplayModels
    {
        private readonly string thema;

        private Autodesk.Map.IM.Settings.Database topobaseSettings;
        private IList<System.Collections.Generic.KeyValuePair<string, string>> lastUsedList;

        // retention settings
        private const int MaxNumberOfEntries = 5;

        // settings keys
        private const string LastUsedPlotDisplayModelIdKey = "LastUsedPlotDisplayModelIds";
        private const string LastUsedPlotDisplayModelNameKey = "LastUsedPlotDisplayModelNames";

        /// <summary>
        /// Compares pairs by Key only, so one resource id with two different names counts as one
        /// entry.
        /// </summary>
        private class PlotDisplayModelEqualityComparer : IEqualityComparer<KeyValuePair<string, string>>
        {
            static PlotDisplayModelEqualityComparer singletonInstance = new PlotDisplayModelEqualityComparer();
            
            public static PlotDisplayModelEqualityComparer Instance
            {
                get
                {
                    return singletonInstance;
                }
            }

            public bool Equals(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
            {
                Data.Validation.ResourceIdComparer cmp = Validation.ResourceIdComparer.Instance;
                string resourceXId = x.Key ?? string.Empty;
                string resourceYId = y.Key ?? string.Empty;
                // A null or empty key never equals anything, not even another empty key, while
                // both still hash as the empty string.
                return !string.IsNullOrEmpty(resourceXId) && !string.IsNullOrEmpty(resourceYId) && cmp.Equals(resourceXId, resourceYId);
            }

            public int GetHashCode(KeyValuePair<string, string> obj)
            {
                return Data.Validation.ResourceIdComparer.Instance.GetHashCode(obj.Key ?? string.Empty);
            }
        }

        public PlotLastUsedPlotDisplayModels(IPlotSettings plotSettings)
        {

            this.thema = plotSettings.Theme;
            this.topobaseSettings = plotSettings.Connection.Document.Settings;

            this.lastUsedList = new List<System.Collections.Generic.KeyValuePair<string, string>>();

            IList<string> dmIds = this.topobaseSettings.ReadCollection<string>(thema, LastUsedPlotDisplayModelIdKey, Dependency.Security);
            IList<string> dmNames = this.topobaseSettings.ReadCollection<string>(thema, LastUsedPlotDisplayModelNameKey, Dependency.Security);

            // The collections are used only if both exist and have the same length, because an id
            // is paired with the name at the same index; otherwise the list starts empty.
            if ((dmIds != null) && (dmNames != null) && (dmIds.Count == dmNames.Count))
            {

                // filter duplicate resource ids
                Autodesk.Map.IM.Collections.Generic.HashSet<System.Collections.Generic.KeyValuePair<string, string>> generatedDMLookup = new Autodesk.Map.IM.Collections.Generic.HashSet<System.Collections.Generic.KeyValuePair<string, string>>(PlotDisplayModelEqualityComparer.Instance);

                for (int i = 0; i < dmIds.Count; i++)
                {
                    string dmId = dmIds[i];
                    string dmName = dmNames[i];

                    if (!string.IsNullOrEmpty(dmId) && !string.IsNullOrEmpty(dmName))
                    {
                        System.Collections.Generic.KeyValuePair<string, string> kvp = new System.Collections.Generic.KeyValuePair<string, string>(dmId, dmName);
                        // Put's result decides whether the pair is kept, and because the comparer
                        // looks only at keys, a repeated id keeps its first, most recent position.
                        if (generatedDMLookup.Put(kvp))
                        {
                            this.lastUsedList.Add(kvp);
                        }
                    }
                    else
                    {
                        // One empty id or name throws away the entries already collected, so a
                        // damaged stored list loads as empty, not partly.
                        this.lastUsedList.Clear(); // illegal settings
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hands out the internal list itself; PushDisplayModel and RemoveDisplayModel change it in
        /// place, while PushDisplayModels puts a new list in its place, so a reference taken before
        /// that call no longer follows the state.
        /// </summary>
        public IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> GetLastUsedDisplayModels()
        {
            return this.lastUsedList;
        }

        /// <summary>
        /// New pairs go first, in the order given, and the old entries fill the rest up to five.
        /// With [A,B,C,D,E] stored and [C,F] pushed, the result is [C,F,A,B,D]. The old C is
        /// skipped as a duplicate, and E is dropped because the limit is reached.
        /// </summary>
        public void PushDisplayModels(IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> toBeAdded)
        {
            if (toBeAdded == null)
            {
                throw new ArgumentNullException("toBeAdded");
            }

            // create new list representing the last used list afterwards
            IList<System.Collections.Generic.KeyValuePair<string, string>> newLastUsedList = new List<System.Collections.Generic.KeyValuePair<string, string>>();

            // filter duplicate resource ids
            Autodesk.Map.IM.Collections.Generic.HashSet<System.Collections.Generic.KeyValuePair<string, string>> generatedDMLookup = new Autodesk.Map.IM.Collections.Generic.HashSet<System.Collections.Generic.KeyValuePair<string, string>>(PlotDisplayModelEqualityComparer.Instance);

            // first put pairs returned by enumerator
            foreach (System.Collections.Generic.KeyValuePair<string, string> dmDescriptor in toBeAdded)
            {
                // Throwing here leaves the stored list and the settings as they were, since both
                // change only after the loops end.
                if (string.IsNullOrEmpty(dmDescriptor.Key) || string.IsNullOrEmpty(dmDescriptor.Value))
                {
                    throw new ArgumentException("The enumerator must not return items containing empty strings", "toBeAdded");
                }

                if (generatedDMLookup.Put(dmDescriptor))
                {
                    newLastUsedList.Add(dmDescriptor);
                }

                // check retention policy
                if (newLastUsedList.Count >= MaxNumberOfEntries)
                {
                    break;
                }
            }

            // add pairs stored in internal list
            for (int i = 0; (i < this.lastUsedList.Count) && (newLastUsedList.Count < MaxNumberOfEntries); i++)
            {
                System.Collections.Generic.KeyValuePair<string, string> dmDescriptor = this.lastUsedList[i];
                if (!string.IsNullOrEmpty(dmDescriptor.Key) && !string.IsNullOrEmpty(dmDescriptor.Value))
                {
                    if (generatedDMLookup.Put(dmDescriptor))
                    {
                        newLastUsedList.Add(dmDescriptor);
                    }
                }
            }

            // update internal state
            this.lastUsedList = newLastUsedList;
            UpdateSettings();
        }

        public void PushDisplayModel(string dmResourceId, string dmName)
        {
            if (dmResourceId == null)
            {
                throw new ArgumentNullException("dmResourceId");
            }
            if (dmResourceId.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "dmResourceId");
            }

            if (dmName == null)
            {
                throw new ArgumentNullException("dmName");
            }
            if (dmName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "dmName");
            }
            
            System.Collections.Generic.KeyValuePair<string, string> currentEntry = new System.Collections.Generic.KeyValuePair<string, string>(dmResourceId, dmName);
            // Goes through the private overload, which removes any entry with the same id, puts
            // the new pair first and writes the settings.
            PushDisplayModel(currentEntry, true);
        }

        public void RemoveDisplayModel(string dmResourceId)
        {
            if (dmResourceId == null)
            {
                throw new ArgumentNullException("dmResourceId");
            }

            if (dmResourceId.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "dmResourceId");
            }

            // Settings are written only if at least one entry matched, so removing an unknown id
            // stores nothing.
            bool updateSettings = RemoveEntryFromList(dmResourceId, this.lastUsedList);
            if (updateSettings)
            {
                UpdateSettings();
            }
        }

        private bool RemoveEntryFromList(string dmResourceId, IList<System.Collections.Generic.KeyValuePair<string, string>> toBeCleaned)
        {
            bool updateSettings = false;
            int idx = 0;
            // The index moves on only when nothing was removed, because RemoveAt shifts the next
            // entry into the current slot. This lets several entries with the same id be removed
            // in one pass.
            while(idx < toBeCleaned.Count)
            {
                if (Data.Validation.ResourceIdComparer.Instance.Equals(toBeCleaned[idx].Key, dmResourceId))
                {
                    this.lastUsedList.RemoveAt(idx);
                    updateSettings = true;
                }
                else
                {
                    idx++;
                }
            }

            return updateSettings;
        }

        /// <summary>
        /// The id goes to the front whether or not it was already in the list. With [A,B,C,D,E],
        /// pushing C gives [C,A,B,D,E], and pushing F gives [F,A,B,C,D] once E is trimmed. The flag
        /// lets the caller skip the settings write.
        /// </summary>
        private void PushDisplayModel(System.Collections.Generic.KeyValuePair<string, string> currentEntry, bool updateSettings)
        {
            // kick duplicates
            RemoveEntryFromList(currentEntry.Key, this.lastUsedList);

            // put new entry at head
            this.lastUsedList.Insert(0, currentEntry);

            // be sure to arrange retention
            while (this.lastUsedList.Count > MaxNumberOfEntries)
            {
                this.lastUsedList.RemoveAt(this.lastUsedList.Count - 1);
            }

            if (updateSettings)
            {
                UpdateSettings();
            }
        }

        /// <summary>
        /// Rebuilds the two parallel collections in list order and writes both, so index i of the
        /// ids matches index i of the names when the constructor reads them back.
        /// </summary>
        private void UpdateSettings()
        {
            IList<string> lastUsedIds = new List<string>();
            IList<string> lastUsedNames = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> entry in lastUsedList)
            {
                lastUsedIds.Add(entry.Key);
                lastUsedNames.Add(entry.Value);
            }

            this.topobaseSettings.Write<string>(this.thema, LastUsedPlotDisplayModelIdKey, Dependency.Security, lastUsedIds);
            this.topobaseSettings.Write<string>(this.thema, LastUsedPlotDisplayModelNameKey, Dependency.Security, lastUsedNames);
        }
    }
}
