/*
 * Checks each feature class definition of the connection against the database and against the
 * other dictionary entries, and repairs the rows a user selects. Analyze visits the classes in two
 * passes: first those flagged TABLE_DOES_NOT_EXIST, then all others. The private Analyze adds one
 * Result per problem found, with a feature class as the Result's first value. Fix reads those
 * Results back and skips unselected rows. For each selected row it either drops the class together
 * with its children and topology use, or corrects a single field and calls Update. Fix depends on
 * Results filled by an earlier Analyze; FixedIssues and Messages report what it did.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
  /// <summary>
  /// Represents the 'Dictionary Check' for invalid feature class definitions.
  /// </summary>
  public class TBDictionary : DatabaseCheck, IFixable
  {
    /// <summary>
    /// Enum with all supported issues.
    /// </summary>
    public enum Issue
    {
      /// <summary> Wrong TABLE_DOES_NOT_EXIST value</summary>
      [LRKeyDescription("TBDictionaryWrongTableDoesNotExistValue")]
      WrongTableDoesNotExistValue,
      /// <summary> Wrong MODEL_F_CLASS_ID</summary>
      [LRKeyDescription("TBDictionaryWrongModelFClassID")]
      WrongModelFClassId,
      /// <summary> Wrong PARENT_F_CLASS_ID</summary>
      [LRKeyDescription("TBDictionaryWrongParentFClassID")]
      WrongParentFClassId,
      /// <summary> Invalid table/view</summary>
      [LRKeyDescription("TBDictionaryInvalidTableOrView")]
      InvalidTableOrView,
      /// <summary> Wrong configuration</summary>
      [LRKeyDescription("TBDictionaryInvalidConfiguration")]
      InvalidConfiguration,
      /// <summary> Wrong PARENT_TOPIC_ID</summary>
      [LRKeyDescription("TBDictionaryWrongTopicID")]
      WrongTopicId,
      /// <summary> Wrong LABEL_F_CLASS</summary>
      [LRKeyDescription("TBDictionaryWrongLabelFClassDefinition")]
      WrongLabelFClassDefinition
    }

    /// <summary>
    /// Initializes instance of the TBDictionary class.
    /// </summary>
    public TBDictionary()
    {
      // There is a single result column because every Result stores the affected feature class as
      // its first value.
      ResultsTitle = new string[]{ Resources.ResultColumnFC };
    }
    /// <summary>
    /// Indicates how many fixed issues are present in the results list.
    /// </summary>
    public int? FixedIssues { get; set; }

    /// <summary>
    /// The 'Dictionary Check' title.
    /// </summary>
    public override string Title
    {
      get
      {
        return Resources.TBDictionaryTitle;
      }
    }

    /// <summary>
    /// The 'Dictionary Check' description.
    /// </summary>
    public override string Description
    {
      get
      {
        return Resources.TBDictionaryDescription;
      }
    }

    /// <summary>
    /// Starts the 'Dictionary Check' analysis.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public override void Analyze(IStatusDisplay statusDisplay)
    {
      // The per-class Analyze steps once for each class it checks, so the progress bar fills when
      // both passes finish.
      statusDisplay.Maximum = Connection.FeatureClasses.Count;

      // Collects every class whose TableDoesNotExist is false, tables included, so they are
      // checked in the second pass.
      var views = new List<FeatureClass>();

      // first, analyze the feature classes without a table
      foreach (FeatureClass featureClass in Connection.FeatureClasses)
      {
        if (featureClass.TableDoesNotExist)
        {
          Analyze(featureClass, statusDisplay);
        }
        else
        {
          views.Add(featureClass);
        }
      }
      // ... then the remaining ones
      foreach(var view in views)
      {
        Analyze(view, statusDisplay);
      }
    }
    private void Analyze(FeatureClass featureClass, IStatusDisplay statusDisplay)
    {
      // Cancellation is checked once per class. The outer loops keep running, but each remaining
      // call returns at once without a progress step.
      if (statusDisplay.CancelRequested)
      {
        return;
      }

      statusDisplay.Status = string.Format(Resources.TBDictionaryStatusAnalyzing, featureClass);
      statusDisplay.PerformStep();

      // IsValidOnDb can end in two ways. If it returns false the row is InvalidTableOrView; if it
      // throws a DatabaseException the row is InvalidConfiguration with the exception message.
      // Either way the remaining checks are skipped for that class.
      try
      {
        // the table/view must exist
        if (!featureClass.IsValidOnDb())
        {
          Results.Add(new Result(Issue.InvalidTableOrView, featureClass));
          return;
        }
      }
      catch (DatabaseException ex)
      {
        Results.Add(new Result(Issue.InvalidConfiguration, featureClass, ex.Message));
        return;
      }

      // TABLE_DOES_NOT_EXIST must match the TABLE/VIEW flag in the table/view subtype
      if (featureClass.TableDoesNotExist == featureClass.IsTable)
      {
        Results.Add(new Result(Issue.WrongTableDoesNotExistValue, featureClass));
      }
      // MODEL_F_CLASS_ID must be null or must reference an existing feature class
      if (featureClass.ModelFeatureClassID != null)
      {
        // A lookup that yields null counts as a missing model class. A null ModelFeatureClassID is
        // allowed.
        if (Connection.FeatureClasses[featureClass.ModelFeatureClassID.Value] == null)
        {
          Results.Add(new Result(Issue.WrongModelFClassId, featureClass));
        }
      }
      // PARENT_F_CLASS_ID must reference an existing feature class
      if (featureClass.ParentFeatureClassID != long.MinValue &&
          Connection.FeatureClasses[featureClass.ParentFeatureClassID] == null)
      {
        // long.MinValue is the "unset" marker for the parent class and is accepted. Fix writes
        // this same marker back.
        Results.Add(new Result(Issue.WrongParentFClassId, featureClass));
      }
      // PARENT_TOPIC_ID must reference an existing topic
      if (featureClass.ParentTopicID == long.MinValue ||
          Connection.Topics[featureClass.ParentTopicID] == null)
      {
        // An unset topic (long.MinValue) is itself an issue, unlike an unset parent class, so
        // every class must point to an existing topic.
        Results.Add(new Result(Issue.WrongTopicId, featureClass));
      }
      // LABEL_F_CLASS must reference an existing feature class of Type = LabelFeatureClass
      if (featureClass.LabelFeatureClass != null &&
          featureClass.LabelFeatureClass.Type != FeatureClassType.Label)
      {
        // This Result stores the label class, not the class being checked, so Fix later changes
        // the label class's Type.
        Results.Add(new Result(Issue.WrongLabelFClassDefinition, featureClass.LabelFeatureClass));
      }
    }

    /// <summary>
    /// Starts the 'Dictionary Check' fix.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public void Fix(IStatusDisplay statusDisplay)
    {
      // FixedIssues stays null until a Fix run starts; it then counts successful drops and
      // updates.
      FixedIssues = 0;
      // One progress step per Result row, whether or not the row is selected.
      statusDisplay.Maximum = Results.Count;

      foreach (Result row in Results)
      {
        if (statusDisplay.CancelRequested)
        {
          return;
        }

        statusDisplay.PerformStep();
        
        Issue issue = (Issue) row.Issue;
        // Rows whose first value is not a FeatureClass, or that are not selected, are passed over
        // silently.
        FeatureClass featureClass = row.Values[0] as FeatureClass;

        if (featureClass != null && row.IsSelected)
        {
          statusDisplay.Status = string.Format(Resources.TBDictionaryStatusFixing, featureClass);
          try
          {
            // Both issues mean the definition cannot be used, so the class is dropped instead of
            // updated, and Update is not called.
            if (issue == Issue.InvalidTableOrView || issue == Issue.InvalidConfiguration)
            {
              DropFeatureClass(featureClass, statusDisplay);
              ++FixedIssues;
              Messages.Add(new Message(string.Format(Resources.TBDictionaryRemoved, featureClass), Status.Information));
            }
            else
            {
              if (issue == Issue.WrongTableDoesNotExistValue)
              {
                // Inverting the flag makes the two flags differ again. For example, both true
                // becomes TableDoesNotExist false with IsTable true.
                featureClass.TableDoesNotExist = !featureClass.TableDoesNotExist;
              }
              else if (issue == Issue.WrongModelFClassId)
              {
                featureClass.ModelFeatureClassID = null;
              }
              else if (issue == Issue.WrongParentFClassId)
              {
                // Resets the parent to the unset marker that Analyze accepts.
                featureClass.ParentFeatureClassID = long.MinValue;
              }
              else if (issue == Issue.WrongTopicId)
              {
                // Looks for a topic named by Resources.Title and adds one if none exists. If Add
                // yields null, a warning is logged and the Update below still runs with the old
                // topic ID.
                Topic topic = Connection.Topics[Resources.Title] ??
                              Connection.Topics.Add(Resources.Title);
                if (topic != null)
                {
                  featureClass.ParentTopicID = topic.ID;
                }
                else
                {
                  Messages.Add(new Message(Resources.TBDictionaryUnableToCreateTopic, Status.Warning));
                }
              }
              else if (issue == Issue.WrongLabelFClassDefinition)
              {
                // Here featureClass is the label class that Analyze stored, so its Type becomes
                // Label.
                featureClass.Type = FeatureClassType.Label;
              }
              // Update reports failure by returning false, which is logged as a warning and not
              // counted as fixed.
              if (featureClass.Update())
              {
                ++FixedIssues;
                Messages.Add(new Message(string.Format(Resources.TBDictionaryUpdated, featureClass), Status.Information));
              }
              else
              {
                Messages.Add(new Message(string.Format(Resources.TBDictionaryUpdateFailed, featureClass), Status.Warning));
              }
            }
          }
          catch (DatabaseException ex)
          {
            // A DatabaseException from a drop or an update becomes an Error message, and the loop
            // continues with the next row.
            Messages.Add(new Error(ex, featureClass.Caption));
          }
        }
      }
    }

    /// <summary>
    /// Recursive and depth-first, so every child class is dropped before its parent.
    /// </summary>
    private void DropFeatureClass(FeatureClass featureClass, IStatusDisplay statusDisplay)
    {
      foreach (FeatureClass child in featureClass.ChildFeatureClasses)
      {
        DropFeatureClass(child, statusDisplay);
      }

      // Topology cleanup applies only to classes with a real table that are not attribute classes.
      if (featureClass.Type != FeatureClassType.Attribute && featureClass.TableDoesNotExist == false)
      {
        // Topology definitions that use the feature class are removed first
        foreach (Topology topology in Connection.Topologies)
        {
          // The indexer gives null when this topology has no definition for the class, and such
          // topologies are skipped.
          TopologyDef topologyDef = topology.TopologyDefs[featureClass];
          if (topologyDef != null)
          {
            if (topology is Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)
            {
              Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology = topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
              Autodesk.Map.IM.LogicalTopology.Maintainance logicalTopologyMaintainance = new Autodesk.Map.IM.LogicalTopology.Maintainance(Connection);
              // The definition's splits are placed in a HashSet with the default comparer, so
              // equal splits are paired only once.
              var splits = Autodesk.Map.IM.Collections.Generic.HashSet<TopologyFcSplit>.Items(EqualityComparers.DefaultEqualityComparer<TopologyFcSplit>.Instance, topologyDef.TopologyFcSplitList);
              var allowedSplits = new List<UnorderedPair<TopologyFcSplit>>();
              foreach (var split in splits)
              {
                // Each split is paired with every split feature class the logical topology allows
                // for it. These pairs mark the connectivity to clear.
                var allowedSplitFcs = logicalTopology.GetAllowedTopologySplitFc(split);
                foreach (var allowedSplitFc in allowedSplitFcs)
                {
                  var s = new UnorderedPair<TopologyFcSplit>(split, allowedSplitFc);
                  allowedSplits.Add(s);
                }
              }
              // Connectivity for the collected pairs is cleared first; after that, the class's
              // splits are removed from the logical topology.
              logicalTopologyMaintainance.ClearConnectivity(logicalTopology, statusDisplay, allowedSplits);
              logicalTopologyMaintainance.RemoveTopologyFcSplits(logicalTopology, topologyDef.TopologyFcSplitList);
            }
            else if (topology is Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology areaTopology)
            {
              Autodesk.Map.IM.AreaTopology.Maintainance areaTopologyMaintainance = new Autodesk.Map.IM.AreaTopology.Maintainance(Connection); 
              // For an area topology the whole topology is dropped, not only the definition for
              // this class.
              areaTopologyMaintainance.DropTopology(areaTopology);
            }
          }
        }
      }
      // The class itself is dropped last, after its children and its topology entries.
      featureClass.Drop();
    }
  }
}
