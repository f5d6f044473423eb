namespace Autodesk.Map.IM.Events;

using System;

/// <summary>
/// This delegate is used with the DocumentEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

/// <summary>
/// This delegate is used with the UserRemovingEventHandler class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void UserRemovingEventHandler(object sender, UserEventArgs e);

/// <summary>
/// This delegate is used with the UserGroupRemovingEventHandler class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void UserGroupRemovingEventHandler(object sender, UserGroupEventArgs e);

/// <summary>
/// This delegate is used with the DocumentCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

/// <summary>
/// This delegate is used with the FeatureEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureEventHandler(object sender, FeatureEventArgs e);

/// <summary>
/// This delegate is used with the FeatureEvents class for array params.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="eventArgs">Event information to send to event handler.</param>
public delegate void FeatureEventArrayHandler(object sender, FeatureEventArgs[] eventArgs);

/// <summary>
/// This delegate is used with the FeatureEvents class.
/// Handles events which indicates the features related with the current one.
/// Use CurrentFeature and RelatedFeature members to get and set features.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void RelatedFeaturesEventHandler(object sender, RelatedFeaturesEventArgs e);

/// <summary>
/// This delegate is used with the FeatureCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureCancelEventHandler(object sender, FeatureCancelEventArgs e);

/// <summary>
/// This delegate is used with the FeatureCancelEvents class for array params.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="eventArgs">Event information to send to event handler.</param>
public delegate void FeatureCancelEventArrayHandler(object sender, FeatureCancelEventArgs[] eventArgs);

/// <summary>
/// This delegate is used with the FeatureCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureSplitCancelEventHandler(object sender, FeatureSplitCancelEventArgs e);

/// <summary>
/// This delegate is used with the FeatureEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureSplitEventHandler(object sender, FeatureSplitEventArgs e);

/// <summary>
/// This delegate is used with the FeatureCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureJoinCancelEventHandler(object sender, FeatureJoinCancelEventArgs e);

/// <summary>
/// This delegate is used with the FeatureEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureJoinEventHandler(object sender, FeatureJoinEventArgs e);

/// <summary>
/// This delegate is used with the FidEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FidEventHandler(object sender, FidEventArgs e);
    
/// <summary>
/// This delegate is used with the FidEvents class for array params.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="eventArgs">Event information to send to event handler.</param>
public delegate void FidEventArrayHandler(object sender, FidEventArgs[] eventArgs);

/// <summary>
/// This delegate is used with the FidEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FidCancelEventHandler(object sender, FidCancelEventArgs e);

/// <summary>
/// This delegate is used with the FidCancelEvents class for array params.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="eventArgs">Event information to send to event handler.</param>
public delegate void FidCancelEventArrayHandler(object sender, FidCancelEventArgs[] eventArgs);

/// <summary>
/// This delegate is used with the AttributeEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void AttributeEventHandler(object sender, AttributeEventArgs e);

/// <summary>
/// This delegate is used with the CommandEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void CommandExecuteEventHandler(object sender, CommandExecuteEventArgs e);

/// <summary>
///  This delegate is used with the CommandEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void CommandExecuteExceptionEventHandler(object sender, CommandExecuteExceptionEventArgs e);

/// <summary>
/// This delegate is used with the DocumentViewEvents class.
/// Document views are not supported in Map3D 2013 anymore.
/// </summary>
[Obsolete("Document views are not supported in Map3D 2013 anymore.")]
public delegate void DocumentViewEventHandler(object sender, DocumentViewEventArgs e);

/// <summary>
/// This delegate is used with the DocumentViewCancelEvents class.
/// Document views are not supported in Map3D 2013 anymore.
/// </summary>
[Obsolete("Document views are not supported in Map3D 2013 anymore.")]
public delegate void DocumentViewCancelEventHandler(object sender, DocumentViewCancelEventArgs e);
    
/// <summary>
/// This delegate is used with DocumentViewExplorer(Group)Events class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList events", true)]
public delegate void DocumentViewExplorerGroupEventHandler(object sender, DocumentViewExplorerGroupEventArgs e);

    
/// <summary>
/// This delegate is used with DocumentViewExplorer(Group)Cancel(Before)Events class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList events", true)]
public delegate void DocumentViewExplorerGroupCancelEventHandler(object sender, DocumentViewExplorerGroupCancelEventArgs e);

/// <summary>
/// This delegate is used with DocumentViewViewport(Inserted,Created,Opened)Events class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList events", true)]
public delegate void DocumentViewViewportEventHandler(object sender, DocumentViewViewportEventArgs e);

/// <summary>
/// This delegate is used with DocumentViewViewport(Inserted,Created,Opened)CancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList events", true)]
public delegate void DocumentViewViewportCancelEventHandler(object sender, DocumentViewViewportCancelEventArgs e);

/// <summary>
/// This delegate is used with the WorkspaceEvents classes.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void WorkspaceEventHandler(object sender, WorkspaceEventArgs e);

/// <summary>
/// This delegate is used with the WorkspaceCancelEvents classes.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void WorkspaceCancelEventHandler(object sender, WorkspaceCancelEventArgs e);

/// <summary>
/// This delegate is used with the WorkspaceDocumentViewEvents class.
/// Workspace document Views are not supported in Map3D 2013, they have been replaced
/// by the class <see cref="Autodesk.Map.IM.Data.Window.WorkspaceDocumentList"/>
/// </summary>
[Obsolete("Workspace document views have been replaced by the class WorkspaceDocumentList in Map3D 2013.")]
public delegate void WorkspaceDocumentViewEventHandler(object sender, WorkspaceDocumentViewEventArgs e);

/// <summary>
/// This delegate is used with the WorkspaceDocumentViewEvents class.
/// Workspace document Views are not supported in Map3D 2013, they have been replaced
/// by the class <see cref="Autodesk.Map.IM.Data.Window.WorkspaceDocumentList"/>
/// </summary>
[Obsolete("Workspace document views have been replaced by the class WorkspaceDocumentList in Map3D 2013.")]
public delegate void WorkspaceDocumentViewCancelEventHandler(object sender, WorkspaceDocumentViewCancelEventArgs e);

/// <summary>
/// This delegate is used with the JobStateEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobStateChangeLastWorkEventHandler(object sender, JobStateChangeLastWorkEventArgs e);

/// <summary>
/// This delegate is used with the JobStateEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobStateCancelEventHandler(object sender, JobStateCancelEventArgs e);

/// <summary>
/// This delegate is used with the JobStateEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobStateEventHandler(object sender, JobStateEventArgs e);

/// <summary>
/// This delegate is used with the JobStateEvents class for an Topology Mode changes. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobStateTopologyHandler(object sender, JobStateTopologyEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobEventHandler(object sender, JobEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobCancelEventHandler(object sender, JobCancelEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobTopicStateChangeLastWorkEventHandler(object sender, JobTopicStateChangeLastWorkEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobTopicStateCancelEventHandler(object sender, JobTopicStateCancelEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobTopicStateEventHandler(object sender, JobTopicStateEventArgs e);

/// <summary>
/// This delegate is used with the JobEvents class for an Topology Mode changes. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobTopicStateTopologyHandler(object sender, JobTopicStateTopologyEventArgs e);

/// <summary>
/// This delegate is used with the VariableEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void VariableEventHandler(object sender, VariableEventArgs e);

/// <summary>
/// This delegate is used with the VariableCancelEvents class. 
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void VariableCancelEventHandler(object sender, VariableCancelEventArgs e);

/// <summary>
/// This delegate is used with the FeatureCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeaturesCloneCancelEventHandler(object sender, FeatureCloneCancelHandledEventArgs e);
    
/// <summary>
/// This delegate is used with the FeatureEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeaturesCloneEventHandler(object sender, FeatureCloneEventArgs e);

/// <summary>
/// This delegate is used with the FeatureClassEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureClassEventHandler(object sender, FeatureClassEventArgs e);

/// <summary>
/// This delegate is used with the FeatureClassCancelEvents class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void FeatureClassCancelEventHandler(object sender, FeatureClassCancelEventArgs e);

/// <summary>
/// This delegate is used with the JobJobStateEvents class.
/// </summary>        
/// <param name="sender">Object that fired the event.</param>
/// <param name="historicalDate">Event information to send to event handler.</param>
public delegate void JobHistoricalViewChangedEventHandler(object sender, string historicalDate);

/// <summary>
/// This delegate is used with the TBConnection class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobAfterRollbackHandler(Data.TBConnection sender, JobRollbackEventArgs e);

/// <summary>
/// This delegate is used with the TBConnection class.
/// </summary>
/// <param name="sender">Object that fired the event.</param>
/// <param name="e">Event information to send to event handler.</param>
public delegate void JobBeforeRollbackHandler(Data.TBConnection sender, JobRollbackEventArgs e);

/// <summary>
/// IDataContainer interface
/// </summary>
public interface IDataContainer
{
    /// <summary>
    /// Set the value with the specified key
    /// </summary>
    /// <param name="key">Key that the value will be set</param>
    /// <param name="value">Value that will be associated with the key</param>
    void SetValue(object key, object value);
        
    /// <summary>
    /// Retrieve the value associated with the specified key
    /// </summary>
    /// <param name="key">Key that the value will be set</param>
    /// <param name="value">Value that will be associated with the key</param>
    /// <returns>Returns false when the specified key is not found</returns>
    bool TryGetValue(object key, out object value);
}
