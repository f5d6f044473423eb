/*
 * A templated control that wraps an inner ListView part and sorts its items when a GridView column
 * header is clicked. It reuses ListView's View and ItemsControl's ItemsSource properties through
 * AddOwner. When the template is applied, it finds the first SortableGridViewColumn marked as the
 * default sort column, sorts ascending by it and selects the first row. Header clicks reach a
 * single handler. That handler toggles the direction on repeated clicks of the same column and
 * swaps the header templates. Sorting goes through the default collection view of ItemsSource,
 * while lastSortedOnColumn and lastDirection carry the state from one click to the next.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.SortableListView
{
  public class SortableListView : System.Windows.Controls.Control
  {
    /// <summary>
    /// The column whose header shows a sort template; its SortPropertyName is compared
    /// case-insensitively with a clicked column's to decide between toggling and starting a new
    /// sort.
    /// </summary>
    private SortableGridViewColumn lastSortedOnColumn;
    /// <summary>
    /// Set only inside Sort after the ItemsSource check, so it is not updated when ItemsSource is
    /// null.
    /// </summary>
    private ListSortDirection lastDirection;
    private ListView listViewPart;

    public static readonly DependencyProperty ViewProperty;
    public static readonly DependencyProperty ItemsSourceProperty;
    public static readonly DependencyProperty ColumnHeaderSortedAscendingTemplateProperty;
    public static readonly DependencyProperty ColumnHeaderSortedDescendingTemplateProperty;
    public static readonly DependencyProperty ColumnHeaderNotSortedTemplateProperty;

    static SortableListView()
    {
      // AddOwner reuses the existing property identifiers and their metadata for this type, rather
      // than registering new ones.
      ViewProperty = ListView.ViewProperty.AddOwner
        (typeof(SortableListView));
      ItemsSourceProperty = ItemsControl.ItemsSourceProperty.AddOwner(typeof(SortableListView));

      ColumnHeaderSortedAscendingTemplateProperty = DependencyProperty.Register
        ("ColumnHeaderSortedAscendingTemplate", typeof(DataTemplate), typeof(SortableListView), new UIPropertyMetadata(null));
      ColumnHeaderSortedDescendingTemplateProperty = DependencyProperty.Register
        ("ColumnHeaderSortedDescendingTemplate", typeof(DataTemplate), typeof(SortableListView), new UIPropertyMetadata(null));
      ColumnHeaderNotSortedTemplateProperty = DependencyProperty.Register
        ("ColumnHeaderNotSortedTemplate", typeof(DataTemplate), typeof(SortableListView), new UIPropertyMetadata(null));

      DefaultStyleKeyProperty.OverrideMetadata(typeof (SortableListView),
                                              new FrameworkPropertyMetadata(typeof (SortableListView)));
    }

    public SortableListView()
    {
      // Registered on the control itself, so a Click from any ButtonBase inside it arrives here,
      // column headers included; the handler filters for headers.
      AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
    }

    public ViewBase View
    {
      get { return (ViewBase)GetValue(ViewProperty); }
      set { SetValue(ViewProperty, value); }
    }

    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public IList SelectedItems
    {
      // Returns the inner list's collection; listViewPart is assigned in OnApplyTemplate, so this
      // is only usable after the template has been applied.
      get { return listViewPart.SelectedItems; }
    }

    public DataTemplate ColumnHeaderSortedAscendingTemplate
    {
      get { return (DataTemplate)GetValue(ColumnHeaderSortedAscendingTemplateProperty); }
      set { SetValue(ColumnHeaderSortedAscendingTemplateProperty, value); }
    }

    public DataTemplate ColumnHeaderSortedDescendingTemplate
    {
      get { return (DataTemplate)GetValue(ColumnHeaderSortedDescendingTemplateProperty); }
      set { SetValue(ColumnHeaderSortedDescendingTemplateProperty, value); }
    }

    public DataTemplate ColumnHeaderNotSortedTemplate
    {
      get { return (DataTemplate)GetValue(ColumnHeaderNotSortedTemplateProperty); }
      set { SetValue(ColumnHeaderNotSortedTemplateProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // The "as" cast yields null when the template has no element of that name or it is not a
      // ListView.
      listViewPart = GetTemplateChild("PART_ListViewPart") as ListView;
      InitListView();
    }

    private void InitListView()
    {
      var gridView = listViewPart.View as GridView;
      SortableGridViewColumn defaultSortColumn = null;

      // A sortable column that is not the default is reset to null, so after the loop the variable
      // is non-null only on a match. For example, with columns [plain, sortable non-default,
      // sortable default], the third one is picked.
      foreach (GridViewColumn column in gridView.Columns)
      {
        defaultSortColumn = column as SortableGridViewColumn;
        if (null != defaultSortColumn)
        {
          if (true == defaultSortColumn.IsDefaultSortColumn)
          {
            break;
          }
          defaultSortColumn = null;
        }
      }

      if (null != defaultSortColumn)
      {
        this.lastSortedOnColumn = defaultSortColumn;
        // The column is remembered and its header template set even if Sort returns early because
        // ItemsSource is null.
        Sort(defaultSortColumn.SortPropertyName, ListSortDirection.Ascending);
        if (null != ColumnHeaderSortedAscendingTemplate)
        {
          defaultSortColumn.HeaderTemplate = ColumnHeaderSortedAscendingTemplate;
        }
        // Selects the first row of the now sorted view.
        listViewPart.SelectedIndex = 0;
      }
    }

    private void Sort(string sortBy, ListSortDirection direction)
    {
      if (ItemsSource == null)
      {
        return;
      }

      lastDirection = direction;

      // GetDefaultView returns the same view for the same source, so the sort also applies to any
      // other control bound to that collection's default view.
      var dataView = CollectionViewSource.GetDefaultView(ItemsSource);

      if (dataView.CanSort == true)
      {
        // Clearing first keeps exactly one sort key, so only the latest clicked column orders the
        // items.
        dataView.SortDescriptions.Clear();
        var sd = new SortDescription(sortBy, direction);
        dataView.SortDescriptions.Add(sd);
        dataView.Refresh();
      }
    }

    private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
    {
      // Only clicks that started on a column header count. The Padding header is the filler to the
      // right of the last column and has no column to sort.
      var headerClicked = e.OriginalSource as GridViewColumnHeader;

      if (null != headerClicked && headerClicked.Role != GridViewColumnHeaderRole.Padding)
      {
        var column = headerClicked.Column as SortableGridViewColumn;
        if (null != column)
        {
          // Columns without a sort property are ignored entirely and leave lastSortedOnColumn as
          // it was.
          if (false == string.IsNullOrEmpty(column.SortPropertyName))
          {
            ListSortDirection direction;
            bool newSortColumn = false;

            // A different column, or no usable previous one, starts ascending; the same property
            // name toggles. Example: clicking Name gives ascending, Name again gives descending,
            // then Date gives ascending and resets Name's header.
            if (null == lastSortedOnColumn || 
                string.IsNullOrEmpty(lastSortedOnColumn.SortPropertyName) ||
                false == string.Equals(column.SortPropertyName, 
                                     lastSortedOnColumn.SortPropertyName, 
                                     StringComparison.InvariantCultureIgnoreCase)
               )
            {
              newSortColumn = true;
              direction = ListSortDirection.Ascending;
            }
            else
            {
              if (lastDirection == ListSortDirection.Ascending)
              {
                direction = ListSortDirection.Descending;
              }
              else
              {
                direction = ListSortDirection.Ascending;
              }
            }

            var sortBy = column.SortPropertyName;
            Sort(sortBy, direction);

            // A missing template clears HeaderTemplate, so the header falls back to its plain
            // header content.
            if (direction == ListSortDirection.Ascending)
            {
              if (null != ColumnHeaderSortedAscendingTemplate)
              {
                column.HeaderTemplate = ColumnHeaderSortedAscendingTemplate;
              }
              else
              {
                column.HeaderTemplate = null;
              }
            }
            else
            {
              if (null != ColumnHeaderSortedDescendingTemplate)
              {
                column.HeaderTemplate = ColumnHeaderSortedDescendingTemplate;
              }
              else
              {
                column.HeaderTemplate = null;
              }
            }

            // The previous header is reset only when switching columns; on a toggle the same
            // column already received its new template above.
            if (true == newSortColumn && null != lastSortedOnColumn)
            {
              if (null != ColumnHeaderNotSortedTemplate)
              {
                lastSortedOnColumn.HeaderTemplate = ColumnHeaderNotSortedTemplate;
              }
              else
              {
                lastSortedOnColumn.HeaderTemplate = null; ;
              }
            }

            lastSortedOnColumn = column;
          }
        }
      }

      return;
    }
  }
}
