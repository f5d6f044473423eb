using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// This class holds the spatial operation information (UI).
    /// </summary>
    internal class SpatialOperationDefinitionHolder : SpatialOperationDefinition, IExtensionDescriptor
    {
        #region Members

        string tag;
        string text;
        int index;

        /// <summary>
        /// SelectionType and BoundaryType are forwarded to this wrapped definition rather than
        /// taken from the inherited state.
        /// </summary>
        SpatialOperationDefinition spatialOperation;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="operationDef">Specific spatial operation definition.</param>
        public SpatialOperationDefinitionHolder(SpatialOperationDefinition operationDef)
        {
            // Must be assigned first, because ResourceName, read two lines below, dereferences
            // spatialOperation. A null operationDef throws on the next line.
            spatialOperation = operationDef;
            // The boundary type name becomes the initial Tag. Tag is also Name, so it decides the
            // order under DescriptorNameComparer.
            tag = operationDef.BoundaryType.ToString();
            // The localized text is resolved only once here; it changes afterwards only when Text
            // is assigned.
            text = LocalizedStrings.GetString(ResourceName);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Gets the tooltip resource name code.
        /// </summary>
        public string TooltipCode
        {
            // The selection and boundary type names are joined with no separator before
            // "_Tooltip".
            get { return spatialOperation.SelectionType.ToString() + spatialOperation.BoundaryType.ToString() + "_Tooltip"; }
        }

        #endregion Public Methods

        #region IExtensionDescriptor Members

        /// <summary>
        /// The identifier by which to request an instance of the provided extension, when using a factory.
        /// </summary>
        public string Name
        {
            get { return tag; }
        }

        /// <summary>
        /// Specific description for each spatial operation.
        /// </summary>
        public string Description
        {
            // Always empty for spatial operations.
            get { return ""; }
        }

        /// <summary>
        /// Value corresponding to the type of the extension described by this descriptor. 
        /// </summary>
        public object Type
        {
            // Returns the boxed SelectionType, so operations with the same selection type report
            // equal Type values.
            get { return spatialOperation.SelectionType; }
        }

        /// <summary>
        /// Selection type.
        /// </summary>
        public override SelectionType SelectionType
        {
            get { return spatialOperation.SelectionType; }
            // Assignments are ignored; the value always comes from the wrapped definition.
            set { }
        }

        /// <summary>
        /// Boundary type.
        /// </summary>
        public override BoundaryType BoundaryType
        {
            get { return spatialOperation.BoundaryType; }
            // Assignments are ignored here as well; the wrapped definition's boundary type is
            // always returned.
            set { }
        }


        #endregion IExtensionDescriptor Members

        #region IPropertyDefinitionInfo Members

        /// <summary>
        /// Gets or sets the tag associated with the property. This value will be used to map 
        /// a expression property to a tag value (better performance).
        /// </summary>
        public string Tag
        {
            get { return tag; }
            // Setting Tag also changes Name and ToString, since both return tag.
            set { tag = value; }
        }

        /// <summary>
        /// Holds the spatial operation name UI.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets a group index based on the spatial operation selection type.
        /// </summary>
        public int GroupIndex
        {
            get
            {
                // The selection types listed below get indexes 1 to 8; any other selection type
                // gets 9.
                int groupIndex = 0;
                switch (spatialOperation.SelectionType)
                {
                    case SelectionType.Inside:
                        {
                            groupIndex = 1;
                            break;
                        }
                    case SelectionType.Crossing:
                        {
                            groupIndex = 2;
                            break;
                        }
                    case SelectionType.Within:
                        {
                            groupIndex = 3;
                            break;
                        }
                    case SelectionType.Contains:
                        {
                            groupIndex = 4;
                            break;
                        }
                    case SelectionType.Crosses:
                        {
                            groupIndex = 5;
                            break;
                        }
                    case SelectionType.EnvelopeIntersects:
                        {
                            groupIndex = 6;
                            break;
                        }
                    case SelectionType.Overlaps:
                        {
                            groupIndex = 7;
                            break;
                        }
                    case SelectionType.Touches:
                        {
                            groupIndex = 8;
                            break;
                        }
                    default:
                        {
                            groupIndex = 9;
                            break;
                        }
                }
                return groupIndex;
            }
        }

        /// <summary>
        /// Gets the group name from the spatial operations selection type.
        /// </summary>
        public string GroupName
        {
            get
            {
                string spatialGroup = "";
                switch (spatialOperation.SelectionType)
                {
                    case SelectionType.Crossing: 
                        {
                            spatialGroup = LocalizedStrings.GetString("CrossingOperations");
                            break;
                        }
                    case SelectionType.Inside:
                        {
                            spatialGroup = LocalizedStrings.GetString("InsideOperations");
                            break;
                        }
                    case SelectionType.Within:
                        {
                            // Within is grouped under the DistanceOperations resource string, not
                            // a Within-named one.
                            spatialGroup = LocalizedStrings.GetString("DistanceOperations");
                            break;
                        }
                    case SelectionType.Contains:
                        {
                            spatialGroup = LocalizedStrings.GetString("ContainsOperations");
                            break;
                        }
                    case SelectionType.Crosses:
                        {
                            spatialGroup = LocalizedStrings.GetString("CrossesOperations");
                            break;
                        }
                    case SelectionType.EnvelopeIntersects:
                        {
                            spatialGroup = LocalizedStrings.GetString("EnvelopeIntersectsOperations");
                            break;
                        }
                    case SelectionType.Overlaps:
                        {
                            spatialGroup = LocalizedStrings.GetString("OverlapsOperations");
                            break;
                        }
                    case SelectionType.Touches:
                        {
                            spatialGroup = LocalizedStrings.GetString("TouchesOperations");
                            break;
                        }
                    default:
                        {
                            spatialGroup = LocalizedStrings.GetString("UnknownOperations");
                            break;
                        }
                }

                return spatialGroup;
            }
        }

        /// <summary>
        /// Gets or sets the UI index.
        /// </summary>
        public int UIIndex
        {
            get { return index; }
            set { index = value; }
        }


        /// <summary>
        /// Gets the resource name.
        /// </summary>
        public string ResourceName
        {
            // Depends only on the boundary type. Operations that differ only in selection type
            // therefore share a resource name and localized text.
            get { return "SpatialOperation" + spatialOperation.BoundaryType.ToString(); }
        }

        /// <summary>
        /// Gets the comparer that should be used to sort objects that implement IPropertyDefinitionInfo.
        /// </summary>
        public System.Collections.IComparer Comparer
        {
            get { return new DescriptorNameComparer(); }
        }

        #endregion IPropertyDefinitionInfo Members

        #region overrides

        /// <summary>
        /// Returns a string representation for the current Information object.
        /// </summary>
        /// <returns>A string that represents the current Information object.</returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion        
    }
}
