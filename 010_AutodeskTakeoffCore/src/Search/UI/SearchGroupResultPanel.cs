/*
 * A user control that shows one takeoff entity's name and remarks, with Select, Edit and Close
 * buttons. PopulatePanel fills the labels either from an entity, which enables Edit and Select, or
 * from plain text, which disables them. The button handlers act only after searchControl has been
 * set. Each one makes sure the "VIEWSEARCH" command is checked and then executes it. Select also
 * puts the stored entity into the instance's selection set and runs a locate command.
 * SetControlFontSize rebuilds each child control's font at one size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.Search.UI
{
    public partial class SearchGroupResultPanel : UserControl
    {
        /// <summary>
        /// Comes from the constructor and is used for the selection set and the locate command,
        /// while "VIEWSEARCH" is looked up through the search control's instance.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Set only by the entity overload of PopulatePanel; the text overload leaves it holding
        /// the earlier entity.
        /// </summary>
        private ITakeoffEntity mTakeoffEntity;
        /// <summary>
        /// While this is null, all three button handlers do nothing.
        /// </summary>
        private SearchControl mSearchControl;
        /// <summary>
        /// Changed only by SetControlFontSize and reported by FontSize.
        /// </summary>
        private float mFontSize = 8.25f;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="takeoffInstance">take off instance</param>
        public SearchGroupResultPanel(ITakeoffInstance takeoffInstance)
        {
            InitializeComponent();
            mTakeoffInstance = takeoffInstance;
        }

        /// <summary>
        /// sets and gets the search control.
        /// </summary>
        public SearchControl searchControl
        {
            get { return mSearchControl; } 
            set { mSearchControl = value; }
        }

        public float FontSize
        {
            get { return mFontSize; }
        }

        /// <summary>
        /// On selecting the search result this will populate the group result panel information.
        /// </summary>
        /// <param name="tg">take off entity</param>
        public void PopulatePanel(ITakeoffEntity tg)
        {
            // A null entity leaves the panel's previous text and button states as they were.
            if (tg == null)
                return;

            mEntityName.Text = tg.Name;
            mTakeoffEntity = tg;
            if (!string.IsNullOrEmpty(tg.Remarks))
            {
                // A period is always appended, so remarks "Check wall" show as "Check wall."; null
                // or empty remarks show the resource none text plus a period.
                mDrescription.Text = tg.Remarks + ".";
            }
            else
            {
                mDrescription.Text = Core.Properties.Resources.STR_NONE + ".";
            }

            // Enable buttons
            mEdit.Enabled = true;
            mSelect.Enabled = true;
        }

        /// <summary>
        /// Shows the caller's text exactly as given, with no period added, and disables Edit and
        /// Select.
        /// </summary>
        public void PopulatePanel(string EntityName, string Drescription)
        {
            mEntityName.Text = EntityName;
            mDrescription.Text = Drescription;


            // Disable buttons
            mEdit.Enabled = false;
            mSelect.Enabled = false;
        }

        /// <summary>
        /// called to set font size
        /// </summary>
        public void SetControlFontSize(float FontSize)
        {
            mFontSize = FontSize;
            // Each new Font keeps the control's current family but sets its own style: the
            // buttons, entity name and group box are bold, the rest regular.
            mSelect.Font = new Font(this.mSelect.Font.FontFamily, FontSize, FontStyle.Bold);
            mEdit.Font = new Font(this.mEdit.Font.FontFamily, FontSize, FontStyle.Bold);
            label1.Font = new Font(this.label1.Font.FontFamily, FontSize, FontStyle.Regular);
            mEntityName.Font = new Font(this.mEntityName.Font.FontFamily, FontSize, FontStyle.Bold);
            mDrescription.Font = new Font(this.mDrescription.Font.FontFamily, FontSize, FontStyle.Regular);
            mName.Font = new Font(this.mName.Font.FontFamily, FontSize, FontStyle.Regular);
            mRemark.Font = new Font(this.mRemark.Font.FontFamily, FontSize, FontStyle.Regular);
            mDrescriptiongroupBox.Font = new Font(this.mDrescriptiongroupBox.Font.FontFamily, FontSize, FontStyle.Bold);
            this.Invalidate();
        }

        /// <summary>
        /// called when the select button is selected
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void mSelect_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                ACommand viewCmd = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                // Checked is only ever switched on here, never off, so Execute always runs with
                // the command checked.
                if (!viewCmd.Checked)
                {
                    viewCmd.Checked = true;
                }
                viewCmd.Execute();

                // The list holds only the entity currently shown, because Select takes a
                // collection.
                List<ITakeoffEntity> selectTakeoffEntityList = new List<ITakeoffEntity>();
                selectTakeoffEntityList.Add(mTakeoffEntity);
                mTakeoffInstance.TakeoffCore.SelectionSet.Select<ITakeoffEntity>(selectTakeoffEntityList);

                // Runs after the selection step, so it sees the entity just selected.
                ContextLocateInstanceCommand locateInstanceCommand = new ContextLocateInstanceCommand(mTakeoffInstance);
                locateInstanceCommand.DoExecute();
            }
        }


        /// <summary>
        /// called when the edit butoon is selected
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void mEdit_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                // Edit does the same as the first part of Select but selects nothing.
                ACommand viewCmd = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!viewCmd.Checked)
                {
                    viewCmd.Checked = true;
                }
                viewCmd.Execute();

            }
        }

        private void mClose_Click(object sender, EventArgs e)
        {
            if (mSearchControl != null)
            {
                // Close runs the same checked "VIEWSEARCH" step as Edit.
                ACommand viewCmd = mSearchControl.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
                if (!viewCmd.Checked)
                {
                    viewCmd.Checked = true;
                }
                viewCmd.Execute();
            }
        }
    }
}
