/*
 * Carries one file version's data as plain settable properties, and keeps its lifecycle state in a
 * separate FileLfCyc object that File holds. No member has logic, so each value is whatever a
 * caller or deserializer assigns. Value-typed members start as zero, false or DateTime.MinValue,
 * and FileLfCyc and FileRev stay null until assigned.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // A file version as the document server's document service reports it.
    public partial class File
    {
        /// <summary>
        /// Null until set, so read the lifecycle fields only after checking it.
        /// </summary>
        public FileLfCyc FileLfCyc { get; set; }

        public long Id { get; set; }

        public long MasterId { get; set; }

        public string Name { get; set; }

        public int VerNum { get; set; }

        public int MaxCkInVerNum { get; set; }

        public bool CheckedOut { get; set; }

        /// <summary>
        /// DateTime is a value type, so a date that was never set reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime CkInDate { get; set; }

        public string CkOutMach { get; set; }

        public string CkOutSpec { get; set; }

        public long CkOutUserId { get; set; }

        public long Cksum { get; set; }

        public bool Cloaked { get; set; }

        public string Comm { get; set; }

        public bool ControlledByChangeOrder { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUserName { get; set; }

        public DesignVisualizationAttachmentStatus DesignVisAttmtStatus { get; set; }

        public FileClassification FileClass { get; set; }

        public FileRev FileRev { get; set; }

        public long FileSize { get; set; }

        public FileStatus FileStatus { get; set; }

        public long FolderId { get; set; }

        public bool Hidden { get; set; }

        public bool IsOnSite { get; set; }

        public bool Locked { get; set; }

        public DateTime ModDate { get; set; }

        public CatInfo Cat { get; set; }
    }

    // The lifecycle state of a file version.
    [Serializable, XmlType]
    public partial class FileLfCyc
    {
        public long LfCycDefId { get; set; }

        public long LfCycStateId { get; set; }

        public string LfCycStateName { get; set; }

        public bool Consume { get; set; }
    }
}
