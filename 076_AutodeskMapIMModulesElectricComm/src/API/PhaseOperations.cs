using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// A class containing helper methods for phase values, based off the domain EL_PHASE_TBD
    /// It also caches those values per connection.
    ///
    /// It assumes that the values are contained within the Phase enum.
    /// </summary>
    public static class PhaseOperations
    {
        /// <summary>
        /// The logger is named after PhaseOperations.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger((System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Dictionary that contains the "Normal" phases of phases including tbd and unknown.
        /// For tbd, unknown or other it holds an array of length 0.
        /// </summary>
        private static readonly Dictionary<Phase, Phase[]> compatiblePhases = InitCompatiblePhases();


        /// <summary>
        /// Order used when listing "id(name)" pairs in error messages.
        /// </summary>
        public static readonly Phase[] SupportedPhaseValues = new[]
                                                        {
                                                            Phase.unknown,
                                                            Phase.A,
                                                            Phase.AB,
                                                            Phase.ABC,
                                                            Phase.AC,
                                                            Phase.B,
                                                            Phase.BC,
                                                            Phase.C,
                                                            Phase.other,
                                                            Phase.tbd
                                                        };
        /// <summary>
        /// Only the real conductor phases, single and combined; unknown, other and tbd are left
        /// out.
        /// </summary>
        public static readonly Phase[] DefaultPhaseValues = new[]
                                                            {
                                                                Phase.A,
                                                                Phase.B,
                                                                Phase.C,
                                                                Phase.AB,
                                                                Phase.AC,
                                                                Phase.BC,
                                                                Phase.ABC,
                                                            };


        /// <summary>
        /// Initialize the dictionary for compatible phases
        /// </summary>
        /// <returns></returns>
        private static Dictionary<Phase, Phase[]> InitCompatiblePhases()
        {
            // Each combined phase is compatible with itself and every phase made from a subset of
            // its letters; ABC allows all seven. Compatibility only goes downward: A does not
            // accept AB.
            var m_compatiblePhases = new Dictionary<Phase, Phase[]>();
            m_compatiblePhases.Add(Phase.A, new[] { Phase.A });
            m_compatiblePhases.Add(Phase.B, new[] { Phase.B });
            m_compatiblePhases.Add(Phase.C, new[] { Phase.C });
            m_compatiblePhases.Add(Phase.AB, new[] { Phase.AB, Phase.A, Phase.B });
            m_compatiblePhases.Add(Phase.AC, new[] { Phase.AC, Phase.A, Phase.C });
            m_compatiblePhases.Add(Phase.BC, new[] { Phase.BC, Phase.B, Phase.C });
            m_compatiblePhases.Add(Phase.ABC, new[] { Phase.ABC, Phase.AB, Phase.AC, Phase.BC, Phase.A, Phase.B, Phase.C });
            // Placeholder phases have empty lists, so only an identical value is compatible with
            // them, through the equality check in IsPhaseCompatible.
            m_compatiblePhases.Add(Phase.other, new Phase[] { });
            m_compatiblePhases.Add(Phase.unknown, new Phase[] { });
            m_compatiblePhases.Add(Phase.tbd, new Phase[] { });
            return m_compatiblePhases;
        }

        /// <summary>
        /// Get the supported phase values with their corresponding domain strings as defined in the domain EL_PHASE_TBD
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static string GetSupportedValueStrings(TBConnection connection)
        {
            var phases = GetPhaseDict(connection);
            StringBuilder sb = new StringBuilder();
            // Phases missing from the domain are skipped. If the last supported value is missing,
            // the string ends with a trailing ", ".
            for (int i = 0; i < SupportedPhaseValues.Length; i++)
            {
                var phase = SupportedPhaseValues[i];
                if (phases.ContainsKey(phase))
                {
                    sb.AppendFormat("{0}({1})", (int)phase, phases[phase]);
                    if (i != SupportedPhaseValues.Length - 1)
                        sb.Append(", ");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Get the domain string value for the given phase based off the domain EL_PHASE_TBD
        /// </summary>
        /// <param name="phase"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static string GetDomainValueString(this Phase phase, TBConnection connection)
        {
            // The enum is validated before the connection null check, so an invalid phase with a
            // null connection fails inside GetSupportedValueStrings instead.
            if (!Enum.IsDefined(typeof(Phase), phase))
                throw new InvalidOperationElectricException
                    (
                        string.Format(
                            Properties.Resources.exception_InvalidPhaseValue01, 
                            (int)phase, 
                            GetSupportedValueStrings(connection)
                        )
                    );

            if (connection == null)
                throw new ArgumentNullException("connection");

            var phases = GetPhaseDict(connection);
            // A phase missing from the domain falls back to the enum name and logs a warning
            // instead of throwing.
            if (!phases.ContainsKey(phase))
            {
                logger.WarnFormat("The domain table {0} doesn't contain a value for ID {1}", "EL_PHASE_TBD", (int)phase);
                return phase.ToString();
            }
            return phases[phase];
        }

        /// <summary>
        /// Get all phase compatible with the given phase.  
        ///
        /// </summary>
        /// <param name="phase"></param>
        /// <returns>An array</returns>
        public static Phase[] GetCompatiblePhases(Phase phase)
        {
            // A phase missing from the table gives an empty array, so it is compatible only with
            // itself.
            if (!compatiblePhases.TryGetValue(phase, out Phase[] values))
            {
                logger.ErrorFormat("Can't get a compatible phase from phase value {0}", (int)phase);
                //We don't throw here, because compatible phases is called in Initialize, and therefore the outcome of Initialize is undefined
                values = new Phase[0];
            }
            return values;
        }

        /// <summary>
        /// Returns if the childPhase is compatible with the parentPhase, based on both phase values being in the domain EL_PHASE_TBD
        /// </summary>
        /// <param name="parentPhase"></param>
        /// <param name="childPhase"></param>
        /// <returns></returns>
        public static bool IsPhaseCompatible(Phase parentPhase, Phase childPhase)
        {
            // Equality is checked first, so every phase, including tbd and unknown, is compatible
            // with itself.
            if (parentPhase.Equals(childPhase))
                return true;
            Phase[] cphase = GetCompatiblePhases(parentPhase);
            foreach (var item in cphase)
                if (item.Equals(childPhase))
                    return true;
            return false;
        }

        /// <summary>
        /// Get the single phases from an (possibly) combined phase
        /// </summary>
        /// <param name="sourcePhaseID"></param>
        /// <returns>List of phases included in the combined phase ID</returns>
        [NotNull]
        public static System.Collections.Generic.ICollection<Phase> GetSinglePhases(this long sourcePhaseID)
        {
            // The cast does not validate, so an undefined id reaches the default path and throws
            // ArgumentOutOfRangeException. Example: AB gives {A, B}.
            Phase phase = (Phase)sourcePhaseID;
            switch (phase)
            {
                case Phase.A:
                case Phase.B:
                case Phase.C:
                    return new[] { phase };
                case Phase.AB:
                    return new[] { Phase.A, Phase.B };
                case Phase.AC:
                    return new[] { Phase.A, Phase.C };
                case Phase.BC:
                    return new[] { Phase.B, Phase.C };
                case Phase.ABC:
                    return new[] { Phase.A, Phase.B, Phase.C };
                // Placeholder phases split into no single phases rather than throwing.
                case Phase.unknown:
                case Phase.tbd:
                case Phase.other:
                    return new Phase[0];
            }
            throw new ArgumentOutOfRangeException(nameof(sourcePhaseID));
        }

        #region Private Methods
        /// <summary>
        /// Get a dictionary from Integer phase values to the values in the "EL_PHASE_TBD" domain.  This method caches the table on the connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private static Dictionary<Phase, string> GetPhaseDict(TBConnection connection)
        {
            Dictionary<Phase, string> value;
            // One cache entry per connection, keyed on this type, so the domain is read only once
            // per connection.
            UserTagKey key = new UserTagKey(typeof(PhaseOperations));
            if (connection.UserTags.TryGetValue(key, out value)) { return value; }
            value = new Dictionary<Phase, string>();
            // Domain entries whose ID matches no Phase value are dropped. Two entries with the
            // same ID would make Add throw.
            Domain phases = connection.Domains.Get("EL_PHASE_TBD");
            foreach (DomainEntry entry in phases.Entries)
            {
                foreach (Phase v in Enum.GetValues(typeof(Phase)))
                {
                    if (entry.ID == (int)v)
                    {
                        value.Add(v, entry.Value);
                        break;
                    }
                }
            }
            // The map is stored after it is fully built, so later calls on this connection never
            // read the domain again.
            connection.UserTags.Add(key, value, true);
            return value;
        }
        #endregion
    }
}
