using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.DataModel.Oracle;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;

namespace Autodesk.IndustryModelSetup.Wizard
{
  /// <summary>
  /// <para>Class for the datacontext for the wizard</para>  
  /// </summary>
  /// 
  /// <remarks> --- Wiki_Beta_Comment_Start ---
  /// <para>\startparamtable</para>
  /// <para>\paramrow{datacontext}{The datacontext, which is used in the Industry Data Model Setup</para>
  /// <para>\endparamtable</para>
  /// --- Wiki_Beta_Comment_End ---</remarks>
  ///  
  public class ServerAdministratorDataObject : WizardDataObject
  {
    /// <summary>
    /// <para>Default constructor</para>  
    /// </summary>
    public ServerAdministratorDataObject() : base(null)
    {
      // Both first-visit flags start true; the pages can read them to tell a first entry from a
      // return visit.
      FirstVisitConnectPage = true;
      FirstVisitSystemPage = true;
    }

    /// <summary>
    /// <para>Connect button, have been clicked</para>
    /// </summary>
    internal bool FromConnectPage { get; set; }

    /// <summary>
    /// <para>Gets the database information</para>
    /// </summary>
    [NotNull]
    internal IDatabaseInformation DatabaseInformation { get { return DataModelFactory.GetInstance(AdminConnectionIdentifier.DatabaseType).CreateDatabaseInformation(); } }

    /// <summary>
    /// <para>Gets and sets the reference to the defined navigation panel</para>
    /// </summary>
    internal ServerAdministratorNavigationPanel NavigationPanel { get; set; }

    #region ConnectInformation
    /// <summary>
    /// <para>Gets and sets the active connection to the administration user</para>
    /// </summary>
    [CanBeNull]
    internal Connection AdminConnection { get; set; }

        /// <summary>
        /// <para>Defines the _adminConnectionIdentifiers
        /// Gets the admin connection identifiers</para>
        /// </summary>
        private IList<ConnectionIdentifier> adminConnectionIdentifiers;
    /// <summary>
    /// <para>Gets the admin connection identifiers</para>
    /// </summary>
    [NotNull]
    public IList<ConnectionIdentifier> AdminConnectionIdentifiers
    {
      get
      {
        // Built once on first read and cached for the object's lifetime; the list is never rebuilt
        // or reset here.
        if (adminConnectionIdentifiers == null)
        {
          adminConnectionIdentifiers = ConnectionIdentifier.CreateEnterpriseConnectionIdentifiers();
        }

        return adminConnectionIdentifiers;
      }
    }

    /// <summary>
    /// <para>Defines the _adminConnectionIdentifier
    /// Gets and sets the connection identifier of the chosen administration user</para>
    /// </summary>
    private ConnectionIdentifier adminConnectionIdentifier;
        /// <summary>
        /// <para>Gets and sets the connection identifier of the chosen administration user</para>
        /// </summary>
        public ConnectionIdentifier AdminConnectionIdentifier
    {
      get
      {
        return adminConnectionIdentifier;
      }
      set
      {
        // A change event is raised only when the new value differs by !=; assigning the same
        // instance is silent.
        if(adminConnectionIdentifier != value)
        {
          adminConnectionIdentifier = value;

          OnPropertyChanged("AdminConnectionIdentifier");
        }
      }
    }

        /// <summary>
        /// <para>Defines the _firstVisitConnectPage
        /// Gets and sets if the connect page was visited</para>
        /// </summary>
        /// 
    public bool FirstVisitConnectPage { get; set; }

        /// <summary>
        /// <para>Defines the _spatialConnectionIdentifier
        /// Gets and sets the ConnectionIdentifier of the chosen spatial database</para>
        /// </summary>
        ///
        private ConnectionIdentifier.Oracle spatialConnectionIdentifier;
        /// <summary>
        /// <para>Gets and sets the ConnectionIdentifier of the chosen spatial database</para>
        /// </summary>
        /// 
        public ConnectionIdentifier.Oracle SpatialConnectionIdentifier
    {
      get
      {
        return spatialConnectionIdentifier;
      }
      set
      {
        if (spatialConnectionIdentifier != value)
        {
          spatialConnectionIdentifier = value;

          OnPropertyChanged("SpatialConnectionIdentifier");
        }
      }
    }

        /// <summary>
        /// <para>Defines the _spatialDatabaseInformation
        /// Gets and sets the information of the chosen spatial database</para>
        /// </summary>
        ///
        private ObservableCollection<InformationCollectionEntry> spatialDatabaseInformation;
        /// <summary>
        /// <para>Gets and sets the information of the chosen spatial database</para>
        /// </summary>
        /// 
        public ObservableCollection<InformationCollectionEntry> SpatialDatabaseInformation
    {
      get
      {
        // Loads only when both the spatial identifier and the admin connection are set; otherwise
        // null is returned, nothing is cached, and the next read tries again.
        if (spatialDatabaseInformation == null && SpatialConnectionIdentifier != null && AdminConnection != null)
        {
          // The cast throws InvalidCastException unless the admin identifier's database type
          // yields an OracleDatabaseInformation. The loaded value is stored in the field directly,
          // so no change event is raised here.
          return spatialDatabaseInformation = ((OracleDatabaseInformation) DatabaseInformation).GetMdsysUserInfo(AdminConnection, SpatialConnectionIdentifier);
        }

        return spatialDatabaseInformation;
      }
      set
      {
        if(spatialDatabaseInformation != value)
        {
          spatialDatabaseInformation = value;
    
          OnPropertyChanged("SpatialDatabaseInformation");
        }
      }
    }

        /// <summary>
        /// <para>Sets the spatial database information to null</para>
        /// </summary>
    internal void ResetSpatialUserInformation()
    {
      // Going through the setter raises SpatialDatabaseInformation changed, and the next read
      // reloads from the server.
      SpatialDatabaseInformation = null;
    }

        /// <summary>
        /// <para>Defines the _availableSystemUsers
        /// Gets and sets the available system users (Topobase users) of the selected topobase database</para>
        /// </summary>
        ///
        private ObservableCollection<ConnectionIdentifier> availableSystemUsers;
        /// <summary>
        /// <para>Gets and sets the available system users (Topobase users) of the selected topobase database</para>
        /// </summary>
        [CanBeNull]
        public ObservableCollection<ConnectionIdentifier> AvailableSystemUsers
    {
      get
      {
        if (availableSystemUsers == null)
        {
          // The list is cached after the first load. The setter raises no change event, so code
          // that replaces the list must notify itself.
          availableSystemUsers = DatabaseInformation.GetSystemUsers(AdminConnection);
        }

        return availableSystemUsers;
      }
      set
      {
        if(availableSystemUsers != value)
        {
          availableSystemUsers = value;
        }
      }
    }

        /// <summary>
        /// <para>Defines the _systemConnectionIdentifier
        /// Gets and sets the connection identifier of the chosen system user</para>
        /// </summary>
        ///
        private ConnectionIdentifier systemConnectionIdentifier;
        /// <summary>
        /// <para>Gets and sets the connection identifier of the chosen system user</para>
        /// </summary>
        [CanBeNull]
        public ConnectionIdentifier SystemConnectionIdentifier
    {
      get
      {
        if(systemConnectionIdentifier == null)
        {
          // Built on first read from the admin identifier, so AdminConnectionIdentifier must be
          // set before this getter is used. Once built, it is not null until
          // ResetSystemConnectionIdentifier clears it.
          systemConnectionIdentifier = ConnectionIdentifier.Create(AdminConnectionIdentifier.DatabaseType);

          // The authentication mode and server are copied from the admin identifier, so the system
          // user is addressed on the same server.
          systemConnectionIdentifier.AuthenticationMode = AdminConnectionIdentifier.AuthenticationMode;

          systemConnectionIdentifier.SetServerIdentificator(AdminConnectionIdentifier);
        }

        return systemConnectionIdentifier;
      }
      set
      {
        if (systemConnectionIdentifier != value)
        {
          systemConnectionIdentifier = value;

          OnPropertyChanged("SystemConnectionIdentifier");
        }
      }
    }

        /// <summary>
        /// <para>Defines the _systemDatabaseInformation
        /// Gets and sets the database information of the chosen restricted Database</para>
        /// </summary>
        ///
        private SystemUserInfo systemDatabaseInformation;
        /// <summary>
        /// <para>Gets and sets the database information of the chosen restricted Database</para>
        /// </summary>
        /// 
        [CanBeNull]
        public SystemUserInfo SystemDatabaseInformation
    {
      get
      {
        // Reading SystemConnectionIdentifier here builds a default identifier if none is chosen
        // yet.
        if (systemDatabaseInformation == null && SystemConnectionIdentifier != null)
        {
          // Stored without a change event; only the setter notifies.
          return systemDatabaseInformation = DatabaseInformation.GetSystemUserInfo(AdminConnection, SystemConnectionIdentifier);
        }

        return systemDatabaseInformation;
      }
      set
      {
        if (systemDatabaseInformation != value)
        {
          systemDatabaseInformation = value;

          OnPropertyChanged("SystemDatabaseInformation");
        }
      }
    }

        /// <summary>
        /// <para>Defines the _systemUserLocked
        /// Gets and sets if the system user was prevously locked</para>
        /// </summary>
    public bool SystemUserLocked { get; set; }

        /// <summary>
        /// <para>Resets the available system user</para>
        /// </summary>
    internal void ResetAvailableSystemUsers()
    {
      // The list is reloaded only over an open, undisposed admin connection; otherwise the current
      // list is left as it is.
      if (AdminConnection != null
          && !AdminConnection.IsDisposed
          && AdminConnection.IsOpen)
      {
        AvailableSystemUsers = DatabaseInformation.GetSystemUsers(AdminConnection);
        // This event is raised by hand because the AvailableSystemUsers setter does not notify.
        OnPropertyChanged("AvailableSystemUsers");
      }
    }

        /// <summary>
        /// <para>Resets the system user information</para>
        /// </summary>
    internal void ResetSystemUserInformation()
    {
      SystemDatabaseInformation = null;
    }

        /// <summary>
        /// <para>Resets the system connection identifier</para>
        /// </summary>
    internal void ResetSystemConnectionIdentifier()
    {
      // The fields are cleared directly, so no change events fire for the system identifier or its
      // information. The next reads rebuild them from the admin identifier.
      systemConnectionIdentifier = null;

      ResetAvailableSystemUsers();

      systemDatabaseInformation = null;

      // The main users and main identifier are looked up through the system identifier, so they
      // are cleared too; otherwise they would still belong to the previous system user.
      ResetAvailableMainUsers();

      ResetMainConnectionIdentifier();
    }
    #endregion

        /// <summary>
        /// <para>Defines the _firstVisitSystemPage
        /// Gets and sets if the system page was visited</para>
        /// </summary>
    public bool FirstVisitSystemPage { get; set; }

    #region SystemConnectInformation
    #region MainUser
        /// <summary>
        /// <para>Defines the _availableMainUsers
        /// Gets and sets the available restricted database users</para>
        /// </summary>
        private ObservableCollection<ConnectionIdentifier> availableMainUsers;
        /// <summary>
        /// <para>Gets and sets the available restricted database users</para>
        /// </summary>
        [CanBeNull]
        public ObservableCollection<ConnectionIdentifier> AvailableMainUsers
    {
      get
      {
        // Reading SystemConnectionIdentifier may create a default identifier, and the lookup then
        // runs against it.
        if (availableMainUsers == null && SystemConnectionIdentifier != null)
        {
          availableMainUsers = DatabaseInformation.GetRestrictedUsers(SystemConnectionIdentifier, AdminConnection);
        }

        return availableMainUsers;
      }
      set
      {
        if(availableMainUsers != value)
        {
          availableMainUsers = value;
        }
      }
    }

        /// <summary>
        /// <para>Defines the _mainConnectionIdentifier
        /// Gets and sets the connection identifier of the selected restricted database</para>
        /// </summary>
        ///
        private ConnectionIdentifier mainConnectionIdentifier;
        /// <summary>
        /// <para>Gets and sets the connection identifier of the selected restricted database</para>
        /// </summary>
        public ConnectionIdentifier MainConnectionIdentifier
    {
      get
      {
        if(mainConnectionIdentifier == null)
        {
          // Unlike the system identifier, only the database type and server are taken from the
          // admin identifier; the authentication mode is not copied.
          mainConnectionIdentifier = ConnectionIdentifier.Create(AdminConnectionIdentifier.DatabaseType);
          
          mainConnectionIdentifier.SetServerIdentificator(AdminConnectionIdentifier);
        }

        return mainConnectionIdentifier;
      }
      set
      {
        if (mainConnectionIdentifier != value)
        {
          mainConnectionIdentifier = value;

          OnPropertyChanged("MainConnectionIdentifier");
        }
      }
    }

        /// <summary>
        /// <para>Resets the available main users</para>
        /// </summary>
    public void ResetAvailableMainUsers()
    {
      // The field is cleared without a change event; the next read reloads the list for the
      // current system identifier.
      availableMainUsers = null;
    }

        /// <summary>
        /// <para>Resets the main connection identifier</para>
        /// </summary>
    internal void ResetMainConnectionIdentifier()
    {
      mainConnectionIdentifier = null;
    }
    #endregion
    #endregion

    #region SystemDocuments
        /// <summary>
        /// <para>Defines the _systemDocuments
        /// Gets and sets the documents that are available in the currently selected system user</para>
        /// </summary>
        ///
        private ObservableCollection<DocumentInfo> systemDocuments;
        /// <summary>
        /// <para>Gets and sets the documents that are available in the currently selected system user</para>
        /// </summary>
        public ObservableCollection<DocumentInfo> SystemDocuments
    {
      get
      {
        return systemDocuments;
      }
      set
      {
        // A change event is always raised here, even when the same collection is assigned again.
        systemDocuments = value;

        OnPropertyChanged("SystemDocuments");
      }
    }

        /// <summary>
        /// <para>Resets the system documents</para>
        /// </summary>
    internal void ResetSystemDocuments()
    {
      if(systemDocuments != null)
      {
        foreach (DocumentInfo systemDocument in systemDocuments)
        {
          // The comparison is by exact type, so only entries whose runtime type is ModuleInfo are
          // skipped; subclasses of ModuleInfo still have their connections disposed.
          if (!systemDocument.GetType().Equals(typeof(ModuleInfo)))
          {
            // TbConnection is checked before TBSysConnection is read through it.
            if (systemDocument.TbConnection != null && !systemDocument.TbConnection.IsDisposed)
            {
              // The system connection is disposed before the document connection that exposes it.
              if (!systemDocument.TbConnection.TBSysConnection.IsDisposed)
              {
                systemDocument.TbConnection.TBSysConnection.Dispose();
              }

              systemDocument.TbConnection.Dispose();
            }
          }
        }

        // The field is cleared directly, so no SystemDocuments change event is raised. The field
        // is cleared only when a list existed.
        systemDocuments = null;
      }
    }
    #endregion

    #region Create
        /// <summary>
        /// <para>Defines the _topobaseUserName
        /// Gets and sets the name of the new owner of the topobase database</para>
        /// </summary>
    public string TopobaseUserName { get; set; }

        /// <summary>
        /// <para>Gets and sets the password of the new owner of the topobase database</para>
        /// </summary>
    internal string TopobaseUserPassword { get; set; }
    #endregion
  }
}
