using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;
using Table = Autodesk.Map.IM.Data.Table;
using UtilityEntity = Autodesk.Map.IM.Data.UtilityEntity;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Administrator
{
    // Autodesk.Map.IM.Utility (a static helper) would hide the utility model inside this namespace.
    using Utility = Autodesk.Map.IM.Data.Utility;
    partial class SearchConditionForm
    {
        #region Private Static Fields
        private static readonly String _lineBreak = Environment.NewLine;

        /// <summary>
        /// IsCost DataSource list
        /// </summary>
        private static readonly IList<KeyValuePair<Boolean, String>> isCostList = new KeyValuePair<Boolean, String>[]
                {
                    new KeyValuePair<Boolean, String>(true, Resources.SearchConditionFormCostFunction),
                    new KeyValuePair<Boolean, String>(false, Resources.SearchConditionFormStopCondition)
                };

        #endregion Private Static Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchConditionForm"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="topology">The topology.</param>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        public SearchConditionForm(Document document, NetworkSearchCondition condition, Topology topology)
            : base(document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            conditionWrapper = new DynamicValidationBaseNotifyWrapper<NetworkSearchCondition>(condition, Document.Connection);
            _topology = topology;

            InitializeComponent();

            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            PopulateClbFeatures();
        }

        #endregion Constructor

        #region Private Methods

        private void SearchConditionForm_Load(object sender, EventArgs e)
        {
            if (_topology.Type == TopologyType.Logical)
            {
                // (this version's conditions are node or edge conditions; the type is kept as the condition has it)
                if("select 1 from dual".Equals(conditionWrapper.WrappedObject.SqlStatement))
                {
                    conditionWrapper.WrappedObject.SqlStatement = "1";	
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            errorProvider1.DataSource = conditionWrapper;

            String propertyName = ReflectionUtilities
                                      .GetPropertyName<NetworkSearchCondition, String>(
                                          searchCondition => searchCondition.Name);
            txbName.DataBindings.Add("Text", conditionWrapper, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);
            txbName.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(NetworkSearchCondition), propertyName).GetMaxLength().GetValueOrDefault();

            cbxCostStop.DataSource = isCostList;
            propertyName = ReflectionUtilities
                                      .GetPropertyName<NetworkSearchCondition, Boolean>(
                                          searchCondition => searchCondition.IsCost);
            cbxCostStop.DataBindings.Add("SelectedValue", conditionWrapper, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);

            propertyName = ReflectionUtilities
                                      .GetPropertyName<NetworkSearchCondition, String>(
                                          searchCondition => searchCondition.Comment);
            txbComment.DataBindings.Add("Text", conditionWrapper, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);
            txbComment.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(NetworkSearchCondition), propertyName).GetMaxLength().GetValueOrDefault();
            
            propertyName = ReflectionUtilities
                                      .GetPropertyName<NetworkSearchCondition, String>(
                                          searchCondition => searchCondition.SqlStatement);
            tbxSql.DataBindings.Add("Text", conditionWrapper, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);
            tbxSql.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(NetworkSearchCondition), propertyName).GetMaxLength().GetValueOrDefault();

            propertyName = ReflectionUtilities
                                      .GetPropertyName<NetworkSearchCondition, Boolean>(
                                          searchCondition => searchCondition.Active);
            ckbEnabled.DataBindings.Add("Checked", conditionWrapper, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);
        }


       
        private void btnGenerateSql_Click(object sender, EventArgs e)
        {
            String propertyname = ReflectionUtilities
                                  .GetPropertyName<NetworkSearchCondition, String>(
                                      searchCondition => searchCondition.SqlStatement);

            PropertyDescriptor property = conditionWrapper.GetProperties()[propertyname];

            String sql = GenerateSql();
            if (sql != null)
            {
                property.SetValue(conditionWrapper, sql);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Enabled = false;
                if (!conditionWrapper.IsValid)
                {
                    if (!conditionWrapper.NotifyInvalidProperties())
                    {
                        TaskDialog.Show(
                            this,
                            Resources.ErrorSearchConditionSettingsInvalid,
                            ProductInfo.CurrentProductName,
                            TaskDialogButtons.Ok,
                            TaskDialogIcons.Error,
                            conditionWrapper.Error);
                    }
                    return;
                }

                errorProvider1.Clear();

                if (String.IsNullOrEmpty(conditionWrapper.WrappedObject.Name))
                {
                    errorProvider1.SetError(txbName, Resources.SearchConditionNameEmpty);
                    return;
                }

                Boolean nameUsed = false;
                foreach (var condition in _topology.NetworkSearchConditions)
                {
                    if (!condition.ID.Equals(conditionWrapper.WrappedObject.ID) &&
                         condition.Name.Equals(conditionWrapper.WrappedObject.Name))
                    {
                        nameUsed = true;
                    }
                }
                if (nameUsed)
                {
                    errorProvider1.SetError(txbName, Resources.OtherSearchConditonWithSameName);
                    return;
                }


                if (conditionWrapper.WrappedObject.Active)
                {
                    if (!TestStatement())
                    {
                        return;
                    }
                }

                DialogResult = DialogResult.OK;
            }
            finally
            {
                Enabled = true;
            }
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            if (TestStatement())
            {
                TaskDialog.Show(
                    this,
                    Resources.ValidConditionSQL,
                    ProductInfo.CurrentProductName,
                    TaskDialogButtons.Ok,
                    TaskDialogIcons.Information);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_SearchConditionFrom);
        }

        private void SearchConditionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_SearchConditionFrom);
        }


		private void buttonAssistent_Click(object sender, EventArgs e)
		{
			using (SqlAssistent frm = new SqlAssistent(this.Document.Connection))
			{
				frm.SqlStatement = this.tbxSql.Text;
				if (frm.ShowDialog() == DialogResult.OK)
				{
					this.tbxSql.Text = frm.SqlStatement;
				}
			}
		}
        #endregion





        #region methods

        /// <summary>
        /// Get the utility which defined for the topology
        /// </summary>
        /// <param name="topology">the topology</param>
        /// <returns>return the utility defined for the specified topology</returns>
        Utility GetUtility(Topology topology)
        {
            foreach (Utility utility in topology.Connection.Utilities)
            {
                if (utility.Topology.ID == topology.ID)
                {
                    return utility;
                }
            }
            return null;
        }

        /// <summary>
        /// Populate the clbFeatures control
        /// </summary>
        private void PopulateClbFeatures()
        {
            clbFeatures.Items.Clear();
            _featureClasses = new ArrayList();
            if (_topology.Type == TopologyType.Logical)
            {
                Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopo = _topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
                var baseClassTmp = from fclass in logicalTopo.BaseClasses orderby fclass.Caption select fclass;
                foreach (FeatureClass fc in baseClassTmp)
                {
                    clbFeatures.Items.Add(fc.Caption);
                    _featureClasses.Add(fc);
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            Utility utility = GetUtility(_topology);
            if (utility != null)
            {
                var featuresTmp = from fclass in utility
                            .Dictionary
                            .GetFeatureClasses(FeatureClassType.LineString).Concat(
                                utility.Dictionary.GetFeatureClasses(FeatureClassType.Attribute))
                            orderby fclass.Caption
                            select fclass;
                foreach (FeatureClass fc in featuresTmp)
                {
                    clbFeatures.Items.Add(fc.Caption);
                    _featureClasses.Add(fc);
                }
            }
        }



        /// <summary>
        /// Generate the sql
        /// </summary>
        /// <returns>sql</returns>
        string GenerateSql()
        {
            if (_topology.Type == TopologyType.Logical)
            {
                return GenerateSqlLogicalTopology();
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Test the sql
        /// </summary>
        /// <returns>test sql, return true is test right; false else</returns>
        bool TestStatement()
        {
            if (_topology.Type == TopologyType.Logical)
            {
                Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopo = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)_topology;
                return this.TestLogicalTopologyStatement(logicalTopo);
            }
            return true;
        }

        /// <summary>
        /// Test LogicalInfrastructure statement
        /// </summary>
        /// <param name="logicalTopo">the logical topology</param>
        /// <returns>return true if the statement is right; falase else</returns>
        private bool TestLogicalTopologyStatement(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopo)
        {
            DbReader dbReader;
            if (conditionWrapper.WrappedObject.IsCost)
            {
                dbReader =
                    new DbReader(Document.Connection,
                                 logicalTopo,
                                 new[] { conditionWrapper.WrappedObject.SqlStatement },
                                 new String[] { });
            }
            else
            {
                dbReader =
                    new DbReader(Document.Connection,
                                 logicalTopo,
                                 new String[] { },
                                 new[] { conditionWrapper.WrappedObject.SqlStatement });
            }

            TopologyData data = new TopologyData(dbReader);
            try
            {
                dbReader.ReadAndAddBaseFeaturesWithTracingLinks(new[] { 0L }, data);
            }
            catch (InvalidTraceConditionException invalidCondEx)
            {
                string exDetail = invalidCondEx.Message;
                if (invalidCondEx.InnerException != null)
                {
                    DatabaseException dbException = invalidCondEx.InnerException as DatabaseException;

                    if (dbException != null)
                    {
                        exDetail = dbException.Message;
                    }
                }

                TaskDialog.Show(
                    this,
                    Resources.SearchConditionInvalid,
                    ProductInfo.CurrentProductName,
                    TaskDialogButtons.Ok,
                    TaskDialogIcons.Error,
                    exDetail);

                return false;
            }
            return true;
        }



        /// <summary>
        /// Generate the LogicalTopology sql
        /// </summary>
        /// <returns>the sql</returns>
        private string GenerateSqlLogicalTopology()
        {
            #region classIDKeyValue

            Collections.Generic.AVLTree<Int64, FeatureClass> childsSearcConditionClasses = new Collections.Generic.AVLTree<long, FeatureClass>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

            foreach (Int32 index in clbFeatures.CheckedIndices)
            {
                FeatureClass myFC = (FeatureClass)_featureClasses[index];
                childsSearcConditionClasses.Add(myFC.ID, myFC);
            }

            List<FeatureClass> childClasses = new List<FeatureClass>(childsSearcConditionClasses.Values);
            #endregion classIDKeyValue


            String condition = null;
            String featureIDAndClassID = null;



            // change the sql for utility
            Utility utility = GetUtility(_topology);
            if (utility != null)
            {
                Boolean foundAttribute = false;
                Boolean foundLine = false;

                foreach (FeatureClass fc in childClasses)
                {
                    if (fc.IsAttributeTable)
                    {
                        foundAttribute = true;
                    }
                    else
                    {
                        foundLine = true;
                    }
                }

                if (foundAttribute && foundLine)
                {
                    TaskDialog.Show(
                        this,
                        Resources.CearchConditionUtilityOnlyOneType,
                        ProductInfo.CurrentProductName,
                        TaskDialogButtons.Ok,
                        TaskDialogIcons.Error);
                    return null;
                }

                if (foundAttribute)//we assume, that all found features are from the same geometryFC
                {
                    FeatureClass geometryFC = null;
                    foreach (UtilityEntity utilityEntity in utility.Dictionary)
                    {
                        if (childsSearcConditionClasses.ContainsKey(utilityEntity.AttrFeatureClassID))
                        {
                            if (geometryFC == null)
                            {
                                geometryFC = utilityEntity.GeomFeatureClass;
                            }
                            else if(!geometryFC.Equals(utilityEntity.GeomFeatureClass))
                            {
                                TaskDialog.Show(
                                    this,
                                    Resources.CearchConditionUtilityOnlyPointOrLine,
                                    ProductInfo.CurrentProductName,
                                    TaskDialogButtons.Ok,
                                    TaskDialogIcons.Error);
                                return null;
                            }
                        }
                    }

                    if (conditionWrapper.WrappedObject.IsCost)
                    {
                        condition = ElementFinder.CreateCostFunctionSkeleton(geometryFC, childClasses, out featureIDAndClassID);
                    }
                    else
                    {
                        condition = ElementFinder.CreateStopConditionSkeleton(geometryFC, childClasses, out featureIDAndClassID);
                    }
                }
            }

            if (condition == null)
            {
                if (conditionWrapper.WrappedObject.IsCost)
                {
                    condition = LogicalTracing.CreateCostFunctionSkeleton(childClasses, out featureIDAndClassID);
                }
                else
                {
                    condition = LogicalTracing.CreateStopConditionSkeleton(childClasses, out featureIDAndClassID);
                }
            }


            var tableQueries = new List<string>();
            var sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(_topology.Connection).CreateSqlBuilder(_topology.Connection);
            foreach (var fc in childClasses)
            {
                Autodesk.Map.IM.Data.DAL.Schema.ITable table = _topology.Connection.GetSchemaInfo().GetTable(fc.Name);
                bool isCost = conditionWrapper.WrappedObject.IsCost;
                StringBuilder tableQuery = new StringBuilder();
                tableQuery.Append(isCost ? "select <VALUE> from " : "select 1 from ");
                sqlBuilder.AppendTableName(tableQuery, table);
                tableQuery.Append(isCost ? " where FID = " : " where <CONDITION> and FID = ");
                tableQuery.Append(featureIDAndClassID);
                tableQueries.Add(tableQuery.ToString());
            }

            Object[] tableQueriesArray = new Object[tableQueries.Count];
            for (int i = 0; i < tableQueries.Count; i++)
            {
                tableQueriesArray[i] = tableQueries[i];
            }

            return String.Format(condition, tableQueriesArray);
        }

        /// <summary>
        /// Create the Sql to determine the cost for LogicalTopology tracing
        /// </summary>
        /// <param name="fcs">the feature classes to select costs</param>
        /// <returns></returns>
        private string CreateLogicalCostSql(List<Autodesk.Map.IM.Data.FeatureClass> fcs)
        {
            if (fcs.Count == 0)
            {
                return "1";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("case ");

            foreach (Autodesk.Map.IM.Data.FeatureClass fc in fcs)
            {
                sb.Append("/* ");
                sb.Append(fc.Name);
                sb.Append(" */ when &f_class_id=");
                sb.Append(fc.ID);
                sb.Append(" then nvl((");
                sb.Append(_lineBreak);
                sb.Append("    select ");
                sb.Append(fc.Name.ToUpper());
                sb.Append("_COST_ATTRIBUTE from ");
                sb.Append(fc.Name.ToUpper());
                sb.Append(" where FID = &fid");
                sb.Append(_lineBreak);
                sb.Append("),0) ");
            }
            sb.Append("else 0 end");
            return sb.ToString();
        }

        /// <summary>
        /// Create the Sql to determine if a stop at this point is at all possible for LogicalTopology tracing
        /// </summary>
        /// <param name="fcs">the feature classes to set stop</param>
        /// <returns></returns>
        private string CreateLogicalStopSql(List<Autodesk.Map.IM.Data.FeatureClass> fcs)
        {
            if (fcs.Count == 0)
            {
                return "1";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("case ");

            foreach (Autodesk.Map.IM.Data.FeatureClass fc in fcs)
            {
                sb.Append("/* ");
                sb.Append(fc.Name);
                sb.Append(" */ when &f_class_id=");
                sb.Append(fc.ID);
                sb.Append(" then (");
                sb.Append(_lineBreak);
                sb.Append("    select 1 from ");
                sb.Append(fc.Name.ToUpper());
                sb.Append(" where FID = &fid and ");
                sb.Append(fc.Name.ToUpper());
                sb.Append("_STOP_ATTRIBUTE=1");
                sb.Append(_lineBreak);
                sb.Append(") ");
            }
            sb.Append("else null end");
            return sb.ToString();
        }
        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox ckbEnabled;
        private System.Windows.Forms.ComboBox cbxCostStop;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.TextBox txbComment;
        private System.Windows.Forms.TextBox tbxSql;
        private System.Windows.Forms.Button btnGenerateSql;
        private System.Windows.Forms.CheckedListBox clbFeatures;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.Button buttonAssistent;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblComment;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchConditionForm));
            this.cbxCostStop = new System.Windows.Forms.ComboBox();
            this.ckbEnabled = new System.Windows.Forms.CheckBox();
            this.txbComment = new System.Windows.Forms.TextBox();
            this.txbName = new System.Windows.Forms.TextBox();
            this.buttonAssistent = new System.Windows.Forms.Button();
            this.btnValidate = new System.Windows.Forms.Button();
            this.tbxSql = new System.Windows.Forms.TextBox();
            this.btnGenerateSql = new System.Windows.Forms.Button();
            this.clbFeatures = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            lblComment = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblComment
            // 
            resources.ApplyResources(lblComment, "lblComment");
            lblComment.Name = "lblComment";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(this.cbxCostStop);
            groupBox1.Controls.Add(this.ckbEnabled);
            groupBox1.Controls.Add(this.txbComment);
            groupBox1.Controls.Add(this.txbName);
            groupBox1.Controls.Add(lblComment);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(lblName);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // cbxCostStop
            // 
            resources.ApplyResources(this.cbxCostStop, "cbxCostStop");
            this.cbxCostStop.DisplayMember = "Value";
            this.cbxCostStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCostStop.Name = "cbxCostStop";
            this.cbxCostStop.ValueMember = "Key";
            // 
            // ckbEnabled
            // 
            resources.ApplyResources(this.ckbEnabled, "ckbEnabled");
            this.ckbEnabled.Checked = true;
            this.ckbEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbEnabled.Name = "ckbEnabled";
            // 
            // txbComment
            // 
            resources.ApplyResources(this.txbComment, "txbComment");
            this.txbComment.Name = "txbComment";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Controls.Add(this.clbFeatures);
            groupBox2.Controls.Add(label1);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(this.buttonAssistent);
            groupBox3.Controls.Add(this.btnValidate);
            groupBox3.Controls.Add(this.tbxSql);
            groupBox3.Controls.Add(this.btnGenerateSql);
            groupBox3.Controls.Add(label4);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // buttonAssistent
            // 
            resources.ApplyResources(this.buttonAssistent, "buttonAssistent");
            this.buttonAssistent.Name = "buttonAssistent";
            this.buttonAssistent.UseVisualStyleBackColor = true;
            this.buttonAssistent.Click += new System.EventHandler(this.buttonAssistent_Click);
            // 
            // btnValidate
            // 
            resources.ApplyResources(this.btnValidate, "btnValidate");
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // tbxSql
            // 
            this.tbxSql.AcceptsReturn = true;
            resources.ApplyResources(this.tbxSql, "tbxSql");
            this.tbxSql.Name = "tbxSql";
            // 
            // btnGenerateSql
            // 
            resources.ApplyResources(this.btnGenerateSql, "btnGenerateSql");
            this.btnGenerateSql.Name = "btnGenerateSql";
            this.btnGenerateSql.Click += new System.EventHandler(this.btnGenerateSql_Click);
            // 
            // clbFeatures
            // 
            resources.ApplyResources(this.clbFeatures, "clbFeatures");
            this.clbFeatures.CheckOnClick = true;
            this.clbFeatures.Name = "clbFeatures";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // SearchConditionForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(label2);
            this.Controls.Add(groupBox2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(groupBox1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchConditionForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.SearchConditionForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SearchConditionForm_HelpRequested);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
