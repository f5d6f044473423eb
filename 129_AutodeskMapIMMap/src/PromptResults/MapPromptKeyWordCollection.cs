namespace Autodesk.Map.IM.Map.PromptResults {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    /// <summary>
    /// List of keywords whose global names are kept unique by Add, Insert, InsertRange and
    /// AddRange. Duplicates are found through MapPromptKeyWord.Equals, so "new" and "NEW" collide.
    /// </summary>
    public class MapPromptKeyWordCollection : List<MapPromptKeyWord> {
        /// <summary>
        /// Monitor locks are re-entrant, so AddRange can call InsertRange while already holding
        /// this lock.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Adds an object to the end of the <see cref="MapPromptKeyWordCollection"/>, using the specified <paramref name="globalNameShortCut"/> as GlobalNameShortCut.
        /// <see cref="MapPromptKeyWord.LocalNameShortCut" /> and <see cref="MapPromptKeyWord.DisplayText"/> will be the same as the <see cref="MapPromptKeyWord.GlobalNameShortCut"/>.
        /// </summary>
        /// <param name="globalNameShortCut">Will be used as <see cref="MapPromptKeyWord.GlobalNameShortCut"/>.</param>
        /// <returns>The newly created <see cref="MapPromptKeyWord"/> </returns>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="globalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public MapPromptKeyWord Add([NotNull] string globalNameShortCut) {
            return Add(globalNameShortCut, globalNameShortCut);
        }

        /// <summary>
        /// Adds an object to the end of the <see cref="MapPromptKeyWordCollection"/>, using the specified <paramref name="globalNameShortCut"/> as GlobalNameShortCut.
        /// <see cref="MapPromptKeyWord.LocalNameShortCut" /> and <see cref="MapPromptKeyWord.DisplayText"/> will be the <paramref name="displayText"/>.
        /// </summary>
        /// <param name="globalNameShortCut">Will be used as <see cref="MapPromptKeyWord.GlobalNameShortCut"/>.</param>
        /// <param name="displayText">Will be used as <see cref="MapPromptKeyWord.DisplayText"/>.</param>
        /// <returns>The newly created <see cref="MapPromptKeyWord"/> </returns>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="globalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public MapPromptKeyWord Add([NotNull] string globalNameShortCut, [NotNull] string displayText) {
            return Add(globalNameShortCut, displayText, displayText);
        }

        /// <summary>
        /// Adds an object to the end of the <see cref="MapPromptKeyWordCollection"/>.
        /// </summary>
        /// <param name="globalNameShortCut">Becomes the <see cref="MapPromptKeyWord.GlobalNameShortCut"/>.</param>
        /// <param name="localNameShortCut">Becomes the <see cref="MapPromptKeyWord.LocalNameShortCut"/>.</param>
        /// <param name="displayText">Becomes the <see cref="MapPromptKeyWord.DisplayText"/>.</param>
        /// <returns>The newly created <see cref="MapPromptKeyWord"/> </returns>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="globalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public MapPromptKeyWord Add([NotNull] string globalNameShortCut, [NotNull] string localNameShortCut, [NotNull] string displayText) {
            if (string.IsNullOrEmpty(globalNameShortCut)) {
                throw new ArgumentNullException("globalNameShortCut");
            }
            if (string.IsNullOrEmpty(localNameShortCut)) {
                throw new ArgumentNullException("localNameShortCut");
            }
            if (string.IsNullOrEmpty(displayText)) {
                throw new ArgumentNullException("displayText");
            }

            // The keyword is built inside the lock so that the duplicate check and the append
            // happen as one step.
            lock (lockObject) {
                var newKeyWord = new MapPromptKeyWord(globalNameShortCut, localNameShortCut, displayText);
                // Make sure no one is adding keywords with the same short name.
                if (Contains(newKeyWord)) {
                    // The message shows the normalized name, for example "ZOOMIN" for "Zoom In".
                    throw new ArgumentException(string.Format("Keyword {0} already exists.", newKeyWord.GlobalNameShortCut));
                }
                // Add the keyword to the end of the keyword list
                Add(newKeyWord);
                return newKeyWord;
            }
        }

        /// <summary>
        /// Adds the elements of the specified collection <paramref name="items"/>. 
        /// </summary>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="MapPromptKeyWord.GlobalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public void AddRange([NotNull] IEnumerable<MapPromptKeyWord> items) {
            if (items == null) {
                throw new ArgumentNullException("items");
            }
            lock (lockObject) {
                // Goes through the overriding InsertRange, so the same duplicate checks apply when
                // appending.
                InsertRange(Count, items);
            }
        }

        /// <summary>
        /// Inserts an object to at the specified index.
        /// </summary>
        /// <param name="keyWord">The keyWord that will be inserted.</param>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="MapPromptKeyWord.GlobalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public new void Insert(int index, [NotNull] MapPromptKeyWord keyWord) {
            if (keyWord == null) {
                throw new ArgumentNullException("keyWord");
            }
            lock (lockObject) {
                if (Contains(keyWord)) {
                    throw new ArgumentException(string.Format("Keyword {0} already exists.", keyWord.GlobalNameShortCut));
                }
                base.Insert(index, keyWord);
            }
        }

        /// <summary>
        /// Inserts the elements of a collection into the <see cref="MapPromptKeyWordCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="keyWords">The collection whose elements should be inserted into the <see cref="MapPromptKeyWordCollection"/>.</param>
        /// <exception cref="ArgumentException"> A keyword with the same <paramref name="MapPromptKeyWord.GlobalNameShortCut"/> already exists in the <see cref="MapPromptKeyWordCollection"/>.</exception>
        public new void InsertRange(int index, [NotNull] IEnumerable<MapPromptKeyWord> keyWords) {
            if (keyWords == null) {
                throw new ArgumentNullException("keyWords");
            }
            lock (lockObject) {
                // A copy is checked first, which rejects duplicates against existing items and
                // within items themselves. On failure nothing has been inserted.
                var tempList = new List<MapPromptKeyWord>(this);
                foreach (MapPromptKeyWord keyWord in keyWords) {
                    if (tempList.Contains(keyWord)) {
                        throw new ArgumentException(string.Format("Keyword {0} already exists.", keyWord.GlobalNameShortCut));
                    }
                    tempList.Add(keyWord);
                }
                // items is enumerated a second time here, so it must yield the same sequence both
                // times.
                base.InsertRange(index, keyWords);
            }
        }

        /// <summary>
        /// Creates an array containing the <see cref="MapPromptKeyWord.GlobalNameShortCut"/> of all the keywords in the current <see cref="MapPromptKeyWordCollection"/>.
        /// </summary>
        [NotNull]
        public string[] ToGlobalNameStringArray() {
            IEnumerable<string> result = this.Select(keyWord => keyWord.GlobalNameShortCut);
            return result.ToArray();
        }

        /// <summary>
        /// Creates an array containing the <see cref="MapPromptKeyWord.LocalNameShortCut"/> of all the keywords in the current <see cref="MapPromptKeyWordCollection"/>.
        /// </summary>
        [NotNull]
        public string[] ToLocalNameStringArray() {
            IEnumerable<string> result = this.Select(keyWord => keyWord.LocalNameShortCut);
            return result.ToArray();
        }

        /// <summary>
        /// Creates an array containing the <see cref="MapPromptKeyWord.DisplayText"/> of all the keywords in the current <see cref="MapPromptKeyWordCollection"/>.
        /// </summary>
        [NotNull]
        public string[] ToDisplayTextStringArray() {
            IEnumerable<string> result = this.Select(keyWord => keyWord.DisplayText);
            return result.ToArray();
        }

        /// <summary>
        /// Searches for a <see cref="MapPromptKeyWord"/>. Global-Name-Shortcut, local-shortcut and display-shortcuts are checked.
        /// </summary>
        /// <param name="keyName">The key name to locate.</param>
        /// <returns>The index of the keyword in the list or -1 if the keyword was not found.</returns>
        public int IndexOf([NotNull] string keyName) {
            if (string.IsNullOrEmpty(keyName)) {
                throw new ArgumentNullException("keyName");
            }
            // Search for keywords that match with global name, local name or display name shortcut
            for (int i = 0; i < Count; i++) {
                MapPromptKeyWord keyWord = this[i];
                // Matches the global name, the local shortcut or any display shortcut, and the
                // first match by position wins.
                if (keyWord.Equals(keyName)) {
                    return i;
                }
            }
            return -1;
        }
    }
}
