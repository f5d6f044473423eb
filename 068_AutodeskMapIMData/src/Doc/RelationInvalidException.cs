/*
 * Defines exceptions for invalid document metadata: the abstract base stores a document name and a
 * meta table name, both exposed as IndustryModelException extra info. RelationInvalidException
 * fills them from a connection's DocumentName and the fixed table TB_RELATIONS.
 */
using System;

namespace Autodesk.Map.IM.Data.Doc
{
    [Serializable]
    public abstract class DocumentMetaDataInvalidException : Autodesk.Map.IM.Exception.IndustryModelException
    {
        private string documentName;
        private string metaTableName;

        public DocumentMetaDataInvalidException(string documentName, string metaTableName, string message)
            : base(message)
        {
            this.documentName = documentName;
            this.metaTableName = metaTableName;
        }

        [Autodesk.Map.IM.Exception.IndustryModelExceptionExtraInfo]
        public string DocumentName
        {
            get { return documentName; }
        }

        [Autodesk.Map.IM.Exception.IndustryModelExceptionExtraInfo]
        public string MetaTableName
        {
            get { return metaTableName; }
        }
    }

    [Serializable]
    public class RelationInvalidException : DocumentMetaDataInvalidException
    {
        /// <summary>
        /// DocumentName is read before the base constructor runs, so connection must not be null.
        /// </summary>
        public RelationInvalidException(TBConnection connection, string message)
            : base(connection.DocumentName, "TB_RELATIONS", message)
        {
        }
    }
}
