namespace Autodesk.Map.IM.Map.PromptResults {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;

    using JetBrains.Annotations;

    /// <summary>
    /// <see cref="GlobalNameShortCut"/>: Guaranteed to be always localizable and unique.<br />
    /// <see cref="LocalNameShortCut"/>: May be localized and thus not unique.<br />
    /// <see cref="DisplayText"/>: Full name of the keyword. Can include short cuts in parenthesis.<br />
    /// Example: New<br />
    /// GlobalNameShortCut: New<br />
    /// LocalNameShortCut: N<br />
    /// DisplayText: New (N)<br />
    /// 
    /// Example: Empty (E)<br />
    /// GlobalNameShortCut: EMPTY<br />
    /// LocalNameShortCut: E<br />
    /// DisplayText: Empty (E)
    /// </summary>
    [DebuggerDisplay("Global: {GlobalNameShortCut}, Local: {LocalNameShortCut}, Display: {DisplayText}")]
    public class MapPromptKeyWord : IComparable, IComparable<MapPromptKeyWord>, IEquatable<MapPromptKeyWord>, IEquatable<string> {
        /// <summary>
        /// The keyword holds three names. Only GlobalNameShortCut decides equality;
        /// LocalNameShortCut decides sort order.
        /// </summary>
        private string localNameShortCut;
        private string displayText;
        /// <summary>
        /// Lazy cache of the shortcut runs in DisplayText. It is reset to null whenever DisplayText
        /// or LocalNameShortCut is set.
        /// </summary>
        private IList<string> displayTextShortCuts;

        /// <summary>
        ///    Create a new instance of MapPromptKeyWord. GlobalNameShortCut, LocalNameShortCut and DisplayText is set to the same value.   
        /// </summary>
        /// <param name="globalNameShortCut"> The value that will be used as the GlobalNameShortCut. </param>
        public MapPromptKeyWord([NotNull] string globalNameShortCut)
            : this(globalNameShortCut, globalNameShortCut) {
        }

        /// <summary>
        ///  Create a new instance of MapPromptKeyWord that uses <paramref name="globalNameShortCut"/> as GlobalNameShortCut.
        ///  <see cref="LocalNameShortCut" /> and <see cref="DisplayText"/> will be copied from <paramref name="displayText"/>.
        /// </summary>
        /// <param name="globalNameShortCut"> Will be used as <see cref="GlobalNameShortCut"/>.</param>
        /// <param name="displayText"> The displayed text. Will be used as <see cref="DisplayText"/> and <see cref="LocalNameShortCut"/> </param>
        public MapPromptKeyWord([NotNull] string globalNameShortCut, [NotNull] string displayText)
            : this(globalNameShortCut, displayText, displayText) {
                // Runs after the three-argument constructor, which has already set
                // LocalNameShortCut to displayText. Here it is replaced by the first uppercase or
                // digit run. "Empty (E)" gives runs "E" at 0 and "E" at 7, so the result is "E".
                IList<KeyValuePair<int, string>> keyWords = GetShortCuts(displayText);
                // A display text with no uppercase letters or digits keeps the whole text as its
                // local shortcut, for example "yes".
                if (keyWords.Count == 0) {
                    localNameShortCut = displayText;
                    return;
                }
                localNameShortCut = keyWords[0].Value;
        }

        /// <summary>
        /// Create a new instance of MapPromptKeyWord using the specified <paramref name="globalNameShortCut"/>,
        /// <paramref name="localNameShortCut"/> and <paramref name="displayText"/>.
        /// </summary>
        /// <param name="globalNameShortCut">Will be converted to an uppercase string consisting of characters A-Z, digits (0-9) and control characters that are valid in the current locale. The string will be used as <see cref="GlobalNameShortCut"/>.</param>
        /// <param name="localNameShortCut">The localized keyword, will be used as <see cref="LocalNameShortCut"/>.</param>
        /// <param name="displayText">The full keyword display name. Will be used as <see cref="DisplayText"/>.</param>
        public MapPromptKeyWord([NotNull] string globalNameShortCut, [NotNull] string localNameShortCut, [NotNull] string displayText) {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(globalNameShortCut)) {
                throw new ArgumentNullException("globalNameShortCut");
            }
            if (string.IsNullOrEmpty(localNameShortCut)) {
                throw new ArgumentNullException("localNameShortCut");
            }
            if (string.IsNullOrEmpty(displayText)) {
                throw new ArgumentNullException("displayText");
            }

            // Removes spaces and uppercases, so "Zoom In" becomes "ZOOMIN". Equality between
            // keywords depends on this normalized form.
            GlobalNameShortCut = ConvertToValidGlobalName(globalNameShortCut);
            this.localNameShortCut = localNameShortCut;
            this.displayText = displayText;
        }

        /// <summary>
        /// Get/sets user defined data associated with the current keyword.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The keyword global name as shown in <see cref="MapCommands.Prompt" />.<note>Uniqueness is guaranteed, no localization is performed.</note>
        /// </summary>
        [NotNull]
        public string GlobalNameShortCut { get; set; }

        /// <summary>
        /// Localized shortcut as shown in <see cref="MapCommands.Prompt" />.<note>Uniqueness is not guaranteed.</note>
        /// </summary>
        [NotNull]
        public string LocalNameShortCut {
            get { return localNameShortCut; }
            // Setting this clears the shortcut cache, so DisplayTextShortCuts is rebuilt on the
            // next read.
            set {
                this.displayTextShortCuts = null;
                this.localNameShortCut = value;
            }
        }

        /// <summary>
        /// The full keyword display name. Can include short cuts in parenthesis.
        /// </summary>
        [NotNull]
        public string DisplayText {
            get { return displayText; }
            // A new display text can hold different runs, so the cached shortcuts must be dropped
            // here.
            set {
                this.displayTextShortCuts = null;
                this.displayText = value;
            }
        }

        /// <summary>
        /// Shortcuts in the <see cref="DisplayText"/>
        /// </summary>
        [NotNull]
        public IList<string> DisplayTextShortCuts {
            get {
                // Built once and handed out read-only, so callers cannot change the cached list.
                if (displayTextShortCuts == null) {
                    var shortCuts = new List<string>();
                    foreach (var shortCutInfo in GetShortCuts(DisplayText)) {
                        shortCuts.Add(shortCutInfo.Value);
                    }
                    displayTextShortCuts = shortCuts.AsReadOnly();
                }
                return displayTextShortCuts;
            }
        }

        /// <summary>
        /// Uses the supplied <paramref name="globalName"/> string to create a valid global name for a <see cref="MapPromptKeyWord"/>.
        /// </summary>
        [NotNull]
        public static string ConvertToValidGlobalName([NotNull] string globalName) {
            if (string.IsNullOrEmpty(globalName)) {
                throw new ArgumentNullException("globalName");
            }

            // Only spaces are removed. Other characters such as '_' or '-' stay in the global
            // name.
            return globalName.Replace(" ", string.Empty).ToUpperInvariant();
        }

        /// <summary>
        /// Finds all sequential character shortcuts in <paramref name="keyWord"/> and returns a List where each item is an index (of where in <paramref name="keyWord"/> the shortcut was found) and the actual shortcut.
        /// </summary>
        [NotNull]
        public static IList<KeyValuePair<int, string>> GetShortCuts([NotNull] string keyWord) {
            // Throws for empty input, so callers need a non-empty text before asking for
            // shortcuts.
            if (string.IsNullOrEmpty(keyWord)) {
                throw new ArgumentNullException("keyWord");
            }
            var shortCuts = new List<KeyValuePair<int, string>>();
            string lastMatch = null;
            for (int i = 0; i < keyWord.Length; i++) {
                char c = keyWord[i];
                // A shortcut char is a digit or an uppercase letter. Lowercase letters, spaces and
                // punctuation end a run.
                bool isShortcutChar = char.IsDigit(c) || (char.IsLetterOrDigit(c) && char.IsUpper(c));
                // Consecutive shortcut chars merge into one run. "DXF file" gives [(0,"DXF")] and
                // "DeleteAll" gives [(0,"D"),(6,"A")].
                if (lastMatch != null && !isShortcutChar) {
                    // This char is not a shortcut char, thus we have stepped past the end of the shortcut
                    shortCuts.Add(new KeyValuePair<int, string>(i - lastMatch.Length, lastMatch));
                    lastMatch = null;
                }
                if (isShortcutChar) {
                    // This char is part of the shortcut, add it
                    lastMatch += c;
                }
            }
            // This catches a run that reaches the end of the text, which the loop never closes.
            // For "Open PDF" it adds (5,"PDF").
            if (lastMatch != null) {
                // Last char of the keyword is part of the shortcut 
                shortCuts.Add(new KeyValuePair<int, string>(keyWord.Length - lastMatch.Length, lastMatch));
            }
            return shortCuts;
        }

        /// <summary>
        /// Gets a value that indicates whether this instance and <paramref name="other"/> represent the same <see cref="GlobalNameShortCut"/>.
        /// </summary>
        /// <param name="other">Another <see cref="MapPromptKeyWord"/> object to compare to this instance.</param>
        public bool Equals([NotNull] MapPromptKeyWord other) {
            if (other == null) {
                throw new ArgumentNullException("other");
            }
            // GlobalNameShortCut is unique while LocalNameShortCut/DisplayText may be localized and thus not unique.
            return GlobalNameShortCut.Equals(other.GlobalNameShortCut, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Indicates whether the current <see cref="MapPromptKeyWord"/> is equal to the <paramref name="keyName"/>.
        /// </summary>
        /// <param name="keyName">The key to compare with this object.</param>
        public bool Equals([NotNull] string keyName) {
            if (string.IsNullOrEmpty(keyName)) {
                throw new ArgumentNullException("keyName");
            }
            // Compare ShortCut and LocalName shortcut. LocalNameShortCut isn't unique.
            if (string.Equals(GlobalNameShortCut, keyName.TrimStart('_'), StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            // Local shortcuts are not unique, so this can match several keywords. Callers such as
            // IndexOf take the first one.
            if (string.Equals(LocalNameShortCut, keyName, StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            foreach (string shortCut in DisplayTextShortCuts) {
                if (shortCut.Equals(keyName, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///   Compares the current <see cref="MapPromptKeyWord"/> with <paramref name="obj"/>.
        ///   Uses .NET <see cref="string.Compare(string,string)"/> on <see cref="LocalNameShortCut"/>.
        /// </summary>
        /// <param name="obj"><see cref="MapPromptKeyWord"/> to be compared to.</param>
        /// <returns>
        /// (Less than zero) : The current object is less than <paramref name="obj"/>.<br />
        /// (Zero) : This current object is equal to value.<br />
        /// (Greater than zero) : This current object is greater than <paramref name="obj"/>.
        /// </returns>
        public int CompareTo([NotNull] object obj) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            // A non-keyword argument becomes null through 'as', so the overload below throws
            // ArgumentNullException for it.
            return CompareTo(obj as MapPromptKeyWord);
        }

        /// <summary>
        ///   Compares the current <see cref="MapPromptKeyWord"/> with <paramref name="other"/>.
        ///   Uses .NET <see cref="string.Compare(string,string)"/> on <see cref="LocalNameShortCut"/>.
        /// </summary>
        /// <param name="other"><see cref="MapPromptKeyWord"/> to be compared to.</param>
        /// <returns>
        /// (Less than zero) : The current object is less than <paramref name="other"/>.<br />
        /// (Zero) : This current object is equal to value.<br />
        /// (Greater than zero) : This current object is greater than <paramref name="other"/>.
        /// </returns>
        public int CompareTo([NotNull] MapPromptKeyWord other) {
            if (other == null) {
                throw new ArgumentNullException("other");
            }
            // Ordering uses the local shortcut, not the global name. Two keywords that are Equals
            // can still compare as non-zero.
            return string.Compare(LocalNameShortCut, other.LocalNameShortCut, StringComparison.Ordinal);
        }
    }
}
