using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.Plot.Data.ImportExport
{
    /// <summary>
    /// The XmlImportLogListener class
    /// </summary>
    public sealed class XmlImportLogListener : IDisposable
    {
        #region Fields
        /// <summary>
        /// List to store rename folders
        /// </summary>
        List<KeyValuePair<string, string>> renamedFolders = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// List to store invalid plotBase
        /// </summary>
        List<KeyValuePair<string, ICollection<string>>> invalidPlotBases = new List<KeyValuePair<string, ICollection<string>>>();

        /// <summary>
        /// Multihashmap to store the imported plotbases
        /// </summary>
        MultiHashMap<long, IPlotBase, List<IPlotBase>> importedPlotBases = new MultiHashMap<long, IPlotBase, List<IPlotBase>>(ContainerManipulators.ListManipulator<IPlotBase>.Instance);

        /// <summary>
        /// List to store renamedtemplates
        /// </summary>
        List<KeyValuePair<string, string>> renamedTemplates = new List<KeyValuePair<string, string>>();
        #endregion //Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImportLogListener" /> class.
        /// </summary>
        /// <param name="xmlImporter">The XML importer.</param>
        public XmlImportLogListener(XmlPlotLibraryImporter xmlImporter)
        {
            // The listener subscribes to the importer's events right away, so a null importer is
            // rejected here rather than failing later in AttachEvent.
            if (xmlImporter == null)
            {
                throw new ArgumentNullException("xmlImporter");
            }

            this.XmlImporter = xmlImporter;
            // Subscribing in the constructor means only events raised after construction are
            // recorded; Dispose must be called to unsubscribe, otherwise the importer keeps this
            // listener reachable.
            this.AttachEvent(true);
        }
        #endregion // Constructor

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Removal uses new delegates built from the same handler methods and target, which C#
            // delegate equality matches, so the handlers attached in the constructor are really
            // detached.
            this.AttachEvent(false);
        }

        #endregion // IDisposable Members

        #region Methods
        /// <summary>
        /// Attached the event handler if true otherwise remove them.
        /// </summary>
        private void AttachEvent(bool attach)
        {
            if (attach)
            {
                XmlImporter.PlotFolderRenamed += new EventHandler<PlotFolderRenamedEventArgs>(HandlePlotFolderRenamed);
                XmlImporter.InvalidPlotBaseFound += new EventHandler<InvalidPlotBaseEventArgs>(HandleInvalidPlotBaseFound);
                XmlImporter.PlotBaseImported += new EventHandler<PlotBaseImportedEventArgs>(HandlePlotBaseImported);

            }
            else
            {

                XmlImporter.PlotFolderRenamed -= new EventHandler<PlotFolderRenamedEventArgs>(HandlePlotFolderRenamed);
                XmlImporter.InvalidPlotBaseFound -= new EventHandler<InvalidPlotBaseEventArgs>(HandleInvalidPlotBaseFound);
                XmlImporter.PlotBaseImported -= new EventHandler<PlotBaseImportedEventArgs>(HandlePlotBaseImported);
            }
        }
        #endregion // Methods

        #region Properties
        /// <summary>
        /// Gets an enumeration of the renamed folders.
        /// </summary>
        /// <value>The renamed folders.</value>
        public IEnumerable<KeyValuePair<string, string>> RenamedFolders
        {
            get
            {
                return this.renamedFolders;
            }
        }
        /// <summary>
        /// Gets an enumeration of the invalid in the XML encountered invalid plotbases.
        /// </summary>
        /// <value>The invalid plot bases.</value>
        /// <remarks>
        /// The key is the name of the invalid plotBase. The value is a list of validation error descriptions
        /// </remarks>
        public IEnumerable<KeyValuePair<string, ICollection<string>>> InvalidPlotBases
        {
            get
            {
                return this.invalidPlotBases;
            }
        }

        /// <summary>
        /// Gets an enumeration of the  >key-value< pairs in the log <i>XML log</i>
        /// </summary>
        /// <value>The imported plot bases.</value>
        /// <remarks>
        /// The key is the id of the plotBase as it is in the XML document. The value is the  created instance.
        /// </remarks>
        public IEnumerable<KeyValuePair<long, IPlotBase>> ImportedPlotBases
        {
            get
            {
                // The multimap keeps a list per XML id, but HandlePlotBaseImported stores at most
                // one value per key, so each id yields exactly one pair.
                foreach (KeyValuePair<long, ICollection<IPlotBase>> pair in this.importedPlotBases)
                {
                    foreach (IPlotBase plotBase in pair.Value)
                    {
                        yield return new KeyValuePair<long, IPlotBase>(pair.Key, plotBase);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of the templates whose name was changed.
        /// </summary>
        /// <value>The renamed templates.</value>
        /// <remarks>
        /// The key is the name of the template in the XML file and the value the actual name in the database
        /// </remarks>
        public IEnumerable<KeyValuePair<string, string>> RenamedTemplates
        {
            get
            {
                return this.renamedTemplates;
            }
        }
        /// <summary>
        /// Gets the XML importer.
        /// </summary>
        /// <value>The XML importer.</value>
        public XmlPlotLibraryImporter XmlImporter
        {
            get;
            private set;
        }
        #endregion //Properties

        #region EventHandler
        /// <summary>
        /// Handlers for the event plot folder renamed
        /// </summary>
        void HandlePlotFolderRenamed(object sender, PlotFolderRenamedEventArgs e)
        {
            this.renamedFolders.Add(new KeyValuePair<string, string>(e.XmlGroupName, e.NewGroupName));
        }
        /// <summary>
        /// Handlers for the plot base invalid
        /// </summary>
        void HandleInvalidPlotBaseFound(object sender, InvalidPlotBaseEventArgs e)
        {
            this.invalidPlotBases.Add(new KeyValuePair<string, ICollection<string>>(e.XmlPlotBaseName, e.ValidationErrors));
        }

        /// <summary>
        /// Handlers for the event plot bse imported
        /// </summary>
        void HandlePlotBaseImported(object sender, PlotBaseImportedEventArgs e)
        {
            // Only the first instance reported for an XML id is kept; later reports for the same
            // id are ignored, and they also add no renamed-template entry.
            if (this.importedPlotBases.ContainsKey(e.XmlPlotBaseId))
            {
                // since there may exist duplicates, check that this entry does NOT already exist in the list
                return;
            }
            this.importedPlotBases.AddValue(e.XmlPlotBaseId, e.ImportedPlotBase);

            // Every imported plot base is recorded above, but only templates go on to the rename
            // check.
            bool isTemplate = e.ImportedPlotBase is IPlotTemplate;
            if (!isTemplate)
            {
                // not interessted since we only want to log templates
                return;
            }

            string xmlName = e.XmlPlotBaseName;
            string dbName = e.ImportedPlotBase.Name;
            // The comparison is ordinal and case-sensitive, so a template whose name differs only
            // by letter case counts as renamed. A null XML name would throw here.
            if (!xmlName.Equals(dbName))
            {
                this.renamedTemplates.Add(new KeyValuePair<string, string>(xmlName, dbName));
            }
        }
        #endregion //EventHandler

    }
}
