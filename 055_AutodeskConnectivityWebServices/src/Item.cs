/*
 * Holds one item's identifiers, revision and version numbers, descriptive text, flags,
 * last-modified details, lifecycle, numbering and unit references, and category as plain settable
 * properties with no logic.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // An item version as the document server's item service reports it.
    public partial class Item
    {
        public long Id { get; set; }

        public long MasterId { get; set; }

        public string ItemNum { get; set; }

        public string RevNum { get; set; }

        public long VerNum { get; set; }

        public string Title { get; set; }

        public string Detail { get; set; }

        public string Comm { get; set; }

        public bool ControlledByChangeOrder { get; set; }

        public bool IsCloaked { get; set; }

        public bool Locked { get; set; }

        /// <summary>
        /// LastModDate is a non-nullable DateTime, so an instance never assigned a value reports
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime LastModDate { get; set; }

        public long LastModUserId { get; set; }

        public string LastModUserName { get; set; }

        public long LfCycStateId { get; set; }

        public long NumSchmId { get; set; }

        public long UnitId { get; set; }

        public string Units { get; set; }

        public CatInfo Cat { get; set; }
    }
}
