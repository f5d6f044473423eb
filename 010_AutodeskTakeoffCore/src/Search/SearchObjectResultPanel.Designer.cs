using Autodesk.Takeoff.Core.Search.UI;
namespace Autodesk.Takeoff.Core.Search
{
    partial class SearchObjectResultPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button mSelectButton;
        private System.Windows.Forms.Button mEdit;
        private System.Windows.Forms.Label mEntityName;
        private System.Windows.Forms.Label mHeightLabel;
        private System.Windows.Forms.Label mWidthLabel;
        private System.Windows.Forms.Label mWidth;
        private System.Windows.Forms.Label mHeight;      
        private System.Windows.Forms.RichTextBox mDescriptionrichTextBox;
        private System.Windows.Forms.Panel mColorSign;
        private System.Windows.Forms.Label mQty1UOM;
        private System.Windows.Forms.Label mQty1UOMLabel;
        private System.Windows.Forms.Label mQty1;
        private System.Windows.Forms.Label mQty1label;
        private System.Windows.Forms.GroupBox mDescriptiongroupBox;
        private System.Windows.Forms.GroupBox mTypeGroupBox;
        private System.Windows.Forms.Label mType;
        private System.Windows.Forms.GroupBox mDimensionGroupBox;
        private System.Windows.Forms.GroupBox mCustDatagroupBox;
        private System.Windows.Forms.GroupBox mAssemblyGroupBox;
        private System.Windows.Forms.RichTextBox mAssembly; 
        private System.Windows.Forms.GroupBox mRemarkGroupBox;
        private System.Windows.Forms.RichTextBox mRemark;
        private System.Windows.Forms.Button mClose;
        private System.Windows.Forms.Label mThinkness;
        private System.Windows.Forms.Label mThinknesslabel;
        private System.Windows.Forms.Label mMaterialCostlabel;
        private System.Windows.Forms.Label mMaterialCost;
        private System.Windows.Forms.Label mLaborCostLabel;
        private System.Windows.Forms.Label mLaborCost;
        private System.Windows.Forms.Label mEquipmentCostLabel;
        private System.Windows.Forms.Label mEquipmentCost;
        private System.Windows.Forms.Label mBaseQuantity;
        private System.Windows.Forms.Label mBaseQuantitylabel;

        private Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance mTakeoffInstance;
		private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity;

        private Autodesk.Takeoff.Core.Search.UI.SearchControl mSearchControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchObjectResultPanel));
            this.mSelectButton = new System.Windows.Forms.Button();
            this.mEdit = new System.Windows.Forms.Button();
            this.mEntityName = new System.Windows.Forms.Label();
            this.mHeightLabel = new System.Windows.Forms.Label();            
            this.mWidthLabel = new System.Windows.Forms.Label();
            this.mWidth = new System.Windows.Forms.Label();
            this.mHeight = new System.Windows.Forms.Label();
            this.mDescriptionrichTextBox = new System.Windows.Forms.RichTextBox();
            this.mColorSign = new System.Windows.Forms.Panel();
            this.mQty1UOM = new System.Windows.Forms.Label();
            this.mQty1UOMLabel = new System.Windows.Forms.Label();
            this.mQty1 = new System.Windows.Forms.Label();
            this.mQty1label = new System.Windows.Forms.Label();
            this.mDescriptiongroupBox = new System.Windows.Forms.GroupBox();
            this.mTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.mType = new System.Windows.Forms.Label();
            this.mDimensionGroupBox = new System.Windows.Forms.GroupBox();
            this.mThinkness = new System.Windows.Forms.Label();
            this.mThinknesslabel = new System.Windows.Forms.Label();
            this.mCustDatagroupBox = new System.Windows.Forms.GroupBox();
            this.mBaseQuantity = new System.Windows.Forms.Label();
            this.mBaseQuantitylabel = new System.Windows.Forms.Label();
            this.mMaterialCostlabel = new System.Windows.Forms.Label();
            this.mMaterialCost = new System.Windows.Forms.Label();
            this.mLaborCostLabel = new System.Windows.Forms.Label();
            this.mLaborCost = new System.Windows.Forms.Label();
            this.mEquipmentCostLabel = new System.Windows.Forms.Label();
            this.mEquipmentCost = new System.Windows.Forms.Label();
            this.mAssemblyGroupBox = new System.Windows.Forms.GroupBox();
            this.mAssembly = new System.Windows.Forms.RichTextBox();
            this.mRemarkGroupBox = new System.Windows.Forms.GroupBox();
            this.mRemark = new System.Windows.Forms.RichTextBox();
            this.mClose = new System.Windows.Forms.Button();
            this.mDescriptiongroupBox.SuspendLayout();
            this.mTypeGroupBox.SuspendLayout();
            this.mDimensionGroupBox.SuspendLayout();
            this.mCustDatagroupBox.SuspendLayout();
            this.mAssemblyGroupBox.SuspendLayout();
            this.mRemarkGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelectButton
            // 
            resources.ApplyResources(this.mSelectButton, "mSelectButton");
            this.mSelectButton.Name = "mSelectButton";
            this.mSelectButton.UseVisualStyleBackColor = true;
            this.mSelectButton.Click += new System.EventHandler(this.mSelectButton_Click);
            // 
            // mEdit
            // 
            resources.ApplyResources(this.mEdit, "mEdit");
            this.mEdit.Name = "mEdit";
            this.mEdit.UseVisualStyleBackColor = true;
            this.mEdit.Click += new System.EventHandler(this.mEdit_Click);
            // 
            // mEntityName
            // 
            resources.ApplyResources(this.mEntityName, "mEntityName");
            this.mEntityName.Name = "mEntityName";
            // 
            // mHeightLabel
            // 
            resources.ApplyResources(this.mHeightLabel, "mHeightLabel");
            this.mHeightLabel.Name = "mHeightLabel";
            // 
            // mWidthLabel
            // 
            resources.ApplyResources(this.mWidthLabel, "mWidthLabel");
            this.mWidthLabel.Name = "mWidthLabel";
            // 
            // mWidth
            // 
            resources.ApplyResources(this.mWidth, "mWidth");
            this.mWidth.Name = "mWidth";
            // 
            // mHeight
            // 
            resources.ApplyResources(this.mHeight, "mHeight");
            this.mHeight.Name = "mHeight";
            // 
            // mDescriptionrichTextBox
            // 
            resources.ApplyResources(this.mDescriptionrichTextBox, "mDescriptionrichTextBox");
            this.mDescriptionrichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.mDescriptionrichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mDescriptionrichTextBox.Name = "mDescriptionrichTextBox";
            this.mDescriptionrichTextBox.ReadOnly = true;
            // 
            // mColorSign
            // 
            this.mColorSign.BackColor = System.Drawing.Color.Cyan;
            resources.ApplyResources(this.mColorSign, "mColorSign");
            this.mColorSign.MaximumSize = new System.Drawing.Size(13, 13);
            this.mColorSign.MinimumSize = new System.Drawing.Size(13, 13);
            this.mColorSign.Name = "mColorSign";
            // 
            // mQty1UOM
            // 
            resources.ApplyResources(this.mQty1UOM, "mQty1UOM");
            this.mQty1UOM.Name = "mQty1UOM";
            // 
            // mQty1UOMLabel
            // 
            resources.ApplyResources(this.mQty1UOMLabel, "mQty1UOMLabel");
            this.mQty1UOMLabel.Name = "mQty1UOMLabel";
            // 
            // mQty1
            // 
            resources.ApplyResources(this.mQty1, "mQty1");
            this.mQty1.Name = "mQty1";
            // 
            // mQty1label
            // 
            resources.ApplyResources(this.mQty1label, "mQty1label");
            this.mQty1label.Name = "mQty1label";
            // 
            // mDescriptiongroupBox
            // 
            resources.ApplyResources(this.mDescriptiongroupBox, "mDescriptiongroupBox");
            this.mDescriptiongroupBox.Controls.Add(this.mDescriptionrichTextBox);
            this.mDescriptiongroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mDescriptiongroupBox.Name = "mDescriptiongroupBox";
            this.mDescriptiongroupBox.TabStop = false;
            // 
            // mTypeGroupBox
            // 
            resources.ApplyResources(this.mTypeGroupBox, "mTypeGroupBox");
            this.mTypeGroupBox.Controls.Add(this.mType);
            this.mTypeGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mTypeGroupBox.Name = "mTypeGroupBox";
            this.mTypeGroupBox.TabStop = false;
            // 
            // mType
            // 
            resources.ApplyResources(this.mType, "mType");
            this.mType.BackColor = System.Drawing.SystemColors.Window;
            this.mType.Name = "mType";
            // 
            // mDimensionGroupBox
            // 
            resources.ApplyResources(this.mDimensionGroupBox, "mDimensionGroupBox");
            this.mDimensionGroupBox.Controls.Add(this.mThinkness);
            this.mDimensionGroupBox.Controls.Add(this.mHeightLabel);
            this.mDimensionGroupBox.Controls.Add(this.mThinknesslabel);
            this.mDimensionGroupBox.Controls.Add(this.mHeight);
            this.mDimensionGroupBox.Controls.Add(this.mWidthLabel);
            this.mDimensionGroupBox.Controls.Add(this.mWidth);
            this.mDimensionGroupBox.Controls.Add(this.mQty1UOMLabel);
            this.mDimensionGroupBox.Controls.Add(this.mQty1UOM);
            this.mDimensionGroupBox.Controls.Add(this.mQty1label);
            this.mDimensionGroupBox.Controls.Add(this.mQty1);
            this.mDimensionGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mDimensionGroupBox.Name = "mDimensionGroupBox";
            this.mDimensionGroupBox.TabStop = false;
            // 
            // mThinkness
            // 
            resources.ApplyResources(this.mThinkness, "mThinkness");
            this.mThinkness.Name = "mThinkness";
            // 
            // mThinknesslabel
            // 
            resources.ApplyResources(this.mThinknesslabel, "mThinknesslabel");
            this.mThinknesslabel.Name = "mThinknesslabel";
            
            // 
            // mCustDatagroupBox
            // 
            resources.ApplyResources(this.mCustDatagroupBox, "mCustDatagroupBox");
            this.mCustDatagroupBox.Controls.Add(this.mBaseQuantity);
            this.mCustDatagroupBox.Controls.Add(this.mBaseQuantitylabel);
            this.mCustDatagroupBox.Controls.Add(this.mMaterialCostlabel);
            this.mCustDatagroupBox.Controls.Add(this.mMaterialCost);
            this.mCustDatagroupBox.Controls.Add(this.mLaborCostLabel);
            this.mCustDatagroupBox.Controls.Add(this.mLaborCost);
            this.mCustDatagroupBox.Controls.Add(this.mEquipmentCostLabel);
            this.mCustDatagroupBox.Controls.Add(this.mEquipmentCost);
            this.mCustDatagroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mCustDatagroupBox.Name = "mCustDatagroupBox";
            this.mCustDatagroupBox.TabStop = false;
            // 
            // mBaseQuantity
            // 
            resources.ApplyResources(this.mBaseQuantity, "mBaseQuantity");
            this.mBaseQuantity.Name = "mBaseQuantity";
            // 
            // mBaseQuantitylabel
            // 
            resources.ApplyResources(this.mBaseQuantitylabel, "mBaseQuantitylabel");
            this.mBaseQuantitylabel.Name = "mBaseQuantitylabel";
            // 
            // mMaterialCostlabel
            // 
            resources.ApplyResources(this.mMaterialCostlabel, "mMaterialCostlabel");
            this.mMaterialCostlabel.Name = "mMaterialCostlabel";
            // 
            // mMaterialCost
            // 
            resources.ApplyResources(this.mMaterialCost, "mMaterialCost");
            this.mMaterialCost.Name = "mMaterialCost";
            // 
            // mLaborCostLabel
            // 
            resources.ApplyResources(this.mLaborCostLabel, "mLaborCostLabel");
            this.mLaborCostLabel.Name = "mLaborCostLabel";
            // 
            // mLaborCost
            // 
            resources.ApplyResources(this.mLaborCost, "mLaborCost");
            this.mLaborCost.Name = "mLaborCost";
            // 
            // mEquipmentCostLabel
            // 
            resources.ApplyResources(this.mEquipmentCostLabel, "mEquipmentCostLabel");
            this.mEquipmentCostLabel.Name = "mEquipmentCostLabel";
            // 
            // mEquipmentCost
            // 
            resources.ApplyResources(this.mEquipmentCost, "mEquipmentCost");
            this.mEquipmentCost.Name = "mEquipmentCost";
            // 
            // mAssemblyGroupBox
            // 
            resources.ApplyResources(this.mAssemblyGroupBox, "mAssemblyGroupBox");
            this.mAssemblyGroupBox.Controls.Add(this.mAssembly);
            this.mAssemblyGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mAssemblyGroupBox.Name = "mAssemblyGroupBox";
            this.mAssemblyGroupBox.TabStop = false;
            // 
            // mAssembly
            // 
            resources.ApplyResources(this.mAssembly, "mAssembly");
            this.mAssembly.BackColor = System.Drawing.SystemColors.Window;
            this.mAssembly.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mAssembly.Name = "mAssembly";
            this.mAssembly.ReadOnly = true;
            // 
            // mRemarkGroupBox
            // 
            resources.ApplyResources(this.mRemarkGroupBox, "mRemarkGroupBox");
            this.mRemarkGroupBox.Controls.Add(this.mRemark);
            this.mRemarkGroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mRemarkGroupBox.Name = "mRemarkGroupBox";
            this.mRemarkGroupBox.TabStop = false;
            // 
            // mRemark
            // 
            resources.ApplyResources(this.mRemark, "mRemark");
            this.mRemark.BackColor = System.Drawing.SystemColors.Window;
            this.mRemark.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mRemark.Name = "mRemark";
            this.mRemark.ReadOnly = true;
            // 
            // mClose
            // 
            resources.ApplyResources(this.mClose, "mClose");
            this.mClose.Name = "mClose";
            this.mClose.UseVisualStyleBackColor = true;
            this.mClose.Click += new System.EventHandler(this.mClose_Click);
            // 
            // SearchObjectResultPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CausesValidation = false;
            this.Controls.Add(this.mClose);
            this.Controls.Add(this.mRemarkGroupBox);
            this.Controls.Add(this.mAssemblyGroupBox);
            this.Controls.Add(this.mCustDatagroupBox);
            this.Controls.Add(this.mDimensionGroupBox);
            this.Controls.Add(this.mTypeGroupBox);
            this.Controls.Add(this.mDescriptiongroupBox);
            this.Controls.Add(this.mColorSign);
            this.Controls.Add(this.mEntityName);
            this.Controls.Add(this.mEdit);
            this.Controls.Add(this.mSelectButton);
            this.MinimumSize = new System.Drawing.Size(300, 500);
            this.Name = "SearchObjectResultPanel";
            this.mDescriptiongroupBox.ResumeLayout(false);
            this.mTypeGroupBox.ResumeLayout(false);
            this.mTypeGroupBox.PerformLayout();
            this.mDimensionGroupBox.ResumeLayout(false);
            this.mDimensionGroupBox.PerformLayout();
            this.mCustDatagroupBox.ResumeLayout(false);
            this.mCustDatagroupBox.PerformLayout();
            this.mAssemblyGroupBox.ResumeLayout(false);
            this.mRemarkGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
    }
}
