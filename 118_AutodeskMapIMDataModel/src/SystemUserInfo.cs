namespace Autodesk.Map.IM.DataModel
{
    using System;
    using System.Collections.ObjectModel;

    using Autodesk.Map.IM.Data;

    using JetBrains.Annotations;

    /// <summary>
    /// Version and progress details shown to the user while the data model is upgraded.
    /// </summary>
    public class SystemUserInfo
    {
        public SystemUserInfo([NotNull] VersionNumber latestDataModelVersion, [CanBeNull] ObservableCollection<InformationCollectionEntry> informationItems = null)
        {
            if (latestDataModelVersion == null)
            {
                throw new ArgumentNullException("latestDataModelVersion");
            }

            // The latest version is fixed at construction, whereas the current version may be
            // assigned later and stays null until it is known.
            this.LatestDataModelVersion = latestDataModelVersion;

            // A missing collection is replaced by an empty one, so InformationItems is never null;
            // a collection that is passed in is kept as the same instance, so the caller still
            // sees later additions.
            this.InformationItems = informationItems ?? new ObservableCollection<InformationCollectionEntry>();
        }

        /// <summary>
        /// The datamodel version currently installed in the system.
        /// </summary>
        [CanBeNull]
        public VersionNumber CurrentDataModelVersion { get; set; }

        /// <summary>
        /// The latest available datamodel version.
        /// </summary>
        [NotNull]
        public VersionNumber LatestDataModelVersion { get; private set; }

        /// <summary>
        /// Additional information items to display.
        /// </summary>
        [NotNull]
        public ObservableCollection<InformationCollectionEntry> InformationItems { get; private set; }
    }

    /// <summary>
    /// Represents an information item to display.
    /// </summary>
    public class InformationCollectionEntry
    {
        /// <summary>
        /// The key to display.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The value to display.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The information status
        /// </summary>
        public InformationStatus Status { get; set; }
    }
}
