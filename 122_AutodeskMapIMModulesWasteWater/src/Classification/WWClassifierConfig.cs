using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Classification (configuration items) specific for IMWW. This specifies an abstract interface that is implemented by IMWW business logic config providers; the rest of the business logic can only access these things via this interface, to provide easy updating if customer-specific business logic is to be used.
    /// <para>The WWClassifierConfig interface describe the items that allow the <see cref="WWClassifier"/> to classify the observation using a matching classification rule. It describes the configuration items for one classification; the list of classifications can be configured by implementing a <see cref="IWWClassifierConfigFactory"/>.</para>
    /// </summary>
    /// <seealso cref="WWClassifier"/>
    public abstract class WWClassifierConfig
    {
        /// <summary>
        /// A list of inspection tables assigned to observation codes.
        /// </summary>
        [NotNull]
        public abstract Dictionary<string, Type> DictInspectionTables { get; }

        /// <summary>
        /// Provides the mapping from damage class to legacy damage class number.
        /// </summary>
        [NotNull]
        public abstract Dictionary<long, long> DictClass2Number { get; }

        /// <summary>
        /// Provides the mapping from legacy damage class number to damage class.
        /// </summary>
        [NotNull]
        public abstract Dictionary<Range<long>, long> DictNumber2Class { get; }

        /// <summary>
        /// Checks whether the observation can be labeled as control code observation.<para>This is implementation-specific</para>
        /// </summary>
        /// <param name="observation">Observation that will be checked</param>
        /// <returns>Returns true if observation is control code, false by default</returns>
        public abstract bool IsControlCode([NotNull] Observation observation);
    }
}
