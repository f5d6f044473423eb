/*
 * Collects the inputs of a load computation (start feature, optional phase, the feature classes
 * counted, the traced features and the consumers) and turns them into a summary text, a summed
 * load and SQL IN conditions for a report. ResultReportData holds these values and, through its
 * attribute, names one desktop and one web control for them. Each control shows LabelText once
 * when it is built. On a button click it looks up the report named ComputeLoad, passes the
 * conditions and the load as parameters, then opens a preview. The getters rebuild their strings
 * on each read; nothing is cached.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms {
    /// <summary>
    /// Links this data class to the two control types that display it, one for desktop and one for
    /// web.
    /// </summary>
    [WorkflowDataControl(typeof(ResultReportDesktop), typeof(ResultReportWeb))]
    public class ResultReportData : WorkflowData {
        /// <summary>
        /// Key used to find the report in the document's report engine.
        /// </summary>
        private const string reportName = "ComputeLoad";

        /// <summary>
        /// A null phase means all phases, both in the ID_PHASE condition and in the label text.
        /// </summary>
        private Phase? startPhase;
        private Feature startFeature;
        private ICollection<FeatureClass> featureClassesUsedForComputation;
        private ICollection<Feature> featuresTraced;
        private ICollection<Feature> featuresConsumer;

        /// <summary>
        /// The settings theme and key passed to the base are null, and the collections are kept as
        /// the references passed in.
        /// </summary>
        public ResultReportData(WorkflowSupport workflowSupport, String key, Phase? startPhase, Feature startFeature, ICollection<FeatureClass> featureClassesUsedForComputation, ICollection<Feature> featuresTraced, ICollection<Feature> featuresConsumer) 
            : base(workflowSupport, key, null, null)
        {
            this.startFeature = startFeature;
            this.startPhase = startPhase;
            this.featureClassesUsedForComputation = featureClassesUsedForComputation;
            this.featuresConsumer = featuresConsumer;
            this.featuresTraced = featuresTraced;
        }


        public string ReportName { get { return reportName; } }

        public String LabelText { get { return GetLabelText(); } }

        public string ID_PHASE {
            get {
                // Throws before any connection is needed when no start feature was given.
                if (startFeature == null) throw new System.InvalidOperationException();

                var connection = startFeature.FeatureClass.Connection;
                
                IList<Int64> phaseIds;
                if (startPhase.HasValue)
                {
                    // A single phase gives an IN list with one id.
                    phaseIds = new long[] { (int)startPhase };
                } else {
                    phaseIds = new List<Int64>();
                    // With no phase chosen, every value of the Phase enum goes into the IN list.
                    foreach (int domainValue in Enum.GetValues(typeof(Phase))) {
                        phaseIds.Add(domainValue);
                    }
                }

                ISqlBuilder sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
                
                var schema = connection.GetSchemaInfo();
                // The IN condition is built for the ID column, typed as Int64 and checked against
                // the attribute EL_PHASE_TBD.ID.
                return sqlBuilder.BuildInCondition("ID", DbDataType.Int64, phaseIds, schema.GetLazyAttribute("EL_PHASE_TBD", "ID"));
            }
        }

        public string FID_START {
            get {
                // Builds a plain equality filter, for example FID 42 gives (fid=42).
                return String.Format("(fid={0})", startFeature.FID.ToString());
            }
        }

        public string LIST_F_CLASS_ID {
            get {
                if (startFeature == null) throw new System.InvalidOperationException();

                Connection connection = null;
                ICollection<Int64> fClassIds = new List<Int64>();
                foreach (var fClass in featureClassesUsedForComputation) {
                    fClassIds.Add(fClass.ID);
                    // The connection is taken from the first feature class, since all classes are
                    // expected to share one.
                    connection = connection ?? fClass.Connection;
                }

                // An empty list yields a condition that matches no rows, so no connection is
                // needed in that case.
                if (fClassIds.Count == 0) return "1=0";

                ISqlBuilder sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
                
                var schema = connection.GetSchemaInfo();
                return sqlBuilder.BuildInCondition("F_CLASS_ID", DbDataType.Int64, fClassIds, schema.GetLazyAttribute("TB_UFID", "F_CLASS_ID"));
            }
        }

        public string LIST_FID {
            get {
                if (startFeature == null) throw new System.InvalidOperationException();

                Connection connection = null;
                ICollection<Int64> fIds = new List<Int64>();
                foreach (var feature in featuresTraced) {
                    fIds.Add(feature.FID);
                    connection = connection ?? feature.FeatureClass.Connection;
                }

                // Same empty-list rule as LIST_F_CLASS_ID: no traced features means no rows match.
                if (fIds.Count == 0) return "1=0";

                ISqlBuilder sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);

                var schema = connection.GetSchemaInfo();
                return sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fIds, schema.GetLazyAttribute("TB_UFID", "FID"));
            }
        }

        public string LIST_FID_CONSUMER {
            get {
                if (startFeature == null) throw new System.InvalidOperationException();

                Connection connection = null;
                ICollection<Int64> fIds = new List<Int64>();

                foreach (var consumer in featuresConsumer) {
                    fIds.Add(consumer.FID);
                    connection = connection ?? consumer.FeatureClass.Connection;
                }

                // No consumers gives "1=0", so the report lists none.
                if (fIds.Count == 0) return "1=0";

                ISqlBuilder sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);

                var schema = connection.GetSchemaInfo();
                return sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fIds, schema.GetLazyAttribute("TB_UFID", "FID"));
            }
        }

        public string Load {
            get {
                // Recomputed on every read from the consumers' current attribute values.
                return CalculateLoad().ToString();
            }
        }

        /// <summary>
        /// Builds a multi-line text with the start feature, the phase, one line per counted feature
        /// class and the load with the unit symbol. Blank lines separate the sections.
        /// </summary>
        private string GetLabelText() {
            string labelText = "";

            if (startFeature != null)
            {
                labelText += String.Format("Load computation for feature {0} - {1}", startFeature.FeatureClass.Caption, startFeature.FID);
            }
            labelText += Environment.NewLine;
            labelText += Environment.NewLine;

            var phaseText = Resources.AllPhases;
            if (startPhase.HasValue)
            { 
                // The phase caption is looked up through the document connection instead of using
                // the enum name.
                phaseText = PhaseOperations.GetDomainValueString(startPhase.Value, Document.Connection);
            }

            labelText += String.Format(" - Phase: {0}", phaseText);
            labelText += Environment.NewLine;
            labelText += Environment.NewLine;

            labelText += String.Format(" - Consumer considered:");
            labelText += Environment.NewLine;
            foreach (var fClassUsedForComputation in featureClassesUsedForComputation) {
                labelText += String.Format("      {0}", fClassUsedForComputation.Caption);
                labelText += Environment.NewLine;
            }

            labelText += Environment.NewLine;

            // The unit symbol comes from the connection's power unit. The load number itself is
            // not converted.
            MeasuringUnit measuringUnit = Document.Connection.GetUnit(MeasuringUnitType.Power);
            UnitDefinition ud = UnitDefinitions.UnitDef(measuringUnit);
            labelText += String.Format(" - Compute load: {0} [{1}]", CalculateLoad(), ud.DefaultSymbol);

            return labelText;
        }

        /// <summary>
        /// Adds LOAD_FACTOR × CONSUMPTION for each consumer. Example: factor empty and consumption
        /// 10 gives 10, factor 0.5 and consumption 20 gives 10, and an empty consumption adds
        /// nothing, for a total of 20.
        /// </summary>
        private double CalculateLoad() {
            double load = 0;
            foreach (var consumer in featuresConsumer) {
                var loadFactorAttribute = consumer.Attributes.Get("LOAD_FACTOR");
                var consumptionAttribute = consumer.Attributes.Get("CONSUMPTION");

                if (loadFactorAttribute.IsDBNull)
                {
                    // An empty load factor counts as 1. The 1 is written into the consumer's
                    // attribute before the product is taken.
                    loadFactorAttribute.Value = 1;
                }

                if (!consumptionAttribute.IsDBNull) {
                    var current = loadFactorAttribute.ValueDouble * consumptionAttribute.ValueDouble;
                    load += current;
                }
            }
            return load;
        }

        /// <summary>
        /// Nothing is stored, so reading and saving settings have no effect for this data.
        /// </summary>
        public override void RetrieveSettings()
        {
        }

        public override void SaveSettings()
        {
        }

    }

    public class ResultReportDesktop : WorkflowUserControlDesktop {
        private readonly ResultReportData data;

        public ResultReportDesktop(ResultReportData data)
            : base(data) {
            InitializeComponent();

            this.data = data;
            // Called for symmetry with other controls. It does nothing here.
            this.data.RetrieveSettings();

            // The label is filled once. Later changes to the data are not shown unless the text is
            // set again.
            this.label.Text = data.LabelText;

            // Paired with Unregister in Dispose.
            Register();
        }

        protected override void RefreshForTheme() {
            base.RefreshForTheme();
            this.btnOpenReport.SetThemeColor();
        }

        private void btnOpenReport_Click(object sender, EventArgs e) {
            // If no report with this name exists, the click does nothing.
            Report report = Document.ReportEngine.Reports().Item(data.ReportName);
            if (report == null) {
                return;
            }

            // All six parameters are set before PreView so that the preview uses the current
            // values.
            report.SetParameter("ID_PHASE", data.ID_PHASE);
            report.SetParameter("FID_START", data.FID_START);
            report.SetParameter("LIST_F_CLASS_ID", data.LIST_F_CLASS_ID);
            report.SetParameter("LIST_FID", data.LIST_FID);
            report.SetParameter("LIST_FID_CONSUMER", data.LIST_FID_CONSUMER);
            report.SetParameter("LOAD", data.Load);

            report.PreView(true);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Undoes the Register call from the constructor before the designer components are
                // released.
                Unregister();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Variablen-Deklaration



        private System.Windows.Forms.Label label;
        private AcMapThemedButton btnOpenReport;
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Vom Komponenten-Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultReportDesktop));
            this.label = new System.Windows.Forms.Label();
            this.btnOpenReport = new AcMapThemedButton();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.AutoEllipsis = true;
            this.label.Name = "label";
            // 
            // btnOpenReport
            // 
            resources.ApplyResources(this.btnOpenReport, "btnOpenReport");
            this.btnOpenReport.Name = "btnOpenReport";
            this.btnOpenReport.UseVisualStyleBackColor = true;
            this.btnOpenReport.Click += new System.EventHandler(this.btnOpenReport_Click);
            // 
            // ResultReportDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnOpenReport);
            this.Controls.Add(this.label);
            this.Name = "ResultReportDesktop";
            this.ResumeLayout(false);
        }
        #endregion
    }

    public class ResultReportWeb : WorkflowUserControlWeb {
        private readonly ResultReportData data;
        private Autodesk.Map.IM.Forms.Label label;
        private Autodesk.Map.IM.Forms.Button btnOpenReport;

        public ResultReportWeb(ResultReportData data)
            : base(data) {
            InitializeComponent();
            this.data = data;
            this.data.RetrieveSettings();

            // Line breaks become <BR> so the web label shows the same layout as the desktop one.
            label.Text = data.LabelText.Replace(Environment.NewLine, "<BR>");
        }

        /// <summary>
        /// Does the same as the desktop handler: look up the report, set its parameters, open the
        /// preview.
        /// </summary>
        private void btnOpenReport_Click(object sender, EventArgs e) {
            Report report = Document.ReportEngine.Reports().Item(data.ReportName);
            if (report == null) {
                return;
            }

            report.SetParameter("ID_PHASE", data.ID_PHASE);
            report.SetParameter("FID_START", data.FID_START);
            report.SetParameter("LIST_F_CLASS_ID", data.LIST_F_CLASS_ID);
            report.SetParameter("LIST_FID", data.LIST_FID);
            report.SetParameter("LIST_FID_CONSUMER", data.LIST_FID_CONSUMER);
            report.SetParameter("LOAD", data.Load);

            report.PreView(true);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultReportWeb));
            this.label = new Autodesk.Map.IM.Forms.Label();
            this.btnOpenReport = new Autodesk.Map.IM.Forms.Button();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            // 
            // btnOpenReport
            // 
            resources.ApplyResources(this.btnOpenReport, "btnOpenReport");
            this.btnOpenReport.Click += new System.EventHandler(this.btnOpenReport_Click);

            this.ContainerName = "btnOpenReport";
            this.Controls.Add(this.label);
            this.Controls.Add(this.btnOpenReport);
            resources.ApplyResources(this, "$this");
        }
    }
}
