/*
 * A user control wrapping one drop-down button that lets the user pick which parameters to show:
 * all, key or renamed. The current choice lives in m_filterChoice, and every assignment through
 * FilterChoice refreshes the button's icon and caption and then raises FilterChanged with the new
 * choice. Opening the button builds a fresh popup menu with a check icon on the current choice.
 * The menu handlers write back through FilterChoice, so the menu, the button and any listeners
 * stay in step.
 */
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    public partial class ParameterFilterButton : UserControl
    {
        private ParameterFilterChoice m_filterChoice;

        public ParameterFilterButton()
        {
            // InitializeComponent must run first so that imageList1 and the button exist before
            // FilterButtonInit fills the images and sets the initial choice.
            InitializeComponent();
            FilterButtonInit();
        }

        /// <summary>
        /// The setter does not compare with the old value, so assigning the same choice still
        /// updates the button and raises FilterChanged; the menu handlers make that check instead.
        /// </summary>
        internal ParameterFilterChoice FilterChoice
        {
            get => m_filterChoice;
            set
            {
                m_filterChoice = value;
                UpdateDropDownButton();
                OnFilterChanged(new FilterChangedEventArgs(FilterChoice));
            }
        }

        private void FilterButtonInit()
        {
            // The image list is sized from the button font before any image is added to it.
            SizeFromFont.SetImageListHeightFromFont(imageList1, dropDownButtonFilter.Font, zoomPercent: 0);

            // Add order matters: index 0 is the plain filter icon and index 1 the active one, and
            // UpdateDropDownButton picks between them by choice.
            if (ThemeState.IsDarkTheme)
            {
                imageList1.Images.Add(DarkImages.INV_iLogic_ParamFilter);
                imageList1.Images.Add(DarkImages.INV_iLogic_ParamFilterActive);
            }
            else
            {
                imageList1.Images.Add(LightImages.INV_iLogic_ParamFilter);
                imageList1.Images.Add(LightImages.INV_iLogic_ParamFilterActive);
            }

            // Setting the property puts the button in its All state; FilterChanged is raised as
            // well, but nothing can have subscribed yet during construction.
            FilterChoice = ParameterFilterChoice.All;
        }

        /// <summary>
        /// Runs each time the drop-down opens and builds a new menu, so the check icon always
        /// reflects the choice at that moment; Key begins a new group, which separates it and
        /// Renamed from All.
        /// </summary>
        private void dropDownButtonFilter_ShowMenu(object sender, ShowDropDownControlEventArgs e)
        {
            DXPopupMenu popupMenu = new();

            DXMenuItem allItem = CreateMenuCheckItem(ParameterFilterStrings.All, FilterChoice == ParameterFilterChoice.All, OnFilterAll);
            popupMenu.Items.Add(allItem);

            DXMenuItem keyItem = CreateMenuCheckItem(ParameterFilterStrings.Key, FilterChoice == ParameterFilterChoice.Key, OnFilterKey);
            keyItem.BeginGroup = true;
            popupMenu.Items.Add(keyItem);

            DXMenuItem renamedItem = CreateMenuCheckItem(ParameterFilterStrings.Renamed, FilterChoice == ParameterFilterChoice.Renamed, OnFilterRenamed);
            popupMenu.Items.Add(renamedItem);

            e.DropDownControl = popupMenu;
        }

        /// <summary>
        /// Only the item for the current choice gets the check icon; every item gets the theme
        /// colours and the button as its Tag.
        /// </summary>
        private DXMenuItem CreateMenuCheckItem(string caption, bool checkedItem, EventHandler eventHandler)
        {
            DXMenuItem menuItem;
            if (checkedItem)
            {
                menuItem = new(caption, eventHandler, CommonContextMenuStrip.CheckIcon);
            }
            else
            {
                menuItem = new(caption, eventHandler);
            }

            SetMenuItemTheme(menuItem);
            menuItem.Tag = dropDownButtonFilter;
            return menuItem;
        }

        private void SetMenuItemTheme(DXMenuItem menuItem)
        {
            menuItem.Appearance.BackColor = ThemeState.ContextMenuBackgroundColor;
            menuItem.Appearance.ForeColor = ThemeState.BrowserTextColor;
            menuItem.Appearance.BorderColor = ThemeState.ContextMenuBackgroundColor;
            menuItem.AppearanceHovered.BackColor = ThemeState.ContextMenuHoverOpaqueColor;
            menuItem.AppearanceHovered.ForeColor = ThemeState.BrowserTextColor;
        }

        private void UpdateDropDownButton()
        {
            // Any choice other than All shows the active icon at index 1, marking the list as
            // filtered.
            dropDownButtonFilter.ImageIndex = (FilterChoice == ParameterFilterChoice.All) ? 0 : 1;

            if (FilterChoice == ParameterFilterChoice.All)
            {
                dropDownButtonFilter.Text = ParameterFilterStrings.All;
            }
            else if (FilterChoice == ParameterFilterChoice.Key)
            {
                dropDownButtonFilter.Text = ParameterFilterStrings.Key;
            }
            else
            {
                // Any value other than All or Key falls through to the Renamed caption.
                dropDownButtonFilter.Text = ParameterFilterStrings.Renamed;
            }
        }

        /// <summary>
        /// Choosing All while All is already set returns early, so no FilterChanged is raised.
        /// </summary>
        private void OnFilterAll(object sender, EventArgs e)
        {
            if (FilterChoice == ParameterFilterChoice.All)
                return;

            FilterChoice = ParameterFilterChoice.All;
        }

        /// <summary>
        /// Key works as a toggle: choosing it while it is active reverts to All, otherwise it
        /// becomes the filter.
        /// </summary>
        private void OnFilterKey(object sender, EventArgs e)
        {
            if (FilterChoice == ParameterFilterChoice.Key)
            {
                FilterChoice = ParameterFilterChoice.All;
                return;
            }

            FilterChoice = ParameterFilterChoice.Key;
        }

        /// <summary>
        /// Same toggle as Key: a second click on Renamed returns to All.
        /// </summary>
        private void OnFilterRenamed(object sender, EventArgs e)
        {
            if (FilterChoice == ParameterFilterChoice.Renamed)
            {
                FilterChoice = ParameterFilterChoice.All;
                return;
            }

            FilterChoice = ParameterFilterChoice.Renamed;
        }

        public event EventHandler<FilterChangedEventArgs> FilterChanged;

        /// <summary>
        /// Raises FilterChanged only when a handler is attached; a derived class can override this
        /// to act before raising, or instead of it.
        /// </summary>
        protected virtual void OnFilterChanged(FilterChangedEventArgs e)
        {
            FilterChanged?.Invoke(this, e);
        }

        public void ApplyTheme()
        {
            BackColor = System.Drawing.Color.Transparent;
        }
    }

    /// <summary>
    /// Carries the choice that was just set, so handlers need not read it back from the button.
    /// </summary>
    public class FilterChangedEventArgs : EventArgs
    {
        public ParameterFilterChoice Choice { get; private set; }

        public FilterChangedEventArgs(ParameterFilterChoice choice)
        {
            Choice = choice;
        }
    }
}
