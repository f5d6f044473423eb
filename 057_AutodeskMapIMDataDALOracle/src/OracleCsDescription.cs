/*
 * Describes one coordinate system by its numeric id, name and WKT text, and derives facts from the
 * WKT's leading keyword and its UNIT entries. The length unit is found by matching unit names
 * against a static case-insensitive table and is cached after the first read. The cartesian check
 * is recomputed on each call. An optional second WKT, when non-empty, replaces the main WKT for
 * both analyses but not for equality.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  public class OracleCsDescription : ICsDescription, IEquatable<ICsDescription>
  {
    private readonly long srid;
    private readonly string name;
    private readonly string wkt;
    private readonly string wktAnalyze;
    private UnitDefinition lengthUnit;

    /// <summary>
    /// Keys are compared with OrdinalIgnoreCase, so "US survey foot" and "us survey foot" find the
    /// same entry. Names mapped to Unknown are recognised but never chosen as the length unit.
    /// </summary>
    private readonly static HashMap<string, MeasuringUnit> SRID_LENGTH_UNITS = new HashMap<string, MeasuringUnit>(StringComparer.OrdinalIgnoreCase);

    static OracleCsDescription()
    {
      SRID_LENGTH_UNITS.Add("bin width 12.5 metres", MeasuringUnit.Unknown);
      SRID_LENGTH_UNITS.Add("bin width 165 us survey feet", MeasuringUnit.Unknown);
      SRID_LENGTH_UNITS.Add("british chain (benoit 1895 b)", MeasuringUnit.BenoitChain);
      SRID_LENGTH_UNITS.Add("british chain (sears 1922)", MeasuringUnit.SearsChain);
      SRID_LENGTH_UNITS.Add("british foot (sears 1922)", MeasuringUnit.SearsFoot);
      SRID_LENGTH_UNITS.Add("british yard (sears 1922)", MeasuringUnit.SearsYard);
      SRID_LENGTH_UNITS.Add("centimeter", MeasuringUnit.Centimeter);
      SRID_LENGTH_UNITS.Add("chain", MeasuringUnit.Chain);
      SRID_LENGTH_UNITS.Add("chain (benoit)", MeasuringUnit.BenoitChain);
      SRID_LENGTH_UNITS.Add("chain (sears)", MeasuringUnit.SearsChain);
      SRID_LENGTH_UNITS.Add("clarke's foot", MeasuringUnit.ClarkeFoot);
      SRID_LENGTH_UNITS.Add("clarke's link", MeasuringUnit.ClarkeLink);
      SRID_LENGTH_UNITS.Add("fathom", MeasuringUnit.Fathom);
      SRID_LENGTH_UNITS.Add("foot", MeasuringUnit.Foot);
      SRID_LENGTH_UNITS.Add("foot (international)", MeasuringUnit.Foot);
      SRID_LENGTH_UNITS.Add("german legal metre", MeasuringUnit.Unknown);
      SRID_LENGTH_UNITS.Add("gold coast foot", MeasuringUnit.Unknown);
      SRID_LENGTH_UNITS.Add("inch", MeasuringUnit.Inch);
      SRID_LENGTH_UNITS.Add("indian foot", MeasuringUnit.IndianFoot);
      SRID_LENGTH_UNITS.Add("indian yard", MeasuringUnit.IndianYard);
      SRID_LENGTH_UNITS.Add("kilometre", MeasuringUnit.Kilometer);
      SRID_LENGTH_UNITS.Add("kilometer", MeasuringUnit.Kilometer);
      SRID_LENGTH_UNITS.Add("link", MeasuringUnit.Link);
      SRID_LENGTH_UNITS.Add("link (benoit)", MeasuringUnit.BenoitLink);
      SRID_LENGTH_UNITS.Add("link (sears)", MeasuringUnit.SearsLink);
      SRID_LENGTH_UNITS.Add("meter", MeasuringUnit.Meter);
      SRID_LENGTH_UNITS.Add("metre", MeasuringUnit.Meter);
      SRID_LENGTH_UNITS.Add("mile", MeasuringUnit.Mile);
      SRID_LENGTH_UNITS.Add("millimeter", MeasuringUnit.Millimeter);
      SRID_LENGTH_UNITS.Add("modified american foot", MeasuringUnit.ModifiedAmericanFoot);
      SRID_LENGTH_UNITS.Add("nautical mile", MeasuringUnit.NauticalMile);
      SRID_LENGTH_UNITS.Add("nautical mile (uk)", MeasuringUnit.NauticalMileUK);
      SRID_LENGTH_UNITS.Add("rod", MeasuringUnit.Rod);
      SRID_LENGTH_UNITS.Add("u.s. foot", MeasuringUnit.SurveyFoot);
      SRID_LENGTH_UNITS.Add("US survey foot", MeasuringUnit.SurveyFoot);
      SRID_LENGTH_UNITS.Add("yard", MeasuringUnit.Yard);
      SRID_LENGTH_UNITS.Add("yard (indian)", MeasuringUnit.IndianYard);
      SRID_LENGTH_UNITS.Add("yard (sears)", MeasuringUnit.SearsYard);
    }

    /// <summary>
    /// wktAnalyze defaults to null; when it is null or empty, LengthUnit and IsCarthesian fall back
    /// to wkt.
    /// </summary>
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
    /// Two OracleCsDescription instances are equal when their ids match, whatever their WKT. Any
    /// other ICsDescription is compared by exact, case-sensitive WKT text.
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
    /// The hash uses only the id, matching the id-based comparison between two OracleCsDescription
    /// instances.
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
        // The result is computed on the first read and stored in lengthUnit, so later reads skip
        // the regex work.
        if (lengthUnit == null)
        {
          MeasuringUnit length = MeasuringUnit.Unknown;
          string analyze = string.IsNullOrEmpty(wktAnalyze) ? wkt : wktAnalyze;
          if (!string.IsNullOrEmpty(analyze))
          {
            if ((analyze.StartsWith("PROJCS", StringComparison.OrdinalIgnoreCase) ||
                 analyze.StartsWith("LOCAL_CS", StringComparison.OrdinalIgnoreCase)))
            {
              // Captures the quoted name after each UNIT[ token, e.g. "Meter" from
              // UNIT["Meter",1.0].
              Regex re = new Regex(@"UNIT\s*\[\s*""([^""]+)""");
              var units = re.Matches(analyze);
              // Every UNIT entry is checked and a later known unit overwrites an earlier one. For
              // example, in PROJCS[...GEOGCS[...UNIT["Degree",...]]...UNIT["Meter",1]], "Degree"
              // is not in the table and is skipped, so the result is Meter.
              foreach (Match unit in units)
              {
                var unit1 = unit.Groups[1].Value;
                MeasuringUnit foundUnit;
                if (SRID_LENGTH_UNITS.TryGetValue(unit1, out foundUnit))
                {
                  if (foundUnit != MeasuringUnit.Unknown)
                  {
                    length = foundUnit;
                  }
                }
              }
            }
            else if ((analyze.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase) ||
                      analyze.StartsWith("GEOCCS", StringComparison.OrdinalIgnoreCase)))
            {
              // Geographic and geocentric systems get Meter without reading their UNIT entries.
              // Any other leading keyword, or empty text, leaves Unknown.
              length = MeasuringUnit.Meter; // make a guess. can have different units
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
        // Uses the same source text as LengthUnit. Empty text, projected or local systems, and any
        // unrecognised keyword count as cartesian; only GEOGCS and GEOCCS return false.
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
