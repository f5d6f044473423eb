using System;
using System.IO;
using System.Text;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// The resource data of a feature source: its data files and the configuration document that
    /// its ConfigurationDocument names, kept until the feature source is saved.
    /// </summary>
    public class FeatureSourceData
    {
        private DataFilesBuffer dataFiles = new DataFilesBuffer();
        private string configurationDocument;

        public DataFilesBuffer DataFiles
        {
            get { return dataFiles; }
        }

        /// <summary>
        /// The text of the configuration document; null when the feature source has none.
        /// </summary>
        public string ConfigurationDocument
        {
            get { return configurationDocument; }
            set { configurationDocument = value; }
        }

        /// <summary>
        /// Reads the data of an existing feature source; the configuration document is read when
        /// the source holds a data stream of that name.
        /// </summary>
        public static FeatureSourceData Open(FeatureSourceInfo existingFeatureSource, string configurationDocumentName)
        {
            FeatureSourceData data = new FeatureSourceData();
            data.dataFiles = DataFilesBuffer.Open(existingFeatureSource);
            if (!string.IsNullOrEmpty(configurationDocumentName)
                && Array.IndexOf(existingFeatureSource.EnumerateDataStreams(), configurationDocumentName) != -1)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    existingFeatureSource.GetData(configurationDocumentName, stream);
                    data.configurationDocument = Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            return data;
        }

        /// <summary>
        /// Writes the data files and, when there is one, the configuration document under its name
        /// into the destination.
        /// </summary>
        public void SaveChanges(FeatureSourceInfo destination, FeatureSourceInfo copyFrom, string configurationDocumentName)
        {
            dataFiles.SaveChanges(destination, copyFrom);
            if (!string.IsNullOrEmpty(configurationDocumentName) && configurationDocument != null)
            {
                destination.AddDataAsStream(configurationDocumentName, new MemoryStream(Encoding.UTF8.GetBytes(configurationDocument)));
            }
        }
    }
}
