using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.LRS.DataModel.Properties;

using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using FeatureClass = Autodesk.Map.IM.LRS.DataModel.Forms.FeatureClass;
using MessageBox = System.Windows.MessageBox;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
	/// <summary>
	/// Interaction logic for ManageAssetsControl.xaml
	/// </summary>
	public partial class ManageAssetsControl
	{
		#region members


		private readonly Dictionary<string, FeatureClass> _nameToFeatureClass = new Dictionary<string, FeatureClass>();
		private readonly BoolFlag init = new BoolFlag(false);
		private List<Topic> topics = new List<Topic>();
		private ObservableCollection<Asset> selectedAssets = new ObservableCollection<Asset>();

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ManageAssetsControl"/> class.
		/// </summary>
		public ManageAssetsControl()
		{
			InitializeComponent();
		}

		#region methods

		/// <summary>
		/// Initializes the specified topics.
		/// </summary>
		/// <param name="topics">The topics.</param>
		/// <param name="selectedAssets">The selected asset FCs.</param>
		/// <param name="segments"></param>
		public void Init(IList<Topic> topics, IList<Asset> selectedAssets, IList<Segment> segments)
		{
			// The init flag is held for the whole setup so that handlers which check it, such as
			// CheckBox_CheckedChanged, do not report configuration changes while the control is
			// being filled.
			using (init.GetController(true))
			{
				var segmentDesc = Autodesk.Map.IM.LRS.DataModel.Properties.Resources.NoSegmentFeatureClassDefined;

				Segment segment;
				if (segments.TryGetFirst(out segment))
				{
					segmentDesc = segment.Caption;
				}

				SegmentFeatureClassCaption = segmentDesc;
				Topics.AddRange(topics);
				// The incoming assets are copied in caption order, so the list view starts out
				// sorted the same way RefreshAssetsList sorts it later.
				selectedAssets.OrderBy(a => a.Caption).ForEach(SelectedAssets.Add);
				// Subscribed only after the initial fill, so adding the starting assets does not
				// trigger a list refresh.
				SelectedAssets.CollectionChanged += SelectedAssetFeatureClasses_CollectionChanged;
				// The list view and button wiring wait for Loaded, because the named controls are
				// only usable once the control is in the visual tree.
				Loaded += ManageAssetsControl_Loaded;
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the topics of the data model.
		/// </summary>
		private List<Topic> Topics
		{
			get { return topics; }
			set { topics = value; }
		}

		/// <summary>
		/// Gets or sets the selected assets.
		/// </summary>
		public ObservableCollection<Asset> SelectedAssets
		{
			get { return selectedAssets; }
			set { selectedAssets = value; }
		}

		/// <summary>
		/// Gets the lookup from feature class caption to feature class.
		/// </summary>
		private Dictionary<string, FeatureClass> NameToFeatureClass
		{
			get { return _nameToFeatureClass; }
		}

		#endregion

		#region event callbacks

		/// <summary>
		/// Event handler for the <see cref="FrameworkElement.Loaded"/> event of this user control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ManageAssetsControl_Loaded(object sender, RoutedEventArgs e)
		{
			using (init.GetController())
			{
				// The combo box templates bind Behavior and OrientationBehavior on each asset row,
				// while BehaviorTypes and OrientationBehaviorTypes are read from this control.
				DataContext = this;

				foreach (var assetFc in SelectedAssets)
				{
					listviewUsedAssetTypes.Items.Add(assetFc);
				}

				btnAdd.Click += btnAdd_Click;
				btnRemove.Click += btnRemove_Click;
				searchBoxFeatureClass.TextChanged += searchBoxFeatureClass_TextChanged;
			}
		}

		/// <summary>
		/// treeviewFeatureClasses event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeviewFeatureClasses_Loaded(object sender, RoutedEventArgs e)
		{
			treeviewDataModel.Items.Clear();
			// A placeholder item stays visible until InitializeDataModelTree clears the tree and
			// rebuilds it.
			treeviewDataModel.Items.Add(Autodesk.Map.IM.LRS.DataModel.Properties.Resources.LoadingFeatureClasses);
			InitializeDataModelTree();
		}

		/// <summary>
		/// Handles the TextChanged event of the searchBoxFeatureClass control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
		private void searchBoxFeatureClass_TextChanged(object sender, TextChangedEventArgs e)
		{
			var tb = sender as TextBox;
			if (tb == null)
			{
				return;
			}

			// The search runs later on the dispatcher, so it reads the text box as it stands when
			// the queued call runs, not as it was when the event fired.
			tb.Dispatcher.BeginInvoke(new GenericDelegate(() => SearchInTreeView(tb.Text)));
		}

		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			var btn = sender as Button;
			if (btn == null)
			{
				return;
			}

			// Adding runs later on the dispatcher, after the current click handling has finished.
			btn.Dispatcher.BeginInvoke(new GenericDelegate(AddSelectedFeatureClass));
		}

		private void btnRemove_Click(object sender, RoutedEventArgs e)
		{
			var btn = sender as Button;
			if (btn == null)
			{
				return;
			}

			btn.Dispatcher.BeginInvoke(new GenericDelegate(RemoveSelectedFeatureClass));
		}

		#endregion

		#region additional stuff

		/// <summary>
		/// Occurs when the configuration changed
		/// </summary>
		public event EventHandler<EventArgs> ConfigurationChanged;

		/// <summary>
		/// Called when [configuration changed].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnConfigurationChanged(EventArgs e)
		{
			var handler = ConfigurationChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Handles the SelectionChanged event of the ReferenceTypeComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void ReferenceTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			OnConfigurationChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Handles the SelectionChanged event of the RotationTypeComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void RotationTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			OnConfigurationChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="ConfigurationChanged"/> event when a CheckBox is checked/unchecked.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void CheckBox_CheckedChanged(object sender, RoutedEventArgs e)
		{
			// Ticking a box during initialisation is not reported; only user changes made after
			// setup raise ConfigurationChanged.
			if (!init)
			{
				OnConfigurationChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handles the Loaded event of the ReferenceTypeComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ReferenceTypeComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			if (sender is ComboBox)
			{
				var cb = sender as ComboBox;
				// Each combo box gets a new array from the property getter, so rows never share
				// one items source.
				cb.ItemsSource = BehaviorTypes;
				// The handler is attached when the combo box loads. If the same combo box is
				// loaded again, the handler is attached a second time and each selection raises
				// ConfigurationChanged more than once.
				cb.SelectionChanged += ReferenceTypeComboBox_SelectionChanged;
			}
		}

		/// <summary>
		/// Handles the Loaded event of the RotationTypeComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void RotationTypeComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			if (sender is ComboBox)
			{
				var cb = sender as ComboBox;
				cb.ItemsSource = OrientationBehaviorTypes;
				cb.SelectionChanged += RotationTypeComboBox_SelectionChanged;
			}
		}

		/// <summary>
		/// Collection of possible <see cref="LrsBehavior"/>s.
		/// </summary>
		public LocalizedEnumItemWrapper<LrsBehavior>[] BehaviorTypes
		{
			get
			{
				var behaviorTypes = new[]
				{
												new LocalizedEnumItemWrapper<LrsBehavior>(LrsBehavior.Normal),
												new LocalizedEnumItemWrapper<LrsBehavior>(LrsBehavior.Anchor),
												new LocalizedEnumItemWrapper<LrsBehavior>(LrsBehavior.Link)
					};
				return behaviorTypes;
			}
		}

		/// <summary>
		/// Collection of possible <see cref="LrsOrientationBehavior"/>s.
		/// </summary>
		public LocalizedEnumItemWrapper<LrsOrientationBehavior>[] OrientationBehaviorTypes
		{
			get
			{
				var orientationBehaviorTypes = new[]
				{
												new LocalizedEnumItemWrapper<LrsOrientationBehavior>(LrsOrientationBehavior.InSegmentOrientation),
												new LocalizedEnumItemWrapper<LrsOrientationBehavior>(LrsOrientationBehavior.Free)
					};
				return orientationBehaviorTypes;
			}
		}

		/// <summary>
		/// Gets the segment feature class caption.
		/// </summary>
		/// <value>The segment feature class caption.</value>
		public string SegmentFeatureClassCaption { get; set; }

		/// <summary>
		/// Handles the CollectionChanged event of the SelectedAssetFeatureClasses control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		private void SelectedAssetFeatureClasses_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			var selectedFeatureClasses = sender as ObservableCollection<Asset>;
			if (selectedFeatureClasses != null)
			{
				// Changes made while the init flag is held are skipped here. The code that holds
				// the flag, such as RemoveSelectedFeatureClass, refreshes the list itself.
				if (init) return;

				using (init.GetController())
				{
					RefreshAssetsList(selectedFeatureClasses);
				}
			}
		}

		/// <summary>
		/// Refreshes the asset types list view
		/// </summary>
		/// <param name="assets">Current selected asset feature classes.</param>
		private void RefreshAssetsList(IEnumerable<Asset> assets)
		{
			// The list is rebuilt from scratch in caption order instead of being patched for each
			// change.
			listviewUsedAssetTypes.Items.Clear();

			foreach (var assetFc in assets.OrderBy(a => a.Caption))
			{
				listviewUsedAssetTypes.Items.Add(assetFc);
			}
		}

		/// <summary>
		/// Populates the data model treeview.
		/// </summary>
		private void InitializeDataModelTree()
		{
			treeviewDataModel.Items.Clear();
			if (string.IsNullOrEmpty(searchBoxFeatureClass.Text))
			{
				// No search => display whole DM tree
				foreach (var topic in Topics.OrderBy(t => t.Caption))
				{
					var rootItem = new TreeViewItem();
					rootItem.Header = topic.Caption;

					AddSubTopicsAndChilds(topic, rootItem);
					rootItem.IsExpanded = true;

					// Topics with no feature classes or subtopics left to show, for example
					// because all their classes are already assets, are left out of the tree.
					if (rootItem.Items.Count > 0)
					{
						treeviewDataModel.Items.Add(rootItem);
					}
				}
			}
			else
			{
				// There is a search query => only display results
				SearchInTreeView(searchBoxFeatureClass.Text);
			}
		}

		/// <summary>
		/// <para>Add the leaf nods (Feature classes) and the subtopics to the treeView</para>
		/// <para>Apply a ContentTemplate to the treeViewItem</para>
		/// </summary>
		/// <param name="topic">DataModel topic (datamodel hierarchies)</param>
		/// <param name="treeViewItem">TreeViewItem to append to.</param>
		private void AddSubTopicsAndChilds(Topic topic, TreeViewItem treeViewItem)
		{
			// Add subtopics to the treeview
			foreach (var subtopic in topic.Topics.OrderBy(t => t.Caption))
			{
				// Allow 2nd level nodes only
				if (subtopic.Parent == null || subtopic.Parent == topic)
				{
					var subtopicItem = new TreeViewItem();
					subtopicItem.Header = subtopic.Caption;

					AddSubTopicsAndChilds(subtopic, subtopicItem);
					subtopicItem.IsExpanded = true;

					if (subtopicItem.Items.Count > 0)
					{
						treeViewItem.Items.Add(subtopicItem);
					}
				}
			}

			// Add feature classes
			foreach (var featureClass in topic.FeatureClasses.OrderBy(fc => fc.Caption))
			{
				// Exclude already choosen FCs
				if (SelectedAssets.Any(a => a.Equals(featureClass.Name)))
				{
					continue;
				}

				treeViewItem.Items.Add(new FeatureClassBindingWrapper(featureClass));
				var featureClassTemplate = (DataTemplate)Resources["FeatureClassTemplate"];
				// All feature class leaves under this item share one template, which renders them
				// as check boxes.
				treeViewItem.ItemTemplate = featureClassTemplate;

				// The lookup is keyed by caption and the first class with a caption wins. It is
				// only filled while the full tree is built, so searching only finds classes that
				// have been shown in the full tree at least once.
				if (!NameToFeatureClass.ContainsKey(featureClass.Caption))
				{
					NameToFeatureClass.Add(featureClass.Caption, featureClass);
				}
			}
		}

		/// <summary>
		/// Search in the whole treeview and show the hits as list
		/// </summary>
		/// <param name="text">The text.</param>
		private void SearchInTreeView(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				InitializeDataModelTree();
				return;
			}

			var foundEntries = new List<KeyValuePair<string, FeatureClass>>();

			// Find all NameToFeatureClass values starting with text
			foreach (var keyValuePair in NameToFeatureClass)
			{
				try
				{
					// A hit is either a caption that starts with the text, ignoring case, or a
					// caption the text matches when read as a regular expression.
					if (keyValuePair.Key.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
					{
						foundEntries.Add(keyValuePair);
					}
					else if (Regex.Matches(keyValuePair.Key, text, RegexOptions.IgnoreCase).Count > 0)
					{
						foundEntries.Add(keyValuePair);
					}
				}
				catch (System.Exception)
				{
					// Text that is not a valid regular expression throws here. This drops the hits
					// collected so far, but the loop goes on with the remaining captions.
					foundEntries.Clear();
				}
			}

			treeviewDataModel.Items.Clear();
			foreach (var item in foundEntries)
			{
				// Exclude already choosen FCs
				Asset asset;
				// Feature classes that are already assets are skipped in search results, as they
				// are in the full tree.
				if (SelectedAssets.TryGetFirst(out asset, a => a.Equals(item.Value.Name)))
				{
					continue;
				}

				var foundItem = new TreeViewItem();
				// Each hit is a top-level item whose header is the wrapper, which is the shape
				// FindCheckedChilds looks for in search mode.
				foundItem.Header = new FeatureClassBindingWrapper(item.Value);
				foundItem.HeaderTemplate = (DataTemplate)Resources["FeatureClassTemplate"];
				treeviewDataModel.Items.Add(foundItem);
			}
		}

		/// <summary>
		/// Add selected feature classes in the treeview to the selected feature classes list.
		/// </summary>
		private void AddSelectedFeatureClass()
		{
			var fclassNames = new List<string>();
			foreach (var item in treeviewDataModel.Items)
			{
				// This collects ticked classes from both layouts: wrappers nested in the full tree
				// and wrapper headers in search results.
				FindCheckedChilds(item, fclassNames);
			}

			// Add the FCs to the SelectedAssetFeatureClasses directly as ManageAssetsControl_Loaded can't do this until the LRS Manage Assets dialog was opened TFS#39727
			if (fclassNames.Count <= 0) return;

			{
				foreach (var fclassName in fclassNames)
				{
					//make sure the FC is not already in the list
					if (SelectedAssets.Any(a => a.Equals(fclassName))) continue;
					try
					{
						FeatureClass fclass;
						// The feature class is looked up again by name, ignoring case, across all
						// topics, because the tree only holds names and captions.
						var featureClasses = ReflectionUtilities.EnumeratePropertiesOfType<FeatureClass>(Topics, null);
						if (!featureClasses.TryGetFirst(out fclass, fc => string.Equals(fc.Name, fclassName, StringComparison.OrdinalIgnoreCase)))
						{
							throw new InvalidOperationException($"FeatureClass {fclassName} not found");
						}

						// The insert position is the index of the first asset whose caption sorts
						// after the new one, using ordinal comparison, which keeps the list
						// sorted. For example, with captions "A" and "C", adding "B" goes in at
						// index 1; if no caption sorts after it, the new asset goes at the end.
						int index = 0;
						SelectedAssets.FirstOrDefault(asset =>
						{
							if (string.Compare(asset.Caption, fclass.Caption, StringComparison.Ordinal) > 0)
							{
								return true;
							}
							index++;
							return false;
						});
						// Inserting raises CollectionChanged, which refreshes the list view unless
						// the init flag is held.
						SelectedAssets.Insert(index, new Asset(fclass));
						OnConfigurationChanged(EventArgs.Empty);
					}
					catch (System.Exception)
					{
						//make sure the Control state is consistent
						InitializeDataModelTree();
						return;
					}
				}
				// The tree is rebuilt so that newly added classes drop out of it and all ticks are
				// cleared.
				InitializeDataModelTree();
			}
		}

		/// <summary>
		/// Iterate through all child TreeViewItems.
		/// </summary>
		/// <param name="item">TreeViewItem Root</param>
		/// <param name="chosenFClassNames">All chosen FCs.</param>
		private static void FindCheckedChilds([NotNull] object item, [NotNull] List<string> chosenFClassNames)
		{
			if (item is TreeViewItem)
			{
				var tvi = item as TreeViewItem;
				if (tvi.HasHeader && tvi.Header is FeatureClassBindingWrapper && (tvi.Header as FeatureClassBindingWrapper).IsChecked)
				{
					chosenFClassNames.Add((tvi.Header as FeatureClassBindingWrapper).FeatureClassName);
					// A ticked header is a search hit, which has no children, so the search stops
					// here.
					return;
				}
				foreach (var childItem in tvi.Items)
				{
					FindCheckedChilds(childItem, chosenFClassNames);
				}
			}
			else if (item is FeatureClassBindingWrapper)
			{
				var fc = item as FeatureClassBindingWrapper;
				if (fc.IsChecked)
				{
					chosenFClassNames.Add(fc.FeatureClassName);
				}
			}
		}

		/// <summary>
		/// Remove selected feature classes in the selected items list
		/// </summary>
		private void RemoveSelectedFeatureClass()
		{
			// The init flag stops CollectionChanged from refreshing once per removal; a single
			// refresh follows below.
			using (init.GetController())
			{
				var hasRemoved = false;
				var removed = new List<Asset>();

				// The selection is copied first because removing assets changes the list view's
				// SelectedItems while the loop runs.
				var selectedAssetFeatureClasses = listviewUsedAssetTypes.SelectedItems.OfType<Asset>().ToList();
				foreach (var selectedAsset in selectedAssetFeatureClasses)
				{
					Asset tempAsset;
					if (SelectedAssets.TryGetFirst(out tempAsset, a => a.Equals(selectedAsset.FeatureClassName)))
					{
						removed.Add(selectedAsset);
						SelectedAssets.Remove(selectedAsset);
						hasRemoved = true;
					}
				}

				// Nothing is reported or rebuilt if none of the selected rows was found in
				// SelectedAssets.
				if (hasRemoved)
				{
					OnConfigurationChanged(EventArgs.Empty);
					// The tree is rebuilt so the removed classes can be picked again.
					InitializeDataModelTree();
					RefreshAssetsList(SelectedAssets);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Helper class to support CheckBox-binding in a <see cref="TreeViewItem"/>
	/// </summary>
	public class FeatureClassBindingWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureClassBindingWrapper"/> class.
		/// </summary>
		/// <param name="featureClass">The feature class.</param>
		public FeatureClassBindingWrapper([NotNull] FeatureClass featureClass)
		{
			if (featureClass == null)
			{
				throw new ArgumentNullException(nameof(featureClass));
			}

			FeatureClassCaption = featureClass.Caption;
			FeatureClassName = featureClass.Name;
			IsChecked = false;
		}

		/// <summary>
		/// Gets the name of the feature class.
		/// </summary>
		/// <value>The name of the feature class.</value>
		public string FeatureClassName { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is checked.
		/// </summary>
		/// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
		public bool IsChecked { get; set; }

		/// <summary>
		/// Gets the localized feature class caption.
		/// </summary>
		/// <value>The localized feature class caption.</value>
		public string FeatureClassCaption { get; private set; }
	}

	/// <summary>
	/// Simple <see cref="IValueConverter"/> that provide boolean-inversion.
	/// </summary>
	/// <seealso cref="System.Windows.Data.IValueConverter" />
	public class InvertBooleanConverter : IValueConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// System.Convert.ToBoolean turns null into false, so a null value converts to true.
			var boolValue = System.Convert.ToBoolean(value);
			return !boolValue;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var boolValue = System.Convert.ToBoolean(value);
			return !boolValue;
		}
	}

	public partial class ManageAssetsWindow : Window
	{
		/// <summary>
		/// Gets the selected assets.
		/// </summary>
		/// <value>The assets.</value>
		[NotNull]
		internal List<Asset> Assets { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ManageAssetsWindow"/> class.
		/// </summary>
		[Obsolete("This constructor is only for the WPF designer. Use the parameterized constructor instead.", true)]
		public ManageAssetsWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ManageAssetsWindow"/> class.
		/// </summary>
		/// <param name="lrsName">Name of the lrs.</param>
		/// <exception cref="System.ArgumentNullException">lrsName is null</exception>
		public ManageAssetsWindow([NotNull] string lrsName)
		{
			// An empty name is rejected too, because the window title is built from it.
			if (string.IsNullOrEmpty(lrsName))
			{
				throw new ArgumentNullException(nameof(lrsName));
			}

			InitializeComponent();
			Title = string.Format(Autodesk.Map.IM.LRS.DataModel.Properties.Resources.AssetsIn(lrsName));
		}
	}
}
