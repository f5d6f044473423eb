using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Internal;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents a feature class.
    /// </summary>
    public sealed partial class FeatureClass : Table, IJobTable, IEquatable<FeatureClass>, IEnumerable<Feature>
    {
        /// <summary>
        /// Used to log the performance of several critical processes in the Map Data sub system.
        /// </summary>
        static ILog LogPerformance = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

        /// <summary>
        /// The default text to use when representing a feature from the feature class.
        /// </summary>
        public static string DefaultRepresentation = Resources.DefaultFeatureRepresentation;
#pragma warning disable 1591
        /// <summary>
        /// Orders feature classes for display by caption, falling back to the name when the caption
        /// is null or empty. Nulls sort before any feature class, and two nulls compare equal.
        /// </summary>
        public class FeatureClassByCaptionComparer : IComparer<FeatureClass>
        {
            private static FeatureClassByCaptionComparer comparer;

            [NotNull]
            public static FeatureClassByCaptionComparer Instance
            {
                get
                {
                    // Lazy creation without a lock: two threads racing here may each build an
                    // instance. This is harmless because the comparer holds no state and any
                    // instance gives the same result.
                    if (comparer == null)
                        comparer = new FeatureClassByCaptionComparer();

                    return comparer;
                }
            }

            private FeatureClassByCaptionComparer() { }

            public int Compare([CanBeNull] FeatureClass x, [CanBeNull] FeatureClass y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;

                    return -1;
                }

                if (y == null)
                    return 1;

                // An empty caption counts as missing, so a class with an empty caption sorts by
                // its name instead.
                string xValue = string.IsNullOrEmpty(x.Caption) ? x.Name : x.Caption;
                string yValue = string.IsNullOrEmpty(y.Caption) ? y.Name : y.Caption;
                // Culture-sensitive and case-sensitive, so the order can differ between UI
                // cultures. FeatureClassNameComparer differs: it uses the invariant culture and
                // ignores case.
                return string.Compare(xValue, yValue, StringComparison.CurrentCulture);
            }
        }
#pragma warning restore 1591

        /// <summary>
        /// Pairs each feature class type with a one-letter code. Each type and each letter appears
        /// only once, so a lookup in either direction finds at most one match.
        /// </summary>
        private static readonly KeyValuePair<FeatureClassType, char>[] FcTypeToCharacter =
        {
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Attribute, 'T'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Label, 'A'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Point, 'P'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.LineString, 'L'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Polygon, 'O'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Collection, 'C'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Dimension, 'M'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Centroid, 'E'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.CompoundLineString, 'I'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.CompoundPolygon, 'S'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Basic, 'B'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.View, 'V'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.Relationship, 'R'),
            new KeyValuePair<FeatureClassType, char>(FeatureClassType.TextLine, 'X')
        };

        #region View

        /// <summary>
        /// Finds the strings used to represent features in the feature class for the given collection of identifiers.
        /// </summary>
        /// <param name="fids">The collection of identifiers.</param>
        /// <param name="template">The string with fields to represent features in the feature class.</param>
        /// <param name="representations">
        /// The strings that represent the respective features in the feature class.
        /// </param>
        /// <returns>
        /// True when the template is valid for some (this) feature class and false otherwise.
        /// </returns>
        /// <example>
        /// Assuming the following template:
        /// <code>"@{Name}{Population}"</code>
        /// It will produce strings like "Montreal800000" and "Toronto700000".
        /// </example>
        /// <exception cref="InvalidRepresentationFormatException">Thrown when the template
        /// cannot be used to instantiate the representations, that is if it is malformed.</exception>
        public bool GetStringForUser([NotNull] IEnumerable<long> fids, [NotNull] string template, [CanBeNull] out ITbDictionary<long,string> representations)
        {
            // Only fids is checked here; a null template reaches
            // FeatureRepresentationHelper.GetAttributeNames unchecked.
            if (fids == null) throw new ArgumentNullException(nameof(fids));

            // Get the names of the attributes that are needed by the template
            ICollection<string> attributeNames;
            // An unusable template gives false with a null dictionary, and no database query runs.
            if (!FeatureRepresentationHelper.GetAttributeNames(this, template, out attributeNames))
            {
                representations = null;
                return false;
            }

            // If "ID" is in the collection of attributes the remove it and
            // set a flag saying "ID" was in the collection
            bool idInCollection = false;
            // Maps each attribute name to its position in the template's attribute list. The
            // helper reads values from the object array at these same positions, so the array
            // order must match this order.
            var tempDict = new HashMap<string, int>();
            foreach (string s in attributeNames)
            {
                if (String.Equals(Attributes.PrimaryKey.Name, s, StringComparison.Ordinal))
                    idInCollection = true;
                // Add fails on a duplicate key, so this relies on GetAttributeNames returning each
                // name only once.
                tempDict.Add(s, tempDict.Count);
            }

            // fids is enumerated here and again below, so a lazy or single-pass sequence is read
            // more than once.
            representations = new HashMap<long,string>(fids.Count());

            // If attributes was empty the only thing in the representation is due to literals, so
            // just get the string normally and add it to the collection for every member of fids
            if (attributeNames.Count == 0)
            {
                // A template made only of literals gives the same text for every fid. The helper
                // reads no values, so an empty array is enough.
                var temp = new object[0];
                var helper = FeatureRepresentationHelper.Create(this, tempDict, temp);

                foreach (long fid1 in fids)
                {
                    // Duplicate fids in the input are skipped, so each id keeps the first
                    // representation made for it.
                    if (!representations.ContainsKey(fid1))
                    {
                        string representation;
                        helper.GetStringForUser(template, out representation);
                        representations.Add(fid1, representation);
                    }
                }
                return true;
            }

            // If one attribute is in the template and its the id, don't cache the helper
            // For good performance don't make any caches of the object
            if (attributeNames.Count == 1 && idInCollection)
            {
                // When the id is the only field, its value is the fid itself. The text is built
                // straight from the input ids with no database query, so ids that match no stored
                // feature still get a representation.
                var temp = new object[] {null};
                var helper = FeatureRepresentationHelper.Create(this, tempDict, temp);
                foreach (long fid1 in fids)
                {
                    if (!representations.ContainsKey(fid1))
                    {
                        temp[0] = fid1;
                        string representation;
                        helper.GetStringForUser(template, out representation);
                        representations.Add(fid1, representation);
                    }
                }
                return true;
            }

            // This check comes after the two shortcuts, so they still work when the class has no
            // backing table.
            if (ITable == null)
            {
                throw new TableNotFoundException(tableName);
            }

            var attributes = new List<KeyValuePair<IAttribute, Type>>();
            var fidIndex = -1;
            var attrIndex = 0;
            foreach (string attribute in attributeNames)
            {
                // Try to get the desired attribute from the diskRepresentation table.
                IAttribute diskRepAttribute;
                if (ITable.TryGetAttribute(attribute, out diskRepAttribute))
                {
                    // The primary key column is read as long so that the cast to long below
                    // succeeds. Its position is recorded so each row can be matched back to its
                    // fid.
                    if (idInCollection && String.Equals(
                        Attributes.PrimaryKey.Name, diskRepAttribute.Name, StringComparison.Ordinal))
                    {
                        fidIndex = attrIndex;
                        attributes.Add(new KeyValuePair<IAttribute, Type>(diskRepAttribute, typeof(long)));
                    }
                    else
                    {
                        attributes.Add(new KeyValuePair<IAttribute, Type>(diskRepAttribute, null));
                    }
                }
                else
                {
                    // A template name that the table does not have is filled with the primary key
                    // value. This keeps column positions aligned with the template's attribute
                    // list.
                    attributes.Add(new KeyValuePair<IAttribute, Type>(Attributes.PrimaryKey.IAttribute, typeof(long)));
                }
                ++attrIndex;
            }

            // When the template does not use the id, the primary key is added as an extra last
            // column. Its index is beyond attributeNames.Count, so it never reaches the helper's
            // value array. Example: with 2 template fields, fidIndex is 2 and the helper sees
            // row[0] and row[1].
            if (!idInCollection)
            {
                // Add the fid (primary key) value to the KVP used for grabbing the features.
                fidIndex = attrIndex++;
                attributes.Add(new KeyValuePair<IAttribute, Type>(Attributes.PrimaryKey.IAttribute, typeof(long)));
            }

            var temp1 = new object[attributeNames.Count];
            // The same value array is refilled for each row. The helper reads it at the time
            // GetStringForUser is called, so each string must be built before the next row
            // overwrites the array.
            var aHelper = FeatureRepresentationHelper.Create(this, tempDict, temp1);
            // The fids are split into several IN conditions, each with its own parameters. A fid
            // that appears under more than one condition is caught by the duplicate check below.
            foreach (KeyValuePair<string, IList<DataParameter>> pair in DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, fids, Attributes.PrimaryKey))
            {
                foreach (object[] row in ITable.Select(attributes.ToArray(), pair.Key, pair.Value))
                {
                    // Ids with no stored feature return no row, so they are left out of the result
                    // dictionary.
                    var currentFid = (long)row[fidIndex];

                    // Skip this one if the FID is already in the dictionary
                    if (representations.ContainsKey(currentFid))
                        continue;

                    // Set the parameters for the attribute helper
                    for (int i = 0; i < attributeNames.Count; ++i)
                    {
                        temp1[i] = row[i];
                    }

                    // Get the string and add it to the dictionary
                    string result;
                    aHelper.GetStringForUser(template, out result);
                    representations.Add(currentFid, result);
                }
            }

            return true;
        }

        #endregion View

        #region IEnumerable<Feature> Members

        /// <inheritdoc />
        [NotNull]
        IEnumerator<Feature> IEnumerable<Feature>.GetEnumerator()
        {
            // Wraps each base row in a Feature. The explicit IEnumerable<Feature> enumerator and
            // the Row enumerator below therefore yield the same wrapped features.
            using (IEnumerator<Row> baseEnumerator = GetBaseEnumerator())
            while (baseEnumerator.MoveNext())
            {
                yield return new Feature(baseEnumerator.Current);
            }
        }

        /// <inheritdoc />
        protected override IEnumerator<Row> GetRowEnumerator()
        {
            using (IEnumerator<Row> baseEnumerator = GetBaseEnumerator())
            while (baseEnumerator.MoveNext())
            {
                yield return new Feature(baseEnumerator.Current);
            }
        }

        /// <summary>
        /// Gives the iterators below a way to reach Table's row enumeration, since base calls
        /// cannot be made from inside an iterator.
        /// </summary>
        [NotNull]
        private IEnumerator<Row> GetBaseEnumerator()
        {
            return base.GetRowEnumerator();
        }

        #endregion
    }
}
