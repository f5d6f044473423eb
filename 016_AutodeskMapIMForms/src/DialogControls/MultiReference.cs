/*
 * Provides a dialog control with two buttons that open other dialogs based on the comma-separated
 * relations in DetailRelations, where each entry is split at "->" and then "." into a source
 * control name, a target table and a target column. The jump-to button opens each target table
 * filtered by the current values of the source controls, and the projection button opens each
 * target table filtered by this dialog's own filter. On the desktop the constructor builds
 * WinForms buttons whose Click handlers start these actions. For the web, OnTBRender emits HTML
 * buttons that fire the Guid of a WebEvent, whose Execute handler starts the same action. The
 * property setters attach each handler to whatever button or event is stored, and Desktop hands
 * the two buttons out through a cached wrapper.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// A control with buttons that jump to related records in other tables.
    /// </summary>
    [DialogControl("REF", 24)]
    public sealed class MultiReference : Control
    {
        /// <summary>
        /// Backing field for mButtonJumpTo; assign through the property so the Click handler moves
        /// with the button.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("mButtonJumpTo")]
        private System.Windows.Forms.Button _mButtonJumpTo;

        [System.Runtime.CompilerServices.AccessedThroughProperty("mButtonProjection")]
        private System.Windows.Forms.Button _mButtonProjection;

        /// <summary>
        /// Comma-separated "control-&gt;table.column" entries read by JumpTo and ProjectionJump;
        /// the constructor sets it to empty, which disables both actions.
        /// </summary>
        private string mDetailRelations;
        /// <summary>
        /// Show flags for the two buttons; both start true, and OnTBInit and OnTBRender read them
        /// through their properties.
        /// </summary>
        private bool mProjectionButton;
        private bool mReferenceButton;

        [System.Runtime.CompilerServices.AccessedThroughProperty("WebJumpTo")]
        private Events.WebEvent _WebJumpTo;

        [System.Runtime.CompilerServices.AccessedThroughProperty("WebProjection")]
        private Events.WebEvent _WebProjection;

        private Desktop.MultiReference mDesktop;

        internal System.Windows.Forms.Button mButtonJumpTo
        {
            get => _mButtonJumpTo;

            // Synchronized, so concurrent assignments cannot leave the handler attached to two
            // buttons or to none.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The handler is removed from the old button before the new one is stored, so
                // replacing the button never makes ButtonJumpTo_Click fire twice.
                EventHandler handler = ButtonJumpTo_Click;
                System.Windows.Forms.Button mButtonJumpTo = _mButtonJumpTo;
                if (mButtonJumpTo != null)
                {
                    mButtonJumpTo.Click -= handler;
                }

                this._mButtonJumpTo = value;
                mButtonJumpTo = _mButtonJumpTo;
                if (mButtonJumpTo != null)
                {
                    mButtonJumpTo.Click += handler;
                }
            }
        }

        internal System.Windows.Forms.Button mButtonProjection
        {
            get => _mButtonProjection;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Same swap as mButtonJumpTo: unhook ButtonProjection_Click from the old button,
                // then hook it to the new one, skipping null on either side.
                EventHandler handler = ButtonProjection_Click;
                System.Windows.Forms.Button mButtonProjection = _mButtonProjection;
                if (mButtonProjection != null)
                {
                    mButtonProjection.Click -= handler;
                }

                this._mButtonProjection = value;
                mButtonProjection = _mButtonProjection;
                if (mButtonProjection != null)
                {
                    mButtonProjection.Click += handler;
                }
            }
        }

        public MultiReference()
        {
            mDetailRelations = "";
            mProjectionButton = true;
            mReferenceButton = true;
            // The web events are created on every platform, because OnTBRender reads their Guid
            // values. Assigning them through the properties attaches the Execute handlers.
            WebJumpTo = new Events.WebEvent();
            WebProjection = new Events.WebEvent();
            // The WinForms buttons exist only on the desktop, so every other member that touches
            // them checks IsDesktop first.
            if (IsDesktop)
            {
                mButtonJumpTo = new System.Windows.Forms.Button();
                mButtonProjection = new System.Windows.Forms.Button();
                // With the jump button on Fill and the projection button on Right, the projection
                // button keeps a 16-pixel strip at the right edge and the jump button takes the
                // rest.
                mButtonJumpTo.Dock = DockStyle.Fill;
                mButtonJumpTo.Location = new System.Drawing.Point(0, 0);
                mButtonJumpTo.Name = "ButtonJumpTo";
                mButtonJumpTo.Size = new System.Drawing.Size(144, 40);
                mButtonJumpTo.TabIndex = 2;
                mButtonJumpTo.Text = "...";
                mButtonProjection.Dock = DockStyle.Right;
                mButtonProjection.Location = new System.Drawing.Point(144, 0);
                mButtonProjection.Name = "ButtonProjection";
                mButtonProjection.Size = new System.Drawing.Size(16, 40);
                mButtonProjection.TabIndex = 3;
                mButtonProjection.Text = ">";
                Controls.Add(mButtonJumpTo);
                Controls.Add(mButtonProjection);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Only desktop instances created the buttons; on other platforms the fields stay null
            // and are not disposed.
            if (IsDesktop)
            {
                mButtonJumpTo.Dispose();
                mButtonProjection.Dispose();
            }
        }

        [DbSerializable]
        [Description("DescriptionReferenceButtonMultiRef")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "REFERENCEBUTTON")]
        public bool ReferenceButton
        {
            get
            {
                bool result = mReferenceButton;
                return result;
            }
            set
            {
                mReferenceButton = value;
            }
        }

        [DbSerializable]
        [Description("DescriptionProjectionButtonMultiRef")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "PROJECTIONBUTTON")]
        public bool ProjectionButton
        {
            get
            {
                bool result = mProjectionButton;
                return result;
            }
            set
            {
                mProjectionButton = value;
            }
        }

        /// <summary>
        /// Stored in the database under the name "Sql". It is read-only in the property grid and
        /// can be changed only through MultiReferenceEditor.
        /// </summary>
        [DbSerializable("Sql")]
        [Description("DescriptionDetailRelations")]
        [Category("Specific")]
        [ReadOnly(true)]
        [Editor(typeof(MultiReferenceEditor), typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "SQL")]
        public string DetailRelations
        {
            get
            {
                string result = mDetailRelations;
                return result;
            }
            set
            {
                mDetailRelations = value;
            }
        }

        [Browsable(false)]
        public string ToolTipText
        {
            get
            {
                string toolTipText = base.ToolTipText;
                return toolTipText;
            }
            set
            {
                base.ToolTipText = value;
            }
        }

        [Browsable(false)]
        public string NextControl
        {
            get
            {
                string nextControl = base.NextControl;
                return nextControl;
            }
            set
            {
                base.NextControl = value;
            }
        }

        [Browsable(false)]
        public string GroupLocked
        {
            get
            {
                string groupLocked = base.GroupLocked;
                return groupLocked;
            }
            set
            {
                base.GroupLocked = value;
            }
        }

        /// <summary>
        /// Web counterpart of the jump button; its setter moves WebJumpTo_Execute from the old
        /// event to the new one, like the button setters.
        /// </summary>
        private Events.WebEvent WebJumpTo
        {
            get => _WebJumpTo;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                Events.WebEventHandler handler = WebJumpTo_Execute;
                Events.WebEvent webJumpTo = _WebJumpTo;
                if (webJumpTo != null)
                {
                    webJumpTo.Execute -= handler;
                }

                this._WebJumpTo = value;
                webJumpTo = _WebJumpTo;
                if (webJumpTo != null)
                {
                    webJumpTo.Execute += handler;
                }
            }
        }

        private Events.WebEvent WebProjection
        {
            get => _WebProjection;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                Events.WebEventHandler handler = WebProjection_Execute;
                Events.WebEvent webProjection = _WebProjection;
                if (webProjection != null)
                {
                    webProjection.Execute -= handler;
                }

                this._WebProjection = value;
                webProjection = _WebProjection;
                if (webProjection != null)
                {
                    webProjection.Execute += handler;
                }
            }
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            // Turns on caption, grid and web rendering support for this control type.
            EnableCaptionSupport = true;
            EnableGridSupport = true;
            EnableWebSupport = true;
        }

        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            // At design time a disabled "..." button fills the placeholder, so the control looks
            // like its runtime form but cannot be clicked.
            var button = new System.Windows.Forms.Button();
            DesignTimeControl.BorderStyle = BorderStyle.None;
            DesignTimeControl.Controls.Add(button);
            button.Dock = DockStyle.Fill;
            button.BackColor = System.Drawing.SystemColors.Control;
            button.Text = "...";
            button.Enabled = false;
        }

        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            if (IsDesktop)
            {
                // The visibility comes from the stored flags. When the jump button is hidden, the
                // projection button fills the whole control; otherwise it is docked right at a
                // width of 16 scaled for high DPI.
                mButtonJumpTo.Visible = ReferenceButton;
                mButtonProjection.Visible = ProjectionButton;
                if (!ReferenceButton)
                {
                    mButtonProjection.Dock = DockStyle.Fill;
                }
                else
                {
                    mButtonProjection.Dock = DockStyle.Right;
                    mButtonProjection.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
                }
            }
        }

        private void WebJumpTo_Execute(object sender, WebEventArgs e)
        {
            JumpTo();
        }

        private void ButtonJumpTo_Click(object sender, EventArgs e)
        {
            JumpTo();
        }

        /// <summary>
        /// Opens one dialog per target table named in DetailRelations. It does nothing when the
        /// control is invalid or the relations are empty.
        /// </summary>
        private void JumpTo()
        {
            if (!IsValid || Operators.CompareString(DetailRelations, "", TextCompare: false) == 0)
            {
                return;
            }

            var toColumn = "";
            var toTable = "";
            var sqlValue = "";
            // htSql maps each target table to its WHERE clause. htRelationSets maps each target
            // table to a table of target column to source control name, which is used later to
            // fill the opened dialog.
            var htSql = new Hashtable();
            var htRelationSets = new Hashtable();
            string[] relations = Strings.Split(DetailRelations, ",");
            foreach (var relation in relations)
            {
                var left = relation;
                // Example: "ID->ORDERS.CUSTOMER_ID" leaves left as "ID", toTable as "ORDERS" and
                // toColumn as "CUSTOMER_ID".
                Forms.Tools.StrSplit(ref left, ref toTable, "->");
                Forms.Tools.StrSplit(ref toTable, ref toColumn, ".");
                sqlValue = Dialog.Controls.Item(left).Value;
                // Text, multichoice, date, time and coordinate values are escaped and wrapped in
                // single quotes; all other types go into the SQL unquoted.
                switch (Dialog.Controls.Item(left).ColumnDefinition.Type)
                {
                    case DataType.Clob:
                    case DataType.Char:
                    case DataType.MULTICHOICE:
                    case DataType.Date:
                    case DataType.Time:
                    case DataType.COORDREF:
                        sqlValue = "'" + Forms.Tools.ToSQLValue(sqlValue) + "'";
                        break;
                }

                // Only an unquoted value can be empty here, because a quoted one is at least "''".
                // An empty numeric source value ends the whole jump before any dialog opens.
                if (Operators.CompareString(sqlValue, "", TextCompare: false) == 0)
                {
                    return;
                }

                // Relations that share a target table are joined with OR. For example, two
                // relations into ORDERS whose sources hold 42 and 7 give "CUSTOMER_ID=42 OR
                // SUPPLIER_ID=7". Hashtable.Add throws if the same column appears twice for one
                // table.
                if (htSql.ContainsKey(toTable))
                {
                    htSql[toTable] = Operators.AddObject(htSql[toTable], " OR " + toColumn + "=" + sqlValue);
                    Hashtable relationSet = (Hashtable)htRelationSets[toTable];
                    relationSet.Add(toColumn, left);
                }
                else
                {
                    htSql.Add(toTable, toColumn + "=" + sqlValue);
                    var hashtable = new Hashtable();
                    hashtable.Add(toColumn, left);
                    htRelationSets.Add(toTable, hashtable);
                }
            }

            foreach (DictionaryEntry entry in htSql)
            {
                // The DictionaryEntry is a copy, so the values written back after the late-bound
                // call change only this local copy and not htSql.
                var ht = entry;
                var countSql = "select count(*) from " + ht.Key + " where " + ht.Value;
                try
                {
                    // A dialog opens only when the WHERE clause matches at least one row in the
                    // target table.
                    if (Dialog.Document.ConnectionTools.LngValue(countSql) > 0L)
                    {
                        object[] args = { ht.Key, ht.Value };
                        bool[] copyBack = { true, true };
                        // OpenDialog is called late-bound with the table name and WHERE clause,
                        // and both arguments are copied back into the local entry.
                        NewLateBinding.LateCall(Dialog.Document, null, "OpenDialog", args, null, null, copyBack, true);
                        if (copyBack[0])
                        {
                            ht.Key = args[0];
                        }

                        if (copyBack[1])
                        {
                            ht.Value = args[1];
                        }

                        // The opened dialog is looked up by table name. If none is found, this
                        // table is skipped and the remaining tables are still processed.
                        var jumpDialog = Dialog.Document.Dialogs.Item(Conversions.ToString(ht.Key));
                        if (jumpDialog == null)
                        {
                            continue;
                        }

                        var relationEnumerator = ((IEnumerable)htRelationSets[ht.Key]).GetEnumerator();
                        while (relationEnumerator.MoveNext())
                        {
                            DictionaryEntry dictionaryEntry = (DictionaryEntry)relationEnumerator.Current;
                            // For each relation into this table, the target dialog's control named
                            // after the target column, if present, gets the current value of the
                            // source control as its ValueReference.
                            if (jumpDialog.Controls.Contains(Conversions.ToString(dictionaryEntry.Key)))
                            {
                                jumpDialog.Controls.Item(Conversions.ToString(dictionaryEntry.Key)).ValueReference = Dialog.Controls.Item(Conversions.ToString(dictionaryEntry.Value)).Value;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure for one table is recorded and cleared at once, so the loop
                    // continues with the next table and nothing reaches the caller.
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        private void WebProjection_Execute(object sender, WebEventArgs e)
        {
            ProjectionJump();
        }

        private void ButtonProjection_Click(object sender, EventArgs e)
        {
            ProjectionJump();
        }

        /// <summary>
        /// Opens every related table restricted to the rows that relate to this dialog's current
        /// filter. Each relation is handled on its own, and no exceptions are caught here.
        /// </summary>
        private void ProjectionJump()
        {
            if (!IsValid || Operators.CompareString(DetailRelations, "", TextCompare: false) == 0)
            {
                return;
            }

            var toColumn = "";
            var toTable = "";
            var filter = "";
            string[] relations = Strings.Split(DetailRelations, ",");
            for (var i = 0; i < relations.Length; i++)
            {
                var left = relations[i];
                Forms.Tools.StrSplit(ref left, ref toTable, "->");
                Forms.Tools.StrSplit(ref toTable, ref toColumn, ".");
                // With no dialog filter the clause is "(0=0)", which matches every row. With table
                // CUSTOMERS and filter "REGION='N'", the relation "ID->ORDERS.CUSTOMER_ID" gives
                // "CUSTOMER_ID in (select ID from CUSTOMERS where REGION='N')".
                filter = Operators.CompareString(Dialog.Filter, "", TextCompare: false) <= 0 ? "(0=0)" : toColumn + " in (select " + left + " from " + Dialog.TableName + " where " + Dialog.Filter + ")";

                var sql = "select count(*) from " + toTable + " where " + filter;
                // Relations into the same table are not merged, so each one with matching rows
                // opens its own dialog.
                if (Dialog.Document.ConnectionTools.LngValue(sql) > 0L)
                {
                    Dialog.Document.OpenDialog(toTable, filter);
                }
            }
        }

        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Stream stream = e.Stream;
            // The web buttons are rendered only in view mode; in other modes only the base
            // rendering runs.
            if (Dialog.Mode != DialogMode.View)
            {
                return;
            }

            if (!Dialog.GridMode)
            {
                // Outside grid mode the caption is drawn as a right-aligned paragraph that ends 5
                // pixels to the left of the control.
                stream.Append("<p \r\n");
                stream.Append("       style   = 'position:absolute; left:0px; top:" + checked(Top + e.y) + "px; width:" + checked(Left + e.x - 5) + "px; font-family:verdana,arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                stream.Append("</p>\r\n");
            }

            if (ReferenceButton)
            {
                int buttonWidth;
                // When both buttons are shown, the jump button leaves 20 pixels for the projection
                // button. For example, a width of 160 gives a jump button 140 wide and a
                // projection button 20 wide starting at left + 140.
                buttonWidth = ProjectionButton ? checked(Width - 20) : Width;
                var referenceStyle = "position:absolute; left:" + checked(Left + e.x) + "px; top:" + checked(Top + e.y) + "px; height:" + Height + "px; width:" + buttonWidth + "px;";
                // In grid mode the absolute position is replaced by a percentage width: 40% each
                // when both buttons show, otherwise 100%.
                if (Dialog.GridMode)
                {
                    referenceStyle = ProjectionButton ? "width:40%;" : "width:100%;";
                }

                stream.Append("<input type    = 'button' \r\n");
                stream.Append("       style   = '" + referenceStyle + "font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
                // The jump button's name is the control's Guid, while its click fires the
                // WebJumpTo event Guid, which runs WebJumpTo_Execute and then JumpTo.
                stream.Append("       name    = '" + Guid + "'\r\n");
                stream.Append("       value   = '...'\r\n");
                stream.Append("       onclick = \"javascript:Fire('" + WebJumpTo.Guid + "')\"\r\n");
                stream.Append(">\r\n");
            }

            if (!ProjectionButton)
            {
                return;
            }

            int projectionLeft;
            int projectionWidth;
            // The projection button sits at the right edge, 20 pixels wide, next to the jump
            // button, or takes the whole width when the jump button is hidden.
            if (ReferenceButton)
            {
                projectionLeft = checked(Left + e.x + Width - 20);
                projectionWidth = 20;
            }
            else
            {
                projectionLeft = checked(Left + e.x);
                projectionWidth = Width;
            }

            var projectionStyle = "position:absolute; left:" + Conversions.ToString(projectionLeft) + "px; top:" + Conversions.ToString(checked(Top + e.y)) + "px; height:" + Conversions.ToString(Height) + "px; width:" + Conversions.ToString(projectionWidth) + "px;";
            if (Dialog.GridMode)
            {
                projectionStyle = ReferenceButton ? "width:40%;" : "width:100%;";
            }

            stream.Append("<input type    = 'button' \r\n");
            stream.Append("       style   = '" + projectionStyle + "font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
            // Both the name and the click target are the WebProjection Guid, which leads to
            // ProjectionJump.
            stream.Append("       name    = '" + WebProjection.Guid + "'\r\n");
            stream.Append("       value   = '>'\r\n");
            stream.Append("       onclick = \"javascript:Fire('" + WebProjection.Guid + "')\"\r\n");
            stream.Append(">");
        }

        /// <summary>
        /// The control never takes a tab stop and shows no display value, because its only content
        /// is the buttons.
        /// </summary>
        public override bool HasTabStop => false;

        public override string DisplayValue => "";

        /// <summary>
        /// Creates the matching database-document control with a new GUID as its name, adds it to
        /// the dialog's document, and adopts its ID as this control's Id.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            var multiReferenceControl = new MultiReferenceControl(Dialog.DataDocFormsDialog);
            multiReferenceControl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(multiReferenceControl);
            mDataDocFormsControl = multiReferenceControl;
            Id = multiReferenceControl.ID;
        }

        /// <summary>
        /// DesktopCheck runs on every access. The wrapper is created on first use and then returned
        /// each time after that.
        /// </summary>
        public Desktop.MultiReference Desktop
        {
            get
            {
                DesktopCheck();
                if (mDesktop == null)
                {
                    mDesktop = new Desktop.MultiReference(this);
                }

                return mDesktop;
            }
        }
    }
}
