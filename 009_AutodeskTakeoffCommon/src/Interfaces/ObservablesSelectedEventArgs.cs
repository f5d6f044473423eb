using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
	/// <summary>
	/// Properties notifacation event data type.
	/// </summary>
	public class ObservablesSelectedEventArgs : System.EventArgs
	{
		private IList<Observable> mChangedItems;
		private IList<Observable> mSelectedItems;
		private Observable mFocused;
		private bool mbSelected;
		private ReadOnlyCollection<ITakeoffEntity> mSelectedEntities;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ObservablesSelectedEventArgs(bool selected,
											IList<Observable> changedItems, IList<Observable> selectedItems, Observable focused)
		{
			// The lists are stored by reference, so later changes by the caller show through
			// ChangedItems and SelectedItems.
			mbSelected = selected;
			mChangedItems = changedItems;
			mSelectedItems = selectedItems;
			mFocused = focused;
			// The entity list is filled once here; items added to the selected list later do not
			// appear in SelectedEntities.
			InitSelectedEntities();
		}

		/// <summary>
		/// Gets a value indicating whether selected.
		/// </summary>
		/// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
		public bool Selected
		{
			get
			{
				return mbSelected;
			}
		}

		/// <summary>
		/// Gets the changed items.
		/// </summary>
		/// <value>The changed items.</value>
		public ReadOnlyCollection<Observable> ChangedItems
		{
			get
			{
				// A new read-only wrapper is made on every call; a null list makes this throw
				// ArgumentNullException.
				return new ReadOnlyCollection<Observable>(mChangedItems);
			}
		}

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		/// <value>The selected items.</value>
		public ReadOnlyCollection<Observable> SelectedItems
		{
			get
			{
				return new ReadOnlyCollection<Observable>(mSelectedItems);
			}
		}

		/// <summary>
		/// Gets the selected entities.
		/// </summary>
		/// <value>The selected entities.</value>
		public ReadOnlyCollection<ITakeoffEntity> SelectedEntities
		{
			get
			{
				return mSelectedEntities;
			}
		}

		/// <summary>
		/// Gets the focused item.
		/// </summary>
		/// <value>The focused item.</value>
		public Observable FocusedItem
		{
			get
			{
				return this.mFocused;
			}
		}

		/// <summary>
		/// Gets the focused entity.
		/// </summary>
		/// <value>The focused entity.</value>
		public ITakeoffEntity FocusedEntity
		{
			get
			{
				// Null when nothing is focused or when the focused item is not a takeoff entity.
				return this.mFocused as ITakeoffEntity;
			}
		}

		/// <summary>
		/// Keeps only items that are takeoff entities, in list order; a null list gives an empty
		/// collection rather than null.
		/// </summary>
		private void InitSelectedEntities()
		{
			IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
			if (mSelectedItems != null)
			{
				foreach (Observable observable in mSelectedItems)
				{
					ITakeoffEntity entity = observable as ITakeoffEntity;
					if (entity != null)
					{
						entityList.Add(entity);
					}
				}
			}
			this.mSelectedEntities = new ReadOnlyCollection<ITakeoffEntity>(entityList);
		}
	}
}
