using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Graphic;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings;

using ComboBox = System.Windows.Forms.ComboBox;

/// <summary>
/// A ComboBox with items of type <see cref="SrsComboBoxItem"/> that can be initialized with all available SRSs of a
/// certain <see cref="Connection"/> instance.
/// </summary>
public class SrsComboBox : ComboBox
{
    /// <summary>
    /// Creates a new <see cref="SrsComboBox"/>.
    /// </summary>
    public SrsComboBox()
    {
    }

    /// <summary>
    /// Filter value for FilteredItems; only 2 or 3 are accepted by the NumberOfDimensions setter,
    /// and 2 applies until it is changed.
    /// </summary>
    private int numberOfDimensions = 2;

    /// <summary>
    /// Fills up the combobox in an asynchronous way. When loading is finished the selected item is the first one from
    /// the list.
    /// </summary>
    /// <param name="selectedIdentifier">The selected database identifier.</param>
    /// <param name="con">A <see cref="Connection"/> to a database. No item will be displayed until the connection is
    /// opened and model is read.
    /// This operation is asynchronous. Wait until <see cref="CoordinateSystemInformationLoaded"/> is fired to proceed
    /// and obtain the list of SRS or handle errors in this case.</param>
    public void FillUpSRIDCombo(ConnectionIdentifier selectedIdentifier, Connection con)
    {
        if (con == null)
        {
            return;
        }

        // csLoadingInProgress has three states: null means never started, true means loading,
        // false means loaded. A repeat call while loading does nothing; a repeat call after
        // loading only reapplies the default selection.
        if (csLoadingInProgress.HasValue)
        {
            if (!csLoadingInProgress.Value)
            {
                SetDefaultCoordinateSystem();
            }
            return;
        }
        // Set before the worker starts so that a second call arriving during the load returns
        // early rather than starting another worker.
        csLoadingInProgress = true;

        // DataSource must be cleared before Items.Add, because a bound ComboBox does not accept
        // direct item changes.
        DataSource = null;
        Items.Add(Resources.LoadingCoordinateSystems);
        SelectedIndex = 0;

        BackgroundWorker coordinateSystemsLoader = new BackgroundWorker();
        coordinateSystemsLoader.DoWork += (sender, e) =>
        {
            // The flag is checked both before the factory call and on each loop pass, so a cancel
            // requested mid-load stops at the next item.
            if (cancelPendingSrsLoadingFlag)
            {
                e.Cancel = true;
                return;
            }
            try
            {
                IDatabaseInfo dbInfo = Factory.GetInstance(selectedIdentifier).CreateDatabaseInfo(con);
                SortedList<string, SrsComboBoxItem> itemList = new SortedList<string, SrsComboBoxItem>();
                foreach (CoordinateSystemDetails csi in dbInfo.ValidCoordinateSystems)
                {
                    if (cancelPendingSrsLoadingFlag)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The list is keyed by name, so entries with a duplicate name are dropped and
                    // only the first one is kept; the SortedList also orders the entries by name.
                    if (!itemList.ContainsKey(csi.CoordinateSystem.Name))
                    {
                        itemList.Add(csi.CoordinateSystem.Name, new SrsComboBoxItem(csi));
                    }
                }

                // The "no SRS" entry always sits at index 0, and SelectedIndex = 0 relies on that
                // to mean no coordinate system.
                List<SrsComboBoxItem> result = new List<SrsComboBoxItem>(new[] { new SrsComboBoxItem(Resources.NoSRIDComboboxEntry) });
                foreach (var idx in itemList.Values)
                {
                    result.Add(idx);
                }

                e.Result = result;
            }
            catch (System.Exception ex)
            {
                // Only errors whose handling response includes Cancel become a cancelled load; any
                // other error is rethrown and reaches RunWorkerCompleted through e.Error with
                // Result left unset.
                Response eResponse = ex.CanHandleException().Response;
                if (eResponse.Test(Response.AbortAction))
                {
                    e.Result = null;
                    e.Cancel = true;
                }
                else
                {
                    throw;
                }
            }
        };
        // synchronous part
        cancelPendingSrsLoadingFlag = false; // single use only
        // Completion is raised on the thread that called RunWorkerAsync, which, for a UI thread,
        // lets the handler touch the control directly.
        coordinateSystemsLoader.RunWorkerCompleted += LoadCoordinateSystemCompleted;
        coordinateSystemsLoader.RunWorkerAsync(con);
    }

    private void LoadCoordinateSystemCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // The worker may finish after the control has been disposed, and touching Items at that
        // point would fail.
        if (IsDisposed)
        {
            // Autodesk.Map.Forms.PropertyClassTypes.PropertyFormView.unsubscribeAll() creates instances of
            // this control and triggers this method.
            // This is the only chance that some instances won't hold the thread while designing (BIMCOAP-3838).
            return;
        }
        // This removes the "loading" placeholder in every outcome, including cancel and error.
        Items.Clear();
        // A cancel request made after the worker finished still counts here, because the flag is
        // read again. On cancel or failure csLoadingInProgress stays true, so later
        // FillUpSRIDCombo calls return at once and no reload happens.
        if (!(cancelPendingSrsLoadingFlag || e.Cancelled) && e.Error == null && e.Result != null)
        {
            // The input item list might have been changed meanwhile. Avoid inconsistent state.
            lock (e.Result)
            {
                allItems = (List<SrsComboBoxItem>)e.Result;
                int myNoOfDims;
                // This do-while is required to handle the potential race condition of number of dimensions have been
                // changed while the data source is put into place and the selection has been set.
                // This scenario is not yet perfectly handled because DataSource properties might already have been changed by
                // another thread. A complete solution would require lock handling everywhere and the mainior thread could get
                // stuck.
                // The event NumberOfDimensionsChanged will eventually be handled with the latest/final value.
                // The calling place and user interface can only assume that there is a reasonable SRS selected.
                do
                {
                    // If NumberOfDimensions changes while the binding runs, the loop binds again
                    // with the new value until the two agree.
                    myNoOfDims = NumberOfDimensions;
                    DataSource = FilteredItems(myNoOfDims);
                    DisplayMember = "Display";
                    ValueMember = "CoordinateSystem";
                }
                while (numberOfDimensions != myNoOfDims);

                // This must be set before the loaded event and before SetDefaultCoordinateSystem,
                // because SelectedCoordinateSystem and the selection event are both gated on
                // SrsInformationLoaded.
                csLoadingInProgress = false;
                OnCoordinateSystemInformationLoaded(new CoordinateSystemInformationLoadedEventArgs(true));
                SetDefaultCoordinateSystem();
            }
        }
        else
        {
            OnCoordinateSystemInformationLoaded(new CoordinateSystemInformationLoadedEventArgs(false));
        }
    }

    private Nullable<bool> csLoadingInProgress = null;
    private volatile bool cancelPendingSrsLoadingFlag = false;
    private volatile List<SrsComboBoxItem> allItems;


    /// <summary>
    /// Gets or sets the default (or potential) coordinate system of the current context.
    /// </summary>
    /// <remarks>
    /// This value is used e.g. by <see cref="SetDefaultCoordinateSystem"/> when the model is updated. In contrast to described
    /// behavior in BIMCOAP-2339 no automatic update on the model in the SRS combo happens.
    /// </remarks>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICsDescription DefaultCoordinateSystem { get; set; }

    /// <summary>
    /// Returns true when the entries of the combobox have been fully loaded and the dimensionality filter has
    /// been applied.
    /// </summary>
    /// <remarks>
    /// If false the combo box is either still busy loading the data asynchronously or the background worker has
    /// failed. When the loading has been failed <see cref="NumberOfDimensions"/> changes are no longer supported.
    /// </remarks>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool SrsInformationLoaded => csLoadingInProgress.HasValue && !csLoadingInProgress.Value;

    /// <summary>
    /// Gets or sets a selected SRS based on its <see cref="CoordinateSystemDetails.CoordinateSystem"/> 'Name'.
    /// </summary>
    /// <remarks>
    /// Setting the value, selects the SRS based on its 'Name'.
    /// </remarks>
    [CanBeNull]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CoordinateSystemDetails SelectedCoordinateSystem
    {
        get
        {
            // The collection initializing thread and the main thread might not change SelectedValue concurrently
            if (!SrsInformationLoaded)
            {
                // The getter returns null until loading has succeeded, even when an item is shown
                // as selected.
                return null;
            }
            return SelectedValue as CoordinateSystemDetails;
        }

        set
        {
            // Before loading starts there are no items, so the setter is ignored; the selection is
            // not stored for later use.
            if (Items.Count == 0)
            {
                // Defering the selection
                return;
            }

            if (value == null)
            {
                SelectedIndex = 0;
            }
            else
            {
                // With allowAdd, a system hidden by the current dimension filter is still put into
                // the list so that it can be selected.
                SelectCsByCode(value.CoordinateSystem.Name, false, allowAdd: true);
            }
        }
    }

    /// <summary>
    /// Gets or sets the number of dimensions used as filter criterion. Must be either <c>2</c> or <c>3</c>. Defaults to <c>2</c>.
    /// </summary>
    /// <remarks>
    /// This property can be used to change the data source of the combo dynamically. This makes sense due to the fact
    /// that not all combinations of spatial reference ID and coordinate system name are supported in two and three
    /// dimensional coordinate systems. After a change the default coordinate system is selected again.
    /// </remarks>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is not <c>2</c> or <c>3</c>.</exception>
    public int NumberOfDimensions
    {
        get => numberOfDimensions;
        set
        {
            if (value != 2 && value != 3)
            {
                throw new ArgumentOutOfRangeException("value", value, "Number of dimensions must be 2 or 3.");
            }
            if (numberOfDimensions != value)
            {
                numberOfDimensions = value;
                // Before loading completes there is nothing to refilter; the new value takes
                // effect when the completion handler binds the list.
                if (allItems != null)
                {
                    // The input item list might have been changed meanwhile. Avoid inconsistent state.
                    lock (allItems)
                    {
                        DataSource = FilteredItems(value);
                        SetDefaultCoordinateSystem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancel the SRS loading task and instruct the worker to fire the <see cref="CoordinateSystemInformationLoaded"/>
    /// event with <see cref="CoordinateSystemInformationLoadedEventArgs.Loaded"/> equal to <c>false</c>.
    /// </summary>
    /// <remarks>
    /// The implementation of the <see cref="BackgroundWorker"/> takes usually time to check this flag. This method
    /// returns immediately.
    /// </remarks>
    public void CancelSrsLoadingAsynch()
    {
        // The flag is set only while a load is running. A request made before the first load, or
        // after it, changes nothing.
        if (!csLoadingInProgress.HasValue || !csLoadingInProgress.Value)
        {
            // There is no SRS loading in progress, nothing to be cancelled.
            return;
        }
        cancelPendingSrsLoadingFlag = true;
    }

    /// <summary>
    /// Fires <see cref="CoordinateSystemSelected"/> when the selected SRS changes and SRS information is loaded.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        // The base selected-index handler is called first so that its subscribers are notified.
        base.OnSelectedIndexChanged(e);

        if (SrsInformationLoaded)
        {
            OnCoordinateSystemSelected(new CoordinateSystemSelectedEventArgs(SelectedCoordinateSystem));
        }
    }

    /// <summary>
    /// The event is fired when the SRS selection on the combobox changes.
    /// </summary>
    /// <remarks>
    /// The newly selected SRS can be read from <see cref="CoordinateSystemSelectedEventArgs.CoordinateSystem"/> (may be
    /// <c>null</c>).
    /// </remarks>
    public event EventHandler<CoordinateSystemSelectedEventArgs> CoordinateSystemSelected;

    /// <summary>
    /// Fires <see cref="CoordinateSystemSelected"/> event directly.
    /// </summary>
    /// <param name="eventArgs"></param>
    protected virtual void OnCoordinateSystemSelected(CoordinateSystemSelectedEventArgs eventArgs)
    {
        CoordinateSystemSelected?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// Fires the event indicating loading of the information about all SRS has been done. Allows to populate UI
    /// elements after SRS information from the load is available. The event will be also thrown if loading fails, if
    /// the <see cref="Connection"/> is already closed or initDataModel is called for combo a second time while
    /// initialization of the first one is still in progress.
    /// </summary>
    public event EventHandler<CoordinateSystemInformationLoadedEventArgs> CoordinateSystemInformationLoaded;

    /// <summary>
    /// Fires <see cref="CoordinateSystemInformationLoaded"/> event directly.
    /// </summary>
    protected virtual void OnCoordinateSystemInformationLoaded(CoordinateSystemInformationLoadedEventArgs eventArgs)
    {
        EventHandler<CoordinateSystemInformationLoadedEventArgs> handler = CoordinateSystemInformationLoaded;
        handler?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// Goes through all available SRS and returns tuples of index/item pairs.
    /// </summary>
    /// <returns>An enumerable of key/value pairs of index and corresponding <see cref="CoordinateSystemDetails"/>
    /// instance of currently initialized <see cref="DataSource"/>.</returns>
    private IEnumerable<KeyValuePair<int, CoordinateSystemDetails>> GetAllSrsItems()
    {
        // The enumeration runs over Items, so the keys match the current SelectedIndex values.
        // Placeholder entries yield a null CoordinateSystem.
        int index = 0;
        foreach (object item in Items)
        {
            yield return new KeyValuePair<int, CoordinateSystemDetails>(index++, (item as SrsComboBoxItem)?.CoordinateSystem);
        }
    }

    /// <summary>
    /// Selects the SRS in the combo box whose coordinate system name matches the name of
    /// <see cref="DefaultCoordinateSystem"/>.
    /// </summary>
    /// <remarks>
    /// When the DefaultCoordinateSystem is not given, the first item (the empty one) will be selected.
    /// </remarks>
    private void SetDefaultCoordinateSystem()
    {
        if (DefaultCoordinateSystem == null || string.IsNullOrEmpty(DefaultCoordinateSystem.Name))
        {
            // If the selection was already index 0, no change event fires, so the null selection
            // is raised explicitly to keep listeners in sync.
            int currentIndex = SelectedIndex;
            SelectedCoordinateSystem = null;
            if (SelectedIndex == currentIndex)
            {
                OnCoordinateSystemSelected(new CoordinateSystemSelectedEventArgs(null));
            }
        }
        else
        {
            SelectCsByCode(DefaultCoordinateSystem.Name, true, allowAdd: true);
        }
    }

    private void SelectCsByCode([NotNull]string csCode, bool forceSelectedEvent, bool allowAdd)
    {
        foreach (var idx in GetAllSrsItems())
        {
            int i = idx.Key;
            // The match is an ordinal, case-sensitive comparison of names, and the first match
            // wins.
            if (idx.Value != null && idx.Value.CoordinateSystem.Name.Equals(csCode))
            {
                SelectedIndex = i;
                // The event is raised only when the index actually took; setting the same index
                // again fires no change event of its own.
                if (SelectedIndex == i)
                {
                    OnCoordinateSystemSelected(new CoordinateSystemSelectedEventArgs(SelectedCoordinateSystem));
                }
                return;
            }
        }

        if (allowAdd && allItems != null)
        {
            // Not found in list. Try to add and recurse once to try again.
            foreach (SrsComboBoxItem srsItem in allItems)
            {
                // The search covers all loaded items, ignoring the dimension filter. A found item
                // is put right after the "no SRS" entry, so index 0 still means no coordinate
                // system.
                if (srsItem.CoordinateSystem != null && srsItem.CoordinateSystem.CoordinateSystem.Name.Equals(csCode))
                {
                    var allSelectables = FilteredItems(NumberOfDimensions);
                    allSelectables.Insert(1, srsItem);
                    DataSource = allSelectables;
                    // allowAdd is false so the retry cannot recurse again. If the name is not in
                    // allItems, the current selection is left as it is.
                    SelectCsByCode(csCode, forceSelectedEvent, allowAdd: false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns the filtered items for the current dimensionality setting.
    /// </summary>
    /// <remarks>
    /// The method must be called within a lock when <see cref="allItems"/> is not null.
    /// </remarks>
    private List<SrsComboBoxItem> FilteredItems(int dimensions)
    {
        CoordinateSystemDetails.SupportedDimensionality sd;
        switch (dimensions)
        {
            case 2:
                sd = CoordinateSystemDetails.SupportedDimensionality.XY;
                break;
            case 3:
                sd = CoordinateSystemDetails.SupportedDimensionality.XYZ;
                break;
            default:
                throw new ArgumentOutOfRangeException("dimensions", dimensions, "Number of dimensions must be 2 or 3.");
        }
        // Placeholder entries with no coordinate system always pass the filter. Dimensionality is
        // treated as bit flags, so a system that supports both 2D and 3D appears in both lists.
        return allItems.Where(i => i.CoordinateSystem == null || (i.CoordinateSystem.Dimensionality & sd) != 0).ToList();
    }
}
