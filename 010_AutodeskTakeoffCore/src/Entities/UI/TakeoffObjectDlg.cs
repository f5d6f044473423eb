using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UIHelper;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// The takeoff item dialog: name, code (WBS), remarks, type and the type's general page
    /// (the linear page for linear items, the undefined page for the others). Without an item it
    /// describes a new item of the chosen type. Apply raises OnApply and keeps the dialog open;
    /// the caller sets ApplySucceed and may hand it the item it made. A count, linear, area or
    /// volume item's quantities, time and costs are edited on the cost page beside it; an undefined
    /// item's are handed on as the item (or a new item of that type) has them.
    /// </summary>
    public class TakeoffObjectDlg : BaseDlg
    {
        private static readonly TakeoffEntityType[] ItemTypes =
        {
            TakeoffEntityType.Undefined, TakeoffEntityType.Count, TakeoffEntityType.Linear,
            TakeoffEntityType.Area, TakeoffEntityType.Volume
        };

        private ITakeoffInstance mTakeoffInstance;
        private ITakeoffEntity mTakeoffEntity;
        // A new item of the chosen type, made when the dialog has no item: its quantities, time
        // and costs are the ones the caller's new item gets.
        private ITakeoffItem mPrototype;
        private bool mIsModified;
        private bool mLoading;

        private TextBox mTextBoxName = new TextBox();
        private TextBox mTextBoxWBS = new TextBox();
        private TextBox mTextBoxRemarks = new TextBox();
        private ComboBox mComboBoxType = new ComboBox();
        private Panel mPanelGeneral = new Panel();
        private Control mGeneralPage;
        private TakeoffItemCostPropertyControl mCostPage;
        private TakeoffItemCostPropertyHelper mCostHelper;
        private Button mButtonApply = new Button();

        public event EventHandler OnApply;

        public TakeoffObjectDlg(ITakeoffInstance takeoffInstance, ITakeoffItem item)
        {
            mTakeoffInstance = takeoffInstance;
            mTakeoffEntity = item;
            mLoading = true;
            InitializeComponent();
            mComboBoxType.SelectedItem = item != null ? item.Type : TakeoffEntityType.Undefined;
            mTextBoxName.Text = item != null ? item.Name : Properties.Resources.STR_ITEM_DESCRIPTION;
            mTextBoxWBS.Text = item != null ? item.WBS : string.Empty;
            mTextBoxRemarks.Text = item != null ? item.Remarks : string.Empty;
            ShowGeneralPage();
            mLoading = false;
        }

        private void InitializeComponent()
        {
            ClientSize = new Size(850, 460);
            Text = Properties.Resources.STR_ITEM_DESCRIPTION;
            EntityPropertyRows.Add(this, "Name", mTextBoxName, 12);
            EntityPropertyRows.Add(this, "WBS", mTextBoxWBS, 40);
            EntityPropertyRows.Add(this, "Type", mComboBoxType, 68);
            EntityPropertyRows.Add(this, "Remarks", mTextBoxRemarks, 96);
            mTextBoxRemarks.Multiline = true;
            mTextBoxRemarks.Height = 44;
            mComboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (TakeoffEntityType type in ItemTypes)
            {
                mComboBoxType.Items.Add(type);
            }
            mPanelGeneral.Location = new Point(12, 148);
            mPanelGeneral.Size = new Size(396, 264);
            mPanelGeneral.AutoScroll = true;

            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(171, 425) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(252, 425) };
            mButtonApply.Text = "Apply";
            mButtonApply.Location = new Point(333, 425);
            mButtonApply.Click += (sender, e) => Apply();
            Controls.AddRange(new Control[] { mPanelGeneral, okButton, cancelButton, mButtonApply });
            AcceptButton = okButton;
            CancelButton = cancelButton;

            mTextBoxName.TextChanged += DataChanged;
            mTextBoxWBS.TextChanged += DataChanged;
            mTextBoxRemarks.TextChanged += DataChanged;
            mComboBoxType.SelectedIndexChanged += (sender, e) =>
            {
                if (!mLoading)
                {
                    ShowGeneralPage();
                    DataChanged(sender, e);
                }
            };
        }

        private void DataChanged(object sender, EventArgs e)
        {
            if (!mLoading)
            {
                mIsModified = true;
            }
        }

        /// <summary>
        /// Builds the general page of the chosen type, filled from the item when it has that type.
        /// </summary>
        private void ShowGeneralPage()
        {
            TakeoffEntityType type = SelectedType;
            ITakeoffItem item = mTakeoffEntity as ITakeoffItem;
            mPrototype = item == null || item.Type != type
                ? TakeoffEntityBuilder.CreateTakeoffItem(mTakeoffInstance, type, mTextBoxName.Text, true)
                : null;
            if (mGeneralPage != null)
            {
                mPanelGeneral.Controls.Remove(mGeneralPage);
                mGeneralPage.Dispose();
            }
            if (type == TakeoffEntityType.Linear)
            {
                LinearTakeoffObjectPropertyControl linearPage = new LinearTakeoffObjectPropertyControl(mTakeoffInstance, item);
                linearPage.DataChanged += (sender, e) => DataChanged(sender, e);
                mGeneralPage = linearPage;
            }
            else
            {
                mGeneralPage = new UndefinedTakeoffObjectPropertyControl(item);
            }
            mPanelGeneral.Controls.Add(mGeneralPage);

            // The cost page knows the quantity of each measured type; an undefined item has none.
            if (mCostPage != null)
            {
                Controls.Remove(mCostPage);
                mCostPage.Dispose();
                mCostPage = null;
                mCostHelper = null;
            }
            if (type != TakeoffEntityType.Undefined)
            {
                mCostPage = new TakeoffItemCostPropertyControl { Location = new Point(420, 12) };
                mCostHelper = new TakeoffItemCostPropertyHelper(type, mPrototype ?? item, mCostPage);
                mCostHelper.PopulateDataToControl();
                mCostHelper.DataChanged += DataChanged;
                Controls.Add(mCostPage);
            }
        }

        private void Apply()
        {
            ApplySucceed = false;
            if (OnApply != null)
            {
                OnApply(this, EventArgs.Empty);
            }
            if (ApplySucceed)
            {
                mIsModified = false;
            }
        }

        private TakeoffEntityType SelectedType
        {
            get { return mComboBoxType.SelectedItem is TakeoffEntityType ? (TakeoffEntityType)mComboBoxType.SelectedItem : TakeoffEntityType.Undefined; }
        }

        /// <summary>
        /// True when the user changed anything since the dialog opened or since the last
        /// successful Apply.
        /// </summary>
        public bool IsModifided
        {
            get { return mIsModified; }
        }

        /// <summary>
        /// The item the dialog edits; null while it describes a new item.
        /// </summary>
        public ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
            set { mTakeoffEntity = value; }
        }

        /// <summary>
        /// Set by the Apply handler: whether the dialog's data was applied.
        /// </summary>
        public bool ApplySucceed { get; set; }

        /// <summary>
        /// Whether the type can be chosen (on by default: the callers redefine an item whose type
        /// was changed).
        /// </summary>
        public bool AllowTypeModify
        {
            get { return mComboBoxType.Enabled; }
            set { mComboBoxType.Enabled = value; }
        }

        /// <summary>
        /// The type a new item starts with.
        /// </summary>
        public TakeoffEntityType InitialEntityType
        {
            get { return SelectedType; }
            set
            {
                mLoading = true;
                mComboBoxType.SelectedItem = Array.IndexOf(ItemTypes, value) >= 0 ? value : TakeoffEntityType.Undefined;
                ShowGeneralPage();
                mLoading = false;
            }
        }

        /// <summary>
        /// What the dialog holds. A text left as the item has it is handed on as the item's own
        /// value, so that only real changes become commands.
        /// </summary>
        public TakeoffItemDialogData Data
        {
            get
            {
                ITakeoffItem item = mTakeoffEntity as ITakeoffItem;
                ITakeoffItem reference = item != null && item.Type == SelectedType ? item : mPrototype;
                TakeoffItemDialogData data = new TakeoffItemDialogData();
                data.Name = EntityPropertyRows.Edited(mTextBoxName.Text, item != null ? item.Name : null);
                data.WBS = EntityPropertyRows.Edited(mTextBoxWBS.Text, item != null ? item.WBS : null);
                data.Remarks = EntityPropertyRows.Edited(mTextBoxRemarks.Text, item != null ? item.Remarks : null);
                data.ItemType = SelectedType;
                if (mCostHelper != null)
                {
                    data.QuantityInfo = mCostHelper.QuantityInfo;
                    data.TimeInfo = mCostHelper.TimeInfo;
                    data.CostComputationInfo = mCostHelper.CostComputationInfo;
                }
                else
                {
                    data.QuantityInfo = new QuantityGroupBoxInfo(
                        reference.Quantity1.DefaultFormula, reference.Quantity1.UomAbbreviation, string.Empty,
                        reference.Quantity2.DefaultFormula, reference.Quantity2.UomAbbreviation, string.Empty);
                    data.TimeInfo = new TimeInfo
                    {
                        UnitTime = reference.Time.UnitTime,
                        UOM = reference.Time.UomAbbreviation,
                        QuantityType = reference.Time.QuantityType
                    };
                    data.CostComputationInfo = new CostComputationInfo
                    {
                        MaterialUnitCost = reference.MaterialCost.UnitCost,
                        MaterialCostQuantityType = reference.MaterialCost.QuantityType,
                        LaborUnitCost = reference.LaborCost.UnitCost,
                        LaborCostQuantityType = reference.LaborCost.QuantityType,
                        SubcontractorUnitCost = reference.SubcontractorCost.UnitCost,
                        SubcontractorCostQuantityType = reference.SubcontractorCost.QuantityType,
                        EquipmentUnitCost = reference.EquipmentCost.UnitCost,
                        EquipmentCostQuantityType = reference.EquipmentCost.QuantityType
                    };
                }
                data.AddComponents = new List<ComponentInfo>();
                data.DeletedComponents = new List<ComponentInfo>();
                data.ModifiedComponents = new List<ComponentInfo>();
                data.ItemGeneralData = new GeneralData((ITakeoffItemGeneralData)mGeneralPage, reference);
                data.UserdefinedFields = reference.UserDefinedList;
                return data;
            }
        }

        /// <summary>
        /// The general page's values; a dimension box left empty (a new item's page) keeps the
        /// item's value, and the undefined page has no hatch, so an area item keeps its own.
        /// </summary>
        private class GeneralData : ITakeoffItemGeneralData
        {
            private ITakeoffItemGeneralData mPage;
            private ITakeoffHatch mHatch;

            public GeneralData(ITakeoffItemGeneralData page, ITakeoffItem reference)
            {
                mPage = page;
                IAreaTakeoffItem areaItem = reference as IAreaTakeoffItem;
                mHatch = page.HatchData == null && areaItem != null ? areaItem.Hatch : null;
            }

            public string HeightValue { get { return Typed(mPage.HeightValue); } }
            public string HeighUOM { get { return mPage.HeighUOM; } }
            public string WidthValue { get { return Typed(mPage.WidthValue); } }
            public string WidthUOM { get { return mPage.WidthUOM; } }
            public string ThicknessValue { get { return Typed(mPage.ThicknessValue); } }
            public string ThicknessUOM { get { return mPage.ThicknessUOM; } }
            public string Opacity { get { return mPage.Opacity; } }
            public int Symbol { get { return mPage.Symbol; } }
            public int SymbolSize { get { return mPage.SymbolSize; } }
            public Color Color { get { return mPage.Color; } }
            public double LineWidth { get { return mPage.LineWidth; } }
            public ITakeoffHatchData HatchData { get { return mHatch != null ? mHatch.Data : mPage.HatchData; } }
            public double HatchAngle { get { return mHatch != null ? mHatch.Angle : mPage.HatchAngle; } }
            private static string Typed(string value)
            {
                return string.IsNullOrEmpty(value) ? null : value;
            }

            public double HatchScale { get { return mHatch != null ? mHatch.Scale : mPage.HatchScale; } }
        }
    }
}
