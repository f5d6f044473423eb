/*
 * Event-data classes that hand one Data object (document, view, viewport, explorer group,
 * workspace, user, user group, feature class, variable, utility entity or location) or a small set
 * of values to event handlers. Most types come in pairs: an EventArgs class that only reports, and
 * a CancelEventArgs class whose inherited Cancel flag handlers can set for the raiser to read
 * after they return. Each object is taken in a constructor, kept in a readonly field and returned
 * by a read-only property, so every handler of one raise sees the same object. No constructor
 * checks its arguments for null.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Events
{
    /// <summary>
    /// Event data naming the Document concerned.
    /// </summary>
    public class DocumentEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly and assigned only in the constructors, so all handlers of one raise read the
        /// same Document, even though they share this instance.
        /// </summary>
        private readonly Autodesk.Map.IM.Data.Sys.Document item;

        /// <summary>
        /// Leaves OldDocumentName at its default, null.
        /// </summary>
        public DocumentEventArgs(Autodesk.Map.IM.Data.Sys.Document document)
        {
            item = document;
        }

        /// <param name="document">The document.</param>
        /// <param name="oldDocumentName">The name the document had before a change.</param>
        public DocumentEventArgs(Autodesk.Map.IM.Data.Sys.Document document, string oldDocumentName)
        {
            item = document;
            // Only this constructor sets the old name; the private setter keeps handlers from
            // changing it later.
            OldDocumentName = oldDocumentName;
        }

        /// <summary>The name the document had before a change; null if it was not renamed.</summary>
        public string OldDocumentName { get; private set; }

        /// <summary>
        /// Returns item exactly as the constructor received it, so a null passed in comes back as
        /// null.
        /// </summary>
        public Autodesk.Map.IM.Data.Sys.Document Document
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the Document concerned.
    /// </summary>
    public class DocumentCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.Document item;

        /// <summary>
        /// The parameterless CancelEventArgs constructor starts Cancel at false, so nothing is
        /// cancelled unless a handler sets it.
        /// </summary>
        public DocumentCancelEventArgs(Autodesk.Map.IM.Data.Sys.Document document)
        {
            item = document;
        }

        /// <summary>
        /// Passes cancel to CancelEventArgs so the event can start out cancelled. For example, new
        /// DocumentCancelEventArgs(doc, true) reaches the first handler with Cancel true, and a
        /// handler may still set it back to false.
        /// </summary>
        public DocumentCancelEventArgs(Autodesk.Map.IM.Data.Sys.Document document, bool cancel)
            : base(cancel)
        {
            item = document;
        }

        public Autodesk.Map.IM.Data.Sys.Document Document
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentView concerned.
    /// </summary>
    public class DocumentViewEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentView item;

        /// <summary>
        /// Uses the same single-field pattern as DocumentEventArgs, but has no old-name overload.
        /// </summary>
        public DocumentViewEventArgs(Autodesk.Map.IM.Data.Sys.DocumentView documentView)
        {
            item = documentView;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentView DocumentView
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentView concerned.
    /// </summary>
    public class DocumentViewCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentView item;

        public DocumentViewCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentView documentView)
        {
            item = documentView;
        }

        /// <summary>
        /// As in DocumentCancelEventArgs, the bool only sets the starting value of Cancel.
        /// </summary>
        public DocumentViewCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentView documentView, bool cancel)
            : base(cancel)
        {
            item = documentView;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentView DocumentView
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentViewViewport concerned.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportView")]
    public class DocumentViewViewportEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentViewViewport item;

        /// <summary>
        /// Because the class carries Obsolete with only a message, code that names it gets a
        /// compiler warning pointing to ViewportView, not an error, and it still builds.
        /// </summary>
        public DocumentViewViewportEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewViewport documentViewViewport)
        {
            item = documentViewViewport;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentViewViewport DocumentViewViewport
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentViewViewport concerned.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportView")]
    public class DocumentViewViewportCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentViewViewport item;

        public DocumentViewViewportCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewViewport documentViewViewport)
        {
            item = documentViewViewport;
        }

        /// <summary>
        /// The cancel flag starts at the given value, as in the other two-argument cancel
        /// constructors.
        /// </summary>
        public DocumentViewViewportCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewViewport documentViewViewport, bool cancel)
            : base(cancel)
        {
            item = documentViewViewport;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentViewViewport DocumentViewViewport
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentViewExplorerGroup concerned.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupView")]
    public class DocumentViewExplorerGroupEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup item;

        /// <summary>
        /// Marked obsolete in the same way as the viewport pair, here pointing to TreeGroupView;
        /// the warning appears wherever this type is named.
        /// </summary>
        public DocumentViewExplorerGroupEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup documentViewExplorerGroup)
        {
            item = documentViewExplorerGroup;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup DocumentViewExplorerGroup
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the DocumentViewExplorerGroup concerned.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupView")]
    public class DocumentViewExplorerGroupCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup item;

        public DocumentViewExplorerGroupCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup documentViewExplorerGroup)
        {
            item = documentViewExplorerGroup;
        }

        /// <summary>
        /// Same starting-Cancel overload as the other cancel variants; the explorer group is stored
        /// unchanged.
        /// </summary>
        public DocumentViewExplorerGroupCancelEventArgs(Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup documentViewExplorerGroup, bool cancel)
            : base(cancel)
        {
            item = documentViewExplorerGroup;
        }

        public Autodesk.Map.IM.Data.Sys.DocumentViewExplorerGroup DocumentViewExplorerGroup
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the Workspace concerned.
    /// </summary>
    public class WorkspaceEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.Workspace item;

        /// <summary>
        /// Carries a Workspace in the same readonly-field way; the cancel counterpart follows
        /// below.
        /// </summary>
        public WorkspaceEventArgs(Autodesk.Map.IM.Data.Sys.Workspace workspace)
        {
            item = workspace;
        }

        public Autodesk.Map.IM.Data.Sys.Workspace Workspace
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the Workspace concerned.
    /// </summary>
    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.Workspace item;

        public WorkspaceCancelEventArgs(Autodesk.Map.IM.Data.Sys.Workspace workspace)
        {
            item = workspace;
        }

        /// <summary>
        /// The bool becomes the initial Cancel value before any handler runs.
        /// </summary>
        public WorkspaceCancelEventArgs(Autodesk.Map.IM.Data.Sys.Workspace workspace, bool cancel)
            : base(cancel)
        {
            item = workspace;
        }

        public Autodesk.Map.IM.Data.Sys.Workspace Workspace
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the WorkspaceDocumentView concerned.
    /// </summary>
    public class WorkspaceDocumentViewEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView item;

        /// <summary>
        /// Stores the WorkspaceDocumentView as given, with no null check.
        /// </summary>
        public WorkspaceDocumentViewEventArgs(Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView workspaceDocumentView)
        {
            item = workspaceDocumentView;
        }

        public Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView WorkspaceDocumentView
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the WorkspaceDocumentView concerned.
    /// </summary>
    public class WorkspaceDocumentViewCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView item;

        public WorkspaceDocumentViewCancelEventArgs(Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView workspaceDocumentView)
        {
            item = workspaceDocumentView;
        }

        /// <summary>
        /// Lets the raiser pass an initial Cancel value through to CancelEventArgs.
        /// </summary>
        public WorkspaceDocumentViewCancelEventArgs(Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView workspaceDocumentView, bool cancel)
            : base(cancel)
        {
            item = workspaceDocumentView;
        }

        public Autodesk.Map.IM.Data.Sys.WorkspaceDocumentView WorkspaceDocumentView
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the User concerned.
    /// </summary>
    public class UserEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.User item;

        /// <summary>
        /// This file has only this reporting class for User, so a handler of it receives no Cancel
        /// flag.
        /// </summary>
        public UserEventArgs(Autodesk.Map.IM.Data.Sys.User user)
        {
            item = user;
        }

        public Autodesk.Map.IM.Data.Sys.User User
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the UserGroup concerned.
    /// </summary>
    public class UserGroupEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Sys.UserGroup item;

        /// <summary>
        /// UserGroup likewise has only a reporting class here, with no Cancel flag.
        /// </summary>
        public UserGroupEventArgs(Autodesk.Map.IM.Data.Sys.UserGroup userGroup)
        {
            item = userGroup;
        }

        public Autodesk.Map.IM.Data.Sys.UserGroup UserGroup
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the FeatureClass concerned.
    /// </summary>
    public class FeatureClassEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.FeatureClass item;

        /// <summary>
        /// The FeatureClass comes from the Data namespace, not Data.Sys like the document and
        /// workspace types above.
        /// </summary>
        public FeatureClassEventArgs(Autodesk.Map.IM.Data.FeatureClass featureClass)
        {
            item = featureClass;
        }

        public Autodesk.Map.IM.Data.FeatureClass FeatureClass
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the FeatureClass concerned.
    /// </summary>
    public class FeatureClassCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.FeatureClass item;

        public FeatureClassCancelEventArgs(Autodesk.Map.IM.Data.FeatureClass featureClass)
        {
            item = featureClass;
        }

        /// <summary>
        /// As in the other pairs, cancel only seeds Cancel; the feature class is stored either way.
        /// </summary>
        public FeatureClassCancelEventArgs(Autodesk.Map.IM.Data.FeatureClass featureClass, bool cancel)
            : base(cancel)
        {
            item = featureClass;
        }

        public Autodesk.Map.IM.Data.FeatureClass FeatureClass
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the Variable concerned.
    /// </summary>
    public class VariableEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.Variable item;

        /// <summary>
        /// Stores the Variable unchanged for handlers to read.
        /// </summary>
        public VariableEventArgs(Autodesk.Map.IM.Data.Variable variable)
        {
            item = variable;
        }

        public Autodesk.Map.IM.Data.Variable Variable
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the Variable concerned.
    /// </summary>
    public class VariableCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Variable item;

        public VariableCancelEventArgs(Autodesk.Map.IM.Data.Variable variable)
        {
            item = variable;
        }

        /// <summary>
        /// The starting Cancel value comes from cancel, and the variable is kept as given.
        /// </summary>
        public VariableCancelEventArgs(Autodesk.Map.IM.Data.Variable variable, bool cancel)
            : base(cancel)
        {
            item = variable;
        }

        public Autodesk.Map.IM.Data.Variable Variable
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the UtilityEntity concerned.
    /// </summary>
    public class UtilityEntityEventArgs : EventArgs
    {
        private readonly Autodesk.Map.IM.Data.UtilityEntity item;

        /// <summary>
        /// Holds the UtilityEntity in a readonly field, the same pattern as the classes above.
        /// </summary>
        public UtilityEntityEventArgs(Autodesk.Map.IM.Data.UtilityEntity utilityEntity)
        {
            item = utilityEntity;
        }

        public Autodesk.Map.IM.Data.UtilityEntity UtilityEntity
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the UtilityEntity concerned.
    /// </summary>
    public class UtilityEntityCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.UtilityEntity item;

        public UtilityEntityCancelEventArgs(Autodesk.Map.IM.Data.UtilityEntity utilityEntity)
        {
            item = utilityEntity;
        }

        /// <summary>
        /// Seeds Cancel from cancel and stores the utility entity as given.
        /// </summary>
        public UtilityEntityCancelEventArgs(Autodesk.Map.IM.Data.UtilityEntity utilityEntity, bool cancel)
            : base(cancel)
        {
            item = utilityEntity;
        }

        public Autodesk.Map.IM.Data.UtilityEntity UtilityEntity
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the LocationDef concerned.
    /// </summary>
    public class LocationEventArgs : EventArgs
    {
        /// <summary>
        /// The class is named Location, but the field and property hold a LocationDef from
        /// Data.Doc.
        /// </summary>
        private readonly Autodesk.Map.IM.Data.Doc.LocationDef item;

        public LocationEventArgs(Autodesk.Map.IM.Data.Doc.LocationDef locationDef)
        {
            item = locationDef;
        }

        public Autodesk.Map.IM.Data.Doc.LocationDef LocationDef
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data naming the LocationDef concerned.
    /// </summary>
    public class LocationCancelEventArgs : CancelEventArgs
    {
        private readonly Autodesk.Map.IM.Data.Doc.LocationDef item;

        public LocationCancelEventArgs(Autodesk.Map.IM.Data.Doc.LocationDef locationDef)
        {
            item = locationDef;
        }

        /// <summary>
        /// Like the other two-argument forms, this lets the event start already cancelled.
        /// </summary>
        public LocationCancelEventArgs(Autodesk.Map.IM.Data.Doc.LocationDef locationDef, bool cancel)
            : base(cancel)
        {
            item = locationDef;
        }

        public Autodesk.Map.IM.Data.Doc.LocationDef LocationDef
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Event data for the related features collected for a feature.
    /// </summary>
    public class RelatedFeaturesEventArgs : EventArgs
    {
        /// <summary>
        /// Takes the main feature and its related features together. Neither is checked, and the
        /// private setters keep handlers from replacing either reference.
        /// </summary>
        public RelatedFeaturesEventArgs(Autodesk.Map.IM.Data.Feature mainFeature, Autodesk.Map.IM.Data.FeatureList featureList)
        {
            MainFeature = mainFeature;
            FeatureList = featureList;
        }

        public Autodesk.Map.IM.Data.Feature MainFeature { get; private set; }

        public Autodesk.Map.IM.Data.FeatureList FeatureList { get; private set; }
    }

    /// <summary>
    /// Event data naming an attribute (column) of a table.
    /// </summary>
    public class AttributeEventArgs : EventArgs
    {
        /// <summary>
        /// Names a column by two plain strings instead of an object. Neither is checked for null or
        /// empty, and nothing checks that the attribute belongs to the table.
        /// </summary>
        public AttributeEventArgs(string tableName, string attributeName)
        {
            TableName = tableName;
            AttributeName = attributeName;
        }

        public string TableName { get; private set; }

        public string AttributeName { get; private set; }
    }
}
