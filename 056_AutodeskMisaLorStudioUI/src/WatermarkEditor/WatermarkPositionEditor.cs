/*
 * A Windows Forms control that edits where a watermark sits on an IPositionEditable model: either
 * XY placement with vertical and horizontal offsets, one shared unit and two alignments, or tiled
 * placement with a tile size. Setting Model loads the model's values into the controls through
 * UpdateProperties and then refreshes them on every PropertyChanged. User edits are not written to
 * the model here; each one becomes a SetPropertyCommand or WatermarkUnitChangeCommand passed to
 * CommandHandler.AddCommand. Two flags stop re-entry: mIsUpdating marks a model-to-control
 * refresh, and mIsChangingUnit marks the syncing of the two unit boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public partial class WatermarkPositionEditor : UserControl
    {
        /// <summary>
        /// Offset in pixels that a distance box is reset to when a non-center alignment is picked.
        /// It is converted to the selected unit first, so with Inches selected the box gets
        /// ConvertUnit(20, Pixels, Inches).
        /// </summary>
        private const double DEFAULT_NOT_ZERO_DOUBLE_OFFSET = 20.0;
        /// <summary>
        /// Offset a distance box is reset to when Center alignment is picked.
        /// </summary>
        private const double DEFAULT_ZERO_DOUBLE_OFFSET = 0;

        /// <summary>
        /// Model being edited; while it is null the whole control is disabled by the Model setter.
        /// </summary>
        private IPositionEditable mModel;

        /// <summary>
        /// While set, the handlers still adjust enabled state and decimal places but add no
        /// commands, so loading model values creates no undo entries.
        /// </summary>
        private bool mIsUpdating; // true if we are updating the UI
        /// <summary>
        /// Filled on first use by the CommandHandler property and reused after that.
        /// </summary>
        private CommandHandler mCommandHandler;

        /// <summary>
        /// Set while one unit box is changing the other, so the second box's SelectedIndexChanged
        /// returns at once instead of syncing back and calling ChangeUnit again.
        /// </summary>
        private bool mIsChangingUnit;

        #region "Constructor & Initialization"

        public WatermarkPositionEditor()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it fills combo boxes that
            // InitializeComponent creates.
            InitializeDropDown();
        }

        /// <summary>
        /// Detaches from the model's PropertyChanged if a model is still held when the control is
        /// finalized.
        /// </summary>
        ~WatermarkPositionEditor()
        {
            if (mModel != null)            
                mModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);            
        }

        #endregion

        /// <summary>
        /// UpdateProperties selects items by calling the same GetXxxComboBoxItem factories used
        /// here, so a selection only matches if those factories return items equal to the ones
        /// added.
        /// </summary>
        private void InitializeDropDown()
        {
            verticalDistanceUnitComboBox.Items.Clear();
            verticalDistanceAlignComboBox.Items.Clear();

            verticalDistanceAlignComboBox.Items.Clear();
            horDistanceAlignComboBox.Items.Clear();

            // Both unit boxes list these five units in this order; the alignment boxes list every
            // value of their enums.
            Unit[] units = new[] { Unit.Pixels, Unit.Inches, Unit.Centimeters, Unit.Millimeters, Unit.Points };
            verticalDistanceUnitComboBox.Items.AddRange(
                        units.Cast<Unit>().Select(unit => UnitComboBoxItem.GetUnitComboBoxItem(unit)).Cast<object>().ToArray());

            horDistanceUnitComboBox.Items.AddRange(
                        units.Cast<Unit>().Select(unit => UnitComboBoxItem.GetUnitComboBoxItem(unit)).Cast<object>().ToArray());
            
            verticalDistanceAlignComboBox.Items.AddRange(
                        Enum.GetValues(typeof(WatermarkVerticalAlignment))
                            .Cast<WatermarkVerticalAlignment>()
                            .Select(alignment => VerticalAlignmentComboBoxItem.GetVerticalAlignmentComboBoxItem(alignment))
                                .Cast<object>()
                            .ToArray());

            horDistanceAlignComboBox.Items.AddRange(
                        Enum.GetValues(typeof(WatermarkHorizontalAlignment))
                            .Cast<WatermarkHorizontalAlignment>()
                            .Select(alignment => HorizontalAlignmentComboBoxItem.GetHorizontalAlignmentComboBoxItem(alignment))
                                .Cast<object>()
                            .ToArray());
        }

        #region "Model Property changes"

        /// <summary>
        /// Write-only; the attributes hide it from the designer's property grid and give null as
        /// its default.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Browsable(false)]
        public IPositionEditable Model
        {
            set
            {
                // Assigning the same model again returns early, so the handler is never attached
                // twice.
                if (mModel == value)
                    return;

                // Detaching here stops changes on the previous model from refreshing this control.
                if (mModel != null)
                    mModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);

                mModel = value;

                if (mModel != null)
                {
                    // Controls are loaded before subscribing, so they already show the new model's
                    // values when the first PropertyChanged arrives.
                    UpdateProperties();
                    mModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
                }

                Enabled = mModel != null;
            }
        }

        /// <summary>
        /// Reloads every control whatever property changed, since the event's property name is not
        /// checked.
        /// </summary>
        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Setting the controls fires their change handlers; with mIsUpdating set, the radio
        /// buttons only update enabled state and the unit boxes only set decimal places, and none
        /// of them add a command.
        /// </summary>
        private void UpdateProperties()
        {
            if (mModel == null)
                return;

            mIsUpdating = true;

            if (mModel.IsXYPosition)
            {
                xyPositionRadioButton.Checked = true;
                UpdatePositionControlEnabled(true);
            }
            else
            {
                tilePositionRadioButton.Checked = true;
                UpdatePositionControlEnabled(false);
            }

            // The model has one Unit for both offsets, so both boxes show the same item.
            verticalDistanceUnitComboBox.SelectedItem = UnitComboBoxItem.GetUnitComboBoxItem(mModel.Unit);
            horDistanceUnitComboBox.SelectedItem = UnitComboBoxItem.GetUnitComboBoxItem(mModel.Unit);

            verticalDistanceAlignComboBox.SelectedItem = 
                VerticalAlignmentComboBoxItem.GetVerticalAlignmentComboBoxItem(mModel.VerticalAlignment);
            horDistanceAlignComboBox.SelectedItem = 
                HorizontalAlignmentComboBoxItem.GetHorizontalAlignmentComboBoxItem(mModel.HorizontalAlignment);

            // Offsets are doubles on the model; a value outside the NumericUpDown range set in
            // InitializeComponent makes the Value setter throw.
            vDistanceUpDown.Value = Convert.ToDecimal(mModel.YOffset);
            hDistanceUpDown.Value = Convert.ToDecimal(mModel.XOffset);
            // TileSize must lie within the tile size box's range of 1 to 999, or the setter
            // throws.
            tileSizeNumUpDown.Value = mModel.TileSize;

            mIsUpdating = false;
        }

        #endregion

        #region "Command Handler"

        private CommandHandler CommandHandler
        {
            get
            {
                // Looked up once with FindCommandHandler(this) and cached; the lookup is not
                // repeated once it returns a handler.
                return mCommandHandler ?? (mCommandHandler = CommandHandler.FindCommandHandler(this));
            }
        }

        #endregion

        private void xyPositionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both buttons when the choice flips, so acting only on the
            // button that became checked gives one command per switch.
            if (xyPositionRadioButton.Checked)            
                UpdatePositionType(true);          
        }

        private void UpdatePositionType(bool isXYPosition)
        {
            // Enabled state is updated even during a refresh so the controls match the model; only
            // user changes add a command.
            UpdatePositionControlEnabled(isXYPosition);

            if (mIsUpdating || mModel == null)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mModel, "IsXYPosition", isXYPosition,
                                                             LocalizedStrings.GetString("WatermarkPositionEditor.PositionTypeChanged")));
        }

        private void tilePositionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (tilePositionRadioButton.Checked)            
                UpdatePositionType(false);                                 
        }

        /// <summary>
        /// XY mode enables the offset, unit and alignment controls and disables the tile size box;
        /// tile mode is the reverse.
        /// </summary>
        private void UpdatePositionControlEnabled(bool isXYPosition)
        {
            tileSizeNumUpDown.Enabled = !isXYPosition;
            vDistanceUpDown.Enabled = isXYPosition;
            verticalDistanceUnitComboBox.Enabled = isXYPosition;
            verticalDistanceAlignComboBox.Enabled = isXYPosition;
            hDistanceUpDown.Enabled = isXYPosition;
            horDistanceUnitComboBox.Enabled = isXYPosition;
            horDistanceAlignComboBox.Enabled = isXYPosition;
        }

        private void vDistanceUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (mIsUpdating || mModel == null)
                return;

            double newValue = Convert.ToDouble(vDistanceUpDown.Value);

            // No command when the box already equals the model, for example box 12.5 and YOffset
            // 12.5.
            if (mModel.YOffset == newValue)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mModel, "YOffset", newValue,
                                                             LocalizedStrings.GetString("WatermarkPositionEditor.YOffsetChanged")));
        }

        private void hDistanceUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (mIsUpdating || mModel == null)
                return;

            double newValue = Convert.ToDouble(hDistanceUpDown.Value);

            if (mModel.XOffset == newValue)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mModel, "XOffset", newValue,
                                                             LocalizedStrings.GetString("WatermarkPositionEditor.XOffsetChanged")));
        }

        private void verticalDistanceUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIsChangingUnit)
                return;

            mIsChangingUnit = true;
            // Whichever unit box the user changes, the other is set to the same item and
            // ChangeUnit runs once.
            UnitComboBoxItem selectedUnit = (UnitComboBoxItem)verticalDistanceUnitComboBox.SelectedItem;
            horDistanceUnitComboBox.SelectedItem = selectedUnit;
            ChangeUnit(selectedUnit.Unit);
            mIsChangingUnit = false;            
        }

        private void horDistanceUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIsChangingUnit)
                return;

            mIsChangingUnit = true;
            UnitComboBoxItem selectedUnit = (UnitComboBoxItem)horDistanceUnitComboBox.SelectedItem;
            verticalDistanceUnitComboBox.SelectedItem = selectedUnit;
            ChangeUnit(selectedUnit.Unit);
            mIsChangingUnit = false;
        }

        /// <summary>
        /// Pixels show whole numbers and every other unit one decimal place, for example 2.5 in
        /// Centimeters. This runs even during a refresh; a command is added only for a user change
        /// to a different unit.
        /// </summary>
        private void ChangeUnit(Unit unit)
        {
            if (unit == Unit.Pixels)
            {
                vDistanceUpDown.DecimalPlaces = 0;
                hDistanceUpDown.DecimalPlaces = 0;
            }
            else
            {
                vDistanceUpDown.DecimalPlaces = 1;
                hDistanceUpDown.DecimalPlaces = 1;
            }

            if (mIsUpdating || mModel == null)
                return;

            if (mModel.Unit == unit)
                return;

            CommandHandler.AddCommand(new WatermarkUnitChangeCommand(mModel, unit));
        }

        /// <summary>
        /// Undoable unit change that also rescales the offsets; the base class keeps the new and
        /// old units as NewValue and OldValue.
        /// </summary>
        private class WatermarkUnitChangeCommand : DataCommand
        {
            private readonly IPositionEditable mModel;

            public WatermarkUnitChangeCommand(IPositionEditable model, Unit unit)
                    : base(unit, model.Unit, LocalizedStrings.GetString("WatermarkPositionEditor.UnitChanged"))
            {
                mModel = model;
            }

            public override void Execute()
            {
                base.Execute();
                Unit newUnit = (Unit)NewValue;
                Unit oldUnit = (Unit)OldValue;

                // The unit is set first, then both offsets are converted from the old unit to the
                // new one, so the position keeps its size in the new unit.
                mModel.Unit = newUnit;
                mModel.XOffset = WatermarkUnitConverter.ConvertUnit(mModel.XOffset, oldUnit, newUnit);
                mModel.YOffset = WatermarkUnitConverter.ConvertUnit(mModel.YOffset, oldUnit, newUnit);
            }

            public override void Undo()
            {
                base.Undo();
                Unit newUnit = (Unit)NewValue;
                Unit oldUnit = (Unit)OldValue;

                mModel.Unit = oldUnit;
                // Undo converts the current offsets back rather than restoring stored numbers.
                mModel.XOffset = WatermarkUnitConverter.ConvertUnit(mModel.XOffset, newUnit, oldUnit);
                mModel.YOffset = WatermarkUnitConverter.ConvertUnit(mModel.YOffset, newUnit, oldUnit);
            }
        }

        private void verticalDistanceAlignComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only when the user picks an item, not when
            // UpdateProperties sets SelectedItem.
            VerticalAlignmentComboBoxItem selectedItem = (VerticalAlignmentComboBoxItem)verticalDistanceAlignComboBox.SelectedItem;
            if (!mIsUpdating && mModel != null && selectedItem.VerticalAlignment != mModel.VerticalAlignment)
            {
                CommandHandler.AddCommand(new SetPropertyCommand(mModel, "VerticalAlignment", selectedItem.VerticalAlignment,
                                                                 LocalizedStrings.GetString("WatermarkPositionEditor.VerticalAlignmentChanged")));
            }

            UnitComboBoxItem selectedUnit = (UnitComboBoxItem)verticalDistanceUnitComboBox.SelectedItem;
            // The reset fires vDistanceUpDown_ValueChanged, so choosing Top with Pixels selected
            // sets the box to 20 and adds a separate YOffset command if the model's offset
            // differs.
            vDistanceUpDown.Value = 
                Convert.ToDecimal((selectedItem.VerticalAlignment == WatermarkVerticalAlignment.Center) ? DEFAULT_ZERO_DOUBLE_OFFSET :
                      WatermarkUnitConverter.ConvertUnit(DEFAULT_NOT_ZERO_DOUBLE_OFFSET, Unit.Pixels, selectedUnit.Unit));
        }

        private void horDistanceAlignComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Mirrors the vertical handler for the horizontal alignment and the horizontal offset
            // box.
            HorizontalAlignmentComboBoxItem selectedItem = (HorizontalAlignmentComboBoxItem)horDistanceAlignComboBox.SelectedItem;
            if (!mIsUpdating && mModel != null && selectedItem.HorizontalAlignment != mModel.HorizontalAlignment)
            {
                CommandHandler.AddCommand(new SetPropertyCommand(mModel, "HorizontalAlignment", selectedItem.HorizontalAlignment,
                                                                 LocalizedStrings.GetString("WatermarkPositionEditor.HorizontalAlignmentChanged")));
            }

            UnitComboBoxItem selectedUnit = (UnitComboBoxItem)horDistanceUnitComboBox.SelectedItem;
            hDistanceUpDown.Value =
                Convert.ToDecimal((selectedItem.HorizontalAlignment == WatermarkHorizontalAlignment.Center) ? DEFAULT_ZERO_DOUBLE_OFFSET :
                      WatermarkUnitConverter.ConvertUnit(DEFAULT_NOT_ZERO_DOUBLE_OFFSET, Unit.Pixels, selectedUnit.Unit));
        }

        private void tileSizeNumUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (mIsUpdating || mModel == null)
                return;

            // The box shows no decimal places, so its value converts to a whole tile size.
            int newValue = Convert.ToInt32(tileSizeNumUpDown.Value);

            if (mModel.TileSize == newValue)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mModel, "TileSize", newValue,
                                                             LocalizedStrings.GetString("WatermarkPositionEditor.TileSizeChanged")));
        }
    }
}
