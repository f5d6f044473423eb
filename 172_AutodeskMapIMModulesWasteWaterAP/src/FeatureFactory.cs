/*
 * Builds new typed wastewater feature objects on one connection. Each object wraps a freshly
 * created row of a feature class that is looked up by a fixed WW_ table name. There are two
 * creation paths. Utility point and line classes go through UtilityFeatureClassFactory and take a
 * gid and a fid, drawn in that order from the shared id getter. The other classes call
 * CreateFeature on the feature class with one id. The constructor must run first, because it
 * builds the single FidGetter that every method draws ids from and sets its AutoReserveAmount.
 */
using System;
// ReSharper disable UnusedMember.Global


namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Utilities;
    using JetBrains.Annotations;

    /// <summary>
    /// One instance binds to one connection and one id getter. Every object it creates takes its
    /// ids from that getter, whatever its feature class.
    /// </summary>
    public class FeatureFactory
    {
        /// <summary>
        /// Set once in the constructor after the null check, so it is non-null for the factory's
        /// whole life. Every feature class lookup goes through it, directly or via Connection.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Created from the same connection in the constructor and shared by all Create methods;
        /// each NextFid read on it hands out one id.
        /// </summary>
        private readonly FidGetter fidGetter;

        /// <summary>
        /// Handed to the getter's AutoReserveAmount once, right after creation, so the value 200 is
        /// in place before the first NextFid read.
        /// </summary>
        private const int fidReserveAmount = 200;

        /// <summary>
        /// Rejects a null connection before anything else is built, so no getter is ever created
        /// for a missing connection. It then creates the getter and configures it in that order,
        /// since AutoReserveAmount can only be set on an existing getter.
        /// </summary>
        public FeatureFactory([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
            this.fidGetter = FidGetter.Create(connection);
            // Set here rather than per call, so all later NextFid reads on this factory run with
            // the same reserve setting.
            this.fidGetter.AutoReserveAmount = fidReserveAmount;
        }

        /// <summary>
        /// Returns the same connection the constructor stored. The NotNull annotation is only a
        /// hint for analysis; non-null holds because the constructor throws on null.
        /// </summary>
        [NotNull]
        public TBConnection Connection => this.connection;

        /// <summary>
        /// Creates a section as a utility line. The class is fetched, its utility class is
        /// resolved, two ids are drawn, and the created feature is wrapped in Section.
        /// </summary>
        [NotNull]
        public Section CreateSection()
        {
            FeatureClass fc = this.connection.FeatureClasses["WW_SECTION"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            // The gid is read before the fid. If NextFid returns 1001 and then 1002, gid is 1001
            // and fid is 1002.
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            // Create takes the ids as (fid, gid), the reverse of the order they were drawn.
            // Swapping the locals would swap the two values in the stored feature.
            UtilityFeature f = ufc.Create(fid, gid);
            // Casting through object skips the compile-time conversion check, so a created feature
            // that is not a UtilityLine fails here at runtime with InvalidCastException.
            return new Section((UtilityLine)(object)f);
        }

        /// <summary>
        /// Same two-id utility path as Section, but the result is cast to UtilityPoint and wrapped
        /// in Manhole. Two NextFid reads are spent per call.
        /// </summary>
        [NotNull]
        public Manhole CreateManhole()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MANHOLE"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Manhole((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Checks for the WW_PUMP class first, so a missing class throws InvalidOperationException
        /// before any id is drawn. It then follows the two-id utility path and wraps a
        /// UtilityPoint.
        /// </summary>
        [NotNull]
        public Pump CreatePump()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_PUMP"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Pump feature class");
            }

            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            // Both ids come after the lookup and the null check, so a failed lookup leaves the
            // getter untouched.
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Pump((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Same checked utility-point path as CreatePump, for WW_VALVE. One call uses two ids: gid
        /// first, then fid.
        /// </summary>
        [NotNull]
        public Valve CreateValve()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_VALVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Valve feature class");
            }

            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Valve((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Plain-feature path: a single NextFid value goes to CreateFeature, and the row is wrapped
        /// without any utility class or cast.
        /// </summary>
        [NotNull]
        public DrainArea CreateDrainArea()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DRAIN_AREA"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find InspectionData feature class");
            }

            // Only one id is drawn here, unlike the utility path, which takes two per feature.
            return new DrainArea(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Checked utility-point path for WW_SCREEN. The class must exist, then gid and fid are
        /// drawn and the result is cast to UtilityPoint.
        /// </summary>
        [NotNull]
        public Screen CreateScreen()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SCREEN"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Screen feature class");
            }

            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Screen((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Checked utility-point path for WW_STRAINER. It throws before any id is spent if the
        /// class is absent, and otherwise consumes two ids.
        /// </summary>
        [NotNull]
        public Strainer CreateStrainer()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_STRAINER"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Strainer feature class");
            }

            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Strainer((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Checked utility-point path for WW_FITTING. The cast through object defers the type check
        /// to runtime, so a non-point feature raises InvalidCastException.
        /// </summary>
        [NotNull]
        public Fitting CreateFitting()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FITTING"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Fitting feature class");
            }

            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Fitting((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Plain-feature path for WW_INSPECTION_COLLECTION. A missing class throws
        /// InvalidOperationException; otherwise one id is used for the new row.
        /// </summary>
        [NotNull]
        public InspectionData CreateInspectionData()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_INSPECTION_COLLECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find InspectionData feature class");
            }

            return new InspectionData(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MASTERDATA_COLLECTION. The null check comes before NextFid, so
        /// failure consumes no id.
        /// </summary>
        [NotNull]
        public MasterData CreateMasterData()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MASTERDATA_COLLECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find MasterData feature class");
            }

            return new MasterData(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_LOCATION, wrapping the single-id row in Location.
        /// </summary>
        [NotNull] 
        public Location CreateLocation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_LOCATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Location feature class");
            }

            return new Location(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYDRAULIC_COLLECTION. The returned HydraulicData wraps a row
        /// created with one id from the shared getter.
        /// </summary>
        [NotNull] 
        public HydraulicData CreateHydraulicData()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYDRAULIC_COLLECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Hydraulic feature class");
            }

            return new HydraulicData(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_ENV_PARAMETERS. It throws InvalidOperationException if the
        /// connection has no such class.
        /// </summary>
        [NotNull]
        public EnvParameters CreateEnvParameters()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_ENV_PARAMETERS"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find EnvParameters feature class");
            }

            return new EnvParameters(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_PROCEDURE, using one id per created Procedure.
        /// </summary>
        [NotNull]
        public Procedure CreateProcedure()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_PROCEDURE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Procedure feature class");
            }

            return new Procedure(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_CALCULATION. The lookup is by exact table name on the
        /// connection's FeatureClasses.
        /// </summary>
        [NotNull]
        public Calculation CreateCalculation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_CALCULATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Calculation feature class");
            }

            return new Calculation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_DISCHARGER_COLLECTIVE. One NextFid read per call, and only
        /// after the class is found.
        /// </summary>
        [NotNull]
        public DischargerCollective CreateDischargerCollective()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DISCHARGER_COLLECTIVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find DischargerCollective feature class");
            }

            return new DischargerCollective(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_LOAD, wrapping the row in Load.
        /// </summary>
        [NotNull]
        public Load CreateLoad()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_LOAD"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Load feature class");
            }

            return new Load(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_DRY_WEATHER. A missing class stops the call before the getter
        /// is touched.
        /// </summary>
        [NotNull]
        public DryWeather CreateDryWeather()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DRY_WEATHER"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find DryWeather feature class");
            }

            return new DryWeather(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_DISCHARGE. These Hyd classes take one id, unlike the
        /// utility-point Discharge further down, which takes two.
        /// </summary>
        [NotNull] 
        public HydDischarge CreateHydDischarge()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_DISCHARGE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydDischarge feature class");
            }

            return new HydDischarge(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_FREE_OUTFALL, one id per row.
        /// </summary>
        [NotNull] 
        public HydFreeOutfall CreateHydFreeOutfall()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_FREE_OUTFALL"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydFreeOutfall feature class");
            }

            return new HydFreeOutfall(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_MANHOLE. It differs from CreateManhole, which builds a
        /// two-id utility point on WW_MANHOLE.
        /// </summary>
        [NotNull]
        public HydManhole CreateHydManhole()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_MANHOLE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydManhole feature class");
            }

            return new HydManhole(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_OUTFALL, throwing InvalidOperationException when the class
        /// is absent.
        /// </summary>
        [NotNull]
        public HydOutfall CreateHydOutfall()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_OUTFALL"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydOutfall feature class");
            }

            return new HydOutfall(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_PUMP. It is a single-id row, not the utility point that
        /// CreatePump makes.
        /// </summary>
        [NotNull]
        public HydPump CreateHydPump()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_PUMP"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydPump feature class");
            }

            return new HydPump(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_PUMP_LINE, wrapping one CreateFeature result.
        /// </summary>
        [NotNull] 
        public HydPumpLine CreateHydPumpLine()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_PUMP_LINE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydPumpLine feature class");
            }

            return new HydPumpLine(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_RESTR_CHAR_LINE. The id is drawn only once the class is
        /// known to exist.
        /// </summary>
        [NotNull] 
        public HydRestrCharLine CreateHydRestrCharLine()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_RESTR_CHAR_LINE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydRestrCharLine feature class");
            }

            return new HydRestrCharLine(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_RESTR_DISCHARGE, one id per created row.
        /// </summary>
        [NotNull] 
        public HydRestrDischarge CreateHydRestrDischarge()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_RESTR_DISCHARGE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydRestrDischarge feature class");
            }

            return new HydRestrDischarge(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_SECTION. It is separate from CreateSection, which uses the
        /// utility-line path and two ids.
        /// </summary>
        [NotNull]
        public HydSection CreateHydSection()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_SECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydSection feature class");
            }

            return new HydSection(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_STORAGE_SITE, wrapping the row in HydStorageSite.
        /// </summary>
        [NotNull] 
        public HydStorageSite CreateHydStorageSite()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_STORAGE_SITE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydStorageSite feature class");
            }

            return new HydStorageSite(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_VALVE. It is single-id, in contrast with the two-id
        /// CreateValve.
        /// </summary>
        [NotNull] 
        public HydValve CreateHydValve()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_VALVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydValve feature class");
            }

            return new HydValve(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_COMPUTED_NET. It throws InvalidOperationException if the class
        /// is missing.
        /// </summary>
        [NotNull]
        public ComputedNet CreateComputedNet()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_COMPUTED_NET"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ComputedNet feature class");
            }

            return new ComputedNet(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_DISCHARGE_COMPUTATION, one NextFid read after a successful
        /// lookup.
        /// </summary>
        [NotNull]
        public DischargeComputation CreateDischargeComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DISCHARGE_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find DischargeComputation feature class");
            }

            return new DischargeComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_F_OUTFALL_COMPUTATION. The table name is shorter than the
        /// wrapper type name, so the string here is what must match the schema.
        /// </summary>
        [NotNull]
        public FreeOutfallComputation CreateFreeOutfallComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_F_OUTFALL_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find FreeOutfallComputation feature class");
            }

            return new FreeOutfallComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MANHOLE_COMPUTATION, wrapping one new row.
        /// </summary>
        [NotNull]
        public ManholeComputation CreateManholeComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MANHOLE_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ManholeComputation feature class");
            }

            return new ManholeComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_OUTFALL_COMPUTATION, with the same lookup, null check and
        /// single id as its neighbours.
        /// </summary>
        [NotNull]
        public OutfallComputation CreateOutfallComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_OUTFALL_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find OutfallComputation feature class");
            }

            return new OutfallComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SINGLE_DISCHARGER. The getter advances once per successful
        /// call.
        /// </summary>
        [NotNull]
        public SingleDischarger CreateSingleDischarger()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SINGLE_DISCHARGER"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find SingleDischarger feature class");
            }

            return new SingleDischarger(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_PUMP_COMPUTATION, wrapping the row in PumpComputation.
        /// </summary>
        [NotNull] 
        public PumpComputation CreatePumpComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_PUMP_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find PumpComputation feature class");
            }

            return new PumpComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SECTION_COMPUTATION. A missing class yields
        /// InvalidOperationException and no id is consumed.
        /// </summary>
        [NotNull]
        public SectionComputation CreateSectionComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SECTION_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find SectionComputation feature class");
            }

            return new SectionComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_PRECIPITATION, one id per row.
        /// </summary>
        [NotNull]
        public Precipitation CreatePrecipitation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_PRECIPITATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Precipitation feature class");
            }

            return new Precipitation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_VALVE_COMPUTATION, using the shared getter for its single id.
        /// </summary>
        [NotNull]
        public ValveComputation CreateValveComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_VALVE_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ValveComputation feature class");
            }

            return new ValveComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_CONTRACT. From here on the messages start in lower case, which
        /// matters only to code that compares message text.
        /// </summary>
        [NotNull]
        public Contract CreateContract()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_CONTRACT"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find Contract feature class");
            }

            return new Contract(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_FILM, wrapping one CreateFeature result in Film.
        /// </summary>
        [NotNull]
        public Film CreateFilm()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FILM"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find Film feature class");
            }

            return new Film(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_FILM_OFFSET. The lookup happens before the id is drawn.
        /// </summary>
        [NotNull]
        public FilmOffset CreateFilmOffset()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FILM_OFFSET"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find FilmOffset feature class");
            }

            return new FilmOffset(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_FILM_FRAME, one id per created frame.
        /// </summary>
        [NotNull]
        public FilmFrame CreateFilmFrame()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FILM_FRAME"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find FilmFrame feature class");
            }

            return new FilmFrame(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_FILM_FEATURE. It throws InvalidOperationException when the
        /// class is absent.
        /// </summary>
        [NotNull]
        public FilmFeature CreateFilmFeature()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FILM_FEATURE"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find FilmFeature feature class");
            }

            return new FilmFeature(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_INSPECTION, wrapping the row in Inspection.
        /// </summary>
        [NotNull]
        public Inspection CreateInspection()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_INSPECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find Inspection feature class");
            }

            return new Inspection(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SECTION_OBSERVE. The table name ends in OBSERVE while the
        /// wrapper is SectionObservation.
        /// </summary>
        [NotNull]
        public SectionObservation CreateSectionObservation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SECTION_OBSERVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find SectionObservation feature class");
            }

            return new SectionObservation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MANHOLE_OBSERVE, one id per observation.
        /// </summary>
        [NotNull]
        public ManholeObservation CreateManholeObservation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MANHOLE_OBSERVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find ManholeObservation feature class");
            }

            return new ManholeObservation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SITE_OBSERVE, returning a WWSiteObservation around the new
        /// row.
        /// </summary>
        [NotNull]
        public WWSiteObservation CreateWWSiteObservation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SITE_OBSERVE"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find WWSiteObservation feature class");
            }

            return new WWSiteObservation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SECTION_CLASSIFICATION. The id is drawn only after the class
        /// is found.
        /// </summary>
        [NotNull]
        public SectionClassification CreateSectionClassification()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SECTION_CLASSIFICATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find SectionClassification feature class");
            }

            return new SectionClassification(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MANHOLE_CLASSIFICATION, wrapping one CreateFeature result.
        /// </summary>
        [NotNull]
        public ManholeClassification CreateManholeClassification()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MANHOLE_CLASSIFICATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find ManholeClassification feature class");
            }

            return new ManholeClassification(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_LEAKAGE_TEST, with a single id from the shared getter.
        /// </summary>
        [NotNull]
        public LeakageTest CreateLeakageTest()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_LEAKAGE_TEST"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find LeakageTest feature class");
            }

            return new LeakageTest(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_OPERATING_COLLECTION. The table name says OPERATING while the
        /// wrapper is OperationData.
        /// </summary>
        [NotNull]
        public OperationData CreateOperationData()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_OPERATING_COLLECTION"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find OperationData feature class");
            }

            return new OperationData(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SOIL_CHARACTERISTIC. It throws InvalidOperationException if
        /// the class is absent.
        /// </summary>
        [NotNull]
        public SoilCharacteristic CreateSoilCharacteristic()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SOIL_CHARACTERISTIC"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find SoilCharacteristic feature class");
            }

            return new SoilCharacteristic(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SOIL_LAYER, one id per layer row.
        /// </summary>
        [NotNull]
        public SoilLayer CreateSoilLayer()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SOIL_LAYER"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find SoilLayer feature class");
            }

            return new SoilLayer(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MEASURING, wrapping the row in Measuring.
        /// </summary>
        [NotNull]
        public Measuring CreateMeasuring()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MEASURING"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find Measuring feature class");
            }

            return new Measuring(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MEASURING_STATION. The lookup comes first, then one NextFid
        /// read.
        /// </summary>
        [NotNull]
        public MeasuringStation CreateMeasuringStation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MEASURING_STATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("can't find MeasuringStation feature class");
            }

            return new MeasuringStation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_MANHOLE_REHABILITATION. Messages here return to a capitalised
        /// start.
        /// </summary>
        [NotNull]
        public ManholeRehabilitation CreateManholeRehabilitation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MANHOLE_REHABILITATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ManholeRehabilitation feature class");
            }

            return new ManholeRehabilitation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SECTION_REHABILITATION, one id per row.
        /// </summary>
        [NotNull]
        public SectionRehabilitation CreateSectionRehabilitation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SECTION_REHABILITATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find SectionRehabilitation feature class");
            }

            return new SectionRehabilitation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SITE_REHABILITATION, returning WWSiteRehabilitation.
        /// </summary>
        [NotNull]
        public WWSiteRehabilitation CreateWWSiteRehabilitation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SITE_REHABILITATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find WWSiteRehabilitation feature class");
            }

            return new WWSiteRehabilitation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_SITE, wrapping a single-id row in WWSite.
        /// </summary>
        [NotNull]
        public WWSite CreateWWSite()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SITE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find WWSite feature class");
            }

            return new WWSite(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_ACC_BASIN. The class goes straight to
        /// UtilityFeatureClassFactory, then gid and fid are drawn in that order.
        /// </summary>
        [NotNull]
        public AccumulationBasin CreateAccumulationBasin()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_ACC_BASIN"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            // With reads returning 2001 and 2002, gid gets 2001 and fid gets 2002, and Create
            // below receives (2002, 2001).
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new AccumulationBasin((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_EMULSION_SPLIT, cast through object to UtilityPoint
        /// before wrapping.
        /// </summary>
        [NotNull]
        public EmulsionSplit CreateEmulsionSplit()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_EMULSION_SPLIT"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new EmulsionSplit((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_GREASE_TRAP. Each call advances the shared getter by
        /// two reads.
        /// </summary>
        [NotNull]
        public GreaseTrap CreateGreaseTrap()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_GREASE_TRAP"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new GreaseTrap((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_GRIT_CHAMBER. A created feature that is not a
        /// UtilityPoint raises InvalidCastException at the cast.
        /// </summary>
        [NotNull]
        public GritChamber CreateGritChamber()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_GRIT_CHAMBER"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new GritChamber((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_COALESCENCE_SEP, wrapping the point in CoalescenceSep.
        /// </summary>
        [NotNull]
        public CoalescenceSep CreateCoalescenceSep()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_COALESCENCE_SEP"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new CoalescenceSep((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_MISC_PLANT, with the same gid-then-fid draw order as
        /// the other utility methods.
        /// </summary>
        [NotNull]
        public MiscPlant CreateMiscPlant()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_MISC_PLANT"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new MiscPlant((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_NEUTRALIZER; the ids are passed to Create as (fid,
        /// gid).
        /// </summary>
        [NotNull]
        public Neutralizer CreateNeutralizer()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_NEUTRALIZER"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Neutralizer((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_OIL_WATER_SEP, wrapping the point in OilWaterSep.
        /// </summary>
        [NotNull]
        public OilWaterSep CreateOilWaterSep()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_OIL_WATER_SEP"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new OilWaterSep((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_STARCH. The utility class is resolved before either id
        /// is read.
        /// </summary>
        [NotNull]
        public Starch CreateStarch()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_STARCH"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Starch((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Plain-feature path for WW_COVER. Unlike the utility plants around it, it uses
        /// CreateFeature with one id and no cast.
        /// </summary>
        [NotNull]
        public Cover CreateCover()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_COVER"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Cover feature class");
            }

            return new Cover(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_FRENCH_DRAINS, wrapping the point in FrenchDrains.
        /// </summary>
        [NotNull]
        public FrenchDrains CreateFrenchDrains()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_FRENCH_DRAINS"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new FrenchDrains((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Plain-feature path for WW_OUTERFIELD. It throws InvalidOperationException when the class
        /// is missing and otherwise uses one id.
        /// </summary>
        [NotNull]
        public Outerfield CreateOuterfield()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_OUTERFIELD"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find Outerfield feature class");
            }

            return new Outerfield(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_BASIN, distinct from the WW_ACC_BASIN class used by
        /// CreateAccumulationBasin.
        /// </summary>
        [NotNull]
        public Basin CreateBasin()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_BASIN"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Basin((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_TREATMENT_PLANT, cast through object to UtilityPoint.
        /// </summary>
        [NotNull]
        public TreatmentPlant CreateTreatmentPlant()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_TREATMENT_PLANT"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new TreatmentPlant((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_OUTFALL. It is separate from the single-id HydOutfall
        /// and OutfallComputation rows.
        /// </summary>
        [NotNull]
        public Outfall CreateOutfall()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_OUTFALL"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Outfall((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_DISCHARGE, in contrast with the single-id
        /// CreateHydDischarge.
        /// </summary>
        [NotNull]
        public Discharge CreateDischarge()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DISCHARGE"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Discharge((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_RESTRICTOR, wrapping the point in Restrictor.
        /// </summary>
        [NotNull]
        public Restrictor CreateRestrictor()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_RESTRICTOR"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new Restrictor((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Two-id utility-point path for WW_DISPOSAL_TANK. Each call spends two reads of the shared
        /// getter.
        /// </summary>
        [NotNull]
        public DisposalTank CreateDisposalTank()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_DISPOSAL_TANK"];
            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
            long gid = this.fidGetter.NextFid;
            long fid = this.fidGetter.NextFid;
            return new DisposalTank((UtilityPoint)(object)ufc.Create(fid, gid));
        }

        /// <summary>
        /// Plain-feature path for WW_SUB_DRAIN_AREA, one id per row after a successful lookup.
        /// </summary>
        [NotNull]
        public SubDrainArea CreateSubDrainArea()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SUB_DRAIN_AREA"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find SubDrainArea feature class");
            }

            return new SubDrainArea(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_IMPORTED_FEATURE. It throws InvalidOperationException if the
        /// class is absent.
        /// </summary>
        [NotNull]
        public ImportedFeature CreateImportedFeature()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_IMPORTED_FEATURE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ImportedFeature feature class");
            }

            return new ImportedFeature(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_STOR_SITE_COMPUTATION, wrapping one CreateFeature result.
        /// </summary>
        [NotNull]
        public StorSiteComputation CreateStorSiteComputation()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_STOR_SITE_COMPUTATION"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find StorSiteComputation feature class");
            }

            return new StorSiteComputation(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_CAPACITY_LINE, one id per row.
        /// </summary>
        [NotNull]
        public HydCapacityLine CreateHydCapacityLine()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_CAPACITY_LINE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydCapacityLine feature class");
            }

            return new HydCapacityLine(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_HYD_INFILTRATION_LINE. The id is drawn only after the class is
        /// found.
        /// </summary>
        [NotNull]
        public HydInfiltrationLine CreateHydInfiltrationLine()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_HYD_INFILTRATION_LINE"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find HydInfiltrationLine feature class");
            }

            return new HydInfiltrationLine(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_TARGET_VALUES, wrapping the row in TargetValues.
        /// </summary>
        [NotNull]
        public TargetValues CreateTargetValues()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_TARGET_VALUES"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find TargetValues feature class");
            }

            return new TargetValues(fc.CreateFeature(this.fidGetter.NextFid));
        }

        /// <summary>
        /// Plain-feature path for WW_CONSTRUCTION_PART, one NextFid read per call.
        /// </summary>
        [NotNull]
        public ConstructionPart CreateConstructionPart()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_CONSTRUCTION_PART"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ConstructionPart feature class");
            }

            return new ConstructionPart(fc.CreateFeature(this.fidGetter.NextFid));
        }


        /// <summary>
        /// Plain-feature path for WW_SITE_POINT. Despite the point name, it uses CreateFeature with
        /// one id rather than the two-id utility-point path.
        /// </summary>
        [NotNull]
        public SitePoint CreateSitePoint()
        {
            FeatureClass fc = this.Connection.FeatureClasses["WW_SITE_POINT"];
            if (fc == null)
            {
                throw new InvalidOperationException("Can't find ConstructionPart feature class");
            }

            return new SitePoint(fc.CreateFeature(this.fidGetter.NextFid));
        }
    }
}
