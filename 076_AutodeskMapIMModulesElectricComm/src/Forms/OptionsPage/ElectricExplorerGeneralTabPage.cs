/*
 * Shows and edits three electric explorer options on a tab page: the number per container, the
 * pause between snapping points in milliseconds, and whether the form opens after a new feature is
 * created. The base tab page calls LoadSettings when the option page loads, which copies the
 * shared Settings object into the controls. It calls SaveSettings when the option page unloads
 * without being cancelled, which parses the text boxes and writes the values back.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Utilities;
namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    /// <summary>
    /// Implementiert die Optionsseite "Allgemein" im Elektroverteileradmin
    /// </summary>
    public class ElectricExplorerGeneralTabPage : ElectricExplorerTabPage
    {
        private GroupBox grpLastUsedFeatures;
        private GroupBox grpFeatureCreation;
        private Label lblNumberPerContainer;
        private TextBox txtNumberPerContainer;
        private CheckBox chkShowFormAfterCreateNew;
        private Label lblPauseBetweenSnappingPoints;
        private TextBox txtPauseBetweenSnappingPoints;
        private Label lblMilliseconds;

        ///<summary>
        /// Erzeugt eine neue Instanz von <see cref="ElectricExplorerGeneralTabPage"/>.
        ///</summary>
        ///
        ///<param name="optionPage">Die zugehörige OptionPage</param>
        public ElectricExplorerGeneralTabPage(ElectricExplorerDocumentOptionPage optionPage)
            : base(optionPage)
        {
            // Must run before the caption assignments below, because the controls are only created
            // inside InitializeComponent.
            InitializeComponent();

            grpLastUsedFeatures.Text = Resources.opt_grpLastUsedFeatures;
            grpFeatureCreation.Text = Resources.opt_grpFeatureCreation;
            chkShowFormAfterCreateNew.Text = Resources.opt_captionShowFormAfterCreateNew;

            // Hooks this tab's own Load event, which sets the layout and title. This is separate
            // from the option page Load that triggers LoadSettings.
            this.Load += ElectricExplorerGeneralTabPage_Load;
        }

        /// <summary>
        /// Creates no controls and hooks no events, so none of the settings logic works on an
        /// instance built this way.
        /// </summary>
        protected ElectricExplorerGeneralTabPage()
        {

        }

        private void ElectricExplorerGeneralTabPage_Load(object sender, EventArgs args)
        {
            //DPI Aware start
            this.ReLayoutUnderHiPPI();
            //DPI Aware end
            this.Text = Resources.TabGeneral;
        }

        /// <summary>
        /// Lädt die Einstellungen
        /// </summary>
        protected override void LoadSettings()
        {
            base.LoadSettings();

            chkShowFormAfterCreateNew.Checked = Settings.ShowFormAfterCreateNew;
            txtNumberPerContainer.Text = Settings.NumberPerContainer.ToString();
            txtPauseBetweenSnappingPoints.Text = Settings.PauseBetweenSnappingPoints.ToString();
        }

        /// <summary>
        /// Speichert die Einstellungen
        /// </summary>
        protected override void SaveSettings()
        {
            try
            {
                // The assignments run in order, so a bad entry stops the rest. For example, if the
                // pause text is "-3", NumberPerContainer is already stored, but the pause and
                // checkbox values are not. The error is shown in a message box and the unload
                // still goes ahead.
                Settings.NumberPerContainer = ConvertToLong(txtNumberPerContainer.Text, true);
                Settings.PauseBetweenSnappingPoints = ConvertToLong(txtPauseBetweenSnappingPoints.Text, true);
                Settings.ShowFormAfterCreateNew = chkShowFormAfterCreateNew.Checked;
            }
            catch (FormatException ex)
            {
                OptionPage.Document.ApplicationObject.MessageBox(ex.Message, Resources.ModuleName);                
            }
            catch (InvalidOperationException ex)
            {
                OptionPage.Document.ApplicationObject.MessageBox(ex.Message, Resources.ModuleName);                
            }
        }
         private long ConvertToLong(string s, bool greaterThanNull)
         {
             long lVal;
             // Both the parse and the ToString calls in LoadSettings use the current culture.
             if (!long.TryParse(s, out lVal))
             {
                 throw new FormatException(string.Format(Resources.Exception_InvalidValue0, s));
             }
 
             // Only negative values are rejected, so "0" returns 0, "-1" throws
             // InvalidOperationException, and "abc" throws FormatException.
             if (greaterThanNull && lVal < 0)
             {
                 throw new InvalidOperationException(Resources.exception_ValueMustBeGreaterThanOrEquals0);
             }
 
             return lVal;
         }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerGeneralTabPage));
            this.grpLastUsedFeatures = new GroupBox();
            this.lblNumberPerContainer = new Label();
            this.txtNumberPerContainer = new TextBox();
            this.grpFeatureCreation = new GroupBox();
            this.chkShowFormAfterCreateNew = new CheckBox();
            this.lblPauseBetweenSnappingPoints = new Label();
            this.txtPauseBetweenSnappingPoints = new TextBox();
            this.lblMilliseconds = new Label();
            // 
            // grpLastUsedFeatures
            // 
            this.grpLastUsedFeatures.Controls.Add(this.lblNumberPerContainer);
            this.grpLastUsedFeatures.Controls.Add(this.txtNumberPerContainer);
            resources.ApplyResources(this.grpLastUsedFeatures, "grpLastUsedFeatures");
            this.grpLastUsedFeatures.TabIndex = 3;
            // 
            // lblNumberPerContainer
            // 
            resources.ApplyResources(this.lblNumberPerContainer, "lblNumberPerContainer");
            // 
            // txtNumberPerContainer
            // 
            resources.ApplyResources(this.txtNumberPerContainer, "txtNumberPerContainer");
            this.txtNumberPerContainer.TabIndex = 1;
            // 
            // grpFeatureCreation
            // 
            this.grpFeatureCreation.Controls.Add(this.chkShowFormAfterCreateNew);
            this.grpFeatureCreation.Controls.Add(this.lblPauseBetweenSnappingPoints);
            this.grpFeatureCreation.Controls.Add(this.txtPauseBetweenSnappingPoints);
            this.grpFeatureCreation.Controls.Add(this.lblMilliseconds);
            resources.ApplyResources(this.grpFeatureCreation, "grpFeatureCreation");
            this.grpFeatureCreation.TabIndex = 4;
            // 
            // chkShowFormAfterCreateNew
            // 
            resources.ApplyResources(this.chkShowFormAfterCreateNew, "chkShowFormAfterCreateNew");
            this.chkShowFormAfterCreateNew.TabIndex = 1;
            // 
            // lblPauseBetweenSnappingPoints
            // 
            resources.ApplyResources(this.lblPauseBetweenSnappingPoints, "lblPauseBetweenSnappingPoints");
            // 
            // txtPauseBetweenSnappingPoints
            // 
            resources.ApplyResources(this.txtPauseBetweenSnappingPoints, "txtPauseBetweenSnappingPoints");
            this.txtPauseBetweenSnappingPoints.TabIndex = 2;
            // 
            // lblMilliseconds
            // 
            resources.ApplyResources(this.lblMilliseconds, "lblMilliseconds");
            // 
            // ElectricExplorerGeneralTabPage
            // 
            this.ContainerName = "lblMilliseconds";
            this.Controls.Add(this.grpFeatureCreation);
            this.Controls.Add(this.grpLastUsedFeatures);
            resources.ApplyResources(this, "$this");
        }
    }
}
