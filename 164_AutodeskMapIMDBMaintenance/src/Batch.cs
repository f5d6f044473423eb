/*
 * Runs the database maintenance checks from the console: it prints a header, has the controller
 * analyze and then fix the selected checks, and prints one combined report. The report is built in
 * a single buffer, with one section after analysis and one after fixing. It is written out only
 * once both steps have finished.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.DBMaintenance {
    public class Batch: Autodesk.Map.IM.Batch.Client {

        /// <summary>
        /// Set by the constructor and read by Run and GetOutput.
        /// </summary>
        private readonly Controller controller;

        public Batch(TBConnection connection) : base(connection) {
            try {
                controller = new Controller(connection);
            } catch (PlugInCreationFailedException e) {
                Console.WriteLine(e.Message);
            }
        }

        public override void Run() {
            Console.WriteLine(Properties.Resources.Title);
            Console.WriteLine(
                Properties.Resources.BatchAnalyzingDocument,
                Connection.Identifier.SafeConnectionString
            );
            Console.WriteLine(DateTime.Now);
            Console.WriteLine();

            var statusDisplay = new Data.Util.ConsoleStatusDisplay(true);
            var output = new System.Text.StringBuilder();

            // The analysis section must be appended before Fix runs, because GetOutput reads each
            // check's current messages and finished status.
            controller.Analyze(statusDisplay);
            GetOutput(output);
            controller.Fix(statusDisplay);
            GetOutput(output, true);

            Console.WriteLine(output.ToString());
        }

        /// <summary>
        /// Appends one block per selected check: its title, a dash underline as long as the title
        /// (a 7-character title gets 7 dashes), its messages, and the finished result for the phase
        /// that readyToFix selects.
        /// </summary>
        private void GetOutput(System.Text.StringBuilder output, bool readyToFix = false) {
            if (readyToFix) {
                output.Append(Properties.Resources.FixOngoing);
            } else {
                output.Append(Properties.Resources.AnalysisOngoing);
            }

            output.Append(Environment.NewLine);
            output.Append(Environment.NewLine);

            foreach (var dbCheck in controller.SelectedChecks) {
                output.Append($@"{dbCheck.Title}{Environment.NewLine}");
                for (var i = 0; i < dbCheck.Title.Length; i++) {
                    output.Append("-");
                }

                output.Append(Environment.NewLine);

                foreach (var message in dbCheck.Messages) {
                    output.Append($@"{message.Text}{Environment.NewLine}");
                }

                string result;
                Status status;
                dbCheck.GetFinishedStatus(out result, out status, readyToFix);

                output.Append($@"{result}{Environment.NewLine}");
                output.Append(Environment.NewLine);
            }
        }
    }
}
