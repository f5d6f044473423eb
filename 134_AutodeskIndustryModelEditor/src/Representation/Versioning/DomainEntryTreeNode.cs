/*
 * Shows domain tables and their entries in the editor tree. DomainTablesTreeNode lists the tables.
 * DomainTableTreeNode shows one table and keeps its entry child nodes in step with the table's
 * DomainEntries by handling its change event. DomainEntryTreeNode shows one entry as its id and
 * value. Property changes on the model items rewrite node text, and an entry's Active flag
 * switches its font, while only tables accept entries pasted from the clipboard.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
	[Serializable]
	[DebuggerDisplay("{Item.Name}, {Item.Caption}")]
	public class DomainEntryTreeNode : GenericTreeNode<DomainEntryNode>
	{
		public DomainEntryTreeNode([NotNull] DomainEntryNode item, [NotNull] Func<object, bool> childrenFilter)
			: base(item, childrenFilter, GetTreeRepresentation)
		{
			ImageIndex = SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.DomainEntry.ToString());
		}

		public override int HierarchicalSortOrder
		{
			get { return 2000000; }
		}

		public override string ShortText
		{
			get
			{
				// For example, Id 3 with value text "Red" gives "3 (Red)", whereas the tree label
				// from GetTreeRepresentation is "3 Red".
				return Item.Id + " (" + Item.Value.Text + ")";
			}
		}

		[TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Delete, DisplayIndex = 160, ShortCutKeys = Keys.Delete)]
		[UsedImplicitly]
		public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			Item.Delete();
		}

		/// <summary>
		/// Public entry point that lets other code run this node's property-change handling,
		/// including the label and font updates.
		/// </summary>
		public void NotifyPropertyChanged(PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e);
		}

		public override bool CanPaste()
		{
			return false;
		}

		public override void Paste(object sender, MenuItemEventArgs args)
		{
			throw new NotSupportedException();
		}

		[NotNull]
		private static string GetTreeRepresentation([NotNull] DomainEntryNode item, [NotNull] Func<object, bool> childrenFilter)
		{
			return String.Format("{0} {1}", item.Id, item.Value.Text);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The base handling runs first; the label is then rebuilt only when one of its two
			// inputs, Value or Id, changed.
			base.OnPropertyChanged(e);

			if (e.PropertyName == "Value" || e.PropertyName == "Id")
				Text = GetTreeRepresentation(Item, ItemFilter);

			if (e.PropertyName == "Active")
			{
				// Active entries get a regular and inactive ones an italic version of the tree
				// view's font, each as a new Font object.
				if (Item.Active)
				{
					NodeFont = new Font(TreeView.Font, FontStyle.Regular);
				}
				else
				{
					NodeFont = new Font(TreeView.Font, FontStyle.Italic);
				}
			}
		}
	}

	[Serializable]
	public class DomainTablesTreeNode : GenericCollectionTreeNode<DomainTableNode, DomainTableTreeNode>
	{
		public DomainTablesTreeNode([NotNull] ObservableCollection<DomainTableNode> domainTableNodes, [NotNull] Func<object, bool> itemFilter) : base (domainTableNodes, itemFilter, Resources.RepresentationOfDomains, IconNames.SpreadSheets)
		{
		}

		public override int HierarchicalSortOrder
		{
			get { return 20; }
		}

		protected override DomainTableTreeNode CreateNewTreeNode(DomainTableNode node)
		{
			return new DomainTableTreeNode(node, ItemFilter);
		}

		[TreeNodeMenuItem("CreateDomainTable", "MenuItemCreateDomain", MenuItemGroup.New, DisplayIndex = 50, ShortCutKeys = Keys.Alt | Keys.D)]
		[UsedImplicitly]
		public void AddDomainTable([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			var newNode = new DomainTableNode();
			newNode.InitWithValidatingValues();
			// Only the model collection changes here; this handler creates no tree node.
			Collection.Add(newNode);
		}
	}

	[Serializable]
	[DebuggerDisplay("{Item.Name}, {Item.Caption}")]
	public class DomainTableTreeNode : GenericTreeNode<DomainTableNode>, IPaste<DomainEntryNode>, IPaste
	{
		public DomainTableTreeNode([NotNull] DomainTableNode item, [NotNull] Func<object, bool> childrenFilter)
			: base(item, childrenFilter, GetDomainTableRepresentation)
		{
			ImageIndex = SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.SpreadSheet.ToString());

			// This subscription keeps the entry child nodes in step with the model; Dispose
			// removes it.
			item.DomainEntriesCollectionChanged += Item_DomainEntriesCollectionChanged;
		}

		[NotNull]
		private static string GetDomainTableRepresentation([NotNull] DomainTableNode item, [NotNull] Func<object, bool> childrenFilter)
		{
			// For example, Name "ROAD" with an empty caption falls back to the name and gives
			// "ROAD (ROAD)"; caption "Road type" gives "ROAD (Road type)".
			var text = item.Caption.Text;

			if (String.IsNullOrEmpty(text))
				text = item.Name;

			return String.Format("{0} ({1})", item.Name, text);
		}

		protected override void Dispose(bool disposing)
		{
			// The finally block runs the base disposal even if unsubscribing throws.
			try
			{
				if (Item != null)
				{
					Item.DomainEntriesCollectionChanged -= Item_DomainEntriesCollectionChanged;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public override int HierarchicalSortOrder
		{
			get { return 200000; }
		}

		public override string ShortText
		{
			get
			{
				return Item.Name;
			}
		}

		[TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Delete, DisplayIndex = 160, ShortCutKeys = Keys.Delete)]
		[UsedImplicitly]
		public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			Item.Delete();
		}

		[TreeNodeMenuItem("CreateEntry", "MenuItemCreateEntry", MenuItemGroup.New, DisplayIndex = 60, ShortCutKeys = Keys.Alt | Keys.E)]
		[UsedImplicitly]
		public void AddEntry([NotNull] object sender, [NotNull] MenuItemEventArgs args)
		{
			if (args.DeclareEnableStatus)
				return;

			// The new id is one more than the largest existing id, counting from 0. For example,
			// ids 2 and 7 give 8, while an empty table or one holding only negative ids gives 1.
			long maxId = 0;

			foreach (var domain in Item.DomainEntries)
			{
				maxId = Math.Max(maxId, domain.Id);
			}

			maxId++;

			var newNode = new DomainEntryNode();
			newNode.InitWithValidatingValues();
			newNode.Id = maxId;
			Item.DomainEntries.Add(newNode);
		}

		public override int CompareTo(string text)
		{
			// With an empty own name and a non-empty text, the negated comparison of text with the
			// name has the same sign as comparing the name with text. Two empty or null values
			// count as equal.
			if (String.IsNullOrEmpty(Item.Name) && !String.IsNullOrEmpty(text))
			{
				return String.Compare(text, Item.Name, StringComparison.Ordinal) * -1;
			}

			if (String.IsNullOrEmpty(Item.Name) && String.IsNullOrEmpty(text))
			{
				return 0;
			}

			// An ordinal comparison is case-sensitive and culture-independent, so "B" sorts before
			// "a".
			return String.Compare(Item.Name, text, StringComparison.Ordinal);
		}

		public override bool CanPaste()
		{
			return ClipboardHelper.ClipboardContainsData<DomainEntryNode>();
		}

		[TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.View, ShortCutKeys = Keys.Control | Keys.V)]
		public override void Paste(object sender, MenuItemEventArgs args)
		{
			// For the enable-state query, the menu item is enabled only when the clipboard holds a
			// DomainEntryNode.
			if (args.DeclareEnableStatus)
			{
				args.EnableMenuItem = CanPaste();
				return;
			}

			DomainEntryNode clipboardData = ClipboardHelper.GetData<DomainEntryNode>();

			// Nothing happens when the clipboard yields no entry.
			if (clipboardData != null)
				Paste(clipboardData);
		}

		public void Paste([NotNull] DomainEntryNode newItem)
		{
			if (newItem == null)
				throw new ArgumentNullException("newItem");

			// The entry is cloned, so the object passed in is never itself added to the table.
			newItem = (DomainEntryNode) newItem.Clone();
			FixOperationBeforePaste(newItem);
			newItem.InitWithValidatingValues();

			Item.DomainEntries.Add(newItem);
		}

		private void Item_DomainEntriesCollectionChanged([NotNull] object sender, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// While suspendEvents is set, collection changes leave the tree untouched.
			if (suspendEvents)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (DomainEntryNode addedRelationship in e.NewItems)
					{
						// Each added entry gets a child node that shares this table's filter, and
						// its children are refreshed before it is attached.
						var newNode = new DomainEntryTreeNode(addedRelationship, ItemFilter);
						newNode.RefreshChildren();
						AddSubNode(newNode);
					}
					break;
				case NotifyCollectionChangedAction.Move:
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (DomainEntryNode removedItem in e.OldItems)
					{
						// Removed entries with no matching node are skipped.
						var node = FindFirst(removedItem);

						if (node != null)
							node.Remove();
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					throw new NotImplementedException();
				case NotifyCollectionChangedAction.Reset:
					RefreshChildren();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		[Localizable(false)]
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// Name and Caption are matched ignoring case, and both feed the label, so a change to
			// either one rebuilds it.
			if (String.Equals("Name", e.PropertyName, StringComparison.OrdinalIgnoreCase) || String.Equals("Caption", e.PropertyName, StringComparison.OrdinalIgnoreCase))
			{
				Text = GetDomainTableRepresentation(Item, ItemFilter);
			}
		}
	}
}
