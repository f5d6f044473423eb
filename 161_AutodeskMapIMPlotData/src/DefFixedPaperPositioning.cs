using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Plot.Data.Model;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>Specifies the position of an object in relation to the paper</summary>
    public class DefFixedPaperPositioning : IFixedPaperPositioning {
        /// <summary>Instantiates an instance of the DefFixedPaperPositioning class</summary>
        /// <param name="feature">A valid feature object</param>
        /// <exception cref="ArgumentNullException">If a parameter is null</exception>
        public DefFixedPaperPositioning(Feature feature) {
            // The horizontal part must be present, Long-typed, a defined non-None value, and
            // backed by a Double offset. The vertical part is only read after the horizontal part
            // succeeds. Offsets that are never read stay NaN.
            if (feature == null)
                throw new ArgumentNullException("feature");

            bool valid = false;
            Type horizType = typeof(HorizontalPositioning);
            Type vertType = typeof(VerticalPositioning);

            Attributes featureAttr = feature.Attributes;
            Attribute horizPosAttr = featureAttr[DMConst.DomPlot.ColID_HORIZONTAL_POSITION];
            if (null != horizPosAttr && !horizPosAttr.IsDBNull && DataType.Long == horizPosAttr.Type) {
                long value = horizPosAttr.ValueLong;
                if (Enum.IsDefined(horizType, value)) {
                    HorizontalPositioning horizPos = (HorizontalPositioning)value;
                    if (HorizontalPositioning.None != horizPos) {
                        Attribute horizontalOffset = featureAttr[DMConst.DomPlot.ColHORIZONTAL_OFFSET];
                        if (null != horizontalOffset && !horizontalOffset.IsDBNull && DataType.Double == horizontalOffset.Type) {
                            horizontalPosType = horizPos;
                            this.horizontalOffset = horizontalOffset.ValueDouble;
                            valid = true;
                        }
                    }
                }
            }
            Attribute vertPosAttr = featureAttr[DMConst.DomPlot.ColID_VERTICAL_POSITION];
            // When the horizontal part fails, the vertical columns are not read at all, and the
            // vertical positioning keeps its default value.
            if (valid && (null != vertPosAttr && !vertPosAttr.IsDBNull && DataType.Long == vertPosAttr.Type)) {
                long value = vertPosAttr.ValueLong;
                if (Enum.IsDefined(vertType, value)) {
                    VerticalPositioning vertPos = (VerticalPositioning)value;
                    if (VerticalPositioning.None != vertPos) {
                        Attribute verticalOffset = featureAttr[DMConst.DomPlot.ColVERTICAL_OFFSET];
                        if (null != verticalOffset && !verticalOffset.IsDBNull && DataType.Double == verticalOffset.Type) {
                            verticalPosType = vertPos;
                            this.verticalOffset = verticalOffset.ValueDouble;
                            isValid = true;
                        }
                    }
                }
            }

            // The unit is read whether or not the data turned out valid. The horizontal offset
            // column is preferred and the vertical one is the fallback.
            offsetUnit = GetAttributeUnit(featureAttr[DMConst.DomPlot.ColHORIZONTAL_OFFSET]);
            if (MeasuringUnit.None == offsetUnit) 
                offsetUnit = GetAttributeUnit(featureAttr[DMConst.DomPlot.ColVERTICAL_OFFSET]);

            // Block scaling is read only for valid data that has a known offset unit. In every
            // other case it stays false.
            if (isValid && MeasuringUnit.None != offsetUnit && isValid) {
                Attribute blockAttr = featureAttr["BLOCK_FIXEDPOS_SCALE"];
                if (null != blockAttr && !blockAttr.IsDBNull && DataType.Bool == blockAttr.Type)
                    blockScaling = blockAttr.ValueBool;
            }
        }

        /// <summary>Gets an eventual unit for a provided measureing attribute.</summary>
        /// <param name="industryModelAttribute">An industry model attribute, precondition is that it is a Double-typed attribute
        /// with the ability to return a valid LengthUnit</param>
        /// <returns>MeasuringUnit.None, if unit could not be retrieved or the unit itself otherwise.</returns>
        private MeasuringUnit GetAttributeUnit(Attribute industryModelAttribute) {
            // Only a Double column whose unit is a length qualifies. Anything else gives None,
            // meaning the offsets carry no unit.
            if (null != industryModelAttribute && DataType.Double == industryModelAttribute.Type) {
                UnitDefinition unitDef = industryModelAttribute.Unit;
                if (null != unitDef && MeasuringUnitType.Length == unitDef.UnitType)
                    return unitDef.Unit;
            }
            return MeasuringUnit.None;
        }

        private HorizontalPositioning horizontalPosType;
        /// <summary>Gets the horizontal component of the positioning</summary>
        public HorizontalPositioning HorizontalPositioning {
            get { return horizontalPosType; }
        }

        private VerticalPositioning verticalPosType;
        /// <summary>Gets the vertical component of the positioning</summary>
        public VerticalPositioning VerticalPositioning {
            get { return verticalPosType; }
        }

        /// <summary>
        /// NaN marks an offset that could not be read from the feature.
        /// </summary>
        private double horizontalOffset = Double.NaN;
        /// <summary>Gets the offset to the anchorX of the bounding box.
        /// A positive value means a right shift of the object,
        /// a negative value a left shift</summary>
        public double HorizontalOffset {
            get { return horizontalOffset; }
        }

        private double verticalOffset = Double.NaN;
        /// <summary>Gets the offset to the anchorY of the bounding box.
        /// A positive value means an upwards shift of the object,
        /// a negative value a downwards shift</summary>
        public double VerticalOffset {
            get { return verticalOffset; }
        }

        /// <summary>Gets the type of unit of the offset value.</summary>
        private MeasuringUnit offsetUnit; 
        /// <summary>Gets the unit of the offset value</summary>
        public MeasuringUnit OffsetUnit {
            get { return offsetUnit; }
        }

        private bool isValid;
        /// <summary>Gets a value indicating whether the data is valid, so that a paper positioning can be set
        /// or retrieved or not.</summary>
        public bool IsValid {
            get { return isValid; }
        }

        private bool blockScaling;
        /// <summary>Gets a value indicating, whether block scaling should be omitted for the block reference if applicable</summary>
        public bool BlockScaling {
            get { return blockScaling; }
        }
    }
}
