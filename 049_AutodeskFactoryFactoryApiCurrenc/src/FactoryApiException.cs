/*
 * The API's own exception type, derived from ApplicationException, with the usual three
 * constructors: none, a message, or a message plus an inner exception.
 */
using System;

namespace Autodesk.Factory.FactoryApiCurrency
{
    public class FactoryApiException : ApplicationException
    {
        public FactoryApiException() : base()
        {
        }

        public FactoryApiException(string message) : base(message)
        {
        }

        public FactoryApiException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
