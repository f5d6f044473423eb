using System;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for DockPanel.</summary>
	public class DockPanel
	{
		/// <summary>
		/// With createCommandSite true a View menu entry is built for the panel; with false no
		/// entry is made and CommandSite stays null.
		/// </summary>
		public DockPanel(Guid id, string title, System.Type userControlType, bool createCommandSite = true)
		{
			this.Title = title;
			this.Id = id;
			this.UserControlType = userControlType;
			if(createCommandSite)
			{
				// Both ids embed the panel Guid, so each panel gets its own ids. Title must be
				// non-empty, since CommandItem and CommandSite reject an empty label.
				CommandItem cSite = new CommandItem("DockPanelCommand." + id.ToString(), title);
				this.CommandSite = new CommandSite("DockPanel.ViewMenu." + id.ToString(), title);
				this.CommandSite.Location = CommandSiteLocation.ViewMenu;
				// Overrides the CommandSite default of true.
				this.CommandSite.DeployAsPulldownMenu = false;
				this.CommandSite.AddCommand(cSite);
			}
		}

        /// <summary>
        /// The SelectionChanged event is raised when a user has changed the selection while the docking panel is visible.
        /// </summary>
        public event EventHandler<DockPanelSelectionChangedEventArgs> SelectionChanged;


        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="context"></param>
        [CLSCompliant(false)]
        public void SendSelectionChanged(IDockPanelContext context)
        {
            var ns = new DockPanelSelectionChangedEventArgs(context);

            // The args are built even with no subscribers, so a null context throws either way.
            SelectionChanged?.Invoke(this, ns);
        }

        public Guid Id { get; private set; }
		public string Title { get; private set; }
		public Type UserControlType { get; private set; }

		public CommandSite CommandSite { get; private set; }
	}
}
