/*
 * Holds what a copy-design dialog is configured with: the connection, revision settings,
 * persistence key, caption, help context and a result callback. The constructor first creates the
 * extensibility options and then fills them with file defaults: a delegate that picks files, a
 * delegate that lays out columns, and a property extension under "FILE". The column layout depends
 * on the kind of view configuration and on whether the server supports revisions. The file picker
 * opens the entity-selection dialog at the last remembered folder if the server still finds it,
 * and remembers the chosen parent folder afterwards. The nested types hold the replaceable
 * delegates and context-menu commands.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
	public class CopyDesignSettings
	{
		internal const string CopyDesignSettingsPersistenceKey = "CopyDesignSettings";
		
		public CopyDesignSettings(Connection conn, CopyDesignRevisionSettings revisionSettings)
		{
			VaultConnection = conn;
			RevisionSettings = revisionSettings;

			// Must run before initializeFileConfiguration, which writes into OptionsExtensibility;
			// in the other order that call would throw a NullReferenceException.
			OptionsExtensibility = new CopyDesignExtensibilityOptions(this);

			// Default key; it is also the prefix of the selection dialog's key, giving
			// "CopyDesignSettings-SelectEntities".
			PersistenceKey = CopyDesignSettingsPersistenceKey; 
			initializeFileConfiguration();
		}

		public Action<CopyDesignResult> CopyEndAction { get; set; }

		public Connection VaultConnection { get; internal set; }

		public CopyDesignRevisionSettings RevisionSettings { get; internal set; }

		public string PersistenceKey { get; set; }

		public object HelpContext { get; set; }

		public string DialogCaption { get; set; }

		public CopyDesignExtensibilityOptions OptionsExtensibility { get; private set; }
		
        #region private

		/// <summary>
		/// Puts in the file defaults; callers can replace them afterwards because these delegates
		/// have public setters.
		/// </summary>
		private void initializeFileConfiguration()
		{
			OptionsExtensibility.SelectEntitiesToCopy = this.fileSelectEntitiesToCopy;
            OptionsExtensibility.InitializeView = this.fileInitializeView;
            // Indexer assignment, so this replaces any extension already stored under this class
            // id.
            OptionsExtensibility.AddPropertyExtension("FILE", new CopyDesignPropertyUtils.FileCopyDesignPropertyExtension());
		}
		
		/// <summary>
		/// Chooses the layout by the runtime type of config; a configuration of any other type gets
		/// no initial columns.
		/// </summary>
		public void fileInitializeView(DynamicColumnConfiguration config)
		{
            if (config is VaultTreeControl.Configuration)
            {
                this.InitTreeColumns(config);
            }
            else if (config is VaultBrowserControl.Configuration)
            {
                this.InitBrowserColumns(config);
            }
		}
		
        /// <summary>
        /// Tree column order is Name, DestinationPath, optional Revision and State, Action,
        /// optional ReferenceCount, optional CategoryGlyph, ActionStatus; with no revision support
        /// and no ReferenceCount definition that gives 4 columns, and with both it gives 8.
        /// </summary>
        private void InitTreeColumns(DynamicColumnConfiguration config)
        {
            config.AddInitialColumn("Name");
			config.AddInitialColumn("CopyDesign:DestinationPath");
            
			if (VaultConnection.ConfigurationManager.SupportsRevisions)
            {
				config.AddInitialColumn("Revision");
                config.AddInitialColumn("State");
            }

			config.AddInitialColumn("CopyDesign:Action");
			
			// Adds the column only when the configuration already defines the property, so a view
			// without it does not get an unknown column.
			if (config.PropertyDefinitions.ContainsKey("CopyDesign:ReferenceCount"))
			{
				config.AddInitialColumn("CopyDesign:ReferenceCount");
			}

            if (VaultConnection.ConfigurationManager.SupportsRevisions)
            {
                config.AddInitialColumn("CategoryGlyph");
            }

			config.AddInitialColumn("CopyDesign:ActionStatus");
        }
        
        /// <summary>
        /// The browser layout starts with ClientFileName and puts Action before Name and
        /// DestinationPath; it gives 5 columns without revision support and 8 with it.
        /// </summary>
        private void InitBrowserColumns(DynamicColumnConfiguration config)
		{
			config.AddInitialColumn("ClientFileName");
            
            if (VaultConnection.ConfigurationManager.SupportsRevisions)
            {
				config.AddInitialColumn("Revision");
                config.AddInitialColumn("State");
            }

			config.AddInitialColumn("CopyDesign:Action");
			config.AddInitialColumn("Name");
            config.AddInitialColumn("CopyDesign:DestinationPath");
            
			if (VaultConnection.ConfigurationManager.SupportsRevisions)
            {
                config.AddInitialColumn("CategoryGlyph");
            }
            
			config.AddInitialColumn("CopyDesign:ActionStatus");
		}

        /// <summary>
        /// Returns the remembered folder only when the connection and its web service manager exist
        /// and the server still resolves the folder's id; otherwise it returns null.
        /// </summary>
        private Folder ValidInitialBrowseLocation()
        {
            // Check to make sure we have a valid WS object. If not, we are probably not done initializing the application yet.
            if (VaultConnection == null || VaultConnection.WebServiceManager == null)
                return null;

            Folder lastOpenLocation = SharedState.GetLastOpenLocation(VaultConnection);
            if (lastOpenLocation == null)
                return null;

            // verify the folder hasn't been deleted.
            try
            {
                // The result is thrown away; only whether the call throws matters, and any
                // exception at all, not only a deleted folder, makes the method return null.
                VaultConnection.WebServiceManager.DocumentService.GetFoldersByIds(new long[] { lastOpenLocation.EntityIterationId });
            }
            catch (System.Exception)
            {
                // The last used location has since been deleted. So return a null location.
                return null;
            }
            return lastOpenLocation;
        }

		/// <summary>
		/// Shows a multi-select dialog that acts on files only and hides revisions, and returns
		/// whatever it selected.
		/// </summary>
		private IEnumerable<VDF.Vault.Currency.Entities.IEntity> fileSelectEntitiesToCopy()
		{
			var settings = new SelectEntitySettings();
			settings.ActionableEntityClassIds.Add("FILE");
			settings.ActionButtonEnablementRule = SelectEntitySettings.ActionButtonEnablementRules.MustExist;
			settings.ActionButtonNavigatesContainers = true;
			settings.ClearTextBoxOnNonActionableEntity = true;
			settings.DialogCaption = Resource.CopyDesignSelectFilesCaption;
			settings.MultipleSelect = true;
			settings.HelpContext = "ID_ADDOBJECT";
		    // Built from PersistenceKey each time this runs, so a key changed after construction
		    // changes this key too.
		    settings.PersistenceKey = $"{PersistenceKey}-SelectEntities";
			settings.ShowRevisions = false;
            settings.InitialBrowseLocation = ValidInitialBrowseLocation();

			SelectEntityResults results = Library.SelectEntity(VaultConnection, settings);

			// Only a Folder parent is remembered; any other parent, or no result, leaves the last
			// location as it was.
			if (results != null && results.ParentEntity != null)
			{
				Folder folder = results.ParentEntity as Folder;
				if (folder != null)
				{
                    SharedState.SetLastOpenLocation(VaultConnection, folder);
				}
			}

		    // Null when the dialog returns no results, so whoever calls SelectEntitiesToCopy must
		    // handle null.
		    return results?.SelectedEntities;
		}

		#endregion

        public class CopyDesignExtensibilityOptions
        {
			/// <summary>
			/// Commands returns this same list, so callers add commands to it directly.
			/// </summary>
			readonly List<CopyDesignContextCommand> m_commands = new List<CopyDesignContextCommand>();

            public CopyDesignExtensibilityOptions(CopyDesignSettings settings)
            {
                Settings = settings;
            }
			/// <summary>
			/// Case-insensitive keys, so "file" and "FILE" are the same entry.
			/// </summary>
			private Dictionary<string, ICopyDesignPropertyExtension> m_propExtensions = new Dictionary<string, ICopyDesignPropertyExtension>(StringComparer.InvariantCultureIgnoreCase);

			public List<CopyDesignContextCommand> Commands
			{
				get { return m_commands; }
			}

			public CopyDesignSettings Settings { get; private set; }

			public Func<IEnumerable<IEntity>> SelectEntitiesToCopy { get; set; }

			public Action<SelectEntitySettings> CustomizeDialog { get; set; }

			public Action<DynamicColumnConfiguration> InitializeView { get; set; }
			
			public Action ShowAboutDialog { get; set; }

			/// <summary>
			/// Taken from the registered extension keys; after construction this is just "FILE".
			/// </summary>
			internal IEnumerable<string> SupportedEntityClassIds
			{
				get { return PropertyExtensions.Keys; }
			}

			internal void AddPropertyExtension(string entityClassId, ICopyDesignPropertyExtension ext)
			{
				m_propExtensions[entityClassId] = ext;
			}

			// note: PropertyExtensions added internally.  do not think we want to expose this publically
			// it would have to much knowledge of internal information.  Maybe this will need to change in future
			internal Dictionary<string, ICopyDesignPropertyExtension> PropertyExtensions 
			{ 
				get
				{
					return m_propExtensions;
				}
			}	
        }

        /// <summary>
        /// Execute and CanExecute call the stored delegates directly, so a command built with a
        /// null delegate throws when that method is called.
        /// </summary>
        public class CopyDesignContextCommand
        {
			private readonly Func<FileIteration, bool> m_canExecute;
			private readonly Action<FileIteration> m_execute;

            public CopyDesignContextCommand(string text, Action<FileIteration> execute, Func<FileIteration, bool> canExecute)
            {
				Text = text;
				m_execute = execute;
				m_canExecute = canExecute;
            }
			
			public string Text { get; }

			public void Execute(FileIteration fileIteration)
			{
				m_execute(fileIteration);
			}

			public bool CanExecute(FileIteration fileIteration)
			{
				return m_canExecute(fileIteration);
			}
        }
    }
}
