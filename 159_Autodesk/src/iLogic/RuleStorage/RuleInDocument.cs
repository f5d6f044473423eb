/*
 * Wraps one iLogic rule stored as attributes in an Inventor document and gives cached access to
 * its text, execution text, flags, code-block data, parameter keys and reference assembly list.
 * Each getter reads its attribute only while its cache is empty, and each setter writes the cache
 * and the attribute together. Refresh drops the caches so the next reads come from the document.
 * Renaming goes through the owning DocumentRuleList, which is refreshed first.
 * RuleInDocumentForEqualsTest wraps a rule so it can be compared by attribute set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.RuleStorage;
using Autodesk.iLogic.Core.UiBuilderStorage;

namespace iLogic.RuleStorage
{
    [Serializable]
    class RuleInDocument : RuleAttributes, ILmiRule
    {
        #region Member variables
        /// <summary>
        /// Empty means not yet read, so each text getter re-reads its attribute for as long as its
        /// cache stays empty.
        /// </summary>
        string m_ruleText;
        string m_ruleExecText;
        readonly RuleNameWithAttributeName m_ruleFullName;
        /// <summary>
        /// -1 marks the flags as not cached; only the RuleFlags setter fills this field.
        /// </summary>
        int m_ruleFlags = -1;
        /// <summary>
        /// One options object is reused, and the RuleOptions getter reloads its Flags on every
        /// read.
        /// </summary>
        RuleOptions m_ruleOptions = new RuleOptions();
        /// <summary>
        /// Null until IsCodeblocks computes it from the code-block data, unless the creating
        /// constructor sets it directly.
        /// </summary>
        bool? m_isCodeblocks;
        string m_codeblocksData;
        /// <summary>
        /// Rule text with code-block ids removed; it is cleared whenever the raw text is set or the
        /// rule is refreshed.
        /// </summary>
        string m_filteredRuleText;

        public readonly Inventor.Document Document;
        /// <summary>
        /// Excluded from serialization, so a deserialized instance holds null here.
        /// </summary>
        [NonSerialized]
        readonly DocumentRuleList m_ruleList;
        /// <summary>
        /// Library membership is looked up once per instance and then kept, even across Refresh.
        /// </summary>
        bool? m_documentIsInLibrary;
        #endregion

        /// <summary>
        /// Wraps an existing attribute set; nothing is read until a property is accessed.
        /// </summary>
        public RuleInDocument(Inventor.AttributeSet attribSet, RuleNameWithAttributeName ruleName, Inventor.Document doc, DocumentRuleList ruleList)
            : base(attribSet)
        {
            Document = doc;
            m_ruleFullName = ruleName;
            m_ruleList = ruleList;
        }

        /// <summary>
        /// Creates the storage through the base constructor with the given version. For a
        /// code-block rule it stores a single space as code-block data, so the data is non-empty
        /// and IsCodeblocks still computes true after a Refresh.
        /// </summary>
        public RuleInDocument(DocAttributeSets attribSets, RuleNameWithAttributeName ruleName, bool isCodeblocks, int versionA, Inventor.Document doc, DocumentRuleList ruleList)
            :base(attribSets, ruleName.AttributeName, versionA)
        {
            Document = doc;
            m_ruleFullName = ruleName;
            m_ruleList = ruleList;
            m_isCodeblocks = isCodeblocks;
            if (isCodeblocks)
                CodeblocksData = " ";
        }

        public DocumentRuleList DocumentRuleList
        {
            get
            {
                // Refreshed on every access so callers see the list as it is currently stored.
                m_ruleList.Refresh(true);
                return m_ruleList;
            }
        }

        public string Name
        {
            get { return m_ruleFullName.RuleName; }
            // The cached name changes only if the list accepts the rename; a rejected rename
            // leaves Name unchanged and raises no error.
            set
            {
                var oldName = m_ruleFullName.RuleName;
                m_ruleList.Refresh(true);
                if (m_ruleList.Rename(oldName, value))
                    m_ruleFullName.RuleName = value;
            }
        }

        internal string InternalName { get { return m_ruleFullName.AttributeName; } }

        /// <summary>
        /// A writable, non-library file outside Inventor Server must be at CurrentVersion. In any
        /// other case, any version at or above 20110426 counts as current; for example, 20110426 in
        /// a read-only file is current even when CurrentVersion is higher.
        /// </summary>
        public bool VersionIsCurrent
        {
            get
            {
                return
                    (!iLogicCentral.Instance.IsInventorServer && !FileIsInLibrary && !FileIsReadOnly)
                        ? (Version >= CurrentVersion)
                        : Version >= 20110426;
            }
        }

        public bool IsCodeblocks
        {
            get
            {
                // Computed once from whether code-block data exists, so the first read may load
                // the code-block attribute.
                if (!m_isCodeblocks.HasValue)
                    m_isCodeblocks = !string.IsNullOrEmpty(CodeblocksData);
                return m_isCodeblocks.Value;
            }
        }

        public string RuleText
        {
            get
            {
                // Filtering runs only while the cache is empty; if the filtered result is itself
                // empty, it is recomputed on every read.
                if (string.IsNullOrEmpty(m_filteredRuleText))
                    m_filteredRuleText = IsCodeblocks ? EmbeddedCodeblocksIds.RemoveBlockIds(RawRuleText) : RawRuleText;
                return m_filteredRuleText;
            }
            set { RawRuleText = value; }
        }

        public string RawRuleText
        {
            get
            {
                // An absent or empty attribute yields an empty string, which is re-read on each
                // access.
                if (string.IsNullOrEmpty(m_ruleText))
                    m_ruleText = GetRuleTextAttrib(RuleAttributeNames.ruleTextName);
                return m_ruleText;
            }
            set
            {
                m_ruleText = value;
                // The attribute is written before the filtered cache is cleared, so the next
                // RuleText read filters the new text.
                SetRuleTextAttrib(RuleAttributeNames.ruleTextName, value);
                m_filteredRuleText = string.Empty;
            }
        }

        public bool HasRuleText()
        {
            return RuleText.Length > 0;
        }

        public string RuleExecText
        {
            get
            {
                // Besides ordinary execution text, this attribute can hold the marker "Compile
                // Error" written through HasCompileError.
                if (!string.IsNullOrEmpty(m_ruleExecText))
                    return m_ruleExecText;
                m_ruleExecText = GetRuleTextAttrib(RuleAttributeNames.ruleExecTextName);
                return m_ruleExecText;
            }
            set
            {
                m_ruleExecText = value;
                SetRuleTextAttrib(RuleAttributeNames.ruleExecTextName, m_ruleExecText);
            }
        }
        public bool HasRuleExecText()
        {
            return RuleExecText.Length > 0;
        }

        public string CodeblocksData
        {
            get
            {
                if (!string.IsNullOrEmpty(m_codeblocksData))
                    return m_codeblocksData;
                m_codeblocksData = GetRuleTextAttrib(RuleAttributeNames.ruleCodeblocksName);
                return m_codeblocksData;
            }
            set
            {
                m_codeblocksData = value;
                SetRuleTextAttrib(RuleAttributeNames.ruleCodeblocksName, m_codeblocksData);
            }
        }
        public bool HasCompileError
        {
            get { return RuleExecText == "Compile Error"; }
            // Setting false does nothing; the marker is replaced only by writing RuleExecText
            // directly.
            set { if (value) RuleExecText = "Compile Error"; }
        }

        #region RuleFlags
        int RuleFlags
        {
            get
            {
                // Without a cached value the attribute is read on every get.
                if (m_ruleFlags != -1)
                    return m_ruleFlags;
                return get_BaseFlags(RuleAttributeNames.ruleFlagsName);
            }
            set
            {
                // A value equal to the cache skips the attribute write.
                if (m_ruleFlags == value) return;
                m_ruleFlags = value;
                set_BaseFlags(RuleAttributeNames.ruleFlagsName, value);
            }
        }

        public RuleOptions RuleOptions
        {
            get
            {
                // The same object is returned each time, so a caller holding it sees its Flags
                // change on the next read.
                m_ruleOptions.Flags = RuleFlags;
                return m_ruleOptions;
            }
            set
            {
                m_ruleOptions = value;
                RuleFlags = value.Flags;
            }
        }

        public bool Suppressed
        {
            get { return RuleOptions.IsSuppressed; }
            set
            {
                // The change goes through the RuleOptions setter so that it reaches the flags
                // attribute.
                var opts = RuleOptions;
                opts.IsSuppressed = value;
                RuleOptions = opts;
            }
        }
        #endregion

        #region CAD object reference list
        public void ClearParamSets()
        {
            // Stored keys are replaced with an empty byte array rather than removing the
            // attribute.
            if (m_baseAttribSet.NameIsUsed[RuleAttributeNames.ruleParamsName])
            {
                var attrib = m_baseAttribSet[RuleAttributeNames.ruleParamsName];
                var emptyList = ParameterReferenceKeyList.EmptyByteArray();
                attrib.Value = emptyList;
            }

            // If the rule's execution text is empty then the rule
            // will be uncompiled and therefore no params needed.
            // If it has a compile error then that status would be lost:
            if (!HasCompileError)
                RuleExecText = string.Empty;
        }

        /// <summary>
        /// Replaces the whole stored key list with keys built from paramsIdent. Returns -1 if the
        /// attribute cannot be obtained or created, otherwise 0.
        /// </summary>
        public int SetParamList(List<CadParamWithName> paramsIdent)
        {
            var doc = Document;
            var isAssembly = doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject;

            var paramListAttrib = new ParameterReferenceKeyListAttribute(m_baseAttribSet);
            if (!paramListAttrib.GetOrCreateAttribute())
                return -1;

            var paramList = new ParameterReferenceKeyList();

            foreach (var paramWithName in paramsIdent)
            {
                var refKey = new ParameterReferenceKey(paramWithName.CadParam) {IsOutput = paramWithName.IsOutput};
                if (isAssembly)
                {
                    // Only assembly files need to keep track
                    // of parameters that belong to other files.
                    var paramOwnerDocName = string.Empty;
                    // A parameter owned by this document, or with no known owner, keeps an empty
                    // DocName, which LookUpParameter resolves in the rule's own document.
                    var ownerDoc = CadDocUtil.ParamGetDoc(paramWithName.CadParam);
                    if (!ReferenceEquals(ownerDoc, doc) && ownerDoc != null)
                    {
                        paramOwnerDocName = CadDocUtil.DisplayNameExt(ownerDoc);
                    }
                    refKey.DocName = paramOwnerDocName;
                }
                paramList.Parameters.Add(refKey);
            }

            paramListAttrib.SaveKeyList(paramList);

            return 0;
        }
        /// <summary>
        /// Appends each resolvable stored parameter to paramsIdent. Returns -1 for a rule with no
        /// execution text or with a compile error, and 0 with nothing added when no key list is
        /// stored. Returns -11 if any key failed to resolve, though the resolved ones are still
        /// added.
        /// </summary>
        public int GetParamList(ref List<CadParamWithName> paramsIdent, Inventor.InventorServerObject app)
        {
            if (!HasRuleExecText() || HasCompileError)
                return -1;

            var paramListAttrib = new ParameterReferenceKeyListAttribute(m_baseAttribSet);
            var paramKeyList = paramListAttrib.GetKeyList();
            if (paramKeyList == null)
                return 0;

            var nErr = 0;
            var doc = Document;
            foreach (var paramKey in paramKeyList.Parameters)
            {
                var param = LookUpParameter(paramKey, doc, app, ref nErr);
                if (param == null)
                    continue;

                var paramWithName = CadParamWithNameFactory.CreateCadParamWithName(param, string.Empty);
                paramWithName.IsOutput = paramKey.IsOutput;
                paramsIdent.Add(paramWithName);
            }
            return (nErr > 0) ? -11 : 0;
        }

        public bool HasParam(Inventor.Parameter param, Inventor.Document doc, Inventor.InventorServerObject app)
        {
            var paramList = new List<CadParamWithName>();
            // Any nonzero code, including a partial -11 result, makes the answer false.
            if (GetParamList(ref paramList, app) != 0)
                return false;

            foreach (var paramIdent in paramList)
                if (ReferenceEquals(paramIdent.CadParam, param))
                    return true;

            return false;
        }

        /// <summary>
        /// Unlike HasParam, this searches the keys even when the rule has no execution text. Keys
        /// without a DocName are looked up in doc. Only the first matching key is removed, and
        /// lookup errors are ignored.
        /// </summary>
        public bool DeleteParam(Inventor.Parameter param, Inventor.Document doc, Inventor.InventorServerObject app)
        {
            var paramListAttrib = new ParameterReferenceKeyListAttribute(m_baseAttribSet);
            var paramKeyList = paramListAttrib.GetKeyList();
            if (paramKeyList == null)
                return false;

            var nErr = 0;
            ParameterReferenceKey refKeyToDelete = null;
            foreach (var paramKey in paramKeyList.Parameters)
            {
                var paramLookedOn = LookUpParameter(paramKey, doc, app, ref nErr);
                if (ReferenceEquals(paramLookedOn, param))
                {
                    refKeyToDelete = paramKey;
                    break;
                }
            }

            if (refKeyToDelete != null)
            {
                paramKeyList.Parameters.Remove(refKeyToDelete);

                paramListAttrib.SaveKeyList(paramKeyList);

                return true;
            }

            return false;
        }
        #endregion

        #region Reference assemblies
        /// <summary>
        /// The list is serialized to a byte array, and the attribute is created on first use and
        /// overwritten afterwards.
        /// </summary>
        public int SetRefAssems(List<string> refAssems)
        {
            var attribVal = NoNameBinarySerializerUtil.StringListToByteArray(refAssems);
            string attribName = RuleAttributeNames.ruleRefAssemsName;
            if (!m_baseAttribSet.NameIsUsed[attribName])
                m_baseAttribSet.Add(attribName, Inventor.ValueTypeEnum.kByteArrayType, attribVal);
            else
                m_baseAttribSet[attribName].Value = attribVal;
            return 0; //success
        }

        public List<string> GetRefAssems()
        {
            string attribName = RuleAttributeNames.ruleRefAssemsName;
            if (m_baseAttribSet.NameIsUsed[attribName])
            {
                var attribute = m_baseAttribSet[attribName];
                // An attribute of any other value type is treated as an empty list.
                if (attribute.ValueType == Inventor.ValueTypeEnum.kByteArrayType)
                    return NoNameBinarySerializerUtil.ByteArrayToStringList(attribute.Value as byte[]);
            }
            return new List<string>();
        }
        #endregion

        #region ILmiRule Members

        public string DocDisplayName { get { return Document.DisplayName; } }

        /// <summary>
        /// Two wrappers refer to the same rule only when they share the same attribute set object.
        /// </summary>
        public bool RefersToTheSameRule(RuleInDocument other)
        {
            if (other == null) return false;
            return (ReferenceEquals(AttributeSet, other.AttributeSet));
        }

        #endregion

        #region Implementation functions

        /// <summary>
        /// Reads the name stored for this rule's attribute name after refreshing the list,
        /// bypassing the cached Name.
        /// </summary>
        public string GetNameFromPersistentStore()
        {
            m_ruleList.Refresh(true);
            return m_ruleList.RuleNameList.GetRuleName(m_ruleFullName.AttributeName);
        }

        /// <summary>
        /// Resetting the caches to empty and -1 makes every later read go back to the attributes.
        /// </summary>
        public void Refresh()
        {
            m_ruleText = string.Empty;
            m_filteredRuleText = string.Empty;
            m_ruleExecText = string.Empty;
            m_isCodeblocks = null;
            m_codeblocksData = string.Empty;
            m_ruleFlags = -1;
            m_ruleList.Refresh(true);
        }

        void SetRuleTextAttrib(string attribName, string ruleText)
        {
            // With no attribute set the write is skipped, but the caller's cache already holds the
            // new value.
            if (m_baseAttribSet == null)
                return;
            if (m_baseAttribSet.NameIsUsed[attribName])
                m_baseAttribSet[attribName].Value = ruleText;
            else
                m_baseAttribSet.Add(attribName, Inventor.ValueTypeEnum.kStringType, ruleText);
        }

        string GetRuleTextAttrib(string attribName)
        {
            // An invalid rule reads as empty text.
            if (!IsValid())
                return string.Empty;
            if (m_baseAttribSet.NameIsUsed[attribName])
                return m_baseAttribSet[attribName].Value.ToString();
            return string.Empty;
        }
        #endregion

        #region private functions

        /// <summary>
        /// Looks up a key's parameter in doc, or in the open document whose display name matches
        /// the key's DocName. A missing document adds one to nErr and falls back to doc. A
        /// parameter that is not found, or a lookup that throws, adds one more and returns null.
        /// </summary>
        Inventor.Parameter LookUpParameter(ParameterReferenceKey paramKey, Inventor.Document doc, Inventor.InventorServerObject app, ref int nErr)
        {
            var paramDoc = doc;
            if (!string.IsNullOrEmpty(paramKey.DocName))
            {
                var altDoc = CadAssemblyUtil.DocsFindDisplayName(app.Documents, paramKey.DocName);
                if (altDoc == null)
                    ++nErr;
                else
                    paramDoc = altDoc;
            }

            try
            {
                var param = paramKey.GetParameter(paramDoc);
                if (param != null)
                    return param;
                nErr++;
            }
            catch
            {
                nErr++;
            }
            return null;
        }

        bool FileIsInLibrary
        {
            get
            {
                if(!m_documentIsInLibrary.HasValue)
                    m_documentIsInLibrary = InventorProject.IsInLibrary(Document);
                return m_documentIsInLibrary.Value;
            }
        }

        bool FileIsReadOnly
        {
            get
            {
                // A document with no file name counts as writable.
                var fileFullName = Document.FullFileName;
                if (string.IsNullOrEmpty(fileFullName))
                    return false;
                try
                {
                    // Any failure while reading the file attributes, such as a missing file, is
                    // treated as writable.
                    var attribs = File.GetAttributes(fileFullName);
                    return attribs.HasFlag(FileAttributes.ReadOnly);
                }
                catch
                {
                    ; //ignore: assume it is ok writable
                }
                return false;
            }
        }
        #endregion

        #region ParameterReferenceKeyList

        /// <summary>
        /// Stores the given keys as the full key list, or does nothing if the attribute cannot be
        /// obtained or created.
        /// </summary>
        public void SetParameterRefKeys(List<ParameterReferenceKey> listOfKeys)
        {
            var paramListAttrib = new ParameterReferenceKeyListAttribute(m_baseAttribSet);
            if (!paramListAttrib.GetOrCreateAttribute())
                return;
            var paramKeyList = new ParameterReferenceKeyList(listOfKeys);
            paramListAttrib.SaveKeyList(paramKeyList);
        }
        #endregion
    }

    /// <summary>
    /// Wraps a rule as an equality key. Wrappers recorded on the same thread compare attribute sets
    /// by reference, and wrappers from different threads compare them through
    /// CadObjectsEquivalence. The hash combines the attribute set name with the document's internal
    /// name.
    /// </summary>
    class RuleInDocumentForEqualsTest
    {
        private readonly RuleInDocument rule;
        private readonly int threadId;

        internal RuleInDocumentForEqualsTest(RuleInDocument rule)
        {
            this.rule = rule;
            // Records the creating thread so Equals can choose between reference and content
            // comparison.
            threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        internal RuleInDocumentForEqualsTest(RuleInDocument rule, int threadId)
        {
            this.rule = rule;
            this.threadId = threadId;
        }

        public Inventor.Document Document { get { return rule.Document; } }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (GetType() != other.GetType())
                return false;
            var otherRule = other as RuleInDocumentForEqualsTest;
            return Equals(otherRule);
        }

        public bool Equals(RuleInDocumentForEqualsTest other)
        {
            if (other == null)
                return false;

            if (threadId == other.threadId)
                return ReferenceEquals(rule.AttributeSet, other.rule.AttributeSet);

            return CadObjectsEquivalence.AttributeSetsAreEqual(rule.AttributeSet, other.rule.AttributeSet, true);
        }

        public override int GetHashCode()
        {
            return rule.AttributeSet.Name.GetHashCode()
                ^ rule.Document.InternalName.GetHashCode();
        }

        /// <summary>
        /// Two nulls are equal and identical references are equal. Two RuleInDocument instances are
        /// equal when they share an attribute set, and every other pair is unequal.
        /// </summary>
        public static bool RulesAreEqual(ILmiRule rule1, ILmiRule rule2)
        {
            if (rule1 == null && rule2 == null)
                return true;
            if (rule1 == null || rule2 == null)
                return false;
            if (ReferenceEquals(rule1, rule2))
                return true;
            var rule = rule1 as RuleInDocument;
            if (rule != null)
            {
                var otherRule = rule2 as RuleInDocument;
                if (otherRule != null)
                    return ReferenceEquals(rule.AttributeSet, otherRule.AttributeSet);
            }
            return false;
        }
    }
}
