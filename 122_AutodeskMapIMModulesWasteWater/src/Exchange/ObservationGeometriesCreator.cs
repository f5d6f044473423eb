namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    using System.Collections.Generic;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Modules.WasteWater.API;
    using Autodesk.Map.IM.Modules.WasteWater.Classification;
    using Autodesk.Map.IM.Modules.WasteWater.Properties;

    using JetBrains.Annotations;

    /// <summary>
    /// Creates or updates the geometries of all observations of an inspection, one
    /// <see cref="SectionObservationGeometryCreator"/> per section inspection. Errors are collected per call in
    /// <see cref="ErrorsOccurred"/> instead of stopping the run.
    /// </summary>
    internal class ObservationGeometriesCreator
    {
        [NotNull]
        private readonly TBConnection connection;

        [NotNull]
        private readonly List<string> errorsOccurred = new List<string>();

        public ObservationGeometriesCreator([NotNull] TBConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Gets the errors of the last <see cref="CreateGeometries"/> call.
        /// </summary>
        [NotNull]
        public IList<string> ErrorsOccurred => this.errorsOccurred;

        /// <summary>
        /// Creates the geometries of the observations of the inspection. Only section observations are placed along
        /// their section; the classifier defaults to the one of the inspection's contract, else the default one.
        /// </summary>
        public void CreateGeometries([NotNull] Inspection inspection, [CanBeNull] IClassifier classifier = null)
        {
            this.errorsOccurred.Clear();
            var sectionInspection = inspection as SectionInspection;
            if (sectionInspection == null)
            {
                return;
            }

            var contract = inspection.InspectionCollection?.GetInspectionContract(inspection);
            classifier = classifier ?? contract?.GetClassifierToUse() ?? ClassificationRegistry.GetDefaultClassifier(this.connection);

            var geometryCreator = new SectionObservationGeometryCreator(sectionInspection, classifier, null);
            if (!geometryCreator.SectionGeometryAvailable)
            {
                this.errorsOccurred.Add(Resources.ProgressTextCouldntCreateGeometries);
                return;
            }

            sectionInspection.ClearSortedSectionObservationsCache();
            foreach (var observation in sectionInspection.SortedSectionObservations)
            {
                try
                {
                    if (geometryCreator.CreateGeometryForObservation(observation))
                    {
                        observation.Update();
                    }
                }
                catch (IndustryModelException ex)
                {
                    this.errorsOccurred.Add(string.Format(Resources.ErrorOnUpdateObservationGeometries, observation.FID, ex.Message));
                }
            }
        }
    }
}
