/*
 * Groups the state gathered for a login as seven plain settable properties with no defaults,
 * checks or logic, so callers fill and read each value on their own.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Vault
{
	class PerLoginData 
	{
		public Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.LoginSettings LoginSettings { get; set; }
		public String ConnectionName { get; set; }
		public Server Server { get; set; }
		public SingleFolderMapping VaultWorkingFolderMapping { get; set; }
		public Autodesk.Connectivity.WebServices.Wkgrp LocalWorkgroup { get; set; }
		public VisualizationOptions VisualizationOptions { get; set; }
		public ItemHandler ItemHandler { get; set; }
	}
}
