/*
 * Backs the datum transformation settings dialog. It keeps the list of config items shown in the
 * window's transformationSettings grid and exposes commands to add, edit, delete and apply them.
 * Add and edit both build a SelectCSTransformationViewModel and pass it to SetConfigItem, which
 * shows the selection dialog modally and then inserts or replaces the resulting item. Delete
 * removes the rows selected in the grid. Add, edit and delete can set IsDataChanged; ApplySettings
 * clears it only after pushing the valid items, split by target type, through SetCSTransformation.
 * The host assigns SetCSTransformation and GetCSTransformation after construction, and
 * GetCSTransformation is only handed on to the selection dialog.
 */
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// Deriving from DependencyObject lets IsDataChanged and SelectedConfigItem be registered as
    /// dependency properties that the view can bind to.
    /// </summary>
    public class CSTransformationSettingsViewModel : DependencyObject
    {
        /// <summary>
        /// Topic key that ShowHelp passes to the host's help callback.
        /// </summary>
        private const string helpID = "geodetic_transformation_preference_dialog";

        #region constructor
        /// <summary>
        /// The window must be the settings dialog, because the delete, edit and apply commands read
        /// its transformationSettings list directly.
        /// </summary>
        public CSTransformationSettingsViewModel(CSTransformationSettings window)
        {
            ViewWindow = window;
            AddCSTransformationConfigItemCommand = new RelayCommand(AddConfigItem);
            DeleteCSTransformationConfigItemCommand = new RelayCommand(DeleteConfigItem);
            EditCSTransformationConfigItemCommand = new RelayCommand(EditConfigItem);
            ApplySettingsCommand = new RelayCommand(ApplySettings);
            HelpCommand = new RelayCommand(ShowHelp);
            // The collection is created once and its property is get-only, so bindings keep this
            // instance and all changes go through Add, Remove, RemoveAt and Insert.
            CSTransformationConfigItems = new ObservableCollection<CSTransformationConfigItem>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="CSTransformationSettings"/> window that associated with
        /// this <see cref="CSTransformationSettingsViewModel"/>.
        /// </summary>
        public CSTransformationSettings ViewWindow { get; set; }        

        /// <summary>
        /// Gets the command to add the <see cref="CSTransformationConfigItem"/> 
        /// selected by <see cref="SelectCSTransformationViewModel"/>.
        /// </summary>
        public ICommand AddCSTransformationConfigItemCommand { get; }

        /// <summary>
        /// Gets the command to delete <see cref="CSTransformationConfigItem"/> 
        /// selected in <see cref="CSTransformationSettings"/>.
        /// </summary>
        public ICommand DeleteCSTransformationConfigItemCommand { get; }

        /// <summary>
        /// Gets the command to edit <see cref="CSTransformationConfigItem"/> 
        /// selected in <see cref="CSTransformationSettings"/>.
        /// </summary>
        public ICommand EditCSTransformationConfigItemCommand { get; }

        /// <summary>
        /// Gets the command to save the manual configuration into cache.
        /// </summary>
        public ICommand ApplySettingsCommand { get; }

        /// <summary>
        /// Gets the command to show the help document.
        /// </summary>
        public ICommand HelpCommand { get; }

        /// <summary>
        /// Starts false. Add, edit and delete set it to true, and only an apply that reaches the
        /// map callback sets it back to false.
        /// </summary>
        public static readonly DependencyProperty IsDataChangedProperty = DependencyProperty.Register(
         "IsDataChanged", typeof(bool), typeof(CSTransformationSettingsViewModel), 
            new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether data is changed.
        /// </summary>
        public bool IsDataChanged
        {
            get { return (bool)GetValue(IsDataChangedProperty); }
            set { SetValue(IsDataChangedProperty, value); }
        }

        /// <summary>
        /// Starts null. SetConfigItem sets it to the item just added or replaced, and a delete
        /// clears it to null.
        /// </summary>
        public static readonly DependencyProperty SelectedConfigItemProperty = DependencyProperty.Register(
        "SelectedConfigItem", typeof(CSTransformationConfigItem), typeof(CSTransformationSettingsViewModel),
           new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets selected CSTransformationConfigItem.
        /// </summary>
        public CSTransformationConfigItem SelectedConfigItem
        {
            get { return (CSTransformationConfigItem)GetValue(SelectedConfigItemProperty); }
            set { SetValue(SelectedConfigItemProperty, value); }
        }

        /// <summary>
        /// Gets the collection of <see cref="CSTransformationConfigItem"/> 
        /// in this <see cref="CSTransformationSettingsViewModel"/>.
        /// </summary>
        public ObservableCollection<CSTransformationConfigItem> CSTransformationConfigItems { get; }

        #endregion

        #region methods

        private void AddConfigItem()
        {
            // A new item starts with no codes or note; only the map query callback is handed to
            // the selection view model.
            SelectCSTransformationViewModel selectCSTransformationViewModel = 
                new SelectCSTransformationViewModel() { GetCSTransformation = this.GetCSTransformation };

            SetConfigItem(selectCSTransformationViewModel);     
        }       

        private void DeleteConfigItem()
        {
            // The selected rows are first copied into a separate collection, so that the removals
            // below do not run while the grid's SelectedItems, which can change as rows go, is
            // being enumerated.
            var selectedItems = new System.Collections.ObjectModel.Collection<CSTransformationConfigItem>();

            foreach ( var selectedItem in ViewWindow.transformationSettings.SelectedItems)
            {
                selectedItems.Add(selectedItem as CSTransformationConfigItem);
            }


            if (selectedItems.Count > 0)
            {
                IsDataChanged = true;
            }
            foreach ( var item in selectedItems)
            {
                // Remove uses CSTransformationConfigItem.Equals, which matches on source code,
                // target code and target type ignoring case, so it removes the first item with
                // that key.
                CSTransformationConfigItems.Remove(item);
            }

            SelectedConfigItem = null;
        }

        internal void EditConfigItem()
        {
            // Editing works only on the grid's single SelectedItem; when there is none, or the row
            // is not a config item, nothing happens.
            if( ViewWindow.transformationSettings.SelectedItem is not CSTransformationConfigItem selectedConfigItem)
            {
                return;
            }

            // Only the codes, note and target type are carried over. The transformation itself is
            // picked again in the dialog, whose chosen row supplies the name and source type.
            var selected = new SelectCSTransformationViewModel()
            {
                SourceCode = selectedConfigItem.SourceCode,
                TargetCode = selectedConfigItem.TargetCode,
                Note = selectedConfigItem.Note,
                TransformationConfigTargetType = selectedConfigItem.TransformationConfigTargetType,
                GetCSTransformation = this.GetCSTransformation
            };

            SetConfigItem(selected);
        }

        private void ApplySettings()
        {
            // Apply reads the rows from the window's list rather than from
            // CSTransformationConfigItems, so it sends what the grid shows.
            if (ViewWindow.transformationSettings.Items != null)
            {
                // One collection is built per target type, and each is sent in its own call even
                // when it is empty.
                var projectedSettings = AcMapTransformationConfigItemCollection.CreateInstance();
                var geographicalSettings = AcMapTransformationConfigItemCollection.CreateInstance();
                foreach (var item in ViewWindow.transformationSettings.Items)
                {
                    var configItem = item as CSTransformationConfigItem;
                    // Rows that lack a source code, target code or transformation name, or whose
                    // source type is None, are skipped. They are not sent, but they stay in the
                    // list.
                    if (configItem == (CSTransformationConfigItem)null ||
                        string.IsNullOrWhiteSpace(configItem.SourceCode) ||
                        string.IsNullOrWhiteSpace(configItem.TargetCode) ||
                        string.IsNullOrWhiteSpace(configItem.TransformationName) ||
                        configItem.TransformationSourceType == AcMapTransformationSourceType.None)
                    {
                        continue;
                    }

                    AcMapTransformationConfigItem cSTransformationConfigItem = AcMapTransformationConfigItem.CreateInstance();
                    cSTransformationConfigItem.SourceCode = configItem.SourceCode;
                    cSTransformationConfigItem.TargetCode = configItem.TargetCode;
                    cSTransformationConfigItem.TransformationName = configItem.TransformationName;
                    cSTransformationConfigItem.TransformationSourceType = configItem.TransformationSourceType;
                    // A null note becomes empty; any other note is HTML-encoded, so for example a
                    // note of a<b is stored as a&lt;b.
                    cSTransformationConfigItem.Note = configItem.Note == null ? string.Empty : WebUtility.HtmlEncode(configItem.Note);

                    // An item whose target type is neither Projected nor Geographical is built but
                    // goes into neither collection, so it is not sent.
                    if (configItem.TransformationConfigTargetType == AcMapTransformationConfigTargetType.Projected)
                    {
                        projectedSettings.Add(cSTransformationConfigItem);
                    }
                    else if (configItem.TransformationConfigTargetType == AcMapTransformationConfigTargetType.Geographical)
                    {
                        geographicalSettings.Add(cSTransformationConfigItem);
                    }
                }


                // Without a callback nothing is sent and IsDataChanged stays true.
                if (SetCSTransformation != null)
                {
                    // Projected settings are sent first, then geographical ones.
                    SetCSTransformation.Invoke(projectedSettings, AcMapTransformationConfigTargetType.Projected);
                    SetCSTransformation.Invoke(geographicalSettings, AcMapTransformationConfigTargetType.Geographical);
                    this.IsDataChanged = false;
                }
            }
        }

        /// <summary>
        /// Add and edit share this step. It shows the selection dialog modally, owned by the
        /// settings window. Only when the dialog closes with OK does it build a new item from the
        /// chosen transformation row plus the view model's codes, note and target type.
        /// </summary>
        private void SetConfigItem(SelectCSTransformationViewModel selectCSTransformationViewModel)
        {
            if (selectCSTransformationViewModel == null)
            {
                return;
            }
            SelectCSTransformation selectCSTransformation = new SelectCSTransformation();
            selectCSTransformation.Owner = this.ViewWindow;
            selectCSTransformation.DataContext = selectCSTransformationViewModel;
            // The view model gets a reference back to its window, in the same way this view model
            // holds ViewWindow.
            selectCSTransformationViewModel.ViewWindow = selectCSTransformation;
            var result = selectCSTransformation.ShowDialog();

            // ShowDialog returns null or false when cancelled; only an explicit true continues.
            if(result.HasValue && result.Value)
            {
                CSTransformationItem selectedTransformation
                    = selectCSTransformation.transformations.SelectedItem as CSTransformationItem;
                if (selectedTransformation == null)
                {
                    return;
                }

                // The initializer sets TransformationName first, which checks existence against
                // the default source type. Setting TransformationSourceType next checks it again,
                // so IsTransformationExist reflects both values.
                var newConfigItm = new ViewModel.CSTransformationConfigItem()
                {
                    TransformationName = selectedTransformation.TransformationName,
                    TransformationSourceType = selectedTransformation.TransformationSourceType
                };
                // Each code setter looks the code up with IsCodeExists and updates IsSourceCSExist
                // or IsTargetCSExist.
                newConfigItm.SourceCode = selectCSTransformationViewModel.SourceCode;
                newConfigItm.TargetCode = selectCSTransformationViewModel.TargetCode;
                newConfigItm.Note = selectCSTransformationViewModel.Note;
                newConfigItm.TransformationConfigTargetType = selectCSTransformationViewModel.TransformationConfigTargetType;

                // Contains and IndexOf match on source code, target code and target type ignoring
                // case. An item with an existing key therefore replaces that row in place; for
                // example, a match at index 2 is removed and the new item is inserted at index 2.
                // If the dialog changed the key, the new item is appended and the old row stays.
                if (this.CSTransformationConfigItems.Contains(newConfigItm))
                {
                    var index = this.CSTransformationConfigItems.IndexOf(newConfigItm);
                    // This swaps in the new instance, whose note and transformation can differ
                    // even though it compares equal to the old one.
                    this.CSTransformationConfigItems.RemoveAt(index);
                    this.CSTransformationConfigItems.Insert(index, newConfigItm);
                }
                else
                {
                    this.CSTransformationConfigItems.Add(newConfigItm);
                }

                this.IsDataChanged = true;
                this.SelectedConfigItem = newConfigItm;
            }
        }

        private void ShowHelp()
        {
            // Does nothing when no help callback is registered.
            MapCallbackHelper.Instance.HelpCallback?.Invoke(helpID);
        }


        #endregion

        #region external
        /// <summary>
        /// A <see cref="System.Action"/> to communicate with the map to set transformation settings.
        /// This Action object is null while the map is not provided.
        /// </summary>
        public System.Action<AcMapTransformationConfigItemCollection, AcMapTransformationConfigTargetType> SetCSTransformation;

        /// <summary>
        /// A <see cref="System.Func{T, TResult}"/> to communicate with the map to get transformation settings.
        /// This Func object is null while the map is not provided.
        /// </summary>
        public System.Func<AcMapTransformationConfigTargetType, AcMapTransformationConfigItemCollection> GetCSTransformation;
        #endregion
    }    
}
