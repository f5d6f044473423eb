/*
 * Lets the user pick a repository resource to open or to save as. The Filter string is split into
 * combo entries, and FilterTypes turns the selected entry's patterns into resource types.
 * ShowFolder lists the current folder's subfolders, then the resources those types admit, from the
 * site explorer's connection. Accept either steps into a selected folder or passes the typed name
 * to SetResource, which resolves its full name and type and closes the form with OK. Callers set
 * SiteExplorer, Filter and the starting name or folder before showing the form, then read
 * ResourceName and ResourceType.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Picks a repository resource to open or to save as: browses the folders of the site explorer's
    /// connection, lists the resources that the selected filter admits, and gives back the chosen
    /// resource's name and type.
    /// </summary>
    public class OpenResourceDialogForm : Form
    {
        private readonly ComboBox comboBoxFilter = new ComboBox();
        private readonly Label labelFolder = new Label();
        private readonly Button buttonUp = new Button();
        private readonly ListView listViewResources = new ListView();
        private readonly TextBox textBoxName = new TextBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        /// <summary>
        /// Alternating descriptions and patterns split by '|'; filterIndex chooses a pair, not a
        /// part.
        /// </summary>
        private string filter = string.Empty;
        private int filterIndex;
        private string initialFolder;
        /// <summary>
        /// Null until OnLoad shows a folder; CurrentFolder falls back to the library root
        /// meanwhile.
        /// </summary>
        private string currentFolder;
        private bool saveAs;
        private string resourceName;
        /// <summary>
        /// Stays ValueNotSet unless set or resolved; SetResource refuses that value, so a name with
        /// no extension needs a single-type filter or a type set beforehand.
        /// </summary>
        private ResourceType resourceType = ResourceType.ValueNotSet;
        private ResourceInfo[] openResources = new ResourceInfo[0];
        private SiteExplorer siteExplorer;

        public OpenResourceDialogForm()
        {
            Text = "Open";
            ClientSize = new Size(480, 360);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;

            labelFolder.SetBounds(8, 10, 400, 20);
            buttonUp.SetBounds(412, 6, 60, 24);
            buttonUp.Text = "Up";
            // Steps to the parent folder; at the root the button does nothing.
            buttonUp.Click += delegate { if (!ResourcePath.IsRoot(CurrentFolder)) ShowFolder(ResourcePath.GetFolderPath(CurrentFolder)); };
            listViewResources.SetBounds(8, 36, 464, 220);
            listViewResources.View = View.List;
            listViewResources.MultiSelect = false;
            listViewResources.SelectedIndexChanged += listViewResources_SelectedIndexChanged;
            listViewResources.DoubleClick += delegate { Accept(); };
            textBoxName.SetBounds(8, 264, 464, 22);
            comboBoxFilter.SetBounds(8, 292, 464, 22);
            comboBoxFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            // Changing the filter relists the current folder with the newly admitted types.
            comboBoxFilter.SelectedIndexChanged += delegate { filterIndex = comboBoxFilter.SelectedIndex; ShowFolder(CurrentFolder); };
            buttonOK.SetBounds(316, 326, 75, 24);
            buttonOK.Text = "OK";
            buttonOK.Click += delegate { Accept(); };
            buttonCancel.SetBounds(397, 326, 75, 24);
            buttonCancel.Text = "Cancel";
            // Only Cancel closes on its own; OK goes through Accept, which sets OK just when
            // SetResource succeeds.
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelFolder, buttonUp, listViewResources, textBoxName, comboBoxFilter, buttonOK, buttonCancel });
        }

        /// <summary>
        /// One filter entry in the form "description|pattern;pattern", the patterns naming the
        /// resource types by their extension; a value that is no resource type stands for all types.
        /// </summary>
        public static string GetFilterString(string name, params ResourceType[] resourceTypes)
        {
            ArrayList patterns = new ArrayList();
            foreach (ResourceType type in resourceTypes)
            {
                // Two types named A and B give "name|*.A;*.B"; an undefined value such as
                // (ResourceType)999 gives "*.*", which FilterTypes later reads as all types.
                patterns.Add(Enum.IsDefined(typeof(ResourceType), type) ? "*." + type.ToString() : "*.*");
            }
            return name + "|" + string.Join(";", (string[])patterns.ToArray(typeof(string)));
        }

        public SiteExplorer SiteExplorer
        {
            get { return siteExplorer; }
            set { siteExplorer = value; }
        }

        public string Filter
        {
            get { return filter; }
            set
            {
                filter = value ?? string.Empty;
                comboBoxFilter.Items.Clear();
                string[] parts = filter.Split('|');
                // Only complete pairs become entries: "Maps|*.A|All" yields the single item
                // "Maps".
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    comboBoxFilter.Items.Add(parts[i]);
                }
                // Reapplies the stored index, so a FilterIndex set before Filter takes effect once
                // the items exist.
                FilterIndex = filterIndex;
            }
        }

        public int FilterIndex
        {
            get { return filterIndex; }
            set
            {
                filterIndex = value;
                // An out-of-range index is still stored, but the combo is left unselected.
                if (value >= 0 && value < comboBoxFilter.Items.Count)
                {
                    comboBoxFilter.SelectedIndex = value;
                }
            }
        }

        public string InitialFolder
        {
            get { return initialFolder; }
            set { initialFolder = value; }
        }

        public bool SaveAs
        {
            get { return saveAs; }
            set
            {
                saveAs = value;
                Text = saveAs ? "Save As" : "Open";
            }
        }

        /// <summary>
        /// The chosen resource's full name without its type extension, such as "Library://Samples/Parcels".
        /// </summary>
        public string ResourceName
        {
            get { return resourceName; }
            set
            {
                resourceName = value;
                // The box shows only the base name; the full path stays in resourceName.
                textBoxName.Text = null == value ? string.Empty : ResourcePath.GetBaseName(value);
            }
        }

        public ResourceType ResourceType
        {
            get { return resourceType; }
            set { resourceType = value; }
        }

        public ResourceInfo[] OpenResources
        {
            get { return openResources; }
            set { openResources = value ?? new ResourceInfo[0]; }
        }

        private string CurrentFolder
        {
            get { return currentFolder ?? ResourcePath.LibraryRoot; }
        }

        /// <summary>
        /// The resource types that the selected filter admits; an empty list admits every type.
        /// </summary>
        private ArrayList FilterTypes()
        {
            ArrayList types = new ArrayList();
            string[] parts = filter.Split('|');
            // Entry i's patterns sit at part 2i+1, so index 1 reads part 3.
            int at = filterIndex * 2 + 1;
            if (at < parts.Length)
            {
                foreach (string pattern in parts[at].Split(';'))
                {
                    // "*.A" becomes "A"; "*.*" becomes empty and falls to the all-types branch.
                    string ext = pattern.Trim().TrimStart('*', '.');
                    if (ext.Length > 0 && Enum.IsDefined(typeof(ResourceType), ext))
                    {
                        types.Add(Enum.Parse(typeof(ResourceType), ext));
                    }
                    else
                    {
                        // One unknown pattern makes the whole entry admit every type, even if its
                        // other patterns named types.
                        return new ArrayList();
                    }
                }
            }
            return types;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string folder = initialFolder;
            // With no initial folder, the dialog opens where the current resource lives.
            if (string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(resourceName))
            {
                folder = ResourcePath.GetFolderPath(resourceName);
            }
            ShowFolder(string.IsNullOrEmpty(folder) ? ResourcePath.LibraryRoot : folder);
        }

        private void ShowFolder(string folder)
        {
            currentFolder = folder;
            labelFolder.Text = folder;
            listViewResources.Items.Clear();
            // Without a connection the label still names the folder, but the list stays empty.
            if (null == siteExplorer || null == siteExplorer.SiteConnection)
            {
                return;
            }
            try
            {
                FolderInfo folderInfo = siteExplorer.SiteConnection.NewFolderInfo(folder);
                foreach (FolderInfo child in folderInfo.GetFolders())
                {
                    // Folders get a trailing slash and a FolderInfo tag; the selection handler and
                    // Accept tell items apart by tag type.
                    ListViewItem item = new ListViewItem(child.Name + "/");
                    item.Tag = child;
                    listViewResources.Items.Add(item);
                }
                ArrayList types = FilterTypes();
                foreach (ResourceInfo resource in folderInfo.GetResources())
                {
                    // An empty type list from FilterTypes admits every resource.
                    if (types.Count == 0 || types.Contains(resource.ResourceType))
                    {
                        // The type extension is shown here, so a selected resource puts
                        // "name.Type" in the box, which SetResource later strips back into a type.
                        ListViewItem item = new ListViewItem(resource.Name + "." + resource.ResourceType.ToString());
                        item.Tag = resource;
                        listViewResources.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // siteExplorer is known to be non-null here; items listed before the error stay in
                // the list.
                siteExplorer.HandleError(this, ex);
            }
        }

        private void listViewResources_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a folder leaves the typed name untouched.
            if (listViewResources.SelectedItems.Count > 0 && listViewResources.SelectedItems[0].Tag is ResourceInfo)
            {
                textBoxName.Text = listViewResources.SelectedItems[0].Text;
            }
        }

        private void Accept()
        {
            // A selected folder with an empty name box means "enter this folder", not accept.
            if (listViewResources.SelectedItems.Count > 0 && listViewResources.SelectedItems[0].Tag is FolderInfo
                && textBoxName.Text.Trim().Length == 0)
            {
                ShowFolder((listViewResources.SelectedItems[0].Tag as FolderInfo).FullName);
                return;
            }
            if (SetResource(textBoxName.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Takes a typed name: a full name ("Library://...") or one inside the current folder, with
        /// or without its type extension; without one the type comes from the filter (when it admits
        /// one type) or stays the type set before. False when no name or no type is known.
        /// </summary>
        public bool SetResource(string name)
        {
            name = (name ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return false;
            }
            // "://" marks an already full name; anything else is taken relative to the current
            // folder.
            string fullName = name.IndexOf("://", StringComparison.Ordinal) >= 0 ? name : ResourcePath.Combine(CurrentFolder, name);
            ResourceType type = resourceType;
            // "Parcels.A", with A a type name, yields type A and a name ending in "Parcels"; an
            // unknown extension is kept as part of the name.
            string ext = ResourcePath.GetExtension(fullName).TrimStart('.');
            if (ext.Length > 0 && Enum.IsDefined(typeof(ResourceType), ext))
            {
                type = (ResourceType)Enum.Parse(typeof(ResourceType), ext);
                // The extra 1 also removes the dot before the extension.
                fullName = fullName.Substring(0, fullName.Length - ext.Length - 1);
            }
            else
            {
                ArrayList types = FilterTypes();
                // A filter admitting zero or several types leaves the earlier type in place.
                if (types.Count == 1)
                {
                    type = (ResourceType)types[0];
                }
            }
            // Folders and values outside the enum cannot be opened or saved as resources.
            if (type == ResourceType.ValueNotSet || type == ResourceType.Folder || !Enum.IsDefined(typeof(ResourceType), type))
            {
                return false;
            }
            // Both fields change only on success, so a refused name keeps the previous choice.
            resourceName = fullName;
            resourceType = type;
            return true;
        }
    }
}
