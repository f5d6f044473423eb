using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Logging;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// UnitType represents the type of unit from which you could create an instance of that unit to save
    /// values like 2.32 cubic km.
    /// 
    /// A UnitType like volume can have a number of other UnitTypes as possible badge Units, which is a unit that is match in power
    /// with that unittype (for instance meter^3 and liter for volume.
    /// 
    /// See: <see cref="Units"/>, <see cref="TBConnection.Units"/>
    /// </summary>
    /// <example>
    /// Creating a Unit Dictionary and a UnitType.
    /// 
    /// <code>
    /// TBConnection connection = new TBConnection(filepath, parameters);
    /// UnitType unittype = new UnitType(connection);
    /// unittype.Name = "Testunittype";
    /// unittype.Caption = "My caption";
    /// unittype.ExpTemperature = 0;
    /// unittype.ExpTime = 0;
    /// unittype.ExpLength = 1;
    /// unittype.ExpMass = 0;
    /// unittype.ExpElectricCurrent = 1;
    /// unittype.ExpLuminousIntensity = 0;
    /// connection.UnitTypes.Add(unittype);
    /// </code>
    /// </example>
    [DebuggerDisplay("ID: {ID}, {Name}, Caption: {Caption}, Exponents: {ExpLength}, {ExpMass}, {ExpTime}, {ExpElectricCurrent}, {ExpTemperature}, {ExpLuminousIntensity}, {ExpSubstanceAmount}, MajorUnit: {MajorUnit}, MinorUnit: {MinorUnit}")]
    [Field("ID", typeof(Int64), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field("NAME", typeof(String), HasIndex = true, IndexIsUnique = true)]
    [Field("CAPTION", typeof(String))]
    [Field("EXP_LENGTH", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_MASS", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_TIME", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_ELECTRICCURRENT", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_TEMPERATURE", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_LUMINOUSINTENSITY", typeof(Int32), DefaultValue = 0)]
    [Field("EXP_SUBSTANCEAMOUNT", typeof(Int32), DefaultValue = 0)]
    [Field("ID_MAJOR_UNIT", typeof(Int64))]
    [Field("ID_MINOR_UNIT", typeof(Int64))]
    public class UnitType : MetaDataEntry
    {
        /// <summary>
        /// The connection is required because InternalUnit looks up this type's units through it. A
        /// null connection fails here rather than on first use.
        /// </summary>
        public UnitType(TBConnection connection) : base()
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            this.TBConnection = connection;
        }

        /// <summary>
        /// Gets the connection to the parent database.
        /// </summary>
        /// <value>The connection to the parent database.</value>
        [NotNull]
        public TBConnection TBConnection { get; private set; }

        /// <summary>
        /// the Id of the UnitType. this can not be changed and will be created when adding a feature to the database
        /// </summary>
        public Int64? ID
        {
            get
            {
                // Stays null until the row is inserted into the database. There is no setter
                // because the field is declared read-only.
                return GetNullable<Int64>("ID");
            }
        }

        /// <summary>
        /// Name of the unittype. This is used to identify the unittype from within the code, so make sure this names are clear. 
        /// The names must be unique within a database.
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "NAME")]
        public string Name
        {
            get
            {
                // The name is uniquely indexed, so a second UnitType with the same name in one
                // database violates that index.
                return (string)this["NAME"];
            }
            set
            {
                this["NAME"] = value;
            }
        }

        /// <summary>
        /// Caption for this unittype. Can be used in UI elements.
        /// </summary>
        [CanBeNull]
        [AttributeValidationRule("TB_UNIT_TYPE", "CAPTION")]
        public string Caption
        {
            get
            {
                return (string)this["CAPTION"];
            }
            set
            {
                this["CAPTION"] = value;
            }
        }

        /// <summary>
        /// Length exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_LENGTH")]
        public int ExpLength
        {
            get
            {
                // An unset exponent reads as 0, the same as the column default. A base dimension
                // that is never set therefore drops out of the type. Example: length 1 and time -1
                // describe a velocity; mass and the rest stay 0.
                return GetValueType<Int32>("EXP_LENGTH", 0);
            }
            set
            {
                 this["EXP_LENGTH"] = value;
            }
        }

        /// <summary>
        /// Mass exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_MASS")]
        public int ExpMass
        {
            get
            {
                return GetValueType<Int32>("EXP_MASS", 0);
            }
            set
            {
                this["EXP_MASS"] = value;
            }
        }

        /// <summary>
        /// Time exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_TIME")]
        public int ExpTime
        {
            get
            {
                return GetValueType<Int32>("EXP_TIME", 0);
            }
            set
            {
                this["EXP_TIME"] = value;
            }
        }

        /// <summary>
        /// Electrical current exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_ELECTRICCURRENT")]
        public int ExpElectricCurrent
        {
            get
            {
                return GetValueType<Int32>("EXP_ELECTRICCURRENT", 0);
            }
            set
            {
                this["EXP_ELECTRICCURRENT"] = value;
            }
        }

        /// <summary>
        /// Temperature exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_TEMPERATURE")]
        public int ExpTemperature
        {
            get
            {
                return GetValueType<Int32>("EXP_TEMPERATURE", 0);
            }
            set
            {
                this["EXP_TEMPERATURE"] = value;
            }
        }

        /// <summary>
        /// Luminous Intensity exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_LUMINOUSINTENSITY")]
        public int ExpLuminousIntensity
        {
            get
            {
                return GetValueType<Int32>("EXP_LUMINOUSINTENSITY", 0);
            }
            set
            {
                this["EXP_LUMINOUSINTENSITY"] = value;
            }
        }

        /// <summary>
        /// Substance Amount exponent of this unittype. 
        /// For example 2.3 cm would be 0.023 meter => 0.023^ExpLength
        /// if this unittype where a velocity where time also had an exponent that is has also be 
        /// taken into account. For instance 24 meter/second =  24 * ((0.000277 Mile)^1) / ((1/3600 hour)^1)
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "EXP_SUBSTANCEAMOUNT")]
        public int ExpSubstanceAmount
        {
            get
            {
                return GetValueType<Int32>("EXP_SUBSTANCEAMOUNT", 0);
            }
            set
            {
                this["EXP_SUBSTANCEAMOUNT"] = value;
            }
        }


        /// <summary>
        /// The ID of the major Unit for this UnitType. 
        /// This MajorUnit is the default unit used when the client doesn't specify a badge unit for
        /// instance when displaying the unit.
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "ID_MAJOR_UNIT")]
        public Int64? MajorUnitID
        {
            get
            {
                return GetNullable<Int64>("ID_MAJOR_UNIT");
            }
            set
            {
                // Null means no major unit is chosen for this type.
                SetNullable("ID_MAJOR_UNIT", value);
            }
        }

        /// <summary>
        /// The ID of the minor Unit for this UnitType. 
        /// This MinorUnit is the default smallest unit used to display the magnitude value of the unittype when no unit is given
        /// at display time. For example for a velocity unit you can decide that since the unittype will mostly
        /// be used to indicate cars velocity you would want the smallest badge of a value to be mile/hour => 2.3 will
        /// then be shown as 2 mile/hour 3 tenth mile/hour  
        /// </summary>
        [AttributeValidationRule("TB_UNIT_TYPE", "ID_MINOR_UNIT")]
        public Int64? MinorUnitID
        {
            get
            {
                return GetNullable<Int64>("ID_MINOR_UNIT");
            }
            set
            {
                // Null means no minor unit is chosen for this type.
                SetNullable("ID_MINOR_UNIT", value);
            }
        }

        /// <summary>
        /// Gets the internal (base) unit of this unittype, which is the unit with unitscale of 1 and no unitbaseoffset. 
        /// </summary>
        /// <value>The internal (base) unit of this unittype.</value>
        [NotNull]
        internal Unit InternalUnit
        {
            get
            {
                // Returns the first unit whose Scale is exactly 1 and whose BaseOffset is exactly
                // 0. A unit with either value unset never matches. If several units qualify, their
                // order in GetUnits decides which one is returned.
                foreach (Unit unit in this.TBConnection.Units.GetUnits(this))
                {
                    if (unit.Scale.HasValue && unit.Scale.Value == 1 && unit.BaseOffset.HasValue && unit.BaseOffset.Value == 0)
                    {
                        return unit;
                    }
                }
                // This runs when no unit of the type qualifies, including when the type has no
                // units at all. The property never returns null.
                throw new MissingInternalUnitException(this);
            }
        }
    }
}
