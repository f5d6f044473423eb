/*
 * Modal dialog that collects the name, prefix, caption and segment feature class for a new LRS and
 * turns them into an LrsDefinition. The constructor wraps an LrsValidator built from the
 * connection, existing definitions and candidate feature classes. The Loaded handler makes the
 * window its own data context and seeds the segment combo box, whose selection is copied into the
 * validator. Create sets DialogResult only when a segment is chosen and validation passes, and
 * GetLRSDefinition may be called only after that.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Update.DataModels.LRS;
using Autodesk.Map.IM.Util.Help;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// Interaction logic for CreateLrs.xaml
    /// </summary>
    public partial class CreateLrs : Window,
                                     IDisposable
    {
        /// <summary>
        /// Holds the validator the form works on. The handlers and GetLRSDefinition read it without
        /// a null check, so it must stay set until the dialog's result has been taken.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<LrsValidator> _lrsValidatorWrapper;

        /// <summary>
        /// Marked obsolete with the error flag set, so any code that calls it fails to compile. It
        /// never creates the validator wrapper.
        /// </summary>
        [Obsolete("This constructor is only for the WPF designer. Use the other constructor instead.", true)]
        public CreateLrs()
        {
            InitializeComponent();
            Loaded += CreateLrsLoaded;
        }

        public CreateLrs([NotNull] TBConnection connection, int prefixMaxLength, [NotNull] ICollection<FeatureClass> featureClasses, [NotNull] ICollection<Lrs> lrsDefinitions)
        {
            // create wrapper for all the data binded objects
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }

            if (lrsDefinitions == null)
            {
                throw new ArgumentNullException("lrsDefinitions");
            }

            InitializeComponent();
            Loaded += CreateLrsLoaded;
            _lrsValidatorWrapper = new DynamicValidationBaseNotifyWrapper<LrsValidator>(new LrsValidator(connection, lrsDefinitions, featureClasses));
            cmbSegment.SelectionChanged += CmbSegmentSelectionChanged;
            // Caps how many characters can be typed into the prefix box at the length passed in.
            txtPrefix.MaxLength = prefixMaxLength;
        }

        public DynamicValidationBaseNotifyWrapper<LrsValidator> LrsValidatorWrapper
        {
            get
            {
                return _lrsValidatorWrapper;
            }
        }

        #region CreateLrsLoaded function

        private void CreateLrsLoaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
            _lrsValidatorWrapper.WrappedObject.OffsetSystem = OffsetSystem.GeodesicLike;

            // With no candidates, the ItemsSource binding is removed so that a single placeholder
            // item can be added to Items directly. The placeholder is not a FeatureClass, so
            // selecting it leaves the validator's segment null and Create is refused.
            if (_lrsValidatorWrapper.WrappedObject.FeatureClasses.Count == 0)
            {
                BindingOperations.ClearBinding(cmbSegment, ItemsControl.ItemsSourceProperty);
                cmbSegment.Items.Add(new DummyComboboxItem { Caption = Properties.Resources.NoSegmentFeatureClassFound });
            }
            // Selecting index 0 raises SelectionChanged, which copies the first entry into the
            // validator.
            cmbSegment.SelectedIndex = 0;
        }

        #endregion

        #region SetCreateSaveButtonStatus function

        private void SetCreateSaveButtonStatus()
        {
        }

        #endregion

        #region BtnCreateClick function

        private void btnCreateClick(object sender, RoutedEventArgs e)
        {
            if (_lrsValidatorWrapper.WrappedObject.SelectedSegmentFeatureClass == null)
            {
                TaskDialog.Show(
                    this.GetWin32Window(),
                    Properties.Resources.NoSegmentFeatureClassSelected,
                    ProductInfo.CurrentProductName,
                    TaskDialogButtons.OK,
                    TaskDialogIcons.Error,
                    Properties.Resources.NoSegmentFeatureClassSelectedDescription);
                return;
            }

            // Both the observed controls and the wrapped validator must be valid. Otherwise the
            // dialog stays open without a result.
            if (!this.ValidationMediator.ValidateObservedControls() || !_lrsValidatorWrapper.IsValid)
            {
                return;
            }
            // Setting DialogResult to true closes a window shown with ShowDialog and unlocks
            // GetLRSDefinition.
            DialogResult = true;
        }

        #endregion

        #region GetLRSDefinition function

        public LrsDefinition GetLRSDefinition(TBConnection connection)
        {
            // Null and false both throw, so this works only after btnCreateClick has set true.
            if (!DialogResult.HasValue || !DialogResult.Value)
            {
                throw new InvalidOperationException("The dialog has not been opened or the operation was canceled by the user. Check CreateLrs.DialogResult.");
            }

            var lrsValidator = _lrsValidatorWrapper.WrappedObject;
            var retVal = LrsFactory.GetInstance(connection).CreateNew(
                lrsValidator.Name,
                lrsValidator.Prefix,
                lrsValidator.OffsetSystem);
            retVal.Caption = lrsValidator.Caption;
            // The segment is looked up again by name on the given connection, so the definition
            // holds that connection's feature class rather than the form wrapper.
            retVal.Segments.Add(connection.FeatureClasses.Get(lrsValidator.SelectedSegmentFeatureClass.Name));
            return retVal;
        }

        #endregion

        #region Events
        private void CmbSegmentSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The as-cast turns the placeholder item or an empty selection into null.
            _lrsValidatorWrapper.WrappedObject.SelectedSegmentFeatureClass = cmbSegment.SelectedValue as Forms.FeatureClass;
        }

        private void txtNameLostFocus(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
            // Fills an empty caption from the name in title case, e.g. the name "main roads" gives
            // the caption "Main Roads". A caption that was already entered is kept. The value is
            // set through the wrapper's property descriptor rather than directly on the wrapped
            // validator.
            if (String.IsNullOrEmpty(_lrsValidatorWrapper.WrappedObject.Caption) && !String.IsNullOrEmpty(_lrsValidatorWrapper.WrappedObject.Name))
            {
                _lrsValidatorWrapper.GetProperties()["Caption"].SetValue(
                    _lrsValidatorWrapper,
                    CultureInfo.CurrentCulture.TextInfo.ToTitleCase(_lrsValidatorWrapper.WrappedObject.Name));
            }
        }

        private void txtPrefixLostFocus(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void txtCaptionLostFocus(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void btnHelpClick(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(Properties.Resources.help_CreateLrsDialog);
        }
        #endregion

        public void Dispose()
        {
            _lrsValidatorWrapper = null;
        }
   }
}
