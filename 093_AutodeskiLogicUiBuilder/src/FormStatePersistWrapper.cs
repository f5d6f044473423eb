/*
 * Captures and restores a form's window layout: its size, its location, the positions of layout
 * splitters, which groups are expanded and which tab pages are selected. One constructor converts
 * stored state from device-independent units to pixels using the given factors. Another reads a
 * live form straight away. RestoreToForm pushes the stored values into a form and its
 * LayoutControl, matching layout items by name, then re-reads the form so the wrapper holds what
 * was actually applied. Save re-reads the form, converts back to device-independent units and
 * writes through the UiStorage. Form (and, for Save, storage) must be set before Changed, Save or
 * the Get methods run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    class FormStatePersistWrapper : FormStatePersist
    {
        /// <summary>
        /// Set by the form-based constructor or by RestoreToForm; Changed and GetStateFromForm read
        /// it without a null check.
        /// </summary>
        private Form Form { get; set; }
        private LayoutControl layoutControl;
        /// <summary>
        /// Set only by the form-based constructor, so only such instances can Save.
        /// </summary>
        private readonly UiStorage storage;
        /// <summary>
        /// Rebuilt in ToFormStatePersist from DipToPixelConversionFactors so saving uses the
        /// factors stored with this state.
        /// </summary>
        private DpiConverter dpiConverter;

        internal FormStatePersistWrapper() : base()
        {
            dpiConverter = new DpiConverter();
        }

        /// <summary>
        /// Stored values are in device-independent units, so size, location and splitter points are
        /// scaled to pixels. The group and tab lists are shared by reference with the source
        /// object.
        /// </summary>
        internal FormStatePersistWrapper(FormStatePersist formStatePersist, double[] dipToPixelsConversionFactors)
        {
            DipToPixelConversionFactors = new DipToPixelConversion(dipToPixelsConversionFactors);
            dpiConverter = new DpiConverter(dipToPixelsConversionFactors);

            Size = dpiConverter.SizeFromDip(formStatePersist.Size);
            Location = dpiConverter.PointFromDip(formStatePersist.Location);
            // A null splitter list stays null; otherwise each entry is copied with its point
            // converted.
            SplitterLocations = formStatePersist.SplitterLocations?.ConvertAll(s => s.CopyAndTransform(dpiConverter.PointFromDip));
            GroupExpansionStateList = formStatePersist.GroupExpansionStateList;
            TabGroupSelectedPageList = formStatePersist.TabGroupSelectedPageList;
        }

        internal FormStatePersistWrapper(Form form, LayoutControl layoutControl, UiStorage storage, double[] dipToPixelsConversionFactors)
        {
            Form = form;
            this.layoutControl = layoutControl;
            this.storage = storage;

            DipToPixelConversionFactors = new DipToPixelConversion(dipToPixelsConversionFactors);
            SplitterLocations = new List<SplitterLocation>();
            GroupExpansionStateList = new List<GroupExpansionState>();
            TabGroupSelectedPageList = new List<TabGroupSelectedPage>();

            // Reads the live form at construction, location included, so this instance starts as a
            // snapshot of the current window.
            GetStateFromForm(true);
        }

        private FormStatePersist ToFormStatePersist()
        {
            // Each pixel value is converted back with the same factors that are stored alongside
            // it.
            dpiConverter = new DpiConverter(DipToPixelConversionFactors.GetFactors());

            return new FormStatePersist
            {
                Size = dpiConverter.SizeToDip(Size),
                Location = dpiConverter.PointToDip(Location),
                DipToPixelConversionFactors = DipToPixelConversionFactors,
                SplitterLocations = SplitterLocations?.ConvertAll(s => s.CopyAndTransform(dpiConverter.PointToDip)),
                GroupExpansionStateList = GroupExpansionStateList,
                TabGroupSelectedPageList = TabGroupSelectedPageList,
            };
        }

        internal bool Changed(FormStatePersistWrapper original, bool sizeChanged, bool locationChanged, bool includeLocation)
        {
            // A maximized or minimized window is never reported as changed, so its abnormal size
            // is not saved.
            if (Form.WindowState != FormWindowState.Normal) return false;

            // The size and location flags come from the caller; the lists are compared against the
            // original snapshot.
            return sizeChanged || (includeLocation && locationChanged) || AnyListChanged(original);
        }

        internal void Save(FormSpecification formSpec, FormStatePersistWrapper original, bool includeLocation)
        {
            // Refreshes from the live form first so the saved state matches the window as it is
            // now.
            GetStateFromForm(includeLocation);

            // When location is excluded, the originally loaded location is kept so saving does not
            // move the stored position.
            if (!includeLocation) Location = original.Location;

            storage.SaveFormState(formSpec, ToFormStatePersist());
        }

        public void RestoreToForm(Form form, LayoutControl currentLayoutControl, bool setLocation)
        {
            Form = form;
            layoutControl = currentLayoutControl;

            // Size is applied on its own check; location is applied only when it is valid and
            // setLocation is requested.
            if (SizeIsValid)
                Form.Size = Size;

            if (IsValid && setLocation)
            {
                Form.Location = Location;
                // Called after the location is set so it works with the new position.
                FormUtilities.EnsureFormVisible(Form);
            }

            RestoreSplitterLocationsToForm();
            RestoreGroupExpansionStatesToForm();
            RestoreTabGroupSelectedPagesToForm();

            // Re-reads the form so the wrapper reflects what the form accepted, for example a size
            // adjusted by the window.
            GetStateFromForm(setLocation);
        }

        private void GetStateFromForm(bool setLocation)
        {
            // In a non-normal window state Form.Size reports the maximized or minimized bounds, so
            // the last normal values are kept instead.
            if (Form.WindowState != FormWindowState.Normal) return;

            Size = Form.Size;

            if (setLocation)
                Location = Form.Location;

            GetSplitterLocationsFromForm();
            GetGroupExpansionStatesFromForm();
            GetTabGroupSelectedPagesFromForm();
        }

        private void GetSplitterLocationsFromForm()
        {
            if (layoutControl == null)
                return;

            (SplitterLocations ??= new List<SplitterLocation>()).Clear();

            // The list was cleared just above and is refilled with every splitter currently in the
            // layout.
            foreach (var baseItem in layoutControl.Items)
                if (baseItem is SplitterItem item)
                    SplitterLocations.Add(new SplitterLocation
                    {
                        Name = item.Name,

                        Location = item.Location
                    });
        }

        private void GetGroupExpansionStatesFromForm()
        {
            if (layoutControl == null)
                return;

            (GroupExpansionStateList ??= new List<GroupExpansionState>()).Clear();

            foreach (var baseItem in layoutControl.Items)
            {
                // Only groups that are not inside a tabbed group and that have a parent count as
                // expandable; other items return null and are skipped.
                var item = CastAsExpandableGroup(baseItem);
                if (item != null)
                    GroupExpansionStateList.Add(new GroupExpansionState
                    {
                        Name = item.Name,
                        Expanded = item.Expanded
                    });
            }
        }

        private void GetTabGroupSelectedPagesFromForm()
        {
            if(layoutControl == null)
                return;

            (TabGroupSelectedPageList ??= new List<TabGroupSelectedPage>()).Clear();

            foreach(var baseItem in layoutControl.Items)
                if(baseItem is TabbedControlGroup tabbedGroup)
                    TabGroupSelectedPageList.Add(new TabGroupSelectedPage
                    {
                        Name = tabbedGroup.Name,
                        SelectedIndex = tabbedGroup.SelectedTabPageIndex
                    });
        }

        internal void RestoreSplitterLocationsToForm()
        {
            if (layoutControl == null || SplitterLocations == null || SplitterLocations.Count == 0)
                return;

            var locationsDict = new Dictionary<string, Point>();
            // If two entries share a name, the later one wins; splitters with no saved entry keep
            // their current location.
            foreach (var locations in SplitterLocations)
                locationsDict[locations.Name] = locations.Location;

            foreach (var baseItem in layoutControl.Items)
                if (baseItem is SplitterItem item)
                    if (locationsDict.TryGetValue(item.Name, out var location))
                    {
                        item.Location = location;
                    }
        }

        private void RestoreGroupExpansionStatesToForm()
        {
            if (layoutControl == null || GroupExpansionStateList == null || GroupExpansionStateList.Count == 0)
                return;

            var expandedDict = new Dictionary<string, bool>();
            foreach (var groupExpansionState in GroupExpansionStateList)
                expandedDict[groupExpansionState.Name] = groupExpansionState.Expanded;

            foreach (var baseItem in layoutControl.Items)
            {
                var item = CastAsExpandableGroup(baseItem);
                if (item != null)
                    if (expandedDict.TryGetValue(item.Name, out var expanded))
                        item.Expanded = expanded;
            }
        }

        private void RestoreTabGroupSelectedPagesToForm()
        {
            if (layoutControl == null || TabGroupSelectedPageList == null || TabGroupSelectedPageList.Count == 0)
                return;

            var selectedIndexDict = new Dictionary<string, int>();
            foreach (var group in TabGroupSelectedPageList)
                selectedIndexDict[group.Name] = group.SelectedIndex;

            foreach(var baseItem in layoutControl.Items)
                if(baseItem is TabbedControlGroup tabbedControlGroup)
                    if (selectedIndexDict.TryGetValue(tabbedControlGroup.Name, out var selectedIndex))
                        if (selectedIndex < tabbedControlGroup.TabPages.Count)
                            tabbedControlGroup.SelectedTabPageIndex = selectedIndex;
        }

        /// <summary>
        /// Returns the group only when its Parent is set and IsInTabbedGroup is false; otherwise it
        /// returns null.
        /// </summary>
        private static LayoutControlGroup CastAsExpandableGroup(BaseLayoutItem baseItem)
        {
            return baseItem is LayoutControlGroup { Parent: not null, IsInTabbedGroup: false } layoutControlGroup ? layoutControlGroup : null;
        }
    }
}
