/*
 * Extends the relationship gathering settings control with two drop-down check buttons: one picks
 * whether and how files are checked out, and the other holds a checkout comment. Initialize takes
 * the comment from the supplied settings and passes the gathering options to the base. It then
 * restores the saved "check out all" radio choice and the tooltips. Checkout input from the button
 * and the radio buttons only sets a dirty flag; markFileForCheckout turns that flag into the
 * committed CheckoutSetting and raises CheckOutSettingsChanged. Comment edits are committed when
 * the comment popup closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    internal class AcquireFilesRelationshipGatheringSettingsControl : RelationshipGatheringSettingsControl
    {
        private string m_strComments;
        /// <summary>
        /// Starts as None, the enum default, and is changed only inside markFileForCheckout;
        /// GetCheckoutSetting returns this committed value.
        /// </summary>
        private CheckoutSetting m_eCheckoutSetting; //Controls what's currently checked out, not what's currently checked
        /// <summary>
        /// Set by the check button and radio handlers and cleared by markFileForCheckout, so a
        /// second commit with no new input changes nothing and raises no event.
        /// </summary>
        private bool m_checkoutSettingDirty = false; //Determines whether or not the checkout settings are "staged" to change
        /// <summary>
        /// Kept from Initialize for later saves; a null or empty key turns both LoadPreferences and
        /// SavePreferences into no-ops.
        /// </summary>
        private string m_sectionKey;
        /// <summary>
        /// Preference name under which the Checked state of the "all" radio button is stored as a
        /// bool.
        /// </summary>
        private const string PropertyCheckoutAll = "CheckoutAll";

        #region "Controls"

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.DropDownButton dropDownButton4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerComments;
        private DevExpress.XtraEditors.ButtonEdit buttonCloseCommentsContainer;
        private System.Windows.Forms.RichTextBox textBoxComments;
        private DevExpress.XtraEditors.SeparatorControl verticalEdge2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerCheckOut;
        private DevExpress.XtraEditors.ButtonEdit buttonCloseCheckoutContainer;
        private System.Windows.Forms.RadioButton radioButtonCheckOutAll;
        private System.Windows.Forms.RadioButton radioButtonCheckOutSelected;
        private System.Windows.Forms.Panel panel2;
        private DropDownCheckButton dropDownButtonCheckout;
        private DropDownCheckButton commentsButton;      

        #endregion


        /// <summary>
        /// Committed checkout mode: None when the checkout button is unchecked, CheckoutInitial
        /// when the "selected" radio is chosen, CheckoutAll otherwise.
        /// </summary>
        public enum CheckoutSetting
        {
            None,
            CheckoutInitial,
            CheckoutAll
        }

        /// <summary>
        /// Event raised when changed
        /// </summary>
        public event EventHandler CommentsChanged;
        /// <summary>
        /// Raised on every commit of a staged checkout change, even when the resulting mode equals
        /// the previous one.
        /// </summary>
        public event EventHandler CheckOutSettingsChanged;

        public AcquireFilesRelationshipGatheringSettingsControl()
            : base()
        {
            InitializeComponent();

            // The default theme gets flat borders and transparent close buttons, while any other
            // theme instead reloads the comment and checkout images from ImageResources.
            if (WinFormsTheme.Instance.IsDefault)
            {
                dropDownButton4.ButtonStyle = BorderStyles.UltraFlat;
                buttonCloseCheckoutContainer.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
                buttonCloseCheckoutContainer.Properties.BorderStyle = BorderStyles.UltraFlat;
                buttonCloseCheckoutContainer.Properties.ButtonsStyle = BorderStyles.UltraFlat;

                buttonCloseCommentsContainer.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
                buttonCloseCommentsContainer.Properties.BorderStyle = BorderStyles.UltraFlat;
                buttonCloseCommentsContainer.Properties.ButtonsStyle = BorderStyles.UltraFlat;
            }
            else
            {
                dropDownButton4.ImageOptions.Image = ImageResources.GetImage(ImageResources.ImageIds48.Comment);
                commentsButton.Image = ImageResources.GetImage(ImageResources.ImageIds48.Comment);
                dropDownButtonCheckout.Image = ImageResources.GetImage(ImageResources.ImageIds48.Checkout);
            }
        }

        /// <summary>
        /// Height comes from the base, and width ends at the button row's right edge plus right
        /// padding; for example, Right 240 with Padding.Right 5 gives 245.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size d = base.GetPreferredSize(proposedSize);
            d.Width = this.tableLayoutPanel2.Right + this.Padding.Right;
            return d;
        }

        /// <summary>
        /// Only CheckoutComment and OptionsRelationshipGathering are read from settings. The
        /// section key must be stored before LoadPreferences, because the popup close handlers
        /// later save under it.
        /// </summary>
        public void Initialize(Connection conn, string persistentSectionKey, AcquireFilesSettings settings, IEnumerable<IEntity> entitiesToGatherFor)
        {
            //set the controls' fonts
            foreach (var c in popupControlContainerCheckOut.Controls)
                ((Control)c).Font = (Font)Font;

            foreach (var c in popupControlContainerComments.Controls)
                ((Control)c).Font = (Font)Font;

            m_strComments = settings.CheckoutComment;

            m_sectionKey = persistentSectionKey;
            base.Initialize(conn, persistentSectionKey, settings.OptionsRelationshipGathering, entitiesToGatherFor);

            LoadPreferences(m_sectionKey);
            this.UpdateForCheckoutStateChanged();
            this.setCommentsToolTip();
            this.setCheckoutToolTips();
        }

        /// <summary>
        /// Re-enables the comments button whatever the checkout state is.
        /// </summary>
        public void UpdateForCheckoutStateChanged()
        {
            this.commentsButton.Enabled = true;
        }

        public string Comments
        {
            get { return m_strComments; }
        }

        /// <summary>
        /// Returns the committed mode, so radio changes made in an open popup do not show here
        /// until the popup closes.
        /// </summary>
        public CheckoutSetting GetCheckoutSetting()
        {
            return m_eCheckoutSetting;
        }

        private void LoadPreferences(string sectionKey)
        {
            if (String.IsNullOrEmpty(sectionKey)) return;

            // Defaults to true, so with nothing stored yet the "all" option is selected.
            if (ApplicationPreferences.Get(sectionKey, PropertyCheckoutAll, true))
                this.radioButtonCheckOutAll.Checked = true;
            else
                this.radioButtonCheckOutSelected.Checked = true;

            // This commits only if a check change has already set the dirty flag, because setting
            // the radio buttons above does not set it.
            if (this.dropDownButtonCheckout.IsChecked)
                this.markFileForCheckout();

            // The handlers are attached only after the restore, so restoring the radio state
            // neither checks the checkout button nor stages a change.
            this.radioButtonCheckOutAll.CheckedChanged += new System.EventHandler(this.radioButtonCheckOutAll_CheckedChanged);
            this.radioButtonCheckOutSelected.CheckedChanged += new System.EventHandler(this.radioButtonCheckOutSelected_CheckedChanged);
        }

        private void SavePreferences(string sectionKey)
        {
            if (String.IsNullOrEmpty(sectionKey)) return;

            // Only the radio choice is persisted; the button's checked state and the comment are
            // not.
            ApplicationPreferences.Set(sectionKey, PropertyCheckoutAll, this.radioButtonCheckOutAll.Checked);
        }

        private void setCommentsToolTip()
        {
            // A null or empty comment shows the generic no-option tooltip instead of blank text.
            if (String.IsNullOrEmpty(m_strComments))
                this.commentsButton.ToolTip = Resource.ToolTipNoOption;
            else
                this.commentsButton.ToolTip = m_strComments;
        }

        /// <summary>
        /// Example: with the button checked and "selected" chosen, the mode becomes
        /// CheckoutInitial; with the button unchecked, it becomes None whatever radio is chosen.
        /// </summary>
        private void markFileForCheckout()
        {
            if (!m_checkoutSettingDirty)
                return;

            m_checkoutSettingDirty = false;
            if (this.dropDownButtonCheckout.IsChecked)
            //Compare to what's currently checked out, not the check box 
            {
                if (this.radioButtonCheckOutSelected.Checked)
                    m_eCheckoutSetting = CheckoutSetting.CheckoutInitial;
                else
                    m_eCheckoutSetting = CheckoutSetting.CheckoutAll;
            }
            else
                m_eCheckoutSetting = CheckoutSetting.None;

            fireEventCheckOutSettingsChanged();
        }

        private void fireEventCommentsChanged()
        {
            if (CommentsChanged != null)
                CommentsChanged(this, EventArgs.Empty);
        }

        private void fireEventCheckOutSettingsChanged()
        {
            if (CheckOutSettingsChanged != null)
                CheckOutSettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Every check change request gets Maintain, so clicking this button only opens the comment
        /// popup.
        /// </summary>
        private void commentsButton_CheckChanging(object sender, DropDownCheckButton.CheckChangingEventArgs e)
        {
            e.Result = DropDownCheckButton.CheckChangingEventArgs.Action.Maintain;
        }

        private void popupControlContainerComments_Popup(object sender, EventArgs e)
        {
            // A null comment is shown as empty, and a Tab keystroke is sent to move focus within
            // the popup.
            this.textBoxComments.Text = m_strComments ?? string.Empty;
            SendKeys.Send("{Tab}");
        }

        private void popupControlContainerComments_CloseUp(object sender, EventArgs e)
        {
            // A null comment always counts as changed, so closing with an empty box the first time
            // stores "" and raises CommentsChanged.
            if (m_strComments == null || !m_strComments.Equals(this.textBoxComments.Text))
            {
                m_strComments = this.textBoxComments.Text;
                fireEventCommentsChanged();
            }
            setCommentsToolTip();
        }


        private void buttonCloseCommentsContainer_Click(object sender, EventArgs e)
        {
            popupControlContainerComments.HidePopup();
        }

        /// <summary>
        /// The MouseDown handlers exist only while this popup is open; a click on either radio
        /// button then checks it, stages a change, checks the checkout button and hides the
        /// drop-down.
        /// </summary>
        private void popupControlContainerCheckOut_Popup(object sender, EventArgs e)
        {
            SendKeys.Send("{Tab}");

            //allow clicks to make changes
            this.radioButtonCheckOutAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButtonCheckOutOption_Click);
            this.radioButtonCheckOutSelected.MouseDown += new System.Windows.Forms.MouseEventHandler(this.radioButtonCheckOutOption_Click);
        }

        /// <summary>
        /// Saves the radio choice, then commits any staged change, then refreshes the tooltip to
        /// match the committed state.
        /// </summary>
        private void popupControlContainerCheckOut_CloseUp(object sender, EventArgs e)
        {
            //save the preferences
            this.SavePreferences(m_sectionKey);

            //update the checkout option
            this.markFileForCheckout();
            this.setCheckoutToolTips();

            //restrict clicks to change anything until we close this popup
            this.radioButtonCheckOutAll.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.radioButtonCheckOutOption_Click);
            this.radioButtonCheckOutSelected.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.radioButtonCheckOutOption_Click);
        }

        private void buttonCloseCheckoutContainer_Click(object sender, EventArgs e)
        {
            popupControlContainerCheckOut.HidePopup();
        }

        /// <summary>
        /// Toggling the button commits at once, unlike radio changes, which wait for the popup to
        /// close.
        /// </summary>
        private void dropDownButtonCheckout_CheckChanged(object sender, EventArgs e)
        {
            //Indicate that the setting is staged to change
            this.m_checkoutSettingDirty = true;
            this.markFileForCheckout();

            this.SavePreferences(m_sectionKey);
            this.setCheckoutToolTips();
        }

        /// <summary>
        /// Choosing a mode implies that checkout is wanted, so the button is checked as well.
        /// </summary>
        private void radioButtonCheckOutAll_CheckedChanged(object sender, EventArgs e)
        {
            //Set the button as if it checkbox was clicked
            this.dropDownButtonCheckout.IsChecked = true;
            //Indicate that the setting is staged to change
            this.m_checkoutSettingDirty = true;
        }

        private void radioButtonCheckOutSelected_CheckedChanged(object sender, EventArgs e)
        {
            //Set the button as if it checkbox was clicked
            this.dropDownButtonCheckout.IsChecked = true;
            //Indicate that the setting is staged to change
            this.m_checkoutSettingDirty = true;
        }

        /// <summary>
        /// A sender that is not a RadioButton skips the Checked assignment but still stages the
        /// change.
        /// </summary>
        private void radioButtonCheckOutOption_Click(object sender, EventArgs e)
        {
            if ((sender as RadioButton) != null)
                (sender as RadioButton).Checked = true;

            this.m_checkoutSettingDirty = true;
            this.dropDownButtonCheckout.IsChecked = true;
            this.dropDownButtonCheckout.DropDownControl.Hide();
        }

        private void setCheckoutToolTips()
        {
            // There are four outcomes from the button state and the "all" radio; for example,
            // unchecked with "all" gives ToolTipCheckOutAll.
            string tooltipCheckout = string.Empty;
            if (this.dropDownButtonCheckout.IsChecked)
            {
                tooltipCheckout = Resource.ToolTipCheckOutSourceChecked;
                if (this.radioButtonCheckOutAll.Checked)
                    tooltipCheckout = Resource.ToolTipCheckOutAllChecked;
            }
            else
            {
                tooltipCheckout = Resource.ToolTipCheckOutSource;
                if (this.radioButtonCheckOutAll.Checked)
                    tooltipCheckout = Resource.ToolTipCheckOutAll;
            }

            this.dropDownButtonCheckout.ToolTip = tooltipCheckout;
        }

        private void AcquireFilesRelationshipGatheringSettingsControl_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the separator line exactly as tall as the checkout button after any resize.
            this.verticalEdge2.Height = this.dropDownButtonCheckout.Height;
        }

        /// <summary>
        /// Disposing components also disposes both popup containers, because they were created with
        /// that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table holds the separator, the checkout button and the comments button in columns 0
        /// to 2. The popups are children of this control, raised to the front by SetChildIndex and
        /// attached to barManager1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcquireFilesRelationshipGatheringSettingsControl));
            this.dropDownButton4 = new DevExpress.XtraEditors.DropDownButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.verticalEdge2 = new DevExpress.XtraEditors.SeparatorControl();
            this.dropDownButtonCheckout = new DropDownCheckButton();
            this.popupControlContainerCheckOut = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonCheckOutSelected = new System.Windows.Forms.RadioButton();
            this.radioButtonCheckOutAll = new System.Windows.Forms.RadioButton();
            this.buttonCloseCheckoutContainer = new DevExpress.XtraEditors.ButtonEdit();
            this.commentsButton = new DropDownCheckButton();
            this.popupControlContainerComments = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.textBoxComments = new System.Windows.Forms.RichTextBox();
            this.buttonCloseCommentsContainer = new DevExpress.XtraEditors.ButtonEdit();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verticalEdge2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerCheckOut)).BeginInit();
            this.popupControlContainerCheckOut.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseCheckoutContainer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerComments)).BeginInit();
            this.popupControlContainerComments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseCommentsContainer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // dropDownButton4
            // 
            this.dropDownButton4.ImageOptions.Image = Resource.Comment_48;
            resources.ApplyResources(this.dropDownButton4, "dropDownButton4");
            this.dropDownButton4.Name = "dropDownButton4";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.verticalEdge2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.dropDownButtonCheckout, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.commentsButton, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // verticalEdge2
            // 
            this.verticalEdge2.AutoSizeMode = true;
            resources.ApplyResources(this.verticalEdge2, "verticalEdge2");
            this.verticalEdge2.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            this.verticalEdge2.LineThickness = 1;
            this.verticalEdge2.Name = "verticalEdge2";
            // 
            // dropDownButtonCheckout
            // 
            resources.ApplyResources(this.dropDownButtonCheckout, "dropDownButtonCheckout");
            this.dropDownButtonCheckout.DropDownControl = this.popupControlContainerCheckOut;
            this.dropDownButtonCheckout.Image = Resource.Checkout_48;
            this.dropDownButtonCheckout.Name = "dropDownButtonCheckout";
            this.dropDownButtonCheckout.CheckChanged += new System.EventHandler(this.dropDownButtonCheckout_CheckChanged);
            // 
            // popupControlContainerCheckOut
            // 
            resources.ApplyResources(this.popupControlContainerCheckOut, "popupControlContainerCheckOut");
            this.popupControlContainerCheckOut.BorderStyle = BorderStyles.NoBorder;
            this.popupControlContainerCheckOut.Controls.Add(this.panel2);
            this.popupControlContainerCheckOut.Controls.Add(this.buttonCloseCheckoutContainer);
            this.popupControlContainerCheckOut.Manager = this.barManager1;
            this.popupControlContainerCheckOut.Name = "popupControlContainerCheckOut";
            this.popupControlContainerCheckOut.CloseUp += new System.EventHandler(this.popupControlContainerCheckOut_CloseUp);
            this.popupControlContainerCheckOut.Popup += new System.EventHandler(this.popupControlContainerCheckOut_Popup);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.radioButtonCheckOutSelected);
            this.panel2.Controls.Add(this.radioButtonCheckOutAll);
            this.panel2.Name = "panel2";
            // 
            // radioButtonCheckOutSelected
            // 
            resources.ApplyResources(this.radioButtonCheckOutSelected, "radioButtonCheckOutSelected");
            this.radioButtonCheckOutSelected.Name = "radioButtonCheckOutSelected";
            this.radioButtonCheckOutSelected.TabStop = true;
            this.radioButtonCheckOutSelected.UseVisualStyleBackColor = true;
            // 
            // radioButtonCheckOutAll
            // 
            resources.ApplyResources(this.radioButtonCheckOutAll, "radioButtonCheckOutAll");
            this.radioButtonCheckOutAll.Name = "radioButtonCheckOutAll";
            this.radioButtonCheckOutAll.TabStop = true;
            this.radioButtonCheckOutAll.UseVisualStyleBackColor = true;
            // 
            // buttonCloseCheckoutContainer
            // 
            resources.ApplyResources(this.buttonCloseCheckoutContainer, "buttonCloseCheckoutContainer");
            this.buttonCloseCheckoutContainer.Name = "buttonCloseCheckoutContainer";
            this.buttonCloseCheckoutContainer.Properties.AllowFocused = false;
            this.buttonCloseCheckoutContainer.Properties.AutoHeight = ((bool)(resources.GetObject("buttonCloseCheckoutContainer.Properties.AutoHeight")));
            this.buttonCloseCheckoutContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonCloseCheckoutContainer.Properties.Buttons"))))});
            this.buttonCloseCheckoutContainer.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.buttonCloseCheckoutContainer.TabStop = false;
            this.buttonCloseCheckoutContainer.Click += new System.EventHandler(this.buttonCloseCheckoutContainer_Click);
            // 
            // commentsButton
            // 
            resources.ApplyResources(this.commentsButton, "commentsButton");
            this.commentsButton.DropDownControl = this.popupControlContainerComments;
            this.commentsButton.Image = Resource.Comment_48;
            this.commentsButton.Name = "commentsButton";
            this.commentsButton.ShowArrow = false;
            this.commentsButton.CheckChanging += new System.EventHandler<DropDownCheckButton.CheckChangingEventArgs>(this.commentsButton_CheckChanging);
            // 
            // popupControlContainerComments
            // 
            this.popupControlContainerComments.BorderStyle = BorderStyles.NoBorder;
            this.popupControlContainerComments.Controls.Add(this.textBoxComments);
            this.popupControlContainerComments.Controls.Add(this.buttonCloseCommentsContainer);
            resources.ApplyResources(this.popupControlContainerComments, "popupControlContainerComments");
            this.popupControlContainerComments.Manager = this.barManager1;
            this.popupControlContainerComments.Name = "popupControlContainerComments";
            this.popupControlContainerComments.CloseUp += new System.EventHandler(this.popupControlContainerComments_CloseUp);
            this.popupControlContainerComments.Popup += new System.EventHandler(this.popupControlContainerComments_Popup);
            // 
            // textBoxComments
            // 
            this.textBoxComments.DetectUrls = false;
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.Name = "textBoxComments";
            // 
            // buttonCloseCommentsContainer
            // 
            resources.ApplyResources(this.buttonCloseCommentsContainer, "buttonCloseCommentsContainer");
            this.buttonCloseCommentsContainer.Name = "buttonCloseCommentsContainer";
            this.buttonCloseCommentsContainer.Properties.AllowFocused = false;
            this.buttonCloseCommentsContainer.Properties.AutoHeight = ((bool)(resources.GetObject("buttonCloseCommentsContainer.Properties.AutoHeight")));
            this.buttonCloseCommentsContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonCloseCommentsContainer.Properties.Buttons"))))});
            this.buttonCloseCommentsContainer.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.buttonCloseCommentsContainer.TabStop = false;
            this.buttonCloseCommentsContainer.Click += new System.EventHandler(this.buttonCloseCommentsContainer_Click);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 1;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // AcquireFilesRelationshipGatheringSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupControlContainerCheckOut);
            this.Controls.Add(this.popupControlContainerComments);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "AcquireFilesRelationshipGatheringSettingsControl";
            this.SizeChanged += new System.EventHandler(this.AcquireFilesRelationshipGatheringSettingsControl_SizeChanged);
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            this.Controls.SetChildIndex(this.popupControlContainerComments, 0);
            this.Controls.SetChildIndex(this.popupControlContainerCheckOut, 0);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verticalEdge2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerCheckOut)).EndInit();
            this.popupControlContainerCheckOut.ResumeLayout(false);
            this.popupControlContainerCheckOut.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseCheckoutContainer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerComments)).EndInit();
            this.popupControlContainerComments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseCommentsContainer.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
