/*
 * Runs the chosen geometric checks over one feature class, over the classes of a topic or over all
 * classes of a connection, inside a modal progress dialog, and returns every finding as one array.
 * Each public entry point puts the classes and the validator types into two ObjectContainer
 * objects and hands them to a StatusForm that runs a background job. After the dialog closes, it
 * reads the results back from the first container, because the job overwrites that container's
 * value with the result array. The multi-class job calls the single-class job once per class. The
 * progress counters persist across calls on the same instance.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Класс GeometricValidationProcessor, запускающий геометрические проверки
    /// классов объектов с отображением хода выполнения.
    /// </summary>
    public class GeometricValidationProcessor
    {
        private readonly TBConnection connection;
        private readonly double spatialTolerance;

        
        /// <summary>
        /// Vertex limit handed to TooManyVerticesValidator; the one-argument constructor sets it to
        /// -1.
        /// </summary>
        private readonly long VerticesTreshold;

        /// <summary>
        /// Passes -1 as both the spatial tolerance and the vertex threshold.
        /// </summary>
        public GeometricValidationProcessor(TBConnection connection) : this(connection, -1, -1) { }

        /// <summary>
        /// Создает новый экземпляр GeometricValidationProcessor'а с:
        /// заданной пространственной погрешностью
        /// </summary>
        /// <param name="tolerance">Пространственная погрешность</param>
        public GeometricValidationProcessor(TBConnection connection, double tolerance, long verticesTreshold)
        {
            this.spatialTolerance = tolerance;
            VerticesTreshold = verticesTreshold;
            this.connection = connection;
        }

        /// <summary>
        /// Progress counters used only in status text. Both start at 1. Validated grows by one
        /// after each class, whether it was checked or skipped, and is never reset. Only the
        /// connection and topic paths set ToValidate.
        /// </summary>
        private int validated = 1;
        private int toValidate = 1;

        /// <summary>
        /// Главный метод валидации - определяет гео-область, запускает нужные методы валидации.
        /// </summary>
        /// <param name="objectToValidate">объект типа TBConnection/FeatureClass/Topic</param>
        /// <param name="args"></param>
        /// <returns></returns>
        public ValidationResult[] validate(object objectToValidate, params ValidatorType[] args)
        {
            // Dispatches on the runtime type; with null or any other type all three casts give
            // null and an empty array is returned.
            TBConnection conn = objectToValidate as TBConnection;
            Topic topic = objectToValidate as Topic;
            FeatureClass fc = objectToValidate as FeatureClass;

            if (conn != null)
                return validate(conn, args);
            if (topic != null)
                return validate(topic, args);
            if (fc != null)
                return validate(fc, args);

            return new ValidationResult[0];
        }


        public ValidationResult[] validate(TBConnection conn, params ValidatorType[] args)
        {
            // The job receives the two containers given to SetParameters below, in that order:
            // classes first, validator types second.
            Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> backgroundJob = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(ValidateFeatureClassesBackgroundJob);
            StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(backgroundJob);
            statusForm.CancelButtonVisible = false;
            statusForm.CancelButtonEnabled = false;
            ObjectContainer objContainerForClasses = new ObjectContainer();

            // Filtering happens before counting, so the "of N" in the progress text matches the
            // number of classes the job will visit.
            var fcs = GetFilteredFeatureClasses(conn.FeatureClasses);
            ToValidate = fcs.Count;
            objContainerForClasses.O = fcs;

            ObjectContainer objContainerForTypes = new ObjectContainer();
            objContainerForTypes.O = args;
            statusForm.SetParameters(objContainerForClasses, objContainerForTypes);
            statusForm.ShowDialog();
            // By now the job has replaced the class collection in this container with the
            // ValidationResult array, so the container holds results, not classes.
            return (ValidationResult[])objContainerForClasses.O;
        }

        public ValidationResult[] validate(FeatureClass fc, params ValidatorType[] args)
        {
            Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> backgroundJob = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(ValidateFeatureClassBackgroundJob);
            StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(backgroundJob);
            statusForm.CancelButtonVisible = false;
            statusForm.CancelButtonEnabled = false;
            ObjectContainer objContainerForClasses = new ObjectContainer();
            // Here the container holds a single FeatureClass, which the single-class job replaces
            // with its results.
            objContainerForClasses.O = fc;
            ObjectContainer objContainerForTypes = new ObjectContainer();
            objContainerForTypes.O = args;
            statusForm.SetParameters(objContainerForClasses, objContainerForTypes);
            statusForm.ShowDialog();
            return (ValidationResult[])objContainerForClasses.O;
        }


        public ValidationResult[] validate(Topic tc, params ValidatorType[] args)
        {
            Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> backgroundJob = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(ValidateFeatureClassesBackgroundJob);
            StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(backgroundJob);
            statusForm.CancelButtonVisible = false;
            statusForm.CancelButtonEnabled = false;
            ObjectContainer objContainerForClasses = new ObjectContainer();

            var fcs = GetFilteredFeatureClasses(tc.FeatureClasses);
            ToValidate = fcs.Count;


            objContainerForClasses.O = fcs;

            ObjectContainer objContainerForTypes = new ObjectContainer();
            objContainerForTypes.O = args;
            statusForm.SetParameters(objContainerForClasses, objContainerForTypes);
            statusForm.ShowDialog();
            return (ValidationResult[])objContainerForClasses.O;
        }


        private void ValidateFeatureClassesBackgroundJob(IStatusDisplay form, params ObjectContainer[] parameters)
        {
            form.Status = String.Format(Properties.Resources.starting);
            List<ValidationResult> results = new List<ValidationResult>();
            // parameters[0] carries the class collection in and the combined results out.
            // parameters[1] holds the ValidatorType array and is passed through unchanged.
            ObjectContainer objContainerForClasses = parameters[0];
            ICollection<FeatureClass> fColl = (ICollection<FeatureClass>)(objContainerForClasses.O);

            // One container is reused for every class: the single-class job overwrites its value
            // with that class's results, which are read back at once below.
            ObjectContainer objContainer = new ObjectContainer();
            foreach (FeatureClass item in fColl)
            {
                objContainer.O = item;
                ValidateFeatureClassBackgroundJob(form, objContainer, parameters[1]);

                results.AddRange((ValidationResult[])objContainer.O);
            }
            objContainerForClasses.O = results.ToArray();
        }

        private void ValidateFeatureClassBackgroundJob(IStatusDisplay form, params ObjectContainer[] parameters)
        {

            List<ValidationResult> results = new List<ValidationResult>();

            List<ValidatorType> types = new List<ValidatorType>();
            // The types are copied into a list only for the Contains tests. Each check runs at
            // most once per class, even if a type is repeated in args.
            types.AddRange((ValidatorType[])parameters[1].O);

            ObjectContainer objContainerForClasses = parameters[0];
            FeatureClass fc = (FeatureClass)(objContainerForClasses.O);
            // A class without select permission, or one whose table does not exist and that has no
            // synonym owner, gets an empty result but still advances Validated.
            if (!fc.IsDatabaseOperationAllowed(PrivilegeType.Select) || (fc.TableDoesNotExist && string.IsNullOrEmpty(fc.SynonymOwner)))
            {
                objContainerForClasses.O = results.ToArray();
                Validated++;
                return;
            }

            GeometricValidator gv;

            // Checks always run in this fixed order, whatever the order of args, and their results
            // are appended in the same order.
            if (types.Contains(ValidatorType.NullGeometry))
            {
                form.Status = String.Format(Properties.Resources.nullGeometryValidation, fc.Caption, Validated, ToValidate);
                gv = new NullGeomValidator();
                ValidationResult[] result = gv.validate(fc);
                if (result.Length != 0)
                    results.AddRange(result);
            }

            if (types.Contains(ValidatorType.SpatialErrors))
            {
                form.Status = String.Format(Properties.Resources.spatialValidation, fc.Caption, Validated, ToValidate);
                gv = new SpatialValidator();
                results.AddRange(gv.validate(fc));
            }

            if (types.Contains(ValidatorType.ShortLineSections))
            {
                form.Status = String.Format(Autodesk.Map.IM.Validators.Properties.Resources.shortLinesValidation, fc.Caption, Validated, ToValidate);
                // The spatial tolerance is used only by the short-line check.
                gv = new ShortLineSectionValidator(spatialTolerance);
                results.AddRange(gv.validate(fc));
            }

            if (types.Contains(ValidatorType.RedundantGeometries))
            {
                form.Status = String.Format(Properties.Resources.redundancyValidation, fc.Caption, Validated, ToValidate);
                gv = new RedundancyValidator();
                results.AddRange(gv.validate(fc));
            }

            if (types.Contains(ValidatorType.TooManyVertices))
            {
                form.Status = String.Format(Properties.Resources.tooManyVerticesValidation, fc.Caption, Validated, ToValidate);
                gv = new TooManyVerticesValidator(VerticesTreshold);
                results.AddRange(gv.validate(fc));
            }



            // The output replaces the FeatureClass in the caller's container; the multi-class job
            // relies on this to collect per-class results.
            objContainerForClasses.O = results.ToArray();
            Validated++;
        }
        private int ToValidate
        {
            get { return toValidate; }
            set { toValidate = value; }
        }
        private int Validated
        {
            get { return validated; }
            set { validated = value; }
        }


        /// <summary>
        /// Returns the given classes minus every support feature class of any topology on the
        /// processor's own connection field, not on the connection passed to validate. Because the
        /// result is a HashSet, duplicates collapse under FeatureClass equality and the order of
        /// visits is not defined. For example, if classes A, B and C are given and B supports a
        /// topology, the set holds A and C, and ToValidate becomes 2.
        /// </summary>
        private ICollection<FeatureClass> GetFilteredFeatureClasses(IEnumerable<FeatureClass> featureClasses)
        {
            var useds = new HashSet<FeatureClass>(featureClasses);
            foreach (var topology in connection.Topologies)
            {
                foreach (var fc in topology.SupportFeatureClasses) {
                        // Removing a class that is not in the set has no effect.
                        useds.Remove(fc);
                }
            }
            return useds;
        }

    }



}
