/*
 * Dialog for editing one attribute of a feature class: its caption, its description, its measuring
 * unit and the relations that hang off its column. The constructor loads the attribute into an
 * AttributeValidator, which then holds caption and description; the two text boxes are bound to it
 * and the public properties read from it. Pressing Edit validates, fills an empty caption with the
 * name, asks before taking a changed unit, and then rewrites the column's relations through
 * connection.Relations. The dialog closes with OK only if all of these steps succeed. A caller
 * reads AttributeCaption, AttributeDescription and AttributeUnit(ID) after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Util.Help;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Class for editing the properties of a column
    /// </summary>
    public partial class EditColumnForm : Form
    {
        #region Fields
        /// <summary>
        /// Connection to use
        /// </summary>
        readonly TBConnection connection;
      
        /// <summary>
        /// Feature class
        /// </summary>
        readonly FeatureClass _featureClass;

        /// <summary>
        /// Attribute
        /// </summary>
        readonly Attribute _attribute;

        /// <summary>
        /// Attribute unit
        /// </summary>
        MeasuringUnit _attributeUnit;

        /// <summary>
        /// Attribute validator
        /// </summary>
        readonly AttributeValidator _attributeValidator;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tbConnection"></param>
        /// <param name="featureClass"></param>
        /// <param name="attribute"></param>
        public EditColumnForm(TBConnection tbConnection, FeatureClass featureClass, Attribute attribute)
        {
            // Must run first: every control used below, including errorProvider1 and the two
            // custom controls, is created here.
            InitializeComponent();

            // Takes errorProvider1 by ref, so it has to come after InitializeComponent has created
            // that instance.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
          
            connection = tbConnection;
            _featureClass = featureClass;
            _attribute = attribute;
   
            // The validator is the one store for name, caption and description; AttributeName,
            // AttributeCaption and AttributeDescription all read back from it rather than from the
            // text boxes.
            _attributeValidator = new AttributeValidator(connection, featureClass);
            _attributeValidator.NameProperty = attribute.Name;
            _attributeValidator.EditMode = true;
          
            // Relation
            _relationsGridControl.LoadRelations(attribute);

            //title
            AttributeCaption = attribute.Caption;

            // properties line
            _attributeValidator.DescriptionProperty = attribute.Description;

            //unit
            UnitSettingsControl.IsSystemAttribute = attribute.IsSystemAttribute;
            // The unit control gets its type, unit and connection first, and
            // InitializeUnitSelection is called only after all of them are set.
            UnitSettingsControl.AttributeUnitType = attribute.Unit.UnitType;
            UnitSettingsControl.AttributeUnit = attribute.Unit.Unit;
            UnitSettingsControl.TBConnection = connection;
            // Keeps the original unit in _attributeUnit so butEdit_Click can spot a different
            // choice in the unit control by comparing the two.
            AttributeUnit = attribute.Unit.Unit;
            UnitSettingsControl.InitializeUnitSelection();

            // Icon
            Icon = ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);

            // Bindings are created only after the validator holds the loaded caption and
            // description, so the text boxes start with those values.
            SetUpAttributeValidatorBindings();
        }

        #region Methods

        /// <summary>
        /// btnEdit has no DialogResult of its own, so the dialog closes only when this handler sets
        /// DialogResult to OK; every early return leaves it open.
        /// </summary>
        private void butEdit_Click(object sender, EventArgs e)
        {
            if (!_attributeValidator.IsValid)
            {                
                // When NotifyInvalidProperties returns false, a general error dialog is shown
                // instead, carrying the validator's Error text as detail.
                if (!_attributeValidator.NotifyInvalidProperties())
                {
                    // General error.
                    TaskDialog.Show(this,
                                    String.Format(Resources.ErrorCouldNotEditAttribute0OnFeatureClass1, _attributeValidator.NameProperty, _featureClass.Caption),
                                    ProductInfo.CurrentProductName,
                                    TaskDialogButtons.Ok,
                                    TaskDialogIcons.Error,
                                    _attributeValidator.Error);
                }
                // None keeps the modal dialog open so the user can correct the input.
                DialogResult = DialogResult.None;
                return;
            }

            // Check caption
            if (AttributeCaption.Length == 0)
            {
                // The caption getter trims, so a caption of only spaces such as "   " counts as
                // empty and is replaced by the attribute name.
                AttributeCaption = AttributeName;
            }

            // Check compatibility with existing master measure unit
            if (UnitSettingsControl.AttributeUnit != AttributeUnit &&
                MessageBox.Show(Resources.ChangeUnitOfAttribute, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Only a confirmed change is taken; if the user answers No, AttributeUnit keeps
                // the original unit and the control's choice is not returned.
                AttributeUnit = UnitSettingsControl.AttributeUnit;                
            }

            // A false result, from cancelling a warning or from a blocked removal, returns without
            // setting DialogResult, so the dialog stays open.
            if (!UpdateColumnRelations())
                return;

            DialogResult = DialogResult.OK;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_EditColumn);
        }

        private void EditColumnForm_Load(object sender, EventArgs e)
        {
            // The window title is built from the feature class caption and the attribute name;
            // UpdateColumnRelations reuses the same format for its dialog titles.
            Text = string.Format(Resources.EditColumnForm_Caption, _featureClass.Caption, _attribute.Name);
            // The relations grid and its separator line are enabled only for attributes of type
            // Long.
            lineLabel1.Enabled = _relationsGridControl.Enabled = _attribute.Type == DataType.Long;

            // Get Caption's MaxLength
            string tempPropName = ReflectionUtilities.GetPropertyName<Attribute, string>(attr => attr.Caption);
            // The length limit comes from the metadata of the Attribute.Caption property; when no
            // maximum is defined, GetValueOrDefault yields 0.
            tbxAttributeCaption.MaxLength = AttributeCache.GetAttribute(connection, typeof(Attribute), tempPropName).GetMaxLength().GetValueOrDefault();

            string tempDescriptionPropName = ReflectionUtilities.GetPropertyName<Attribute, string>(attr => attr.Description);
            tbxAttributeDescription.MaxLength = AttributeCache.GetAttribute(connection, typeof(Attribute), tempDescriptionPropName).GetMaxLength().GetValueOrDefault();
        }

        /// <summary>
        /// Registered in SetUpAttributeValidatorBindings, not in the designer, so it runs on every
        /// close, including after OK.
        /// </summary>
        private void EditColumnForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RemoveAttributeValidatorBindings();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Field name
        /// </summary>
        string AttributeName
        {
            get { return _attributeValidator.NameProperty; }
        }

        /// <summary>
        /// Field title
        /// </summary>
        public string AttributeCaption
        {
            // Returns the validator's caption trimmed, while a null caption stays null.
            get
            {
                string title = _attributeValidator.CaptionProperty;
                if (!string.IsNullOrEmpty(title))
                    title = title.Trim();
                return title;   
            }
            set
            {
                _attributeValidator.CaptionProperty = value;
            }
        }

        /// <summary>
        /// Field description
        /// </summary>
        public string AttributeDescription
        {
            // Unlike AttributeCaption, this value is returned untrimmed.
            get { return _attributeValidator.DescriptionProperty; }
        }

        /// <summary>
        /// Set in the constructor and otherwise only after the user confirms a unit change in
        /// butEdit_Click.
        /// </summary>
        public MeasuringUnit AttributeUnit
        {
            get
            {
                return _attributeUnit;
            }
            set
            {
                _attributeUnit = value;
            }
        }

        public long AttributeUnitID
        {
            get
            {
                // Converts the unit value to int, which is then widened to long.
                return (int)AttributeUnit;
            }
        }

        #endregion

        #region Private Methods

        #region UpdateColumnRelations

        /// <summary>
        /// Updates relations
        /// </summary>
        /// <returns>returns true if all relations was updated correctly;otherwise false</returns>
        bool UpdateColumnRelations()
        {
            // The finally block re-enables the controls on every exit, whether by success, by an
            // early return false, or by an exception.
            try
            {
                // Disable all controls
                UpdateControlsState(false);

                #region Collect relations
                //get relations which are not configured yet
                var relations = new List<RelationSetting>(_relationsGridControl.RelationSettings);
                var domain = _relationsGridControl.SelectedDomain;
                // Settings are sorted into groups. Enabled settings that already have a relation
                // and are Modified will be updated. Enabled settings without a relation will be
                // created. Disabled settings that have a relation will be removed. Every setting
                // with a relation counts as existing. For example, with A enabled, related and
                // unmodified and B disabled and related, the remove list is {B} and the existing
                // list is {A, B}.
                IEnumerable<RelationSetting> newRelations = relations.Where(x => (x.Enabled && x.Relation != null && x.Modified));
                IEnumerable<RelationSetting> existingRelationsToAdd = relations.Where(x => (x.Enabled && x.Relation == null));
                List<RelationSetting> relationsToRemove = relations.Where(x => (!x.Enabled && (x.Relation != null))).ToList();
                IEnumerable<RelationSetting> existingRelationsToRemove = relations.Where(x => (x.Relation != null));
                #endregion

                #region Check if relations could be removed.
                // When DomainRelation is selected all relations will be removed
                if (_relationsGridControl.SelectDomain && existingRelationsToRemove.Count() > 0)
                {
                    // When a domain is chosen and any relation exists, OK adds every existing
                    // relation to the removal list and Cancel aborts the whole edit.
                    TaskDialogResult result = TaskDialog.Show(this,
                                    Resources.EditColumnForm_WarnMessage_AllRelationsWillBeRemovedWhenDomainIsSelected,
                                    String.Format(Resources.EditColumnForm_Caption, _featureClass.Caption, _attribute.Name),
                                    TaskDialogButtons.Ok | TaskDialogButtons.Cancel,
                                    TaskDialogIcons.Warning);
                    if (result == TaskDialogResult.Cancel)
                        return false;
                    relationsToRemove.AddRange(existingRelationsToRemove);
                }
                else if (existingRelationsToAdd.Count() == 0 && newRelations.Count() == 0 &&
                    relationsToRemove.Count > 0 && relationsToRemove.Count == existingRelationsToRemove.Count())
                {
                    // Warns when the edit would drop every existing relation and add or change
                    // nothing. For example, with two related settings both disabled, the remove
                    // count 2 equals the existing count 2.
                    TaskDialogResult result = TaskDialog.Show(this,
                                    String.Format(Resources.EditColumnForm_WarnMessage_AllRelationsWillBeRemoved, _featureClass.Caption, _attribute.Name),
                                    String.Format(Resources.EditColumnForm_Caption, _featureClass.Caption, _attribute.Name),
                                    TaskDialogButtons.Ok | TaskDialogButtons.Cancel,
                                    TaskDialogIcons.Warning);
                    if (result == TaskDialogResult.Cancel)
                        return false;
                }

                bool okToRemove = true;
                List<String> relationsFeatureClassCouldnotRemove = new List<string>();
                
                #region find fids with non-null values, group by feature classes

                #region code equavalent to the query

                // The query reads every non-null value of this attribute's column in the feature
                // class table and collects the values as FIDs.
                QTable table = new QTable(this._featureClass);

                QField queryField = new QField(_attribute.Name);
                List<long> existingFIDs = new List<long>();
                // SELECT A from TABLE where A is not null
                foreach (Record record in new Query()
                    .Select(queryField)
                    .From(table)
                    .Where(Condition.IsNotNull(queryField))
                    .Execute(connection))
                {
                    existingFIDs.Add(record.GetInt64(0, -1));// collect all fids
                }

                // This call  segregates those fids by their feature classes
                var featureClasses = connection.FeatureClasses.GetFeatureClassesWithFIDs(existingFIDs);
               
                #endregion
           


                // A relation cannot be removed if any of the collected FIDs belongs to its target
                // feature class. The break records each blocked relation's caption once.
                foreach (RelationSetting relation in relationsToRemove)
                {
                    foreach (var fc in featureClasses.Keys)
                    {
                        if (fc.ID == relation.FeatureClass.ID)
                        {
                            okToRemove = false;
                            relationsFeatureClassCouldnotRemove.Add(relation.FeatureClassCaption);
                            break;
                        }
                    }
                }
                #endregion

                // The blocked feature class captions are joined with the current culture's list
                // separator, and false keeps the dialog open.
                if (!okToRemove)
                {
                    // there is a feature class with some data.
                    string message = String.Format(Resources.EditColumnForm_ErrorMessage_ExistingRelations, 
                        String.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, relationsFeatureClassCouldnotRemove.ToArray()));
                    TaskDialog.Show(this, message,
                        String.Format(Resources.EditColumnForm_Caption, _featureClass.Caption, _attribute.Name),
                        TaskDialogButtons.Close,
                        TaskDialogIcons.Error);

                    return false;
                }
                #endregion

                #region remove relations
                // All removals run before any relation is added, so a selected domain's old
                // relation is gone before it is added again below.
                foreach (RelationSetting rs in relationsToRemove)
                {
                    connection.Relations.Remove(rs.Relation);
                }

                #region remove domain relation
                // Any parent relation of the feature class whose parent table has the selected
                // domain's name is removed.
                if (domain != null)
                {
                    //first remove a domainrelation if exists
                    foreach (Relation r in _featureClass.ParentRelations)
                    {
                        if (r.ParentTableName.Equals(domain.Name))
                        {
                            connection.Relations.Remove(r);
                        }
                    }
                }
                #endregion
                #endregion

                #region add relations
                // When a Domain relation is selected add the selected domain relation to corresponding table.
                if ((domain != null) && (_relationsGridControl.SelectDomain))
                {
                    // A selected domain replaces the grid settings: only the domain relation is
                    // added, and new or modified grid relations are ignored.
                    connection.Relations.Add(_featureClass.Name, _attribute.Name, domain.Name, "N");
                }
                else
                {
                    //add not-configured relations
                    foreach (RelationSetting setting in existingRelationsToAdd)
                    {
                        // Links this attribute to the target feature class's primary key, using
                        // the setting's relation type and the values of its split and merge modes.
                        connection.Relations.Add(_featureClass.Name, _attribute.Name, setting.FeatureClass.Name,
                            setting.FeatureClass.Attributes.PrimaryKey.Name,
                            setting.RelationType, setting.RelationSplitMode.Value, setting.RelationMergeMode.Value);

                    }

                    //relation is configured but was modified by the user; we have to update it manually
                    foreach (RelationSetting setting in newRelations)
                    {
                        // An already existing relation that the user changed is updated in place
                        // rather than removed and added again.
                        setting.UpdateRelation();
                    }
                }
                #endregion
            }
            finally
            {
                UpdateControlsState(true);
            }
            
            // Reached only when no warning was cancelled and no removal was blocked.
            return true;
        }
        #endregion

        /// <summary>
        /// Update control states
        /// </summary>
        /// <param name="enable">Enable</param>
        void UpdateControlsState(bool enable)
        {
            // Covers every input and button, including Close, so the dialog cannot be closed or
            // edited while the database changes run.
            btnEdit.Enabled = enable;
            btnClose.Enabled = enable;
            buttonHelp.Enabled = enable;
            tbxAttributeCaption.Enabled = enable;
            tbxAttributeDescription.Enabled = enable;
            _relationsGridControl.Enabled = enable;
            UnitSettingsControl.Enabled = enable;
        }

        #region data-binding
        /// <summary>
        /// Set-up bindings between controls and the <see cref="_attributeValidator"/> property.
        /// </summary>
        void SetUpAttributeValidatorBindings()
        {
            // OnPropertyChanged pushes each keystroke into the validator, so its IsValid state is
            // up to date when Edit is pressed.
            tbxAttributeCaption.DataBindings.Add(new Binding("Text", _attributeValidator, "CaptionProperty", false, DataSourceUpdateMode.OnPropertyChanged));
            tbxAttributeDescription.DataBindings.Add(new Binding("Text", _attributeValidator, "DescriptionProperty", false, DataSourceUpdateMode.OnPropertyChanged));

            // This is to enable checking validation when the user clicks the Edit button WITHOUT leaving the text-boxes first.
            errorProvider1.DataSource = _attributeValidator;

            // When closing the form (typically by pressing Cancel) need to clear all bindings before closing to ensure proper format exceptions.
            Closing += new System.ComponentModel.CancelEventHandler(EditColumnForm_Closing);
        }

        /// <summary>
        /// Removes controls' databindings to the <see cref="_attributeValidator"/> property.
        /// </summary>
        void RemoveAttributeValidatorBindings()
        {
            // Called from the Closing handler, so both bindings are gone before the form closes.
            tbxAttributeCaption.DataBindings.Clear();
            tbxAttributeDescription.DataBindings.Clear();
        }

        #endregion

        #endregion
    }
}
