using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Properties;
using Antlr.Runtime;
using System.Runtime.ExceptionServices;
namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    /// <summary>
    /// Exception thrown when lexing or parsing of a <see cref="DataRequest"/> object fails
    /// </summary>
    [Serializable]
    public class QueryParsingException : IndustryModelException
    {
        /// <summary>
        /// Stays null when the constructor was given null; FixedResponse then uses the base class's
        /// response.
        /// </summary>
        private Response? response;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="response">Response</param>
        protected internal QueryParsingException(string message, Response response) : this(message, null, response)
        {
        }
        /// <summary>
        /// -1 marks an unknown position, so a reader can tell "not set" apart from any real line or
        /// column; Message tests for this value.
        /// </summary>
        private int line = -1;
        private int column = -1;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        /// <param name="response">Response</param>
        protected internal QueryParsingException(string message, System.Exception inner, Response response) : base(message, inner)
        {
            this.response = response;
        }

        ///<summary>
        /// Gets or sets the line number at which this exception occurred
        /// </summary>
        public int Line
        {
            // Any int is accepted, -1 included, which hides the position from Message again.
            get { return line;}
            set { line = value; }
        }
        
        /// <summary>
        /// Gets or sets the column number at which this exception occurred
        /// </summary>
        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// Gets the message, including line and column when both are known
        /// </summary>
        public override string Message
        {
            get
            {
                // Formatting runs on every read, so Line and Column set after construction still
                // show up in the message.
                string message = base.Message;
                // Both coordinates must be set for the prefix to appear; with only one of them
                // known, the bare base message is returned unchanged.
                if (line != -1 && column != -1)
                    message = string.Format(Resources.LineColumnMessage, line, column, message);
                return message;
            }
        }
    
        /// <summary>
        /// Gets the Response that should be used for the query failure
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                // A null response from the constructor falls back to the base class's response, so
                // a caller never has to pick one just to get a default.
                return response ?? base.FixedResponse;
            }
        }
    }
    /// <summary>
    /// Exception thrown when the ANTLR-based lexer fails when analyzing a query string
    /// </summary>
    [Serializable]
    public class QueryLexerFailedException : QueryParsingException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Lexing exception</param>
        /// <param name="response">Response</param>
        protected internal QueryLexerFailedException(string message, RecognitionException inner, Response response) : base(message, inner, response)
        {
        }
    }
    /// <summary>
    /// Exception thrown when the ANTLR-based parser fails when analyzing a query string
    /// </summary>
    [Serializable]
    public class QueryParserFailedException : QueryParsingException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Parsing exception</param>
        /// <param name="response">Response</param>
        protected internal QueryParserFailedException(string message, RecognitionException inner, Response response) : base(message, inner, response)
        {
        }
    }
}
