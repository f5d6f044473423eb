/*
 * Edits four LRS behaviors for the current document's connection, with one pair of radio buttons
 * per behavior. On Load, each button's Tag is set to the enum value it stands for, the stored
 * settings are loaded, the four values are copied aside and the buttons are checked to match.
 * Checking a button writes its Tag straight into the shared LrsSettings instance, so changes apply
 * before the page closes. On Unload, a cancel copies the saved values back, and any other close
 * saves the settings for all users.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;
using System;


namespace Autodesk.Map.IM.LRS.DataModel.Forms.OptionPage
{
    public class LrsDocumentOptionPage : DocumentOptionPage
    {
        #region Data Fields

        /// <summary>
        /// groupBox1 fills the page and holds label1 and the four option groups. Each group holds
        /// one radio pair wired to its own CheckedChanged handler.
        /// </summary>
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private Label label1;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private GroupBox groupBox2;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private GroupBox groupBox5;
        private RadioButton radioButton7;
        private RadioButton radioButton8;

        /// <summary>
        /// Filled on first use by the Settings property and then edited in place by the handlers.
        /// </summary>
        private LrsSettings settings;
        /// <summary>
        /// Holds the four behavior values captured on Load; they are read back only when Unload is
        /// cancelled.
        /// </summary>
        private LrsSettings orgSettings;

        #endregion

        #region Constructors

        public LrsDocumentOptionPage()
            : base()
        {
            InitializeComponent();

            Load += LrsDocumentOptionPage_Load;
            Unload += LrsDocumentOptionPage_Unload;
        }

        #endregion

        #region Methods

        /// <summary>
        /// On cancel, the four values are copied back into the live instance and nothing is saved.
        /// Otherwise the current values, including those set by the handlers, are saved for all
        /// users.
        /// </summary>
        private void LrsDocumentOptionPage_Unload(object sender, CancelEventArgs e)
        {
            if (e.Cancel)
            {
                // Restore settings from before the changes.
                settings.AfterDeleteAxisBehavior = orgSettings.AfterDeleteAxisBehavior;
                settings.AfterDeleteSegmentBehavior = orgSettings.AfterDeleteSegmentBehavior;
                settings.AfterMeasureChangedBehavior = orgSettings.AfterMeasureChangedBehavior;
                settings.AssetPartInSegmentRangeBehavior = orgSettings.AssetPartInSegmentRangeBehavior;

                return;
            }

            Settings.Save(Dependency.AllUsers);
        }

        private void LrsDocumentOptionPage_Load(object sender, EventArgs e)
        {
            ReLayoutUnderHiPPI();

            Text = Resources.LrsAbbreviation;

            #region GroupBox1
            // Tags must be set before SetUiToCurrentSettingsState, because changing Checked can
            // raise CheckedChanged, and the handlers ignore a button whose Tag is not the matching
            // enum.
            radioButton1.Tag = AfterMeasureChangedBehavior.KeepFollowingMeasures;
            radioButton2.Tag = AfterMeasureChangedBehavior.RecalculateFollowingMeasures;
            #endregion

            #region GroupBox3
            radioButton3.Tag = AfterDeleteAxisBehavior.DetachChildSegments;
            radioButton4.Tag = AfterDeleteAxisBehavior.DeleteChildSegments;
            #endregion

            #region GroupBox4
            radioButton5.Tag = AfterDeleteSegmentBehavior.DetachChildAssets;
            radioButton6.Tag = AfterDeleteSegmentBehavior.DeleteChildAssets;
            #endregion

            #region GroupBox5
            radioButton7.Tag = AssetPartInSegmentRangeBehavior.TrimDeletedPart;
            radioButton8.Tag = AssetPartInSegmentRangeBehavior.DetachLineAsset;
            #endregion

            // Reading the Settings property here also fills the settings field, which the copy
            // below reads directly. Moving the copy above this line would dereference a null
            // field.
            Settings.LoadSettings(Dependency.AllUsers);

            orgSettings = new LrsSettings();
            // Store original setting for possible future restore on close with cancel.
            orgSettings.AfterDeleteAxisBehavior = settings.AfterDeleteAxisBehavior;
            orgSettings.AfterDeleteSegmentBehavior = settings.AfterDeleteSegmentBehavior;
            orgSettings.AfterMeasureChangedBehavior = settings.AfterMeasureChangedBehavior;
            orgSettings.AssetPartInSegmentRangeBehavior = settings.AssetPartInSegmentRangeBehavior;

            SetUiToCurrentSettingsState();

            HelpContext = Resources.help_LrsDocumentOptionsForm;
            HelpUrl = Resources.help_LrsDocumentOptionsForm;
        }

        /// <summary>
        /// Any value other than the first listed case checks the second button of its pair. If a
        /// behavior holds a value outside its pair, the handler fired by checking the second button
        /// replaces it with that button's value.
        /// </summary>
        private void SetUiToCurrentSettingsState()
        {
            switch (Settings.AfterMeasureChangedBehavior)
            {
                case AfterMeasureChangedBehavior.KeepFollowingMeasures:
                    radioButton1.Checked = true;
                    radioButton2.Checked = false;
                    break;
                default:
                    radioButton1.Checked = false;
                    radioButton2.Checked = true;
                    break;
            }

            switch (Settings.AfterDeleteAxisBehavior)
            {
                case AfterDeleteAxisBehavior.DetachChildSegments:
                    radioButton3.Checked = true;
                    radioButton4.Checked = false;
                    break;
                default:
                    radioButton3.Checked = false;
                    radioButton4.Checked = true;
                    break;
            }

            switch (Settings.AfterDeleteSegmentBehavior)
            {
                case AfterDeleteSegmentBehavior.DetachChildAssets:
                    radioButton5.Checked = true;
                    radioButton6.Checked = false;
                    break;
                default:
                    radioButton5.Checked = false;
                    radioButton6.Checked = true;
                    break;
            }

            switch (Settings.AssetPartInSegmentRangeBehavior)
            {
                case AssetPartInSegmentRangeBehavior.TrimDeletedPart:
                    radioButton7.Checked = true;
                    radioButton8.Checked = false;
                    break;
                default:
                    radioButton7.Checked = false;
                    radioButton8.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Created on first read from the document's connection for all users, so Document must be
        /// available by then.
        /// </summary>
        [NotNull]
        protected LrsSettings Settings
        {
            get
            {
                if (settings == null)
                    settings = LrsSettings.GetInstance(Document.Connection, Dependency.AllUsers);
                return settings;
            }
        }

        #endregion

        #region EventHandles

        /// <summary>
        /// Both buttons of a pair can raise CheckedChanged when the selection moves. Only the
        /// button becoming checked is applied, and only if its Tag holds this behavior's enum type.
        /// The other three handlers follow the same rule.
        /// </summary>
        private void AfterSegmentMeasureChanged_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if ((rb != null) && (rb.Checked) && (rb.Tag is AfterMeasureChangedBehavior))
            {
                Settings.AfterMeasureChangedBehavior = (AfterMeasureChangedBehavior)rb.Tag;
            }
        }

        private void AfterDeleteAxis_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if ((rb != null) && (rb.Checked) && (rb.Tag is AfterDeleteAxisBehavior))
            {
                Settings.AfterDeleteAxisBehavior = (AfterDeleteAxisBehavior)rb.Tag;
            }
        }

        private void AfterDeleteSegment_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if ((rb != null) && (rb.Checked) && (rb.Tag is AfterDeleteSegmentBehavior))
            {
                Settings.AfterDeleteSegmentBehavior = (AfterDeleteSegmentBehavior)rb.Tag;
            }
        }

        private void AssetPartInSegmentRange_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if ((rb != null) && (rb.Checked) && (rb.Tag is AssetPartInSegmentRangeBehavior))
            {
                Settings.AssetPartInSegmentRangeBehavior = (AssetPartInSegmentRangeBehavior)rb.Tag;
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Creates the controls, applies texts and layout from the page's resources, and hooks each
        /// radio pair to the handler for its behavior. AllowCheckedChangedEvent is set on every
        /// button so those handlers receive the events.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LrsDocumentOptionPage));
            this.groupBox1 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.radioButton3 = new RadioButton();
            this.radioButton4 = new RadioButton();
            this.groupBox4 = new GroupBox();
            this.radioButton5 = new RadioButton();
            this.radioButton6 = new RadioButton();
            this.label1 = new Label();
            this.groupBox2 = new GroupBox();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.groupBox5 = new GroupBox();
            this.radioButton7 = new RadioButton();
            this.radioButton8 = new RadioButton();

            // 
            // groupBox1 
            // 
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // groupBox3 
            // 
            this.groupBox3.Controls.Add(this.radioButton3);
            this.groupBox3.Controls.Add(this.radioButton4);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            // 
            // radioButton3 
            // 
            this.radioButton3.AllowCheckedChangedEvent = true;
            this.radioButton3.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.CheckedChanged += AfterDeleteAxis_CheckedChanged;
            // 
            // radioButton4 
            // 
            this.radioButton4.AllowCheckedChangedEvent = true;
            this.radioButton4.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton4, "radioButton4");
            this.radioButton4.CheckedChanged += AfterDeleteAxis_CheckedChanged;
            // 
            // groupBox4 
            // 
            this.groupBox4.Controls.Add(this.radioButton5);
            this.groupBox4.Controls.Add(this.radioButton6);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            // 
            // radioButton5 
            // 
            this.radioButton5.AllowCheckedChangedEvent = true;
            this.radioButton5.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton5, "radioButton5");
            this.radioButton5.CheckedChanged += AfterDeleteSegment_CheckedChanged;
            // 
            // radioButton6 
            // 
            this.radioButton6.AllowCheckedChangedEvent = true;
            this.radioButton6.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton6, "radioButton6");
            this.radioButton6.CheckedChanged += AfterDeleteSegment_CheckedChanged;
            // 
            // label1 
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // groupBox2 
            // 
            this.groupBox2.Controls.Add(this.radioButton1);
            this.groupBox2.Controls.Add(this.radioButton2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // radioButton1 
            // 
            this.radioButton1.AllowCheckedChangedEvent = true;
            this.radioButton1.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.CheckedChanged += AfterSegmentMeasureChanged_CheckedChanged;
            // 
            // radioButton2 
            // 
            this.radioButton2.AllowCheckedChangedEvent = true;
            this.radioButton2.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.CheckedChanged += AfterSegmentMeasureChanged_CheckedChanged;
            // 
            // groupBox5 
            // 
            this.groupBox5.Controls.Add(this.radioButton7);
            this.groupBox5.Controls.Add(this.radioButton8);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            // 
            // radioButton7 
            // 
            this.radioButton7.AllowCheckedChangedEvent = true;
            this.radioButton7.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton7, "radioButton7");
            this.radioButton7.CheckedChanged += AssetPartInSegmentRange_CheckedChanged;
            // 
            // radioButton8 
            // 
            this.radioButton8.AllowCheckedChangedEvent = true;
            this.radioButton8.AllowClickEvent = null;
            resources.ApplyResources(this.radioButton8, "radioButton8");
            this.radioButton8.CheckedChanged += AssetPartInSegmentRange_CheckedChanged;

            // 
            // LrsDocumentOptionPage 
            // 
            this.ContainerName = "radioButton8";
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }
}
