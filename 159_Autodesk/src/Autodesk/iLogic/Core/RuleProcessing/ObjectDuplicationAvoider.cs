using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core.VbParse;
using iLogic;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Scans the rule text to determine which objects the rule declares, so that
    /// iLogicCentral should not declare objects with the same name.
    /// </summary>
    internal class ObjectDuplicationAvoider
    {
        /// <summary>
        /// Tokens whose following identifier is taken as a user declaration. "Each" is included so
        /// that the loop variable in "For Each x" counts as declared. Matching is case-insensitive,
        /// as in VB.
        /// </summary>
        private static readonly HashSet<string> DeclarationKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Dim", "Class", "Interface", "Module", "Structure", "Enum", "Sub", "Function", "Event", "Each" };

        internal ObjectDuplicationAvoider(string ruleText)
        {
            int ruleTextLength = ruleText.Length;

            VbCommentState stateComment = new VbCommentState(false, false);
            VbAssignState stateAssign = new VbAssignState(true);
            KnownIdentifiers state;

            int identifierStart = -1;
            char lastInterestingChar = '\0';
            string previousToken = String.Empty;
            bool isFirstToken = true;
            state.identifiersRequiringCheck = RuleObjectsList.RequiresDeclarationCheckIdentifiers;
            state.identifiersRequiringExplicitCheck = RuleObjectsList.RequiresExplicitDeclarationCheckIdentifiers;
            // The loop runs one step past the end and feeds a space there, so that an identifier
            // at the very end of the text is still closed and processed.
            for (int i = 0; i <= ruleTextLength; i++)
            {
                char c = (i < ruleTextLength) ? ruleText[i] : ' ';
                // The comment state can rewrite c through the ref, so every check below sees the
                // character after comment and string handling.
                stateComment.AddNextChar(ref c, i);
                bool insideVbCode = stateComment.InCode();
                if (insideVbCode)
                {
                    // This is read before AddNextChar so that isFirstToken reflects whether this
                    // identifier began a new statement, not the state after its first character.
                    bool atStateStart = stateAssign.m_atStateStart;
                    stateAssign.AddNextChar(c);
                    if (char.IsLetter(c) || c == '_')
                    {
                        // Identifiers must start with a letter or an underscore
                        if (identifierStart == -1)
                        {
                            identifierStart = i;
                            isFirstToken = atStateStart;
                        }
                    }
                    else if ((!char.IsLetterOrDigit(c)) && c != '.' && c != '_' && identifierStart != -1)
                    {
                        // Only the last two tokens are kept. The token just closed is checked
                        // against the one before it: "Dim x", or "Public x", declares x, and "x
                        // As" declares x.
                        string previousPreviousToken = previousToken;
                        previousToken = ruleText.Substring(identifierStart, i - identifierStart);
                        identifierStart = -1;

                        if (DeclarationKeywords.Contains(previousPreviousToken) || VbKeywords.AccessKeywords.Contains(previousPreviousToken))
                        {
                            ProcessIdentifier(previousToken, false, ref state);
                        }
                        else if (string.Equals(previousToken, "As", StringComparison.OrdinalIgnoreCase))
                        {
                            ProcessIdentifier(previousPreviousToken, false, ref state);
                        }

                        // Every k-prefixed token is collected, including plain uses. The declared
                        // subset is tracked separately in ProcessIdentifier.
                        if (IsKEnumerator(previousToken))
                        {
                            _inventorEnumMembers.Add(previousToken);
                        }
                    }

                    // A ":" just before "=" means ":=", a named argument, not an assignment. The
                    // "=" has to be the first thing after a statement's first token to be treated
                    // as an assignment target. previousToken is only set once the identifier is
                    // terminated, so "x=1" with no space may still leave the earlier token here.
                    if ((c == '=' && lastInterestingChar != ':') && isFirstToken)
                    {
                        // Since it is the start of the expression, the first identifier this finds is the start of the LHS
                        // of the assigment expression. This is a definite declaration.
                        ProcessIdentifier(previousToken, true, ref state);
                    }
                }

                // The last non-whitespace character is tracked so that ":  =" is still recognized
                // as ":=".
                if (!char.IsWhiteSpace(c))
                {
                    lastInterestingChar = c;
                }
            }
        }

        /// <summary>
        /// Removes from the parsed list every object the rule declares itself, so that the
        /// generated code does not declare the same name a second time.
        /// </summary>
        internal void FilterObjects(RuleObjectsParseList parsedRuleObjects)
        {
            foreach (string identifier in _userDeclared)
            {
                parsedRuleObjects.RemoveVbIdentifier(identifier);
            }
        }

        internal ISet<string> InventorEnumMembers
        {
            get { return _inventorEnumMembers; }
        }

        internal ISet<string> UserDeclaredInventorEnumMembers
        {
            get { return _userDeclaredEnumMembers; }
        }

        /// <summary>
        /// Records the identifier as declared by the rule if it is one of the identifiers that require
        /// a declaration check, and records it as a user declared enum member if it looks like one.
        /// </summary>
        /// <param name="identifier">An identifier that is likely to be declared within the Rule source.</param>
        /// <param name="isBeingAssignedTo">True if the identifier is the target of an assignment.</param>
        /// <param name="dictKnownIDs">The sets of identifiers that require a declaration check.</param>
        private void ProcessIdentifier(string identifier, bool isBeingAssignedTo, ref KnownIdentifiers dictKnownIDs)
        {
            if (!string.IsNullOrEmpty(identifier))
            {
                // Identifiers in the explicit-check set count only when declared explicitly, with
                // Dim, As or a keyword. A bare assignment such as "x = 1" is not enough for them.
                // Identifiers in the other set count either way.
                if (dictKnownIDs.identifiersRequiringCheck.Contains(identifier) || ((!isBeingAssignedTo) && dictKnownIDs.identifiersRequiringExplicitCheck.Contains(identifier)))
                {
                    _userDeclared.Add(identifier);
                }
            }

            // This runs even for a null or empty identifier. StartsWith throws on null, so callers
            // must pass a non-null string.
            if (IsKEnumerator(identifier))
            {
                _userDeclaredEnumMembers.Add(identifier);
            }
        }

        /// <summary>
        /// Returns true if the token is a potential enum member of the kExample form.
        /// </summary>
        internal static bool IsKEnumerator(string identifier)
        {
            // For example "kPartDocumentObject" qualifies, but "kFoo.Bar" and "Kite" do not match
            // the same way: "Kite" qualifies because the match ignores case, while "kFoo.Bar" is
            // excluded by its dot.
            return identifier.StartsWith("k", StringComparison.OrdinalIgnoreCase) && identifier.IndexOf(".") < 0;
        }

        private struct KnownIdentifiers
        {
            public HashSet<string> identifiersRequiringCheck;
            public HashSet<string> identifiersRequiringExplicitCheck;
        }

        private readonly HashSet<string> _userDeclared = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _inventorEnumMembers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _userDeclaredEnumMembers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }
}
