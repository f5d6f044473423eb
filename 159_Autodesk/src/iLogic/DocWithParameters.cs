using System;
using Inventor;
using ApplicationException = System.ApplicationException;

namespace iLogic
{
    /// <summary>Document and its Parameters</summary>
    public class DocWithParameters
    {
        /// <summary>Pairing a document with its getting its parameters is a fight against recursion</summary>
        /// <param name="doc">the document</param>
        public DocWithParameters(Document doc) : this(doc, CadDocUtil.DocGetParams(doc)) { }

        /// <summary>Create the pair</summary>
        /// <param name="doc">the document</param>
        /// <param name="invParams">its parameters</param>
        public DocWithParameters(Document doc, Parameters invParams)
        {
            // Both values are fixed here and have only private setters, so the pairing never
            // changes after construction.
            Document = doc;
            Parameters = invParams;
        }

        /// <summary>the document</summary>
        public Document Document { get; private set; }

        /// <summary>its parameters</summary>
        public Parameters Parameters { get; private set; }
    }
}
