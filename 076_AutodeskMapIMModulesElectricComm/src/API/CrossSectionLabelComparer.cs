namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using System.Collections.Generic;
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// Comparer that compares the portion of feature cross section label
    /// that is significant when evaluating duplicate. The attributes used are
    /// LABEL_DEF_ID and FID_PARENT
    /// </summary>
    internal class CrossSectionLabelComparer : IEqualityComparer<Feature>
    {
        /// <summary>
        /// Compares the LABEL_DEF_ID and FID_PARENT attributes
        /// between two features.
        /// </summary>
        /// <param name="x">the first feature</param>
        /// <param name="y">the second feature</param>
        /// <returns>True if the features are equal, false otherwise</returns>
        public bool Equals(Feature x, Feature y)
        {
            const string attLabelDefId = "LABEL_DEF_ID";
            const string attFidParent = "FID_PARENT";
            // Two nulls are equal. One null against a feature is never equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null)
            {
                return false;
            }
            if (y == null)
            {
                return false;
            }

            // get the Attribs
            Attribute xa = x.Attributes[attLabelDefId];
            Attribute ya = y.Attributes[attLabelDefId];
            Attribute xb = x.Attributes[attFidParent];
            Attribute yb = y.Attributes[attFidParent];

            // A missing or null LABEL_DEF_ID or FID_PARENT makes two features unequal, even to an
            // identical copy. Such features are never treated as duplicates.
            if (xa == null || ya == null)
            {
                return false;
            }
            if (xb == null || yb == null)
            {
                return false;
            }
            if (xa.IsDBNull || ya.IsDBNull)
            {
                return false;
            }
            if (xb.IsDBNull || yb.IsDBNull)
            {
                return false;
            }

            // Duplicates require the same label definition and the same parent. For example, (7,
            // 100) equals (7, 100) but not (7, 101).
            return xa.ValueLong == ya.ValueLong && xb.ValueLong == yb.ValueLong;
        }

        /// <summary>
        /// return the hashcode of the significant attributes
        /// </summary>
        /// <param name="obj">the features</param>
        /// <returns>hashcode of the features attributes contributing to
        /// equality.</returns>
        public int GetHashCode(Feature obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Create a hashcode for the Attributes in equivalence.

            // Since some types do not allow null the default value is 
            // zero. 
            long xa = 0;
            // Missing or null values hash as 0. That is consistent with Equals, since features
            // with such values are never equal to anything except themselves.
            long ya = 0;
            if (obj.Attributes["LABEL_DEF_ID"] != null && !obj.Attributes["LABEL_DEF_ID"].IsDBNull)
            {
                xa = obj.Attributes["LABEL_DEF_ID"].ValueLong;
            }
            if (obj.Attributes["FID_PARENT"] != null && !obj.Attributes["FID_PARENT"].IsDBNull)
            {
                ya = obj.Attributes["FID_PARENT"].ValueLong;
            }

            // XOR makes swapped values collide, for example (7, 100) and (100, 7) hash alike.
            // Equals still tells them apart.
            return xa.GetHashCode() ^ ya.GetHashCode();
        }
    }
}
