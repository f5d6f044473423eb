using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Interfaces;
using iLogic;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Compile result.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class RuleCompileResult : CompileResult
    {
        private readonly List<RuleCompileError> _errors;
        private readonly bool _securityWasChecked;
        private readonly List<string> _securityIssues;

        internal RuleCompileResult()
        {
            _errors = new List<RuleCompileError>();
            _securityIssues = new List<string>();
        }

        internal RuleCompileResult(RuleEvalErrorList errorList, bool securityWasChecked, HashSet<string> possiblyUnsafeItems)
        {
            this._errors = new List<RuleCompileError>();
            this._securityWasChecked = securityWasChecked;

            // The unsafe item list is read only when a check ran; it is assumed non-null in that
            // case.
            this._securityIssues = securityWasChecked
                ? possiblyUnsafeItems.ToList()
                : new List<string>();

            // A missing error list gives a result with zero errors.
            if (errorList?.Errors == null)
            {
                return;
            }

            foreach (global::iLogic.RuleCompileError ce in errorList.Errors)
            {
                // Warnings are dropped, so ErrorCount counts errors only.
                if (ce.isWarning == false)
                {
                    this._errors.Add(new RuleCompileError(ce.sourceName, ce.lineNum,
                        ce.errorNum, ce.message));
                }
            }
        }

        /// <summary>
        /// The number of compile errors (doesn't include warnings).
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return this._errors.Count;
            }
        }

        /// <summary>
        /// A collection with all the errors.
        /// </summary>
        public IEnumerable Errors
        {
            get
            {
                // A new wrapper is built on each call, each with its own enumerator position.
                return new RuleCompileErrorsCollection(this._errors);
            }
        }

        /// <summary>
        /// Indicates whether security code scanning was performed for this rule.
        /// </summary>
        public bool SecurityChecked
        {
            get { return _securityWasChecked; }
        }

        /// <summary>
        /// The number of security issues (potentially unsafe items found in the rule).
        /// Only valid if SecurityChecked is true.
        /// </summary>
        public int SecurityIssueCount
        {
            get { return _securityIssues.Count; }
        }

        /// <summary>
        /// A collection with the names of potentially unsafe items found in the rule.
        /// Only valid if SecurityChecked is true.
        /// </summary>
        public IEnumerable SecurityIssues
        {
            get
            {
                return new AutomationStringCollection(_securityIssues);
            }
        }
    }

    /// <summary>
    /// A collection of type Autodesk.iLogic.Core.RuleProcessing.RuleCompileError.
    /// This is necessary, because a normal collection doesn't work very well (or at all)
    /// when used through COM interop.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public sealed class RuleCompileErrorsCollection : IEnumerable
    {
        private readonly IList<RuleCompileError> _errors;

        internal RuleCompileErrorsCollection(IList<RuleCompileError> errors)
        {
            // A null list throws here rather than at enumeration time.
            this._errors = errors ?? throw new ArgumentNullException(nameof(errors));
        }

        /// <summary>
        /// Typical function of the Enumerable interface.  Returns an enumerator.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return new RuleCompileErrorEnumerator(this._errors);
        }
    }

    /// <summary>
    /// Enumerator for a collection of type Autodesk.iLogic.Core.RuleProcessing.RuleCompileError.
    /// This is necessary, because a normal collection doesn't work very well (or at all)
    /// when used through COM interop.
    /// </summary>
    [ComVisible(true)]
    public sealed class RuleCompileErrorEnumerator : IEnumerator
    {
        private readonly IList<RuleCompileError> _errors;
        /// <summary>
        /// The enumerator starts before the first item, so MoveNext has to be called before
        /// Current.
        /// </summary>
        private int _index = -1;

        /// <summary>
        /// Constructor of an Enumerator.
        /// </summary>
        /// <param name="errors">List containing the errors to be enumerated.</param>
        internal RuleCompileErrorEnumerator
            (IList<RuleCompileError> errors) 
        {
            _errors = errors;
        }

        /// <summary>
        /// Implements the Current property of the IEnumerator interface.
        /// </summary>
        public object Current
        {
            get
            {
                // Current throws both before the first MoveNext and after MoveNext has returned
                // false.
                if (_index < 0 || _index >= _errors.Count)
                {
                    // The interface wants an exception.
                    throw new InvalidOperationException();
                }
                else
                {
                    return _errors[_index];
                }
            }
        }

        /// <summary>
        /// Returns false when we are asked to return the
        /// element after the end of the list.
        /// </summary>
        /// <returns>False if the end of the list was reached, otherwise true.</returns>
        public bool MoveNext()
        {
            // The index keeps growing past the end, but Current still throws because it checks the
            // upper bound.
            _index++;
            return (_index < _errors.Count);
        }

        /// <summary>
        /// Implements the IEnumerator method.  Moves back to before the first element.
        /// </summary>
        public void Reset()
        {
            _index = -1;
        }
    }

    /// <summary>
    /// A collection of type string. This is necessary, because a normal collection 
    /// may not work very well (or at all) when used through COM interop.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public sealed class AutomationStringCollection : IEnumerable
    {
        private readonly IReadOnlyList<string> _items;

        /// <summary>
        /// A null list throws; a List&lt;string&gt; can be passed because it implements
        /// IReadOnlyList.
        /// </summary>
        internal AutomationStringCollection(IReadOnlyList<string> items) 
        { 
            this._items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public IEnumerator GetEnumerator()
        {
            return new AutomationStringEnumerator(this._items);
        }
    }

    /// <summary>
    /// Enumerator for a collection of type string.
    /// This is necessary, because a normal collection doesn't work very well (or at all)
    /// when used through COM interop.
    /// </summary>
    [ComVisible(true)]
    public sealed class AutomationStringEnumerator : IEnumerator
    {
        private readonly IReadOnlyList<string> _items;
        private int _index = -1;

        /// <param name="items">List containing the items to be enumerated.</param>
        internal AutomationStringEnumerator(IReadOnlyList<string> items)
        {
            _items = items;
        }

        public object Current
        {
            get
            {
                if (_index < 0 || _index >= _items.Count)
                {
                    // The interface wants an exception.
                    throw new InvalidOperationException();
                }
                else
                {
                    return _items[_index];
                }
            }
        }

        public bool MoveNext()
        {
            _index++;
            return (_index < _items.Count);
        }

        public void Reset()
        {
            _index = -1;
        }
    }

    /// <summary>
    /// Compile error, for accessing rule compile errors through the API.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public sealed class RuleCompileError : CompileError
    {
        private readonly string _sourceName;
        private readonly int _lineNumber;
        private readonly string _errorNumber;
        private readonly string _message;

        internal RuleCompileError(string sourceName, int lineNumber, string errorNumber, string message)
        {
            _sourceName = sourceName;
            _lineNumber = lineNumber;
            _errorNumber = errorNumber;
            _message = message;
        }

        public string SourceName
        {
            get
            {
                return _sourceName;
            }
        }

        public int LineNumber
        {
            get
            {
                return _lineNumber;
            }
        }

        public string ErrorNumber
        {
            get
            {
                return _errorNumber;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
