using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding {
    /// <summary>
    /// A sorter for DomainEntries which orders them by priority first. If the Priority is the same it will order them by the
    /// ShortValue
    /// </summary>
    public class DomainEntryComparer : IComparer<DomainEntry> {
        private bool byShortValue;

        public DomainEntryComparer(bool byShortValue) {
            this.byShortValue = byShortValue;
        }

        /// <summary>
        /// Order by short value or long value
        /// </summary>
        public bool ByShortValue {
            get {
                return byShortValue;
            }
            set {
                byShortValue = value;
            }
        }

        /// <summary>
        /// Orders by Priority ascending first, so a lower priority sorts earlier whatever its text;
        /// ties fall back to an ordinal, case-sensitive comparison, so "B" sorts before "a".
        /// </summary>
        public int Compare(DomainEntry x, DomainEntry y) {
            if (x.Priority != y.Priority) {
                return x.Priority.CompareTo(y.Priority);
            }

            // The flag is read on every call, so changing ByShortValue while a sort is running
            // gives an inconsistent order.
            if (byShortValue) {
                return string.Compare(x.ShortValue, y.ShortValue, System.StringComparison.Ordinal);
            }
            return string.Compare(x.Value, y.Value, System.StringComparison.Ordinal);
        }
    }
}
