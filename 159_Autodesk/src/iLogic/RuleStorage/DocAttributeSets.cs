namespace iLogic.RuleStorage
{
    /// <summary>
    /// The attribute sets of one document, looked up and created by name. The owner name is put
    /// in front of the set name, so sets of different owners (empty for the rules) never clash.
    /// </summary>
    class DocAttributeSets
    {
        readonly Inventor.Document m_doc;

        public DocAttributeSets(Inventor.Document doc)
        {
            m_doc = doc;
        }

        public Inventor.Document Document { get { return m_doc; } }

        static string FullName(string setName, string ownerName)
        {
            return string.IsNullOrEmpty(ownerName) ? setName : ownerName + setName;
        }

        /// <summary>
        /// Null when the document holds no such set.
        /// </summary>
        public Inventor.AttributeSet FindAttributeSet(string setName, string ownerName)
        {
            if (m_doc == null)
                return null;
            var sets = m_doc.AttributeSets;
            string name = FullName(setName, ownerName);
            return sets.NameIsUsed[name] ? sets[name] : null;
        }

        /// <summary>
        /// Returns the existing set of that name, or adds it.
        /// </summary>
        public Inventor.AttributeSet CreateAttributeSet(string setName, string ownerName)
        {
            var existing = FindAttributeSet(setName, ownerName);
            if (existing != null || m_doc == null)
                return existing;
            return m_doc.AttributeSets.Add(FullName(setName, ownerName));
        }
    }
}
