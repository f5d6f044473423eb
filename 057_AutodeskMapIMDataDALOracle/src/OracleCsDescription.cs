using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  /// <summary>
  /// Describes a coordinate system by SRID, name and WKT. When wktAnalyze is not empty, it replaces
  /// wkt when the length unit and the cartesian flag are worked out.
  /// </summary>
  public class OracleCsDescription : ICsDescription, IEquatable<ICsDescription>
  {
    private readonly long srid;
    private readonly string name;
    private readonly string wkt;
    private readonly string wktAnalyze;
    private UnitDefinition lengthUnit;

    /// <summary>
    /// Keys are compared ignoring case, so "Metre", "metre" and "METRE" find the same entry.
    /// </summary>
    private readonly static HashMap<string, MeasuringUnit> SRID_LENGTH_UNITS = new HashMap<string, MeasuringUnit>(StringComparer.OrdinalIgnoreCase);

    static OracleCsDescription()
    {
      // Unk entries are recognised names that never change the chosen length unit.
      SRID_LENGTH_UNITS.Add("bin width 12.5 metres", MeasuringUnit.Unk);
      SRID_LENGTH_UNITS.Add("bin width 165 us survey feet", MeasuringUnit.Unk);
      SRID_LENGTH_UNITS.Add("british chain (benoit 1895 b)", MeasuringUnit.BenoitChainM);
      SRID_LENGTH_UNITS.Add("british chain (sears 1922)", MeasuringUnit.SearsChainM);
      SRID_LENGTH_UNITS.Add("british foot (sears 1922)", MeasuringUnit.SearsFootM);
      SRID_LENGTH_UNITS.Add("british yard (sears 1922)", MeasuringUnit.SearsYardM);
      SRID_LENGTH_UNITS.Add("centimeter", MeasuringUnit.CentimeterM);
      SRID_LENGTH_UNITS.Add("chain", MeasuringUnit.InternationalChainM);
      SRID_LENGTH_UNITS.Add("chain (benoit)", MeasuringUnit.BenoitChainM);
      SRID_LENGTH_UNITS.Add("chain (sears)", MeasuringUnit.SearsChainM);
      SRID_LENGTH_UNITS.Add("clarke's foot", MeasuringUnit.ClarkeFootM);
      SRID_LENGTH_UNITS.Add("clarke's link", MeasuringUnit.ClarkeLinkM);
      SRID_LENGTH_UNITS.Add("fathom", MeasuringUnit.FathomM);
      SRID_LENGTH_UNITS.Add("foot", MeasuringUnit.InternationalFootM);
      SRID_LENGTH_UNITS.Add("foot (international)", MeasuringUnit.InternationalFootM);
      SRID_LENGTH_UNITS.Add("german legal metre", MeasuringUnit.Unk);
      SRID_LENGTH_UNITS.Add("gold coast foot", MeasuringUnit.Unk);
      SRID_LENGTH_UNITS.Add("inch", MeasuringUnit.InchM);
      SRID_LENGTH_UNITS.Add("indian foot", MeasuringUnit.IndianFootM);
      SRID_LENGTH_UNITS.Add("indian yard", MeasuringUnit.IndianYardM);
      SRID_LENGTH_UNITS.Add("kilometre", MeasuringUnit.KilometerM);
      SRID_LENGTH_UNITS.Add("kilometer", MeasuringUnit.KilometerM);
      SRID_LENGTH_UNITS.Add("link", MeasuringUnit.InternationalLinkM);
      SRID_LENGTH_UNITS.Add("link (benoit)", MeasuringUnit.BenoitLinkM);
      SRID_LENGTH_UNITS.Add("link (sears)", MeasuringUnit.SearsLinkM);
      SRID_LENGTH_UNITS.Add("meter", MeasuringUnit.MeterM);
      SRID_LENGTH_UNITS.Add("metre", MeasuringUnit.MeterM);
      SRID_LENGTH_UNITS.Add("mile", MeasuringUnit.InternationalMileM);
      SRID_LENGTH_UNITS.Add("millimeter", MeasuringUnit.MillimeterM);
      SRID_LENGTH_UNITS.Add("modified american foot", MeasuringUnit.ModifiedAmericanFootM);
      SRID_LENGTH_UNITS.Add("nautical mile", MeasuringUnit.NauticalMileM);
      SRID_LENGTH_UNITS.Add("nautical mile (uk)", MeasuringUnit.UKNauticalMileM);
      SRID_LENGTH_UNITS.Add("rod", MeasuringUnit.RodM);
      SRID_LENGTH_UNITS.Add("u.s. foot", MeasuringUnit.UsSurveyFootM);
      SRID_LENGTH_UNITS.Add("US survey foot", MeasuringUnit.UsSurveyFootM);
      SRID_LENGTH_UNITS.Add("yard", MeasuringUnit.InternationalYardM);
      SRID_LENGTH_UNITS.Add("yard (indian)", MeasuringUnit.IndianYardM);
      SRID_LENGTH_UNITS.Add("yard (sears)", MeasuringUnit.SearsYardM);
    }

    public OracleCsDescription(long srid, string name, string wkt, string wktAnalyze = null)
    {
      this.srid = srid;
      this.name = name;
      this.wkt = wkt;
      this.wktAnalyze = wktAnalyze;
    }

    public long Id
    {
      get
      {
        return srid;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public string Wkt
    {
      get
      {
        return wkt;
      }
    }

    /// <summary>
    /// Two OracleCsDescriptions are equal by SRID alone. Any other implementation is compared by
    /// ordinal WKT equality.
    /// </summary>
    public bool Equals(ICsDescription other)
    {
      if (other == null)
      {
        return false;
      }

      OracleCsDescription otherT = other as OracleCsDescription;
      if (otherT != null)
      {
        return Id == otherT.Id;
      }

      return string.Equals(Wkt, other.Wkt, StringComparison.Ordinal);
    }

    public override bool Equals(object obj)
    {
      ICsDescription csDescr = obj as ICsDescription;
      return csDescr != null && Equals(csDescr);
    }

    /// <summary>
    /// Hashes the SRID only, which matches the SRID comparison between two OracleCsDescriptions.
    /// </summary>
    public override int GetHashCode()
    {
      return srid.GetHashCode();
    }

    /// <summary>
    /// Gets the length unit.
    /// </summary>
    public UnitDefinition LengthUnit
    {
      get
      {
        // Computed on first access and cached, including an Unk result. There is no lock, so
        // concurrent first reads may each compute the same value.
        if (lengthUnit == null)
        {
          MeasuringUnit length = MeasuringUnit.Unk;
          string analyze = string.IsNullOrEmpty(wktAnalyze) ? wkt : wktAnalyze;
          if (!string.IsNullOrEmpty(analyze))
          {
            if ((analyze.StartsWith("PROJCS", StringComparison.OrdinalIgnoreCase) ||
                 analyze.StartsWith("LOCAL_CS", StringComparison.OrdinalIgnoreCase)))
            {
              Regex re = new Regex(@"UNIT\s*\[\s*""([^""]+)""");
              var units = re.Matches(analyze);
              // Every UNIT name is checked in order, and the last known non-Unk one wins. For
              // example, PROJCS[... GEOGCS[... UNIT["degree",...]] ... UNIT["metre",1]] gives
              // MeterM, because "degree" is not in the map.
              foreach (Match unit in units)
              {
                var unit1 = unit.Groups[1].Value;
                MeasuringUnit foundUnit;
                if (SRID_LENGTH_UNITS.TryGetValue(unit1, out foundUnit))
                {
                  if (foundUnit != MeasuringUnit.Unk)
                  {
                    length = foundUnit;
                  }
                }
              }
            }
            else if ((analyze.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase) ||
                      analyze.StartsWith("GEOCCS", StringComparison.OrdinalIgnoreCase)))
            {
              length = MeasuringUnit.MeterM; // make a guess. can have different units
            }
          }

          lengthUnit = UnitDefinitions.UnitDef(length);
        }

        return lengthUnit;
      }
    }

    /// <summary>
    /// Determines whether [is carthesian].
    /// </summary>
    public bool IsCarthesian
    {
      get
      {
        // Empty text and unrecognised prefixes count as cartesian. Only GEOGCS and GEOCCS return
        // false.
        string analyze = string.IsNullOrEmpty(wktAnalyze) ? wkt : wktAnalyze;
        if (string.IsNullOrEmpty(analyze))
        {
          return true;
        }

        if (analyze.StartsWith("PROJCS", StringComparison.OrdinalIgnoreCase) ||
            analyze.StartsWith("LOCAL_CS", StringComparison.OrdinalIgnoreCase))
        {
          return true;
        }

        if (analyze.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase))
        {
          return false;
        }

        if (analyze.StartsWith("GEOCCS", StringComparison.OrdinalIgnoreCase))
        {
          return false;
        }

        return true;
      }
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
