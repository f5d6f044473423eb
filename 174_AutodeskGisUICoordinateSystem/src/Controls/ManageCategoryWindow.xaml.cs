/*
 * Lets the user remove and create categories in the shared definition library. On load it lists
 * the library's ordered categories except the first entry, and binds three routed commands to the
 * Remove, Cancel and Create buttons. Remove asks for confirmation and checks that the dictionary
 * files are writeable before removing the selected category. Create runs the category wizard as a
 * child dialog. Both actions reload the list from the library. CategoriesChanged tells the caller
 * whether the library may have changed so it can refresh its own views.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Wizard;
using Autodesk.Windows;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    /// <summary>
    /// Interaction logic for ManageCategoryWindow.xaml
    /// </summary>
    internal partial class ManageCategoryWindow : Window
    {
        /// <summary>
        /// Becomes true after a confirmed removal, even a failed one, or after the wizard returns
        /// true. It is never reset during the window's lifetime.
        /// </summary>
        public bool CategoriesChanged
        {
            get
            {
                return categoryListChanged;
            }
        }
        /// <summary>
        /// These command objects are static and shared by every instance; each window adds its own
        /// bindings in its Loaded handler.
        /// </summary>
        private static RoutedCommand RemoveCommand = new RoutedCommand();
        private static RoutedCommand CancelCommand = new RoutedCommand();
        private static RoutedCommand CreateCommand = new RoutedCommand();
        private bool categoryListChanged = false;

        public ManageCategoryWindow()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(RemoveCategoryWindow_Loaded);
        }

        private void RemoveCategoryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The library's ordered list must hold at least one entry, because the first entry is
            // always dropped.
            List<string> catList = new List<string>(CSDefinitionLibrary.Instance.OrderedCategoryList);
            catList.RemoveAt(0); //Remove "Library" all
            CategoryListBox.ItemsSource = catList;
            RemoveButton.Command = RemoveCommand;
            CancelButton.Command = CancelCommand;
            CreateButton.Command = CreateCommand;

            // Only Remove has a CanExecute handler. WPF re-queries it, so the Remove button is
            // disabled while nothing is selected.
            this.CommandBindings.Add(new CommandBinding(RemoveCommand, RemoveCategoryExecuted, RemoveCategoryCanExecute));
            this.CommandBindings.Add(new CommandBinding(CancelCommand, CancelExecuted));
            this.CommandBindings.Add(new CommandBinding(CreateCommand, CreateCategoryExecuted));
        }

        private void CancelExecuted(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RemoveCategoryCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if(CategoryListBox.SelectedItem != null)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void RemoveCategoryExecuted(Object sender, RoutedEventArgs e)
        {
            // The confirmation dialog is a shared window resource, so its main instruction is
            // overwritten with the selected category name on every use.
            TaskDialog taskDialog = (TaskDialog)this.Resources["ConfirmRemoveCategoryDialog"];
            taskDialog.MainInstruction = string.Format(Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.DeleteCategoryConfirmMainInstruction, CategoryListBox.SelectedItem);

            int i = taskDialog.Show(new WindowInteropHelper(this).Handle);
            // Any answer other than Yes skips removal, but the list below is still reloaded.
            if (i == (int)Autodesk.Windows.TaskDialogResult.Yes)
            {
                // The write check runs only after confirmation. If it fails, the method returns
                // early and the list is not reloaded.
                if (!CSDefinitionLibrary.Instance.AreDictionaryFileWriteable())
                {
                    MessageBox.Show(string.Format(Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.NoWriteAceess, CSDefinitionLibrary.Instance.GetDicitonaryDir()), string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                bool retval = CSDefinitionLibrary.Instance.RemoveCategory(CategoryListBox.SelectedItem as String);
                if (!retval)
                {
                    MessageBox.Show(Properties.Resources.ErrorCategoryNotDeleted, CSDefinitionLibrary.Instance.GetDicitonaryDir(), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Set even when RemoveCategory returned false, so the caller refreshes either way.
                categoryListChanged = true;
            }

            //Refresh Category List
            CategoryListBox.ItemsSource = null;
            List<string> catList = new List<string>(CSDefinitionLibrary.Instance.OrderedCategoryList);
            catList.RemoveAt(0); //Remove "Library" all
            CategoryListBox.ItemsSource = catList;
        }

        private void CreateCategoryExecuted(Object sender, RoutedEventArgs e)
        {
            Window createCatWizard = CSWizardController.CreateWizardWindow(CSWizardType.CreateCSCategory);
            createCatWizard.Icon = Icon;
            createCatWizard.Owner = this;
            bool? dialogResult = createCatWizard.ShowDialog();

            // Once true, the flag stays true. A later cancelled wizard therefore still triggers
            // the reload below.
            if (!categoryListChanged && dialogResult.HasValue && dialogResult.Value == true)
            {
                categoryListChanged = true;
            }
            if (categoryListChanged)
            {
                //Refresh Category List
                CategoryListBox.ItemsSource = null;
                List<string> catList = new List<string>(CSDefinitionLibrary.Instance.OrderedCategoryList);
                catList.RemoveAt(0); //Remove "Library" all
                CategoryListBox.ItemsSource = catList;
            }
        }
    }
}
