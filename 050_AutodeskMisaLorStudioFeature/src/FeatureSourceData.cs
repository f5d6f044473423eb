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
        private string username;
        private string password;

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
            set
            {
                configurationDocument = value;
                OnStringChanged(StringChanged.PropertyEnum.ConfigurationDocument, value);
            }
        }

        /// <summary>The user name the feature source connects with.</summary>
        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                OnStringChanged(StringChanged.PropertyEnum.Username, value);
            }
        }

        /// <summary>The password the feature source connects with.</summary>
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnStringChanged(StringChanged.PropertyEnum.Password, value);
            }
        }

        public delegate void FeatureSourceDataChangedEventHandler(EventArgs eventArgs);

        /// <summary>Raised when the credentials or the configuration document change.</summary>
        public event FeatureSourceDataChangedEventHandler FeatureSourceDataChanged;

        private void OnStringChanged(StringChanged.PropertyEnum property, string newValue)
        {
            FeatureSourceDataChangedEventHandler handler = FeatureSourceDataChanged;
            if (handler != null)
            {
                handler(new StringChanged(property, newValue));
            }
        }

        /// <summary>The change of one of the data's texts, with its new value.</summary>
        public class StringChanged : EventArgs
        {
            public enum PropertyEnum
            {
                Username,
                Password,
                ConfigurationDocument
            }

            public StringChanged(PropertyEnum property, string newValue)
            {
                Property = property;
                NewValue = newValue;
            }

            public PropertyEnum Property { get; private set; }

            public string NewValue { get; private set; }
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
