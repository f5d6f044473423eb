/*
 * Event data pairing a set of entities, handed to the base class, with a three-state checked
 * value.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	internal class EntitiesOptionEventArgs : EntitiesEventArgs
	{
		public EntitiesOptionEventArgs(IEnumerable<IEntity> entities, bool? isChecked) : base(entities)
		{
			this.IsChecked = isChecked;
		}

		/// <summary>
		/// Stores null as given, so an unset state stays distinct from true and false.
		/// </summary>
		public bool? IsChecked { get; private set; }
	}
}
