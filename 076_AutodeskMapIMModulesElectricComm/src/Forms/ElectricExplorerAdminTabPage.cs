/*
 * Lets a user create, rename and delete feature container profiles, pick which containers each
 * profile allows, and, in enterprise mode, which user groups each profile is assigned to. Profiles
 * and containers come from Document.Connection.FeatureContainerBase, and each list item keeps its
 * profile or container in Tag. Checkbox changes are written straight into the profile's
 * restriction sets, where a checked box means the ID is not restricted. The shared initList flag
 * is set while lists are filled so the ItemChecked handlers ignore check changes made by code.
 * ActivateFirstTime has to run after Document is set, before anything that reads
 * Document.Connection.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

#endregion // Using Directives

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    using TabPage = System.Windows.Forms.TabPage;
    using Document = Autodesk.Map.IM.Forms.Document;
    using Exception = System.Exception;
  internal partial class ElectricExplorerAdminTabPage : TabPage, IElectricExplorerAdminTabPage
  {
    #region Fields (5) 

    /// <summary>
    /// Set to true at the start of each refresh and reset in its finally block; both ItemChecked
    /// handlers return early while it is true, so setting item.Checked during a refresh does not
    /// add or remove restrictions.
    /// </summary>
    private bool initList;

    #endregion Fields 

    #region Constructors (1) 

    public ElectricExplorerAdminTabPage()
    {
      InitializeComponent();
      // Container items pick their icon by index from this shared image list, so it must be
      // assigned before RefreshContainers adds items.
      lstAvailableContainers.SmallImageList = ImageListProvider.Imagelist;
      btnNew.Image = IconAsImage.NewRecord;
      btnDelete.Image = IconAsImage.Delete;
    }

    #endregion Constructors 

    #region Properties (3) 

    /// <summary>
    /// Null when nothing is selected in the combo box or the selected item is not a UserGroup.
    /// </summary>
    public UserGroup SelectedUserGroup
    {
      get { return cmbUserGroup.SelectedItem as UserGroup; }
    }

    /// <summary>
    /// MultiSelect is off, so the first selected item is the only one; returns null if nothing is
    /// selected or its Tag is not a profile.
    /// </summary>
    public FeatureContainerProfile SelectedProfile
    {
      get
      {
        if( lstAvailableProfiles.SelectedItems.Count == 0 )
          return null;

        ListViewItem item = lstAvailableProfiles.SelectedItems[0];
        return item.Tag as FeatureContainerProfile;
      }
    }

    public Document Document { get; set; }

    #endregion Properties 

    #region Methods (20) 

    /// <summary>
    /// Clears and refills the container list for the selected profile. The early return on a null
    /// profile still runs the finally block, leaving the list empty and initList reset.
    /// </summary>
    private void RefreshContainers()
    {
      try
      {
        initList = true;
        lstAvailableContainers.BeginUpdate();
        lstAvailableContainers.Items.Clear();
        if( SelectedProfile == null ) return;

        var containerBase = Document.Connection.FeatureContainerBase;
        var profile = SelectedProfile;  

        foreach( FeatureContainer container in containerBase.Containers )
        {
        	// Only containers whose TargetKey is exactly "ElectricExplorer" are listed; the
        	// comparison is ordinal and case-sensitive.
        	if( !string.Equals(container.TargetKey, "ElectricExplorer") )
            continue;

          // A container is checked when its ID is absent from the profile's ContainerRestrictions,
          // so the restriction set holds the containers the profile excludes.
          bool isChecked = !profile.ContainerRestrictions.ContainsRestriction( container.ID.Value );
          ListViewItem item = new ListViewItem( container.Caption, ImageListProvider.GetImageIndex( ContainerNameToImageName( container.Name ) ) );
          item.Checked = isChecked;
          item.Tag = container;
          lstAvailableContainers.Items.Add( item );
        }
      }
      finally
      {
        initList = false;
        lstAvailableContainers.EndUpdate();
      }
    }

    /// <summary>
    /// Matches the container Name exactly, case included; any name without a case returns
    /// string.Empty.
    /// </summary>
    private string ContainerNameToImageName( string containerName )
    {
      var imageName = string.Empty;
      switch( containerName )
      {
        case "Conductor":
          imageName = "Conductor_ribbon";
          break;
        case "Devices":
          imageName = "Microwave_tower_ribbon";
          break;
        case "Duct":
          imageName = "Conduit_segment_ribbon";
          break;
        case "Fiber":
          imageName = "Fiber_segment_ribbon";
          break;
        case "Circuit":
          imageName = "Cable_Plant_ribbon";
          break;
        case "Segment":
          imageName = "Utility_Network_ribbon";
          break;
        case "Structural":
          imageName = "Facility_ribbon";
          break;
        case "Tower":
          imageName = "Tower_ribbon";
          break;
        case "Pole":
          imageName = "Pole_ribbon";
          break;
      }

      return imageName;
    }

    /// <summary>
    /// Reapplies check marks to the existing items instead of rebuilding them, so item order and
    /// selection stay as they are.
    /// </summary>
    private void RefreshContainersCheckState()
    {
      try
      {
        initList = true;
        lstAvailableContainers.BeginUpdate();

        if( SelectedProfile == null )
        {
          lstAvailableContainers.Items.Clear();
          return;
        }

        if( lstAvailableContainers.Items.Count == 0 )
        {
          // An empty list means nothing has been built yet, so a full rebuild runs instead;
          // RefreshContainers nests its own BeginUpdate and EndUpdate.
          RefreshContainers();
          return;
        }

        var profile = SelectedProfile;
        FeatureContainer container;
        foreach( ListViewItem item in lstAvailableContainers.Items )
        {
          container = item.Tag as FeatureContainer;
          if( container != null )
          {
            item.Checked = !profile.ContainerRestrictions.ContainsRestriction( container.ID.Value );
          }
        }
      }
      finally
      {
        initList = false;
        lstAvailableContainers.EndUpdate();
      }
    }

    /// <summary>
    /// Rebuilds both profile lists from containerBase.Profiles in one pass, so each profile appears
    /// once in each list and both items share the same profile object as Tag. With no user group
    /// selected the assigned list stays empty.
    /// </summary>
    private void RefreshProfiles()
    {
      try
      {
        initList = true;
        lstAvailableProfiles.BeginUpdate();
        lstAvailableProfiles.Items.Clear();
        lstAssignedProfiles.BeginUpdate();
        lstAssignedProfiles.Items.Clear();

        var containerBase = Document.Connection.FeatureContainerBase;
        ListViewItem item;
        foreach( FeatureContainerProfile profile in containerBase.Profiles )
        {
          item = new ListViewItem( profile.Name );
          item.Tag = profile;
          lstAvailableProfiles.Items.Add( item );

          if( SelectedUserGroup == null )
            continue;

          item = new ListViewItem( profile.Name );
          // Checked means the selected group's ID is absent from the profile's
          // ProfileRestrictions.
          item.Checked = !profile.ProfileRestrictions.ContainsRestriction( SelectedUserGroup.ID );
          item.Tag = profile;
          lstAssignedProfiles.Items.Add( item );
        }
      }
      finally
      {
        initList = false;
        lstAvailableProfiles.EndUpdate();
        lstAssignedProfiles.EndUpdate();
      }
    }

    /// <summary>
    /// Only touches the assigned-profiles list; clearing it when no group is selected matches what
    /// RefreshProfiles does in that case.
    /// </summary>
    private void RefreshProfilesCheckState()
    {
      try
      {
        initList = true;
        lstAssignedProfiles.BeginUpdate();

        if( SelectedUserGroup == null )
        {
          lstAssignedProfiles.Items.Clear();
          return;
        }

        if( lstAssignedProfiles.Items.Count == 0 )
        {
          // An empty list means it has not been built for a group yet; RefreshProfiles rebuilds
          // both lists and the loop below then sets the check marks again.
          RefreshProfiles();
        }

        FeatureContainerProfile profile;
        foreach( ListViewItem item in lstAssignedProfiles.Items )
        {
          profile = item.Tag as FeatureContainerProfile;
          if( profile != null )
          {
            item.Checked = !profile.ProfileRestrictions.ContainsRestriction( SelectedUserGroup.ID );
          }
        }
      }
      finally
      {
        initList = false;
        lstAssignedProfiles.EndUpdate();
      }
    }

    /// <summary>
    /// Must run after Document is set, since every step reads Document.Connection. The user group
    /// list is bound before the profiles are built because RefreshProfiles leaves the assigned list
    /// empty while no group is selected.
    /// </summary>
    public void ActivateFirstTime()
    {
      // The group assignment box is shown only in enterprise mode; the combo box is still bound
      // either way.
      grpAssignProfileToUserGroup.Visible = Document.Connection.EnterpriseMode;

      cmbUserGroup.DataSource = Document.Connection.TBSysConnection.UserGroups;
      if( Document.Connection.TBSysConnection.UserGroups != null )
      {
        // When the collection changes, the data source is cleared and set back to the same
        // collection so the combo box reads the items again.
        Document.Connection.TBSysConnection.UserGroups.CollectionChanged += ( sender, e ) =>
          {
            cmbUserGroup.DataSource = null;
            cmbUserGroup.DataSource = sender;
          };
      }

      // Combo items show the user group's Name property.
      cmbUserGroup.DisplayMember = "Name";

      RefreshProfiles();
      RefreshContainers();
    }

    private void cmbUserGroup_SelectedIndexChanged( object sender, EventArgs e )
    {
      try
      {
        // Clearing the selection leaves the assigned list as it is.
        if( cmbUserGroup.SelectedItem != null )
          RefreshProfilesCheckState();
      }
      catch ( Exception ex )
      {
        // If HandleException reports the error as handled the handler returns; if not, the bare
        // throw rethrows with the original stack trace. Every handler below follows this pattern.
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void btnNew_Click( object sender, EventArgs e )
    {
      try
      {
        var containerBase = Document.Connection.FeatureContainerBase;

        var profileName = Resources.DefaultNewProfileName;
        var postFix = string.Empty;
        var i = 1;

        // Appends " 1", " 2" and so on until the name is unused: with default name N, where N and
        // "N 1" already exist, the loop tries N, then "N 1", then picks "N 2".
        while( containerBase.Profiles.Contains( profileName + postFix ) )
        {
          postFix = string.Concat(" " , i++);
        }

        profileName += postFix;
        Autodesk.Map.IM.Data.Doc.FeatureContainers.FeatureContainerProfile profile = new FeatureContainerProfile { Name = profileName };

        containerBase.Profiles.Add( profile );

        // After the rebuild, the new item is found by reference because its Tag holds the same
        // profile object. It is then selected and put into label edit so the user can rename it at
        // once; the list gets focus first so the edit box can open.
        RefreshProfiles();

        lstAvailableProfiles.SelectedItems.Clear();
        lstAvailableProfiles.Focus();
        foreach( ListViewItem item in lstAvailableProfiles.Items )
        {
          if( item.Tag == profile )
          {
            item.Selected = true;
            item.BeginEdit();
            break;
          }
        }
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void btnDelete_Click( object sender, EventArgs e )
    {
      try
      {
        if( SelectedProfile == null )
          return;

        DialogResult dialogResult = MessageBox.Show( this, string.Format( Resources.msg_DeleteProfile, SelectedProfile.Name ), Resources.dlgTitle_Delete,
                                                     MessageBoxButtons.YesNo, MessageBoxIcon.Warning );
        if( dialogResult == DialogResult.Yes )
        {
          // Taken before removal so the selection can move to the item above. Deleting the item at
          // index 3 selects index 2 after the refresh, and Math.Max turns the -1 from deleting
          // index 0 into 0.
          int selectedIndex = lstAvailableProfiles.SelectedIndices[0] - 1;

          Document.Connection.FeatureContainerBase.Profiles.Remove( SelectedProfile );

          RefreshProfiles();

          if( lstAvailableProfiles.Items.Count > 0 )
            lstAvailableProfiles.SelectedIndices.Add( Math.Max( selectedIndex, 0 ) );
        }
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void lstAvailableProfiles_SelectedIndexChanged( object sender, EventArgs e )
    {
      try
      {
        // Returns when the list has items but none is selected, which keeps the container checks
        // unchanged while nothing is selected. With an empty list the refresh still runs and
        // clears the container list.
        if( lstAvailableProfiles.Items.Count > 0 && lstAvailableProfiles.SelectedIndices.Count == 0 )
          return;

        RefreshContainersCheckState();
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void lst_Resize( object sender, EventArgs e )
    {
      ListView lv = sender as ListView;

      if( lv == null )
        return;

      // Sizes the single column to just under the client width so each row spans the list.
      lv.Columns[ 0 ].Width = lv.ClientRectangle.Width - 2;
    }

    private void lstAvailableProfiles_AfterLabelEdit( object sender, LabelEditEventArgs e )
    {
      // A null label (edit cancelled or text unchanged) or an empty label leaves the profile name
      // as it is.
      if( string.IsNullOrEmpty( e.Label ) )
        return;

      var item = lstAvailableProfiles.Items[e.Item];
      Autodesk.Map.IM.Data.Doc.FeatureContainers.FeatureContainerProfile profile = item.Tag as FeatureContainerProfile;
      string oldProfileName = profile.Name;

      try
      {
        if( profile != null )
        {
          // The new name is saved with Update; if that throws, the catch block cancels the edit
          // and restores the old name.
          profile.Name = e.Label;
          profile.Update();
          // update assigned list
          foreach( ListViewItem assigned in lstAssignedProfiles.Items )
          {
            // Items in the assigned list share the same profile object, so they are matched by
            // reference and renamed to keep both lists in step.
            if( assigned.Tag == profile )
              assigned.Text = profile.Name;
          }
        }
      }
      catch ( Exception ex )
      {
        e.CancelEdit = true;
        profile.Name = oldProfileName;
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void lstAssignedProfiles_ItemChecked( object sender, ItemCheckedEventArgs e )
    {
      try
      {
        if( initList )
          return;

        FeatureContainerProfile profile = e.Item.Tag as FeatureContainerProfile;
        if( profile != null )
        {
          // A checked box removes the group's restriction and an unchecked box adds one. Checking
          // for an existing restriction first means an ID is never added twice or removed when it
          // is absent.
          bool hasUserGroupRestriction = profile.ProfileRestrictions.ContainsRestriction( SelectedUserGroup.ID );
          if( e.Item.Checked && hasUserGroupRestriction )
            profile.ProfileRestrictions.RemoveRestriction( SelectedUserGroup.ID );
          else if( !e.Item.Checked && !hasUserGroupRestriction )
            profile.ProfileRestrictions.AddRestriction( SelectedUserGroup.ID );
        }
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    /// <summary>
    /// Writes container checks into the selected profile's ContainerRestrictions: checked removes
    /// the container ID and unchecked adds it. Nothing is stored when no profile is selected.
    /// </summary>
    private void lstAvailableContainers_ItemChecked( object sender, ItemCheckedEventArgs e )
    {
      try
      {
        if( initList )
          return;

        if( SelectedProfile == null )
          return;

        FeatureContainerProfile profile = SelectedProfile;

        FeatureContainer container = e.Item.Tag as FeatureContainer;
        if( container != null )
        {
          // Looks for an existing restriction first so an ID is not added twice or removed when it
          // is absent.
          bool containsRestriction = profile.ContainerRestrictions.ContainsRestriction( container.ID.Value );
          if( e.Item.Checked && containsRestriction )
            profile.ContainerRestrictions.RemoveRestriction( container.ID.Value );
          else if( !e.Item.Checked && !containsRestriction )
            profile.ContainerRestrictions.AddRestriction( container.ID.Value );
        }
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    private void lstAvailableProfiles_KeyUp( object sender, KeyEventArgs e )
    {
      try
      {
        // Insert and Delete go through the buttons' PerformClick, so the same handlers and error
        // handling run as for a mouse click. F2 renames only when an item is selected.
        if( e.KeyCode == Keys.Insert )
          btnNew.PerformClick();
        else if( e.KeyCode == Keys.Delete )
          btnDelete.PerformClick();
        else if( e.KeyCode == Keys.F2 && lstAvailableProfiles.SelectedItems.Count > 0 )
        {
          lstAvailableProfiles.SelectedItems[0].BeginEdit();
        }
      }
      catch ( Exception ex )
      {
        if( ex.HandleException( Document, Resources.ModuleName ) )
          return;
        throw ;
      }
    }

    #endregion Methods 
  }
}
