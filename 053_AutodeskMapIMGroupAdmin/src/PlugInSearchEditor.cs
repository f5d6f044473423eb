/*
 * Edits one PositionFinderEntry record in eight text boxes, bound through a validation wrapper to
 * three select-statement properties and five statement-title properties. TBConnection must be
 * assigned before PositionFinderEntry, because the entry setter reads column lengths from
 * TB_POSITION_FINDER and builds the wrapper with that connection. Typing in any box marks the
 * control as changed and turns the text red. Leaving any box calls Save, which writes the entry
 * only when something changed and the wrapper reports it valid, then RefreshData resets the
 * colours and the flag.
 */
using Label = System.Windows.Forms.Label;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using static Autodesk.Map.IM.Forms.Extensions;

namespace Autodesk.Map.IM.GroupAdmin
{
    /// <summary>
    /// Links typing, leaving a box and saving through the entry, its wrapper and a shared dirty
    /// flag.
    /// </summary>
    public class PlugInSearchEditor : UserControl, IPositionFinderClosed
    {
        private IContainer components;
        internal Label Label1;
        internal TextBox TextBoxAssembly;
        internal Label Label2;
        internal TextBox TextBoxNamespace;
        internal Label Label3;
        internal TextBox TextBoxClass;
        internal Label Label4;
        internal TextBox TextBoxPara1;
        internal TextBox TextBoxPara2;
        internal Label Label5;
        internal TextBox TextBoxPara3;
        internal Label Label6;
        internal TextBox TextBoxPara4;
        internal Label Label7;
        internal TextBox TextBoxPara5;
        internal Label Label8;

        private PositionFinderEntry mPositionFinderEntry;
        /// <summary>
        /// Set by Any_TextChanged and cleared only by RefreshData; while it is false, Save writes
        /// nothing, so leaving a box without typing does not update the record.
        /// </summary>
        private bool mChanged = false;
        /// <summary>
        /// Rebuilt on every entry assignment; Save checks its IsValid, and the error provider reads
        /// its errors.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<PositionFinderEntry> mValidationWrapper;
        private TBConnection mConnection;
        /// <summary>
        /// Created once, then pointed at each new wrapper in the PositionFinderEntry setter.
        /// </summary>
        private ErrorProvider mErrorProvider = new ErrorProvider();

        public PlugInSearchEditor()
        {
            InitializeComponent();
            // Starts false so that Any_Leave is allowed to save; setting it true stops saving on
            // focus loss.
            IsClosed = false;

            // Every box shares one Leave handler, so moving focus out of any box attempts a save
            // of the whole entry.
            TextBoxAssembly.Leave += Any_Leave;
            TextBoxNamespace.Leave += Any_Leave;
            TextBoxClass.Leave += Any_Leave;
            TextBoxPara1.Leave += Any_Leave;
            TextBoxPara2.Leave += Any_Leave;
            TextBoxPara3.Leave += Any_Leave;
            TextBoxPara4.Leave += Any_Leave;
            TextBoxPara5.Leave += Any_Leave;

            // Every box shares one change handler, so a change in any box marks the whole entry as
            // unsaved.
            TextBoxAssembly.TextChanged += Any_TextChanged;
            TextBoxNamespace.TextChanged += Any_TextChanged;
            TextBoxClass.TextChanged += Any_TextChanged;
            TextBoxPara1.TextChanged += Any_TextChanged;
            TextBoxPara2.TextChanged += Any_TextChanged;
            TextBoxPara3.TextChanged += Any_TextChanged;
            TextBoxPara4.TextChanged += Any_TextChanged;
            TextBoxPara5.TextChanged += Any_TextChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlugInSearchEditor));
            this.Label1 = new Label();
            this.TextBoxAssembly = new TextBox();
            this.Label2 = new Label();
            this.TextBoxNamespace = new TextBox();
            this.Label3 = new Label();
            this.TextBoxClass = new TextBox();
            this.Label4 = new Label();
            this.TextBoxPara1 = new TextBox();
            this.TextBoxPara2 = new TextBox();
            this.Label5 = new Label();
            this.TextBoxPara3 = new TextBox();
            this.Label6 = new Label();
            this.TextBoxPara4 = new TextBox();
            this.Label7 = new Label();
            this.TextBoxPara5 = new TextBox();
            this.Label8 = new Label();
            this.SuspendLayout();
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            resources.ApplyResources(this.TextBoxAssembly, "TextBoxAssembly");
            this.TextBoxAssembly.Name = "TextBoxAssembly";
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            resources.ApplyResources(this.TextBoxNamespace, "TextBoxNamespace");
            this.TextBoxNamespace.Name = "TextBoxNamespace";
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            resources.ApplyResources(this.TextBoxClass, "TextBoxClass");
            this.TextBoxClass.Name = "TextBoxClass";
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            resources.ApplyResources(this.TextBoxPara1, "TextBoxPara1");
            this.TextBoxPara1.Name = "TextBoxPara1";
            resources.ApplyResources(this.TextBoxPara2, "TextBoxPara2");
            this.TextBoxPara2.Name = "TextBoxPara2";
            resources.ApplyResources(this.Label5, "Label5");
            this.Label5.Name = "Label5";
            resources.ApplyResources(this.TextBoxPara3, "TextBoxPara3");
            this.TextBoxPara3.Name = "TextBoxPara3";
            resources.ApplyResources(this.Label6, "Label6");
            this.Label6.Name = "Label6";
            resources.ApplyResources(this.TextBoxPara4, "TextBoxPara4");
            this.TextBoxPara4.Name = "TextBoxPara4";
            resources.ApplyResources(this.Label7, "Label7");
            this.Label7.Name = "Label7";
            resources.ApplyResources(this.TextBoxPara5, "TextBoxPara5");
            this.TextBoxPara5.Name = "TextBoxPara5";
            resources.ApplyResources(this.Label8, "Label8");
            this.Label8.Name = "Label8";
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.TextBoxPara5);
            this.Controls.Add(this.Label8);
            this.Controls.Add(this.TextBoxPara4);
            this.Controls.Add(this.Label7);
            this.Controls.Add(this.TextBoxPara3);
            this.Controls.Add(this.Label6);
            this.Controls.Add(this.TextBoxPara2);
            this.Controls.Add(this.Label5);
            this.Controls.Add(this.TextBoxPara1);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.TextBoxClass);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.TextBoxNamespace);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.TextBoxAssembly);
            this.Controls.Add(this.Label1);
            this.Name = "PlugInSearchEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// When true, Any_Leave skips Save even if text was changed.
        /// </summary>
        public bool IsClosed { get; set; }

        /// <summary>
        /// Must hold a live connection before PositionFinderEntry is set, since the setter and Save
        /// both use it.
        /// </summary>
        public TBConnection TBConnection
        {
            get
            {
                return mConnection;
            }
            set
            {
                mConnection = value;
            }
        }

        public PositionFinderEntry PositionFinderEntry
        {
            get
            {
                return mPositionFinderEntry;
            }

            set
            {
                mPositionFinderEntry = value;
                // Each limit comes from the matching column length; a null length becomes 0, which
                // a TextBox treats as no explicit limit. The box names do not match the columns:
                // TextBoxAssembly maps to SELECT_STMT_1 and TextBoxPara1 to STMT_TITLE_1.
                TextBoxAssembly.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "SELECT_STMT_1").GetMaxLength() ?? 0;
                TextBoxNamespace.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "SELECT_STMT_2").GetMaxLength() ?? 0;
                TextBoxClass.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "SELECT_STMT_3").GetMaxLength() ?? 0;
                TextBoxPara1.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_1").GetMaxLength() ?? 0;
                TextBoxPara2.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_2").GetMaxLength() ?? 0;
                TextBoxPara3.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_3").GetMaxLength() ?? 0;
                TextBoxPara4.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_4").GetMaxLength() ?? 0;
                TextBoxPara5.MaxLength = AttributeCache.GetAttribute(this.TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_5").GetMaxLength() ?? 0;

                // Old bindings are cleared first because adding a second Text binding to the same
                // box throws, and the old ones point at the previous wrapper.
                TextBoxAssembly.DataBindings.Clear();
                TextBoxNamespace.DataBindings.Clear();
                TextBoxClass.DataBindings.Clear();
                TextBoxPara1.DataBindings.Clear();
                TextBoxPara2.DataBindings.Clear();
                TextBoxPara3.DataBindings.Clear();
                TextBoxPara4.DataBindings.Clear();
                TextBoxPara5.DataBindings.Clear();

                // A new wrapper is built so validation and bindings follow the newly assigned
                // entry.
                mValidationWrapper = new DynamicValidationBaseNotifyWrapper<PositionFinderEntry>(mPositionFinderEntry, this.TBConnection);

                // OnPropertyChanged pushes each keystroke into the wrapper, so IsValid reflects
                // the current text when Save runs. Adding the binding also loads the entry's value
                // into Text, which can fire Any_TextChanged and mark the control as changed until
                // RefreshData is called.
                this.TextBoxAssembly.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.SelectStatement1), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxNamespace.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.SelectStatement2), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxClass.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.SelectStatement3), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxPara1.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle1), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxPara2.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle2), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxPara3.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle3), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxPara4.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle4), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxPara5.DataBindings.Add(new Binding(propertyName: "Text", dataSource: mValidationWrapper, dataMember: ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle5), formattingEnabled: false, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged));

                // Shows the wrapper's validation errors beside the bound boxes inside this
                // control.
                mErrorProvider.ContainerControl = this;
                mErrorProvider.DataSource = mValidationWrapper;


            }
        }

        /// <summary>
        /// Marks every box as saved (black) and clears the dirty flag; Save calls it after a
        /// successful update.
        /// </summary>
        public void RefreshData()
        {
            TextBoxAssembly.ForeColor = Color.Black;
            TextBoxNamespace.ForeColor = Color.Black;
            TextBoxClass.ForeColor = Color.Black;
            TextBoxPara1.ForeColor = Color.Black;
            TextBoxPara2.ForeColor = Color.Black;
            TextBoxPara3.ForeColor = Color.Black;
            TextBoxPara4.ForeColor = Color.Black;
            TextBoxPara5.ForeColor = Color.Black;

            mChanged = false;
        }

        private void Any_TextChanged(object sender, EventArgs e)
        {
            // The handler is attached only to the eight text boxes, so the cast holds for every
            // event it receives.
            TextBox textBox = (TextBox)sender;
            if (ReferenceEquals(textBox, null) == false)
            {
                textBox.ForeColor = Color.Red;
                mChanged = true;
            }
        }

        private void Any_Leave(object sender, EventArgs e)
        {
            // Skips saving once the control is closed or its connection is missing or disposed,
            // even if text was changed.
            if (!this.IsClosed && this.TBConnection != null && !this.TBConnection.IsDisposed)
            {
                Save();
            }
        }

        /// <summary>
        /// Writes only when there are changes and the wrapper is valid. For example, with invalid
        /// text in TextBoxClass, nothing is written, mChanged stays true and the boxes stay red, so
        /// the next Leave tries again.
        /// </summary>
        internal void Save()
        {
            if (mChanged)
            {
                if (mValidationWrapper.IsValid)
                {
                    try
                    {
                        // RefreshData follows Update inside the try, so a failed update leaves the
                        // red text and the dirty flag in place.
                        mPositionFinderEntry.Update();

                        RefreshData();
                    }
                    catch (System.Exception ex)
                    {
                        // A true result means the shared handler dealt with the error and the
                        // exception is swallowed, with mChanged still true. A false result
                        // rethrows the exception with its original stack.
                        if (Forms.Extensions.HandleException(ex, this.TBConnection.GetDocument(), Config.ProductInfo.CurrentProductName))
                        {
                            // Exception handled
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }
    }
}
