/*
 * Builds, once per type, a fixed table that pairs each MeasuringUnitType with a localized caption
 * from the resources, then derives two views of it: a copy sorted with DefaultCaptionComparer and
 * a hash map keyed by the enum's integer value. UnitTypeDef looks up one definition through the
 * map, while UnitTypeDefs and SortedUnitTypeDefs wrap the declaration-order and caption-order
 * arrays. The methods share only this static state, and the shown code only reads it after the
 * static constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Data.UnitSupport {
    /// <summary>
    /// The UnitTypeDefinitions class defines all of the UnitTypeDefinition instances users can access
    /// as well as providing accessors to get them.
    /// </summary>
    public class UnitTypeDefinitions {
        /// <summary>
        /// Holds the definitions in declaration order, with Unknown first; UnitTypeDefs exposes
        /// this order.
        /// </summary>
        private static readonly UnitTypeDefinition[] UNITTYPE_DEFS;
        /// <summary>
        /// Holds the same instances as UNITTYPE_DEFS, ordered by caption. Unknown stays first
        /// whatever its caption, because the comparer ranks it ahead of every other type.
        /// </summary>
        private static readonly UnitTypeDefinition[] SORTED_UNITTYPE_DEFS;
        /// <summary>
        /// Keys are the integer values of MeasuringUnitType, so each lookup casts the enum before
        /// calling TryGetValue.
        /// </summary>
        private static readonly HashMap<int, UnitTypeDefinition> TYPE_TO_DEFINITION;

        static UnitTypeDefinitions() {
            //
            // WARNING!  The 'Unknown' type should always be first in UNITTYPE_DEFS!!
            //
            UNITTYPE_DEFS = new UnitTypeDefinition[] {
                    new UnitTypeDefinition(MeasuringUnitType.Unknown, Properties.Resources.None),
                    new UnitTypeDefinition(MeasuringUnitType.Length, Properties.Resources.Length),
                    new UnitTypeDefinition(MeasuringUnitType.Area, Properties.Resources.Area),
                    new UnitTypeDefinition(MeasuringUnitType.Angle, Properties.Resources.Angle),
                    new UnitTypeDefinition(MeasuringUnitType.Temperature, Properties.Resources.Temperature),
                    new UnitTypeDefinition(MeasuringUnitType.Mass, Properties.Resources.Mass),
                    new UnitTypeDefinition(MeasuringUnitType.Time, Properties.Resources.Time),
                    new UnitTypeDefinition(MeasuringUnitType.Volume, Properties.Resources.Volume),
                    new UnitTypeDefinition(MeasuringUnitType.Voltage, Properties.Resources.Voltage),
                    new UnitTypeDefinition(MeasuringUnitType.Pressure, Properties.Resources.Pressure),
                    new UnitTypeDefinition(MeasuringUnitType.Current, Properties.Resources.Current),
                    new UnitTypeDefinition(MeasuringUnitType.Power, Properties.Resources.Power),
                    new UnitTypeDefinition(MeasuringUnitType.Energy, Properties.Resources.Energy),
                    new UnitTypeDefinition(MeasuringUnitType.Resistance, Properties.Resources.Resistance),
                    new UnitTypeDefinition(MeasuringUnitType.Conductivity, Properties.Resources.Conductivity),
                    new UnitTypeDefinition(MeasuringUnitType.Charge, Properties.Resources.Charge),
                    new UnitTypeDefinition(MeasuringUnitType.Capacitance, Properties.Resources.Capacitance),
                    new UnitTypeDefinition(MeasuringUnitType.Inductance, Properties.Resources.Inductance),
                    new UnitTypeDefinition(MeasuringUnitType.Force, Properties.Resources.Force),
                    new UnitTypeDefinition(MeasuringUnitType.ResistancePerLength, Properties.Resources.ResistancePerLength),
                    new UnitTypeDefinition(MeasuringUnitType.ForcePerLength, Properties.Resources.ForcePerLength),
                    new UnitTypeDefinition(MeasuringUnitType.MassPerLength, Properties.Resources.MassPerLength),
                    new UnitTypeDefinition(MeasuringUnitType.Torque, Properties.Resources.Torque)
            };

            // Sorts a copy so that UNITTYPE_DEFS keeps its declaration order. The captions are
            // compared ignoring case under the culture that is current when the type is first
            // initialized, and that order is kept for the rest of the run.
            SORTED_UNITTYPE_DEFS = new UnitTypeDefinition[UNITTYPE_DEFS.Length];
            UNITTYPE_DEFS.CopyTo(SORTED_UNITTYPE_DEFS, 0);
            Array.Sort(SORTED_UNITTYPE_DEFS, new UnitTypeDefinition.DefaultCaptionComparer());

            TYPE_TO_DEFINITION = new HashMap<int, UnitTypeDefinition>(UNITTYPE_DEFS.Length,
                                                                      Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
            foreach (UnitTypeDefinition def in UNITTYPE_DEFS) {
                // Each MeasuringUnitType appears once in the table, so each key is added only
                // once.
                TYPE_TO_DEFINITION.Add((int)def.UnitType, def);
            }
        }

        /// <summary>
        /// Gets the UnitTypeDefinition for the specified measuring unit type
        /// </summary>
        /// <param name="type">measuring unit type </param>
        /// <returns>definition</returns>
        public static UnitTypeDefinition UnitTypeDef(MeasuringUnitType type) {
            UnitTypeDefinition ret;
            // An enum value missing from the table, such as an integer cast to MeasuringUnitType,
            // raises ArgumentOutOfRangeException; null is never returned.
            if (!TYPE_TO_DEFINITION.TryGetValue((int)type, out ret)) {
                throw new ArgumentOutOfRangeException("type");
            }
            return ret;

        }

        /// <summary>
        /// Gets all of the UnitTypeDefinition instances
        /// </summary>
        /// <returns>all definitions</returns>
        public static ICollection<UnitTypeDefinition> UnitTypeDefs() {
            // Each call wraps the shared array in a new collection object rather than handing out
            // the array itself.
            return new ReadOnlyCollection<UnitTypeDefinition, UnitTypeDefinition[]>(UNITTYPE_DEFS);
        }

        /// <summary>
        /// Gets all of the UnitTypeDefinition instances sorted by DefaultCaption
        /// </summary>
        /// <returns>sorted collection of all definitions</returns>
        /// <seealso cref="UnitTypeDefinition.DefaultCaptionComparer"/>
        public static ICollection<UnitTypeDefinition> SortedUnitTypeDefs() {
            // Enumerates Unknown first, then the other types in case-insensitive caption order.
            return new ReadOnlyCollection<UnitTypeDefinition, UnitTypeDefinition[]>(SORTED_UNITTYPE_DEFS);
        }
    }
}
