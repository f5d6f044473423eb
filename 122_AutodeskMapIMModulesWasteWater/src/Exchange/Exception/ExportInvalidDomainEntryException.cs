using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Profile;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Exception
{
    /// <summary>
    /// Thrown when an export is done with invalid domain entries for example with not existing ones or if entry-type is invalid compared with the
    /// domain configuration in the active profile.
    /// Attention: Should not be translated to another language, since it is used for comparing
    /// </summary>
    [Serializable]
    public sealed class ExportInvalidDomainEntryException : WastewaterException
    {
        /// <summary>
        /// The ID of the entry that leads to the exception
        /// </summary>
        private long entryID;

        /// <summary>
        /// The table name in which the entry can not be found
        /// </summary>
        private string domainTable;

        /// <summary>
        /// Creates a new instance of ExportInvalidDomainEntryException.
        /// </summary>
        /// <param name="entryID">The ID of the entry that leads to the exception</param>
        /// <param name="domainTable">The table name in which the entry can not be found</param>
        public ExportInvalidDomainEntryException(long entryID, string domainTable)
            : base(string.Empty)
        {
            // The values are only used to build Message; the serialization constructor does not
            // restore them, so a deserialized instance shows default values.
            this.entryID = entryID;
            this.domainTable = domainTable;
        }
        
        /// <summary>
        /// Initializes a new instance of the ExportInvalidDomainEntryException class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">A <see cref="StreamingContext"/> structure that contains contextual information about the source or destination.</param>
        private ExportInvalidDomainEntryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            // The message is built when read, from the ID and the domain table; the empty message
            // passed to the base constructor is never used.
            get { return String.Format(Resources.ExportInvalidDomainEntryMessage, entryID.ToString(), domainTable); }
        }
    }
}
