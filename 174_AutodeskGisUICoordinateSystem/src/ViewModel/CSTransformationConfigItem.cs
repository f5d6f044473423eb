namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    using Autodesk.Gis.Map.SpatialReferenceMgd;
    using System;

    /// <summary>
    /// A class represents the data item that used to set the datum transformation-settings.
    /// </summary>
    public class CSTransformationConfigItem : IEquatable<CSTransformationConfigItem>
    {
        #region operator

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="item1">The first object of type <see cref="CSTransformationConfigItem "/> to compare.</param>
        /// <param name="item2">The second object of type <see cref="CSTransformationConfigItem "/> to compare.</param>
        /// <returns>true if objA and objB are equal; otherwise, false. If both objA and objB are null, the method returns true.</returns>
        public static bool operator == (CSTransformationConfigItem item1, CSTransformationConfigItem item2)
        {
            // Casting to object makes these null checks use reference comparison, so they never
            // call back into this operator and recurse.
            if((item1 as object) == null || (item2 as object) == null)
            {
                // When either side is null, the result is true only if both are null.
                return Object.Equals(item1, item2);
            }
            return item1.Equals(item2);
        }

        /// <summary>
        /// Determines whether the specified objects are inequal.
        /// </summary>
        /// <param name="item1">The first object of type <see cref="CSTransformationConfigItem "/> to compare.</param>
        /// <param name="item2">The second object of type <see cref="CSTransformationConfigItem "/> to compare.</param>
        /// <returns>false if objA and objB are equal; otherwise, true. If both objA and objB are null, the method returns false.</returns>
        public static bool operator != (CSTransformationConfigItem item1, CSTransformationConfigItem item2)
        {
            // Mirrors operator ==, so a != b always equals !(a == b), including when either side
            // is null.
            if((item1 as object) == null || (item2 as object) == null)
            {
                return !Object.Equals(item1, item2);
            }
            return !item1.Equals(item2);
        }
        #endregion

        #region constructor

        /// <summary>
        /// <see cref="CSTransformationConfigItem"/> Constructor.
        /// </summary>
        public CSTransformationConfigItem()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Starts empty rather than null so that GetHashCode and the string comparisons in Equals
        /// work on a new item.
        /// </summary>
        private string sourceCode = string.Empty;

        /// <summary>
        /// Gets or sets the source coordinate system code of source.
        /// </summary>
        public string SourceCode
        {
            get { return sourceCode; }
            set
            {
                sourceCode = value;
                // The existence flag is refreshed on every assignment, so it always matches the
                // current code.
                IsSourceCSExist = AcMapCoordinateSystem.IsCodeExists(sourceCode);
            }
        }

        private string targetCode = string.Empty;

        /// <summary>
        /// Gets or sets the target coordinate system code of source.
        /// </summary>
        public string TargetCode
        {
            get { return targetCode; }
            set
            {
                targetCode = value;
                IsTargetCSExist = AcMapCoordinateSystem.IsCodeExists(targetCode);
            }
        }

        /// <summary>
        /// Starts empty rather than null so the existence checks never see a null name.
        /// </summary>
        private string transformationName = string.Empty;

        /// <summary>
        /// Gets or sets the transformation name.
        /// </summary>
        public string TransformationName
        {
            get { return transformationName; }
            set
            {
                transformationName = value;

                // The existence check depends on the source type. If this setter runs before
                // TransformationSourceType is assigned, the flag is computed against the old type;
                // the TransformationSourceType setter recomputes it, so either order ends
                // consistent.
                if(transformationSourceType == AcMapTransformationSourceType.GeodeticPath)
                {
                    IsTransformationExist = AcMapGeodeticPath.IsCodeExists(transformationName);
                }
                else if(transformationSourceType == AcMapTransformationSourceType.GeodeticTransformation)
                {
                    IsTransformationExist= AcMapGeodeticTransformation.IsCodeExists(transformationName);
                }
                else
                {
                    // Any other source type, such as None, counts as not existing.
                    IsTransformationExist = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the remarks.
        /// </summary>
        public string Note { get; set; }

        private AcMapTransformationSourceType transformationSourceType;

        /// <summary>
        /// Gets or sets the type of <see cref="CSTransformationItem"/>'s source.
        /// </summary>
        public AcMapTransformationSourceType TransformationSourceType
        {
            get { return transformationSourceType; }
            set
            {
                transformationSourceType = value;
                // Repeats the TransformationName check so the flag stays right whichever property
                // is set last.
                if(transformationSourceType == AcMapTransformationSourceType.GeodeticPath)
                {
                    IsTransformationExist = AcMapGeodeticPath.IsCodeExists(transformationName);
                }
                else if(transformationSourceType == AcMapTransformationSourceType.GeodeticTransformation)
                {
                    IsTransformationExist = AcMapGeodeticTransformation.IsCodeExists(transformationName);
                }
                else
                {
                    IsTransformationExist = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of <see cref="AcMapTransformationConfigTargetType"/>'s source.
        /// </summary>
        public AcMapTransformationConfigTargetType TransformationConfigTargetType { get; set; }

        /// <summary>
        /// Gets a value indicating whether the source coordinate system is exist.
        /// </summary>
        public bool IsSourceCSExist { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the target coordinate system is exist.
        /// </summary>
        public bool IsTargetCSExist { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the transformation is exist.
        /// </summary>
        public bool IsTransformationExist { get; private set; }

        #endregion


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(CSTransformationConfigItem other)
        {
            if (other == null)
            {
                return false;
            }
            // Identity is the source code, the target code and the target type, with the codes
            // compared case-insensitively. TransformationName and Note are ignored, so an edited
            // item equals the entry it replaces in the settings list.
            if (string.Equals(SourceCode, other.SourceCode, StringComparison.CurrentCultureIgnoreCase) &&
                string.Equals(TargetCode, other.TargetCode, StringComparison.CurrentCultureIgnoreCase) &&
                 TransformationConfigTargetType == other.TransformationConfigTargetType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Determines whether the specified System.Object is equal to the current <see cref="CSTransformationConfigItem "/> instance.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current <see cref="CSTransformationConfigItem "/> instance.</param>
        /// <returns>true if the specified System.Object is equal to the current <see cref="CSTransformationConfigItem "/> instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            CSTransformationConfigItem item = obj as CSTransformationConfigItem;
            if (item == null)
            {
                return false;
            }
            return Equals(item);
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="CSTransformationConfigItem "/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same three fields as Equals. The codes are hashed ignoring case,
            // as Equals compares them, so equal items get equal hashes. A null code throws here.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(SourceCode) ^
                   StringComparer.CurrentCultureIgnoreCase.GetHashCode(TargetCode) ^
                   TransformationConfigTargetType.GetHashCode();
        }
    }
}
