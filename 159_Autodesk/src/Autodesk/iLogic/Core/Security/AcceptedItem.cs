/*
 * Holds one acceptance record for display and editing. The file-reading constructor takes the
 * grant file's first line as Path and its second line as the rule display name. Name shows that
 * display name, or else a name derived from Path. Several SingleRule grant files for the same rule
 * can be merged into one item: the copy constructor starts the row, GetSingleRuleGroupKey decides
 * which files belong to it, AddReferenceFilePath collects their paths, and GetReferenceFilePaths
 * returns all of them so each file can be deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.iLogic.Core.Security
{
    public class AcceptedItem
    {
        /// <summary>
        /// Set only from the second line of a grant file or by copying another item; when
        /// non-empty, Name returns it as it is.
        /// </summary>
        private string ruleDisplayName;
        /// <summary>
        /// Stays null until the file-reading constructor, the copy constructor or
        /// AddReferenceFilePath creates it; whenever it is filled, ReferenceFilePath equals its
        /// first entry.
        /// </summary>
        private List<string> referenceFilePaths;

        /// <summary>
        /// Gets a human-readable name for this accepted item.
        /// If not set, returns the file name without the extension.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(ruleDisplayName))
                {
                    return ruleDisplayName;
                }
                string name = null;
                // If GetFileNameWithoutExtension throws on Path, the exception is swallowed and
                // the raw Path is used instead; a null Path makes Name null.
                try
                {
                    name = System.IO.Path.GetFileNameWithoutExtension(Path);
                }
                catch { }
                if (string.IsNullOrEmpty(name))
                {
                    name = Path;
                }
                return name;
            }
        }

        public string Path { get; set; }
        public string ReferenceFilePath { get; set; }

        /// <summary>
        /// Creates a new, empty instance.
        /// </summary>
        public AcceptedItem()
        {
        }

        /// <summary>
        /// Copies another item (used when merging SingleRule grants for display).
        /// </summary>
        public AcceptedItem(AcceptedItem source)
        {
            Path = source.Path;
            ReferenceFilePath = source.ReferenceFilePath;
            ruleDisplayName = source.ruleDisplayName;
            if (source.referenceFilePaths != null)
            {
                // A new list is made so that later merging into the copy leaves the source item's
                // list unchanged.
                referenceFilePaths = new List<string>(source.referenceFilePaths);
            }
        }

        internal string GetSingleRuleGroupKey()
        {
            // The separator keeps the two parts apart, so Path "ab" with name "c" does not collide
            // with Path "a" with name "bc"; null parts count as empty.
            return (Path ?? string.Empty) + "\0" + (ruleDisplayName ?? string.Empty);
        }

        internal IEnumerable<string> GetReferenceFilePaths()
        {
            // Uses the merged list first, then the single ReferenceFilePath, then an empty
            // sequence, so callers can always iterate the result.
            if (referenceFilePaths != null && referenceFilePaths.Count > 0)
            {
                return referenceFilePaths;
            }
            if (!string.IsNullOrEmpty(ReferenceFilePath))
            {
                return new[] { ReferenceFilePath };
            }
            return Array.Empty<string>();
        }

        /// <summary>
        /// Empty paths are ignored. The first call seeds the list with the existing
        /// ReferenceFilePath, and duplicates are compared without regard to case. Example:
        /// ReferenceFilePath "a.txt", then adding "b.txt" gives [a.txt, b.txt]; adding "B.TXT"
        /// afterwards changes nothing.
        /// </summary>
        internal void AddReferenceFilePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (referenceFilePaths == null)
            {
                referenceFilePaths = new List<string>();
                if (!string.IsNullOrEmpty(ReferenceFilePath)
                    && !string.Equals(ReferenceFilePath, path, StringComparison.OrdinalIgnoreCase))
                {
                    referenceFilePaths.Add(ReferenceFilePath);
                }
            }
            foreach (string existing in referenceFilePaths)
            {
                if (string.Equals(existing, path, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
            referenceFilePaths.Add(path);
            // Keeps the single-path property in step with the list, so code that reads only
            // ReferenceFilePath still finds the first file.
            ReferenceFilePath = referenceFilePaths[0];
        }

        internal AcceptedItem(string referenceFilePath)
        {
            ReferenceFilePath = referenceFilePath;
            referenceFilePaths = new List<string> { referenceFilePath };
            // Throws if the file cannot be read; GetAcceptedItems catches this and skips the file.
            // An empty file leaves both Path and the display name unset.
            string[] lines = File.ReadAllLines(referenceFilePath);
            if (lines.Length != 0)
            {
                Path = lines[0];
            }
            if (lines.Length > 1)
            {
                ruleDisplayName = lines[1];
            }
        }
    }
}
