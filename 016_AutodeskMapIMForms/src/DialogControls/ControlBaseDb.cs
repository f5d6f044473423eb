/*
 * Base for dialog controls bound to one database column. It turns on every support feature and
 * describes the column's type for the designer. When a grid header is clicked, it sorts the
 * dialog's record by the column and requeries. Before a record is updated or inserted, it writes
 * the typed text back as a database value. Printing uses the grid display value, and
 * AddDatabaseEntry registers a matching control in the dialog's forms document and adopts its ID.
 */
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data.DataValidation;
using System.Globalization;
using Autodesk.Map.IM.Forms.DialogControls;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    public class ControlBaseDb : Control
    {
        #region Construction

        public ControlBaseDb()
            : base()
        {
            this.mIsUnique = false;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Persisted under the name IsUnique. It only stores the flag in mIsUnique, which the
        /// constructor sets to false.
        /// </summary>
        [Autodesk.Map.IM.Data.Tools.DbSerializable("IsUnique"), Description("DescriptionIsUnique"), Category("Specific"), AttributeValidationRule("TB_GN_CONTROL", "ISUNIQUE")]
        public bool ClientSideUniqueCheck
        {
            get
            {
                return this.mIsUnique;
            }
            set
            {
                this.mIsUnique = value;
            }
        }

        private bool mIsUnique;

        /// <summary>
        /// Starts true and is toggled before each use, so the first header click sorts ascending,
        /// the second descending, and so on.
        /// </summary>
        private bool mGridHeaderClickedReverseOrder = true;
        #endregion

        #region Methods
        protected override void OnTBInit(System.EventArgs e)
        {
            base.OnTBInit(e);
        }

        protected override void OnTBInitSupport(System.EventArgs e)
        {
            //By setting all support true for the classes in this inheritance chain, specific support 
            //can be provided by setting these values to false/true in the child class.
            base.OnTBInitSupport(e);
            this.EnableFilterSupport = true;
            this.EnableEditSupport = true;
            this.EnableGridSupport = true;
            this.EnableWebSupport = true;
            this.EnableDatabaseSupport = true;
            this.EnableCaptionSupport = true;
            this.EnableReferenceSupport = true;
            this.EnableExcelExportSupport = true;
            this.EnableValidationSupport = true;
            this.EnableHelpSupport = true;
            this.EnableObligationSupport = true;
            this.EnablePrintingSupport = true;
            this.EnableLockingSupport = true;
        }
        /// <summary>
        /// Builds a type label from ColumnDefinition. For example, Char of length 50 gives
        /// Char(50), Number with precision 10 and scale 2 gives Number(10,2), and scale 0 gives
        /// Number(10). Other types get no suffix.
        /// </summary>
        [Designable, Category("Database")]
        public string ColumnDesc
        {
            get
            {
                string s = "";

                s = Convert.ToString(this.ColumnDefinition.Type);

                switch (this.ColumnDefinition.Type)
                {
                    case Autodesk.Map.IM.Data.DataType.Char:
                    case Autodesk.Map.IM.Data.DataType.Raw:
                    case Autodesk.Map.IM.Data.DataType.Clob:
                    case Autodesk.Map.IM.Data.DataType.Blob:
                    case Autodesk.Map.IM.Data.DataType.NChar:
                    case Autodesk.Map.IM.Data.DataType.NClob:
                        s = s + "(" + this.ColumnDefinition.Length + ")";
                        break;
                    case Autodesk.Map.IM.Data.DataType.Number:
                        {
                            if (this.ColumnDefinition.Scale == 0)
                            {
                                s = s + "(" + this.ColumnDefinition.Precision +  ")";
                            }
                            else
                            {
                                s = s + "(" + this.ColumnDefinition.Precision + "," + this.ColumnDefinition.Scale + ")";
                            }
                            break;
                        }
                }

                // The default is concatenated with an empty string, so a null default becomes
                // empty and is skipped. A default of 0 turns Number(10) into Number(10) default 0.
                if (Operators.ConditionalCompareObjectGreater(Operators.ConcatenateObject(this.ColumnDefinition.Default, ""), "", false))
                {
                    s = Conversions.ToString(Operators.ConcatenateObject(s + " default ", this.ColumnDefinition.Default));
                }
                return s;
            }
        }
        protected override void OnTBGridHeaderClicked(System.EventArgs e)
        {
            base.OnTBGridHeaderClicked(e);
            // The GEOM column is never used for sorting, so clicking its header does nothing
            // beyond the base handling.
            if (ColumnName.CompareTo("GEOM") != 0)
            {
                this.mGridHeaderClickedReverseOrder = !this.mGridHeaderClickedReverseOrder;
                if ((this.mGridHeaderClickedReverseOrder))
                {
                    this.Dialog.Record.OrderBy = this.ColumnName + " DESC";
                }
                else
                {
                    this.Dialog.Record.OrderBy = this.ColumnName;
                }

                // Combo boxes pass their detail table, column and display fields to the record.
                // This lets the requery order by the combo box's display value when
                // CanOrderByDisplayValue is true.
                bool lIsComboBox = ClassName.Equals("ComboBox", StringComparison.CurrentCultureIgnoreCase);
                if (lIsComboBox)
                {
                    var cBox = ((ComboBox)this);
                    this.Dialog.Record.IsOrderByComboboxDisplayValue = lIsComboBox && cBox.CanOrderByDisplayValue;
                    this.Dialog.Record.ComboboxDetailTable = cBox.DetailTableSql;
                    this.Dialog.Record.ComboboxColumnName = cBox.ColumnName;
                    this.Dialog.Record.ComboboxDisplayValue = cBox.DetailList;
                    this.Dialog.Record.ComboboxDisplayID = cBox.DetailFieldName;
                }

                // Requery applies the new OrderBy and combo settings to the dialog's record.
                this.Dialog.Requery();
            }
        }

        protected override void OnTBPrinting(PrintingEventArgs e)
        {
            base.OnTBPrinting(e);
            // Printed output shows the grid's display value, not the raw Value.
            e.Value = GridValue;
        }

        /// <summary>
        /// Applies the entered text to the column value before the record is updated.
        /// </summary>
        /// <param name="e">An <see cref="RecordModifyCancelEventArgs"/> that contains the cancellation status.</param>
        protected override void OnTBRecordUpdating(RecordModifyCancelEventArgs e)
        {
            base.OnTBRecordUpdating(e);
            // Called after the base handler on both update and insert, so the column value
            // reflects the text the user typed.
            ApplyTextToAttribute();
        }

        protected override void OnTBRecordInserting(RecordModifyCancelEventArgs e)
        {
            base.OnTBRecordInserting(e);
            ApplyTextToAttribute();
        }

        private void ApplyTextToAttribute()
        {
            // Only edited controls write back; an untouched control leaves DBValue as loaded.
            if (this.ValueChanged)
            {
                var upperValue = this.Value.Trim().ToUpper();
                // Blank or whitespace-only text becomes a database null for every column type.
                if (upperValue.CompareTo("") == 0)
                {
                    this.DBValue = null;
                }
                else
                {
                    switch (this.ColumnDefinition.Type)
                    {
                        case Autodesk.Map.IM.Data.DataType.Char:
                        case Autodesk.Map.IM.Data.DataType.Raw:
                        case Autodesk.Map.IM.Data.DataType.Clob:
                        case Autodesk.Map.IM.Data.DataType.Blob:
                        case Autodesk.Map.IM.Data.DataType.NChar:
                        case Autodesk.Map.IM.Data.DataType.NClob:
                            // Text and binary types store the original Value, not the trimmed
                            // uppercase copy used for the tests above.
                            this.DBValue = this.Value;
                            break;
                        case Autodesk.Map.IM.Data.DataType.Date:
                        case Autodesk.Map.IM.Data.DataType.DateTime:
                            object dateValue;
                            // The text is converted to DateTime with no explicit culture. When the
                            // conversion returns null, DBValue is left unchanged.
                            if (!((dateValue = this.ValueConverter.ConvertBack(this.Value, typeof(DateTime), (object)null, (CultureInfo)null)) == null))
                                this.DBValue = dateValue;
                            else
                                break;
                            break;
                        default:
                            // Because upperValue is trimmed and uppercased, typing "null", " Null " or
                            // "is null" stores null instead of a number.
                            if (upperValue.CompareTo("NULL") != 0 && upperValue.CompareTo("IS NULL") != 0)
                            {
                                // Any other type, such as Number, stores the control's numeric
                                // interpretation of the text.
                                this.DBValue = this.ValueNumeric;
                                break;
                            }
                            this.DBValue = null;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the matching ControlBaseDbControl in the dialog's forms document, reached
        /// through a dynamic reference. It gives the control a fresh GUID name, adds it to the
        /// dialog, keeps it in mDataDocFormsControl and copies its ID.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            dynamic dialog = this.Dialog.DataDocFormsDialog;

            var lControl = new Autodesk.Map.IM.Data.Doc.Forms.ControlBaseDbControl(dialog);

            //Create the name using a Guid
            lControl.Name = System.Guid.NewGuid().ToString();

            //Add a new page
            dialog.Controls.Add(lControl);

            this.mDataDocFormsControl = lControl;

            //Update the Id
            this.Id = lControl.ID;
        }

        #endregion
    }
}
