/*
 * Discovers database checks as plug-ins, keeps those the connection supports, and runs the
 * selected ones in two passes, first analysis and then fixing. Both passes walk SelectedChecks in
 * order and split progress equally among them. Each pass turns database exceptions into error
 * messages on the failing check and raises StatusUpdated when a check starts and again with its
 * finished result. Fix only acts on checks that implement IFixable.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.PlugInHandler;

namespace Autodesk.Map.IM.DBMaintenance {

    public class Controller {

        public delegate void StatusDelegate(DatabaseCheck check, string text, Status status);

        /// <summary>
        /// Raised once when a check starts and once when it finishes; with no subscribers, raising
        /// it does nothing.
        /// </summary>
        public event StatusDelegate StatusUpdated;

        private readonly TBConnection connection;
        private readonly Document document;
        private const string PlugInType = "DBMaintenanceCheck";

        public Controller(Document document): this(document, document.Connection) {
        }

        /// <summary>
        /// Each public constructor fills in the other half of the document and connection pair
        /// before the checks are loaded.
        /// </summary>
        public Controller(TBConnection connection): this(connection.GetDocument(), connection) {
        }

        private Controller(Document document, TBConnection connection) {
            this.document = document;
            this.connection = connection;

            Checks = new List<DatabaseCheck>();
            InitializeChecks();
        }

        /// <summary>
        /// Throws NotSupportedException unless the assembly was loaded from a file path. It then
        /// instantiates every plug-in of the check type and skips any that are not a DatabaseCheck.
        /// Document and Connection are assigned before IsSupported is read, and unsupported checks
        /// are dropped.
        /// </summary>
        private void InitializeChecks() {
            Checks.Clear();

            var uri = new Uri(GetType().Assembly.Location);
            if (!uri.IsFile) {
                throw new NotSupportedException();
            }

            var handler = new Handler(connection, Guid.Empty);
            handler.LoadPlugIns(PlugInType);

            foreach (var plugIn in handler.LoadedPlugIns) {
                var check = plugIn.CreateInstance() as DatabaseCheck;
                if (check != null) {
                    if (document != null) {
                        check.Document = document;
                    }

                    check.Connection = connection;
                    if (check.IsSupported) {
                        Checks.Add(check);
                    }
                }
            }
        }

        public IList<DatabaseCheck> Checks { get; set; }

        /// <summary>
        /// Builds a new list on every read, so each call rescans Checks. With 5 checks of which 2
        /// are selected, it returns those 2 in their original order.
        /// </summary>
        public IList<DatabaseCheck> SelectedChecks {
            get {
                IList<DatabaseCheck> checks = new List<DatabaseCheck>();

                foreach (var validator in Checks) {
                    if (validator.IsSelected) {
                        checks.Add(validator);
                    }
                }
                return checks;
            }
        }

        private void OnStatusUpdated(DatabaseCheck check, string text, Status status) {
            StatusUpdated?.Invoke(check, text, status);
        }

        /// <summary>
        /// Cancellation is checked only before each check, so a check that has started runs to the
        /// end. A DatabaseException is stored as an Error message on that check and the loop moves
        /// on; other exceptions propagate.
        /// </summary>
        public void Analyze(IStatusDisplay statusDisplay, params object[] parameters) {
            var display = new StatusDisplaySequence(statusDisplay);
            display.AddEqualWeighedTasks(SelectedChecks.Count, 100);

            foreach (var check in SelectedChecks) {
                if (display.CancelRequested) {
                    return;
                }

                display.NextTask();

                OnStatusUpdated(check, Properties.Resources.AnalysisOngoing, Status.Running);
                check.Reset();
                try {
                    check.Analyze(display);
                } catch (DatabaseException ex) {
                    check.Messages.Add(new Error(ex));
                }
                string result;
                Status status;
                check.GetFinishedStatus(out result, out status, false);
                OnStatusUpdated(check, result, status);
            }
        }

        /// <summary>
        /// Unlike Analyze, this reads cancellation from the caller's display and sets that
        /// display's value back to 0 before each check. Checks that are not fixable still take a
        /// task slot but raise no status events.
        /// </summary>
        public void Fix(IStatusDisplay statusDisplay, params object[] parameters) {
            var display = new StatusDisplaySequence(statusDisplay);
            display.AddEqualWeighedTasks(SelectedChecks.Count, 100);

            foreach (var check in SelectedChecks) {
                if (statusDisplay.CancelRequested) {
                    return;
                }

                display.NextTask();

                statusDisplay.Value = 0;

                if (check is IFixable) {
                    var fixableCheck = check as IFixable;
                    OnStatusUpdated(check, Properties.Resources.FixOngoing, Status.Running);
                    try {
                        fixableCheck.Fix(display);
                    } catch (DatabaseException ex) {
                        check.Messages.Add(new Error(ex));
                    }
                    string result;
                    Status status;
                    // Passes true for the fix phase, where Analyze passes false.
                    check.GetFinishedStatus(out result, out status, true);
                    OnStatusUpdated(check, result, status);
                }
            }
        }
    }
}
