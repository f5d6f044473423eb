namespace Autodesk.Takeoff.Core.PropertiesPalette.MarkupProperties
{
    public class MarkupPropertiesControl : Autodesk.Takeoff.Core.PropertiesPalette.Common.Control.PropertiesTreeList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkupPropertiesControl));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // MarkupPropertiesControl
            // 
            this.OptionsBehavior.Editable = false;
            this.OptionsBehavior.ImmediateEditor = false;
            this.OptionsBehavior.MoveOnEdit = false;
            this.OptionsBehavior.ShowToolTips = false;
            this.OptionsMenu.EnableColumnMenu = false;
            this.OptionsMenu.EnableFooterMenu = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.OptionsView.AutoWidth = false;
            this.OptionsView.ShowFocusedFrame = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowVertLines = false;
            resources.ApplyResources(this, "$this");
            this.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public MarkupPropertiesControl()
		{
            InitializeComponent();

            Appearance.Empty.BackColor              = System.Drawing.Color.FromArgb(224, 224, 224);
            Appearance.Empty.Options.UseBackColor   = true;
            Appearance.HorzLine.BackColor           = System.Drawing.Color.White;
            Appearance.HorzLine.Options.UseBackColor= true;
            Appearance.Row.BackColor                = System.Drawing.Color.Gainsboro;
            Appearance.Row.Options.UseBackColor     = true;
            Appearance.VertLine.BackColor           = System.Drawing.Color.White;
            Appearance.VertLine.Options.UseBackColor= true;
			
            AppendColumn(Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_NAMECOLUMN,"Name",false);
            AppendColumn(Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_VALUECOLUMN, "Value", false);
            NoneAvailable           = true;
		}

        public override string Title
        {
            get
            {
                return Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_MARKUPTABNAME;
            }
        }




        protected override void OnPropertiesDataReplace(System.Collections.Generic.IEnumerable<Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.PropertiesCollection> Properties)
        {
            //Clear all nodes.
            Nodes.Clear();

            int nIndex = 0;
            //Added new nodes.
            if (Properties != null)
            {

                foreach (Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.PropertiesCollection PC in Properties)
                {
                    ++nIndex;
                    DevExpress.XtraTreeList.Nodes.TreeListNode name
                        = AppendNode(new object[] { nIndex.ToString(System.Globalization.CultureInfo.CurrentCulture)}, -1);

                    foreach (Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.Property child in PC)
                    {
                        AppendNode(new object[] { child.Name.ToString(System.Globalization.CultureInfo.CurrentCulture), 
                            child.Value.ToString(System.Globalization.CultureInfo.CurrentCulture)}, name);
                    }
                }
            }

            NoneAvailable = (nIndex == 0);

            BestFitColumns();

            ExpandAll();

            base.OnPropertiesDataReplace(Properties);
        }
    }
}
