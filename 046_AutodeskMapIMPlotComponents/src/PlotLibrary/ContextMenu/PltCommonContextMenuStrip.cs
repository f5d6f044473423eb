using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu
{
    /// <summary>
    /// Base of all plot library context menus; each menu item's Name is the command key and its Tag
    /// is the IPltCommand, which TryGetMenuItem and OnOpening rely on.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    public abstract class PltCommonContextMenuStrip : ContextMenuStrip
    {
        protected PltPlotLibrary library;
        
        #region constructors
        
        /// <summary>
        /// Default constructor intended for the designer to create an instance.
        /// </summary>
        protected PltCommonContextMenuStrip()
        {
            // A menu built this way has no library, so OnOpening cancels every attempt to open it.
            library = null;
        }

        /// <summary>
        /// Protected constructor that will be called by all inheriting classes
        /// </summary>
        /// <param name="library">The plot library to connect this context menu to</param>
        /// <param name="createDefaultMenuEntries">Specifies whether the default menu entries shared by all context menus should be added now. See <see cref="AddDefaultMenuItems"/> for details.</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected PltCommonContextMenuStrip(PltPlotLibrary library, bool createDefaultMenuEntries) : base()
        {
            if(library == null) throw new ArgumentNullException("library");
            this.library = library;

            // The default entries are cut, copy, paste, delete and show form, in that order;
            // subclasses insert at fixed indices relative to them.
            if (createDefaultMenuEntries) AddDefaultMenuItems(library);
        }

        #endregion

        #region properties
        
        /// <summary>
        ///     The plot library the context menu is inside the plot tree tab control of
        /// </summary>
        public PltPlotLibrary PlotLibrary
        {
            get { return library; }
        }

        #endregion

        #region initialization

        /// <summary>
        ///     Adds the specified command to the end of the context menu's list of menu items. The text of the menu entry will be the command's
        ///     <see cref="IPltCommand.CommandText">CommandText</see>, the key the command's <see cref="IPltCommand.CommandKey">CommandKey</see>
        /// </summary>
        /// <param name="command">The command to be added as a menu entry</param>
        /// <returns>
        ///     The <see cref="ToolStripMenuItem" /> which represents the command
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="command"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.CommandText">CommandText</see> is null or empty.</exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.CommandKey">CommandKey</see> is null or empty.</exception>
        /// <exception cref="ArgumentException">An <see cref="IPltCommand"/> with the same key had already been added.</exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.PlotLibrary"/> value is not the same as the one in <see cref="PlotLibrary"/></exception>    
        public ToolStripMenuItem AddMenuItem(IPltCommand command)
        {
            return InsertMenuItem(command, -1);
        }

        /// <summary>
        ///     Inserts the specified command into the list of menu items at the specified index. The text of the menu entry will be the command's
        ///     <see cref="IPltCommand.CommandText">CommandText</see>, the key the command's <see cref="IPltCommand.CommandKey">CommandKey</see>
        ///     and the first index is 0
        /// </summary>
        /// <param name="command">The command to be added as a menu entry</param>
        /// <param name="index">The index to insert the new command at</param>
        /// <returns>
        ///     The <see cref="ToolStripMenuItem" /> which represents the command
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="command"/> is <c>null</c></exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.CommandText">CommandText</see> is null or empty.</exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.CommandKey">CommandKey</see> is null or empty.</exception>
        /// <exception cref="ArgumentException">An <see cref="IPltCommand"/> with the same key had already been added.</exception>
        /// <exception cref="ArgumentException"><paramref name="command"/>'s <see cref="IPltCommand.PlotLibrary"/> value is not the same as the one in <see cref="PlotLibrary"/></exception>
        /// <exception cref="ArgumentOutOfRangeException">index is less than -1 or greater than the count of menu items.</exception>   
        [NotNull]
        public ToolStripMenuItem InsertMenuItem([NotNull] IPltCommand command, int index)
        {
            if (command == null) throw new ArgumentNullException("command");

            if (String.IsNullOrEmpty(command.CommandText)) throw new ArgumentException(@"The IPltCommand's CommandText property doesn't contain a non-empty string", "command");

            string key = command.CommandKey;
            if (String.IsNullOrEmpty(key)) throw new ArgumentException(@"The IPltCommand's ResourceKey property doesn't contain a non-empty string", "command");

            // The command key doubles as the item Name, so keys must be unique for Items[key]
            // lookups to return the right entry.
            if (Items.ContainsKey(key)) throw new ArgumentException(@"An IPltCommand with the same key has already been added", "command");

            // Reference comparison: a command built for another library instance is rejected even
            // if it is equivalent.
            if (command.PlotLibrary != library) throw new ArgumentException("The command's PltPlotLibrary is not the one this PltCommonContextMenuStrip is using", "command");

            // Index -1 means append; Items.Count is also accepted and inserts at the end.
            if (index > Items.Count || index < -1) throw new ArgumentOutOfRangeException("index", @"The insertion index must not be less than -1 and not greater than the number of current menu items");

            var item = new ToolStripMenuItem(command.CommandText)
            {
                Name = command.CommandKey,
                Tag = command
            };

            if (-1 == index)
                Items.Add(item);
            else
                Items.Insert(index, item);

            return item;
        }

        public void AddMenuSeparator()
        {
            Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Attempts to retrieve the <see cref="ToolStripMenuItem"/> and <see cref="IPltCommand"/> which correspond to the given type.
        /// </summary>
        /// <param name="commandType">The <see cref="Type"/> of the <see cref="IPltCommand"/> to locate</param>
        /// <param name="pltCommand">On success the <see cref="IPltCommand"/> instance which corresponds to the type</param>
        /// <returns><c>true</c> if the corresponding menu item was found, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">When <paramref name="commandType"/> is <c>null</c></exception>
        public bool TryGetMenuItem(Type commandType, out IPltCommand pltCommand)
        {
            ToolStripMenuItem dummy;
            return TryGetMenuItem(commandType, out dummy, out pltCommand);
        }

        /// <summary>
        /// Attempts to retrieve the <see cref="ToolStripMenuItem"/> and <see cref="IPltCommand"/> which correspond to the given type.
        /// </summary>
        /// <param name="commandType">The <see cref="Type"/> of the <see cref="IPltCommand"/> to locate</param>
        /// <param name="menuItem">On success the <see cref="ToolStripMenuItem"/> instance which corresponds to the type</param>
        /// <returns><c>true</c> if the corresponding menu item was found, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">When <paramref name="commandType"/> is <c>null</c></exception>
        public bool TryGetMenuItem(Type commandType, out ToolStripMenuItem menuItem)
        {
            IPltCommand dummy;
            return TryGetMenuItem(commandType, out menuItem, out dummy);
        }

        /// <summary>
        /// Attempts to retrieve the <see cref="ToolStripMenuItem"/> and <see cref="IPltCommand"/> which correspond to the given type.
        /// </summary>
        /// <param name="commandType">The <see cref="Type"/> of the <see cref="IPltCommand"/> to locate</param>
        /// <param name="menuItem">On success the <see cref="ToolStripMenuItem"/> instance which corresponds to the type</param>
        /// <param name="pltCommand">On success the <see cref="IPltCommand"/> instance which corresponds to the type</param>
        /// <returns><c>true</c> if the corresponding menu item was found, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">When <paramref name="commandType"/> is <c>null</c></exception>
        public bool TryGetMenuItem(Type commandType, out ToolStripMenuItem menuItem, out IPltCommand pltCommand)
        {
            if(null == commandType) throw new ArgumentNullException("commandType");

            // Lookup relies on the item having been named with the default key for its type; a
            // command added under a custom key is not found here.
            string key = PltCommand.GetDefaultCommandKey(commandType);

            // Items[key] returns null for an unknown key, so a miss falls through to the false
            // branch instead of throwing.
            menuItem = Items[key] as ToolStripMenuItem;
            var command = (null == menuItem) ? null : menuItem.Tag as IPltCommand;
            // A separator or an item whose Tag is not an IPltCommand also counts as not found, and
            // both out values are cleared.
            if (command == null)
            {
                menuItem = null;
                pltCommand = null;
                return false;
            }
            pltCommand = command;

            return true;
        }

        #endregion

        #region overrides

        protected override void OnOpening(CancelEventArgs e)
        {
            // Without a library there is no selection or connection to evaluate, so opening is
            // cancelled; the base handler still runs so subscribers see the cancelled event.
            if (library == null)
            {
                e.Cancel = true;
                base.OnOpening(e);
                return;
            }

            // Availability is recomputed on every opening, because selection, clipboard and
            // permissions can change between openings.
            foreach (ToolStripItem item in Items)
            {
                IPltCommand command = null;
                bool newAvailability = true;
                bool newEnabledState = true;

                if (!(item is ToolStripSeparator))
                {
                    // With a multi-selection an entry stays only if every selected node's own menu
                    // has an entry of the same name; the first menu lacking it hides the entry.
                    foreach (PltTreeNode selectedNode in library.SelectedItems)
                    {
                        var menu = selectedNode.TreeNode.ContextMenuStrip as PltCommonContextMenuStrip;

                        // Nodes without a PltCommonContextMenuStrip do not restrict the entry.
                        if (menu == null) continue;
                        newAvailability = menu.Items.ContainsKey(item.Name);

                        // Once one node's menu lacks the entry, later nodes need not be checked.
                        if (!newAvailability) break;

                        command = item.GetPlotCommand();

                        if (command != null)
                        {
                            PltMinPermissionAttribute failedPermissions;

                            Type commandType = command.GetType();

                            // A failed permission disables the entry; the attribute's SetVisible
                            // decides whether it stays shown greyed out or is hidden.
                            if (!PltTools.VerifyPermissions(commandType, library.Connection, false, out failedPermissions))
                            {
                                newAvailability = failedPermissions.SetVisible;
                                newEnabledState = false;
                                break;
                            }
                        }
                    }
                }

                // Only entries with a resolved command reach subscribers; separators and entries
                // hidden by the first selected node skip the event.
                if (command != null)
                {
                    var eventArgs = new PltCommandToolStripItemEventArgs(item, command, newAvailability, newEnabledState);
                    OnSettingItemAvailability(eventArgs);
                    newAvailability = eventArgs.NewAvailability;
                    newEnabledState = eventArgs.NewEnabled;
                }

                // With nothing selected, the inner loop does not run and every entry is shown and
                // enabled.
                item.Available = newAvailability;
                item.Enabled = newEnabledState;
            }

            // make sure we don't have multiple divider adjoin each other - we do that after hiding and disabling the menu items
            RemoveSeperator();

            // handle the paste command specially to disable it in case the clipboard is empty
            ToolStripMenuItem paste;
            // Paste is checked after the separator pass because it only changes Enabled, which
            // does not affect separator visibility.
            if(TryGetMenuItem(typeof(PltPasteCommand), out paste) && paste.Available)
            {
                // &= keeps a disable from a failed permission or a subscriber; clipboard data can
                // only leave it as it was.
                paste.Enabled &= PltCopyClipboard.HasData;
            }

            base.OnOpening(e);
        }
        
        /// <summary>
        /// Subscribers may override both availability and enabled state through the event args.
        /// </summary>
        protected virtual void OnSettingItemAvailability(PltCommandToolStripItemEventArgs eventArgs)
        {
            if (SettingItemAvailability != null) SettingItemAvailability(this, eventArgs);
        }

        public event EventHandler<PltCommandToolStripItemEventArgs> SettingItemAvailability;

        #endregion

        /// <summary>
        /// Returns the library item of the first node in enumeration order, or null when the
        /// collection is empty.
        /// </summary>
        protected IPlotLibraryItem GetFirstLibraryItemInNodes(ICollection<PltTreeNode> nodes)
        {
            if (nodes == null) throw new ArgumentNullException("nodes");

            IPlotLibraryItem item = null;
            IEnumerator<PltTreeNode> enumerator = nodes.GetEnumerator();

            if (enumerator.MoveNext()) item = enumerator.Current.PlotLibraryItem;

            return item;
        }

        #region private members

        private void AddDefaultMenuItems(PltPlotLibrary library)
        {
            AddMenuItem(new PltCutCommand(library));
            AddMenuItem(new PltCopyCommand(library));
            AddMenuItem(new PltPasteCommand(library));
            AddMenuItem(new PltDeleteCommand(library));
            AddMenuItem(new PltShowFormCommand(library));
        }

        /// <summary>
        /// Visibility is driven through Available, so items hidden earlier in OnOpening count as
        /// absent here.
        /// </summary>
        private void RemoveSeperator()
        {
            ToolStripSeparator separatorReference = null;
            foreach (ToolStripItem item in Items)
            {
                // hide separators that follow after another separator
                if (null != separatorReference && item is ToolStripSeparator)
                {
                    // Of two adjoining separators the earlier one is hidden and the later one
                    // becomes the candidate.
                    separatorReference.Available = false;
                    separatorReference = item as ToolStripSeparator;
                }
                else
                    // hide separator on the beginning and end, reset variable if there's another separator following a non-separator
                    if (item.Available && !(item is ToolStripSeparator))
                        separatorReference = null;
                    else
                        // set separator to the non-hidden separator-item
                        if (item is ToolStripSeparator)
                            separatorReference = item as ToolStripSeparator;
            }

            // hide last separator, in case it was visible
            if (null != separatorReference)
                separatorReference.Available = false;
        }

        #endregion
    }
}
