/*
 * Lets the user pick which job states are active in the job bar. On load, each state in the shared
 * map that the connection still knows becomes a list item keyed by its ID and checked by its flag.
 * On OK, each item's check is written back into that same map and saved through JobSettings.
 * Cancel closes without changing anything.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Summary description for DisplaySettingsJobBarForm.
    /// </summary>
    public partial class DisplaySettingsJobBarFormWeb : DocumentForm
    {
        #region Member variables

        /// <summary>
        /// Job state ID to active flag; this is the caller's instance, updated in place on OK.
        /// </summary>
        private HashMap<long, bool> jobStateToActiveState;

        #endregion Member variables

        #region Constructors

        public DisplaySettingsJobBarFormWeb(Document document, HashMap<long, bool> jobStateToActiveState)
            : base(document)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.jobStateToActiveState = jobStateToActiveState;
        }

        #endregion Constructors

        #region Event handling

        private void btnOk_Click(object sender, EventArgs e)
        {
            foreach (CheckedListBoxItem item in this.checkedListBox.Items)
            {
                long jobStateID;
                // Items with a non-numeric key, an unknown state or an ID not already in the map
                // are skipped, so OK never adds entries.
                if (long.TryParse(item.Key, out jobStateID))
                {
                    JobState jobState = Document.Connection.JobStates[jobStateID];
                    if (jobState != null && jobStateToActiveState.ContainsKey(jobState.ID))
                    {
                        jobStateToActiveState[jobState.ID] = item.Checked;
                        JobSettings.SetJobStateActiveInJobBar(Document, jobState, item.Checked);
                    }
                }
            }
            this.Close(DialogResult.OK);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.Cancel);
        }

        private void DisplaySettingsJobBarFormWeb_Load(object sender, EventArgs e)
        {
            foreach (var pair in jobStateToActiveState)
            {
                JobState jobState = Document.Connection.JobStates[pair.Key];
                if (jobState != null)
                {
                    // The ID is written in invariant culture and parsed back in btnOk_Click to
                    // find the state again.
                    checkedListBox.Items.Add(jobState.ID.ToString(System.Globalization.CultureInfo.InvariantCulture), jobState.Name, pair.Value);
                }
                
            }
          
        }
        
        #endregion Event handling
    }
}
