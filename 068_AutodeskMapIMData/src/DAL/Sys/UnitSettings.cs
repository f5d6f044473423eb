/*
 * Supplies the measuring unit a document uses for each of 21 quantity kinds, from length to mass
 * per length. Every property reads through GetUnit, which fills its nullable cache field on first
 * read from getUncachedUnit: the built-in defaults of GetDefaultFor when constructed without a
 * connection, or TBConnection.GetUnit otherwise. A setter writes the field directly, so an
 * assigned unit takes precedence over any lookup and is returned from then on.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Sys
{
  using System;
  using UnitSupport;

  public class UnitSettings
  {
    /// <summary>
    /// Null means not yet looked up or assigned; once a field holds a value it is never cleared,
    /// since no member sets it back to null.
    /// </summary>
    private MeasuringUnit? lengthMeasuringUnit;
    private MeasuringUnit? areaMeasuringUnit;
    private MeasuringUnit? angularMeasuringUnit;
    private MeasuringUnit? temperatureMeasuringUnit;
    private MeasuringUnit? voltageMeasuringUnit;
    private MeasuringUnit? massMeasuringUnit;
    private MeasuringUnit? massPerLengthMeasuringUnit;
    private MeasuringUnit? volumeMeasuringUnit;
    private MeasuringUnit? pressureMeasuringUnit;
    private MeasuringUnit? currentMeasuringUnit;
    private MeasuringUnit? powerMeasuringUnit;
    private MeasuringUnit? energyMeasuringUnit;
    private MeasuringUnit? resistanceMeasuringUnit;
    private MeasuringUnit? conductivityMeasuringUnit;
    private MeasuringUnit? chargeMeasuringUnit;
    private MeasuringUnit? capacitanceMeasuringUnit;
    private MeasuringUnit? inductanceMeasuringUnit;
    private MeasuringUnit? forceMeasuringUnit;
    private MeasuringUnit? torqueMeasuringUnit;
    private MeasuringUnit? resistancePerLengthMeasuringUnit;
    private MeasuringUnit? forcePerLengthMeasuringUnit;
    
    /// <summary>
    /// Chosen once by the constructor and called only from GetUnit, at most once per quantity kind
    /// while that kind's field stays empty.
    /// </summary>
    private readonly Func<MeasuringUnitType, MeasuringUnit> getUncachedUnit;
    
    public UnitSettings()
    {
      // Bound as a method group, so a subclass override of GetDefaultFor supplies the defaults.
      getUncachedUnit = GetDefaultFor;
    }

    public UnitSettings([NotNull] TBConnection tbConnection)
    {
      if (tbConnection == null)
      {
        throw new ArgumentNullException("tbConnection");
      }
      // The lambda captures the connection, and each quantity kind is requested only on its first
      // read; if GetUnit throws, the field stays empty and the next read asks again.
      getUncachedUnit = type => tbConnection.GetUnit(type);
    }

    /// <summary>
    /// Each of the 21 kinds read by this class has its own case here; for example, Length gives
    /// Meter and Pressure gives Psi.
    /// </summary>
    protected virtual MeasuringUnit GetDefaultFor(MeasuringUnitType type)
    {
      switch (type)
      {
        case MeasuringUnitType.Length:
          return MeasuringUnit.Meter;
        case MeasuringUnitType.Area:
          return MeasuringUnit.SquareMeter;
        case MeasuringUnitType.Angle:
          return MeasuringUnit.RadianCounterClockwise;
        case MeasuringUnitType.Temperature:
          return MeasuringUnit.Celsius;
        case MeasuringUnitType.Voltage:
          return MeasuringUnit.Volt;
        case MeasuringUnitType.Mass:
          return MeasuringUnit.Kilogram;
        case MeasuringUnitType.MassPerLength:
          return MeasuringUnit.KilogramPerMeter;
        case MeasuringUnitType.Volume:
          return MeasuringUnit.CubicMeter;
        case MeasuringUnitType.Pressure:
          return MeasuringUnit.Psi;
        case MeasuringUnitType.Current:
          return MeasuringUnit.Ampere;
        case MeasuringUnitType.Power:
          return MeasuringUnit.Watt;
        case MeasuringUnitType.Energy:
          return MeasuringUnit.Joule;
        case MeasuringUnitType.Resistance:
          return MeasuringUnit.Ohm;
        case MeasuringUnitType.Conductivity:
          return MeasuringUnit.Siemens;
        case MeasuringUnitType.Charge:
          return MeasuringUnit.Coulomb;
        case MeasuringUnitType.Capacitance:
          return MeasuringUnit.Farad;
        case MeasuringUnitType.Inductance:
          return MeasuringUnit.Henry;
        case MeasuringUnitType.Force:
          return MeasuringUnit.Newton;
        case MeasuringUnitType.Torque:
          return MeasuringUnit.NewtonMeter;
        case MeasuringUnitType.ResistancePerLength:
          return MeasuringUnit.OhmPerMeter;
        case MeasuringUnitType.ForcePerLength:
          return MeasuringUnit.NewtonPerMeter;
        default:
          // Reached only for a type without a case above, which the properties here never pass; it
          // falls back to that type's internal unit from UnitTypeDefinitions.
          return UnitTypeDefinitions.UnitTypeDef(type).InternalUnitDef.Unit;
      }
    }

    /// <summary>
    /// Taking the field by ref lets this one helper test and fill whichever cache field the calling
    /// property owns. Example: on an instance built without a connection, the first AreaUnit read
    /// finds areaMeasuringUnit empty, stores SquareMeter and returns it, and later reads skip the
    /// lookup.
    /// </summary>
    private MeasuringUnit GetUnit(ref MeasuringUnit? field, MeasuringUnitType type)
    {
      if (!field.HasValue)
      {
        field = getUncachedUnit(type);
      }
      return field.Value;
    }

    public virtual MeasuringUnit LengthUnit
    {
      get { return GetUnit(ref lengthMeasuringUnit, MeasuringUnitType.Length); }
      // Assigning stores the unit as the cached value, so later reads return it without consulting
      // the defaults or the connection.
      set { lengthMeasuringUnit = value; }
    }

    public virtual MeasuringUnit AreaUnit
    {
      get { return GetUnit(ref areaMeasuringUnit, MeasuringUnitType.Area); }
      set { areaMeasuringUnit = value; }
    }

    public virtual MeasuringUnit AngularUnit
    {
      get { return GetUnit(ref angularMeasuringUnit, MeasuringUnitType.Angle); }
      set { angularMeasuringUnit = value; }
    }

    public virtual MeasuringUnit TemperatureUnit
    {
      get { return GetUnit(ref temperatureMeasuringUnit, MeasuringUnitType.Temperature); }
      set { temperatureMeasuringUnit = value; }
    }

    public virtual MeasuringUnit VoltageUnit
    {
      get { return GetUnit(ref voltageMeasuringUnit, MeasuringUnitType.Voltage); }
      set { voltageMeasuringUnit = value; }
    }

    public virtual MeasuringUnit MassUnit
    {
      get { return GetUnit(ref massMeasuringUnit, MeasuringUnitType.Mass); }
      set { massMeasuringUnit = value; }
    }

    public virtual MeasuringUnit VolumeUnit
    {
      get { return GetUnit(ref volumeMeasuringUnit, MeasuringUnitType.Volume); }
      set { volumeMeasuringUnit = value; }
    }

    public virtual MeasuringUnit PressureUnit
    {
      get { return GetUnit(ref pressureMeasuringUnit, MeasuringUnitType.Pressure); }
      set { pressureMeasuringUnit = value; }
    }

    public virtual MeasuringUnit CurrentUnit
    {
      get { return GetUnit(ref currentMeasuringUnit, MeasuringUnitType.Current); }
      set { currentMeasuringUnit = value; }
    }

    public virtual MeasuringUnit PowerUnit
    {
      get { return GetUnit(ref powerMeasuringUnit, MeasuringUnitType.Power); }
      set { powerMeasuringUnit = value; }
    }

    public virtual MeasuringUnit EnergyUnit
    {
      get { return GetUnit(ref energyMeasuringUnit, MeasuringUnitType.Energy); }
      set { energyMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ResistanceUnit
    {
      get { return GetUnit(ref resistanceMeasuringUnit, MeasuringUnitType.Resistance); }
      set { resistanceMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ConductivityUnit
    {
      get { return GetUnit(ref conductivityMeasuringUnit, MeasuringUnitType.Conductivity); }
      set { conductivityMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ChargeUnit
    {
      get { return GetUnit(ref chargeMeasuringUnit, MeasuringUnitType.Charge); }
      set { chargeMeasuringUnit = value; }
    }

    public virtual MeasuringUnit CapacitanceUnit
    {
      get { return GetUnit(ref capacitanceMeasuringUnit, MeasuringUnitType.Capacitance); }
      set { capacitanceMeasuringUnit = value; }
    }

    public virtual MeasuringUnit InductanceUnit
    {
      get { return GetUnit(ref inductanceMeasuringUnit, MeasuringUnitType.Inductance); }
      set { inductanceMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ForceUnit
    {
      get { return GetUnit(ref forceMeasuringUnit, MeasuringUnitType.Force); }
      set { forceMeasuringUnit = value; }
    }

    public virtual MeasuringUnit TorqueUnit
    {
      get { return GetUnit(ref torqueMeasuringUnit, MeasuringUnitType.Torque); }
      set { torqueMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ResistancePerLengthUnit
    {
      get { return GetUnit(ref resistancePerLengthMeasuringUnit, MeasuringUnitType.ResistancePerLength); }
      set { resistancePerLengthMeasuringUnit = value; }
    }

    public virtual MeasuringUnit ForcePerLengthUnit
    {
      get { return GetUnit(ref forcePerLengthMeasuringUnit, MeasuringUnitType.ForcePerLength); }
      set { forcePerLengthMeasuringUnit = value; }
    }

    public virtual MeasuringUnit MassPerLengthUnit
    {
      // This property follows the same lazy pattern as the others: MassPerLength resolves to
      // KilogramPerMeter when the instance has no connection.
      get { return GetUnit(ref massPerLengthMeasuringUnit, MeasuringUnitType.MassPerLength); }
      set { massPerLengthMeasuringUnit = value; }
    }
  }
}
