/*
 * Edits the general part of a coordinate system definition: code, description, source, unit,
 * categories, and whether it references a datum, an ellipsoid or nothing. All state lives in the
 * CoordinateSystemDefinition view model held as the page's DataContext. UpdateEditModeUI fills
 * either the editable datum and ellipsoid boxes or the read-only reference label. In editing mode
 * it then calls EnableEditMode, which sets the enabled radio buttons and selectors from CsRefType.
 * The radio and button handlers write user choices back into the view model, and ValidationPage
 * checks the fields in a fixed order, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using SpatialReference = Autodesk.Infrastructure.SpatialReferenceMgd;


namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages;

/// <summary>
/// Interaction logic for CSOverview.xaml
/// </summary>
public partial class CSOverview : BaseDefinitionPage
{
	/// <summary>
	/// Yields null when DataContext is unset or is not a CoordinateSystemDefinition;
	/// UpdateEditModeUI checks for this before doing anything else.
	/// </summary>
	private ViewModel.CoordinateSystemDefinition Data
	{
		get
		{
			return base.DataContext as ViewModel.CoordinateSystemDefinition;
		}
	}

	public CSOverview()
	{
		InitializeComponent();
	}

	public override void UpdateEditModeUI()
	{
		if (Data == null)
		{
			return;
		}
		// In editing mode the datum and ellipsoid boxes are filled separately, each only when its
		// reference is set. Outside editing mode, one label and text pair shows whichever
		// reference CsRefType selects, with the label text taken from page resources.
		if (Data.InEditingMode)
		{
			if (Data.ReferenceDatum != null)
			{
				tbSelectedDatum.Text = Data.ReferenceDatum.DefinitionName + " (" + Data.ReferenceDatum.Description + ")";
			}
			if (Data.ReferenceEllipsoid != null)
			{
				tbSelectedEllipsoid.Text = Data.ReferenceEllipsoid.DefinitionName + " (" + Data.ReferenceEllipsoid.Description + ")";
			}
			EnableEditMode();
		}
		else if (Data.CsRefType == CoordinateSystemRefType.Geodetic)
		{
			lbSelectedReference.Content = base.Resources["referenceDatum"];
			tbSelectedReference.Text = Data.ReferenceDatum.DefinitionName + " (" + Data.ReferenceDatum.Description + ")";
		}
		else if (Data.CsRefType == CoordinateSystemRefType.NoGeodetic)
		{
			lbSelectedReference.Content = base.Resources["referenceEllipsoid"];
			tbSelectedReference.Text = Data.ReferenceEllipsoid.DefinitionName + " (" + Data.ReferenceEllipsoid.Description + ")";
		}
		else
		{
			// With no reference only the label changes; tbSelectedReference keeps whatever text it
			// already had.
			lbSelectedReference.Content = base.Resources["noReference"];
		}
		// The base update runs only after this page's controls are filled.
		base.UpdateEditModeUI();
	}

	private void btSelectDatum_Click(object sender, RoutedEventArgs e)
	{
		Window window = Window.GetWindow(this);
		// A null result, meaning no entry was chosen, leaves the current datum and both text boxes
		// unchanged.
		SpatialReference.DatumDefinition datumDefinition = CoordinateSystemLibrary.SelectLibraryEntity<SpatialReference.DatumDefinition>(DefinitionType.Datum, showAll: false, window, window.Icon);
		if (datumDefinition != null)
		{
			// A new view model datum is built and initialised from the library entry rather than
			// storing the library object itself.
			ViewModel.DatumDefinition referenceDatum = ViewModel.DatumDefinition.CreateDatumDefinition();
			referenceDatum.InitValue(datumDefinition);
			Data.ReferenceDatum = referenceDatum;
			// The datum box shows the library entry's Id, while the other display paths use the
			// view model's DefinitionName.
			tbSelectedDatum.Text = datumDefinition.Id + " (" + datumDefinition.Description + ")";
			// The ellipsoid text is re-read from the view model right after the datum is assigned,
			// so it shows whatever ReferenceEllipsoid holds after that assignment.
			tbSelectedEllipsoid.Text = Data.ReferenceEllipsoid.DefinitionName + " (" + Data.ReferenceEllipsoid.Description + ")";
		}
	}

	private void btSelectEllipsoid_Click(object sender, RoutedEventArgs e)
	{
		Window window = Window.GetWindow(this);
		SpatialReference.EllipsoidDefinition ellipsoidDefinition = CoordinateSystemLibrary.SelectLibraryEntity<SpatialReference.EllipsoidDefinition>(DefinitionType.Ellipsoid, showAll: false, window, window.Icon);
		if (ellipsoidDefinition != null)
		{
			ViewModel.EllipsoidDefinition referenceEllipsoid = ViewModel.EllipsoidDefinition.CreateEllipsoidDefinition();
			referenceEllipsoid.InitValue(ellipsoidDefinition);
			Data.ReferenceEllipsoid = referenceEllipsoid;
			tbSelectedEllipsoid.Text = ellipsoidDefinition.Id + " (" + ellipsoidDefinition.Description + ")";
			// Choosing an ellipsoid directly clears the datum box; Data.ReferenceDatum itself is
			// not touched here.
			tbSelectedDatum.Text = "";
		}
	}

	/// <summary>
	/// Maps CsRefType to one of three control states. None allows only rbNone. Geodetic allows the
	/// datum selector and both referenced radios. Any other value allows the ellipsoid selector and
	/// both referenced radios.
	/// </summary>
	private void EnableEditMode()
	{
		// Because rbNone is the only enabled radio here, and is disabled in the other two states,
		// editing cannot switch between having a reference and having none.
		if (Data.CsRefType == CoordinateSystemRefType.None)
		{
			rbGeodetic.IsEnabled = false;
			rbNonGeodetic.IsEnabled = false;
			rbNone.IsEnabled = true;
			btSelectEllipsoid.IsEnabled = false;
			tbSelectedEllipsoid.IsEnabled = false;
			btSelectDatum.IsEnabled = false;
			tbSelectedDatum.IsEnabled = false;
			// Setting IsChecked raises the matching Checked handler, which changes the view model
			// only once the page is loaded.
			rbNone.IsChecked = true;
		}
		else if (Data.CsRefType == CoordinateSystemRefType.Geodetic)
		{
			rbGeodetic.IsEnabled = true;
			rbNonGeodetic.IsEnabled = true;
			rbNone.IsEnabled = false;
			btSelectEllipsoid.IsEnabled = false;
			tbSelectedEllipsoid.IsEnabled = false;
			btSelectDatum.IsEnabled = true;
			tbSelectedDatum.IsEnabled = true;
			rbGeodetic.IsChecked = true;
		}
		else
		{
			rbGeodetic.IsEnabled = true;
			rbNonGeodetic.IsEnabled = true;
			rbNone.IsEnabled = false;
			btSelectEllipsoid.IsEnabled = true;
			tbSelectedEllipsoid.IsEnabled = true;
			btSelectDatum.IsEnabled = false;
			tbSelectedDatum.IsEnabled = false;
			rbNonGeodetic.IsChecked = true;
		}
		UpdateButtonStatus();
	}

	private void rbGeodetic_Checked(object sender, RoutedEventArgs e)
	{
		// The IsLoaded guard keeps Checked events raised during initialisation from rewriting
		// CsRefType and the reference list.
		if (base.IsLoaded)
		{
			Data.CsRefType = CoordinateSystemRefType.Geodetic;
			btSelectEllipsoid.IsEnabled = false;
			tbSelectedEllipsoid.IsEnabled = false;
			btSelectDatum.IsEnabled = true;
			tbSelectedDatum.IsEnabled = true;
			if (Data.ReferenceDatum != null)
			{
				// ReferenceDefinitions is reduced to a single entry naming the datum. The same
				// happens for the ellipsoid in rbNonGeodetic_Checked.
				Data.ReferenceDefinitions.Clear();
				Data.ReferenceDefinitions.Add(new KeyValuePair<string, DefinitionType>(Data.ReferenceDatum.DefinitionName, DefinitionType.Datum));
				tbSelectedDatum.Text = Data.ReferenceDatum.DefinitionName + " (" + Data.ReferenceDatum.Description + ")";
				tbSelectedEllipsoid.Text = Data.ReferenceEllipsoid.DefinitionName + " (" + Data.ReferenceEllipsoid.Description + ")";
			}
		}
	}

	private void rbNonGeodetic_Checked(object sender, RoutedEventArgs e)
	{
		if (base.IsLoaded)
		{
			Data.CsRefType = CoordinateSystemRefType.NoGeodetic;
			btSelectEllipsoid.IsEnabled = true;
			tbSelectedEllipsoid.IsEnabled = true;
			btSelectDatum.IsEnabled = false;
			tbSelectedDatum.IsEnabled = false;
			if (Data.ReferenceEllipsoid != null)
			{
				// The datum is hidden through the view model, since a non-geodetic system
				// references only an ellipsoid.
				Data.VisibleDatum = Visibility.Hidden;
				Data.ReferenceDefinitions.Clear();
				Data.ReferenceDefinitions.Add(new KeyValuePair<string, DefinitionType>(Data.ReferenceEllipsoid.DefinitionName, DefinitionType.Ellipsoid));
				tbSelectedEllipsoid.Text = Data.ReferenceEllipsoid.DefinitionName + " (" + Data.ReferenceEllipsoid.Description + ")";
			}
		}
	}

	private void rbNone_Checked(object sender, RoutedEventArgs e)
	{
		if (base.IsLoaded)
		{
			// Switching to None only disables the selectors; ReferenceDefinitions and the stored
			// datum and ellipsoid are left as they were.
			Data.CsRefType = CoordinateSystemRefType.None;
			btSelectEllipsoid.IsEnabled = false;
			tbSelectedEllipsoid.IsEnabled = false;
			btSelectDatum.IsEnabled = false;
			tbSelectedDatum.IsEnabled = false;
		}
	}

	private void btAddCategory_Click(object sender, RoutedEventArgs e)
	{
		// Categories already in CategoryList are skipped by string comparison, so adding the same
		// selection twice adds nothing.
		foreach (var selectedItem in lbAvailableCategory.SelectedItems)
		{
			if (!Data.CategoryList.Contains(selectedItem.ToString()))
			{
				Data.AddCategory(selectedItem.ToString());
			}
		}
		UpdateButtonStatus();
	}

	private void btRemoveCategory_Click(object sender, RoutedEventArgs e)
	{
		// Copying the selection into a separate list means the removal loop never enumerates
		// SelectedItems while categories are being removed.
		List<object> list = new List<object>(lbSelectedCategory.SelectedItems.Count);
		foreach (object selectedItem in lbSelectedCategory.SelectedItems)
		{
			list.Add(selectedItem);
		}
		foreach (object item in list)
		{
			Data.RemoveCategory(item.ToString());
		}
		UpdateButtonStatus();
	}

	/// <summary>
	/// validationErrors is cleared first, and each failing check adds one message and returns
	/// false, so the list holds at most one error. The duplicate-code lookup runs only when the
	/// code differs from the old definition's name, so keeping an existing code passes.
	/// </summary>
	internal override bool ValidationPage(CoordinateSystem.ViewModel.CoordSysDefinitionBase defViewOld)
	{
		validationErrors.Clear();
		if (string.IsNullOrEmpty(tbCode.Text))
		{
			validationErrors.Add(((object)base.Resources["errorCSCodeNull"]).ToString());
			return false;
		}
		if (!Tools.UIHelper.IsValidCodeName(tbCode.Text, DefinitionType.CoordinateSystem))
		{
			validationErrors.Add(Properties.Resources.ErrorInvalidCodeName);
			return false;
		}
		if (!string.Equals(tbCode.Text, defViewOld.DefinitionName) && Tools.UIHelper.ExistCS(tbCode.Text))
		{
			validationErrors.Add(Properties.Resources.ErrorCodeExist);
			return false;
		}
		if (string.IsNullOrEmpty(tbDescription.Text))
		{
			validationErrors.Add(((object)base.Resources["errorCSDescriptionNull"]).ToString());
			return false;
		}
		if (!Tools.UIHelper.IsValidDescription(tbDescription.Text, DefinitionType.CoordinateSystem))
		{
			validationErrors.Add(Properties.Resources.ErrorInvalidDescription);
			return false;
		}
		// The source's validity is checked before its emptiness, so IsValidSource receives the
		// text even when it is empty.
		if (!Tools.UIHelper.IsValidSource(tbSource.Text))
		{
			validationErrors.Add(Properties.Resources.ErrorInvalidSource);
			return false;
		}
		if (string.IsNullOrEmpty(tbSource.Text))
		{
			validationErrors.Add(((object)base.Resources["errorCSSourceNull"]).ToString());
			return false;
		}
		if (cbUnit.SelectedItem == null)
		{
			validationErrors.Add(((object)base.Resources["errorCSUnitNull"]).ToString());
			return false;
		}
		if (lbSelectedCategory.Items.Count == 0)
		{
			validationErrors.Add(((object)base.Resources["errorCSCategoryNull"]).ToString());
			return false;
		}
		// A reference is required only for the geodetic and non-geodetic choices; with None
		// checked the page passes without one.
		if (rbGeodetic.IsChecked.Value)
		{
			if (Data.ReferenceDatum == null)
			{
				validationErrors.Add(((object)base.Resources["errorCSRefernceNull"]).ToString());
				return false;
			}
		}
		else if (rbNonGeodetic.IsChecked.Value && Data.ReferenceEllipsoid == null)
		{
			validationErrors.Add(((object)base.Resources["errorCSRefernceNull"]).ToString());
			return false;
		}
		return true;
	}

	private void UpdateButtonStatus()
	{
		// Each button is enabled only while its list has at least one selected item. This runs
		// after every selection change, add and remove.
		btAddCategory.IsEnabled = lbAvailableCategory.SelectedItems.Count > 0;
		btRemoveCategory.IsEnabled = lbSelectedCategory.SelectedItems.Count > 0;
	}

	private void lbAvailableCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		UpdateButtonStatus();
	}

	private void lbSelectedCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		UpdateButtonStatus();
	}
}
