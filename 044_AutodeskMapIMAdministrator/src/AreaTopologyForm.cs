/*
 * Provides a dialog for creating or editing an area topology: its name, caption, a point
 * (centroid) feature class, a linestring feature class, arc linearization, area modification
 * tolerance, and an optional SQL filter for each class. Every input is data-bound to a private
 * AreaTopologyValidator, held in a notifying wrapper that also feeds the ErrorProvider. The public
 * read-only properties read the final values back from that validator. The constructor copies the
 * topology into the validator, fills the two combo lists, and writes unit symbols into the labels;
 * the Load handler sets up the bindings. Clicking OK checks the validator rules, and for a new
 * topology it also checks that both classes have the same job setting and test-runs each filter
 * before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Interface;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Administrator
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
    using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;
    /// <summary>
    /// Dialog to create or edit an area topology.
    /// </summary>
    internal class AreaTopologyForm : Form
    {
        #region IndustryModel members

        /// <summary>
        /// The defaults of a new topology; an existing topology's dialog shows its own values.
        /// </summary>
        private const double _arcLinearize = 0.08;
        /// <summary>
        /// Default area modification tolerance for a new topology; the one-argument constructor
        /// writes it into the new AreaTopology before the validator copies it.
        /// </summary>
        private const double _areaModificationTolerance = 1;

        /// <summary>
        /// Used for unit lookups, the feature class list, column max lengths and the filter test
        /// queries in butOk_Click.
        /// </summary>
        private readonly TBConnection _conn;
        /// <summary>
        /// Point feature classes that are not read-only, sorted by caption. FillDataForComboBoxes
        /// fills this list in the constructor, and the Load handler then makes it the data source
        /// of cmbPointFeatureClass.
        /// </summary>
        private readonly List<FeatureClass> availableCentroidFeatureClasses = new List<FeatureClass>();
        /// <summary>
        /// Linestring feature classes that are not read-only, sorted by caption; data source of
        /// cmbLineFeatureClass.
        /// </summary>
        private readonly List<FeatureClass> availableLineStringFeatureClasses = new List<FeatureClass>();
        /// <summary>
        /// Holds every value the user edits. Controls bind to it, errorProvider uses it as its data
        /// source, and all public properties read through WrappedObject.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<AreaTopologyValidator> _areaTopologyValidatorWrapper;

        /// <summary>
        /// Opens the dialog for a new topology, with the default arc linearization and area
        /// modification tolerance.
        /// </summary>
        public AreaTopologyForm(TBConnection conn)
            : this(conn, new AreaTopology(conn) { ArcLinearize = _arcLinearize, AreaModificationTolerance = _areaModificationTolerance }, true)
        {
        }

        /// <summary>
        /// Opens an existing topology. The validator copies its classes and filters, and the fields
        /// that cannot change are disabled.
        /// </summary>
        public AreaTopologyForm(TBConnection conn,
                                AreaTopology topology)
            : this(conn, topology, false)
        {
        }

        /// <summary>
        /// isNew decides whether the name, classes, arc linearize and filters can be edited, and
        /// whether the name must be unique. The constructor with a topology passes false and opens
        /// an existing topology; the one without passes true.
        /// </summary>
        private AreaTopologyForm(TBConnection conn, AreaTopology topology, bool isNew)
        {
            // The validator copies the topology's values. This form never writes back to the
            // topology, so callers must read the results through the public properties.
            AreaTopologyValidator areaTopologyValidator = new AreaTopologyValidator(conn, topology, isNew);
            _areaTopologyValidatorWrapper = new DynamicValidationBaseNotifyWrapper<AreaTopologyValidator>(areaTopologyValidator);

            _conn = conn;

            // Must run before any use of errorProvider, the labels or cgbdAdvanced below.
            InitializeComponent();

            //Set DPI-aware icon for error notifications
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

            Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
            // Fills the lists before Load binds them. This lets an existing topology's class IDs
            // find their entries when SelectedValue is bound.
            FillDataForComboBoxes();

            // The SQL filter group starts collapsed; butOk_Click expands it when a filter fails
            // its test.
            cgbdAdvanced.IsCollapsed = true;

            MeasuringUnit pointUnit = _conn.GetUnit(MeasuringUnitType.Length);
            UnitDefinition pointUnitDef = UnitDefinitions.UnitDef(pointUnit);
            // The label text from resources is used as a format string, and the connection's
            // length unit symbol replaces any {0} in it. This label sits next to tbxArcLinearize.
            lblPointSnap.Text = string.Format(lblPointSnap.Text, pointUnitDef.DefaultSymbol);

            MeasuringUnit areaUnit = _conn.GetUnit(MeasuringUnitType.Area);
            UnitDefinition areaUnitDef = UnitDefinitions.UnitDef(areaUnit);
            // Same as above, but with the connection's area unit for the tolerance label.
            lblMaxAreaModification.Text = string.Format(lblMaxAreaModification.Text, areaUnitDef.DefaultSymbol);

            if (isNew == false)
            {
                // For an existing topology, only the caption and the area modification tolerance
                // stay editable.
                DisableControls();
            }
        }

        /// <summary>
        /// Gets the name of the new or edited topology
        /// </summary>
        public string TopologyName
        {
            // Bindings push each keystroke into the validator, so this reflects the current text;
            // it is meant to be read after the dialog returns OK.
            get { return _areaTopologyValidatorWrapper.WrappedObject.Name; }
        }

        /// <summary>
        /// Gets the caption of the new or edited topology
        /// </summary>
        public string TopologyCaption
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.Caption; }
        }

        /// <summary>
        /// Gets the feature class of the centroid layer
        /// </summary>
        public FeatureClass PointFeatureClass
        {
            // Looked up by ID through the connection on every read.
            get { return _areaTopologyValidatorWrapper.WrappedObject.CentroidFeatureClass; }
        }

        /// <summary>
        /// Gets the feature class of base lines layer
        /// </summary>
        public FeatureClass LineFeatureClass
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.LineStringFeatureClass; }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any reference fails to compile; the getter
        /// only returns 0.
        /// </summary>
        [Obsolete("This property is obsolete", true)]
        public double PointSnap
        {
            get { return 0; }
        }

        /// <summary>
        /// Arc linearization as bound from tbxArcLinearize; an existing topology's value cannot be
        /// changed because the box is disabled.
        /// </summary>
        public double ArcLinearize
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.ArcLinearize; }
        }

        /// <summary>
        /// Tolerance as bound from tbxMaxAreaModification; this stays editable for existing
        /// topologies.
        /// </summary>
        public double AreaModificationTolerance
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.AreaModificationTolerance; }
        }

        /// <summary>
        /// Filter for the centroid class, null or empty when none is given. For a new topology,
        /// butOk_Click test-runs it before closing.
        /// </summary>
        public string PointAddSqlStatement
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.CentroidFeatureClassAddSqlStatement; }
        }

        /// <summary>
        /// Filter for the linestring class, tested in the same way as the centroid filter.
        /// </summary>
        public string LineAddSqlStatement
        {
            get { return _areaTopologyValidatorWrapper.WrappedObject.LineStringFeatureClassAddSqlStatement; }
        }

        #endregion

        #region Windows Form Designer generated code

        #region Private Events

        /// <summary>
        /// Prepare the form on loading.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event arguments</param>
        private void AreaTopologyForm_Load(object sender, EventArgs e)
        {
            // Error icons appear beside controls that are bound to the same wrapper properties.
            errorProvider.DataSource = _areaTopologyValidatorWrapper;
            // The Leave handler is attached here rather than in InitializeComponent.
            tbxTopologyName.Leave += tbxTopologyName_Leave;
            // OnPropertyChanged pushes every keystroke, so the name rules and the caption
            // auto-fill see the current text.
            tbxTopologyName.DataBindings.Add(
                    new Binding("Text",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.Name),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            string NamePropertyName = ReflectionUtilities.GetPropertyName((AreaTopology areaTopology) => areaTopology.Name);
            // The limit comes from the database attribute. GetValueOrDefault gives 0 when there is
            // no length, and a TextBox treats 0 as no explicit limit.
            tbxTopologyName.MaxLength =
                _conn.GetAttribute(typeof(AreaTopology), NamePropertyName)
                    .GetMaxLength().GetValueOrDefault();

            tbxCaption.DataBindings.Add(
                    new Binding("Text",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.Caption),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            string CaptionPropertyName = ReflectionUtilities.GetPropertyName((AreaTopology areaTopology) => areaTopology.Caption);
            tbxCaption.MaxLength =
                _conn.GetAttribute(typeof(AreaTopology), CaptionPropertyName)
                    .GetMaxLength().GetValueOrDefault();

            // The data source is set before SelectedValue is bound. The designer sets ValueMember
            // to ID, so the bound value is the feature class ID.
            cmbLineFeatureClass.DataSource = availableLineStringFeatureClasses;
            cmbLineFeatureClass.DataBindings.Add(
                    new Binding("SelectedValue",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.LineStringFeatureClassId),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            cmbPointFeatureClass.DataSource = availableCentroidFeatureClasses;
            cmbPointFeatureClass.DataBindings.Add(
                    new Binding("SelectedValue",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.CentroidFeatureClassId),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            // No update mode is passed, so the default OnValidation applies and the double is
            // parsed from the text when the box is validated, not on each keystroke.
            tbxArcLinearize.DataBindings.Add(
                    new Binding("Text",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.ArcLinearize),
                            false));
            // The length limit is taken from AreaTopology's ArcLinearize attribute.
            string ArcLinearizePropertyName = ReflectionUtilities.GetPropertyName((AreaTopology areaTopology) => areaTopology.ArcLinearize);
            tbxArcLinearize.MaxLength =
                _conn.GetAttribute(typeof(AreaTopology), ArcLinearizePropertyName)
                    .GetMaxLength().GetValueOrDefault();

            // Also uses OnValidation, so the tolerance is parsed when the box is validated.
            tbxMaxAreaModification.DataBindings.Add(
                 new Binding("Text",
                         _areaTopologyValidatorWrapper,
                         ReflectionUtilities.GetPropertyName(
                             (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.AreaModificationTolerance),
                         false));

            string ModificationTolerancePropertyName = ReflectionUtilities.GetPropertyName((AreaTopology areaTopology) => areaTopology.AreaModificationTolerance);
            tbxMaxAreaModification.MaxLength =
                _conn.GetAttribute(typeof(AreaTopology), ModificationTolerancePropertyName)
                    .GetMaxLength().GetValueOrDefault();

            // One property name serves both filter boxes, because both validator properties are
            // checked against TopologyDef.AddSqlStatement.
            string CentroidFeatureClassAddSqlStatementPropertyName = ReflectionUtilities.GetPropertyName((TopologyDef topologyDef) => topologyDef.AddSqlStatement);
            tbxPointAddSqlStatement.DataBindings.Add(
                    new Binding("Text",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.CentroidFeatureClassAddSqlStatement),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            tbxLineAddSqlStatement.DataBindings.Add(
                    new Binding("Text",
                            _areaTopologyValidatorWrapper,
                            ReflectionUtilities.GetPropertyName(
                                (AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.LineStringFeatureClassAddSqlStatement),
                            false,
                            DataSourceUpdateMode.OnPropertyChanged));

            // Both filter boxes share the length limit of that one column.
            tbxPointAddSqlStatement.MaxLength = tbxLineAddSqlStatement.MaxLength =
                _conn.GetAttribute(typeof(TopologyDef), CentroidFeatureClassAddSqlStatementPropertyName)
                    .GetMaxLength().GetValueOrDefault();
        }

        /// <summary>
        /// Show the help page.
        /// </summary>
        /// <param name="sender">The object, which send an event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic for area topologies, with this form as owner.
            HelpUtility.ShowDesktopHelp(this, Resources.help_AreaTopology);
        }

        /// <summary>
        /// Checks the input of the user for validity on clicking the ok button.
        /// </summary>
        /// <param name="sender">The object, which send an event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void butOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Blocks input while validation and the test queries run. The finally block
                // re-enables the form on every path, including the early returns.
                this.Enabled = false;
                if (_areaTopologyValidatorWrapper.IsValid == false)
                {
                    // When the wrapper cannot mark the invalid properties on controls, the
                    // combined Error text is shown in a task dialog instead. Either way the dialog
                    // stays open.
                    if (!_areaTopologyValidatorWrapper.NotifyInvalidProperties())
                    {
                        //Properties which aren't supported by our notifier mechanism are invalid
                        TaskDialog.Show(this,
                            Resources.ErrorTopologySettingsInvalid,
                            ProductInfo.CurrentProductName,
                            TaskDialogButtons.OK,
                            TaskDialogIcons.Alert,
                            _areaTopologyValidatorWrapper.Error);
                    }
                    return;
                }

                // Clears errors that this method set directly on an earlier click before the
                // checks below run.
                errorProvider.Clear();

                // An existing topology skips these checks because its classes and filters are
                // disabled; it closes as soon as the validator passes.
                if (_areaTopologyValidatorWrapper.WrappedObject.IsNew)
                {
                    // The IDs are non-zero here, because the required-ID rules passed in IsValid
                    // above.
                    FeatureClass lineClass = _conn.FeatureClasses.Get(_areaTopologyValidatorWrapper.WrappedObject.LineStringFeatureClassId);
                    FeatureClass pointClass = _conn.FeatureClasses.Get(_areaTopologyValidatorWrapper.WrappedObject.CentroidFeatureClassId);

                    // Both classes must be job-enabled or both not. If the point class is
                    // job-enabled and the line class is not, the error goes on
                    // cmbPointFeatureClass; otherwise it goes on cmbLineFeatureClass.
                    if (lineClass.IsJobEnabled != pointClass.IsJobEnabled)
                    {
                        if (pointClass.IsJobEnabled)
                        {
                            errorProvider.SetError(cmbPointFeatureClass, Resources.AreaTopologyOneJobEnabledOtherNot);
                        }
                        else
                        {
                            errorProvider.SetError(cmbLineFeatureClass, Resources.AreaTopologyOneJobEnabledOtherNot);
                        }
                        return;
                    }

                    // The filter is tested by selecting the primary key where (filter) AND false.
                    // The database must parse the filter, but no rows come back.
                    if (string.IsNullOrEmpty(_areaTopologyValidatorWrapper.WrappedObject.LineStringFeatureClassAddSqlStatement) == false)
                    {
                        Query query = new Query();
                        query.Select(lineClass.Attributes.PrimaryKey)
                            .From(lineClass)
                            .Where(Condition.FromSql(_areaTopologyValidatorWrapper.WrappedObject.LineStringFeatureClassAddSqlStatement) & Condition.False);
                        try
                        {
                            // Enumerating forces the query to run; a filter the database rejects
                            // surfaces as an IndustryModelException.
                            foreach (Record r in query.Execute(_conn))
                            {
                                //do nothing just execute
                            }
                        }
                        catch (IndustryModelException ime)
                        {
                            // Expands the group so the error icon on the filter box inside it is
                            // visible.
                            cgbdAdvanced.IsCollapsed = false;
                            // The message receives the database error text and a line break as its
                            // format arguments.
                            errorProvider.SetError(tbxLineAddSqlStatement, string.Format(Resources.AreaTopoCentroidFilterNotValid, ime.Message, Environment.NewLine));
                            return;
                        }
                    }

                    // Same test for the centroid filter, run against the point class's primary
                    // key.
                    if (string.IsNullOrEmpty(_areaTopologyValidatorWrapper.WrappedObject.CentroidFeatureClassAddSqlStatement) == false)
                    {
                        Query query = new Query();
                        query.Select(pointClass.Attributes.PrimaryKey)
                            .From(pointClass)
                            .Where(Condition.FromSql(_areaTopologyValidatorWrapper.WrappedObject.CentroidFeatureClassAddSqlStatement) & Condition.False);
                        try
                        {
                            foreach (Record r in query.Execute(_conn))
                            {
                                //do nothing just execute
                            }
                        }
                        catch (IndustryModelException ime)
                        {
                            // Expands the group so the error on the centroid filter box is
                            // visible.
                            cgbdAdvanced.IsCollapsed = false;
                            errorProvider.SetError(tbxPointAddSqlStatement, string.Format(Resources.AreaTopoEdgeFilterNotValid, ime.Message, Environment.NewLine));
                            return;
                        }
                    }
                }
            }
            finally
            {
                // Runs before DialogResult is set, so the form is enabled again when it closes.
                this.Enabled = true;
            }

            //Everythings fine, close the form
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Update the caption textbox, if the name textbox looses the focus and the caption textbox is empty.
        /// </summary>
        /// <param name="sender">The object, which send an event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void tbxTopologyName_Leave(object sender, EventArgs e)
        {
            // The validator's Name property name, used as the key for the wrapper's indexer to get
            // that property's current error text.
            string nameProperty = ReflectionUtilities.GetPropertyName((AreaTopologyValidator areaTopologyValidator) => areaTopologyValidator.Name);
            string name = _areaTopologyValidatorWrapper.WrappedObject.Name;
            // The caption is filled only when the name is non-empty, has no error, and the caption
            // is still empty, so a caption the user typed is never overwritten. For example, "main
            // areas" becomes "Main Areas", while an all-uppercase "ROADS" stays unchanged under
            // ToTitleCase.
            if (string.IsNullOrEmpty(name) == false &&
                string.IsNullOrEmpty(_areaTopologyValidatorWrapper[nameProperty]) &&
                string.IsNullOrEmpty(_areaTopologyValidatorWrapper.WrappedObject.Caption))
            {
                // The value is set through the wrapper's property descriptor rather than on
                // WrappedObject, so the change goes through the object that tbxCaption is bound
                // to.
                var captionPropertyDescriptor = _areaTopologyValidatorWrapper.GetProperties()["Caption"];
                captionPropertyDescriptor.SetValue(_areaTopologyValidatorWrapper, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name));
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Disable the controls, because name and class selection cannot be changed.
        /// </summary>
        private void DisableControls()
        {
            // Matches the isNew check in the constructor. Caption and tolerance stay editable.
            tbxTopologyName.Enabled = false;
            cmbPointFeatureClass.Enabled = false;
            cmbLineFeatureClass.Enabled = false;
            tbxArcLinearize.Enabled = false;
            tbxPointAddSqlStatement.Enabled = false;
            tbxLineAddSqlStatement.Enabled = false;
        }

        /// <summary>
        /// Sorts feature classes into the two combo lists. Only point and linestring types are
        /// kept; every other type is ignored.
        /// </summary>
        private void FillDataForComboBoxes()
        {
            foreach (FeatureClass featureClass in _conn.FeatureClasses)
            {
                // Read-only classes are left out of both lists.
                if (featureClass.ReadOnly)
                    continue;

                if (featureClass.Type == FeatureClassType.Point)
                {
                    availableCentroidFeatureClasses.Add(featureClass);
                }
                else if (featureClass.Type == FeatureClassType.LineString)
                {
                    availableLineStringFeatureClasses.Add(featureClass);
                }
            }

            // Both lists are sorted by caption so the drop-downs list classes alphabetically.
            availableCentroidFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            availableLineStringFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
        }

        /// <summary>
        /// components owns errorProvider, so it is disposed here together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts, positions and sizes come from the form's resources, and only the
        /// button click and Load handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components =
                new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AreaTopologyForm));
            this.lblTopologyName = new System.Windows.Forms.Label();
            this.tbxTopologyName = new System.Windows.Forms.TextBox();
            this.lblPointFeatureClass = new System.Windows.Forms.Label();
            this.cmbPointFeatureClass = new System.Windows.Forms.ComboBox();
            this.lblLineFeatureClass = new System.Windows.Forms.Label();
            this.butOk = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.lblLineSqlStatement = new System.Windows.Forms.Label();
            this.lblPointSqlStatement = new System.Windows.Forms.Label();
            this.tbxLineAddSqlStatement = new System.Windows.Forms.TextBox();
            this.tbxPointAddSqlStatement = new System.Windows.Forms.TextBox();
            this.tbxArcLinearize = new System.Windows.Forms.TextBox();
            this.lblPointSnap = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.tbxCaption = new System.Windows.Forms.TextBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel2 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.cgbdAdvanced = new Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox.CollapsibleGroupBoxDesktop();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbLineFeatureClass = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbxMaxAreaModification = new System.Windows.Forms.TextBox();
            this.lblMaxAreaModification = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.cgbdAdvanced.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // lblTopologyName
            //
            resources.ApplyResources(this.lblTopologyName, "lblTopologyName");
            this.lblTopologyName.Name = "lblTopologyName";
            //
            // tbxTopologyName
            //
            resources.ApplyResources(this.tbxTopologyName, "tbxTopologyName");
            this.tbxTopologyName.MinimumSize = new System.Drawing.Size(250, 0);
            this.tbxTopologyName.Name = "tbxTopologyName";
            //
            // lblPointFeatureClass
            //
            resources.ApplyResources(this.lblPointFeatureClass, "lblPointFeatureClass");
            this.lblPointFeatureClass.Name = "lblPointFeatureClass";
            //
            // cmbPointFeatureClass
            //
            resources.ApplyResources(this.cmbPointFeatureClass, "cmbPointFeatureClass");
            this.cmbPointFeatureClass.DisplayMember = "Caption";
            this.cmbPointFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointFeatureClass.MinimumSize = new System.Drawing.Size(250, 0);
            this.cmbPointFeatureClass.Name = "cmbPointFeatureClass";
            this.cmbPointFeatureClass.Sorted = true;
            this.cmbPointFeatureClass.ValueMember = "ID";
            //
            // lblLineFeatureClass
            //
            resources.ApplyResources(this.lblLineFeatureClass, "lblLineFeatureClass");
            this.lblLineFeatureClass.Name = "lblLineFeatureClass";
            //
            // butOk
            //
            resources.ApplyResources(this.butOk, "butOk");
            this.butOk.Name = "butOk";
            this.butOk.Click += new System.EventHandler(this.butOk_Click);
            //
            // butCancel
            //
            resources.ApplyResources(this.butCancel, "butCancel");
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Name = "butCancel";
            //
            // lblLineSqlStatement
            //
            resources.ApplyResources(this.lblLineSqlStatement, "lblLineSqlStatement");
            this.lblLineSqlStatement.Name = "lblLineSqlStatement";
            //
            // lblPointSqlStatement
            //
            resources.ApplyResources(this.lblPointSqlStatement, "lblPointSqlStatement");
            this.lblPointSqlStatement.Name = "lblPointSqlStatement";
            //
            // tbxLineAddSqlStatement
            //
            resources.ApplyResources(this.tbxLineAddSqlStatement, "tbxLineAddSqlStatement");
            this.tbxLineAddSqlStatement.MinimumSize = new System.Drawing.Size(244, 0);
            this.tbxLineAddSqlStatement.Name = "tbxLineAddSqlStatement";
            //
            // tbxPointAddSqlStatement
            //
            resources.ApplyResources(this.tbxPointAddSqlStatement, "tbxPointAddSqlStatement");
            this.tbxPointAddSqlStatement.MinimumSize = new System.Drawing.Size(244, 0);
            this.tbxPointAddSqlStatement.Name = "tbxPointAddSqlStatement";
            //
            // tbxArcLinearize
            //
            resources.ApplyResources(this.tbxArcLinearize, "tbxArcLinearize");
            this.tbxArcLinearize.MinimumSize = new System.Drawing.Size(250, 0);
            this.tbxArcLinearize.Name = "tbxArcLinearize";
            //
            // lblPointSnap
            //
            resources.ApplyResources(this.lblPointSnap, "lblPointSnap");
            this.lblPointSnap.Name = "lblPointSnap";
            //
            // lblCaption
            //
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            //
            // tbxCaption
            //
            resources.ApplyResources(this.tbxCaption, "tbxCaption");
            this.tbxCaption.MinimumSize = new System.Drawing.Size(250, 0);
            this.tbxCaption.Name = "tbxCaption";
            //
            // btnHelp
            //
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // lineLabel1
            //
            this.lineLabel1.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel1.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.MinimumSize = new System.Drawing.Size(300, 0);
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
            //
            // lineLabel2
            //
            this.lineLabel2.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel2.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel2, "lineLabel2");
            this.lineLabel2.MinimumSize = new System.Drawing.Size(300, 0);
            this.lineLabel2.Name = "lineLabel2";
            this.lineLabel2.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel2.TextColor = System.Drawing.SystemColors.ControlText;
            //
            // cgbdAdvanced
            //
            this.cgbdAdvanced.Controls.Add(this.tbxLineAddSqlStatement);
            this.cgbdAdvanced.Controls.Add(this.lblLineSqlStatement);
            this.cgbdAdvanced.Controls.Add(this.tbxPointAddSqlStatement);
            this.cgbdAdvanced.Controls.Add(this.lblPointSqlStatement);
            resources.ApplyResources(this.cgbdAdvanced, "cgbdAdvanced");
            this.cgbdAdvanced.HeaderBackgroundColorCollapsed = System.Drawing.SystemColors.ControlLight;
            this.cgbdAdvanced.HeaderBackgroundColorExpanded = System.Drawing.SystemColors.ControlLight;
            this.cgbdAdvanced.Name = "cgbdAdvanced";
            this.cgbdAdvanced.TabStop = false;
            //
            // panel1
            //
            this.panel1.Controls.Add(this.lineLabel1);
            this.panel1.Controls.Add(this.tbxTopologyName);
            this.panel1.Controls.Add(this.lblTopologyName);
            this.panel1.Controls.Add(this.tbxCaption);
            this.panel1.Controls.Add(this.lblCaption);
            this.panel1.Controls.Add(this.cmbPointFeatureClass);
            this.panel1.Controls.Add(this.lblPointFeatureClass);
            this.panel1.Controls.Add(this.cmbLineFeatureClass);
            this.panel1.Controls.Add(this.lblLineFeatureClass);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // cmbLineFeatureClass
            //
            resources.ApplyResources(this.cmbLineFeatureClass, "cmbLineFeatureClass");
            this.cmbLineFeatureClass.DisplayMember = "Caption";
            this.cmbLineFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLineFeatureClass.MinimumSize = new System.Drawing.Size(250, 0);
            this.cmbLineFeatureClass.Name = "cmbLineFeatureClass";
            this.cmbLineFeatureClass.Sorted = true;
            this.cmbLineFeatureClass.ValueMember = "ID";
            //
            // panel2
            //
            this.panel2.Controls.Add(this.lineLabel2);
            this.panel2.Controls.Add(this.tbxMaxAreaModification);
            this.panel2.Controls.Add(this.lblMaxAreaModification);
            this.panel2.Controls.Add(this.tbxArcLinearize);
            this.panel2.Controls.Add(this.lblPointSnap);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            //
            // tbxMaxAreaModification
            //
            resources.ApplyResources(this.tbxMaxAreaModification, "tbxMaxAreaModification");
            this.tbxMaxAreaModification.MinimumSize = new System.Drawing.Size(250, 0);
            this.tbxMaxAreaModification.Name = "tbxMaxAreaModification";
            //
            // lblMaxAreaModification
            //
            resources.ApplyResources(this.lblMaxAreaModification, "lblMaxAreaModification");
            this.lblMaxAreaModification.Name = "lblMaxAreaModification";
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Controls.Add(this.btnHelp);
            this.flowLayoutPanel1.Controls.Add(this.butCancel);
            this.flowLayoutPanel1.Controls.Add(this.butOk);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // AreaTopologyForm
            //
            this.AcceptButton = this.butOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.butCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.cgbdAdvanced);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AreaTopologyForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AreaTopologyForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.cgbdAdvanced.ResumeLayout(false);
            this.cgbdAdvanced.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblLineSqlStatement;
        private System.Windows.Forms.Label lblPointSqlStatement;
        private System.Windows.Forms.TextBox tbxLineAddSqlStatement;
        private System.Windows.Forms.TextBox tbxPointAddSqlStatement;
        private System.Windows.Forms.TextBox tbxArcLinearize;
        private System.Windows.Forms.Label lblPointSnap;
        /// <summary>
        /// Shows both validator errors and the errors set directly in butOk_Click.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.TextBox tbxCaption;
        private System.Windows.Forms.Button btnHelp;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
        /// <summary>
        /// Holds the two SQL filter boxes.
        /// </summary>
        private Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox.CollapsibleGroupBoxDesktop cgbdAdvanced;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbLineFeatureClass;
        private System.Windows.Forms.Label lblMaxAreaModification;
        private System.Windows.Forms.TextBox tbxMaxAreaModification;
        private System.Windows.Forms.Label lblTopologyName;
        private System.Windows.Forms.TextBox tbxTopologyName;
        private System.Windows.Forms.Label lblPointFeatureClass;
        private System.Windows.Forms.ComboBox cmbPointFeatureClass;
        private System.Windows.Forms.Label lblLineFeatureClass;
        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Button butCancel;
        private System.ComponentModel.IContainer components;

        #endregion

        #endregion

        /// <summary>
        /// Validation rule on Name that fails when a new topology's name equals an existing
        /// topology's name, ignoring case.
        /// </summary>
        private class AreaTopologyNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {
            public AreaTopologyNameExistenceValidationRuleAttribute()
            {
                // Not cached, because the result depends on the connection's current topologies
                // and on TargetInstance.
                CanValidationRulesBeCached = false;
            }

            #region IPropertyValidationRuleWithTargetAttribute Members

            /// <summary>
            /// The object being validated; CreateValidationDelegate accepts either a wrapper around
            /// the validator or the validator itself.
            /// </summary>
            public WeakReference TargetInstance { get; set; }

            #endregion

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(
                Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor,
                System.Resources.ResourceManager resourceManager)
            {
                // Unwraps IWrapper targets so the delegate always works on the
                // AreaTopologyValidator.
                AreaTopologyValidator validator = TargetInstance.Target is IWrapper ? ((IWrapper<AreaTopologyValidator>)TargetInstance.Target).WrappedObject : (AreaTopologyValidator)TargetInstance.Target;
                return delegate(object sender, CustomValidationEventArgs e)
                       {
                       	TBConnection conn = validator.Connection as TBConnection;
                       	// For example, an existing "Parcels" makes a new "PARCELS" invalid. An
                       	// existing topology always passes, since its own name would otherwise
                       	// match itself.
                       	if (validator.IsNew && conn.Topologies.Any(
                       		topology => string.Equals(topology.Name, (string)e.TargetValue,
                       		                          StringComparison.InvariantCultureIgnoreCase)))
                       	{
                       		e.IsValid = false;
                       	}
                       	else
                       	{
                       		e.IsValid = true;
                       	}
                       };
            }
        }

        //NOTE Obfuscation for ReflectionUtilities.GetPropertyName as well
        [global::System.Reflection.Obfuscation(Exclude = true)]
        private class AreaTopologyValidator : IExposeConnection
        {
            /// <summary>
            /// Exposed through Connection for the name rule, and used to resolve feature class IDs.
            /// </summary>
            private readonly TBConnection connection;

            /// <summary>
            /// Copies the editable values from the topology; isNew controls the class and filter
            /// copying and the name uniqueness rule.
            /// </summary>
            public AreaTopologyValidator(TBConnection connection, AreaTopology areaTopology, bool isNew)
            {
                this.connection = connection;
                this.IsNew = isNew;

                this.Name = areaTopology.Name;
                this.Caption = areaTopology.Caption;

                this.ArcLinearize = areaTopology.ArcLinearize;
                this.AreaModificationTolerance = areaTopology.AreaModificationTolerance;

                // A new topology has no classes yet, so both IDs stay 0, which the required rules
                // treat as not selected.
                if (!isNew)
                {
                    this.LineStringFeatureClassId = areaTopology.LineClass.ID;
                    this.CentroidFeatureClassId = areaTopology.CentroidClass.ID;

                    // Takes the filter of the definition whose class is the line class; if several
                    // definitions match, the last one wins.
                    foreach (TopologyDef topologyDef in areaTopology.LineTopologyDefs)
                    {
                        if (topologyDef.FeatureClassID == areaTopology.LineClass.ID)
                        {
                            this.LineStringFeatureClassAddSqlStatement = topologyDef.AddSqlStatement;
                        }
                    }

                    // Same lookup for the centroid class among the point definitions.
                    foreach (TopologyDef topologyDef in areaTopology.PointTopologyDefs)
                    {
                        if (topologyDef.FeatureClassID == areaTopology.CentroidClass.ID)
                        {
                            this.CentroidFeatureClassAddSqlStatement = topologyDef.AddSqlStatement;
                        }
                    }
                }
            }

            /// <summary>
            /// Name must be unique for a new topology and must also meet the rules of
            /// AreaTopology's Name column.
            /// </summary>
            [AreaTopologyNameExistenceValidationRule(ErrorMessageKey = "TopologyNameExists")]
            [UnderlyingLayerValidationRuleAttribute(typeof(AreaTopology), "Name")]
            public string Name { get; set; }

            [UnderlyingLayerValidationRuleAttribute(typeof(AreaTopology), "Caption")]
            public string Caption { get; set; }

            /// <summary>
            /// 0 is the initial value and means no class is selected, which fails with the
            /// select-feature-class message.
            /// </summary>
            [RequiredLongValidationRuleAttribute(InitialValue = 0, ErrorMessageKey = "AreaTopologySelectFeatureClass")]
            public long LineStringFeatureClassId { get; set; }
            public FeatureClass LineStringFeatureClass
            {
                get
                {
                    // Resolved on every read through the connection's indexer.
                    return connection.FeatureClasses[this.LineStringFeatureClassId];
                }
            }

            /// <summary>
            /// Same required rule as the linestring ID.
            /// </summary>
            [RequiredLongValidationRuleAttribute(InitialValue = 0, ErrorMessageKey = "AreaTopologySelectFeatureClass")]
            public long CentroidFeatureClassId { get; set; }
            public FeatureClass CentroidFeatureClass
            {
                get
                {
                    return connection.FeatureClasses[this.CentroidFeatureClassId];
                }
            }

            /// <summary>
            /// Checked against the rules of AreaTopology's ArcLinearize column.
            /// </summary>
            [UnderlyingLayerValidationRuleAttribute(typeof(AreaTopology), "ArcLinearize")]
            public double ArcLinearize { get; set; }

            [UnderlyingLayerValidationRuleAttribute(typeof(AreaTopology), "AreaModificationTolerance")]
            public double AreaModificationTolerance { get; set; }

            /// <summary>
            /// Both filter properties are checked against the one TopologyDef.AddSqlStatement
            /// column.
            /// </summary>
            [UnderlyingLayerValidationRuleAttribute(typeof(TopologyDef), "AddSqlStatement")]
            public string LineStringFeatureClassAddSqlStatement { get; set; }

            [UnderlyingLayerValidationRuleAttribute(typeof(TopologyDef), "AddSqlStatement")]
            public string CentroidFeatureClassAddSqlStatement { get; set; }

            /// <summary>
            /// Fixed at construction; read by the name rule and by butOk_Click.
            /// </summary>
            public bool IsNew { get; private set; }

            #region IExposeConnection Members

            /// <summary>
            /// The name rule reads this and casts it to TBConnection to list the existing
            /// topologies.
            /// </summary>
            public Autodesk.Map.IM.Data.Provider.Connection Connection
            {
                get { return connection; }
            }

            #endregion
        }
    }
}
