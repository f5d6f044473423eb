using System.Linq;
using Autodesk.DataManagement.Addin.UI.Currency;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
	/// <summary>
	/// What a dependency-tree dialog edits: the files of its items source and the options of the
	/// operation. The comment is the options' own, edited in place; Accept writes the selected
	/// files into the options.
	/// </summary>
	public abstract class DependencyTreeViewModel
	{
		protected DependencyTreeViewModel(ViewModelItemsSource itemsSource, OperationOptions options, bool isNewOptions)
		{
			ItemsSource = itemsSource;
			Options = options;
			IsNewOptions = isNewOptions;
		}

		public ViewModelItemsSource ItemsSource { get; private set; }

		public OperationOptions Options { get; private set; }

		/// <summary>
		/// Whether the options are fresh ones rather than the caller's.
		/// </summary>
		public bool IsNewOptions { get; private set; }

		public abstract string Title { get; }

		public string Comment
		{
			get { return Options.Comment; }
			set { Options.Comment = value; }
		}

		public virtual void Accept()
		{
			Options.SelectedIds = ItemsSource.SelectedItems.Select(n => (object)n.File).ToList();
		}
	}

	public class CheckOutViewModel : DependencyTreeViewModel
	{
		public CheckOutViewModel(ViewModelItemsSource itemsSource, CheckOutOptions options, bool isNewOptions)
			: base(itemsSource, options, isNewOptions)
		{
		}

		public override string Title
		{
			get { return "Check Out"; }
		}
	}

	public class UndoCheckOutViewModel : DependencyTreeViewModel
	{
		public UndoCheckOutViewModel(ViewModelItemsSource itemsSource, UndoCheckOutOptions options, bool isNewOptions)
			: base(itemsSource, options, isNewOptions)
		{
		}

		public override string Title
		{
			get { return "Undo Check Out"; }
		}
	}

	public class AdvancedCheckInViewModel : DependencyTreeViewModel
	{
		public AdvancedCheckInViewModel(ViewModelItemsSource itemsSource, CheckInOptions options, bool isNewOptions)
			: base(itemsSource, options, isNewOptions)
		{
		}

		public override string Title
		{
			get { return "Check In"; }
		}

		public bool IsVisualizationEnabled { get; set; }

		public bool IsJobServerEnabled { get; set; }
	}
}
