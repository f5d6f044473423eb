/*
 * Holds the options for gathering related files and links as two mutable settings objects that
 * raise PropertyChanged when a setter really changes a value. RelationshipGatheringSettings owns
 * one of each and exposes them by reference, so callers change options through those instances.
 * Its copy constructor deep-copies both parts, so a copy can be edited on its own. Every setter
 * goes through updateProperty, which compares the old and new values before raising the event, and
 * ReleaseBiased and DateBiased are kept mutually exclusive.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using System;
using  System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    public class RelationshipGatheringSettings
    {
        /// <summary>
        /// Created once in a constructor and never replaced, so handlers attached to these objects
        /// stay attached for the life of this instance.
        /// </summary>
        private readonly FileRelationshipGatheringSettings m_fileRelationshipGatheringSettings;
        private readonly LinkGatheringSettings m_linkGatheringSettings;
        public RelationshipGatheringSettings()
        {
            m_fileRelationshipGatheringSettings = new FileRelationshipGatheringSettings();
            m_linkGatheringSettings = new LinkGatheringSettings();
        }
        /// <summary>
        /// Copies only the option values of both parts; PropertyChanged subscribers of the source
        /// are not carried over, because the component copy constructors copy only backing fields.
        /// </summary>
        public RelationshipGatheringSettings(RelationshipGatheringSettings settings)
        {
            m_fileRelationshipGatheringSettings = new FileRelationshipGatheringSettings(settings.m_fileRelationshipGatheringSettings);
            m_linkGatheringSettings = new LinkGatheringSettings(settings.m_linkGatheringSettings);
        }

        public FileRelationshipGatheringSettings FileRelationshipSettings { get { return m_fileRelationshipGatheringSettings; } }
        public LinkGatheringSettings IncludeLinksSettings { get { return m_linkGatheringSettings; } }
    }

    public class FileRelationshipGatheringSettings : INotifyPropertyChanged, IFileRelationshipGatheringSettingsReadOnly
    {
        private bool _includeAttachments;
        private bool _includeChildren;
        private bool _includeLibraryContents;
        private bool _includeRelatedDoc;
        private bool _includeParents;
        private bool _recurseParents;
        private bool _recurseChildren;
        private bool _includeHidden;
        private bool _releaseBiased;
        private bool _dateBiased;
        private VersionGatheringOption _versionGatheringOption;


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// All flags start false, and VersionGatheringOption starts at its enum's zero value.
        /// </summary>
        public FileRelationshipGatheringSettings(){}

        /// <summary>
        /// Copies every backing field directly, so no PropertyChanged is raised.
        /// </summary>
        public FileRelationshipGatheringSettings(FileRelationshipGatheringSettings settings)
        {
            _includeAttachments = settings._includeAttachments;
            _includeChildren = settings._includeChildren;
            _includeLibraryContents = settings._includeLibraryContents;
            _includeRelatedDoc = settings._includeRelatedDoc;
            _includeParents = settings._includeParents;
            _recurseParents = settings._recurseParents;
            _recurseChildren = settings._recurseChildren;
            _includeHidden = settings._includeHidden;
            _releaseBiased = settings._releaseBiased;
            _dateBiased = settings._dateBiased;
            _versionGatheringOption = settings._versionGatheringOption;
        }

        public bool IncludeAttachments
        {
            get { return _includeAttachments; }
            set { updateProperty(ref _includeAttachments, value, "IncludeAttachments"); }
        }

        public bool IncludeChildren
        {
            get { return _includeChildren; }
            set { updateProperty(ref _includeChildren, value, "IncludeChildren"); }
        }

        public bool IncludeLibraryContents
        {
            get { return _includeLibraryContents; }
            set { updateProperty(ref _includeLibraryContents, value, "IncludeLibraryContents"); }
        }

        public bool IncludeRelatedDocumentation
        {
            get { return _includeRelatedDoc; }
            set { updateProperty(ref _includeRelatedDoc, value, "IncludeRelatedDocumentation"); }
        }

        public bool IncludeParents
        {
            get { return _includeParents; }
            set { updateProperty(ref _includeParents, value, "IncludeParents"); }
        }

        public bool RecurseParents
        {
            get { return _recurseParents; }
            set { updateProperty(ref _recurseParents, value, "RecurseParents"); }
        }
        public bool RecurseChildren
        {
            get { return _recurseChildren; }
            set { updateProperty(ref _recurseChildren, value, "RecurseChildren"); }
        }

        public bool IncludeHiddenEntities
        {
            get { return _includeHidden; }
            set { updateProperty(ref _includeHidden, value, "IncludeHiddenEntities"); }
        }

        public bool ReleaseBiased
        {
            get { return _releaseBiased; }
            set
            {
                // Clearing DateBiased first keeps the two options exclusive: setting this to true
                // while DateBiased is true raises DateBiased and then ReleaseBiased. Setting false
                // touches only this flag, so the two setters never recurse into each other.
                if (value) DateBiased = false;
                updateProperty(ref _releaseBiased, value, "ReleaseBiased");
            }
        }
        public bool DateBiased
        {
            get { return _dateBiased; }
            set
            {
                // Mirrors ReleaseBiased: true clears ReleaseBiased first, while false leaves it
                // alone.
                if (value) ReleaseBiased = false;
                updateProperty(ref _dateBiased, value, "DateBiased");
            }
        }

        public VersionGatheringOption VersionGatheringOption
        {
            get { return _versionGatheringOption; }
            set { updateProperty(ref _versionGatheringOption, value, "VersionGatheringOption"); }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value differs by Equals, so assigning the same
        /// value again is silent. Both null is a no-op, and a null old value with a non-null new
        /// one counts as a change.
        /// </summary>
        private void updateProperty<T>(ref T property, T value, string propertyId)
        {
            if (property == null && value == null) return;
            if (property == null && value != null || property != null && property.Equals(value) == false)
            {
                property = value;
                OnPropertyChanged(propertyId);
            }
        }

        /// <summary>
        /// Copying the handler to a local first means a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string strPropertyName)
        {
            PropertyChangedEventHandler eve = PropertyChanged;
            if (eve != null)
                eve(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }

    public class LinkGatheringSettings : INotifyPropertyChanged
    {
        private bool _includeLinks;
        /// <summary>
        /// Stays null until it is set, or copied from a non-null source.
        /// </summary>
        private IEnumerable<string> _linkTypesToInclude;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public LinkGatheringSettings(){}

        /// <summary>
        /// ToList gives the copy its own list, so later changes to the source's sequence are not
        /// seen through the copy.
        /// </summary>
        public LinkGatheringSettings(LinkGatheringSettings settings)
        {
            _includeLinks = settings._includeLinks;
            if (settings._linkTypesToInclude != null)
                _linkTypesToInclude = settings._linkTypesToInclude.ToList();
        }

        public bool IncludeLinks
        {
            get { return _includeLinks; }
            set { updateProperty(ref _includeLinks, value, "IncludeLinks"); }
        }

        public IEnumerable<string> LinkTypesToInclude
        {
            get { return _linkTypesToInclude; }
            // Binds to the IEnumerable overload of updateProperty, the more specific match for
            // this type, so element order is ignored when deciding whether the value changed.
            set { updateProperty(ref _linkTypesToInclude, value, "LinkTypesToInclude"); }
        }

        /// <summary>
        /// Compares sorted views of both sequences: replacing {"B","A"} with {"A","B"} raises
        /// nothing and keeps the old sequence object, while a different element or count stores the
        /// new one and raises the event. Null on exactly one side counts as a change.
        /// </summary>
        private void updateProperty<T>(ref IEnumerable<T> collectionProperty, IEnumerable<T> collectionValue, string propertyId)
        {
            if (collectionProperty == null && collectionValue == null) return;
            if (collectionProperty == null && collectionValue != null || collectionProperty != null && collectionValue == null || collectionProperty.OrderBy(t => t).SequenceEqual(collectionValue.OrderBy(t => t)) == false)
            {
                collectionProperty = collectionValue;
                OnPropertyChanged(propertyId);
            }
        }

        /// <summary>
        /// Same value comparison as in FileRelationshipGatheringSettings, used here for
        /// IncludeLinks.
        /// </summary>
        private void updateProperty<T>(ref T property, T value, string propertyId)
        {
            if (property == null && value == null) return;
            if (property == null && value != null || property != null && property.Equals(value) == false)
            {
                property = value;
                OnPropertyChanged(propertyId);
            }
        }

        private void OnPropertyChanged(string strPropertyName)
        {
            PropertyChangedEventHandler eve = PropertyChanged;
            if (eve != null)
                eve(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
