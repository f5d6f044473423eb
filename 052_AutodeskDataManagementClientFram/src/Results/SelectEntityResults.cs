using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Results
{
	/// <summary>
	/// These are the results that will be available to the calling function from
	/// the select entities dialog.
	/// </summary>
	/// <remarks>
	/// Available when used with the SelectEntityResult function.
	/// Needed for title rev block.
	/// </remarks>
	public class SelectEntityResults
	{
		/// <summary>
		/// This is a generic enumerable list that will be converted to what ever you need.
		/// </summary>
		public IEnumerable<IEntity> SelectedEntities { get; internal set; }
		/// <summary>
		/// Localized string to display context of selection. (What the user actually sees).
		/// </summary>
		public String SelectionText { get; internal set; }
		/// <summary>
		/// Entity from which this dialog is browsing from.
		/// </summary>
		public IEntity ParentEntity { get; internal set; }
		/// <summary>
		/// Currently active filter setting when dialog is closed.
		/// </summary>
		public SelectEntitySettings.EntityFilter CurrentFilter { get; internal set; }
		/// <summary>
		/// Result of which button the user selected when the dialog is closed.
		/// </summary>
		public SelectEntitySettings.ActionButtonOption SelectedButton { get; internal set; }
		/// <summary>
		/// indicates if release biased(biased toward released version of file)was set when dialog is closed.
		/// </summary>
		public bool ReleaseBiased { get; internal set; }
		/// <summary>
		/// indicates if the latest reference option was selected.
		/// </summary>
		public bool IsLatest { get; internal set; }
	}
}
