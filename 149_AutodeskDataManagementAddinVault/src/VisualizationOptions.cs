/*
 * Holds three plain settings: an enable flag, a folder-structure flag and a publish folder.
 */
using System;

namespace Autodesk.DataManagement.Addin.Vault
{
	class VisualizationOptions
	{
		public bool IsEnabled { get; set; }
		public bool PreserveFolderStructure { get; set; }
		public String PublishFolder { get; set; }
	}
}
