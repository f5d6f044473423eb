/*
 * Displays one search result in a WinForms panel: the entity name in a label, the description in a
 * read-only text box, and dimension and attribute labels grouped in boxes. The constructor builds
 * the child controls and stores the takeoff instance. The host must assign searchControl before
 * the Select, Edit and Close buttons do anything. All three buttons mark the command found under
 * "VIEWSEARCH" as checked and then execute it. Select also puts mTakeoffEntity into the core's
 * selection set and runs a locate command on the stored instance. SetControlFontSize rebuilds
 * every child's font at one size and records that size for FontSize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common;
using System.ComponentModel;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using System.Drawing;
using Autodesk.Takeoff.Core.Search;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.Search.UI
{    
    /// <summary>
    /// The Instance Result Panel
    /// </summary>
    public class SearchInstanceResultPanel : UserControl
    {

        #region members
        /// <summary>
        /// Starts at 8.25, which is the usual WinForms default control font size.
        /// SetControlFontSize replaces it and FontSize reads it back.
        /// </summary>
        private float mFontSize = 8.25f;
        public SearchInstanceResultPanel(ITakeoffInstance takeoffInstace)
        {
            // InitializeComponent has to run first, because every other member touches child
            // control fields that it creates.
            InitializeComponent();
            mTakeoffInstance = takeoffInstace;
        }

        SearchControl mSearchControl;
        /// <summary>
        /// The setter does no checks. While this stays null, the three button handlers do nothing,
        /// because each one tests it first.
        /// </summary>
        public SearchControl searchControl
        {
            get
            {
                return mSearchControl;
            }
            set
            {
                mSearchControl=value;
            }
        }

        /// <summary>
        /// Read-only. It reports the last size passed to SetControlFontSize, or 8.25 if that method
        /// has not been called.
        /// </summary>
        public float FontSize
        {
            get
            {
                return mFontSize;
            }
        }


        /// <summary>
        /// This is the entity that the Select button hands to the selection set as a one-element
        /// list.
        /// </summary>
        ITakeoffEntity mTakeoffEntity;
        /// <summary>
        /// This comes from the constructor and is used for selection and for the locate command.
        /// The command lookup in the handlers uses the search control's own TakeoffInstance
        /// instead.
        /// </summary>
        ITakeoffInstance mTakeoffInstance;
        #endregion members

        public void PopulatePanel(ITakeoffEntity ti)
        {
            return;
        }

        /// <summary>
        /// Populates The Panel
        /// </summary>
        /// <param name="EntityName"></param>
        /// <param name="Drescription"></param>
        public void PopulatePanel(string EntityName,string Drescription)
        {
            // Both buttons are disabled here, so a panel filled with only a name and a description
            // offers no Select or Edit action. Only EnableLabel(true) turns them back on.
            mEntityName.Text = EntityName;
            mDescription.Text = Drescription;
            mEditButton.Enabled = false;
            mSelectButton.Enabled = false;
        }

        /// <summary>
        /// Sets Resut Panel Font Size
        /// </summary>
        /// <param name="FontSize"></param>
        public void SetControlFontSize(float FontSize)
        {
            mFontSize = FontSize;
            // Each control gets a new Font that keeps its current family and takes the new size.
            // Buttons, the entity name and the group boxes are bold; the rest are regular. For
            // example, SetControlFontSize(10f) makes mEntityName 10-point bold in whatever family
            // it already had.
            mSelectButton.Font = new System.Drawing.Font(mSelectButton.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mEditButton.Font = new System.Drawing.Font(mEditButton.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mColorSign.Font = new System.Drawing.Font(mColorSign.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mComplexitylabel.Font = new System.Drawing.Font(mComplexitylabel.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mComplexity.Font = new System.Drawing.Font(mComplexity.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mLength.Font = new System.Drawing.Font(mLength.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mEntityName.Font = new System.Drawing.Font(mEntityName.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mDescription.Font = new System.Drawing.Font(mDescription.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mSegmentCount.Font = new System.Drawing.Font(mSegmentCount.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mNumItems.Font = new System.Drawing.Font(mNumItems.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mArea.Font = new System.Drawing.Font(mArea.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mPrimiter.Font = new System.Drawing.Font(mPrimiter.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mDescriptionGroupBox.Font = new System.Drawing.Font(mDescriptionGroupBox.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mDimensionGroupBox.Font = new System.Drawing.Font(mDimensionGroupBox.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mThinkness.Font = new System.Drawing.Font(mThinkness.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mThinknessLabel.Font = new System.Drawing.Font(mThinknessLabel.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mQty1.Font = new System.Drawing.Font(mQty1.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mQtyLabel.Font = new System.Drawing.Font(mQtyLabel.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mHeight.Font = new System.Drawing.Font(mHeight.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mHeightlabel.Font = new System.Drawing.Font(mHeightlabel.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mWidth.Font = new System.Drawing.Font(mWidth.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mWidthLabel.Font = new System.Drawing.Font(mWidthLabel.Font.FontFamily, FontSize, System.Drawing.FontStyle.Regular);
            mCustomAttributeGroupBox.Font = new System.Drawing.Font(mCustomAttributeGroupBox.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            mClose.Font = new System.Drawing.Font(mClose.Font.FontFamily, FontSize, System.Drawing.FontStyle.Bold);
            // Invalidate asks for a repaint so that the panel is redrawn after the font change.
            this.Invalidate();
        }

        /// <summary>
        /// Select Instance Result Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mSelectButton_Click(object sender, EventArgs e)
        {
            // Without a search control there is no core to look the command up from, so the click
            // is ignored.
            if (mSearchControl != null)
            {
                // If the command is unchecked it is switched to checked, so Execute always runs
                // with Checked true, whatever state it had before.
                ACommand acom = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!acom.Checked)
                {
                    acom.Checked = true;
                }
                acom.Execute();
                
                //select instance
                List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                // The single entity is wrapped in a list so it can be passed to the selection
                // set's Select call.
                entities.Add(mTakeoffEntity);
                mTakeoffInstance.TakeoffCore.SelectionSet.Select<ITakeoffEntity>(entities);
                // This locate command is built on the stored instance and run directly through
                // DoExecute. It is not looked up by identifier like the command above, and it runs
                // after the selection has been set.
                ContextLocateInstanceCommand lic = new ContextLocateInstanceCommand(mTakeoffInstance);

                lic.DoExecute();
            }
        }

        /// <summary>
        /// Edit Instance Result Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mEditButton_Click(object sender, EventArgs e)
        {
            // Edit repeats only the first half of Select. It checks and executes the "VIEWSEARCH"
            // command and does not touch the selection.
            if (mSearchControl != null)
            {
                ACommand acom = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!acom.Checked)
                {
                    acom.Checked = true;
                }
                acom.Execute();
            }
        }



        /// <summary>
        /// Close runs exactly the same sequence as Edit.
        /// </summary>
        private void mClose_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                ACommand acom = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!acom.Checked)
                {
                    acom.Checked = true;
                }
                acom.Execute();
            }
        }

        /// <summary>
        /// Sets the Control Enable State 
        /// </summary>
        /// <param name="enable"></param>
        private void EnableLabel(bool enable)
        {
            // This covers the buttons, labels, description and two of the group boxes.
            // mCustomAttributeGroupBox and mClose are left as they are, so the Close button stays
            // usable whatever is passed in.
            mSelectButton.Enabled = enable;
            mEditButton.Enabled = enable;
            mColorSign.Enabled = enable;
            mComplexitylabel.Enabled = enable;
            mComplexity.Enabled = enable;
            mLength.Enabled = enable;
            mEntityName.Enabled = enable;
            mDescription.Enabled = enable;
            mSegmentCount.Enabled = enable;
            mNumItems.Enabled = enable;
            mArea.Enabled = enable;
            mPrimiter.Enabled = enable;
            mDescriptionGroupBox.Enabled = enable;
            mDimensionGroupBox.Enabled = enable;
            mThinkness.Enabled = enable;
            mThinknessLabel.Enabled = enable;
            mQty1.Enabled = enable;
            mQtyLabel.Enabled = enable;
            mHeight.Enabled = enable;
            mHeightlabel.Enabled = enable;
            mWidth.Enabled = enable;
            mWidthLabel.Enabled = enable;
        }

        #region Designer Controls
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These child fields are created in InitializeComponent. Their text, position and size
        /// come from the resource file through ApplyResources, so layout changes belong in the
        /// designer resources rather than here.
        /// </summary>
        private System.Windows.Forms.Button mSelectButton;
        private System.Windows.Forms.Button mEditButton;
        private System.Windows.Forms.Label mColorSign;
        private System.Windows.Forms.Label mLength;
        private System.Windows.Forms.Label mEntityName;
        /// <summary>
        /// This is a borderless, read-only rich text box placed inside mDescriptionGroupBox.
        /// PopulatePanel writes the description into it.
        /// </summary>
        private System.Windows.Forms.RichTextBox mDescription;
        private System.Windows.Forms.Label mSegmentCount;
        private System.Windows.Forms.Label mNumItems;
        private System.Windows.Forms.Label mArea;
        private System.Windows.Forms.Label mPrimiter;
        private System.Windows.Forms.GroupBox mDescriptionGroupBox;
        /// <summary>
        /// This box holds the width, height, quantity and thickness label pairs. Its font is set
        /// separately from theirs in SetControlFontSize.
        /// </summary>
        private System.Windows.Forms.GroupBox mDimensionGroupBox;
        private System.Windows.Forms.Label mHeightlabel;
        private System.Windows.Forms.Label mWidth;
        private System.Windows.Forms.Label mWidthLabel;
        private System.Windows.Forms.Label mQty1;
        private System.Windows.Forms.Label mQtyLabel;
        private System.Windows.Forms.Label mHeight;
        /// <summary>
        /// This box holds only the complexity label pair.
        /// </summary>
        private System.Windows.Forms.GroupBox mCustomAttributeGroupBox;
        private System.Windows.Forms.Button mClose;
        private System.Windows.Forms.Label mThinknessLabel;
        private System.Windows.Forms.Label mThinkness;
        private System.Windows.Forms.Label mComplexity;
        private System.Windows.Forms.Label mComplexitylabel;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here. The child controls are disposed by
            // base.Dispose through the panel's Controls collection, which is why that call must
            // stay at the end.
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

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchInstanceResultPanel));
            this.mSelectButton = new System.Windows.Forms.Button();
            this.mEditButton = new System.Windows.Forms.Button();
            this.mColorSign = new System.Windows.Forms.Label();
            this.mLength = new System.Windows.Forms.Label();
            this.mEntityName = new System.Windows.Forms.Label();
            this.mDescription = new System.Windows.Forms.RichTextBox();
            this.mSegmentCount = new System.Windows.Forms.Label();
            this.mNumItems = new System.Windows.Forms.Label();
            this.mArea = new System.Windows.Forms.Label();
            this.mPrimiter = new System.Windows.Forms.Label();
            this.mDescriptionGroupBox = new System.Windows.Forms.GroupBox();
            this.mDimensionGroupBox = new System.Windows.Forms.GroupBox();
            this.mThinkness = new System.Windows.Forms.Label();
            this.mThinknessLabel = new System.Windows.Forms.Label();
            this.mQty1 = new System.Windows.Forms.Label();
            this.mQtyLabel = new System.Windows.Forms.Label();
            this.mHeight = new System.Windows.Forms.Label();
            this.mHeightlabel = new System.Windows.Forms.Label();
            this.mWidth = new System.Windows.Forms.Label();
            this.mWidthLabel = new System.Windows.Forms.Label();
            this.mCustomAttributeGroupBox = new System.Windows.Forms.GroupBox();
            this.mComplexity = new System.Windows.Forms.Label();
            this.mComplexitylabel = new System.Windows.Forms.Label();
            this.mClose = new System.Windows.Forms.Button();
            this.mDescriptionGroupBox.SuspendLayout();
            this.mDimensionGroupBox.SuspendLayout();
            this.mCustomAttributeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelectButton
            // 
            resources.ApplyResources(this.mSelectButton, "mSelectButton");
            this.mSelectButton.Name = "mSelectButton";
            this.mSelectButton.UseVisualStyleBackColor = true;
            this.mSelectButton.Click += new System.EventHandler(this.mSelectButton_Click);
            // 
            // mEditButton
            // 
            resources.ApplyResources(this.mEditButton, "mEditButton");
            this.mEditButton.Name = "mEditButton";
            this.mEditButton.UseVisualStyleBackColor = true;
            this.mEditButton.Click += new System.EventHandler(this.mEditButton_Click);
            // 
            // mColorSign
            // 
            this.mColorSign.BackColor = System.Drawing.Color.Cyan;
            resources.ApplyResources(this.mColorSign, "mColorSign");
            this.mColorSign.MaximumSize = new System.Drawing.Size(13, 13);
            this.mColorSign.MinimumSize = new System.Drawing.Size(13, 13);
            this.mColorSign.Name = "mColorSign";
            // 
            // mLength
            // 
            resources.ApplyResources(this.mLength, "mLength");
            this.mLength.Name = "mLength";
            // 
            // mEntityName
            // 
            resources.ApplyResources(this.mEntityName, "mEntityName");
            this.mEntityName.Name = "mEntityName";
            // 
            // mDescription
            // 
            resources.ApplyResources(this.mDescription, "mDescription");
            this.mDescription.BackColor = System.Drawing.SystemColors.Window;
            this.mDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mDescription.Name = "mDescription";
            this.mDescription.ReadOnly = true;
            // 
            // mSegmentCount
            // 
            resources.ApplyResources(this.mSegmentCount, "mSegmentCount");
            this.mSegmentCount.Name = "mSegmentCount";
            // 
            // mNumItems
            // 
            resources.ApplyResources(this.mNumItems, "mNumItems");
            this.mNumItems.Name = "mNumItems";
            // 
            // mArea
            // 
            resources.ApplyResources(this.mArea, "mArea");
            this.mArea.Name = "mArea";
            // 
            // mPrimiter
            // 
            resources.ApplyResources(this.mPrimiter, "mPrimiter");
            this.mPrimiter.Name = "mPrimiter";
            // 
            // mDescriptionGroupBox
            // 
            resources.ApplyResources(this.mDescriptionGroupBox, "mDescriptionGroupBox");
            this.mDescriptionGroupBox.Controls.Add(this.mDescription);
            this.mDescriptionGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mDescriptionGroupBox.Name = "mDescriptionGroupBox";
            this.mDescriptionGroupBox.TabStop = false;
            // 
            // mDimensionGroupBox
            // 
            resources.ApplyResources(this.mDimensionGroupBox, "mDimensionGroupBox");
            this.mDimensionGroupBox.Controls.Add(this.mThinkness);
            this.mDimensionGroupBox.Controls.Add(this.mThinknessLabel);
            this.mDimensionGroupBox.Controls.Add(this.mQty1);
            this.mDimensionGroupBox.Controls.Add(this.mQtyLabel);
            this.mDimensionGroupBox.Controls.Add(this.mHeight);
            this.mDimensionGroupBox.Controls.Add(this.mHeightlabel);
            this.mDimensionGroupBox.Controls.Add(this.mWidth);
            this.mDimensionGroupBox.Controls.Add(this.mWidthLabel);
            this.mDimensionGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mDimensionGroupBox.Name = "mDimensionGroupBox";
            this.mDimensionGroupBox.TabStop = false;
            // 
            // mThinkness
            // 
            resources.ApplyResources(this.mThinkness, "mThinkness");
            this.mThinkness.Name = "mThinkness";
            // 
            // mThinknessLabel
            // 
            resources.ApplyResources(this.mThinknessLabel, "mThinknessLabel");
            this.mThinknessLabel.Name = "mThinknessLabel";
            // 
            // mQty1
            // 
            resources.ApplyResources(this.mQty1, "mQty1");
            this.mQty1.BackColor = System.Drawing.SystemColors.Window;
            this.mQty1.Name = "mQty1";
            // 
            // mQtyLabel
            // 
            resources.ApplyResources(this.mQtyLabel, "mQtyLabel");
            this.mQtyLabel.BackColor = System.Drawing.SystemColors.Window;
            this.mQtyLabel.Name = "mQtyLabel";
            // 
            // mHeight
            // 
            resources.ApplyResources(this.mHeight, "mHeight");
            this.mHeight.BackColor = System.Drawing.SystemColors.Window;
            this.mHeight.Name = "mHeight";
            // 
            // mHeightlabel
            // 
            resources.ApplyResources(this.mHeightlabel, "mHeightlabel");
            this.mHeightlabel.BackColor = System.Drawing.SystemColors.Window;
            this.mHeightlabel.Name = "mHeightlabel";
            // 
            // mWidth
            // 
            resources.ApplyResources(this.mWidth, "mWidth");
            this.mWidth.BackColor = System.Drawing.SystemColors.Window;
            this.mWidth.Name = "mWidth";
            // 
            // mWidthLabel
            // 
            resources.ApplyResources(this.mWidthLabel, "mWidthLabel");
            this.mWidthLabel.BackColor = System.Drawing.SystemColors.Window;
            this.mWidthLabel.Name = "mWidthLabel";
            // 
            // mCustomAttributeGroupBox
            // 
            resources.ApplyResources(this.mCustomAttributeGroupBox, "mCustomAttributeGroupBox");
            this.mCustomAttributeGroupBox.Controls.Add(this.mComplexity);
            this.mCustomAttributeGroupBox.Controls.Add(this.mComplexitylabel);
            this.mCustomAttributeGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mCustomAttributeGroupBox.Name = "mCustomAttributeGroupBox";
            this.mCustomAttributeGroupBox.TabStop = false;
            // 
            // mComplexity
            // 
            resources.ApplyResources(this.mComplexity, "mComplexity");
            this.mComplexity.Name = "mComplexity";
            // 
            // mComplexitylabel
            // 
            resources.ApplyResources(this.mComplexitylabel, "mComplexitylabel");
            this.mComplexitylabel.Name = "mComplexitylabel";
            // 
            // mClose
            // 
            resources.ApplyResources(this.mClose, "mClose");
            this.mClose.Name = "mClose";
            this.mClose.UseVisualStyleBackColor = true;
            this.mClose.Click += new System.EventHandler(this.mClose_Click);
            // 
            // SearchInstanceResultPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mClose);
            this.Controls.Add(this.mCustomAttributeGroupBox);
            this.Controls.Add(this.mDimensionGroupBox);
            this.Controls.Add(this.mDescriptionGroupBox);
            this.Controls.Add(this.mPrimiter);
            this.Controls.Add(this.mArea);
            this.Controls.Add(this.mNumItems);
            this.Controls.Add(this.mSegmentCount);
            this.Controls.Add(this.mEntityName);
            this.Controls.Add(this.mLength);
            this.Controls.Add(this.mColorSign);
            this.Controls.Add(this.mEditButton);
            this.Controls.Add(this.mSelectButton);
            this.MinimumSize = new System.Drawing.Size(300, 454);
            this.Name = "SearchInstanceResultPanel";
            this.mDescriptionGroupBox.ResumeLayout(false);
            this.mDimensionGroupBox.ResumeLayout(false);
            this.mDimensionGroupBox.PerformLayout();
            this.mCustomAttributeGroupBox.ResumeLayout(false);
            this.mCustomAttributeGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Component Designer generated code
    } // End SearchInstanceResultPanel
    #endregion // Designer Controls
}
