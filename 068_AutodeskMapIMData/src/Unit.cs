using System.Diagnostics;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
    /// <summary>This class represents a <see cref="TBConnection">Topicbase connection</see>'s internal data structure of a unit. </summary>
    /// <remarks>A unit is a unit within a unit type. Units are used for converting values between different units.</remarks>
    [DebuggerDisplay("ID: {ID}, {Name}, Caption: {Caption}, Symbol: {Symbol}, IDUnitType: {IDUnitType}, Scale: {Scale}, BaseOffset: {BaseOffset}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("NAME", typeof(string), HasIndex = true, IndexIsUnique = true)]
    [Field("CAPTION", typeof(string))]
    [Field("SYMBOL", typeof(string))]
    [Field("ID_UNIT_TYPE", typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field("SCALE", typeof(double))]
    [Field("BASE_OFFSET", typeof(double))]
    public class Unit : MetaDataEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Unit"/> class.
        /// </summary>
        public Unit()
        {
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public long? ID
        {
            get
            {
                return GetNullable<long>(Units.ATTR_ID);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_NAME)]
        public string Name
        {
            get
            {
                return (string)this[Units.ATTR_NAME];
            }
            set
            {
                this[Units.ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>The caption.</value>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_CAPTION)]
        [CanBeNull]
        public string Caption
        {
            get
            {
                return (string)this[Units.ATTR_CAPTION];
            }
            set
            {
                this[Units.ATTR_CAPTION] = value;
            }
        }

        /// <summary>
        /// Gets the unit symbol.
        /// </summary>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_SYMBOL)]
        [CanBeNull]
        public string Symbol
        {
            get
            {
                return (string)this[Units.ATTR_SYMBOL];
            }
            set
            {
                this[Units.ATTR_SYMBOL] = value;
            }
        }

        /// <summary>
        /// Gets the unit type ID.
        /// </summary>
        /// <value>The unit type ID.</value>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_ID_UNIT_TYPE)]
        public long? UnitTypeID
        {
            get
            {
                return GetNullable<long>(Units.ATTR_ID_UNIT_TYPE);
            }
            set
            {
                SetNullable(Units.ATTR_ID_UNIT_TYPE, value);
            }
        }

        /// <summary>
        /// Gets the scale.
        /// </summary>
        /// <value>The scale.</value>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_SCALE)]
        public double? Scale
        {
            get
            {
                return GetNullable<double>(Units.ATTR_SCALE);
            }
            set
            {
                SetNullable(Units.ATTR_SCALE, value);
            }
        }

        /// <summary>
        /// Gets the base offset.
        /// </summary>
        /// <value>The base offset.</value>
        [AttributeValidationRule(Units.TABLE_NAME, Units.ATTR_BASE_OFFSET)]
        public double? BaseOffset
        {
            get
            {
                return GetNullable<double>(Units.ATTR_BASE_OFFSET);
            }
            set
            {
                SetNullable(Units.ATTR_BASE_OFFSET, value);
            }
        }
    }
}
