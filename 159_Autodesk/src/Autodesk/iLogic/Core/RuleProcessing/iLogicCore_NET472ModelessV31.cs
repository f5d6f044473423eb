/*
 * Exposes a list of issue strings to COM and non-generic callers as an enumerable collection; each
 * GetEnumerator call makes a fresh enumerator over the same stored list, so enumerations run
 * independently.
 */
namespace Autodesk.iLogic.Core.RuleProcessing
{
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class SecurityIssuesCollection : System.Collections.IEnumerable
    {
        readonly System.Collections.Generic.IList<string> _issues;
        internal SecurityIssuesCollection(System.Collections.Generic.IList<string> issues)
        {
            // A null list is rejected here, so the enumerator never checks for it.
            _issues = issues ?? throw new System.ArgumentNullException("issues");
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SecurityIssueEnumerator(_issues);
        }
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class SecurityIssueEnumerator : System.Collections.IEnumerator
    {
        readonly System.Collections.Generic.IList<string> _issues;
        /// <summary>
        /// Starts before the first item; the first MoveNext moves it to 0.
        /// </summary>
        int _index = -1;
        internal SecurityIssueEnumerator(System.Collections.Generic.IList<string> issues)
        {
            _issues = issues;
        }

        public object Current
        {
            get
            {
                // With two issues, reading before MoveNext (index -1) or after the end (index 2)
                // throws.
                if (_index < 0 || _index >= _issues.Count)
                {
                    throw new System.InvalidOperationException();
                }
                return _issues[_index];
            }
        }

        public bool MoveNext()
        {
            _index++;
            // After the end, further calls keep incrementing and still return false.
            return _index < _issues.Count;
        }

        public void Reset()
        {
            _index = -1;
        }
    }
}
