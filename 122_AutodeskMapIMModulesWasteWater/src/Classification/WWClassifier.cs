/*
 * Decides what role a wastewater inspection observation plays (connection, begin or end mark,
 * water marker, comment and so on) by looking up its observation code in a table that maps each
 * code to a function. GetObservationType reads the code, finds its function and calls it. Most
 * functions return a constant, but four codes go to virtual methods that also read
 * characterization, quantification or section-only fields. The table is built once, on first use,
 * under a lock, and subclasses can replace it or single methods. GetRelativeObservationOrientation
 * reuses GetObservationType to pick out connections and turns their clock position into an angle
 * in radians.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Specific Classifyer for Waste Water
    /// </summary>
    public abstract class WWClassifier : 
        Classifier
    {
        /// <summary>
        /// Lock object held only while the code-to-function table is first built, so concurrent
        /// first callers do not each build their own table.
        /// </summary>
        private readonly object observationCodeToFunctionLock = new object();

        /// <summary>
        /// Cached table, null until the first read of ObservationCodeToFunction; code should read
        /// it through that property rather than this field so it is never seen unbuilt.
        /// </summary>
        private IDictionary<string, Func<Observation, ObservationType>> observationCodeToFunction;

        /// <summary>
        /// The classification configuration.
        /// </summary>
        [NotNull]
        public abstract WWClassifierConfig Config { get; }

        /// <inheritdoc />
        protected abstract override void ClassifySingleObservation(
            [NotNull] Observation observation,
            [NotNull] List<string> errorMessages);

        /// <inheritdoc />
        protected internal override IEnumerable<ClassificationRuleGroup> ManholeClassificationRuleGroups => new ClassificationRuleGroup[0];

        /// <inheritdoc />
        protected internal override IEnumerable<ClassificationRuleGroup> SectionClassificationRuleGroups => new ClassificationRuleGroup[0];

        /// <summary>
        /// Lazily built table. The virtual InitObservationCodeToFunctionDictionary runs on first
        /// access, not in a constructor, so a subclass override runs once the subclass object is
        /// fully constructed.
        /// </summary>
        [NotNull]
        private IDictionary<string, Func<Observation, ObservationType>> ObservationCodeToFunction
        {
            get
            {
                // Fast path: once the table exists, reads skip the lock entirely.
                if (observationCodeToFunction == null)
                {
                    lock (observationCodeToFunctionLock)
                    {
                        // Checked again inside the lock because another thread may have built the
                        // table while this one waited; without it the table would be built twice
                        // and the first instance replaced.
                        if (observationCodeToFunction == null)
                        {
                            observationCodeToFunction = InitObservationCodeToFunctionDictionary();
                        }
                    }
                }
                // Every later call gets the same instance, so changes to that dictionary after it
                // is built affect all lookups.
                return observationCodeToFunction;
            }
        }

        /// <inheritdoc />
        public override ObservationType GetObservationType(Observation observation)
        {
            var code = observation.ObservationCode;

            // A null or empty code is answered before the lookup; with the default Dictionary, a
            // null key passed to TryGetValue would throw ArgumentNullException.
            if (string.IsNullOrEmpty(code))
            {
                return ObservationType.Undefined;
            }

            Func<Observation, ObservationType> func;

            // The default table uses the default string comparer, so matching is exact and
            // case-sensitive: "bca" is not found and gives Undefined, while "BCA" gives
            // Connection.
            if (!ObservationCodeToFunction.TryGetValue(code, out func))
            {
                return ObservationType.Undefined;
            }

            // An overriding table may hold a null function for a code; that is treated the same as
            // an unknown code rather than invoked.
            if (func == null)
            {
                return ObservationType.Undefined;
            }

            // The function receives the whole observation, so it can read fields beyond the code;
            // the constant lambdas ignore it.
            return func(observation);
        }

        /// <summary>
        /// Initializes <see cref="ObservationCodeToFunction"/>.
        /// </summary>
        /// <returns>A new <see cref="ObservationCodeToFunction"/>.</returns>
        [NotNull]
        protected virtual IDictionary<string, Func<Observation, ObservationType>> InitObservationCodeToFunctionDictionary()
        {
            // Entries are grouped into B-prefixed and D-prefixed blocks, plus AED and CED as
            // comments. Codes mapped to a constant Undefined give the same result as codes left
            // out. A key added twice in this initializer would throw ArgumentException when the
            // table is first built. BDC, AEC, BAB and BAM point to virtual methods, so their rules
            // can be overridden without rebuilding the table.
            var dict = new Dictionary<string, Func<Observation, ObservationType>>
            {
                { "BCA", o => ObservationType.Connection },
                { "BCB", o => ObservationType.Undefined },
                { "BCC", o => ObservationType.Undefined },
                { "BCD", o => ObservationType.StartNode },
                { "BCE", o => ObservationType.EndNode },
                { "BDA", o => ObservationType.Undefined },
                { "BDB", o => ObservationType.Undefined },
                { "BDC", GetObservationTypeOfBDC },
                { "BDD", o => ObservationType.Undefined },
                { "BDF", o => ObservationType.Undefined },
                { "BDG", o => ObservationType.Undefined },
                { "AEC", GetObservationTypeOfAEC },
                { "AED", o => ObservationType.Comment },

                { "BAA", o => ObservationType.BeginMark },
                { "BAB", GetObservationTypeOfBAB },
                { "BAC", o => ObservationType.BeginMark },
                { "BAD", o => ObservationType.BeginMark },
                { "BAE", o => ObservationType.BeginMark },
                { "BAF", o => ObservationType.BeginMark },
                { "BAG", o => ObservationType.BeginMark },
                { "BAH", o => ObservationType.BeginMark },
                { "BAI", o => ObservationType.BeginMark },
                { "BAJ", o => ObservationType.BeginMark },
                { "BAK", o => ObservationType.BeginMark },
                { "BAL", o => ObservationType.BeginMark },
                { "BAM", GetObservationTypeOfBAM },
                { "BAN", o => ObservationType.BeginMark },
                { "BAO", o => ObservationType.BeginMark },
                { "BAP", o => ObservationType.BeginMark },
                { "BBA", o => ObservationType.BeginMark },
                { "BBB", o => ObservationType.BeginMark },
                { "BBC", o => ObservationType.BeginMark },
                { "BBD", o => ObservationType.BeginMark },
                { "BBE", o => ObservationType.BeginMark },
                { "BBF", o => ObservationType.BeginMark },
                { "BBG", o => ObservationType.BeginMark },
                { "BBH", o => ObservationType.BeginMark },
                { "BDE", o => ObservationType.BeginMark },

                { "DCA", o => ObservationType.Connection },
                { "DCB", o => ObservationType.Undefined },
                { "DCG", o => ObservationType.Undefined },
                { "DCK", o => ObservationType.Undefined },
                { "DCO", o => ObservationType.Undefined },
                { "DDA", o => ObservationType.Undefined },
                { "DDB", o => ObservationType.Undefined },
                { "DDC", o => ObservationType.WaterMarker },
                { "DDD", o => ObservationType.Undefined },
                { "DDF", o => ObservationType.Undefined },
                { "DDG", o => ObservationType.Undefined },
                { "CED", o => ObservationType.Comment },

                { "DAA", o => ObservationType.BeginMark },
                { "DAB", o => ObservationType.BeginMark },
                { "DAC", o => ObservationType.BeginMark },
                { "DAD", o => ObservationType.BeginMark },
                { "DAE", o => ObservationType.BeginMark },
                { "DAF", o => ObservationType.BeginMark },
                { "DAG", o => ObservationType.BeginMark },
                { "DAH", o => ObservationType.BeginMark },
                { "DAI", o => ObservationType.BeginMark },
                { "DAJ", o => ObservationType.BeginMark },
                { "DAK", o => ObservationType.BeginMark },
                { "DAL", o => ObservationType.BeginMark },
                { "DAM", o => ObservationType.BeginMark },
                { "DAN", o => ObservationType.BeginMark },
                { "DAO", o => ObservationType.BeginMark },
                { "DAP", o => ObservationType.BeginMark },
                { "DAQ", o => ObservationType.BeginMark },
                { "DAR", o => ObservationType.BeginMark },
                { "DBA", o => ObservationType.BeginMark },
                { "DBB", o => ObservationType.BeginMark },
                { "DBC", o => ObservationType.BeginMark },
                { "DBD", o => ObservationType.BeginMark },
                { "DBE", o => ObservationType.BeginMark },
                { "DBF", o => ObservationType.BeginMark },
                { "DBG", o => ObservationType.BeginMark },
                { "DBH", o => ObservationType.BeginMark },
                { "DCH", o => ObservationType.BeginMark },
                { "DCI", o => ObservationType.BeginMark },
                { "DCJ", o => ObservationType.BeginMark },
                { "DCL", o => ObservationType.BeginMark },
                { "DCM", o => ObservationType.BeginMark },
                { "DCN", o => ObservationType.BeginMark },
                { "DDE", o => ObservationType.BeginMark },
            };
            // Returned as a fresh instance; the caller's property caches it.
            return dict;
        }

        /// <summary>
        /// Characterization1 "Y" (any case) gives WaterMarker. "Z" decides through a cancel reason,
        /// and only for a SectionObservation. The stored CancelReason is used first; if it is
        /// absent, StandardAnnotationDwa is parsed as a CancelReason member name. Example: "z", no
        /// CancelReason, annotation "ServiceShaftChange" gives WaterMarker. Any other
        /// characterization gives Undefined.
        /// </summary>
        protected virtual ObservationType GetObservationTypeOfBDC([NotNull] Observation observation)
        {
            if (string.Equals("Y", observation.Characterization1, StringComparison.OrdinalIgnoreCase))
            {
                return ObservationType.WaterMarker;
            }
            if (string.Equals("Z", observation.Characterization1, StringComparison.OrdinalIgnoreCase))
            { 
                var seo = observation as SectionObservation;
                // Only section observations carry a cancel reason, so other observation kinds with
                // "Z" give Undefined.
                if (seo == null)
                {
                    return ObservationType.Undefined;
                }
                var aqca = seo.CancelReason;
                if (!aqca.HasValue)
                {
                    var value = seo.StandardAnnotationDwa;
                    if (string.IsNullOrEmpty(value))
                    {
                        return ObservationType.Undefined;
                    }
                    try
                    {
                        // This Enum.Parse overload is case-sensitive, and it also accepts numeric
                        // strings. A name it does not recognise throws ArgumentException, which is
                        // turned into Undefined below.
                        aqca = (CancelReason)Enum.Parse(typeof(CancelReason), value);
                    }
                    catch (ArgumentException)
                    {
                        return ObservationType.Undefined;
                    }
                }
                // Only the four cancel reasons checked here map to a type; any other parsed or
                // stored reason falls through to Undefined.
                if (aqca == CancelReason.StateNegative)
                {
                    return ObservationType.NormalReachSectionEnd;
                }
                if (aqca == CancelReason.InaccessibleConnectionToManhole1 || aqca == CancelReason.InaccessibleConnectionToManhole2)
                {
                    return ObservationType.InaccessableSection;
                }
                if (aqca == CancelReason.ServiceShaftChange)
                {
                    return ObservationType.WaterMarker;
                }
            }
            return ObservationType.Undefined;
        }

        /// <summary>
        /// A non-empty Characterization1 wins over quantities: with Characterization1 "X" and
        /// QuantificationNumeric1 = 5, the result is DistancePoRMarker. Without a characterization,
        /// either numeric quantification gives DistanceNormalMarker, and with neither the result is
        /// Undefined.
        /// </summary>
        protected virtual ObservationType GetObservationTypeOfAEC([NotNull] Observation observation)
        {
            if (!string.IsNullOrEmpty(observation.Characterization1))
            {
                return ObservationType.DistancePoRMarker;
            }
            if (observation.QuantificationNumeric1.HasValue || observation.QuantificationNumeric2.HasValue)
            {
                return ObservationType.DistanceNormalMarker;
            }
            return ObservationType.Undefined;
        }

        /// <summary>
        /// The split is keyed on Characterization2 here, while GetObservationTypeOfBAM uses
        /// Characterization1. "B" gives EndMark. "A" on a section observation whose damage is
        /// PointwiseCrossSectionReductionOf17 gives ErrorCaption, and Of810 or Over10 gives
        /// SevereInjury. Every other case, including "A" without a matching damage, a non-section
        /// observation or another value, falls back to BeginMark.
        /// </summary>
        protected virtual ObservationType GetObservationTypeOfBAB([NotNull] Observation observation)
        {
            var ko1 = observation.Characterization2;
            if (string.Equals("A", ko1, StringComparison.OrdinalIgnoreCase))
            {
                var seo = observation as SectionObservation;

                if (seo != null)
                {
                    if (seo.SectionDamage.HasValue)
                    {
                        if (seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOf17)
                        {
                            return ObservationType.ErrorCaption;
                        }
                        if (seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOf810 || seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOver10)
                        {
                            return ObservationType.SeverePointInjury;
                        }
                    }
                }
            }
            else if (string.Equals("B", ko1, StringComparison.OrdinalIgnoreCase))
            {
                return ObservationType.EndMark;
            }
            return ObservationType.BeginMark;
        }

        /// <summary>
        /// Same decision as GetObservationTypeOfBAB, but keyed on Characterization1: "B" gives
        /// EndMark, "A" with a pointwise cross-section damage gives ErrorCaption or SevereInjury,
        /// and everything else gives BeginMark.
        /// </summary>
        protected virtual ObservationType GetObservationTypeOfBAM([NotNull] Observation observation)
        {
            var ko1 = observation.Characterization1;
            if (string.Equals("A", ko1, StringComparison.OrdinalIgnoreCase))
            {
                var seo = observation as SectionObservation;

                if (seo != null)
                {
                    if (seo.SectionDamage.HasValue)
                    {
                        if (seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOf17)
                        {
                            return ObservationType.ErrorCaption;
                        }
                        if (seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOf810 || seo.SectionDamage == SectionDamage.PointwiseCrossSectionReductionOver10)
                        {
                            return ObservationType.SeverePointInjury;
                        }
                    }
                }
            }
            else if (string.Equals("B", ko1, StringComparison.OrdinalIgnoreCase))
            {
                return ObservationType.EndMark;
            }
            return ObservationType.BeginMark;
        }

        /// <inheritdoc/>
        [CanBeNull]
        public override double? GetRelativeObservationOrientation([NotNull] SectionObservation observation)
        {
            // Checked explicitly because GetObservationType would otherwise fail on the null with
            // a less clear exception.
            if (observation == null)
            {
                throw new ArgumentNullException(nameof(observation));
            }

            // Only observations the code table classes as Connection get an orientation (BCA and
            // DCA by default); this goes through the virtual lookup, so an overridden table
            // changes which ones qualify.
            if (GetObservationType(observation) == ObservationType.Connection)
            {
                // A connection with a PositionTo spans a range of clock positions and gets no
                // single angle, so it returns null.
                if (!observation.PositionTo.HasValue)
                {
                    if (observation.PositionFrom.HasValue)
                    {
                        // The clock position is reduced modulo 12, so 12 and 0 both become 0, and
                        // 15 becomes 3. A result that matches none of the checks below, such as a
                        // negative remainder, falls through to null.
                        var clockPos = observation.PositionFrom.Value % 12;

                        // Twelve o'clock maps to an angle of 0.
                        if (clockPos == 0)
                        {
                            return 0;

                        }

                        // Six o'clock is opposite twelve and maps to π.
                        if (clockPos == 6)
                        {
                            return Math.PI;
                        }

                        // Positions 1 to 5 all map to the same angle, −π/2; for example, a
                        // PositionFrom of 3 or 15 gives −π/2.
                        if (clockPos >= 1 && clockPos <= 5)
                        {
                            return -Math.PI * 0.5;
                        }

                        // Positions 7 to 11 all map to +π/2, the opposite sign to 1 to 5.
                        if (clockPos >= 7 && clockPos <= 11)
                        {
                            return Math.PI * 0.5;
                        }
                    }
                }
            }

            // Null means no orientation: a non-connection, a ranged or missing position, or an
            // unmatched clock value.
            return null;
        }
    }
}
