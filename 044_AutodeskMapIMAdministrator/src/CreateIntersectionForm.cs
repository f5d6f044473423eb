/*
 * Dialog that defines a new intersection between a primary and a secondary feature class, or edits
 * the properties of an existing one. Every editable field is bound in the Load handler to one
 * IntersectionValidator inside a DynamicValidationBaseNotifyWrapper. That wrapper holds the values
 * and reports per-property errors through the ErrorProvider. The public properties read the values
 * back for the caller, except JobStates, which maps the checked job state entries to ids. The
 * constructors fill the job list, the feature class lists and the job state list before Load binds
 * them; the edit constructor also re-checks the stored job states and locks fields that cannot
 * change. OK sets DialogResult.OK only after the validator, the class type pairing and each where
 * clause (run as a test query against the database) pass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Administrator
{
	/// <summary>
	/// Summary description for CreateIntersectionForm.
	/// </summary>
	public class CreateIntersectionForm : Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null;
		
		private System.Windows.Forms.Label label1;
		private Button butCancel;
		private Label label5;
		private Label label4;
		private System.Windows.Forms.ComboBox cbxSecondaryFCs;
		private System.Windows.Forms.ComboBox cbxPrimaryFCs;
		private GroupBox gbxDefinition;
		private GroupBox gbxFeatureClasses;
		private System.Windows.Forms.TextBox tbxIntersectionName;
		private System.Windows.Forms.TextBox tbxFeatureClassName;
		private Label label3;
		private System.Windows.Forms.Button btnOK;
		private TextBox tbxWhereClausePrimFC;
		private Label label2;
		private Label label6;
		private TextBox tbxWhereClauseSecFC;
		private Label label7;
		private TextBox tbxExcludeAdjust;
		private CheckBox cbxAdjustSecFC;
		private TextBox tbxToleranceNominal;
		private ToolTip toolTip1;
		private Label label8;
		private GroupBox groupBox1;
		private ComboBox cbxJobPrimFC;
		private Label label9;
		private Label label10;
		private ComboBox cbxJobSecFC;
		/// <summary>
		/// Entries are job state names in ascending ID order. Position matters because the edit
		/// constructor checks entries by index, while JobStates looks them up again by name.
		/// </summary>
		private CheckedListBox chckJobState;
		private Label label11;
		private CheckBox cbxStoreGeometry;
		private TextBox tbxUpdateSecFeatures;
		private TextBox tbxUpdatePrimFeatures;
		private Label label12;
		private Label label13;
		/// <summary>
		/// Holds every value the form edits. Controls bind to this wrapper rather than to the
		/// validator, and its indexer and Error text supply the validation messages that
		/// butOK_Click and the Leave handlers test.
		/// </summary>
		private readonly DynamicValidationBaseNotifyWrapper<IntersectionValidator> intersectionValidatorWrapper;
		private Label label14;
		private TextBox tbxBufferPrimFC;
		private Label label15;
		private TextBox tbxTolerance;
		private ErrorProvider errorProvider1;
		/// <summary>
		/// Job id written into PrimaryJobId or SecondaryJobId when the selected feature class is
		/// not job enabled. The job list itself starts with id 0 for the current job.
		/// </summary>
		const long LiveJobId = 1;
		private Button buttonAssiWhereClausePrimFC;
		private Button buttonAssiWhereClauseSecFC;
		private Label label16;
		private Label label17;
		private Label label18;
		private TextBox tbxFeatureClassCaption;
		private TextBox tbxIntersectionCaption;
		private Label label20;
		private Label label19;
		private Button button1;

		/// <summary>
		/// Property bag inspected by the validation wrapper through its attributes. The
		/// UnderlyingLayer rules tie a property to the named attribute of Intersection, and the
		/// three existence rules defined below compare names and captions with what the connection
		/// already holds.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		private class IntersectionValidator : IExposeConnection
		{
			/// <summary>
			/// Creation mode: IsNew is true, so the existence rules apply. The doubles get defaults
			/// of 0.5, 0.001 and 0.0005, and both feature class ids stay 0, the value the
			/// required-long rules treat as not selected.
			/// </summary>
			public IntersectionValidator(TBConnection connection)
			{
				this.connection = connection;
				IsNew = true;
				// defaults
				AdjustAreaTolerance = 0.5;
				PrimaryFeatureClassSelectionBuffer = 0.001;
				Tolerance =  0.0005;
			}

			/// <summary>
			/// Edit mode: it chains to the creation constructor, so the defaults are set first and
			/// then overwritten from the intersection. IsNew becomes false, which turns off all
			/// three existence checks so the intersection's own name and caption are not reported
			/// as taken. It dereferences PrimaryFeatureClass and SecondaryFeatureClass directly, so
			/// both must be set on the intersection passed in.
			/// </summary>
			public IntersectionValidator(TBConnection connection, Intersection intersection) : this(connection)
			{
				IsNew = false;

				IntersectionName = intersection.Name;
				IntersectionCaption = intersection.Caption;
				this.IntersectionFCName = intersection.IntersectionFeatureClassName;
				this.IntersectionFCCaption = intersection.IntersectionFeatureClassCaption;
				StoreGeometry = intersection.IsStoreGeometry;
				PrimaryFeatureClassId = intersection.PrimaryFeatureClass.ID;
				SecondaryFeatureClassId = intersection.SecondaryFeatureClass.ID;
				PrimaryJobId = intersection.PrimJobID;
				SecondaryJobId = intersection.SecJobID;
				PrimaryWhereClause = intersection.WhereClausePrimFC;
				SecondaryWhereClause = intersection.WhereClauseSecFC;
				PrimaryUpdateStatement = intersection.UpdateStatementPrimFC;
				SecondaryUpdateStatement = intersection.UpdateStatementSecFC;
				AdjustArea = intersection.IsAdjustArea;
				AdjustAreaWhereClauseExclude = intersection.WhereClauseExclude;
				AdjustAreaTolerance = intersection.ToleranceAdjustAreaNominal;
				PrimaryFeatureClassSelectionBuffer = intersection.BufferSelectionPrimFC;
				Tolerance = intersection.Tolerance;
			}

			/// <summary>
			/// Both rules run. In creation mode the existence rule rejects a name already used by a
			/// topic, and the second rule validates against the Name attribute of Intersection.
			/// </summary>
			[IntersectionNameExistenceValidationRule(ErrorMessageKey = "AlreadyFoundTopicWithName")]
			[UnderlyingLayerValidationRule(typeof(Intersection), "Name")]
			public string IntersectionName
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "Caption")]
			public string IntersectionCaption
			{
				get;
				set;
			}

			[IntersectionFCNameExistenceValidationRule(ErrorMessageKey = "Msg_FeatureClassNameAlreadyUsed")]
			[UnderlyingLayerValidationRule(typeof(Intersection), "IntersectionFeatureClassName")]
			public string IntersectionFCName
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "IntersectionFeatureClassCaption")]
			[IntersectionTopicCaptionExistenceValidationRule(ErrorMessageKey = "AlreadyFoundTopicWithCaption")]
			public string IntersectionFCCaption
			{
				get;
				set;
			}

			/// <summary>
			/// InitialValue 0 marks the unselected state, so the wrapper stays invalid until the
			/// primary combo box writes a real ID here.
			/// </summary>
			[RequiredLongValidationRule(InitialValue = 0, ErrorMessageKey = "IntersectionSelectFeatureClass")]
			public long PrimaryFeatureClassId
			{
				get;
				set;
			}

			[CanBeNull]
			public FeatureClass PrimaryFeatureClass
			{
				// Resolved again on every read from the connection's feature class collection, so
				// it always follows the id most recently written by the combo box binding. Callers
				// in this form test it for null before dereferencing it.
				get { return TBConnection.FeatureClasses[PrimaryFeatureClassId]; }
			}

			[RequiredLongValidationRule(InitialValue = 0, ErrorMessageKey = "IntersectionSelectFeatureClass")]
			public long SecondaryFeatureClassId
			{
				get;
				set;
			}

			[CanBeNull]
			public FeatureClass SecondaryFeatureClass
			{
				get { return TBConnection.FeatureClasses[SecondaryFeatureClassId]; }
			}

			/// <summary>
			/// Bound to the primary job combo box as its Key. It is overwritten with LiveJobId
			/// whenever the chosen primary class is not job enabled.
			/// </summary>
			public long PrimaryJobId
			{
				get;
				set;
			}

			public long SecondaryJobId
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "whereClausePrimFC")]
			public string PrimaryWhereClause
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "whereClauseSecFC")]
			public string SecondaryWhereClause
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "updateStatementPrimFC")]
			public string PrimaryUpdateStatement
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "updateStatementSecFC")]
			public string SecondaryUpdateStatement
			{
				get;
				set;
			}

			public bool StoreGeometry
			{
				get;
				set;
			}

			/// <summary>
			/// Also drives the Enabled state of the tolerance and exclude-clause text boxes through
			/// one-way bindings. checkFeatureClasses and DisableControlsForPropertiesMode force it
			/// to false for pairs that cannot adjust areas.
			/// </summary>
			public bool AdjustArea
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "toleranceAdjustArea")]
			public double AdjustAreaTolerance
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "whereClauseExclude")]
			public string AdjustAreaWhereClauseExclude
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "bufferSelectionPrimFC")]
			public double PrimaryFeatureClassSelectionBuffer
			{
				get;
				set;
			}

			[UnderlyingLayerValidationRule(typeof(Intersection), "tolerance")]
			public double Tolerance
			{
				get;
				set;
			}

			/// <summary>
			/// Set only by the constructors. The existence rules read it each time they validate,
			/// not when they are created.
			/// </summary>
			public bool IsNew
			{
				get;
				private set;
			}

			/// <summary>
			/// TBConnection and Connection return the same stored object under two types; the rules
			/// cast Connection back to TBConnection.
			/// </summary>
			public TBConnection TBConnection
			{
				get { return connection; }
			}

			private readonly TBConnection connection;

			[NotNull]
			public Data.Provider.Connection Connection
			{
				get { return connection; }
			}
		}

		/// <summary>
		/// The rule needs the instance being validated, so it implements the target interface and
		/// receives a weak reference to that instance through TargetInstance. Caching is turned off
		/// in the constructor because the delegate built here captures one specific validator.
		/// </summary>
		private class IntersectionNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
		{
			public IntersectionNameExistenceValidationRuleAttribute()
			{
				CanValidationRulesBeCached = false;
			}

			protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, global::System.Resources.ResourceManager resourceManager)
			{
				// The target may be the wrapper or the bare validator. In the wrapper case, the
				// wrapped validator is taken out through the generic IWrapper cast.
				IntersectionValidator intersectionValidator = TargetInstance.Target is Tools.Interface.IWrapper ?
					((Tools.Interface.IWrapper<IntersectionValidator>) TargetInstance.Target).WrappedObject :
					(IntersectionValidator) TargetInstance.Target;

				return delegate(object sender, CustomValidationEventArgs e)
				{
					TBConnection conn = (TBConnection) intersectionValidator.Connection;
					// check the name, if this is a new intersection (creation mode)
					string newIntersectionName = (string) e.TargetValue;
					// Existing intersections skip the lookup because their own name is already a
					// topic. An empty or null name passes here and is left to the other rule.
					// Example: creating a name that already appears in conn.Topics sets IsValid to
					// false.
					if (intersectionValidator.IsNew && (!String.IsNullOrEmpty(newIntersectionName)))
					{
						// check if there is already a topic with that name, if yes, the name is invalid
						if (conn.Topics.Contains(newIntersectionName))
						{
							e.IsValid = false;
							return;
						}
					}

					e.IsValid = true;
				};
			}

			public WeakReference TargetInstance
			{
				get;
				set;
			}
		}

		private class IntersectionFCNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
		{
			public IntersectionFCNameExistenceValidationRuleAttribute()
			{
				CanValidationRulesBeCached = false;
			}

			protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, global::System.Resources.ResourceManager resourceManager)
			{
				IntersectionValidator intersectionValidator = TargetInstance.Target is Tools.Interface.IWrapper ?
					((Tools.Interface.IWrapper<IntersectionValidator>)TargetInstance.Target).WrappedObject :
					(IntersectionValidator)TargetInstance.Target;

				return delegate(object sender, CustomValidationEventArgs e)
				{
					Autodesk.Map.IM.Data.TBConnection conn = (Autodesk.Map.IM.Data.TBConnection)intersectionValidator.Connection;

					// Same pattern for the feature class name, checked against the connection's
					// feature class collection. A null value passes, but an empty string is still
					// looked up.
					if (intersectionValidator.IsNew && e.TargetValue != null && (conn.FeatureClasses.Contains((String)e.TargetValue)))
					{
						e.IsValid = false;
						return;
					}

					e.IsValid = true;
				};
			}

			public WeakReference TargetInstance
			{
				get;
				set;
			}
		}

		private class IntersectionTopicCaptionExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
		{
			public IntersectionTopicCaptionExistenceValidationRuleAttribute()
			{
				CanValidationRulesBeCached = false;
			}

			protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, global::System.Resources.ResourceManager resourceManager)
			{
				IntersectionValidator intersectionValidator = TargetInstance.Target is Tools.Interface.IWrapper ?
					((Tools.Interface.IWrapper<IntersectionValidator>)TargetInstance.Target).WrappedObject :
					(IntersectionValidator)TargetInstance.Target;

				return delegate(object sender, CustomValidationEventArgs e)
				{
					Autodesk.Map.IM.Data.TBConnection conn = (Autodesk.Map.IM.Data.TBConnection)intersectionValidator.Connection;

					// Compares every topic caption with the validator's current
					// IntersectionFCCaption rather than with e.TargetValue, using ordinal,
					// case-sensitive string equality. Any match in creation mode makes the value
					// invalid.
					if (intersectionValidator.IsNew)
					{
						// if it's a new internal topic, check if there is already a topic with that caption, if yes, the caption is invalid
						foreach (Topic topic in conn.Topics)
							if (topic.Caption == intersectionValidator.IntersectionFCCaption)
							{
								e.IsValid = false;
								return;
							}
					}

					e.IsValid = true;
				};
			}

			public WeakReference TargetInstance
			{
				get;
				set;
			}
		}


		/// <summary>
		/// One list is shared by both job combo boxes. Each combo box gets its own BindingContext
		/// in the Load handler.
		/// </summary>
		readonly List<KeyValuePair<long, string>> jobList = new List<KeyValuePair<long, string>>();
		/// <summary>
		/// Filled in the constructors and bound as DataSource in Load. Because these are
		/// BindingLists, clearing and refilling them later updates the combo boxes without
		/// rebinding.
		/// </summary>
		readonly BindingList<FeatureClass> primaryFeatureClassList = new BindingList<FeatureClass>();
		readonly BindingList<FeatureClass> secondaryFeatureClassList = new BindingList<FeatureClass>();

		/// <summary>
		/// Creation mode. The lists must be filled here, before Load attaches them as data sources
		/// and binds the ids.
		/// </summary>
		public CreateIntersectionForm([NotNull]TBConnection tbConnection)
		{
			if (tbConnection == null)
				throw new ArgumentNullException("tbConnection");

			intersectionValidatorWrapper = new DynamicValidationBaseNotifyWrapper<IntersectionValidator>(new IntersectionValidator(tbConnection));

			InitializeComponent();

			Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
			// The tooltip names the alias 's' for the secondary class in the exclude clause, the
			// same alias checkAdjustWhereClause gives that table.
			toolTip1.SetToolTip(tbxExcludeAdjust, string.Format(CultureInfo.CurrentCulture, Resources.AliasForSecondFeatureClass, 's'));

			//fill up the joblist
			FillUpJobList(jobList);
			//fill up the featureclasses 
			FillPrimaryFCs(primaryFeatureClassList);
			// No primary class is selected yet, so FillSecondaryFCs falls back to the same polygon
			// classes as the primary list.
			FillSecondaryFCs(secondaryFeatureClassList);
			//fill up the joblist
			FillUpJobState();
			// The plain tolerance box, its caption and its unit label are hidden when creating,
			// and Tolerance keeps its 0.0005 default. In edit mode the box stays visible but is
			// disabled.
			tbxTolerance.Visible = false;
			label15.Visible = false;
			label18.Visible = false;
			SetUnitText();
		}

		public CreateIntersectionForm([NotNull]TBConnection tbConnection, [NotNull]Intersection intersection)
		{
			if (tbConnection == null)
				throw new ArgumentNullException("tbConnection");
			if (intersection == null)
				throw new ArgumentNullException("intersection");

			intersectionValidatorWrapper = new DynamicValidationBaseNotifyWrapper<IntersectionValidator>(new IntersectionValidator(tbConnection, intersection));

			InitializeComponent();

			Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
			toolTip1.SetToolTip(tbxExcludeAdjust, string.Format(CultureInfo.CurrentCulture, Resources.AliasForSecondFeatureClass, 's'));

			//fill up the joblist
			FillUpJobList(jobList);
			//fill up the featureclasses 
			FillPrimaryFCs(primaryFeatureClassList);
			FillSecondaryFCs(secondaryFeatureClassList);
			//fill up the joblist
			FillUpJobState();
			//now recheck the joblistbox
			if (intersection.JobStates != null)
			{
				// Each stored state value is used as a 1-based position in the job state list:
				// state 3 checks the third entry. This assumes the n-th entry in ascending ID
				// order has ID n. Values outside 1..Count are skipped, and Convert.ToInt32 throws
				// OverflowException for values outside the int range.
				foreach (long state in intersection.JobStates)
				{
					int i = Convert.ToInt32(state);
					//if the intersectionWorkflow is in the selected range, so its legally, check it
					if (i >= 1 && i <= chckJobState.Items.Count)
					{
						chckJobState.SetItemChecked(i - 1, true);
					}
				}
			}
			SetUnitText();
			
			// Locks the identifying fields and may force AdjustArea off for non polygon-polygon
			// intersections.
			DisableControlsForPropertiesMode(intersection);

			// Evaluates the adjust-area option for the loaded class pair right away, without
			// waiting for a selection change.
			checkFeatureClasses();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Administrator.CreateIntersectionForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbxIntersectionName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.gbxDefinition = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.tbxFeatureClassCaption = new System.Windows.Forms.TextBox();
            this.tbxIntersectionCaption = new System.Windows.Forms.TextBox();
            this.cbxStoreGeometry = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.chckJobState = new System.Windows.Forms.CheckedListBox();
            this.tbxFeatureClassName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxSecondaryFCs = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxPrimaryFCs = new System.Windows.Forms.ComboBox();
            this.gbxFeatureClasses = new System.Windows.Forms.GroupBox();
            this.buttonAssiWhereClausePrimFC = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.tbxUpdatePrimFeatures = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxJobPrimFC = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxWhereClausePrimFC = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbxToleranceNominal = new System.Windows.Forms.TextBox();
            this.tbxExcludeAdjust = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbxWhereClauseSecFC = new System.Windows.Forms.TextBox();
            this.cbxAdjustSecFC = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonAssiWhereClauseSecFC = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.tbxUpdateSecFeatures = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxJobSecFC = new System.Windows.Forms.ComboBox();
            this.tbxBufferPrimFC = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tbxTolerance = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbxDefinition.SuspendLayout();
            this.gbxFeatureClasses.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbxIntersectionName
            // 
            resources.ApplyResources(this.tbxIntersectionName, "tbxIntersectionName");
            this.tbxIntersectionName.Name = "tbxIntersectionName";
            this.tbxIntersectionName.Leave += new System.EventHandler(this.tbxIntersectionName_Leave);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.butCancel, "butCancel");
            this.butCancel.Name = "butCancel";
            // 
            // gbxDefinition
            // 
            this.gbxDefinition.Controls.Add(this.label20);
            this.gbxDefinition.Controls.Add(this.label19);
            this.gbxDefinition.Controls.Add(this.tbxFeatureClassCaption);
            this.gbxDefinition.Controls.Add(this.tbxIntersectionCaption);
            this.gbxDefinition.Controls.Add(this.cbxStoreGeometry);
            this.gbxDefinition.Controls.Add(this.label11);
            this.gbxDefinition.Controls.Add(this.chckJobState);
            this.gbxDefinition.Controls.Add(this.tbxFeatureClassName);
            this.gbxDefinition.Controls.Add(this.label3);
            this.gbxDefinition.Controls.Add(this.tbxIntersectionName);
            this.gbxDefinition.Controls.Add(this.label1);
            this.gbxDefinition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxDefinition, "gbxDefinition");
            this.gbxDefinition.Name = "gbxDefinition";
            this.gbxDefinition.TabStop = false;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // tbxFeatureClassCaption
            // 
            resources.ApplyResources(this.tbxFeatureClassCaption, "tbxFeatureClassCaption");
            this.tbxFeatureClassCaption.Name = "tbxFeatureClassCaption";
            // 
            // tbxIntersectionCaption
            // 
            resources.ApplyResources(this.tbxIntersectionCaption, "tbxIntersectionCaption");
            this.tbxIntersectionCaption.Name = "tbxIntersectionCaption";
            // 
            // cbxStoreGeometry
            // 
            resources.ApplyResources(this.cbxStoreGeometry, "cbxStoreGeometry");
            this.cbxStoreGeometry.Name = "cbxStoreGeometry";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // chckJobState
            // 
            this.chckJobState.CheckOnClick = true;
            resources.ApplyResources(this.chckJobState, "chckJobState");
            this.chckJobState.Name = "chckJobState";
            // 
            // tbxFeatureClassName
            // 
            resources.ApplyResources(this.tbxFeatureClassName, "tbxFeatureClassName");
            this.tbxFeatureClassName.Name = "tbxFeatureClassName";
            this.tbxFeatureClassName.Leave += new System.EventHandler(this.tbxFeatureClassName_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbxSecondaryFCs
            // 
            this.cbxSecondaryFCs.DisplayMember = "Caption";
            this.cbxSecondaryFCs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxSecondaryFCs, "cbxSecondaryFCs");
            this.cbxSecondaryFCs.Name = "cbxSecondaryFCs";
            this.cbxSecondaryFCs.ValueMember = "ID";
            this.cbxSecondaryFCs.SelectedIndexChanged += new System.EventHandler(this.cbxSecondaryFCs_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbxPrimaryFCs
            // 
            this.cbxPrimaryFCs.DisplayMember = "Caption";
            this.cbxPrimaryFCs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxPrimaryFCs, "cbxPrimaryFCs");
            this.cbxPrimaryFCs.Name = "cbxPrimaryFCs";
            this.cbxPrimaryFCs.ValueMember = "ID";
            this.cbxPrimaryFCs.SelectedIndexChanged += new System.EventHandler(this.cbxPrimaryFCs_SelectedIndexChanged);
            // 
            // gbxFeatureClasses
            // 
            this.gbxFeatureClasses.Controls.Add(this.buttonAssiWhereClausePrimFC);
            this.gbxFeatureClasses.Controls.Add(this.label13);
            this.gbxFeatureClasses.Controls.Add(this.tbxUpdatePrimFeatures);
            this.gbxFeatureClasses.Controls.Add(this.label9);
            this.gbxFeatureClasses.Controls.Add(this.cbxJobPrimFC);
            this.gbxFeatureClasses.Controls.Add(this.label2);
            this.gbxFeatureClasses.Controls.Add(this.tbxWhereClausePrimFC);
            this.gbxFeatureClasses.Controls.Add(this.label4);
            this.gbxFeatureClasses.Controls.Add(this.cbxPrimaryFCs);
            this.gbxFeatureClasses.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxFeatureClasses, "gbxFeatureClasses");
            this.gbxFeatureClasses.Name = "gbxFeatureClasses";
            this.gbxFeatureClasses.TabStop = false;
            // 
            // buttonAssiWhereClausePrimFC
            // 
            resources.ApplyResources(this.buttonAssiWhereClausePrimFC, "buttonAssiWhereClausePrimFC");
            this.buttonAssiWhereClausePrimFC.Name = "buttonAssiWhereClausePrimFC";
            this.buttonAssiWhereClausePrimFC.UseVisualStyleBackColor = true;
            this.buttonAssiWhereClausePrimFC.Click += new System.EventHandler(this.buttonAssiWhereClausePrimFC_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbxUpdatePrimFeatures
            // 
            resources.ApplyResources(this.tbxUpdatePrimFeatures, "tbxUpdatePrimFeatures");
            this.tbxUpdatePrimFeatures.Name = "tbxUpdatePrimFeatures";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cbxJobPrimFC
            // 
            this.cbxJobPrimFC.DisplayMember = "Value";
            this.cbxJobPrimFC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxJobPrimFC, "cbxJobPrimFC");
            this.cbxJobPrimFC.Name = "cbxJobPrimFC";
            this.cbxJobPrimFC.ValueMember = "Key";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbxWhereClausePrimFC
            // 
            resources.ApplyResources(this.tbxWhereClausePrimFC, "tbxWhereClausePrimFC");
            this.tbxWhereClausePrimFC.Name = "tbxWhereClausePrimFC";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbxToleranceNominal
            // 
            resources.ApplyResources(this.tbxToleranceNominal, "tbxToleranceNominal");
            this.tbxToleranceNominal.Name = "tbxToleranceNominal";
            // 
            // tbxExcludeAdjust
            // 
            resources.ApplyResources(this.tbxExcludeAdjust, "tbxExcludeAdjust");
            this.tbxExcludeAdjust.Name = "tbxExcludeAdjust";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbxWhereClauseSecFC
            // 
            resources.ApplyResources(this.tbxWhereClauseSecFC, "tbxWhereClauseSecFC");
            this.tbxWhereClauseSecFC.Name = "tbxWhereClauseSecFC";
            // 
            // cbxAdjustSecFC
            // 
            resources.ApplyResources(this.cbxAdjustSecFC, "cbxAdjustSecFC");
            this.cbxAdjustSecFC.Name = "cbxAdjustSecFC";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonAssiWhereClauseSecFC);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tbxUpdateSecFeatures);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cbxJobSecFC);
            this.groupBox1.Controls.Add(this.tbxWhereClauseSecFC);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cbxSecondaryFCs);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonAssiWhereClauseSecFC
            // 
            resources.ApplyResources(this.buttonAssiWhereClauseSecFC, "buttonAssiWhereClauseSecFC");
            this.buttonAssiWhereClauseSecFC.Name = "buttonAssiWhereClauseSecFC";
            this.buttonAssiWhereClauseSecFC.UseVisualStyleBackColor = true;
            this.buttonAssiWhereClauseSecFC.Click += new System.EventHandler(this.buttonAssiWhereClauseSecFC_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbxUpdateSecFeatures
            // 
            resources.ApplyResources(this.tbxUpdateSecFeatures, "tbxUpdateSecFeatures");
            this.tbxUpdateSecFeatures.Name = "tbxUpdateSecFeatures";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cbxJobSecFC
            // 
            this.cbxJobSecFC.DisplayMember = "Value";
            this.cbxJobSecFC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxJobSecFC, "cbxJobSecFC");
            this.cbxJobSecFC.Name = "cbxJobSecFC";
            this.cbxJobSecFC.ValueMember = "Key";
            // 
            // tbxBufferPrimFC
            // 
            resources.ApplyResources(this.tbxBufferPrimFC, "tbxBufferPrimFC");
            this.tbxBufferPrimFC.Name = "tbxBufferPrimFC";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbxTolerance
            // 
            resources.ApplyResources(this.tbxTolerance, "tbxTolerance");
            this.tbxTolerance.Name = "tbxTolerance";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CreateIntersectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.butCancel;
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tbxTolerance);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tbxBufferPrimFC);
            this.Controls.Add(this.tbxToleranceNominal);
            this.Controls.Add(this.tbxExcludeAdjust);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.gbxDefinition);
            this.Controls.Add(this.gbxFeatureClasses);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbxAdjustSecFC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateIntersectionForm";
            this.Load += new System.EventHandler(this.CreateIntersectionForm_Load);
            this.gbxDefinition.ResumeLayout(false);
            this.gbxDefinition.PerformLayout();
            this.gbxFeatureClasses.ResumeLayout(false);
            this.gbxFeatureClasses.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Properties

		/// <summary>
		/// gets the intersection name
		/// </summary>
		public string IntersectionName
		{
			// These read-only properties read the wrapped validator, so after the dialog closes
			// they return whatever the bindings last wrote.
			get { return intersectionValidatorWrapper.WrappedObject.IntersectionName; }
		}

		/// <summary>
		/// gets the intersection caption
		/// </summary>
		public string IntersectionCaption
		{
			get { return intersectionValidatorWrapper.WrappedObject.IntersectionCaption; }
		}
		/// <summary>
		/// gets the intersection featureclass name
		/// </summary>
		public string IntersectionFCName
		{
			get { return intersectionValidatorWrapper.WrappedObject.IntersectionFCName; }
		}

		/// <summary>
		/// gets the intersection featureclass caption
		/// </summary>
		public string IntersectionFCCaption
		{
			get { return intersectionValidatorWrapper.WrappedObject.IntersectionFCCaption; }
		}

		/// <summary>
		/// gets the where clause
		/// </summary>
		public string WhereClausePrimFC
		{
			get { return intersectionValidatorWrapper.WrappedObject.PrimaryWhereClause; }
		}

		/// <summary>
		/// gets the update statement
		/// </summary>
		public string PrimUpdateStatement
		{
			get { return intersectionValidatorWrapper.WrappedObject.PrimaryUpdateStatement; }
		}

		/// <summary>
		/// gets the update statement
		/// </summary>
		public string SecUpdateStatement
		{
			get { return intersectionValidatorWrapper.WrappedObject.SecondaryUpdateStatement; }
		}

		/// <summary>
		/// gets the where clause for the second feature class
		/// </summary>
		public string WhereClauseSecFC
		{
			get { return intersectionValidatorWrapper.WrappedObject.SecondaryWhereClause; }
		}

		/// <summary>
		/// gets the whereclause exclusion for adjustment of the second feature class
		/// </summary>
		public string WhereClauseExcludeAdjust
		{
			get { return intersectionValidatorWrapper.WrappedObject.AdjustAreaWhereClauseExclude; }
		}

		/// <summary>
		/// gets the tolerance for adjustment of the second feature class
		/// </summary>
		public double ToleranceAdjustAreaNominal
		{
			get { return intersectionValidatorWrapper.WrappedObject.AdjustAreaTolerance; }
		}

		/// <summary>
		/// gets the buffer distance of the primary fc for selection of topics
		/// </summary>
		public double BufferSelectionPrimFC
		{
			get { return intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClassSelectionBuffer; }
		}

		/// <summary>
		/// gets whether it's allowed to adjust the area of the selected features of the second fc
		/// </summary>
		public bool AdjustSecondFC
		{
			get { return intersectionValidatorWrapper.WrappedObject.AdjustArea; }
		}

		public bool StoreGeometry
		{
			get { return intersectionValidatorWrapper.WrappedObject.StoreGeometry; }
		}

		/// <summary>
		/// gets the selected primary featureclass
		/// </summary>
		public Autodesk.Map.IM.Data.FeatureClass PrimaryFC
		{
			get { return intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass; }
		}

		/// <summary>
		/// gets the selected secondary featureclass
		/// </summary>
		public Autodesk.Map.IM.Data.FeatureClass SecondaryFC
		{
			get
			{
				return intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass;
			}
		}

		/// <summary>
		/// gets the primary jobid
		/// </summary>
		public long PrimJobID
		{
			get { return intersectionValidatorWrapper.WrappedObject.PrimaryJobId; }
		}

		/// <summary>
		/// gets the secondary jobid
		/// </summary>
		public long SecJobID
		{
			get { return intersectionValidatorWrapper.WrappedObject.SecondaryJobId; }
		}

		/// <summary>
		/// gets the ids of all checked jobstates
		/// </summary>
		public long[] JobStates
		{
			get
			{
				// Each checked entry is mapped back to its JobState by name through the
				// connection's JobStates collection, so the order follows the checked order in the
				// list. With nothing checked the result is an empty array.
				long[] states = new long[chckJobState.CheckedItems.Count];
				for (int i = 0; i < chckJobState.CheckedItems.Count; i++)
				{
					//select jobstate from the collection using the name as key
					JobState state = intersectionValidatorWrapper.WrappedObject.TBConnection.JobStates[chckJobState.CheckedItems[i].ToString()];
					//get the id of the selected jobstate
					states[i] = state.ID;
				}
				return states;
			}
		}

		#endregion Properties

		/// <summary>
		/// Only Polygon classes may be primary. The list
		/// is sorted by caption.
		/// </summary>
		private void FillPrimaryFCs(BindingList<FeatureClass> observableList)
		{
			// The sorted list is built first; the caller's BindingList is then cleared and
			// refilled in place, so the bound combo box keeps the same data source.
			List<FeatureClass> allPrimaryFeatureClasses = new List<FeatureClass>();
			foreach (FeatureClass featureClass in intersectionValidatorWrapper.WrappedObject.TBConnection.FeatureClasses)
			{
				if (featureClass.Type == FeatureClassType.Polygon)
				{
					allPrimaryFeatureClasses.Add(featureClass);
				}
			}
			// Sorting by caption matches the combo box display, whose DisplayMember is Caption.
			allPrimaryFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
			observableList.Clear();
			foreach (FeatureClass allPrimaryFeatureClass in allPrimaryFeatureClasses)
				observableList.Add(allPrimaryFeatureClass);
		}

		private void FillSecondaryFCs(BindingList<FeatureClass> observableList)
		{
			// Without a primary class this falls back to the polygon-only list. Otherwise
			// Intersection.GetAllowedSecondaryClassTypes decides which types may pair with the
			// primary's type, the same rule CheckFeatureClassTypes applies on OK.
			FeatureClass primaryFc = intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass;
			if (primaryFc == null)
			{
				FillPrimaryFCs(observableList);
				return;
			}
			List<FeatureClass> allSecondaryFeatureClasses = new List<FeatureClass>();
			ICollection<FeatureClassType> allowedTypes = Intersection.GetAllowedSecondaryClassTypes(primaryFc.Type);

			foreach (FeatureClass featureClass in intersectionValidatorWrapper.WrappedObject.TBConnection.FeatureClasses)
			{
				if (allowedTypes.Contains(featureClass.Type))
				{
					allSecondaryFeatureClasses.Add(featureClass);
				}
			}
			allSecondaryFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
			observableList.Clear();
			foreach (FeatureClass allPrimaryFeatureClass in allSecondaryFeatureClasses)
				observableList.Add(allPrimaryFeatureClass);
		}
		
		private void tbxIntersectionName_Leave(object sender, EventArgs e)
		{
			// When the name box loses focus holding a non-empty name with no validation error (the
			// indexer returns an empty message), it proposes defaults for fields that are still
			// empty. The caption becomes the title-cased name and the feature class name becomes
			// the name itself; for example "land use" gives the caption "Land Use". Values are
			// written through the wrapper's property descriptors so the wrapper, not just the
			// validator, sees the change and the bound text boxes update.
			string intersectionNamePropertyName = ReflectionUtilities.GetPropertyName<IntersectionValidator, string>(intersectionValidator => intersectionValidator.IntersectionName);
			String hyphenatedName = intersectionValidatorWrapper.WrappedObject.IntersectionName;
			if (!string.IsNullOrEmpty(hyphenatedName) && (string.IsNullOrEmpty(intersectionValidatorWrapper[intersectionNamePropertyName])))
			{
				if (string.IsNullOrEmpty(intersectionValidatorWrapper.WrappedObject.IntersectionCaption))
				{
					intersectionValidatorWrapper.GetProperties()["IntersectionCaption"].
						SetValue(intersectionValidatorWrapper, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(hyphenatedName));
				}
				if (string.IsNullOrEmpty(intersectionValidatorWrapper.WrappedObject.IntersectionFCName))
				{
					intersectionValidatorWrapper.GetProperties()["IntersectionFCName"].SetValue(intersectionValidatorWrapper, hyphenatedName);
				}
			}
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			// if we are valid, accept & exit, else warning dialog
			// disable controls during proccessing
			try
			{
				// The form is disabled while checks and database queries run; the finally block
				// re-enables it on every exit path, including the early returns.
				Enabled = false;
				// Checks run in a fixed order: validator state, class type pairing, the primary
				// and then the secondary where clause, and finally the exclude clause only when
				// AdjustArea is on. The first failure returns with the dialog still open.
				if (!intersectionValidatorWrapper.IsValid)
				{
					// When NotifyInvalidProperties returns false, the wrapper's combined Error
					// text is shown in a task dialog instead.
					if (!intersectionValidatorWrapper.NotifyInvalidProperties())
					{
						TaskDialog.Show(
							this,
							Resources.ErrorIntersectionSettingsInvalid,
							ProductInfo.CurrentProductName,
							TaskDialogButtons.OK,
							TaskDialogIcons.Error,
							intersectionValidatorWrapper.Error,
							false
						);
					}
					return;
				}
				// Drops marks left by an earlier OK attempt so only the current failure is shown.
				errorProvider1.Clear();
				if (!CheckFeatureClassTypes())
				{
					MessageBox.Show(Resources.IntersectionInvalidFeatureClassTypes,
					                ProductInfo.CurrentProductName,
					                MessageBoxButtons.OK,
					                MessageBoxIcon.Error);
					tbxIntersectionName.Focus();
					return;
				}
				if(!checkWherePrimClause())
				{
					// The faulty clause is flagged and its text selected so the user can retype it
					// directly.
					errorProvider1.SetError(tbxWhereClausePrimFC, Resources.WrongWhereClauseFC);
					tbxWhereClausePrimFC.Select();
					tbxWhereClausePrimFC.SelectAll();
					return;
				}
				if(!checkWhereSecClause())
				{
					errorProvider1.SetError(tbxWhereClauseSecFC, Resources.WrongWhereClauseFC);
					tbxWhereClauseSecFC.Select();
					tbxWhereClauseSecFC.SelectAll();
					return;
				}
				if (intersectionValidatorWrapper.WrappedObject.AdjustArea)
				{
					if (!checkAdjustWhereClause())
					{
						errorProvider1.SetError(tbxExcludeAdjust, Resources.WrongAdjustmentWhereClause);
						return;
					}
				}
				// Setting DialogResult on the modal form closes it; the caller then reads the
				// public properties.
				DialogResult = DialogResult.OK;
			}
			finally
			{
				// enable controls during proccessing
				Enabled = true;
			}
		}
				
		private void tbxFeatureClassName_Leave(object sender, EventArgs e)
		{
			// Mirror of the name handler, working from the other side. A valid feature class name
			// proposes a title-cased feature class caption and copies itself into
			// IntersectionName, each only if that field is still empty.
			string intersectionClassPropertyName = ReflectionUtilities.GetPropertyName<IntersectionValidator, string>(intersectionValidator => intersectionValidator.IntersectionFCName);
			String classtName = intersectionValidatorWrapper.WrappedObject.IntersectionFCName;
			if (!string.IsNullOrEmpty(classtName) && (string.IsNullOrEmpty(intersectionValidatorWrapper[intersectionClassPropertyName])))
			{
				if (string.IsNullOrEmpty(intersectionValidatorWrapper.WrappedObject.IntersectionFCCaption))
				{
					intersectionValidatorWrapper.GetProperties()["IntersectionFCCaption"].
						SetValue(intersectionValidatorWrapper, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(classtName));
				}
				if (string.IsNullOrEmpty(intersectionValidatorWrapper.WrappedObject.IntersectionName))
				{
					intersectionValidatorWrapper.GetProperties()["IntersectionName"].SetValue(intersectionValidatorWrapper, classtName);
				}
			}
		}

		/// <summary>
		/// fills the joblist with all jobs and adds the live job
		/// </summary>
		private void FillUpJobList(IList<KeyValuePair<long, string>> list)
		{
			// Entry 0, the current job, always comes first. Other jobs are added only when
			// UseState is set. Both job combo boxes display Value and store Key.
			list.Clear();
			list.Add(new KeyValuePair<long, string>(0, Resources.CurrentJob));
			foreach (Job job in intersectionValidatorWrapper.WrappedObject.TBConnection.Jobs)
			{
				if(job.UseState != null)
					list.Add(new KeyValuePair<long,string>(job.ID, job.Name));
			}
		}

		private void cbxPrimaryFCs_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Works from the validator's id rather than the combo box item. For a class without
			// job support, the job combo box is disabled and the id forced to LiveJobId. The
			// secondary list is then rebuilt for the new primary type and the adjust option
			// re-evaluated. A null class leaves everything unchanged.
			FeatureClass primFc = intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass;
			if (primFc != null)
			{
				if (primFc.IsJobEnabled)
				{
					cbxJobPrimFC.Enabled = true;
				}
				else
				{
					cbxJobPrimFC.Enabled = false;
					intersectionValidatorWrapper.GetProperties()["PrimaryJobId"].SetValue(intersectionValidatorWrapper, LiveJobId);
				}
				FillSecondaryFCs(secondaryFeatureClassList);
				checkFeatureClasses();
			}
		}

		/// <summary>
		/// fill up the joblist with all jobstates
		/// </summary>
		private void FillUpJobState()
		{
			chckJobState.BeginUpdate();
			chckJobState.Items.Clear();

            // SortedList keyed by ID puts the states in ascending ID order, which the edit
            // constructor's index mapping depends on. A duplicate ID would make Add throw
            // ArgumentException. BeginUpdate and EndUpdate around the refill avoid repainting for
            // every added item.
            System.Collections.SortedList sl = new System.Collections.SortedList();
            foreach (JobState state in intersectionValidatorWrapper.WrappedObject.TBConnection.JobStates)
            {
                sl.Add(state.ID, state);
            }
           
            for (int i = 0; i < sl.Count; i++)
            {
                chckJobState.Items.Add(((JobState)sl.GetByIndex(i)).Name);
            }

			//do not enable the joblist, if the connection doesn't support jobs
			chckJobState.Enabled = intersectionValidatorWrapper.WrappedObject.Connection.SupportsJobs;

			
			chckJobState.EndUpdate();
		}

		private void cbxSecondaryFCs_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same handling as the primary handler but for the secondary class; the primary list
			// is not rebuilt.
			FeatureClass secFc = intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass;
			if (secFc != null)
			{
				if (secFc.IsJobEnabled)
				{
					cbxJobSecFC.Enabled = true;
				}
				else
				{
					cbxJobSecFC.Enabled = false;
					intersectionValidatorWrapper.GetProperties()["SecondaryJobId"].SetValue(intersectionValidatorWrapper, LiveJobId);
				}
				checkFeatureClasses();
			}
		}

		/// <summary>
		/// Disables the controls that can't be changed for an existing intersection.
		/// </summary>
		private void DisableControlsForPropertiesMode(Intersection checkRelatesTo)
		{
			// Both classes, both names and the tolerance are locked. Captions, clauses, update
			// statements and job choices stay editable.
			cbxPrimaryFCs.Enabled = false;
			cbxSecondaryFCs.Enabled = false;
			tbxIntersectionName.Enabled = false;
			tbxFeatureClassName.Enabled = false;
			tbxTolerance.Enabled = false;
			// Only polygon-polygon intersections keep area adjustment. For every other type it is forced
			// off.
			if (checkRelatesTo.Type != IntersectionType.PolygonPolygon)
			{
				//disable adjust area checkbox, the second area tolrence and the whereclause for adjusting
				cbxAdjustSecFC.Enabled = false;
				// Written through the wrapper so the bound checkbox and the dependent text boxes
				// follow the forced value.
				intersectionValidatorWrapper.GetProperties()["AdjustArea"].SetValue(intersectionValidatorWrapper, false);
			}
			// The selection buffer stays editable only for polygon-polygon intersections.
			if (checkRelatesTo.Type != IntersectionType.PolygonPolygon)
			{
				tbxBufferPrimFC.Enabled = false;
			}
		}
		/// <summary>
		/// Load the window icon.
		/// </summary>
		private void CreateIntersectionForm_Load(object sender, EventArgs e)
		{
			this.Icon = ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);

			// Binding the ErrorProvider to the wrapper shows the wrapper's per-property messages
			// next to the controls bound to those properties.
			errorProvider1.DataSource = intersectionValidatorWrapper;

			tbxIntersectionName.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "IntersectionName", false, DataSourceUpdateMode.OnPropertyChanged));
			String intersectionName = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.Name);
			// Each MaxLength comes from the schema attribute of the matching Intersection
			// property. GetValueOrDefault turns an unknown length into 0, which a TextBox treats
			// as its default maximum rather than as zero characters.
			tbxIntersectionName.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), intersectionName).GetMaxLength().GetValueOrDefault();

			tbxIntersectionCaption.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "IntersectionCaption", false, DataSourceUpdateMode.OnPropertyChanged));
			string captionName = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.Caption);
			tbxIntersectionCaption.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), captionName).GetMaxLength().GetValueOrDefault();
			
			tbxFeatureClassName.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "IntersectionFCName", false, DataSourceUpdateMode.OnPropertyChanged));
			String intersectionFeatureClassName = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.IntersectionFeatureClassName);
			tbxFeatureClassName.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), intersectionFeatureClassName).GetMaxLength().GetValueOrDefault();
			tbxFeatureClassCaption.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "IntersectionFCCaption", false, DataSourceUpdateMode.OnPropertyChanged));
			// The feature class caption takes its length from the CAPTION column of TB_DICTIONARY
			// instead of from an Intersection attribute.
			tbxFeatureClassCaption.MaxLength = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(intersectionValidatorWrapper.WrappedObject.Connection, "TB_DICTIONARY", "CAPTION").GetMaxLength().GetValueOrDefault();

			cbxStoreGeometry.DataBindings.Add(new Binding("Checked", intersectionValidatorWrapper, "StoreGeometry", false, DataSourceUpdateMode.OnPropertyChanged));

			// DataSource is set before the SelectedValue binding so the ID value member exists
			// when the bound id is pushed into the combo box.
			cbxPrimaryFCs.DataSource = primaryFeatureClassList;
			cbxPrimaryFCs.DataBindings.Add(new Binding("SelectedValue", intersectionValidatorWrapper, "PrimaryFeatureClassId", false, DataSourceUpdateMode.OnPropertyChanged));
			tbxWhereClausePrimFC.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "PrimaryWhereClause", false, DataSourceUpdateMode.OnPropertyChanged));
			String propertyName = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.WhereClausePrimFC);
			tbxWhereClausePrimFC.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), propertyName).GetMaxLength().GetValueOrDefault();
			tbxUpdatePrimFeatures.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "PrimaryUpdateStatement", false, DataSourceUpdateMode.OnPropertyChanged));
			String updateStatementPrimFC = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.UpdateStatementPrimFC);
			tbxUpdatePrimFeatures.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), updateStatementPrimFC).GetMaxLength().GetValueOrDefault();
			// Both job combo boxes share jobList. A separate BindingContext for each keeps them
			// from sharing one currency manager, which would make a selection in one move the
			// other.
			cbxJobPrimFC.BindingContext = new BindingContext();
			cbxJobPrimFC.DataSource = jobList;
			cbxJobPrimFC.DataBindings.Add(new Binding("SelectedValue", intersectionValidatorWrapper, "PrimaryJobId", false, DataSourceUpdateMode.OnPropertyChanged));

			cbxSecondaryFCs.DataSource = secondaryFeatureClassList;
			cbxSecondaryFCs.DataBindings.Add(new Binding("SelectedValue", intersectionValidatorWrapper, "SecondaryFeatureClassId", false, DataSourceUpdateMode.OnPropertyChanged));
			tbxWhereClauseSecFC.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "SecondaryWhereClause", false, DataSourceUpdateMode.OnPropertyChanged));
			String whereClauseSecFC = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.WhereClauseSecFC);
			tbxWhereClauseSecFC.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), whereClauseSecFC).GetMaxLength().GetValueOrDefault();
			tbxUpdateSecFeatures.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "SecondaryUpdateStatement", false, DataSourceUpdateMode.OnPropertyChanged));
			String updateStatementSecFC = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.UpdateStatementSecFC);
			tbxUpdateSecFeatures.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), updateStatementSecFC).GetMaxLength().GetValueOrDefault();
			cbxJobSecFC.BindingContext = new BindingContext();
			cbxJobSecFC.DataSource = jobList;
			cbxJobSecFC.DataBindings.Add(new Binding("SelectedValue", intersectionValidatorWrapper, "SecondaryJobId", false, DataSourceUpdateMode.OnPropertyChanged));

			// One-way binding: the text box's Enabled follows AdjustArea, and Never stops the
			// Enabled state from being written back into AdjustArea.
			Binding adjustAreaTolerance = new Binding("Enabled", intersectionValidatorWrapper, "AdjustArea", false, DataSourceUpdateMode.OnPropertyChanged);
			adjustAreaTolerance.DataSourceUpdateMode = DataSourceUpdateMode.Never;
			tbxToleranceNominal.DataBindings.Add(adjustAreaTolerance);

			Binding adjustAreaWhereClauseExclude = new Binding("Enabled", intersectionValidatorWrapper, "AdjustArea", false, DataSourceUpdateMode.OnPropertyChanged);
			adjustAreaWhereClauseExclude.DataSourceUpdateMode = DataSourceUpdateMode.Never;
			tbxExcludeAdjust.DataBindings.Add(adjustAreaWhereClauseExclude);

			cbxAdjustSecFC.DataBindings.Add(new Binding("Checked", intersectionValidatorWrapper, "AdjustArea", false, DataSourceUpdateMode.OnPropertyChanged));
			tbxExcludeAdjust.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "AdjustAreaWhereClauseExclude", false, DataSourceUpdateMode.OnPropertyChanged));
			String whereClauseExclude = ReflectionUtilities.GetPropertyName<Intersection, string>(intersection => intersection.WhereClauseExclude);
			tbxExcludeAdjust.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), whereClauseExclude).GetMaxLength().GetValueOrDefault();
			// The numeric boxes use the default update mode, which writes on validation, unlike
			// the text fields' per-change updates. The double is therefore parsed when focus
			// leaves the box.
			tbxToleranceNominal.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "AdjustAreaTolerance", false));
			String toleranceAdjustArea = ReflectionUtilities.GetPropertyName<Intersection, double>(intersection => intersection.ToleranceAdjustAreaNominal);
			tbxToleranceNominal.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), toleranceAdjustArea).GetMaxLength().GetValueOrDefault();

			tbxBufferPrimFC.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "PrimaryFeatureClassSelectionBuffer", false));
			String bufferSelectionPrimFC = ReflectionUtilities.GetPropertyName<Intersection, double>(intersection => intersection.BufferSelectionPrimFC);
			tbxBufferPrimFC.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), bufferSelectionPrimFC).GetMaxLength().GetValueOrDefault();

			tbxTolerance.DataBindings.Add(new Binding("Text", intersectionValidatorWrapper, "Tolerance", false));
			String tolerance = ReflectionUtilities.GetPropertyName<Intersection, double>(intersection => intersection.Tolerance);
			tbxTolerance.MaxLength = intersectionValidatorWrapper.WrappedObject.Connection.GetAttribute(typeof(Intersection), tolerance).GetMaxLength().GetValueOrDefault();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Opens the help topic for this dialog.
			Util.Help.HelpUtility.ShowDesktopHelp(this, Resources.help_CreateIntersectionForm);
		}

		private bool checkWhereSecClause()
		{
			// Validates the clause by running it against the secondary table with alias s. For
			// example, a = 1 becomes "select s.fid from <table> s where a = 1". A
			// DatabaseException means invalid; an empty clause or no secondary class counts as
			// valid. The clause is a format argument, not part of the format string, so braces in
			// it are kept as typed.
			if (tbxWhereClauseSecFC.Text.Length > 0 && intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass != null)
			{
				Data.Provider.Connection conn = intersectionValidatorWrapper.WrappedObject.Connection;
				StringBuilder b = new StringBuilder();
				b.Append("select s.fid from ");
				Data.DAL.Schema.ITable table;
				// When the schema knows the table, the SQL builder writes its name; otherwise the
				// feature class name is appended as it is.
				if (conn.GetSchemaInfo().TryGetTable(intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass.Name, out table))
				{
                    Data.DAL.ISqlBuilder builder = conn.CreateSqlBuilder();
					builder.AppendTableName(b, table);
				}
				else
				{
					b.Append(intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass.Name);
				}
				
				b.Append(" s where {0}");
				using (Data.Provider.Command command = new Data.Provider.Command(String.Format(System.Globalization.CultureInfo.InvariantCulture, b.ToString(), tbxWhereClauseSecFC.Text), intersectionValidatorWrapper.WrappedObject.Connection))
				{
					try
					{
						command.ExecuteScalar();
					}
					catch (DatabaseException)
					{
						return false;
					}
				}
			}
			return true;
		}

		private bool checkWherePrimClause()
		{
			// Same test for the primary table with alias f, but " and 1 = 0" is appended so the
			// database checks the statement while matching no rows. For example, a = 1 becomes
			// "... f where a = 1  and 1 = 0".
			if (tbxWhereClausePrimFC.Text.Length > 0 && intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass != null)
			{
				Data.Provider.Connection conn = intersectionValidatorWrapper.WrappedObject.Connection;
				StringBuilder b = new StringBuilder();
				b.Append("select f.fid from ");
				Data.DAL.Schema.ITable table;
                if (conn.GetSchemaInfo().TryGetTable(intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass.Name, out table))
				{
                    Data.DAL.ISqlBuilder builder = conn.CreateSqlBuilder();
					builder.AppendTableName(b, table);
				}
				else
				{
					b.Append(intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass.Name);
				}

				b.Append(" f where {0} " + " and 1 = 0");
				using (Data.Provider.Command command = new Data.Provider.Command(String.Format(System.Globalization.CultureInfo.InvariantCulture, b.ToString(), tbxWhereClausePrimFC.Text), intersectionValidatorWrapper.WrappedObject.Connection))
				{
					try
					{
						command.ExecuteScalar();
					}
					catch (DatabaseException)
					{
						return false;
					}
				}
			}
			return true;
		}

		private void checkFeatureClasses()
		{
			// Uses the public PrimaryFC and SecondaryFC properties, which read the same validator
			// values.
			FeatureClass primaryFC = PrimaryFC;
			FeatureClass secondaryFC = SecondaryFC;

			// Adjust-area is offered only when both classes are tables of type Polygon. Any other
			// complete pair disables the checkbox and forces AdjustArea to false. If either class
			// is missing, nothing changes.
			if (primaryFC != null && secondaryFC != null)
			{
				if (primaryFC.IsTable && secondaryFC.IsTable)
				{
					if (primaryFC.Type == FeatureClassType.Polygon &&
						secondaryFC.Type == FeatureClassType.Polygon)
					{
						cbxAdjustSecFC.Enabled = true;
						return;
					}
				}
				cbxAdjustSecFC.Enabled = false;
				intersectionValidatorWrapper.GetProperties()["AdjustArea"].SetValue(intersectionValidatorWrapper, false);
			}
		}

		private bool CheckFeatureClassTypes()
		{
			// Final pairing check on OK, using the same allowed-type rule that built the secondary
			// list. A missing class fails the check.
			FeatureClass primaryFc = intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass;
			FeatureClass secondaryFc = intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass;
			if (primaryFc == null || secondaryFc == null) return false;
			ICollection<FeatureClassType> allowedTypes = Intersection.GetAllowedSecondaryClassTypes(primaryFc.Type);
			return allowedTypes.Contains(secondaryFc.Type);
		}

		private bool checkAdjustWhereClause()
		{
			// Same test as the secondary clause, with the alias s the tooltip names. The clause is
			// read from the validator rather than the text box; butOK_Click calls this only when
			// AdjustArea is on.
			if (!String.IsNullOrEmpty(intersectionValidatorWrapper.WrappedObject.AdjustAreaWhereClauseExclude) && intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass != null)
			{
				Data.Provider.Connection conn = intersectionValidatorWrapper.WrappedObject.Connection;
				StringBuilder b = new StringBuilder();
				b.Append("select s.fid from ");
				Data.DAL.Schema.ITable table;
				if (conn.GetSchemaInfo().TryGetTable(intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass.Name, out table))
				{
                    Data.DAL.ISqlBuilder builder = conn.CreateSqlBuilder();
					builder.AppendTableName(b, table);
				}
				else
				{
					b.Append(intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass.Name);
				}
				b.Append(" s where {0}");
				using (Data.Provider.Command command = new Data.Provider.Command(String.Format(System.Globalization.CultureInfo.InvariantCulture, b.ToString(), intersectionValidatorWrapper.WrappedObject.AdjustAreaWhereClauseExclude), conn))
				{
					try
					{
						command.ExecuteScalar();
					}
					catch (DatabaseException)
					{
						return false;
					}
				}
			}
			return true;
		}

		private void buttonAssiWhereClausePrimFC_Click(object sender, EventArgs e)
		{
			// With no primary class, the assistant is opened with an empty table name.
			string table = string.Empty;
			FeatureClass fc = intersectionValidatorWrapper.WrappedObject.PrimaryFeatureClass;
			if(fc != null)
				table = fc.Name;
			ShowSqlAssistent(tbxWhereClausePrimFC, table);
		}

		private void buttonAssiWhereClauseSecFC_Click(object sender, EventArgs e)
		{
			string table = string.Empty;
			FeatureClass fc = intersectionValidatorWrapper.WrappedObject.SecondaryFeatureClass;
			if (fc != null)
				table = fc.Name;
			ShowSqlAssistent(tbxWhereClauseSecFC, table);
		}

		private void ShowSqlAssistent(TextBox textBox, string tablename)
		{
			// Seeds the assistant with a full select built from the table and the current clause;
			// for example, clause a = 1 on table T gives "select * from T where a = 1". On OK only
			// the assistant's WhereStatement is copied back, and the text box binding passes it on
			// to the validator.
			Data.Provider.Connection conn = intersectionValidatorWrapper.WrappedObject.Connection;
			SqlSheet.SqlAssistent sqlAssistent = new SqlSheet.SqlAssistent(conn);
			sqlAssistent.DefaultTable = tablename;

			StringBuilder builder = new StringBuilder();
			builder.Append("select * from ");
			Data.DAL.Schema.ITable table;
			if (conn.GetSchemaInfo().TryGetTable(tablename, out table))
			{
                Data.DAL.ISqlBuilder b = conn.CreateSqlBuilder();
				b.AppendTableName(builder, table);
			}
			else
			{
				builder.Append(tablename);
			}

			builder.Append(" where ");
			builder.Append(textBox.Text);
			sqlAssistent.SqlStatement = builder.ToString();
			if (sqlAssistent.ShowDialog() == DialogResult.OK)
			{
				textBox.Text = sqlAssistent.WhereStatement;
			}
			// Forms shown with ShowDialog are not disposed on close, so the assistant is disposed
			// here.
			sqlAssistent.Dispose();
		}

	    private void SetUnitText()
	    {
	        // Formats the symbol of the connection's length unit with UnitSymbolFormat for the
	        // three unit labels. Both lookups request MeasuringUnitType.Length.
	        var horUnitDef = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(intersectionValidatorWrapper.WrappedObject.TBConnection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length));
	        var verUnitDef = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(intersectionValidatorWrapper.WrappedObject.TBConnection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length));
            label16.Text = String.Format(Resources.UnitSymbolFormat, horUnitDef.DefaultSymbol);
	        label17.Text = String.Format(Resources.UnitSymbolFormat, verUnitDef.DefaultSymbol);
	        label18.Text = String.Format(Resources.UnitSymbolFormat, verUnitDef.DefaultSymbol);
	    }

	}
}
