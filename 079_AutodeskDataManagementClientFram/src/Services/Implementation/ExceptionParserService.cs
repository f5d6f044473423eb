/*
 * Keeps one parser per exception type and answers message, title, error code, restriction and
 * expected queries by choosing the parser for an exception and delegating to it. The parser is
 * found by unwrapping one TargetInvocationException level and then walking up the base type chain
 * until a registered type matches. Because the constructor registers a parser for
 * System.Exception, any non-null exception finds one. A null exception finds none, and each query
 * then returns an empty string, an empty list or false.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.DataManagement.Client.Framework.Services.Implementation
{
    internal class ExceptionParserService : IExceptionParserService, IExceptionParserRegistrationService
    {
        private readonly Dictionary<Type, IExceptionParserProvider> m_parsers = new Dictionary<Type, IExceptionParserProvider>();

        public ExceptionParserService()
        {
            this.RegisterParser(new BaseExceptionParser());
            this.RegisterParser(new ClientExceptionParser());
        }

        #region IExceptionParserRegistrationService Members
        public void RegisterParser(IExceptionParserProvider parser)
        {
            // Assigning through the indexer means a later parser for the same ExceptionType
            // replaces the earlier one instead of throwing.
            m_parsers[parser.ExceptionType] = parser;
        }
        #endregion

        #region IExceptionParserService Members
        public IExceptionParserProvider GetParser(Exception ex)
        {
            Exception unwrappedException = ex;
            // Only one level is unwrapped. A TargetInvocationException without an inner exception
            // is matched by its own type.
            if (unwrappedException is TargetInvocationException)
            {
                if (ex.InnerException != null)
                {
                    unwrappedException = ex.InnerException;
                }
            }

            IExceptionParserProvider result = null;
            Type type = unwrappedException == null ? null : unwrappedException.GetType();
            // Example: for an ArgumentNullException with no parser of its own, the loop tries
            // ArgumentNullException, ArgumentException, SystemException and then Exception, and
            // stops at the base parser.
            while (type != null && result == null)
            {
                if (m_parsers.ContainsKey(type))
                {
                    result = m_parsers[type];
                }
                else
                {
                    type = type.BaseType;
                }
            }

            return result;
        }

        public string GetMessage(Exception ex)
        {
            IExceptionParserProvider parser = this.GetParser(ex);
            if (parser != null)
            {
                // The parser receives the same exception that GetParser used to choose it.
                return parser.GetMessage(Unwrap(ex));
            }

            return string.Empty;
        }

        public string GetTitle(Exception ex)
        {
            IExceptionParserProvider parser = this.GetParser(ex);
            if (parser != null)
            {
                return parser.GetTitle(Unwrap(ex));
            }

            return string.Empty;
        }        

        public string GetErrorCode(Exception ex)
        {
            IExceptionParserProvider parser = GetParser(ex);

            if (parser != null)
            {
                return parser.GetErrorCode(Unwrap(ex));
            }

            return string.Empty;
        }

        public IList<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            IExceptionParserProvider parser = GetParser(ex);

            if (parser != null)
            {
                return parser.GetRestrictions(Unwrap(ex));
            }

            return new List<ExceptionRestriction>();
        }

        public bool IsExpected(Exception ex)
        {
            IExceptionParserProvider parser = GetParser(ex);

            return parser != null && parser.IsExpected(Unwrap(ex));
        }
        #endregion

        private static Exception Unwrap(Exception ex)
        {
            return (ex is TargetInvocationException && ex.InnerException != null) ? ex.InnerException : ex;
        }
    }
}
