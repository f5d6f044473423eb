/*
 * Holds a change order's id, number, title, description, state, lock flag, and who created and
 * submitted it and when, as plain settable properties with no logic.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // A change order as the document server's change order service reports it.
    public partial class ChangeOrder
    {
        public long Id { get; set; }

        public string Num { get; set; }

        public string Title { get; set; }

        public string Descr { get; set; }

        /// <summary>
        /// The DateTime properties are non-nullable, so one that was never set reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CreateDate { get; set; }

        public long CreateUserId { get; set; }

        public string CreateUserName { get; set; }

        public DateTime Deadline { get; set; }

        public DateTime LastModDate { get; set; }

        public bool Locked { get; set; }

        public long StateId { get; set; }

        public string StateName { get; set; }

        public string StateDispName { get; set; }

        public DateTime StateEntered { get; set; }

        public DateTime SubmitDate { get; set; }

        public long SubmitUserId { get; set; }

        public string SubmitUserName { get; set; }
    }
}
