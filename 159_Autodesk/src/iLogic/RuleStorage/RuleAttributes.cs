namespace iLogic.RuleStorage
{
    /// <summary>
    /// The attribute set that holds one rule of a document: its version and flags; the rule's
    /// texts are added by the derived class.
    /// </summary>
    [System.Serializable]
    class RuleAttributes
    {
        const string versionAttribName = "iLogicRuleVersion";

        /// <summary>
        /// The storage version this code writes.
        /// </summary>
        public const int CurrentVersion = 20110426;

        [System.NonSerialized]
        protected Inventor.AttributeSet m_baseAttribSet;
        [System.NonSerialized]
        readonly DocAttributeSets m_attribSets;
        readonly string m_attribSetName;
        readonly int m_newVersion;

        /// <summary>
        /// A rule already stored in the document.
        /// </summary>
        public RuleAttributes(Inventor.AttributeSet attribSet)
        {
            m_baseAttribSet = attribSet;
            m_attribSetName = attribSet?.Name;
        }

        /// <summary>
        /// A new rule: its set is added to the document now, with the given version.
        /// </summary>
        public RuleAttributes(DocAttributeSets attribSets, string attribSetName, int versionA)
        {
            m_attribSets = attribSets;
            m_attribSetName = attribSetName;
            m_newVersion = versionA;
            CreateRule();
        }

        public Inventor.AttributeSet AttributeSet { get { return m_baseAttribSet; } }

        public int Version
        {
            get
            {
                if (!IsValid() || !m_baseAttribSet.NameIsUsed[versionAttribName])
                    return 0;
                return (int)m_baseAttribSet[versionAttribName].Value;
            }
        }

        public bool IsValid()
        {
            return m_baseAttribSet != null;
        }

        /// <summary>
        /// Adds the rule's set to the document; 0 on success, -1 when no set can be made.
        /// </summary>
        public int CreateRule()
        {
            if (m_baseAttribSet == null && m_attribSets != null)
                m_baseAttribSet = m_attribSets.CreateAttributeSet(m_attribSetName, string.Empty);
            if (m_baseAttribSet == null)
                return -1;
            if (!m_baseAttribSet.NameIsUsed[versionAttribName])
                m_baseAttribSet.Add(versionAttribName, Inventor.ValueTypeEnum.kIntegerType, m_newVersion);
            return 0;
        }

        public int MakeValid()
        {
            return IsValid() ? 0 : CreateRule();
        }

        public int SetCurrentVersion()
        {
            if (!IsValid())
                return -1;
            if (m_baseAttribSet.NameIsUsed[versionAttribName])
                m_baseAttribSet[versionAttribName].Value = CurrentVersion;
            else
                m_baseAttribSet.Add(versionAttribName, Inventor.ValueTypeEnum.kIntegerType, CurrentVersion);
            return 0;
        }

        /// <summary>
        /// The stored flags; a rule without them has the default options.
        /// </summary>
        protected int get_BaseFlags(string attribName)
        {
            if (IsValid() && m_baseAttribSet.NameIsUsed[attribName])
                return (int)m_baseAttribSet[attribName].Value;
            return new RuleOptions().Flags;
        }

        protected void set_BaseFlags(string attribName, int flags)
        {
            if (!IsValid())
                return;
            if (m_baseAttribSet.NameIsUsed[attribName])
                m_baseAttribSet[attribName].Value = flags;
            else
                m_baseAttribSet.Add(attribName, Inventor.ValueTypeEnum.kIntegerType, flags);
        }

        /// <summary>
        /// Removes the rule's set from the document.
        /// </summary>
        public void DeleteAttributes()
        {
            if (m_baseAttribSet == null)
                return;
            m_baseAttribSet.Delete();
            m_baseAttribSet = null;
        }
    }
}
