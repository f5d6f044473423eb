using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Entities.UIHelper
{
    /// <summary>
    /// Abstract the controls and UI logic used by Takeoff item's cost property.
    /// </summary>
    /// <remarks>We moved this class here so that assembly, item, hole both need this class,
    /// but they don't have reference to each other.</remarks>
    internal class TakeoffItemCostPropertyHelper
    {
        /// <summary>
        /// Position at which the second-quantity "per" entry is inserted in a quantity type list,
        /// so it sits right after the first-quantity entry and before "1" and hours.
        /// </summary>
        private const int mQuantityTwoTypeItemIndex = 1;

        private TakeoffEntityType mItemType;
        private ITakeoffItem mItem = null;
        private TakeoffItemCostPropertyControl mCostPropertyControl = null;

        /// <summary>
        /// Lock the event to avoid chain reaction.
        /// </summary>
        /// <example>Assume there're 3 textbox and 3 comboboxes. When changing textbox's value, 
        /// it will affect the corresponding combobox's selection. In the call back of combobox's
        /// selection chanage event, it changes another textbox's value. Chain reaction begins.
        ///  textbox change event -> combobox selection changed -> another textbox change event -> 
        /// another combobox selection changed -> still another textbox change event -> ...
        /// So we need a lock to stop such chain reaction.</example>
        private bool mLock = false;

        /// <summary>
        /// A signal to indicate data is dirty, this allows containing class to set
        /// further operation, e.g., set HasChanges = true for assembly etc.
        /// </summary>
        public event EventHandler<EventArgs> DataChanged;

        /// <summary>
        /// Sets the item type.
        /// Used for initalization.
        /// </summary>
        public TakeoffEntityType EntityType
        {
            set
            {
                mItemType = value;
            }
        }

        /// <summary>
        /// Gets quantities info and UOM.
        /// </summary>
        public QuantityGroupBoxInfo QuantityInfo
        {
            get
            {
                QuantityGroupBoxInfo groupBoxInfo = new QuantityGroupBoxInfo(
                    GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityOne),
                    mCostPropertyControl.ComboboxQuantityOneUOM.Text,
                    string.Empty,
                    GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityTwo),
                    mCostPropertyControl.ComboboxQuantityTwoUOM.Text,
                    string.Empty);
                return groupBoxInfo;
            }
        }

        /// <summary>
        /// Gets cost computation
        /// </summary>
        public CostComputationInfo CostComputationInfo
        {
            get
            {
                return GetCostComputationInfo();
            }
        }

        /// <summary>
        /// Gets Time info.
        /// </summary>
        public TimeInfo TimeInfo
        {
            // An empty time box reads as a unit time of 0; any other text is parsed with the
            // current culture and throws if it is not a number.
            get
            {
                TimeInfo t;

                if (string.IsNullOrEmpty(mCostPropertyControl.TextBoxTime.Text))
                {
                    t.UnitTime = 0.0;
                }
                else
                {
                    // Use .CurrentCulture here also, since this text is from the user.
                    t.UnitTime = double.Parse(mCostPropertyControl.TextBoxTime.Text);
                }

                t.QuantityType = GetCurrentQuantityType(mCostPropertyControl.ComboBoxTimeQuantityType);
                t.UOM = mCostPropertyControl.ComboBoxTimeUOM.Text;

                return t;
            }
        }

        /// <summary>
        /// Controls are filled before the change handlers are attached, so initialization never
        /// raises DataChanged through this helper.
        /// </summary>
        public TakeoffItemCostPropertyHelper(TakeoffEntityType type, ITakeoffItem item, TakeoffItemCostPropertyControl costPropertyControl)
        {
            mItemType = type;
            mItem = item;
            mCostPropertyControl = costPropertyControl;

            InitializeControl();

            mCostPropertyControl.ComboboxQuantityTwoTextChanged += new EventHandler(ComboboxQuantityTwo_TextChanged);
            mCostPropertyControl.DataChanged += new EventHandler<EventArgs>(DataChanged_SetDirty);
            mCostPropertyControl.TextBoxTime.TextChanged += new EventHandler(TextBoxTime_TextChanged);
        }

        /// <summary>
        /// Initialize UI
        /// </summary>
        public void InitializeControl()
        {
            // Each InitializeXXX step reads the first and second quantity selections left by the
            // previous one, so the quantity group box must be filled first.
            mLock = true;
            InitializeCostQuantityGroupBox();
            InitializeCostComputationGroupBox();
            InitializeTimeGroupBox();
            mLock = false;
        }

        /// <summary>
        /// Clear all data.
        /// </summary>
        public void Clear()
        {
            // Held while clearing so the text changes raised by clearing do not mark the item
            // dirty.
            mLock = true;
            if (mCostPropertyControl != null)
            {
                mCostPropertyControl.clear();
            }
            mLock = false;
        }

        /// <summary>
        /// Enable cost computation and time
        /// </summary>
        public void EnableControl(bool enable, bool clear)
        {
            // Held while enabling or clearing so the programmatic updates in both group boxes are
            // not reported as user edits.
            mLock = true;
            EnableCostComputationGroupBox(enable, clear);
            EnableTimeGroupBox(enable, clear);
            mLock = false;
        }

        /// <summary>
        /// Populate entity data to UI.
        /// </summary>
        public void PopulateDataToControl()
        {
            // hole doesn't have type and density/thickness, so we can't use comparing type to TakeoffItemType
            if (mItem == null || mItemType != mItem.Type)
            {
                return;
            }

            // Selection and unit are taken from the item's stored values; a formula with no
            // matching entry leaves the combobox with no selection.
            mCostPropertyControl.ComboboxQuantityOne.SelectedItem = GetQuantityItem(mCostPropertyControl.ComboboxQuantityOne, mItem.Quantity1.DefaultFormula);
            mCostPropertyControl.ComboboxQuantityOneUOM.Text = mItem.Quantity1.UomAbbreviation;

            mCostPropertyControl.ComboboxQuantityTwo.SelectedItem = GetQuantityItem(mCostPropertyControl.ComboboxQuantityTwo, mItem.Quantity2.DefaultFormula);
            mCostPropertyControl.ComboboxQuantityTwoUOM.Text = mItem.Quantity2.UomAbbreviation;

            PopulateValueToControl(mCostPropertyControl.TextBoxTime, mCostPropertyControl.ComboBoxTimeQuantityType, mItem.Time.UnitTime, mItem.Time.QuantityType);
            mCostPropertyControl.ComboBoxTimeUOM.Text = mItem.Time.UomAbbreviation;

            PopulateValueToControl(mCostPropertyControl.TextBoxMaterialCost, mCostPropertyControl.ComboBoxMaterialCostQuantityType, mItem.MaterialCost.UnitCost, mItem.MaterialCost.QuantityType);
            PopulateValueToControl(mCostPropertyControl.TextBoxLaborCost, mCostPropertyControl.ComboBoxLaborCostQuantityType, mItem.LaborCost.UnitCost, mItem.LaborCost.QuantityType);
            PopulateValueToControl(mCostPropertyControl.TextBoxSubcontractorCost, mCostPropertyControl.ComboBoxSubcontractorCostQuantityType, mItem.SubcontractorCost.UnitCost, mItem.SubcontractorCost.QuantityType);
            PopulateValueToControl(mCostPropertyControl.TextBoxEquipmentCost, mCostPropertyControl.ComboBoxEquipmentCostQuantityType, mItem.EquipmentCost.UnitCost, mItem.EquipmentCost.QuantityType);

            // An item whose assembly has components gets its cost and time groups disabled and
            // cleared, overriding the values written above.
            if (mItem != null && mItem.Assembly != null && mItem.Assembly.ComponentCount > 0)
            {
                this.EnableControl(false, true);
            }
            // Adds or removes the hours choice on labour, equipment and subcontractor costs
            // depending on whether a time value was loaded.
            this.UpdateComboBoxQuantityTypeForTime(mCostPropertyControl.TextBoxTime.Text.ToString());
        }

        /// <summary>
        /// On a user change of the second quantity, the unit list, the four cost "per" lists and
        /// the time "per" list are brought into step with the new quantity.
        /// </summary>
        private void ComboboxQuantityTwo_TextChanged(object sender, EventArgs e)
        {
            // Not raise event except user changes the value manually
            if (mLock)
            {
                return;
            }

            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                QuantityComboBoxItem quantityItem = comboBox.SelectedItem as QuantityComboBoxItem;
                if (quantityItem != null)
                {
                    string selectedQuantityName = quantityItem.QuantityName;
                    UpdateComboBoxQuantityUOMListItem(selectedQuantityName);
                    UpdateCostComputationQuantityTypeListItem(selectedQuantityName);
                    UpdateTimeQuantityTypeListItem(selectedQuantityName);
                }
            }
        }

        /// <summary>
        /// Hours is offered as a cost "per" choice only while a time value is entered, so every
        /// user edit of the time box refreshes those lists.
        /// </summary>
        private void TextBoxTime_TextChanged(object sender, EventArgs e)
        {
            // Not raise event except user changes the value manually
            if (mLock)
            {
                return;
            }

            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                this.UpdateComboBoxQuantityTypeForTime(textbox.Text.ToString());
            }
        }

        /// <summary>
        /// Enables or resets the "per" combobox beside the edited text box before telling listeners
        /// the data changed.
        /// </summary>
        private void DataChanged_SetDirty(object sender, EventArgs e)
        {
            // Not raise event except user changes the value manually
            if (mLock)
            {
                return;
            }

            this.UpdateRelatedCombobox(sender, e);
            OnDataChanged(e);
        }

        /// <summary>
        /// Returns the first entry whose quantity name equals the key, or null if none; a null key
        /// throws.
        /// </summary>
        private QuantityComboBoxItem GetQuantityComboBoxItem(IEnumerable<QuantityComboBoxItem> items, string key)
        {
            foreach (QuantityComboBoxItem item in items)
            {
                if (key.Equals(item.QuantityName))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Initializes the cost quantity group box.
        /// </summary>
        private void InitializeCostQuantityGroupBox()
        {
            // The current second quantity and its unit are captured before the lists are cleared
            // so they can be reselected after refilling.
            string quantityTwoName = GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityTwo);
            string quantityTwoUOM = mCostPropertyControl.ComboboxQuantityTwoUOM.Text;

            mCostPropertyControl.ComboboxQuantityOne.Items.Clear();
            mCostPropertyControl.ComboboxQuantityTwo.Items.Clear();

            mCostPropertyControl.ComboboxQuantityOneUOM.Items.Clear();
            mCostPropertyControl.ComboboxQuantityTwoUOM.Items.Clear();

            // Assembly and hole keep empty quantity and unit lists; their unit comboboxes end up
            // disabled by the checks below.
            if (mItemType != TakeoffEntityType.Assembly && mItemType != TakeoffEntityType.Hole)
            {
                string[] uomUnits = ProjectUOMManager.GetAllUnits();
                mCostPropertyControl.ComboboxQuantityOneUOM.Items.AddRange(uomUnits);
                mCostPropertyControl.ComboboxQuantityTwoUOM.Items.AddRange(uomUnits);

                QuantityComboBoxItem[] qTwoComboBoxItems = QuantityList.GetQuantityListItems();
                string quantityOneName = null;
                TakeoffValueType takenoffValueType = TakeoffValueType.Undefined;
                UnitType unitType = UnitType.Underfinded;
                switch (mItemType)
                {
                    case TakeoffEntityType.Linear:
                        quantityOneName = EntityProperties.LENGTHQUANTITY;
                        takenoffValueType = TakeoffValueType.Length;
                        unitType = UnitType.Linear;
                        break;
                    case TakeoffEntityType.Area:
                        quantityOneName = EntityProperties.AREAQUANTITY;
                        takenoffValueType = TakeoffValueType.Area;
                        unitType = UnitType.Area;
                        break;
                    case TakeoffEntityType.Volume:
                        quantityOneName = EntityProperties.VOLUMEQUANTITY;
                        takenoffValueType = TakeoffValueType.Volume;
                        unitType = UnitType.Volume;
                        break;
                    case TakeoffEntityType.Count:
                        quantityOneName = EntityProperties.COUNTQUANTITY;
                        takenoffValueType = TakeoffValueType.Count;
                        unitType = UnitType.Each;
                        break;
                    default:
                        quantityOneName = string.Empty;
                        takenoffValueType = TakeoffValueType.Undefined;
                        unitType = UnitType.Underfinded;
                        break;
                }
                // The first quantity is fixed by the entity type and taken from the same list as
                // the second quantity; for an entity type outside the switch, no entry may match
                // the empty name, and the next lines then dereference null.
                QuantityComboBoxItem quantityOneItem = this.GetQuantityComboBoxItem(qTwoComboBoxItems, quantityOneName);

                mCostPropertyControl.ComboboxQuantityOne.Items.Add(quantityOneItem);
                mCostPropertyControl.ComboboxQuantityOne.SelectedItem = GetQuantityItem(mCostPropertyControl.ComboboxQuantityOne, quantityOneItem.QuantityName);
                mCostPropertyControl.ComboboxQuantityOneUOM.Text = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentUOM(takenoffValueType), unitType, Quantifier.Singular);

                // All quantities are offered as the second quantity, and the previous choice is
                // restored when it is still in the list.
                mCostPropertyControl.ComboboxQuantityTwo.Items.AddRange(qTwoComboBoxItems);
                mCostPropertyControl.ComboboxQuantityTwo.SelectedItem = GetQuantityItem(mCostPropertyControl.ComboboxQuantityTwo, quantityTwoName);
                mCostPropertyControl.ComboboxQuantityTwoUOM.Text = quantityTwoUOM;
            }

            // A unit combobox is usable only when it already shows a unit.
            mCostPropertyControl.ComboboxQuantityOneUOM.Enabled = !string.IsNullOrEmpty(mCostPropertyControl.ComboboxQuantityOneUOM.Text);
            mCostPropertyControl.ComboboxQuantityTwoUOM.Enabled = !string.IsNullOrEmpty(mCostPropertyControl.ComboboxQuantityTwoUOM.Text);
        }

        /// <summary>
        /// Initializes the cost computation group box.
        /// </summary>
        private void InitializeCostComputationGroupBox()
        {
            mCostPropertyControl.TextBoxMaterialCost.Text = string.Empty;
            mCostPropertyControl.TextBoxLaborCost.Text = string.Empty;
            mCostPropertyControl.TextBoxSubcontractorCost.Text = string.Empty;
            mCostPropertyControl.TextBoxEquipmentCost.Text = string.Empty;
            string quantityOneName = this.GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityOne);
            // Material cost gets only the first quantity and "1"; labour, subcontractor and
            // equipment also get hours. Each combobox receives the same item instances.
            QuantityTypeComboBoxItem[] quantityTypeArray = new[] { new QuantityTypeComboBoxItem(TakeoffQuantityType.Quantity1, ProjectUOMManager.GetQuantityOneTypeName(quantityOneName)),
                                                                   new QuantityTypeComboBoxItem(TakeoffQuantityType.One, "1"),
                                                                   new QuantityTypeComboBoxItem(TakeoffQuantityType.Hours, Resources.STR_QUANTITY_HOURS)};

            AddItemsToCombobox(mCostPropertyControl.ComboBoxMaterialCostQuantityType, new QuantityTypeComboBoxItem[] { quantityTypeArray[0], quantityTypeArray[1] });
            AddItemsToCombobox(mCostPropertyControl.ComboBoxLaborCostQuantityType, quantityTypeArray);
            AddItemsToCombobox(mCostPropertyControl.ComboBoxSubcontractorCostQuantityType, quantityTypeArray);
            AddItemsToCombobox(mCostPropertyControl.ComboBoxEquipmentCostQuantityType, quantityTypeArray);
            // The "per" comboboxes stay disabled until a value is typed into the matching cost
            // box.
            mCostPropertyControl.ComboBoxMaterialCostQuantityType.Enabled = false;
            mCostPropertyControl.ComboBoxLaborCostQuantityType.Enabled = false;
            mCostPropertyControl.ComboBoxSubcontractorCostQuantityType.Enabled = false;
            mCostPropertyControl.ComboBoxEquipmentCostQuantityType.Enabled = false;
        }

        /// <summary>
        /// Initializes the time group box.
        /// </summary>
        private void InitializeTimeGroupBox()
        {
            string quantityOneName = this.GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityOne);
            // The second-quantity entry is placed between the first quantity and "1" only when a
            // second quantity is selected, matching mQuantityTwoTypeItemIndex.
            QuantityTypeComboBoxItem[] quantityTypeArray = new[] { new QuantityTypeComboBoxItem(TakeoffQuantityType.Quantity1, ProjectUOMManager.GetQuantityOneTypeName(quantityOneName)), new QuantityTypeComboBoxItem(TakeoffQuantityType.One, "1")};
            string quantityTwoName = this.GetCurrentQuantityName(mCostPropertyControl.ComboboxQuantityTwo);
            QuantityComboBoxItem quantityTwoItem = this.GetQuantityItem(mCostPropertyControl.ComboboxQuantityTwo, quantityTwoName);
            if (quantityTwoItem != null && !string.IsNullOrEmpty(quantityTwoName))
            {
                quantityTypeArray = new[] { quantityTypeArray[0], new QuantityTypeComboBoxItem(TakeoffQuantityType.Quantity2, ProjectUOMManager.GetQuantityTwoTypeName(quantityTwoName)), quantityTypeArray[1]};
            }


            // Texts are emptied before the lists are refilled so no stale value remains shown.
            mCostPropertyControl.TextBoxTime.Text = string.Empty;
            mCostPropertyControl.ComboBoxTimeUOM.Text = string.Empty;
            mCostPropertyControl.ComboBoxTimeQuantityType.Text = string.Empty;
            AddItemsToCombobox(mCostPropertyControl.ComboBoxTimeUOM, ProjectUOMManager.GetTimeUOM());
            AddItemsToCombobox(mCostPropertyControl.ComboBoxTimeQuantityType, quantityTypeArray);

            mCostPropertyControl.ComboBoxTimeUOM.Enabled = false;
            mCostPropertyControl.ComboBoxTimeQuantityType.Enabled = false;
        }

        /// <summary>
        /// Adds the items to combobox.
        /// </summary>
        /// <param name="combobox">The combobox.</param>
        /// <param name="items">The items.</param>
        private void AddItemsToCombobox(ComboBox combobox, string[] items)
        {
            combobox.Items.Clear();
            combobox.Items.AddRange(items);
        }

        /// <summary>
        /// Adds the items to combobox.
        /// </summary>
        /// <param name="combobox">The combobox.</param>
        /// <param name="items">The items.</param>
        private void AddItemsToCombobox(ComboBox combobox, QuantityTypeComboBoxItem[] items)
        {
            combobox.Items.Clear();
            combobox.Items.AddRange(items);
        }

        /// <summary>
        /// Sync the quantity two's associated uom list to selected doublebox's uom list.
        /// Update the uom selection of corresponding textbox's uomcombobox.
        /// </summary>
        /// <param name="quantityTypeName">Name of the quantity type.</param>
        private void UpdateComboBoxQuantityUOMListItem(string quantityTypeName)
        {
            // Choosing no second quantity disables its unit combobox and removes the selection.
            if (mCostPropertyControl.ComboboxQuantityTwoUOM == null)
            {
                return;
            }

            // We must set this to false when user delete quantity two
            if (string.IsNullOrEmpty(quantityTypeName))
            {
                mCostPropertyControl.ComboboxQuantityTwoUOM.Enabled = false;
                mCostPropertyControl.ComboboxQuantityTwoUOM.SelectedIndex = -1;
            }
            else
            {
                mCostPropertyControl.ComboboxQuantityTwoUOM.Enabled = true;
            }

            // An overridden second-quantity unit on the item is kept; otherwise the default unit
            // of the chosen quantity is shown.
            if (mItem != null && mItemType == mItem.Type)
            {
                if (mItem != null && mItem.Quantity2 != null && mItem.Quantity2.IsOverridden)
                {
                    mCostPropertyControl.ComboboxQuantityTwoUOM.Text = mItem.Quantity2.UomAbbreviation;
                }
                else
                {
                    mCostPropertyControl.ComboboxQuantityTwoUOM.Text = this.GetDefaultUOM(quantityTypeName);
                }
            }
            else
            {
                // Hole doesn't have mItem, i.e. mItem is null
                mCostPropertyControl.ComboboxQuantityTwoUOM.Text = this.GetDefaultUOM(quantityTypeName);
            }
        }

        /// <summary>
        /// Gets the default UOM.
        /// </summary>
        /// <param name="quantityTypeName">Name of the quantity type.</param>
        private string GetDefaultUOM(string quantityTypeName)
        {
            // Returns an empty string when no quantity name is given.
            string defaultUOM = String.Empty;

            if (!String.IsNullOrEmpty(quantityTypeName))
            {
                UnitType unitType = ProjectUOMManager.GetUnitType(quantityTypeName);
                UnitOfMeasurement uom = ProjectUOMManager.GetDefaultUOM(unitType);
                defaultUOM = UOMStringConverter.ConvertUOMToString(uom, unitType, Quantifier.Singular);
            }

            return defaultUOM;
        }

        /// <summary>
        /// Sync the quantity two's associated uom list to selected doublebox's uom list.
        /// Update the uom selection of corresponding textbox's uomcombobox.
        /// </summary>
        /// <param name="quantityTypeName">Name of the quantity type.</param>
        private void UpdateCostComputationQuantityTypeListItem(string quantityTypeName)
        {
            this.UpdateComboBoxQuantityTypeListItemForQuantityTwo(quantityTypeName, mCostPropertyControl.ComboBoxMaterialCostQuantityType);
            this.UpdateComboBoxQuantityTypeListItemForQuantityTwo(quantityTypeName, mCostPropertyControl.ComboBoxLaborCostQuantityType);
            this.UpdateComboBoxQuantityTypeListItemForQuantityTwo(quantityTypeName, mCostPropertyControl.ComboBoxSubcontractorCostQuantityType);
            this.UpdateComboBoxQuantityTypeListItemForQuantityTwo(quantityTypeName, mCostPropertyControl.ComboBoxEquipmentCostQuantityType);
        }

        /// <summary>
        /// Sync the time's associated quantity type list to selected doublebox's quantity.
        /// Update the quantity type selection of corresponding textbox's quantitytypecombobox.
        /// </summary>
        /// <param name="quantityTypeName">Name of the quantity type.</param>
        private void UpdateTimeQuantityTypeListItem(string quantityTypeName)
        {
            this.UpdateComboBoxQuantityTypeListItemForQuantityTwo(quantityTypeName, mCostPropertyControl.ComboBoxTimeQuantityType);
        }

        /// <summary>
        /// Removes any old second-quantity entry and inserts one for the new name at index 1,
        /// keeping the list order; the count check avoids an out-of-range insert on a list with no
        /// items.
        /// </summary>
        private void UpdateComboBoxQuantityTypeListItemForQuantityTwo(string quantityName, ComboBox comboboxQuantityType)
        {
            if (comboboxQuantityType == null)
            {
                return;
            }

            TakeoffQuantityType originalQuantityType = this.GetCurrentQuantityType(comboboxQuantityType);

            // Since we can't change item name, when the quantity two change, we have to remove the old qty two and add new one
            if (this.Contains(comboboxQuantityType, TakeoffQuantityType.Quantity2))
            {
                comboboxQuantityType.Items.Remove(this.GetQuantityTypeItem(comboboxQuantityType, TakeoffQuantityType.Quantity2));
            }

            // no need insert if there's no quantity name
            if (!string.IsNullOrEmpty(quantityName) && mQuantityTwoTypeItemIndex <= comboboxQuantityType.Items.Count)
            {
                comboboxQuantityType.Items.Insert(mQuantityTwoTypeItemIndex, new QuantityTypeComboBoxItem(TakeoffQuantityType.Quantity2, Autodesk.Takeoff.Core.Utilities.ProjectUOMManager.GetQuantityTwoTypeName(quantityName)));
            }

            // A selection that was on the second quantity moves to the new entry, or to the
            // combobox default when the second quantity was removed; other selections are left as
            // they were.
            if (originalQuantityType == TakeoffQuantityType.Quantity2)
            {
                // If we don't have quantity name, it set to default value
                // If yes, it set to qty2 value
                if (string.IsNullOrEmpty(quantityName))
                {
                    comboboxQuantityType.SelectedItem = this.GetQuantityTypeItem(comboboxQuantityType, this.GetComboboxQuantityTypeDefaultItemType(comboboxQuantityType));
                }
                else
                {
                    comboboxQuantityType.SelectedItem = this.GetQuantityTypeItem(comboboxQuantityType, TakeoffQuantityType.Quantity2);
                }
            }
        }

        /// <summary>
        /// Only cost and time text boxes have related comboboxes; any other sender, including
        /// non-text-box controls passed in while enabling, is ignored.
        /// </summary>
        private void UpdateRelatedCombobox(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox == null)
            {
                return;
            }

            if (textbox == mCostPropertyControl.TextBoxMaterialCost)
            {
                this.UpdateRelatedComboboxQuantityType(textbox, mCostPropertyControl.ComboBoxMaterialCostQuantityType);
            }
            else if (textbox == mCostPropertyControl.TextBoxLaborCost)
            {
                this.UpdateRelatedComboboxQuantityType(textbox, mCostPropertyControl.ComboBoxLaborCostQuantityType);
            }
            else if (textbox == mCostPropertyControl.TextBoxSubcontractorCost)
            {
                this.UpdateRelatedComboboxQuantityType(textbox, mCostPropertyControl.ComboBoxSubcontractorCostQuantityType);
            }
            else if (textbox == mCostPropertyControl.TextBoxEquipmentCost)
            {
                this.UpdateRelatedComboboxQuantityType(textbox, mCostPropertyControl.ComboBoxEquipmentCostQuantityType);
            }
            else if (textbox == mCostPropertyControl.TextBoxTime)
            {
                this.UpdateRelatedComboboxQuantityType(textbox, mCostPropertyControl.ComboBoxTimeQuantityType);
                this.UpdateRelatedComboboxUOM(textbox, mCostPropertyControl.ComboBoxTimeUOM, 0);
            }
        }

        /// <summary>
        /// Emptying the value disables the combobox and clears its selection; the default is
        /// selected only when the combobox goes from disabled to enabled, so a user's choice
        /// survives later edits.
        /// </summary>
        private void UpdateRelatedComboboxQuantityType(TextBox textBox, ComboBox relatedComboBox)
        {
            if (string.IsNullOrEmpty(textBox.Text))
            {
                relatedComboBox.Enabled = false;
                relatedComboBox.SelectedIndex = -1;
            }
            else
            {
                if (!relatedComboBox.Enabled)
                {
                    relatedComboBox.Enabled = true;
                    relatedComboBox.SelectedItem = this.GetQuantityTypeItem(relatedComboBox, this.GetComboboxQuantityTypeDefaultItemType(relatedComboBox));
                }
            }
        }

        /// <summary>
        /// Same enable rule as for the "per" choice, but selects an item by index, skipped when the
        /// list is too short.
        /// </summary>
        private void UpdateRelatedComboboxUOM(TextBox textBox, ComboBox relatedComboBox, int selectedIndex)
        {
            if (string.IsNullOrEmpty(textBox.Text))
            {
                relatedComboBox.Enabled = false;
                relatedComboBox.SelectedIndex = -1;
            }
            else
            {
                if (!relatedComboBox.Enabled)
                {
                    relatedComboBox.Enabled = true;
                    if (selectedIndex < relatedComboBox.Items.Count)
                    {
                        relatedComboBox.SelectedIndex = selectedIndex;
                    }
                }
            }
        }

        private void UpdateComboBoxQuantityTypeForTime(string timeValue)
        {
            UpdateComboBoxQuantityTypeListForTime(timeValue, mCostPropertyControl.ComboBoxLaborCostQuantityType);
            UpdateComboBoxQuantityTypeListForTime(timeValue, mCostPropertyControl.ComboBoxEquipmentCostQuantityType);
            UpdateComboBoxQuantityTypeListForTime(timeValue, mCostPropertyControl.ComboBoxSubcontractorCostQuantityType);
        }

        /// <summary>
        /// Empty time removes hours and, if hours was selected, falls back to the combobox default;
        /// a non-empty time appends hours at the end once. Empty lists are left untouched.
        /// </summary>
        private void UpdateComboBoxQuantityTypeListForTime(string timeValue, ComboBox comboboxQuantityType)
        {
            if (comboboxQuantityType == null || comboboxQuantityType.Items.Count == 0)
            {
                return;
            }

            TakeoffQuantityType originalQuantityType = this.GetCurrentQuantityType(comboboxQuantityType);

            if (string.IsNullOrEmpty(timeValue))
            {
                if (this.Contains(comboboxQuantityType, TakeoffQuantityType.Hours))
                {
                    comboboxQuantityType.Items.Remove(this.GetQuantityTypeItem(comboboxQuantityType, TakeoffQuantityType.Hours));
                    if (originalQuantityType == TakeoffQuantityType.Hours)
                    {
                        comboboxQuantityType.SelectedItem = this.GetQuantityTypeItem(comboboxQuantityType, GetComboboxQuantityTypeDefaultItemType(comboboxQuantityType));
                    }
                }
            }
            else
            {
                if (!this.Contains(comboboxQuantityType, TakeoffQuantityType.Hours))
                {
                    comboboxQuantityType.Items.Add(new QuantityTypeComboBoxItem(TakeoffQuantityType.Hours, Resources.STR_QUANTITY_HOURS));
                }
            }
        }

        /// <summary>
        /// An Undefined quantity type means no value is stored, so the text box is left empty rather
        /// than showing 0.
        /// </summary>
        private void PopulateValueToControl(TextBox textBoxValue, ComboBox comboboxQuantityType, double value, TakeoffQuantityType quantityType)
        {
            if (quantityType == TakeoffQuantityType.Undefined)
            {
                textBoxValue.Text = string.Empty;
            }
            else
            {
                // CurrentCulture is the displaying culture, which is we want to do.
                textBoxValue.Text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            comboboxQuantityType.SelectedItem = this.GetQuantityTypeItem(comboboxQuantityType, quantityType);
        }

        private CostComputationInfo GetCostComputationInfo()
        {
            CostComputationInfo c;

            // Every field of the struct must be assigned before it is passed by ref below.
            c.MaterialUnitCost = 0.0;
            c.MaterialCostQuantityType = TakeoffQuantityType.Undefined;

            c.LaborUnitCost = 0.0;
            c.LaborCostQuantityType = TakeoffQuantityType.Undefined;

            c.SubcontractorUnitCost = 0.0;
            c.SubcontractorCostQuantityType = TakeoffQuantityType.Undefined;

            c.EquipmentUnitCost = 0.0;
            c.EquipmentCostQuantityType = TakeoffQuantityType.Undefined;

            this.SetCostComputationInfo(ref c.MaterialUnitCost, ref c.MaterialCostQuantityType, mCostPropertyControl.TextBoxMaterialCost, mCostPropertyControl.ComboBoxMaterialCostQuantityType);
            this.SetCostComputationInfo(ref c.LaborUnitCost, ref c.LaborCostQuantityType, mCostPropertyControl.TextBoxLaborCost, mCostPropertyControl.ComboBoxLaborCostQuantityType);
            this.SetCostComputationInfo(ref c.SubcontractorUnitCost, ref c.SubcontractorCostQuantityType, mCostPropertyControl.TextBoxSubcontractorCost, mCostPropertyControl.ComboBoxSubcontractorCostQuantityType);
            this.SetCostComputationInfo(ref c.EquipmentUnitCost, ref c.EquipmentCostQuantityType, mCostPropertyControl.TextBoxEquipmentCost, mCostPropertyControl.ComboBoxEquipmentCostQuantityType);

            return c;
        }

        /// <summary>
        /// An empty cost box yields 0; other text is parsed with the current culture and throws if
        /// not numeric. The quantity type is Undefined when nothing is selected.
        /// </summary>
        private void SetCostComputationInfo(ref double unitCost, ref TakeoffQuantityType quantityType, DecimalTextBox textBoxCost, ComboBox comboboxQuantityType)
        {
            if (string.IsNullOrEmpty(textBoxCost.Text))
            {
                unitCost = 0.0;
            }
            else
            {
                // Use .CurrentCulture here also since this text is from the user.
                unitCost = double.Parse(textBoxCost.Text);
            }
            quantityType = this.GetCurrentQuantityType(comboboxQuantityType);
        }

        private void OnDataChanged(EventArgs e)
        {
            if (DataChanged != null && e != null)
            {
                DataChanged(this, e);
            }
        }

        /// <summary>
        /// Time, labour and material default to the first quantity; equipment and subcontractor
        /// default to "1"; any other combobox gives Undefined.
        /// </summary>
        private TakeoffQuantityType GetComboboxQuantityTypeDefaultItemType(ComboBox comboBox)
        {
            TakeoffQuantityType quantityType = TakeoffQuantityType.Undefined;
            if (comboBox == mCostPropertyControl.ComboBoxTimeQuantityType
                || comboBox == mCostPropertyControl.ComboBoxLaborCostQuantityType
                || comboBox == mCostPropertyControl.ComboBoxMaterialCostQuantityType)
            {
                quantityType = TakeoffQuantityType.Quantity1;
            }
            else if (comboBox == mCostPropertyControl.ComboBoxEquipmentCostQuantityType
                || comboBox == mCostPropertyControl.ComboBoxSubcontractorCostQuantityType)
            {
                quantityType = TakeoffQuantityType.One;
            }

            return quantityType;
        }

        private void EnableCostComputationGroupBox(bool enable, bool clear)
        {
            if (clear)
            {
                mCostPropertyControl.ClearCostComputationGroupBox();
            }
            mCostPropertyControl.GroupBoxCostComputation.Enabled = enable;
            // Dangerous in all circumstance, because for the single item, the GroupBox is enable and the Qty1 and Qty2 are disbale in the beginning
            // Trigger the text changed for corresponding quantity type combox will reset the select index to -1
            if (enable)
            {
                // Re-initializing rebuilds the lists and empties the cost boxes, which is only
                // done when the values were not already cleared.
                if (!clear)
                {
                    // We can only InitializeGroupBox when we enable and do not clear, or else we will override the value by default
                    this.InitializeCostComputationGroupBox();
                }

                // Runs the enable logic for each cost box directly, so the comboboxes are enabled
                // for boxes that already hold values without waiting for a text change.
                EventArgs eventArgs = new EventArgs();
                // Raise event to enable related quantity type combobox
                foreach (Control c in mCostPropertyControl.GroupBoxCostComputation.Controls)
                {
                    this.UpdateRelatedCombobox(c, eventArgs);
                }

                // The second-quantity entry has to be restored in the cost lists after
                // re-initialization, which rebuilt them without it.
                QuantityComboBoxItem qtwoItem = mCostPropertyControl.ComboboxQuantityTwo.SelectedItem as QuantityComboBoxItem;
                if (qtwoItem != null)
                {
                    UpdateCostComputationQuantityTypeListItem(qtwoItem.QuantityName);
                }
            }
        }

        private void EnableTimeGroupBox(bool enable, bool clear)
        {
            if (clear)
            {
                mCostPropertyControl.ClearTimeGroupBox();
            }
            mCostPropertyControl.GroupBoxTime.Enabled = enable;
            // Dangerous in all circumstance, because for the single item, the GroupBox is enable and the Qty1 and Qty2 are disbale in the beginning
            // Trigger the text changed for corresponding quantity type combox will reset the select index to -1
            if (enable)
            {
                if (!clear)
                {
                    // We can only InitializeTimeGroupBox when we enable and do not clear, or else we will override the value by default
                    this.InitializeTimeGroupBox();
                }

                EventArgs eventArgs = new EventArgs();
                // Raise event to enable related quantity type combobox
                foreach (Control c in mCostPropertyControl.GroupBoxTime.Controls)
                {
                    this.UpdateRelatedCombobox(c, eventArgs);
                }
            }

            // We must set Cost combo box here becaues when it re-enable, we may reset the value on quantity two
            QuantityComboBoxItem qtwoItem = mCostPropertyControl.ComboboxQuantityTwo.SelectedItem as QuantityComboBoxItem;
            if (qtwoItem != null)
            {
                UpdateCostComputationQuantityTypeListItem(qtwoItem.QuantityName);
            }

            UpdateComboBoxQuantityTypeForTime(mCostPropertyControl.TextBoxTime.Text.ToString());
        }

        private string GetCurrentQuantityName(ComboBox quantityCombobox)
        {
            string quantityName = string.Empty;
            if (quantityCombobox != null)
            {
                QuantityComboBoxItem comboxItem = quantityCombobox.SelectedItem as QuantityComboBoxItem;
                if (comboxItem != null)
                {
                    quantityName = comboxItem.QuantityName;
                }
            }
            return quantityName;
        }

        private QuantityComboBoxItem GetQuantityItem(ComboBox quantityComboBox, string quantityName)
        {
            QuantityComboBoxItem selectedItem = null;
            if (quantityComboBox != null)
            {
                foreach (QuantityComboBoxItem item in quantityComboBox.Items)
                {
                    if (item != null && item.QuantityName == quantityName)
                    {
                        selectedItem = item;
                        break;
                    }
                }
            }
            return selectedItem;
        }

        private TakeoffQuantityType GetCurrentQuantityType(ComboBox quantityTypeComboBox)
        {
            TakeoffQuantityType currentQuantityType = TakeoffQuantityType.Undefined;
            if (quantityTypeComboBox != null)
            {
                QuantityTypeComboBoxItem comboxItem = quantityTypeComboBox.SelectedItem as QuantityTypeComboBoxItem;
                if (comboxItem != null)
                {
                    currentQuantityType = comboxItem.QuantityType;
                }
            }
            return currentQuantityType;
        }

        private QuantityTypeComboBoxItem GetQuantityTypeItem(ComboBox quantityTypeComboBox, TakeoffQuantityType quantityType)
        {
            QuantityTypeComboBoxItem selectedItem = null;
            if (quantityTypeComboBox != null)
            {
                foreach (QuantityTypeComboBoxItem item in quantityTypeComboBox.Items)
                {
                    if (item != null && item.QuantityType == quantityType)
                    {
                        selectedItem = item;
                        break;
                    }
                }
            }
            return selectedItem;
        }

        private bool Contains(ComboBox quantityTypeComboBox, TakeoffQuantityType quantityType)
        {
            bool contains = false;
            if (quantityTypeComboBox != null)
            {
                foreach (QuantityTypeComboBoxItem item in quantityTypeComboBox.Items)
                {
                    if (item != null && item.QuantityType == quantityType)
                    {
                        contains = true;
                        break;
                    }
                }
            }
            return contains;
        }
    }
}
