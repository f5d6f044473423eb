/*
 * Reads and writes island-map settings in the document settings database, in a section named after
 * the plot settings' theme plus a fixed suffix. The FeatureClasses getter builds a per-document
 * cache on first use by parsing a semicolon-separated list of feature class ids. The setter writes
 * each given document's ids back and clears the cache, so the next read parses the stored strings
 * again. Buffer distances are kept in the connection's document settings under keys made from a
 * base key and an index of 1 or more.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    ///<summary>Internal implementation of <see cref="IPlotIslandMapSettings"/></summary>
    internal class IslandMapSettings : IPlotIslandMapSettings
    {
        /// <summary>
        /// Settings section name for every read and write here, set once in the constructor.
        /// </summary>
        private String theme;
        const string THEMEEXTENSION = ".IslandMap";
        const string IslandMapFeatureClassKey = "PERIMETER_CLASSES";
        const string IslandMapBufferDistanceBaseKey = "BUFFER_DISTANCE_";
        const char DefaultSeparator = ';';

        private IPlotSettings settings;

        /// <summary>
        /// Per-document cache of parsed feature classes; null until the first get and reset to null
        /// by every set.
        /// </summary>
        private IDictionary<Document, ICollection<FeatureClass>> featureClasses;

        /// <summary>
        /// Creates a new instance of island map settings wrapping the specified plot settings.
        /// </summary>
        /// <param name="settings">the settings serving as the base to build the implementation on</param>
        /// <exception cref="ArgumentNullException"><paramref name="settings"/> is null</exception>
        public IslandMapSettings(IPlotSettings settings)
        {
            if (null == settings)
            {
                throw new ArgumentNullException("settings");
            }
            this.settings = settings;
            // For example, a plot theme "Plot" gives the section "Plot.IslandMap".
            this.theme = settings.Theme + THEMEEXTENSION;
        }

        ///<inheritdoc/>
        public IDictionary<Document, ICollection<FeatureClass>> FeatureClasses
        {
            get
            {
                if (null == featureClasses)
                {
                    IDictionary<Document, ICollection<FeatureClass>> tempFeatureClasses = new Dictionary<Document, ICollection<FeatureClass>>();
                    foreach (Document document in settings.Connection.Document.Documents)
                    {
                        TBConnection connection = document.Connection;
                        Database documentSettings = document.Settings;
                        // A missing entry reads as an empty string, which leaves that document
                        // with an empty collection.
                        String classesString = documentSettings.ReadString(theme, IslandMapFeatureClassKey, Dependency.Project, String.Empty);
                        ICollection<FeatureClass> mapFeatureClasses = new List<FeatureClass>();
                        // The collection is added before parsing, so every document of the
                        // connection gets a key even when nothing valid is stored.
                        tempFeatureClasses.Add(document, mapFeatureClasses);
                        if (!String.IsNullOrEmpty(classesString))
                        {
                            CultureInfo culture = CultureInfo.InvariantCulture;
                            long id;
                            String[] tokens = classesString.Split(DefaultSeparator);
                            foreach (string token in tokens)
                            {
                                // Empty tokens, non-numeric tokens and ids of 0 or less are
                                // skipped; "12;;x;-3;7" looks up only 12 and 7.
                                if (!String.IsNullOrEmpty(token)
                                    && Int64.TryParse(token, NumberStyles.Number, culture, out id)
                                    && id > 0)
                                {
                                    FeatureClass featureClass = connection.FeatureClasses[id];
                                    // Ids that resolve to null or to a non-polygon class are
                                    // dropped without error.
                                    if (null != featureClass && FeatureClassType.Polygon == featureClass.Type)
                                    {
                                        mapFeatureClasses.Add(featureClass);
                                    }
                                }
                            }
                        }
                    }
                    // The cache is published only after all documents are parsed, so an exception
                    // in the loop leaves it null.
                    featureClasses = tempFeatureClasses;
                }
                return featureClasses;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException();
                }
                // Documents missing from the value keep their stored string; an invalid class
                // throws after earlier documents have already been written.
                foreach (KeyValuePair<Document, ICollection<FeatureClass>> documentKeyValuePair in value)
                {
                    CultureInfo culture = CultureInfo.InvariantCulture;
                    StringBuilder sb = new StringBuilder();
                    foreach (var featureClass in documentKeyValuePair.Value)
                    {
                        if (null == featureClass || featureClass.Type != FeatureClassType.Polygon)
                        {
                            throw new ArgumentException("At least one feature class is either null or not of type Polygon");
                        }
                        sb.Append(featureClass.ID.ToString(culture)).Append(DefaultSeparator);
                    }
                    int length;
                    // Ids 5 and 9 build "5;9;", which becomes "5;9"; an empty collection writes an
                    // empty string.
                    if ((length = sb.Length) > 0)
                    {
                        //remove last ';'
                        sb.Remove(length - 1, 1);
                    }
                    Database documentSettings = documentKeyValuePair.Key.Settings;
                    documentSettings.Write(theme, IslandMapFeatureClassKey, Dependency.Project, sb.ToString());
                }
                // Clearing the cache makes the next get reread the stored strings and apply its
                // filters again.
                featureClasses = null;
            }
        }

        ///<inheritdoc/>
        public double GetBuffer(int index)
        {
            if (index <= 0)
            {
                throw new ArgumentOutOfRangeException("index", "The buffer index must not be less than 1");
            }

            Database documentSettings = settings.Connection.Document.Settings;
            // Index 2 gives the key "BUFFER_DISTANCE_2"; GetBuffer and SetBuffer build keys the
            // same way, so their indices match.
            string name = IslandMapBufferDistanceBaseKey + index.ToString(CultureInfo.InvariantCulture);
            // Double.MinValue is the default for a missing entry and is reported to callers as
            // NaN.
            double mapBufferWidth = documentSettings.ReadDouble(new string[] { theme }, name, Dependency.Project, Double.MinValue);
            if (Double.MinValue.Equals(mapBufferWidth))
            {
                return Double.NaN;
            }
            else
            {
                return mapBufferWidth;
            }
        }

        ///<inheritdoc/>
        public void SetBuffer(int index, double bufferValue)
        {
            if (index < 1)
            {
                throw new ArgumentOutOfRangeException("index", "The buffer index must not be less than 1");
            }
            // Zero is accepted as a buffer; only negative, NaN and infinite values are rejected.
            if (Double.IsNaN(bufferValue) || Double.IsInfinity(bufferValue) || bufferValue < 0)
            {
                throw new ArgumentOutOfRangeException("buffer", "The buffer value has to be valid double number greater than or equal to 0");
            }
            Database documentSettings = settings.Connection.Document.Settings;
            string name = IslandMapBufferDistanceBaseKey + index.ToString(CultureInfo.InvariantCulture);
            documentSettings.Write(theme, name, Dependency.Project, bufferValue);
        }
    }
}
