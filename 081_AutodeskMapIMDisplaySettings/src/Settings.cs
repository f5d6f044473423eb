using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Extensions;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Display.Settings.Properties;

namespace Autodesk.Map.IM.Display.Settings
{
  /// <summary>
  /// Per-user settings service. All values live in the user configuration under the "DisplayModel"
  /// theme, and most keys carry a slot number and the workspace ID, so each workspace keeps its own
  /// lists.
  /// </summary>
  class Settings : ISettings, IService, IDisposable, ISettingsEventFirer
  {
    #region private fields

    private readonly Forms.Application application;
    private const string DisplayModelThema = "DisplayModel";
    private const string DisplayModelKey = "DM";
    private const string DisplayModelNameKey = "DMName";
    private const string DisplayModelMapDefinitionMap_DisplayModelIDKEY = "DMMDMAPDisplayModelID";
    private const string DisplayModelMapDefinitionMap_DisplayModelKEY = "DMMDMAPDisplayModel";
    private const string DisplayModelMapDefinitionMap_DisplayModelMapIDKEY = "DMMDMAPDMMapID";
    private const string DisplayModelMapDefinitionMap_DisplayModelMapKEY = "DMMDMAPDMMap";
    private const string DisplayModelMapDefinitionMap_MapDefinitionKEY = "DMMDMAPMapDefinition";
    private const string RepositoryPathKey = "RepositoryPath";
    private const string LastOpenedRepositoryPathKey = "LastOpenedRepositoryPath";
    private const string UseAnnotationForLabelFeatureKey = "ANNOTATIONFORLABELFC";
    private const string PathLabelTemplateKey = "PATHLABELTEMPLATE";
    private const string PathPointTemplateKey = "PATHPOINTTEMPLATE";
    private const string PathLineTemplateKey = "PATHLINETEMPLATE";
    private const string PathPolygonTemplateKey = "PATHPOLYGONTEMPLATE";
    private const string PathCollectionTemplateKey = "PATHCOLLECTIONTEMPLATE";
    private const string CreateNewDocumentsKey = "CreateNewDocuments";
    private const string TimingKey = "Timing";
    private const string ForceHighlightKey = "ForceHighlight";
    private const string DrawingOptionsKey = "DrawingOptions";
    private const string AlwaysReferenceLayersKey = "AlwaysReferenceLayers";

    /// <summary>
    /// Capacity of both persisted lists. Slots are numbered 1 to 20, so at most 20 display models
    /// and 20 display-model-map assignments are kept per workspace.
    /// </summary>
    private const int NumberOfLastUsed = 20;
    
    /// <summary>
    /// Insertion order is treated as recency order here (most recent first). The push and write
    /// code depends on enumerating in the order entries were added.
    /// </summary>
    private IDictionary<string, string> lastUsedDisplayModelDictionary = new Dictionary<string, string>(NumberOfLastUsed);
    /// <summary>
    /// Name of the workspace the cached mappings were read for. A different current workspace
    /// forces a re-read in the getter.
    /// </summary>
    private string workspaceForWhichWeCachedMappings;

    private IDictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>
      displayModelMapDefinitonMapping =
      new Dictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>(NumberOfLastUsed);
    private string lastOpenedRepository;

    private static readonly ILog logger = LogManager.GetLogger(typeof(Settings));
    
    #endregion

    #region constructor

    public Settings([JetBrains.Annotations.NotNull] Forms.Application application)
    {
      if (application == null)
      {
        throw new ArgumentNullException("application");
      }

      this.application = application;
    }

    #endregion

    #region public properties

    /// <summary>
    /// Re-reads the settings on every access, so the list always reflects the stored state, most
    /// recent first.
    /// </summary>
    public IList<string> LastUsedDisplayModels
    {
      get
      {
        ReadLastUsedDisplayModels();

        IList<string> displayModels = new List<string>(lastUsedDisplayModelDictionary.Count);
        foreach (System.Collections.Generic.KeyValuePair<string,string> kvp in lastUsedDisplayModelDictionary)
        {
          displayModels.Add(kvp.Key);
        }

        return displayModels;
      }
    }

    /// <summary>
    /// Returns the live cached dictionary after a fresh read. The next read replaces it, so callers
    /// should not hold on to it.
    /// </summary>
    public IDictionary<string, string> LastUsedDisplayModelDictionary
    {
      get
      {
        ReadLastUsedDisplayModels();
        return lastUsedDisplayModelDictionary;
      }
    }

    /// <summary>
    /// Read/Write the mapping between Display Model and Display Model Map (Map Definition).
    /// Use null or empty string as value for a map definition if you want to remove the last used mapping.
    /// </summary>
    /// <value>
    /// { &lt; Display Model ID, &lt; Display Model rel path, &lt; Display Model Map ID, &lt; Display Model Map rel path, Map Definition &gt;&gt;&gt; } 
    /// </value>
    public IDictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>
      DisplayModelMappingToMapDefinition
    {
      get
      {
        // Also verify that the workspace name is the same as the workspace for which this data was cached.
        if (displayModelMapDefinitonMapping == null 
          || workspaceForWhichWeCachedMappings != Workspace.Name 
          || (displayModelMapDefinitonMapping != null 
            && displayModelMapDefinitonMapping.Count == 0)) // if NumberOfLastUsed goes from 0 to >0 while IM is closed. eg when convert to SWC
        { 
          // The cache is rebuilt when it is missing, when it belongs to another workspace, or when
          // it is empty. Empty counts as stale, so an empty result re-reads all 20 slots on every
          // access.
          IDictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>
            mapping =
            new Dictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>();

          // Even if the mapping is still empty, a Map Definition might be available (overwritten) in the user configuration
          for (int i = 1; i <= NumberOfLastUsed; i++)
          {
            string newDMname = Application.Settings.ReadString(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelIDKEY + i + "_" + Workspace.ID, Dependency.CurrentUser);
            string newDMFilename =
              Application.Settings.ReadString(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelKEY + i + "_" + Workspace.ID, Dependency.CurrentUser);
            string newDMmapname =
              Application.Settings.ReadString(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapIDKEY + i + "_" + Workspace.ID, Dependency.CurrentUser);
            string newDMMapFilename =
              Application.Settings.ReadString(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapKEY + i + "_" + Workspace.ID, Dependency.CurrentUser);
            string newMapDefinition =
              Application.Settings.ReadString(DisplayModelThema, DisplayModelMapDefinitionMap_MapDefinitionKEY + i + "_" + Workspace.ID, Dependency.CurrentUser);

            // A slot counts only if both the display model ID and the map ID are set. Slots
            // blanked by the setter are skipped this way.
            if (!string.IsNullOrEmpty(newDMname) && !string.IsNullOrEmpty(newDMmapname))
            {
              // Several slots may share one display model. They merge into its submapping, and the
              // file path from the first slot seen for that model is kept.
              if (mapping.ContainsKey(newDMname))
              {
                IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>> submapping = mapping[newDMname].Value;
                submapping[newDMmapname] = new System.Collections.Generic.KeyValuePair<string, string>(newDMMapFilename, newMapDefinition);
              }
              else
              {
                mapping[newDMname] = new System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>(
                  newDMFilename,
                  new Dictionary<string, System.Collections.Generic.KeyValuePair<string, string>>
                    {
                      {newDMmapname, new System.Collections.Generic.KeyValuePair<string, string>(newDMMapFilename, newMapDefinition)}
                    });
              }
            }
          }

          displayModelMapDefinitonMapping = mapping;
          // Also verify that the workspace name is the same as the workspace for which this data was cached.
          workspaceForWhichWeCachedMappings = Workspace.Name;
        }
        return displayModelMapDefinitonMapping;
      }

      set
      {
        // Counts every (display model, map) pair in the incoming value. This is the number of
        // slots that may currently hold data.
        int oldNumberOfLastUsed = 0;

        // Ensure that we are not working on the original mapping within the underlying 
        // settings machinery. Create a deep copy of the mapping, so that further changes
        // to the mapping within the consuming module are not saved in the settings.
        IDictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>
          secureMapping = new Dictionary<string, System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>>();
       
        // A null value throws here before anything is written.
        foreach (string dmKey in value.Keys)
        {
          IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>> submapping = new Dictionary<string, System.Collections.Generic.KeyValuePair<string, string>>();
          IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>> originalSubMapping = value[dmKey].Value;
          
          foreach (string dmmKey in originalSubMapping.Keys)
          {
            submapping[dmmKey] = new System.Collections.Generic.KeyValuePair<string, string>(
              originalSubMapping[dmmKey].Key,
              originalSubMapping[dmmKey].Value);
            oldNumberOfLastUsed++;
          }

          secureMapping[dmKey] = new System.Collections.Generic.KeyValuePair<string, IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>>(
            value[dmKey].Key,
            submapping);
        }

        // Only save the last NumberOfLastUsed entries
        displayModelMapDefinitonMapping = secureMapping;

        int newNumberOfLastUsed = 0;

        foreach (string DM in displayModelMapDefinitonMapping.Keys)
        {
          IDictionary<string, System.Collections.Generic.KeyValuePair<string, string>>
            submapping = displayModelMapDefinitonMapping[DM].Value;

          foreach (string DMMap in submapping.Keys)
          {
            // Slots are numbered 1 to 20 in enumeration order. Once the 21st pair is reached the
            // method returns, so the blanking loop below does not run. Any overflow means all 20
            // slots were just rewritten anyway.
            if (++newNumberOfLastUsed > NumberOfLastUsed)
            {
              // Only save the new n DMM to MapDefinition mappings, but delete all old ones
              return;
            }

            // Each pair takes five keys sharing one slot number. The reader pairs them up by that
            // number, so all five must always be written together.
            Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelIDKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, DM);
            Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, displayModelMapDefinitonMapping[DM].Key);
            Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapIDKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, DMMap);
            Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, submapping[DMMap].Key);
            Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_MapDefinitionKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, submapping[DMMap].Value);

          }
        }

        // Remove old entries if the mapping became smaller
        if (newNumberOfLastUsed <= oldNumberOfLastUsed)
        {
          //Fill not overwritten mappings with empty strings                                            
          newNumberOfLastUsed = oldNumberOfLastUsed + 1;
        }

        // Blanks the slots after the written ones. Example: with 5 old pairs and 3 new ones, slots
        // 6 to 20 are blanked. Slots 4 and 5 are left as written before, because the counter is
        // moved past the old count. Clearing the ID and map ID is enough for the reader to skip a
        // slot.
        while (newNumberOfLastUsed <= NumberOfLastUsed)
        {

          // The display model ID key is not cleared here. The blank map ID alone makes the reader
          // ignore the slot.
          Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, string.Empty);
          Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapIDKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, string.Empty);
          Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_DisplayModelMapKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, string.Empty);
          Application.Settings.Write(DisplayModelThema, DisplayModelMapDefinitionMap_MapDefinitionKEY + newNumberOfLastUsed + "_" + Workspace.ID, Dependency.CurrentUser, string.Empty);

          newNumberOfLastUsed++;
        }
      }
    }

    public void PushLastUsedDisplayModel(string displayModel)
    {
      PushLastUsedDisplayModel(displayModel, "");
    }

    /// <summary>
    /// Moves or inserts the model at the front of the recency list, persists it, and raises
    /// LastUsedDisplayModelsChanged. A null display name throws on the Length check.
    /// </summary>
    public void PushLastUsedDisplayModel(string displayModel, string displayModelName)
    {
      ReadLastUsedDisplayModels();

      // An empty display name falls back to the model key itself. The reader applies the same
      // rule.
      if (displayModelName.Length == 0)
      {
        displayModelName = displayModel;
      }

      if (lastUsedDisplayModelDictionary.ContainsKey(displayModel))
      {
        lastUsedDisplayModelDictionary.Remove(displayModel);
      }

      // A new dictionary is built so the pushed model is enumerated first. The remaining entries
      // keep their previous order behind it.
      IDictionary<string, string> newDictionary = new Dictionary<string, string>(lastUsedDisplayModelDictionary.Count + 1);
      newDictionary.Add(displayModel, displayModelName);
      
      foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in lastUsedDisplayModelDictionary)
      {
        newDictionary.Add(kvp.Key, kvp.Value);
      }

      lastUsedDisplayModelDictionary = newDictionary;
      WriteLastUsedDisplayModels();
      FireLastUsedDisplayModelsChanged();
    }

    /// <summary>
    /// Persists and raises the change event even when the model was not in the list.
    /// </summary>
    public void RemoveFromUsedDisplayModels(string displayModel)
    {
      ReadLastUsedDisplayModels();

      if (lastUsedDisplayModelDictionary.ContainsKey(displayModel))
      {
        lastUsedDisplayModelDictionary.Remove(displayModel);
      }

      WriteLastUsedDisplayModels();
      FireLastUsedDisplayModelsChanged();
    }

    /// <summary>
    /// Writes entries into slots 1 to 20 in dictionary order. Anything past 20 is dropped.
    /// </summary>
    private void WriteLastUsedDisplayModels()
    {
      int i = 0;
      foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in lastUsedDisplayModelDictionary)
      {
        if (++i > NumberOfLastUsed)
        {
          break;
        }

        Application.Settings.Write(DisplayModelThema, DisplayModelKey + i+"_"+ Workspace.ID, Dependency.CurrentUser, kvp.Key);
        Application.Settings.Write(DisplayModelThema, DisplayModelNameKey + i + "_" + Workspace.ID, Dependency.CurrentUser, kvp.Value);
      }

      // After the loop, i is the last slot written, or 21 on overflow. When i is not past the
      // count, the next blank slot is count+1. Example: with 3 entries, slots 4 to 20 are cleared,
      // so older entries do not resurface.
      if (i <= lastUsedDisplayModelDictionary.Count) //Too many settings in last used Writes
      {
        //Fill not overwritten last used with empty strings                                                      
        i = lastUsedDisplayModelDictionary.Count + 1;
      }

      while (i <= NumberOfLastUsed)
      {
        Application.Settings.Write(DisplayModelThema, DisplayModelKey + i + "_" + Workspace.ID, Dependency.CurrentUser, "");
        Application.Settings.Write(DisplayModelThema, DisplayModelNameKey + i + "_" + Workspace.ID, Dependency.CurrentUser, "");
        i++;
      }
    }

    /// <summary>
    /// The most recently used model, or null when none is stored.
    /// </summary>
    public string LastUsedDisplayModel
    {
      get
      {
        IList<string> displayModels = LastUsedDisplayModels;

        if (displayModels.Count == 0)
        {
          return null;
        }

        return displayModels[0];
      }
    }

    /// <summary>
    /// Rebuilds the cache from slots 1 to 20 in slot order. Empty slots are skipped, and only the
    /// first occurrence of a duplicated key is kept.
    /// </summary>
    private void ReadLastUsedDisplayModels()
    {
      IDictionary<string, string> modelDict = new Dictionary<string, string>();
      for (int i = 1; i <= NumberOfLastUsed; i++)
      {
        string lu = Application.Settings.ReadString(DisplayModelThema, DisplayModelKey + i +"_"+ Workspace.ID, Dependency.CurrentUser);
        string name = Application.Settings.ReadString(DisplayModelThema, DisplayModelNameKey + i + "_" + Workspace.ID, Dependency.CurrentUser);

        if (!string.IsNullOrEmpty(lu))
        {
          if (string.IsNullOrEmpty(name))
          {
            name = lu;
          }

          if (!modelDict.ContainsKey(lu))
          {
            modelDict.Add(lu, name);
          }
        }
      }

      lastUsedDisplayModelDictionary = modelDict;
    }

    /// <summary>
    /// Template name for text feature class.
    /// </summary>
    public string PathLabelTemplate
    {
      get
      {
        return Application.Settings.ReadString(DisplayModelThema, PathLabelTemplateKey, Dependency.CurrentUser, string.Empty);
      }
    }

    /// <summary>
    /// Template name for point feature class.
    /// </summary>
    public string PathPointTemplate
    {
      get
      {
        return Application.Settings.ReadString(DisplayModelThema, PathPointTemplateKey, Dependency.CurrentUser, string.Empty);
      }
    }

    /// <summary>
    /// Template name for line feature class.
    /// </summary>
    public string PathLineTemplate
    {
      get
      {
        return Application.Settings.ReadString(DisplayModelThema, PathLineTemplateKey, Dependency.CurrentUser, string.Empty);
      }
    }

    /// <summary>
    /// Template name for polygon feature class.
    /// </summary>
    public string PathPolygonTemplate
    {
      get
      {
        return Application.Settings.ReadString(DisplayModelThema, PathPolygonTemplateKey, Dependency.CurrentUser, string.Empty);
      }
    }

    /// <summary>
    /// Template name for line+point+polygon feature classes
    /// </summary>
    public string PathCollectionTemplate
    {
      get
      {
        return Application.Settings.ReadString(DisplayModelThema, PathCollectionTemplateKey, Dependency.CurrentUser, string.Empty);
      }
    }

    /// <summary>
    /// Defaults to true when the user has not set it.
    /// </summary>
    public bool UseAnnotationForLabelFeatureClasses
    {
      get
      {
        return Application.Settings.ReadBoolean(DisplayModelThema, UseAnnotationForLabelFeatureKey, Dependency.CurrentUser, true);
      }
    }

    #endregion

    #region public methods

    #region RepositoryPath
    /// <summary>
    /// Gets the repository path. The repository path is a directory which holds display model files. 
    /// </summary>
    /// <value>
    /// Absolute path to the directory which holds display model files. 
    /// </value>
    /// <remarks>
    /// If no directory exists at the path the directory will be created. 
    /// If the directory is not writeable or can not be created a <see cref="DefaultRepositoryPath"/> can be used with restricted functionality.
    /// </remarks>
    [CanBeNull]
    public string RepositoryPath
    {
      get
      {
        return ReadRepositoryPath();
      }
    }

    /// <summary>
    /// Default directory for storing repository related files (eg display models).
    /// This is in the roaming profile. 
    /// </summary>
    public string DefaultRepositoryPath
    {
      get
      {
        return GetDefaultDisplayModelRepositoryDirectory();
      }
    }

    /// <summary>
    /// Write a new repository path name to the settings manager.
    /// </summary>
    /// <param name="newRepositoryPath">
    /// The new repository path
    /// </param>
    public void WriteRepositoryPath(string newRepositoryPath)
    {
      Application.Settings.Write(DisplayModelThema, RepositoryPathKey, Dependency.CurrentUser, newRepositoryPath);
      FireRepositoryPathChanged();
    }

    /// <summary>
    /// Event if the repository path changes.
    /// </summary>
    public event EventHandler<EventArgs> RepositoryPathChanged;

    private void FireRepositoryPathChanged()
    {
      if (RepositoryPathChanged != null)
      {
        EventArgs args = new EventArgs();
        RepositoryPathChanged(this, args);
      }
    }

    #endregion

    /// <summary>
    /// Stored inverted. The stored default of false means new documents are created unless the user
    /// opted out. The writer negates as well, so both sides must change together.
    /// </summary>
    public bool CreateNewDocuments
    {
      get
      {
        return !Application.Settings.ReadBoolean(DisplayModelThema, CreateNewDocumentsKey, Dependency.CurrentUser, false);
      }

    }

    public void WriteCreateNewDocuments(bool flag)
    {
      // Negated to match the inverted storage read by CreateNewDocuments.
      Application.Settings.Write(DisplayModelThema, CreateNewDocumentsKey, Dependency.CurrentUser, !flag);
      FireCreateNewDocumentsChanged();
    }

    /// <summary>
    /// Event if the value of Create new documents changes.
    /// </summary>
    public event EventHandler<EventArgs> CreateNewDocumentsChanged;

    private void FireCreateNewDocumentsChanged()
    {
      if (CreateNewDocumentsChanged != null)
      {
        EventArgs args = new EventArgs();
        CreateNewDocumentsChanged(this, args);
      }
    }


    public bool Timing
    {
      get
      {
        // hard coded settings do not really belong here, but to a config file in installation dir.
        return Application.Settings.ReadBoolean(DisplayModelThema, TimingKey, Dependency.CurrentUser, false);
      }

    }

    public void WriteTiming(bool flag)
    {
      Application.Settings.Write(DisplayModelThema, TimingKey, Dependency.CurrentUser, flag);
    }

    public bool ForceHighlight
    {
      get
      {
        return Application.Settings.ReadBoolean(DisplayModelThema, ForceHighlightKey, Dependency.CurrentUser, false);
      }

    }

    public void WriteForceHighlight(bool flag)
    {
      Application.Settings.Write(DisplayModelThema, ForceHighlightKey, Dependency.CurrentUser, flag);
    }

    /// <summary>
    /// Falls back from the user configuration to the machine configuration, then to Reuse. -1 is
    /// the "not set" marker. Any other stored integer is cast without range checking.
    /// </summary>
    public DrawingOptionsTypes DrawingOptions
    {
      get
      {
        int optionflag = Application.Settings.ReadInt32(DisplayModelThema, DrawingOptionsKey, Dependency.CurrentUser, -1);

        if (optionflag == -1)
        {
          optionflag = Application.Settings.ReadInt32(DisplayModelThema, DrawingOptionsKey, Dependency.CurrentMachine, -1);
        }

        if (optionflag == -1)
        {
          return DrawingOptionsTypes.Reuse;
        }

        return (DrawingOptionsTypes)optionflag;
      }

    }

    public void WriteDrawingOptions(DrawingOptionsTypes option)
    {
      Application.Settings.Write(DisplayModelThema, DrawingOptionsKey, Dependency.CurrentUser, (int)option);
      FireDocumentOptionsChanged();
    }

    /// <summary>
    /// Event if the drawing options changes.
    /// </summary>
    public event EventHandler<EventArgs> DrawingOptionsChanged;

    private void FireDocumentOptionsChanged()
    {
      if (DrawingOptionsChanged != null)
      {
        EventArgs args = new EventArgs();
        DrawingOptionsChanged(this, args);
      }
    }

    /// <summary>
    /// Event if the last uses display model changes.
    /// </summary>
    public event EventHandler<EventArgs> LastUsedDisplayModelsChanged;

    private void FireLastUsedDisplayModelsChanged()
    {
      if (LastUsedDisplayModelsChanged != null)
      {
        EventArgs args = new EventArgs();
        LastUsedDisplayModelsChanged(this, args);
      }
    }

    /// <summary>
    /// Event when the graphic state of a document has been changed.
    /// </summary>
    public event EventHandler<EventArgs> GraphicsGenerated;

    /// <summary>
    /// Fire the event graphic state has changed.
    /// </summary>
    public void FireGraphicsGenerated()
    {
      if (GraphicsGenerated != null)
      {
        EventArgs args = new EventArgs();
        GraphicsGenerated(this, args);
      }
    }

    /// <summary>
    /// Event when the graphic state of a document is getting updated.
    /// </summary>
    public event EventHandler<EventArgs> GraphicsGenerating;

    /// <summary>
    /// Fire the event Graphics is getting updated.
    /// </summary>
    public void FireGraphicsGenerating()
    {
      if (GraphicsGenerating != null)
      {
        EventArgs args = new EventArgs();
        GraphicsGenerating(this, args);
      }
    }

    /// <summary>
    /// Gets or sets whether DMM layers should always be referenced instead of copied into the document.
    /// </summary>
    public bool AlwaysReferenceLayers
    {
      get
      {
        return Application.Settings.ReadBoolean(DisplayModelThema, AlwaysReferenceLayersKey, Dependency.CurrentUser, true);
      }

    }

    public void WriteAlwaysReferenceLayers(bool option)
    {
      Application.Settings.Write(DisplayModelThema, AlwaysReferenceLayersKey, Dependency.CurrentUser, option);
    }

    /// <summary>
    /// Read lazily from the settings, and read again while the cached value is null or empty.
    /// </summary>
    public string LastOpenedRepository
    {
      get
      {
        if (string.IsNullOrEmpty(lastOpenedRepository))
        {
          ReadLastOpenedRepositoryPath();
        }

        return lastOpenedRepository;
      }
    }

    /// <summary>
    /// Updates the cache as well, so later reads do not go back to the settings.
    /// </summary>
    public void WriteLastOpenedRepositoryPath(string repositoryPath)
    {
      Application.Settings.Write(DisplayModelThema, LastOpenedRepositoryPathKey, Dependency.CurrentUser, repositoryPath);      
      lastOpenedRepository = repositoryPath;
    }

    #endregion

    #region private methods

    #region RepositoryPath
    /// <summary>
    /// Resolution order is the user configuration, then the machine configuration, then the default
    /// directory. An existing configured directory is returned without a writability check. A
    /// missing one is validated and created, or replaced by the default.
    /// </summary>
    private string ReadRepositoryPath()
    {
      // ReSharper disable LocalizableElement
      // Absolute path to the directory holding the display model files.

      string repositoryPath =
          Application.Settings.
                        ReadString(DisplayModelThema,
                                   RepositoryPathKey,
                                   Dependency.CurrentUser);

      if (string.IsNullOrEmpty(repositoryPath))
      {
        repositoryPath =
            Application.Settings.
                        ReadString(DisplayModelThema,
                                   RepositoryPathKey,
                                   Dependency.CurrentMachine);
      }

        // Otherwise we fall back to default
      if (string.IsNullOrEmpty(repositoryPath))
      {
        repositoryPath = DefaultRepositoryPath;
      }
      else if (!Directory.Exists(repositoryPath))
      {     
        // Missing directory, try to create it and if it fails the use the default path.
        try
        {
          char[] illegalCharacters = Path.GetInvalidPathChars();
          // Paths with invalid characters are rejected before any file system call. The default is
          // used instead.
          bool columnNameValid = repositoryPath.IndexOfAny(illegalCharacters) < 0;

          if (!columnNameValid)
          {
            logger.WarnFormat(Resources.WarningRepositoryPathContainsIllegalCharacters, repositoryPath);

            // failed to create the repository path so use fail back to the default path.
            repositoryPath = DefaultRepositoryPath;
          }
          else if (!new DirectoryInfo(repositoryPath).IsWriteable())
          {
            logger.WarnFormat(Resources.WarningRepositoryPathIsNotWritable, repositoryPath);
            
            // failed to create the repository path so use fail back to the default path.
            repositoryPath = DefaultRepositoryPath;
          }
          else
          {
            // Ensure that the directory exists, otherwise fall back to default directoy.
            Directory.CreateDirectory(repositoryPath);

            if (!Directory.Exists(repositoryPath))
            {
              // failed to create the repository path so use fail back to the default path.
              repositoryPath = DefaultRepositoryPath;
            }
          }
        }
        catch (IOException)
        {
          logger.WarnFormat(Resources.WarningRepositoryPathIOException, repositoryPath);

          // failed to create the repository path so use fail back to the default path.
          repositoryPath = DefaultRepositoryPath;
        }
        catch (UnauthorizedAccessException)
        {
          logger.WarnFormat(Resources.WarningRepositoryPathUnauthorizedAccessException, repositoryPath);

          // failed to create the repository path so use fail back to the default path.
          repositoryPath = DefaultRepositoryPath;
        }
      }

      return repositoryPath;
    }

    /// <summary>
    /// Gets the default display model repository directory which is located in the user's roaming application data directory.
    /// </summary>
    /// <returns>The default directory path; the directory is created if it does not exist.</returns>
    [JetBrains.Annotations.NotNull]
    private string GetDefaultDisplayModelRepositoryDirectory()
    {
      const string repositoryDirectoryName = "Display Model Repository";
      string defaultRepositoryDirectoryRoot = string.Empty;

      try
      {
        defaultRepositoryDirectoryRoot = InstallationInfo.RoamableRootFolder;
      }
      catch (InstallationInfoException e)
      {
        logger.WarnFormat(Resources.WarningFailedToGetRoamableRootFolder, e.Message);
      }

      if (string.IsNullOrEmpty(defaultRepositoryDirectoryRoot))
      {
        // Fall back to temp directory
        defaultRepositoryDirectoryRoot = InstallationInfo.TempDirectory;
      }

      // Create repository on first call
      string defaultRepositoryDirectory = defaultRepositoryDirectoryRoot + repositoryDirectoryName;

      if (!Directory.Exists(defaultRepositoryDirectory))
      {
        Directory.CreateDirectory(defaultRepositoryDirectory);
      }

      return defaultRepositoryDirectory;
    }
    #endregion

    #endregion
    #region Workspace and Application; independent of settings. Pass as ctor parameter.
    /// <summary>
    /// Shortcut to the current workspace.
    /// </summary>
    /// <value>The current workspace.</value>
    /// <exception cref="ApplicationException">Thrown if there is no current workspace.</exception>
    public Workspace Workspace
    {
      get
      {
        // not really related to settings but rather to the application, so we should move this functionality
        // eg to the application class.
        Workspace curWorkspace = Application.Workspace;

        if (curWorkspace == null)
        {
          throw new ApplicationException("No open workspace!");
        }

        return curWorkspace;
      }
    }

    /// <summary>
    /// Get the active application
    /// </summary>
    public Application Application
    {
      get
      {
        return application;
      }
    }

    private void ReadLastOpenedRepositoryPath()
    {
      // ReSharper disable LocalizableElement 
      string readLastOpenedPath = Application.Settings.ReadString(DisplayModelThema, LastOpenedRepositoryPathKey, Dependency.CurrentUser);
      lastOpenedRepository = readLastOpenedPath;
    }
    #endregion workspace and application

    #region IService Members


    /// <summary>
    /// Compatible with any service that implements ISettings.
    /// </summary>
    public bool IsCompatible(IService service)
    {
      return (service as ISettings) != null;
    }

    public void RegisterRequiredServices()
    {
      // no required services.
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      
    }

    #endregion
  }
}
