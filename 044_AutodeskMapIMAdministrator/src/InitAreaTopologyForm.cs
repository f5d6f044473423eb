using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Asks how an area topology is to be initialized: whether missing centroids are created,
    /// whether the SQL loader is used and whether an error log is written. MainForm hands the
    /// form itself on to the initialization job, which reads these three choices.
    /// </summary>
    public class InitAreaTopologyForm : Form
    {
        private readonly CheckBox cbxCreateCentroids;
        private readonly CheckBox cbxUseSqlLoader;
        private readonly CheckBox cbxWriteErrorLog;

        public InitAreaTopologyForm(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InitAreaTopologyForm));
            cbxCreateCentroids = new CheckBox { Name = "cbxCreateCentroids", AutoSize = true, Top = 12, Left = 12 };
            cbxUseSqlLoader = new CheckBox { Name = "cbxUseSqlLoader", AutoSize = true, Top = 36, Left = 12, Checked = true };
            cbxWriteErrorLog = new CheckBox { Name = "cbxWriteErrorLog", AutoSize = true, Top = 60, Left = 12 };
            Button btnOK = new Button { Name = "btnOK", DialogResult = DialogResult.OK, Top = 92, Left = 12 };
            Button btnCancel = new Button { Name = "btnCancel", DialogResult = DialogResult.Cancel, Top = 92, Left = 100 };
            resources.ApplyResources(cbxCreateCentroids, "cbxCreateCentroids");
            resources.ApplyResources(cbxUseSqlLoader, "cbxUseSqlLoader");
            resources.ApplyResources(cbxWriteErrorLog, "cbxWriteErrorLog");
            resources.ApplyResources(btnOK, "btnOK");
            resources.ApplyResources(btnCancel, "btnCancel");
            Controls.AddRange(new Control[] { cbxCreateCentroids, cbxUseSqlLoader, cbxWriteErrorLog, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(280, 128);
            Text = topology.Name;
        }

        /// <summary>Missing centroids are created during the initialization.</summary>
        public bool CreateCentroidsAutomatically
        {
            get { return cbxCreateCentroids.Checked; }
            set { cbxCreateCentroids.Checked = value; }
        }

        /// <summary>The topology is written with the SQL loader.</summary>
        public bool UseSqlLoader
        {
            get { return cbxUseSqlLoader.Checked; }
            set { cbxUseSqlLoader.Checked = value; }
        }

        /// <summary>An error log is returned for the errors found.</summary>
        public bool WriteErrorLog
        {
            get { return cbxWriteErrorLog.Checked; }
            set { cbxWriteErrorLog.Checked = value; }
        }
    }
}
