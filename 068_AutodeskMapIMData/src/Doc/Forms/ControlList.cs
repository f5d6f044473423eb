/*
 * Holds the controls of one dialog, stored as rows of TB_GN_CONTROL and limited to that dialog by
 * its DIALOG_ID. The base list is given a factory that turns each loaded row into a typed Control
 * subclass chosen from the CLASSNAME column. New controls go through AddControl, which normalises
 * the name or takes it from the column name, skips duplicates, supplies default size and position,
 * snaps the top to a 28-unit grid and fills an empty caption before calling the base Add. Primary
 * keys for new rows come from a database sequence over the dialog's connection, and AutoLeftAlign
 * moves every control to one shared left edge.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// A readonly collection to contains all Controls.
    /// </summary>
    public class ControlList : MetaDataList<Control>
    {
        #region Static Stuff

        /// <summary>
        /// The table that the Table property binds to.
        /// </summary>
        public const string TABLE_NAME = "TB_GN_CONTROL";

        /// <summary>
        /// The sequence that GetPrimaryKeyValue draws new IDs from.
        /// </summary>
        public const string TB_GN_CONTROL_SEQUENCE_NAME = "TB_GN_CONTROL_S1";

        #endregion

        /// <summary>
        /// The owning dialog; it supplies the connection, the ID used in the filter condition, and
        /// the argument passed to every control constructor in CreateEntry.
        /// </summary>
        private readonly Dialog dialog;

        /// <summary>
        /// Built lazily by the Table property and reused afterwards.
        /// </summary>
        private DBTable table;

        #region Constructors
        /// <param name="dialog"></param>
        internal ControlList(Dialog dialog)
            : base((info, row, indexes) => CreateEntry(dialog, info, row, indexes))
        {
            // Rejected up front because Connection and GetFilterCondition dereference the dialog.
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog;
        }
        #endregion

        #region Overrides

        protected override Table Table
        {
            get
            {
                // Created on first access only, so every later call returns the same DBTable
                // instance.
                if (table == null)
                {
                    table = new DBTable((TBConnection)Connection, TABLE_NAME);
                    return table;
                }
                return table;
            }
        }

        /// <param name="entry"></param>
        protected override object GetPrimaryKeyValue(Control entry)
        {
            // The entry itself is ignored; each call takes the next value from the sequence, so
            // calling it twice uses up two IDs.
            return Connection.GetNextID(TB_GN_CONTROL_SEQUENCE_NAME);
        }

        /// <param name="dialog"></param>
        /// <param name="info"></param>
        /// <param name="row"></param>
        /// <param name="indexes"></param>
        protected static Control CreateEntry(Dialog dialog, MetaDataInformation info, object[] row, int[] indexes)
        {
            Control control;
            // The CLASSNAME field index is mapped to its position in the loaded row; -1 if it was
            // not loaded.
            int classNameIndex = Array.IndexOf(indexes, info.IndexOf("CLASSNAME"));
            // A missing CLASSNAME or one that is not a string, such as a database null, maps to
            // Unknown and produces a plain Control instead of failing.
            var type = classNameIndex >= 0 && row[classNameIndex] is string ? Control.GetControlClassNameType((string)row[classNameIndex]) : ControlClassNameType.Unknown;
            // Each known class-name type builds its matching subclass with the dialog; Unknown
            // builds a plain Control, and any other enum value reaches the default branch and
            // throws NotImplementedException.
            switch (type)
            {
            case ControlClassNameType.SqlTextBox:
                control = new SqlTextBoxControl(dialog);
                break;
            case ControlClassNameType.Reference:
                control = new ReferenceControl(dialog);
                break;
            case ControlClassNameType.TextBox:
                control = new TextBoxControl(dialog);
                break;
            case ControlClassNameType.CheckBox:
                control = new CheckBoxControl(dialog);
                break;
            case ControlClassNameType.Geometry:
                control = new GeometryControl(dialog);
                break;
            case ControlClassNameType.HighlightButton:
               control = new HighlightButtonControl(dialog);
                break;
            case ControlClassNameType.ComboBox:
                control = new ComboBoxControl(dialog);
               break;
            case ControlClassNameType.ApiControl:
                control = new ApiControl(dialog);
               break;
            case ControlClassNameType.SqlLabel:
                control = new SqlLabelControl(dialog);
                break;
            case ControlClassNameType.FidReference:
                control = new FidReferenceControl(dialog);
                break;
            case ControlClassNameType.ModelBox:
                control = new ModelBoxControl(dialog);
                break;
            case ControlClassNameType.StaticPicture:
                control = new StaticPictureControl(dialog);
                break;
            case ControlClassNameType.ColorBox:
                control = new ColorBoxControl(dialog);
                break;
            case ControlClassNameType.ComplexReference:
                control = new ComplexReferenceControl(dialog);
                break;
            case ControlClassNameType.DocumentManager:
                control = new DocumentManagerControl(dialog);
                break;
            case ControlClassNameType.FidButton:
                control = new FidButtonControl(dialog);
                break;
            case ControlClassNameType.Formula:
                control = new FormulaControl(dialog);
                break;
            case ControlClassNameType.Label:
                control = new LabelControl(dialog);
                break;
            case ControlClassNameType.Line:
                control = new LineControl(dialog);
                break;
            case ControlClassNameType.MasterBox:
                control = new MasterBoxControl(dialog);
                break;
            case ControlClassNameType.MultiReference:
                control = new MultiReferenceControl(dialog);
                break;
            case ControlClassNameType.PictureBox:
                control = new PictureBoxControl(dialog);
                break;
            case ControlClassNameType.PictureComboBox:
                control = new PictureComboBoxControl(dialog);
                break;
            case ControlClassNameType.ScriptButton:
                control = new ScriptButtonControl(dialog);
                break;
            case ControlClassNameType.UserControl:
                control = new UserControl(dialog);
                break;
            case ControlClassNameType.Unknown:
                control = new Control(dialog);
                break;

            default:
                throw new NotImplementedException();
            }

            // MakeNotLoaded is called with the metadata before the row values are copied in, and
            // only the columns that are present in the row are loaded afterwards.
            control.MakeNotLoaded(info);
            // indexes[i] is the metadata field index of row[i], so both arrays must line up
            // position by position; the loop length comes from row.
            for (int i = 0; i < row.Length; i++)
                control.LoadNonLazyValue(indexes[i], row[i]);

            return control;
        }

        /// <param name="table"></param>
        /// <param name="joinTables"></param>
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // Keeps only the controls whose DIALOG_ID equals the owning dialog's ID.
            QField field = new QField(table, "DIALOG_ID");
            return field == dialog.ID;
        }

        #endregion

        #region Indexer & TypedCollection
        public Control this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <param name="ID"></param>
        public Control this[long ID]
        {
            get
            {
                Control result;
                if (TryGetWithIndex("ID", ID, out result))
                    return result;
                return null;
            }
        }

        /// <param name="Name"></param>
        public Control this[string Name]
        {
            // AddControl stores names trimmed, upper-cased and without spaces, so a lookup written
            // in that form matches the names it added; it returns null when nothing matches.
            get
            {
                Control result;
                if (TryGetWithIndex("NAME", Name, out result))
                    return result;
                return null;
            }
        }
        #endregion

        #region Add
        internal TBConnection Connection
        {
            get
            {
                // Read from the dialog on every access rather than cached.
                return dialog.Connection;
            }
        }

        /// <summary>
        /// Adds the specified <see cref="Control"/> to the list including the corresponding values to the database.
        /// </summary>
        /// <param name="control">The control.</param>
        internal void AddControl(Control control)
        {
            // Normalises the name, for example " my field " becomes "MYFIELD"; spaces inside the
            // name are removed only after the trim.
            control.Name = control.Name.Trim().ToUpper();
            control.Name = control.Name.Replace(" ", "");

            // A control without database support must have a unique name starting with "$"; an
            // empty name, a name without "$", or a "$" name already in use is replaced by a
            // generated name such as "$LABEL1".
            if (control.supportsDatabase == false)
            {
                if (control.Name == "")
                    control.Name = CreateName(control);
                else if (!control.Name.StartsWith("$", StringComparison.Ordinal))
                    control.Name = CreateName(control);
                else if (this[control.Name] != null)
                    control.Name = CreateName(control);
            }
            else
            {
                // A database-bound control is named after its column, so the column name is
                // normalised first.
                control.ColumnName = control.ColumnName.Trim().ToUpper();

                // The FID, ID, LENGTH and AREA columns get locked, and their reference option is
                // turned off, wherever the control type supports those settings.
                if (control.ColumnName == "FID" || control.ColumnName == "ID" || control.ColumnName == "LENGTH" ||
                    control.ColumnName == "AREA")
                {
                    if (control.supportsLocking)
                        control.IsLocked = true;

                    if (control.supportsReference)
                        control.AllowReference = false;
                }


                // A bound control without a column is dropped silently and never added.
                if (control.ColumnName == "")
                    return;

                // The control is not added if another control already has this name or already
                // uses this column.
                control.Name = control.ColumnName;
                if (this[control.Name] != null)
                    return;
                if (ContainsColumn(control.Name))
                    return;
            }

            // This final duplicate check also covers a caller-supplied "$" name on the unbound
            // path.
            if (this[control.Name] != null)
                return;

            // All-zero geometry counts as unset: the control gets left 160, height 22 and width
            // 200, and its top is 2 below the lowest bottom edge found by GetMaxTop, or 5 when
            // that edge is 0.
            if (control.Left == 0 && control.Top == 0 && control.Height == 0 && control.Width == 0)
            {
                control.Left = 160;
                control.Height = 22;
                control.Width = 200;
                control.Top = GetMaxTop();
                if (control.Top == 0)
                    control.Top = 5;
                else
                    control.Top = control.Top + 2;
            }

            // Snaps the top to 5 + 28k. For a top of 69: (64/28)≈2.29 rounds to 2, giving 61.
            // Math.Round rounds halves to even, so a top of 47 (1.5) becomes 61 and a top of 19
            // (0.5) becomes 5; a null top counts as 0 and becomes 5.
            long quot = (long)Math.Round((control.Top.GetValueOrDefault() - 5) / 28.0);
            control.Top = quot * 28L + 5;

            // An empty caption is built from the name without "$": "$STREET" becomes "Street:" and
            // "X" becomes "X:".
            if (control.supportsCaption && String.IsNullOrEmpty(control.Caption))
            {
                var name = control.Name;
                name = name.Replace("$", "");
                if (name.Length == 1)
                {
                    name = name.Substring(0, 1).ToUpper() + ":";
                }
                else
                {
                    name = name.Substring(0, 1).ToUpper() + name.Substring(1).ToLower() + ":";
                }
                control.Caption = name;
            }

            Add(control);
        }

        /// <summary>
        /// Tries suffixes 1, 2, 3… after "$" plus the upper-cased class name until the name indexer
        /// finds no control with it, for example "$TEXTBOX1", then "$TEXTBOX2".
        /// </summary>
        private string CreateName(Control control)
        {
            int i = 0;
            string name;
            do
            {
                i++;
                name = "$" + control.ClassName.ToUpper() + i.ToString();

            }
            while (this[name] != null);
            return name;

        }

        /// <summary>
        /// Compares with String.Equals, which is case-sensitive; AddControl passes the upper-cased
        /// column name.
        /// </summary>
        private bool ContainsColumn(string columnName)
        {
            foreach (Control control in this)
            {
                if (control.ColumnName.Equals(columnName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the largest Top + Height among controls on tab 0 or 1, counting null values as
        /// 0, and returns 0 for an empty list.
        /// </summary>
        private long GetMaxTop()
        {
            long currentTop = 0;
            foreach (Control control in this)
            {
                if (control.TabId == 0 || control.TabId == 1)
                {
                    long maxTop = control.Top.GetValueOrDefault() + control.Height.GetValueOrDefault();
                    if (currentTop < maxTop) currentTop = maxTop;
                }

            }
            return currentTop;
        }

		/// <summary>
        /// Function that left aligns all controls meaning that the caption and the control are located side by side
        /// and are left alinged towards the control(and not the caption of the control above it).
        /// </summary>
        internal void AutoLeftAlign()
        {
            // 160 is the minimum left edge; it matches the default Left given in AddControl.
            int max = 160;

            // A 1×1 bitmap exists only to provide a Graphics object for measuring text.
            System.Drawing.Bitmap map = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(map);
            // Captions are measured in 8.25-point Microsoft Sans Serif.
            System.Drawing.Font f = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Point);

            foreach (Control control in this)
            {
                // The width is truncated to an int, and the widest caption sets the shared left
                // edge once it goes past 160.
                int width = (int)g.MeasureString(control.Caption, f).Width;
                if (width > max)
                    max = width;
            }

            // Every control, including those on other tabs, gets the same Left, and Update is
            // called on each one in turn.
            foreach (Control control in this)
            {
                control.Left = max;
                control.Update();
            }

        }
        #endregion

    }

}
