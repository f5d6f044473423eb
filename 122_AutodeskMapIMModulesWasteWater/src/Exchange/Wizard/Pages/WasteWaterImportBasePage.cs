/*
 * Pages of the waste-water import wizard derive from this class. InitUI copies the two document
 * flags from the navigation panel's current link into the data object, then runs the subclass
 * hook, then the base set-up. CleanUpUI runs the base clean-up first, then resets both flags to
 * false, then runs the hook. DataObject and Controller throw InvalidOperationException when the
 * data context or controller is of another type.
 */
using System;
using System.Windows;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
    /// <summary>
    /// Base class for a waste water import wizard page that is not automatic: the typed data object and
    /// controller, the page's own set-up and clean-up, and which documents the page of a navigation link edits.
    /// </summary>
    public abstract class WasteWaterImportBasePage : BasePage
    {
        /// <summary>
        /// This is set on navigation links, not on pages; its default is false, so a link that
        /// never had it set counts as editing neither document.
        /// </summary>
        public static readonly DependencyProperty IsEditingImportDocumentProperty = DependencyProperty.RegisterAttached(
            "IsEditingImportDocument", typeof(bool), typeof(WasteWaterImportBasePage), new PropertyMetadata(false));

        public static readonly DependencyProperty IsEditingMainDocumentProperty = DependencyProperty.RegisterAttached(
            "IsEditingMainDocument", typeof(bool), typeof(WasteWaterImportBasePage), new PropertyMetadata(false));

        public static bool GetIsEditingImportDocument(DependencyObject link)
        {
            // A null link reads as false instead of throwing, so a page shown with no current link
            // edits no document.
            return link != null && (bool)link.GetValue(IsEditingImportDocumentProperty);
        }

        public static void SetIsEditingImportDocument(DependencyObject link, bool value)
        {
            link.SetValue(IsEditingImportDocumentProperty, value);
        }

        public static bool GetIsEditingMainDocument(DependencyObject link)
        {
            return link != null && (bool)link.GetValue(IsEditingMainDocumentProperty);
        }

        public static void SetIsEditingMainDocument(DependencyObject link, bool value)
        {
            link.SetValue(IsEditingMainDocumentProperty, value);
        }

        public override void InitUI()
        {
            // Both flags are read again on every InitUI call, from whichever link is current at
            // that moment.
            DataObject.IsEditingImportDocument = GetIsEditingImportDocument(Controller.NavigationPanel.CurrentLink);
            DataObject.IsEditingMainDocument = GetIsEditingMainDocument(Controller.NavigationPanel.CurrentLink);

            // The hook runs after the flags are set, so a subclass's set-up can already read them.
            InitUIWasteWaterImportBasePage();
            base.InitUI();
        }

        public override void CleanUpUI()
        {
            base.CleanUpUI();

            // At this point the hook below sees both flags already cleared.
            DataObject.IsEditingImportDocument = false;
            DataObject.IsEditingMainDocument = false;
            CleanUpUIWasteWaterImportBasePage();
        }

        protected virtual void InitUIWasteWaterImportBasePage()
        {
        }

        protected virtual void CleanUpUIWasteWaterImportBasePage()
        {
        }

        protected WasteWaterImportDataObject DataObject
        {
            get
            {
                // A null DataContext fails this cast as well and so throws.
                var dataObject = DataContext as WasteWaterImportDataObject;
                if (dataObject == null)
                    throw new InvalidOperationException(@"DataContext has wrong type");
                return dataObject;
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base Controller only when called through this type or
        /// a subclass.
        /// </summary>
        protected new ImportController Controller
        {
            get
            {
                var controller = base.Controller as ImportController;
                if (controller == null)
                    throw new InvalidOperationException(@"Controller has wrong type");
                return controller;
            }
        }
    }
}
