/*
 * Shows the details of a single takeoff search result in a UserControl built from designer-made
 * labels, rich text boxes and group boxes. The constructor builds those controls and keeps the
 * takeoff instance. The host then assigns searchControl, and each button handler does nothing
 * until it has been set. Each of the three buttons first makes sure the "VIEWSEARCH" command is
 * checked and then executes it. Select also selects the stored entity and all of its descendants
 * and then runs a locate command, while SetControlFontSize resizes the text of most controls at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;


namespace Autodesk.Takeoff.Core.Search
{
    public partial class SearchObjectResultPanel : UserControl
    {
        /// <summary>
        /// Reported by FontSize and changed only by SetControlFontSize, so it holds the last size
        /// applied, starting at 8.25 points.
        /// </summary>
        private float mFontSize = 8.25f;

        public SearchObjectResultPanel(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
        {
            // Must run before anything else touches a control field, because the designer creates
            // every control here.
            InitializeComponent();
            mTakeoffInstance = takeoffInstance;
        }


        /// <summary>
        /// Until this is set, Select and Close skip their work and Edit returns early, so the host
        /// must assign it before the buttons do anything.
        /// </summary>
        public Autodesk.Takeoff.Core.Search.UI.SearchControl searchControl
        {
            get { return mSearchControl; }
            set { mSearchControl = value; }
        }


        /// <summary>
        /// Get the font size of the control
        /// </summary>
        public float FontSize
        {
            get { return mFontSize; }
        }

        public void PopulatePanel(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity)
        {
        }

        /// <summary>
        /// This overload takes no entity, so it disables Edit and Select and neither handler can
        /// run for this content.
        /// </summary>
        public void PopulatePanel(String EntityName,String Drescription)
        {
            mEntityName.Text = EntityName;
            mDescriptionrichTextBox.Text = Drescription;
            mEdit.Enabled = false;
            mSelectButton.Enabled = false;
        }

        private void mSelectButton_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                // Checked is forced to true before Execute, so the command always runs in its
                // checked state whatever it was before.
                ACommand mSearchCommand = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!mSearchCommand.Checked)
                {
                    mSearchCommand.Checked = true;
                }
                mSearchCommand.Execute();

                // The root entity goes first, then its descendants depth first: for root A with
                // children B (which has child D) and C, the list is [A, B, D, C].
                List<ITakeoffEntity> entitylist = new List<ITakeoffEntity>();
                entitylist.Add(mTakeoffEntity);
                AddChildEntltiies(entitylist, mTakeoffEntity);
                // The selection goes to this panel's own instance, while the command above is
                // looked up through the search control's instance.
                mTakeoffInstance.TakeoffCore.SelectionSet.Select<ITakeoffEntity>(entitylist);

                // Runs only after Select, so the selection set already holds the list when this
                // command executes.
                ContextLocateInstanceCommand mContextLocateInstanceCommand = new ContextLocateInstanceCommand(mTakeoffInstance);
                mContextLocateInstanceCommand.DoExecute();

            }
        }

        /// <summary>
        /// Appends every descendant of entity in pre-order, recursing once per level of the tree. A
        /// null entity adds nothing, which also covers a null mTakeoffEntity.
        /// </summary>
        private void AddChildEntltiies(IList<ITakeoffEntity> entitylist, ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            foreach (ITakeoffEntity mEntity in entity.Children)
            {
                entitylist.Add(mEntity);
                AddChildEntltiies(entitylist, mEntity);
            }
        }

        private void mEdit_Click(object sender, EventArgs e)
        {
            if (mSearchControl == null)  return;

            // Same checked-then-execute step as Select, after which the panel is refilled from
            // mTakeoffEntity through UpdatePanel.
            ACommand mSearchCommand = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
            if (!mSearchCommand.Checked)
            {
                mSearchCommand.Checked = true;
            }
            mSearchCommand.Execute();
            UpdatePanel(mTakeoffEntity);
        }

        /// <summary>
        /// Close only runs the "VIEWSEARCH" command. It does not dispose or hide this panel itself.
        /// </summary>
        private void mClose_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                ACommand mSearchCommand = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!mSearchCommand.Checked)
                {
                    mSearchCommand.Checked = true;
                }
                mSearchCommand.Execute();
               
            }
        }

        private void UpdatePanel(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity)
        {
            PopulatePanel(takeoffEntity);
        }

        /// <summary>
        /// Each control gets a new Font in its current family at the given size: buttons, the
        /// entity name and group boxes are bold, and the other texts are regular. mColorSign is
        /// left alone. Invalidate at the end asks for a repaint with the new fonts.
        /// </summary>
        public void SetControlFontSize(float FontSzie)
        {
            mFontSize = FontSzie;
            mSelectButton.Font = new Font(mSelectButton.Font.FontFamily, FontSzie, FontStyle.Bold);
            mEdit.Font = new Font(mEdit.Font.FontFamily, FontSzie, FontStyle.Bold);
            mEntityName.Font = new Font(mEntityName.Font.FontFamily, FontSzie, FontStyle.Bold);
            mHeightLabel.Font = new Font(mHeightLabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mWidthLabel.Font = new Font(mWidthLabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mWidth.Font = new Font(mWidth.Font.FontFamily, FontSzie, FontStyle.Regular);
            mHeight.Font = new Font(mHeight.Font.FontFamily, FontSzie, FontStyle.Regular);
            mDescriptionrichTextBox.Font = new Font(mDescriptionrichTextBox.Font.FontFamily, FontSzie, FontStyle.Regular);
            mQty1UOM.Font = new Font(mQty1UOM.Font.FontFamily, FontSzie, FontStyle.Regular);
            mQty1UOMLabel.Font = new Font(mQty1UOMLabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mQty1.Font = new Font(mQty1.Font.FontFamily, FontSzie, FontStyle.Regular);
            mQty1label.Font = new Font(mQty1label.Font.FontFamily, FontSzie, FontStyle.Regular);
            mDescriptiongroupBox.Font = new Font(mDescriptiongroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mTypeGroupBox.Font = new Font(mTypeGroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mType.Font = new Font(mType.Font.FontFamily, FontSzie, FontStyle.Regular);
            mDimensionGroupBox.Font = new Font(mDimensionGroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mThinkness.Font = new Font(mThinkness.Font.FontFamily, FontSzie, FontStyle.Regular);
            mThinknesslabel.Font = new Font(mThinknesslabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mCustDatagroupBox.Font = new Font(mCustDatagroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mEquipmentCost.Font = new Font(mEquipmentCost.Font.FontFamily, FontSzie, FontStyle.Regular);
            mEquipmentCostLabel.Font = new Font(mEquipmentCostLabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mMaterialCost.Font = new Font(mMaterialCost.Font.FontFamily, FontSzie, FontStyle.Regular);
            mMaterialCostlabel.Font = new Font(mMaterialCostlabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mLaborCost.Font = new Font(mLaborCost.Font.FontFamily, FontSzie, FontStyle.Regular);
            mLaborCostLabel.Font = new Font(mLaborCostLabel.Font.FontFamily, FontSzie, FontStyle.Regular);
            mAssemblyGroupBox.Font = new Font(mAssemblyGroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mAssembly.Font = new Font(mAssembly.Font.FontFamily, FontSzie, FontStyle.Regular);
            mRemarkGroupBox.Font = new Font(mRemarkGroupBox.Font.FontFamily, FontSzie, FontStyle.Bold);
            mRemark.Font = new Font(mRemark.Font.FontFamily, FontSzie, FontStyle.Regular);
            mClose.Font = new Font(mClose.Font.FontFamily, FontSzie, FontStyle.Bold);
            this.Invalidate();

        }
    }
}
