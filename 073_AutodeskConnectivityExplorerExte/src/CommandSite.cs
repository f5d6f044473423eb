/*
 * Groups command items under one id and label and places them at a menu, toolbar or context-menu
 * location. Extension code adds items with AddCommand, and hosts read them back through
 * CommandItems.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for CommandSite.</summary>
	public class CommandSite
	{
		/// <summary>Constructor.</summary>
		public CommandSite(string uniqueId, string label)
		{
			if (string.IsNullOrEmpty(uniqueId))
			{
				throw new ArgumentNullException("uniqueId");
			}
			mUniqueId = uniqueId;

			if (string.IsNullOrEmpty(label))
			{
				throw new ArgumentNullException("label");
			}
			mLabel = label;

			mCommandItems = new List<CommandItem>();
			// Until changed, the site sits on the shared ToolsMenu location and deploys as a
			// pulldown.
			this.Location = CommandSiteLocation.ToolsMenu;
			this.DeployAsPulldownMenu = true;
		}

		public void AddCommand(CommandItem command)
		{
			mCommandItems.Add(command);
		}

		public IEnumerable<CommandItem> CommandItems
		{
			get
			{
				// Returns the live list, not a copy, so commands added later appear in later
				// enumerations.
				return mCommandItems;
			}
		}

		public CommandSiteLocation Location
		{
			get { return mLocation; }
			set { mLocation = value; }
		}

		public bool DeployAsPulldownMenu
		{
			get { return mPulldown; }
			set { mPulldown = value; }
		}

		public string Label
		{
			get { return mLabel; }
		}

		public string Id
		{
			get { return mUniqueId; }
		}

		private string mLabel;

		private string mUniqueId;

		private CommandSiteLocation mLocation;

		private bool mPulldown;
		
		private List<CommandItem> mCommandItems;
	}
}
