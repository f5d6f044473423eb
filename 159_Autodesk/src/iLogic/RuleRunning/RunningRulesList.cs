using System;
using System.Collections.Generic;
using Inventor;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// The rules running now, each with its document, so that a rule is not entered again while
    /// it runs. A rule whose document closes or that is deleted while it runs is marked as no
    /// longer available: it leaves the list at once and is known only by the key handed back.
    /// </summary>
    internal class RunningRulesList
    {
        private readonly List<KeyValuePair<ILmiRule, Document>> m_running = new List<KeyValuePair<ILmiRule, Document>>();
        private readonly HashSet<Guid> m_notAvailable = new HashSet<Guid>();

        internal int Count { get { return m_running.Count; } }

        internal bool Contains(ILmiRule rule, Document doc)
        {
            return IndexOf(rule, doc) >= 0;
        }

        internal void Add(ILmiRule rule, Document doc)
        {
            m_running.Add(new KeyValuePair<ILmiRule, Document>(rule, doc));
        }

        internal void Remove(ILmiRule rule, Document doc)
        {
            int index = IndexOf(rule, doc);
            if (index >= 0)
                m_running.RemoveAt(index);
        }

        /// <summary>
        /// Takes a running document rule out of the list; the key stands for it until its run
        /// ends.
        /// </summary>
        internal Guid MarkAsRuleNotAvailable(RuleInDocument rule)
        {
            var key = Guid.NewGuid();
            var same = new RuleInDocumentForEqualsTest(rule);
            for (int i = m_running.Count - 1; i >= 0; i--)
            {
                if (m_running[i].Key is RuleInDocument running && same.Equals(new RuleInDocumentForEqualsTest(running)))
                {
                    m_running.RemoveAt(i);
                    break;
                }
            }
            m_notAvailable.Add(key);
            return key;
        }

        internal void RemoveFromDocClosing(Guid key)
        {
            m_notAvailable.Remove(key);
        }

        private int IndexOf(ILmiRule rule, Document doc)
        {
            for (int i = 0; i < m_running.Count; i++)
            {
                if (ReferenceEquals(m_running[i].Value, doc) && SameRule(m_running[i].Key, rule))
                    return i;
            }
            return -1;
        }

        private static bool SameRule(ILmiRule a, ILmiRule b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is RuleInDocument da && b is RuleInDocument db)
                return new RuleInDocumentForEqualsTest(da).Equals(new RuleInDocumentForEqualsTest(db));
            return a is LmiRuleInFile && b is LmiRuleInFile && string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
