/*
 * Fills a template combo box with recently used plot templates, looked up by FID from the
 * connection's last-used settings. After them come a separator, an open-from-library action, a
 * second separator and a blank layout entry, and picking an entry raises TemplateSelecting and
 * then TemplateSelected. The updatingTemplatesCollection flag is raised around programmatic
 * changes so that they fire neither event. CurrentTemplate reads the combo box live, while
 * SelectedTemplate returns only what PersistUiState captured, and activation resets that to null.
 * LoadTemplates must run, either directly or on activation when AutomaticTemplateLoading is set,
 * before Templates or Select, which throw otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Autodesk.Map.IM.Plot.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data.Filter;
using ComboBoxItem = Autodesk.Map.IM.Plot.Components.PltDisplayModelInfo.ComboBoxItem;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Controller being used on the PltSelectTemplateControl
    /// </summary>
public class PltSelectTemplateController : PltUserControlController<PltSelectTemplateControl>
{
	#region Fields
	private bool loadTemplatesAutomatically = false;     //Flag if the controller should automatically load all templates if it becomes active
	private bool templatesLoaded = false;                //Flag indicates that the template items have been added to the combobox
	private PltComboBoxController templateComboBoxController;

	private IPlotConnection plotConnection;
	private IPlotLastUsedPlotTemplates lastUsedPlotTemplates;

	private DefaultTextComboBoxItem<IPlotTemplate> blankLayoutItem;
	private SpecialActionComboBoxItem openFromLibraryItem;
	private SeparatorComboBoxItem mainSeparatorItem;
	/// <summary>
	/// Restored when a subscriber cancels a selection or an unselectable entry is picked. Null maps
	/// back to the blank layout item.
	/// </summary>
	private IPlotTemplate lastSelectedTemplate;     //Last template that was selected
	/// <summary>
	/// Null until PersistUiState runs, and cleared again each time the controller is activated.
	/// </summary>
	private IPlotTemplate persistedTemplate;     //The template that has been confirmed

	private bool updatingTemplatesCollection;         //We don't want to react on events that the controller fires
	#endregion Fields

	#region Constructor
	public PltSelectTemplateController(IPlotConnection plotConnection, PltSelectTemplateControl templateControl)
		:base(templateControl)
	{
		// Both checks run before anything is stored, so a failed construction leaves no combo box
		// controller behind.
		if (plotConnection == null)
		{
			throw new ArgumentNullException("plotConnection");
		}
		if (!plotConnection.Valid)
		{
			throw new ArgumentException("The instance has already been invalidated", "plotConnection");
		}

		this.plotConnection = plotConnection;

		templateComboBoxController = new PltComboBoxController(templateControl.cbxTemplates);
		lastUsedPlotTemplates = this.plotConnection.Settings.LastUsedPlotTemplates;
	}
	#endregion

	#region Event
	public event TemplateSelectingEventHandler TemplateSelecting;
	private void OnTemplateSelecting(TemplateSelectingEventArgs eventArg)
	{
		if (updatingTemplatesCollection)
			return;

		if (TemplateSelecting != null)
		{
			TemplateSelecting(this, eventArg);
		}
	}

	public event TemplateSelectedEventHandler TemplateSelected;
	private void OnTemplateSelected(TemplateSelectedEventArgs eventArgs)
	{
		if (updatingTemplatesCollection)
			return;

		// A TemplateSelecting subscriber gets the chance to veto before TemplateSelected is
		// raised.
		TemplateSelectingEventArgs e = new TemplateSelectingEventArgs(eventArgs.Template);
		OnTemplateSelecting(e);

		if (e.Cancel)
		{
			try
			{
				// The flag is set so the reverting selection does not re-enter these handlers.
				updatingTemplatesCollection = true;
				// With create false a template missing from the list yields null, which selects
				// nothing. A null lastSelectedTemplate yields the blank layout item.
				var item = FindTemplateItem(lastSelectedTemplate, false);
				templateComboBoxController.SelectedItem = item;
			}
			finally
			{
				updatingTemplatesCollection = false;
			}

			return;
		}

		if (TemplateSelected != null)
		{
			TemplateSelected(this, eventArgs);
		}

		// Updated only when the selection was not cancelled, so a later cancel reverts to this
		// template.
		lastSelectedTemplate = eventArgs.Template;
	}
	#endregion

	#region IActiveIndicator Implementation

	public override bool CanSetActive(bool newIsActive)
	{
		return true;
	}

	protected override void OnActiveChanging(ActivationEventArgs eventArgs)
	{
		if (eventArgs.ToActive)
		{
			persistedTemplate = null;

			// A list that is already loaded is kept across activations; only the confirmed
			// template is reset.
			if (!templatesLoaded)
			{
				if (loadTemplatesAutomatically)
				{
					LoadTemplates();
				}
			}
		}

		base.OnActiveChanging(eventArgs);
	}
	#endregion

	#region IPltControlController implementation

	public override void PersistUiState()
	{
		base.PersistUiState();

		// Copies the live combo box choice into SelectedTemplate. Separators and the library
		// action are not template items and give null.
		persistedTemplate = CurrentTemplate;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (templateComboBoxController != null)
			{
				templateComboBoxController.Dispose();
				templateComboBoxController = null;
			}
		}

		base.Dispose(disposing);
	}

	protected override void AttachEvents(bool attach)
	{
		if (attach)
		{
			// Detaching checks for null because Dispose clears the combo box controller.
			templateComboBoxController.UnselectableItemSelected += HandleUnselectableSelected;
		}
		else
		{
			if (templateComboBoxController != null)
			{
				templateComboBoxController.UnselectableItemSelected -= HandleUnselectableSelected;
			}
		}
	}
	#endregion

	#region Properties
	public IPlotConnection Connection
	{
		get
		{
			return plotConnection;
		}
	}

	public bool AutomaticTemplateLoading
	{
		get
		{
			return loadTemplatesAutomatically;
		}
		set
		{
			loadTemplatesAutomatically = value;
		}
	}

	public bool TemplatesLoaded
	{
		get
		{
			return templatesLoaded;
		}
	}

	/// <summary>
	/// Query the last plot template that was selected
	/// </summary>
	public IPlotTemplate CurrentTemplate
	{
		get
		{
			var item = templateComboBoxController.SelectedItem as DefaultTextComboBoxItem<IPlotTemplate>;

			if (item != null)
			{
				return item.Tag;
			}

			return null;
		}
	}

	/// <summary>
	/// Query the plot template that the user has confirmed by accepting the wizzard page or moving further
	/// </summary>
	public IPlotTemplate SelectedTemplate
	{
		get
		{
			return persistedTemplate;
		}
	}
	#endregion

	#region Methods
	public IEnumerable<IPlotTemplate> Templates
	{
		get
		{
			// Because the getter is an iterator, this exception surfaces on the first enumeration,
			// not when the property is read.
			if (!templatesLoaded)
			{
				throw new InvalidOperationException("No templates have been loaded yet - don't know what to return");
			}

			var items = templateComboBoxController.GetComboBoxItems();
			foreach (ComboBoxItem item in items)
			{
				// Separators and the library action are skipped here. The blank layout item is
				// also a DefaultTextComboBoxItem, so it is yielded too.
				var defaultTemplateItem = item as DefaultTextComboBoxItem<IPlotTemplate>;
				if (defaultTemplateItem == null)
					continue;

				yield return defaultTemplateItem.Tag;
			}
		}
	}

	/// <summary>
	/// Forces the combobox to immediately reload all the templates
	/// </summary>
	public void LoadTemplates()
	{
		// Clear resets templatesLoaded and the cached special items before the list is rebuilt.
		Clear();

		try
		{
			updatingTemplatesCollection = true;
			// FIDs the library no longer resolves are silently skipped.
			foreach (var fid in lastUsedPlotTemplates.TemplateFIDs())
			{
				IPlotTemplate template = plotConnection.Library.FindPlotTemplate(fid);

				if (template != null)
				{
					var item = new DefaultTextComboBoxItem<IPlotTemplate>(template.Name, null);
					item.Tag = template;
					item.ItemSelected += HandleTemplateItemClick;

					templateComboBoxController.Add(item);
				}
			}

			// Final order is recent templates in FID order, separator, library action, separator,
			// blank layout. With 3 recent templates the blank layout sits at index 6.
			mainSeparatorItem = new SeparatorComboBoxItem();
			templateComboBoxController.Add(mainSeparatorItem);

			openFromLibraryItem = new SpecialActionComboBoxItem(Resources.txt_OpenTemplateFromLibrary);
			openFromLibraryItem.ItemSelected += HandleOpenFromLibraryClick;
			templateComboBoxController.Add(openFromLibraryItem);

			var mainSeparatorItem2 = new SeparatorComboBoxItem();
			templateComboBoxController.Add(mainSeparatorItem2);

			blankLayoutItem = new DefaultTextComboBoxItem<IPlotTemplate>(Resources.txt_BlankLayout, null);
			blankLayoutItem.ItemSelected += HandleBlankLayoutClick;
			templateComboBoxController.Add(blankLayoutItem);
		}
		finally
		{
			updatingTemplatesCollection = false;
		}

		// Set only after the whole list was built, so an exception during loading leaves the
		// controller unloaded.
		templatesLoaded = true;
	}

	/// <summary>
	/// Used to clear the combobox items
	/// </summary>
	public void Clear()
	{
		try
		{
			updatingTemplatesCollection = true;

			foreach (var item in templateComboBoxController.GetComboBoxItems())
			{
				item.ItemSelected -= HandleComboBoxItemClick;
			}
			templateComboBoxController.Clear();
			blankLayoutItem = null;
			openFromLibraryItem = null;
			mainSeparatorItem = null;
			lastSelectedTemplate = null;
			// Without this flag Select and Templates would throw until LoadTemplates runs again.
			templatesLoaded = false;
		}
		finally
		{
			updatingTemplatesCollection = false;
		}
	}

	/// <summary>
	/// Function forces the display to select the passed plot template
	/// The method will throw an InvalidOperationException if LoadTemplates hasn't been called yet
	/// </summary>
	/// <param name="template">The template to use</param>
	public void Select(IPlotTemplate template)
	{
		if (!templatesLoaded)
		{
			throw new InvalidOperationException("Cannot select a template, if LoadTemplates hasn't been called yet");
		}

		// With create true, a template not yet listed is added at the top rather than failing.
		var item = FindTemplateItem(template, true);
		try
		{
			updatingTemplatesCollection = true;
			UiControl.cbxTemplates.SelectedItem = item;
		}
		finally
		{
			updatingTemplatesCollection = false;
		}

		// The flag is already cleared here, so any selection handling this notification leads to
		// is not suppressed.
		item.NotifyCurrentlySelected();
	}

	private DefaultTextComboBoxItem<IPlotTemplate> FindTemplateItem(IPlotTemplate plotTemplate, bool create)
	{
		// The caller's flag value is saved and restored so that a call made while another update
		// is running does not clear the flag early.
		bool wasUpdating = updatingTemplatesCollection;
		try
		{
			updatingTemplatesCollection = true;

			if (plotTemplate == null)
			{
				// Null means blank layout. This is itself null if the list has not been loaded.
				return blankLayoutItem;
			}

			foreach (ComboBoxItem item in UiControl.cbxTemplates.Items)
			{
				var selectedItem = item as DefaultTextComboBoxItem<IPlotTemplate>;
				// Templates are matched by Equals on the stored tag, not by display name.
				if (selectedItem != null && selectedItem.Tag != null && selectedItem.Tag.Equals(plotTemplate))
				{
					return selectedItem;
				}
			}

			if (create)
			{
				DefaultTextComboBoxItem<IPlotTemplate> item = new DefaultTextComboBoxItem<IPlotTemplate>(plotTemplate.Name, null);
				item.Tag = plotTemplate;
				item.ItemSelected += HandleTemplateItemClick;
				// Index 0 puts the newly found template above the recently used ones.
				templateComboBoxController.Insert(0, item);

				return item;
			}
		}
		finally
		{
			updatingTemplatesCollection = wasUpdating;
		}

		return null;
	}
	#endregion Methods

	#region UpdateUI
	private void HandleComboBoxItemClick(object sender, EventArgs e)
	{
		// Dispatch is by identity against the cached special items, and any other template item is
		// treated as a recent template.
		if (blankLayoutItem == sender)
		{
			HandleBlankLayoutClick(sender, e);
		}
		else if (openFromLibraryItem == sender)
		{
			HandleOpenFromLibraryClick(sender, e);
		}
		else if (sender is DefaultTextComboBoxItem<IPlotTemplate>)
		{
			HandleTemplateItemClick(sender, e);
		}
	}

	/// <summary>
	/// Delegate for the open from library item
	/// 
	/// The user needs to be able to select a template only, but should be able to browse through the file system
	/// </summary>
	private void HandleOpenFromLibraryClick(object sender, EventArgs e)
	{
		// Groups pass the filter so the user can navigate into them, while Selectable below limits
		// the confirmable choice to templates.
		IPltFilter filter = new PltDefaultFilter(delegate (IPlotLibraryItem item)
		{
			return item is IPlotLibraryGroup || item is IPlotGroup || item is IPlotTemplate;
		});

		using (PltBrowseLocationForm form = new PltBrowseLocationForm(plotConnection, filter))
		{
			form.Text = Resources.PleaseSelectATemplate;
			form.OkButtonText = Resources.btn_Select;
			form.Selectable = typeof(IPlotTemplate);
			form.MultiSelect = false;

			DialogResult dlgresult = form.ShowDialog();
			if (dlgresult == DialogResult.OK)
			{
				var template = form.LibraryLocation as IPlotTemplate;
				if (template != null)
				{
					// The FID is recorded as recently used before the template is selected, so it
					// appears in the list on the next load.
					lastUsedPlotTemplates.PushTemplateFID(template.Feature.FID);

					Select(template);
				}
			}
		} // form disposed
	}

	private void HandleBlankLayoutClick(object sender, EventArgs e)
	{
		// A null template is how a blank layout choice is reported to subscribers.
		TemplateSelectedEventArgs args = new TemplateSelectedEventArgs(null);
		OnTemplateSelected(args);
	}

	private void HandleTemplateItemClick(object sender, EventArgs e)
	{
		var item = (DefaultTextComboBoxItem<IPlotTemplate>)sender;
		// The FID is recorded before the events run, so it stays in the recent list even if a
		// subscriber cancels.
		lastUsedPlotTemplates.PushTemplateFID(item.Tag.Feature.FID);
		TemplateSelectedEventArgs args = new TemplateSelectedEventArgs(item.Tag);
		OnTemplateSelected(args);
	}

	private void HandleUnselectableSelected(object sender, UnselectableItemSelectedEventArgs e)
	{
		// No blank layout item means the list is not loaded, so there is no valid entry to fall
		// back to.
		if (blankLayoutItem == null)
		{
			e.NewIndex = -1; //this will trigger the clear combobox
			return;
		}


		// The selection falls back to the last accepted template, or to the blank layout when none
		// was accepted or it is no longer listed. For example, with 3 recent templates and nothing
		// accepted, NewIndex becomes 6.
		DefaultTextComboBoxItem<IPlotTemplate> item = lastSelectedTemplate != null ? FindTemplateItem(lastSelectedTemplate, false) : null;
		int index = item == null ? UiControl.cbxTemplates.Items.IndexOf(blankLayoutItem) : UiControl.cbxTemplates.Items.IndexOf(item);
		e.NewIndex = index;
	}
	#endregion
}
}
