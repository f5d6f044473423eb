/*
 * A WinForms user control that shows a WebLayoutCommandCollection as a sortable details list and
 * filters it to all, built-in (non-editable) or custom (editable) commands. Assigning Commands
 * moves the change subscriptions to the new collection, and any collection or item-property change
 * rebuilds the whole list through UpdateControls and then reselects the affected command. Rows are
 * tied back to commands only through the name in the command column, so command names act as
 * lookup keys throughout. Adding, duplicating and removing go through the CommandHandler found for
 * this control as AddItemCommand and RemoveItemCommand objects instead of editing the collection
 * directly. Dragging a row starts a link drag that carries the command object.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
	[ToolboxItem(false)]
	public class WebLayoutCommandList : UserControl
	{
        public enum CommandFilter
        {
            All,
            BuiltIn,
            Custom
        }

        public WebLayoutCommandList()
        {
            InitializeComponent();
            // The sorter compares by column index, and index 1 is the label column in the Columns
            // order set up in InitializeComponent, so rows start sorted by label, ascending.
            this.columnSorter = new Autodesk.Gis.Forms.ListViewColumnSorter();
            this.columnSorter.SortColumn = 1;
            this.columnSorter.Order = SortOrder.Ascending;
            this.commandListView.ListViewItemSorter = this.columnSorter;
            // Both image lists share the loader's single list, which is what makes the indexes
            // from GetImageIndex in AddCommand valid in every view.
            this.commandListView.SmallImageList = this.commandListView.LargeImageList = WebLayoutImageLoader.GetInstance().ImageList;

            // Icons can arrive after rows are built, so each ImageLoaded notification repaints the
            // list.
            WebLayoutImageLoader.GetInstance().ImageLoaded += new EventHandler(WebLayoutCommandList_ImageLoaded);
        }

        public WebLayoutCommandCollection Commands
        {
            get { return commands; }
            set
            {
                // The old collection must be unhooked before the field is overwritten, because
                // DeregisterControls reads the field; the rebuild then runs against the new
                // collection before its events are hooked.
                if (commands != value)
                {
                    DeregisterControls();
                    commands = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

		protected override void Dispose(bool disposing)
        {
			base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutCommandList));
            this.commandListView = new System.Windows.Forms.ListView();
            this.commandColumn = new System.Windows.Forms.ColumnHeader();
            this.labelColumn = new System.Windows.Forms.ColumnHeader();
            this.tooltipColumn = new System.Windows.Forms.ColumnHeader();
            this.typeColumn = new System.Windows.Forms.ColumnHeader();
            this.customOrBuiltInColumn = new System.Windows.Forms.ColumnHeader();
            this.toolTipCommand = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // commandListView
            // 
            this.commandListView.AllowColumnReorder = true;
            resources.ApplyResources(this.commandListView, "commandListView");
            this.commandListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.commandColumn,
            this.labelColumn,
            this.tooltipColumn,
            this.typeColumn,
            this.customOrBuiltInColumn});
            this.commandListView.FullRowSelect = true;
            this.commandListView.GridLines = true;
            this.commandListView.HideSelection = false;
            this.commandListView.MultiSelect = false;
            this.commandListView.Name = "commandListView";
            this.commandListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.commandListView.UseCompatibleStateImageBehavior = false;
            this.commandListView.View = System.Windows.Forms.View.Details;
            this.commandListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.commandListView_ColumnClick);
            this.commandListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.commandListView_ItemDrag);
            //
            // commandColumn
            //
            resources.ApplyResources(this.commandColumn, "commandColumn");
            //
            // labelColumn
            //
            resources.ApplyResources(this.labelColumn, "labelColumn");
            //
            // tooltipColumn
            //
            resources.ApplyResources(this.tooltipColumn, "tooltipColumn");
            //
            // typeColumn
            //
            resources.ApplyResources(this.typeColumn, "typeColumn");
            //
            // customOrBuiltInColumn
            //
            resources.ApplyResources(this.customOrBuiltInColumn, "customOrBuiltInColumn");
            //
            // WebLayoutCommandList
            //
            this.Controls.Add(this.commandListView);
            this.Name = "WebLayoutCommandList";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Gives callers the inner ListView itself, so changes they make to it bypass this
        /// control's filtering and selection logic.
        /// </summary>
        public ListView ListView
		{
			get { return commandListView; }
		}

        public bool IdentifyReadOnlyItems
        {
            get { return identifyReadOnlyItems; }
            set
            {
                // Rebuilds the list so non-editable rows are grayed or ungrayed right away.
                if (identifyReadOnlyItems != value)
                {
                    identifyReadOnlyItems = value;
                    UpdateControls();
                }
            }
        }

        public CommandFilter CommandViewFilter
        {
            get { return commandViewFilter; }
            set
            {
                // The list is rebuilt before FilterChanged fires, so handlers already see the
                // filtered rows.
                if (commandViewFilter != value)
                {
                    commandViewFilter = value;
                    UpdateControls();
                    if (FilterChanged != null)
                        FilterChanged(this, EventArgs.Empty);

                }
            }
        }

        public View View
        {
            get { return commandListView.View; }
            set
            {
                // Switching the view rebuilds the rows, so the current filter and selection are
                // applied again.
                if (commandListView.View != value)
                {
                    commandListView.View = value;
                    UpdateControls();
                }
            }
        }

        private void AddCommand(WebLayoutCommand command)
        {
            // Commands with no known target viewer are never listed. Editable commands count as Custom and the
            // rest as BuiltIn.
            if (Enum.IsDefined(typeof(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TargetViewerType), command.TargetViewer) &&
                (commandViewFilter == CommandFilter.All ||
                (commandViewFilter == CommandFilter.BuiltIn && !command.IsEditable()) ||
                (commandViewFilter == CommandFilter.Custom && command.IsEditable())))
            {
                // Each text lands in the slot of its column's Index, so the row follows the
                // Columns collection order even after the user reorders columns on screen.
                string[] itemStrings = new string[6];
                itemStrings[commandColumn.Index] = command.Name;
                itemStrings[typeColumn.Index] = command.GetCommandType();
                itemStrings[tooltipColumn.Index] = command.Tooltip;
                itemStrings[labelColumn.Index] = command.Label;
                itemStrings[customOrBuiltInColumn.Index] = command.IsEditable() ?
                    LocalizedStrings.GetString("WebLayoutCommandList.Custom") :
                    LocalizedStrings.GetString("WebLayoutCommandList.BuiltIn");
                ListViewItem item = new ListViewItem(itemStrings, WebLayoutImageLoader.GetInstance().GetImageIndex(command.ImageURL));
                
                // Grays non-editable rows only when IdentifyReadOnlyItems is on; in every other
                // case the default text color is kept.
                if (identifyReadOnlyItems && !command.IsEditable())
                    item.ForeColor = SystemColors.ControlDarkDark;
                
                commandListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Looks the command up by the name in the selected row; returns null when nothing is
        /// selected or no command has that name.
        /// </summary>
        public WebLayoutCommand GetSelectedCommand()
        {
            WebLayoutCommand selected = null;
            if (commandListView != null && commandListView.SelectedItems.Count > 0)
            {
                string selectedCommandName = commandListView.SelectedItems[0].SubItems[commandColumn.Index].Text;
                selected = commands.GetCommand(selectedCommandName);
            }
            return selected;
        }

        /// <summary>
        /// The type tests run in order and the first match wins; a command of none of the three
        /// types gives an empty string.
        /// </summary>
        private string GetCommandType(WebLayoutCommand command)
        {
            string commandType = "";
            if (command is WebLayoutInvokeURLCommand)
            {
                commandType = LocalizedStrings.GetString("WebLayoutCommandList.Action");
            }
            else if (command is WebLayoutSearchCommand)
            {
                commandType = LocalizedStrings.GetString("WebLayoutCommandList.Search");
            }
            else if (command is WebLayoutBasicCommand)
            {
                commandType = LocalizedStrings.GetString("WebLayoutCommandList.Basic");
            }
            return commandType;
        }

        private void RegisterControls()
        {
            // Unhooking first keeps the handlers from being attached twice when this runs more
            // than once for the same collection.
            DeregisterControls();
            if (commands != null)
            {
                commands.CollectionChanged +=
                    new ModelObjectCollectionChangeEventHandler(CommandCollectionChanged);
                commands.ItemPropertyChanged +=
                    new ModelObjectPropertyChangeEventHandler(CommandPropertyChanged);
            }
        }

        private void DeregisterControls()
        {
            if (commands != null)
            {
                commands.CollectionChanged -=
                    new ModelObjectCollectionChangeEventHandler(CommandCollectionChanged);
                commands.ItemPropertyChanged -=
                    new ModelObjectPropertyChangeEventHandler(CommandPropertyChanged);
            }
        }

        /// <summary>
        /// The whole list is rebuilt first; then, for add, insert, replace and move, the command at
        /// NewIndex in the collection is selected. For example, an insert at NewIndex 3 in a
        /// five-command collection selects commands[3] by name. Other change types leave newIndex
        /// at -1, so the selection UpdateControls restored is kept.
        /// </summary>
        private void CommandCollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            if (sender is WebLayoutCommandCollection)
            {
                UpdateControls();

                int newIndex = -1;
                switch (e.ChangeType)
                {
                    case CollectionChangeType.Add:
                    case CollectionChangeType.Insert:
                    case CollectionChangeType.Replace:
                    case CollectionChangeType.Move:
                        newIndex = e.NewIndex;
                        break;
                }
                if (newIndex >= 0 && newIndex < commands.Count)
                    SelectCommand(((WebLayoutCommand)commands[newIndex]).Name);
            }
        }

        /// <summary>
        /// After any property change, such as a rename, the list is rebuilt and the changed command
        /// is selected again under its current name.
        /// </summary>
        private void CommandPropertyChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutCommand)
            {
                UpdateControls();
                SelectCommand(((WebLayoutCommand)sender).Name);
            }
        }

        /// <summary>
        /// Remembers the selected row's name and row index, refills the list from the collection
        /// under the current filter, sorts, and then restores the selection by name. If that name
        /// is no longer listed, it falls back to a nearby row index.
        /// </summary>
        private void UpdateControls()
        {
            string selectedCommandName = null;
            int selectedIndex = -1;
            if (commandListView.SelectedItems.Count > 0)
            {
                selectedCommandName = commandListView.SelectedItems[0].SubItems[commandColumn.Index].Text;
                selectedIndex = commandListView.SelectedIndices[0];
            }

            commandListView.Items.Clear();
            if (commands != null)
            {
                foreach (WebLayoutCommand command in commands)
                {
                    AddCommand(command);
                }
            }
            // Rows are added in collection order, so this applies the column sorter's current
            // column and direction.
            commandListView.Sort();

            if (selectedCommandName != null && commandListView.Items.Count > 0)
            {
                foreach (ListViewItem item in commandListView.Items)
                {
                    if (item.SubItems[commandColumn.Index].Text == selectedCommandName)
                    {
                        SelectCommand(selectedCommandName);
                        break;
                    }
                }
                // For example, if row 4 was selected and removed, the index drops to 3. If row 0
                // is gone, it stays 0. An index past the end is clamped to the last row.
                if (commandListView.SelectedItems.Count == 0)
                {
                    // removed the selected command, so select a command at the same index if possible
                    if (selectedIndex > 0)
                        selectedIndex--;
                    if (selectedIndex >= commandListView.Items.Count)
                        selectedIndex = commandListView.Items.Count - 1;
                    // Items is non-empty here, and selectedIndex is kept within the rebuilt list.
                    // Also, Items[...].Text is the first column, which matches the name only while
                    // commandColumn is first.
                    SelectCommand(commandListView.Items[selectedIndex].Text);
                }
            }
        }

        /// <summary>
        /// Clears the selection, then widens the filter to All when the current filter would hide
        /// the command. That is an editable command under BuiltIn or a built-in one under Custom,
        /// and widening rebuilds the list and raises FilterChanged. After that it selects and
        /// scrolls to the row with the matching name. Unknown names, and commands that AddCommand
        /// never lists, end with nothing selected.
        /// </summary>
        public void SelectCommand(string commandName)
        {
            commandListView.SelectedItems.Clear();
            if (commands != null)
            {
                WebLayoutCommand command = commands.GetCommand(commandName);
                if (command != null)
                {
                    if (command.IsEditable())
                    {
                        if (commandViewFilter == CommandFilter.BuiltIn)
                            this.CommandViewFilter = CommandFilter.All;
                    }
                    else
                    {
                        if (commandViewFilter == CommandFilter.Custom)
                            this.CommandViewFilter = CommandFilter.All;
                    }

                    foreach (ListViewItem item in commandListView.Items)
                    {
                        if (item.SubItems[commandColumn.Index].Text == commandName)
                        {
                            item.Selected = true;
                            item.EnsureVisible();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected. The removal is queued through the
        /// CommandHandler and not done on the collection directly.
        /// </summary>
        public void RemoveSelectedCommands()
        {
            if (commands != null && 
                commandListView.SelectedItems != null && commandListView.SelectedItems.Count == 1)
            {
                int removedIndex = commandListView.SelectedIndices[0];
                WebLayoutCommand removedCommand = commands.GetCommand(
                        commandListView.Items[removedIndex].SubItems[commandColumn.Index].Text);

                if (removedCommand != null)
                {
                    CommandHandler ch = CommandHandler.FindCommandHandler(this);
                    ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(
                        commands, removedCommand, LocalizedStrings.GetString("WebLayoutCommandList.RemoveCommandDescription")));
                }

                // Moves the selection to the row before the removed index, or to row 0 when the
                // first row was removed, as long as any rows remain. For example, removing row 2
                // selects row 1.
                if (removedIndex <= commandListView.Items.Count)
                {
                    if (removedIndex > 0)
                        removedIndex--;
                    if (commandListView.Items.Count > 0)
                        commandListView.Items[removedIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// A print command from CUSTOM_COMMANDS is replaced by a new WebLayoutPrintCommand(true)
        /// instead of a clone; any other command is cloned. A null argument adds nothing.
        /// </summary>
        public void AddNewCommand(WebLayoutCommand command)
        {
            WebLayoutCommand newCommand = null;
            if (command != null)
            {
                if (WebLayoutCustomCommand.CUSTOM_COMMANDS.Contains(command) && command is WebLayoutPrintCommand)
                {
                    newCommand = new WebLayoutPrintCommand(true);
                }
                else
                {
                    newCommand = command.Clone();
                }
            }
            if (newCommand != null)
            {
                // The copy gets a name that no command in the collection has yet, because rows and
                // lookups are keyed by name.
                newCommand.Name = GetUniqueName(newCommand.Name);
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new ModelObjectCollection.AddItemCommand(commands, newCommand, LocalizedStrings.GetString("WebLayoutCommandList.AddCommandDescription")));
            }
        }

        public void DuplicateSelectedItem()
        {
            WebLayoutCommand selected = GetSelectedCommand();
            if (selected != null)
            {
                AddNewCommand(selected);
            }
        }

        /// <summary>
        /// The counter suffix is always added to the original proposed name. For example, with
        /// "Zoom" and "Zoom (1)" taken, the result is "Zoom (2)". The commands collection must not
        /// be null here.
        /// </summary>
        public string GetUniqueName(string proposedName)
        {
            string uniqueName = proposedName;
            int ix = 1;
            while (commands.GetCommand(uniqueName) != null)
            {
                uniqueName = proposedName + " (" + ix + ")";
                ix++;
            }
            return uniqueName;
        }

        /// <summary>
        /// Rows with an empty name, or a name with no matching command, start no drag.
        /// </summary>
        private void commandListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem item = (ListViewItem)e.Item;
            if (item != null && item.SubItems[commandColumn.Index].Text != null 
                && item.SubItems[commandColumn.Index].Text.Length > 0)
            {
                WebLayoutCommand draggedCommand = commands.GetCommand(item.SubItems[commandColumn.Index].Text);
                if (draggedCommand != null)
                {
                    // The payload is registered under the WebLayoutCommand type-name format, and
                    // drop targets read it back by that same string.
                    IDataObject data = new DataObject(
                        "Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommand", 
                        draggedCommand);
                    DoDragDrop(data, DragDropEffects.Link);
                }
            }
        }

        /// <summary>
        /// Clicking the sorted column flips its direction; clicking another column sorts by it
        /// ascending.
        /// </summary>
        private void commandListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == this.columnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.columnSorter.Order == SortOrder.Ascending)
                {
                    this.columnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.columnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.columnSorter.SortColumn = e.Column;
                this.columnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.commandListView.Sort();
        }

        void WebLayoutCommandList_ImageLoaded(object sender, EventArgs e)
        {
            commandListView.Invalidate();
        }

        /// <summary>
        /// Raised only from the CommandViewFilter setter, which includes the times SelectCommand
        /// widens the filter to All.
        /// </summary>
        public event EventHandler FilterChanged;

        private ListView commandListView;
        private System.Windows.Forms.ColumnHeader commandColumn;
		private System.Windows.Forms.ColumnHeader tooltipColumn;
		private ToolTip toolTipCommand;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader typeColumn;
        private System.Windows.Forms.ColumnHeader customOrBuiltInColumn;
        private System.Windows.Forms.ColumnHeader labelColumn;
        private Autodesk.Gis.Forms.ListViewColumnSorter columnSorter;
        
        /// <summary>
        /// This stays null until Commands is assigned; most members check for null, but
        /// GetUniqueName and the drag handler assume it is set.
        /// </summary>
        private WebLayoutCommandCollection commands = null;
        private bool identifyReadOnlyItems = false;
        private CommandFilter commandViewFilter = CommandFilter.All;
	}
}
