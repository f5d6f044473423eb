/*
 * Wraps one WW_CONTACT feature as a typed object. Each scalar property reads or writes one named
 * attribute of the wrapped Feature through Feature.Attributes.Get. Each of the 125 collection
 * properties lazily gathers the items of one wastewater table for one role column
 * (FID_CONCESSIONAIRE, FID_INSTALLER, FID_MAINTENANCE, FID_OPERATOR or FID_OWNER), matched against
 * this contact's FID, and caches them in a private field. In memory mode a collection starts empty
 * instead. IsValidFeature and IsValidFeatureClass accept only the exact name WW_CONTACT.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using System;
    using System.Data;
    using Autodesk.Map.IM.Data;
    using RelationType = Autodesk.Map.IM.Modules.Common.API.RelationType;
    using Autodesk.Map.IM.Data.DataValidation;
    using Autodesk.Map.IM.Modules.Common.API;
    using JetBrains.Annotations;
    using log4net;
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// Feature class for Contact objects.
    /// </summary>
    [FeatureItem(Contact.FEATURE_CLASS_NAME)]
    public class Contact : FeatureItem
    {
        /// <summary>
        /// Internal Field for ConcessionaireAnodes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionConcessionaireAnodes;
        
        /// <summary>
        /// Internal Field for InstallerAnodes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionInstallerAnodes;
        
        /// <summary>
        /// Internal Field for MaintenanceAnodes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionMaintenanceAnodes;
        
        /// <summary>
        /// Internal Field for OperatorAnodes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionOperatorAnodes;
        
        /// <summary>
        /// Internal Field for OwnerAnodes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionOwnerAnodes;
        
        /// <summary>
        /// Internal Field for ConcessionaireAnodeTestStations collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AnodeTestStation> collectionConcessionaireAnodeTestStations;
        
        /// <summary>
        /// Internal Field for InstallerAnodeTestStations collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AnodeTestStation> collectionInstallerAnodeTestStations;
        
        /// <summary>
        /// Internal Field for MaintenanceAnodeTestStations collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AnodeTestStation> collectionMaintenanceAnodeTestStations;
        
        /// <summary>
        /// Internal Field for OperatorAnodeTestStations collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AnodeTestStation> collectionOperatorAnodeTestStations;
        
        /// <summary>
        /// Internal Field for OwnerAnodeTestStations collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AnodeTestStation> collectionOwnerAnodeTestStations;
        
        /// <summary>
        /// Internal Field for ConcessionaireCasings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionConcessionaireCasings;
        
        /// <summary>
        /// Internal Field for InstallerCasings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionInstallerCasings;
        
        /// <summary>
        /// Internal Field for MaintenanceCasings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionMaintenanceCasings;
        
        /// <summary>
        /// Internal Field for OperatorCasings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionOperatorCasings;
        
        /// <summary>
        /// Internal Field for OwnerCasings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionOwnerCasings;
        
        /// <summary>
        /// Internal Field for ConcessionaireCovers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionConcessionaireCovers;
        
        /// <summary>
        /// Internal Field for InstallerCovers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionInstallerCovers;
        
        /// <summary>
        /// Internal Field for MaintenanceCovers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionMaintenanceCovers;
        
        /// <summary>
        /// Internal Field for OperatorCovers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionOperatorCovers;
        
        /// <summary>
        /// Internal Field for OwnerCovers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionOwnerCovers;
        
        /// <summary>
        /// Internal Field for ConcessionaireDischarges collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionConcessionaireDischarges;
        
        /// <summary>
        /// Internal Field for InstallerDischarges collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionInstallerDischarges;
        
        /// <summary>
        /// Internal Field for MaintenanceDischarges collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionMaintenanceDischarges;
        
        /// <summary>
        /// Internal Field for OperatorDischarges collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionOperatorDischarges;
        
        /// <summary>
        /// Internal Field for OwnerDischarges collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionOwnerDischarges;
        
        /// <summary>
        /// Internal Field for ConcessionaireDisposalTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionConcessionaireDisposalTanks;
        
        /// <summary>
        /// Internal Field for InstallerDisposalTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionInstallerDisposalTanks;
        
        /// <summary>
        /// Internal Field for MaintenanceDisposalTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionMaintenanceDisposalTanks;
        
        /// <summary>
        /// Internal Field for OperatorDisposalTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionOperatorDisposalTanks;
        
        /// <summary>
        /// Internal Field for OwnerDisposalTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionOwnerDisposalTanks;
        
        /// <summary>
        /// Internal Field for ConcessionaireFiltrationBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FiltrationBed> collectionConcessionaireFiltrationBeds;
        
        /// <summary>
        /// Internal Field for InstallerFiltrationBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FiltrationBed> collectionInstallerFiltrationBeds;
        
        /// <summary>
        /// Internal Field for MaintenanceFiltrationBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FiltrationBed> collectionMaintenanceFiltrationBeds;
        
        /// <summary>
        /// Internal Field for OperatorFiltrationBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FiltrationBed> collectionOperatorFiltrationBeds;
        
        /// <summary>
        /// Internal Field for OwnerFiltrationBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FiltrationBed> collectionOwnerFiltrationBeds;
        
        /// <summary>
        /// Internal Field for ConcessionaireFittings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionConcessionaireFittings;
        
        /// <summary>
        /// Internal Field for InstallerFittings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionInstallerFittings;
        
        /// <summary>
        /// Internal Field for MaintenanceFittings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionMaintenanceFittings;
        
        /// <summary>
        /// Internal Field for OperatorFittings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionOperatorFittings;
        
        /// <summary>
        /// Internal Field for OwnerFittings collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionOwnerFittings;
        
        /// <summary>
        /// Internal Field for ConcessionaireGreaseTraps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionConcessionaireGreaseTraps;
        
        /// <summary>
        /// Internal Field for InstallerGreaseTraps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionInstallerGreaseTraps;
        
        /// <summary>
        /// Internal Field for MaintenanceGreaseTraps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionMaintenanceGreaseTraps;
        
        /// <summary>
        /// Internal Field for OperatorGreaseTraps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionOperatorGreaseTraps;
        
        /// <summary>
        /// Internal Field for OwnerGreaseTraps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionOwnerGreaseTraps;
        
        /// <summary>
        /// Internal Field for ConcessionaireGritChambers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionConcessionaireGritChambers;
        
        /// <summary>
        /// Internal Field for InstallerGritChambers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionInstallerGritChambers;
        
        /// <summary>
        /// Internal Field for MaintenanceGritChambers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionMaintenanceGritChambers;
        
        /// <summary>
        /// Internal Field for OperatorGritChambers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionOperatorGritChambers;
        
        /// <summary>
        /// Internal Field for OwnerGritChambers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionOwnerGritChambers;
        
        /// <summary>
        /// Internal Field for ConcessionaireHouseConnectors collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionConcessionaireHouseConnectors;
        
        /// <summary>
        /// Internal Field for InstallerHouseConnectors collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionInstallerHouseConnectors;
        
        /// <summary>
        /// Internal Field for MaintenanceHouseConnectors collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionMaintenanceHouseConnectors;
        
        /// <summary>
        /// Internal Field for OperatorHouseConnectors collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionOperatorHouseConnectors;
        
        /// <summary>
        /// Internal Field for OwnerHouseConnectors collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionOwnerHouseConnectors;
        
        /// <summary>
        /// Internal Field for ConcessionaireLagoons collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Lagoon> collectionConcessionaireLagoons;
        
        /// <summary>
        /// Internal Field for InstallerLagoons collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Lagoon> collectionInstallerLagoons;
        
        /// <summary>
        /// Internal Field for MaintenanceLagoons collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Lagoon> collectionMaintenanceLagoons;
        
        /// <summary>
        /// Internal Field for OperatorLagoons collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Lagoon> collectionOperatorLagoons;
        
        /// <summary>
        /// Internal Field for OwnerLagoons collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Lagoon> collectionOwnerLagoons;
        
        /// <summary>
        /// Internal Field for ConcessionaireManholes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionConcessionaireManholes;
        
        /// <summary>
        /// Internal Field for InstallerManholes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionInstallerManholes;
        
        /// <summary>
        /// Internal Field for MaintenanceManholes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionMaintenanceManholes;
        
        /// <summary>
        /// Internal Field for OperatorManholes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionOperatorManholes;
        
        /// <summary>
        /// Internal Field for OwnerManholes collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionOwnerManholes;
        
        /// <summary>
        /// Internal Field for ConcessionaireMarkers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionConcessionaireMarkers;
        
        /// <summary>
        /// Internal Field for InstallerMarkers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionInstallerMarkers;
        
        /// <summary>
        /// Internal Field for MaintenanceMarkers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMaintenanceMarkers;
        
        /// <summary>
        /// Internal Field for OperatorMarkers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionOperatorMarkers;
        
        /// <summary>
        /// Internal Field for OwnerMarkers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionOwnerMarkers;
        
        /// <summary>
        /// Internal Field for ConcessionaireMeters collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Meter> collectionConcessionaireMeters;
        
        /// <summary>
        /// Internal Field for InstallerMeters collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Meter> collectionInstallerMeters;
        
        /// <summary>
        /// Internal Field for MaintenanceMeters collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Meter> collectionMaintenanceMeters;
        
        /// <summary>
        /// Internal Field for OperatorMeters collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Meter> collectionOperatorMeters;
        
        /// <summary>
        /// Internal Field for OwnerMeters collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Meter> collectionOwnerMeters;
        
        /// <summary>
        /// Internal Field for ConcessionaireNeutralizers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionConcessionaireNeutralizers;
        
        /// <summary>
        /// Internal Field for InstallerNeutralizers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionInstallerNeutralizers;
        
        /// <summary>
        /// Internal Field for MaintenanceNeutralizers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionMaintenanceNeutralizers;
        
        /// <summary>
        /// Internal Field for OperatorNeutralizers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionOperatorNeutralizers;
        
        /// <summary>
        /// Internal Field for OwnerNeutralizers collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionOwnerNeutralizers;
        
        /// <summary>
        /// Internal Field for ConcessionaireOilWaterSeps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionConcessionaireOilWaterSeps;
        
        /// <summary>
        /// Internal Field for InstallerOilWaterSeps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionInstallerOilWaterSeps;
        
        /// <summary>
        /// Internal Field for MaintenanceOilWaterSeps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionMaintenanceOilWaterSeps;
        
        /// <summary>
        /// Internal Field for OperatorOilWaterSeps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionOperatorOilWaterSeps;
        
        /// <summary>
        /// Internal Field for OwnerOilWaterSeps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionOwnerOilWaterSeps;
        
        /// <summary>
        /// Internal Field for ConcessionaireOutfalls collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionConcessionaireOutfalls;
        
        /// <summary>
        /// Internal Field for InstallerOutfalls collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionInstallerOutfalls;
        
        /// <summary>
        /// Internal Field for MaintenanceOutfalls collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionMaintenanceOutfalls;
        
        /// <summary>
        /// Internal Field for OperatorOutfalls collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionOperatorOutfalls;
        
        /// <summary>
        /// Internal Field for OwnerOutfalls collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionOwnerOutfalls;
        
        /// <summary>
        /// Internal Field for ConcessionairePumps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionConcessionairePumps;
        
        /// <summary>
        /// Internal Field for InstallerPumps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionInstallerPumps;
        
        /// <summary>
        /// Internal Field for MaintenancePumps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionMaintenancePumps;
        
        /// <summary>
        /// Internal Field for OperatorPumps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionOperatorPumps;
        
        /// <summary>
        /// Internal Field for OwnerPumps collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionOwnerPumps;
        
        /// <summary>
        /// Internal Field for ConcessionaireSections collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionConcessionaireSections;
        
        /// <summary>
        /// Internal Field for InstallerSections collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionInstallerSections;
        
        /// <summary>
        /// Internal Field for MaintenanceSections collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionMaintenanceSections;
        
        /// <summary>
        /// Internal Field for OperatorSections collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionOperatorSections;
        
        /// <summary>
        /// Internal Field for OwnerSections collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionOwnerSections;
        
        /// <summary>
        /// Internal Field for ConcessionaireSepticTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SepticTank> collectionConcessionaireSepticTanks;
        
        /// <summary>
        /// Internal Field for InstallerSepticTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SepticTank> collectionInstallerSepticTanks;
        
        /// <summary>
        /// Internal Field for MaintenanceSepticTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SepticTank> collectionMaintenanceSepticTanks;
        
        /// <summary>
        /// Internal Field for OperatorSepticTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SepticTank> collectionOperatorSepticTanks;
        
        /// <summary>
        /// Internal Field for OwnerSepticTanks collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SepticTank> collectionOwnerSepticTanks;
        
        /// <summary>
        /// Internal Field for ConcessionaireSites collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionConcessionaireSites;
        
        /// <summary>
        /// Internal Field for InstallerSites collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionInstallerSites;
        
        /// <summary>
        /// Internal Field for MaintenanceSites collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionMaintenanceSites;
        
        /// <summary>
        /// Internal Field for OperatorSites collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionOperatorSites;
        
        /// <summary>
        /// Internal Field for OwnerSites collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionOwnerSites;
        
        /// <summary>
        /// Internal Field for ConcessionaireSludgeBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SludgeBed> collectionConcessionaireSludgeBeds;
        
        /// <summary>
        /// Internal Field for InstallerSludgeBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SludgeBed> collectionInstallerSludgeBeds;
        
        /// <summary>
        /// Internal Field for MaintenanceSludgeBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SludgeBed> collectionMaintenanceSludgeBeds;
        
        /// <summary>
        /// Internal Field for OperatorSludgeBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SludgeBed> collectionOperatorSludgeBeds;
        
        /// <summary>
        /// Internal Field for OwnerSludgeBeds collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SludgeBed> collectionOwnerSludgeBeds;
        
        /// <summary>
        /// Internal Field for ConcessionaireTreatmentPlants collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionConcessionaireTreatmentPlants;
        
        /// <summary>
        /// Internal Field for InstallerTreatmentPlants collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionInstallerTreatmentPlants;
        
        /// <summary>
        /// Internal Field for MaintenanceTreatmentPlants collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionMaintenanceTreatmentPlants;
        
        /// <summary>
        /// Internal Field for OperatorTreatmentPlants collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionOperatorTreatmentPlants;
        
        /// <summary>
        /// Internal Field for OwnerTreatmentPlants collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionOwnerTreatmentPlants;
        
        /// <summary>
        /// Internal Field for ConcessionaireValves collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionConcessionaireValves;
        
        /// <summary>
        /// Internal Field for InstallerValves collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionInstallerValves;
        
        /// <summary>
        /// Internal Field for MaintenanceValves collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionMaintenanceValves;
        
        /// <summary>
        /// Internal Field for OperatorValves collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionOperatorValves;
        
        /// <summary>
        /// Internal Field for OwnerValves collection
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionOwnerValves;

        /// <summary>
        /// Name of the feature class that this class wraps.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_CONTACT";

        /// <summary>
        /// Active
        /// </summary>
        public const string ATTRIBUTE_ACTIVE = "ACTIVE";
 
        /// <summary>
        /// Bank
        /// </summary>
        public const string ATTRIBUTE_BANK = "BANK";
 
        /// <summary>
        /// BankAccountID
        /// </summary>
        public const string ATTRIBUTE_BANK_ACCOUNT_ID = "BANK_ACCOUNT_ID";
 
        /// <summary>
        /// BankCode
        /// </summary>
        public const string ATTRIBUTE_BANK_CODE = "BANK_CODE";
 
        /// <summary>
        /// BirthDate
        /// </summary>
        public const string ATTRIBUTE_BIRTH_DATE = "BIRTH_DATE";
 
        /// <summary>
        /// BirthName
        /// </summary>
        public const string ATTRIBUTE_BIRTH_NAME = "BIRTH_NAME";
 
        /// <summary>
        /// BirthPlace
        /// </summary>
        public const string ATTRIBUTE_BIRTH_PLACE = "BIRTH_PLACE";
 
        /// <summary>
        /// City
        /// </summary>
        public const string ATTRIBUTE_CITY = "CITY";
 
        /// <summary>
        /// Company
        /// </summary>
        public const string ATTRIBUTE_COMPANY = "COMPANY";
 
        /// <summary>
        /// Company2
        /// </summary>
        public const string ATTRIBUTE_COMPANY_2 = "COMPANY_2";
 
        /// <summary>
        /// DateChanged
        /// </summary>
        public const string ATTRIBUTE_DATE_CHANGED = "DATE_CHANGED";
 
        /// <summary>
        /// DateCreated
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATED = "DATE_CREATED";
 
        /// <summary>
        /// DirectDialing
        /// </summary>
        public const string ATTRIBUTE_DIRECT_DIALING = "DIRECT_DIALING";
 
        /// <summary>
        /// Email
        /// </summary>
        public const string ATTRIBUTE_EMAIL = "EMAIL";
 
        /// <summary>
        /// Fax
        /// </summary>
        public const string ATTRIBUTE_FAX = "FAX";
 
        /// <summary>
        /// FirstName
        /// </summary>
        public const string ATTRIBUTE_FIRST_NAME = "FIRST_NAME";
 
        /// <summary>
        /// House
        /// </summary>
        public const string ATTRIBUTE_HOUSE = "HOUSE";
 
        /// <summary>
        /// Internet
        /// </summary>
        public const string ATTRIBUTE_INTERNET = "INTERNET";
 
        /// <summary>
        /// JobDescription
        /// </summary>
        public const string ATTRIBUTE_JOB_DESCRIPTION = "JOB_DESCRIPTION";
 
        /// <summary>
        /// Name
        /// </summary>
        public const string ATTRIBUTE_NAME = "NAME";
 
        /// <summary>
        /// Narrative
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
 
        /// <summary>
        /// PersonalID
        /// </summary>
        public const string ATTRIBUTE_PERSONAL_ID = "PERSONAL_ID";
 
        /// <summary>
        /// PhoneMobile
        /// </summary>
        public const string ATTRIBUTE_PHONE_MOBILE = "PHONE_MOBILE";
 
        /// <summary>
        /// PhoneOffice
        /// </summary>
        public const string ATTRIBUTE_PHONE_OFFICE = "PHONE_OFFICE";
 
        /// <summary>
        /// PhonePrivate
        /// </summary>
        public const string ATTRIBUTE_PHONE_PRIVATE = "PHONE_PRIVATE";
 
        /// <summary>
        /// PostalCode
        /// </summary>
        public const string ATTRIBUTE_POSTAL_CODE = "POSTAL_CODE";
 
        /// <summary>
        /// Street
        /// </summary>
        public const string ATTRIBUTE_STREET = "STREET";
 
        /// <summary>
        /// UserFlag
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        /// <summary>
        /// The log engine.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Contact));

        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class with the given feature.
        /// </summary>
        /// <param name="feature">
        /// The feature.
        /// </param>
        public Contact([NotNull]Feature feature)
            : base(feature)
        {
        }
        /// <summary>
        /// Gets or sets the Active value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ACTIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ACTIVE)]
        public bool? Active
        {
            // Reads the ACTIVE attribute from the wrapped Feature on every call; the wrapper keeps
            // no copy of its own, so each read looks the attribute up again by name.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ACTIVE);
                // There is no IsDBNull test here, unlike the string properties; turning the stored
                // value into a bool? is left entirely to ValueNullableBool.
                return attribute.ValueNullableBool;
            }

            // Writes ACTIVE as either a real bool or null, so the setter can express true, false
            // and unset as three distinct states.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ACTIVE);


                // Branches on HasValue rather than on truth: Active = false stores false as a
                // value, and only Active = null falls through to the null assignment below.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                    // Returning here keeps the null assignment below from overwriting the value
                    // just stored.
                    return;
                }

                // Reached only for a null input; the attribute gets a null reference, not
                // string.Empty, which is how the bool and date properties differ from the string
                // ones.
                attribute.Value = null;
            }
        }
        /// <summary>
        /// Gets or sets the Bank value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_BANK)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BANK)]
        public string Bank
        {
            // Returns BANK as text and folds a database null into string.Empty, so callers of this
            // getter see an empty string rather than null for an unset bank.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK);

                // IsDBNull is tested before ValueString is read, so the null case never reaches
                // ValueString; removing the check would hand that case to it directly.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                // Non-null stored values are returned exactly as ValueString yields them, with no
                // trimming or case change here.
                return attribute.ValueString;
            }

            // Normalises the input before writing: a non-empty string is stored as given, while
            // null and an empty string both end up as string.Empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK);

                // Worked example: Bank = null stores an empty string; a later read finds a
                // non-null empty value, skips the IsDBNull branch and returns the empty string, so
                // this setter never writes a database null to BANK.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    // The early return stops the fallback assignment below from replacing the
                    // value just written.
                    return;
                }

                // Fallback for null and empty input only; a value made of spaces counts as
                // non-empty and is stored unchanged by the branch above.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the BankAccountID value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_BANK_ACCOUNT_ID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BANK_ACCOUNT_ID)]
        public string BankAccountID
        {
            // Returns BANK_ACCOUNT_ID as a string, so an identifier with leading zeros such as
            // 0012 comes back with its zeros intact.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK_ACCOUNT_ID);

                // A database null becomes string.Empty here, which means an unset account id and
                // an explicitly empty one read back the same.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Same write rule as the other string properties: non-empty text is stored as is, and
            // null or empty is stored as string.Empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK_ACCOUNT_ID);

                // IsNullOrEmpty treats null and "" alike; for example BankAccountID = "" and
                // BankAccountID = null both lead to the assignment of string.Empty below.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Clearing the account id through this property therefore leaves an empty string
                // in the attribute, not a null.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the BankCode value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_BANK_CODE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BANK_CODE)]
        public string BankCode
        {
            // Reads BANK_CODE, mapping a database null to string.Empty before any conversion takes
            // place.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK_CODE);

                // Guard for the unset case; only a value that is not DBNull is passed on to
                // ValueString.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores BANK_CODE verbatim when non-empty; no format or length check is made here,
            // whatever the validation attribute on the property may add elsewhere.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BANK_CODE);

                // Example: BankCode = "  " is non-empty, so two spaces are stored as they are;
                // only null or "" take the fallback path.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Writes string.Empty for null or empty input, keeping this attribute non-null
                // after any assignment through the property.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the BirthDate value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BIRTH_DATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BIRTH_DATE)]
        public DateTime? BirthDate
        {
            // Returns BIRTH_DATE as a DateTime?; the conversion of the stored value, including the
            // unset case, is done by ValueNullableDateTime.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_DATE);
                return attribute.ValueNullableDateTime;
            }

            // Accepts any DateTime or null; no range check is made here, so even DateTime.MinValue
            // is written as a real value.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_DATE);


                // HasValue decides between storing the date and clearing the attribute; a default
                // DateTime still has a value and takes the first branch.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                    // Stops here so the null assignment below does not undo the date just written.
                    return;
                }

                // Only BirthDate = null reaches this line, and it clears the attribute with null
                // rather than an empty string.
                attribute.Value = null;
            }
        }
        /// <summary>
        /// Gets or sets the BirthName value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_BIRTH_NAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BIRTH_NAME)]
        public string BirthName
        {
            // Reads BIRTH_NAME, returning string.Empty instead of null when the attribute holds a
            // database null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_NAME);

                // The unset case is caught here before ValueString is used.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Non-empty input is stored unchanged; null and "" are both replaced by string.Empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_NAME);

                // Example: BirthName = null followed by a read returns "", because the setter
                // wrote an empty string rather than a null.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // The single write for both kinds of empty input, so BIRTH_NAME is never set to
                // null by this property.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the BirthPlace value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_BIRTH_PLACE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BIRTH_PLACE)]
        public string BirthPlace
        {
            // Reads BIRTH_PLACE; a database null yields string.Empty, so callers can compare the
            // result without a null check.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_PLACE);

                // Null test comes first; everything else is handed to ValueString as stored.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Same normalising setter as the other text attributes: text in, text out, with empty
            // or null mapped to string.Empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BIRTH_PLACE);

                // A non-empty place name is written through unchanged, including any surrounding
                // whitespace.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Null and empty input end up here and store string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the City value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CITY)]
        public string City
        {
            // Reads CITY and turns a database null into string.Empty, which is also what an
            // explicitly cleared city reads back as.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CITY);

                // Guard for the stored-null case before ValueString is reached.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes CITY; the attribute is fetched by name again here rather than reused from the
            // getter.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CITY);

                // Example: City = "Springfield" stores that text; City = "" or City = null store
                // string.Empty instead.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Ensures CITY is left as an empty string, not null, whenever the caller clears
                // it.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Company value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_COMPANY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMPANY)]
        public string Company
        {
            // Reads COMPANY with the same null-to-empty mapping as the other string properties.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY);

                // A database null short-circuits to string.Empty; ValueString is used only for
                // stored values.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores COMPANY as given unless the input is null or empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY);

                // Two cases reach the fallback below: Company = null and Company = ""; both store
                // the same empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Fallback write of string.Empty for cleared input.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Company2 value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_COMPANY_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMPANY_2)]
        public string Company2
        {
            // Reads COMPANY_2, the second company attribute, independently of COMPANY; the two are
            // separate attributes with separate lookups.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY_2);

                // Null guard: an unset COMPANY_2 reads back as string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes COMPANY_2 only; setting Company2 has no effect on Company.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY_2);

                // Non-empty text is stored directly; anything else falls through to the
                // empty-string assignment.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Leaves COMPANY_2 holding an empty string rather than null after a clear.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the DateChanged value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CHANGED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CHANGED)]
        public DateTime? DateChanged
        {
            // Returns DATE_CHANGED as a DateTime? via ValueNullableDateTime; this property itself
            // does not update the date when other attributes change.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CHANGED);
                return attribute.ValueNullableDateTime;
            }

            // Nothing in this setter stamps the time automatically; the stored value is whatever
            // the caller passes.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CHANGED);


                // A supplied date is written as is; only null reaches the clearing branch.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                    // Early exit so the stored date is not replaced by null on the next line.
                    return;
                }

                // Clears DATE_CHANGED with null, matching the behaviour of the other nullable
                // properties.
                attribute.Value = null;
            }
        }
        /// <summary>
        /// Gets or sets the DateCreated value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATED)]
        public DateTime? DateCreated
        {
            // Returns DATE_CREATED as a DateTime?; like DateChanged, it is a plain attribute read
            // with no defaulting to the current time here.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATED);
                return attribute.ValueNullableDateTime;
            }

            // Any DateTime, past or future, is accepted and written; null clears it.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATED);


                // HasValue picks the branch; for example DateCreated = new DateTime(2000, 1, 1)
                // stores that date, DateCreated = null stores null.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                    // Prevents the null assignment below from running after a successful write.
                    return;
                }

                // Reached only for null input.
                attribute.Value = null;
            }
        }
        /// <summary>
        /// Gets or sets the DirectDialing value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_DIRECT_DIALING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIRECT_DIALING)]
        public string DirectDialing
        {
            // Reads DIRECT_DIALING as text; a database null is reported as string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECT_DIALING);

                // Null check first, so ValueString only ever sees a stored value.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores the dialing text as given; no digit or format check is made in this setter.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECT_DIALING);

                // Example: DirectDialing = "+1 555 0100" is stored unchanged, while DirectDialing
                // = "" stores string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Empty or null input lands here.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Email value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_EMAIL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_EMAIL)]
        public string Email
        {
            // Reads EMAIL; unset values come back as string.Empty rather than null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_EMAIL);

                // Guards the database-null case before ValueString.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes EMAIL with no address validation in the setter itself; any non-empty string
            // is accepted.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_EMAIL);

                // Only null or "" skip the direct write; "not-an-address" would be stored as is.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Clears EMAIL to an empty string.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Fax value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_FAX)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FAX)]
        public string Fax
        {
            // Reads FAX, returning string.Empty for a database null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FAX);

                // The null case is resolved here so callers never get null from this path.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores FAX text as given when non-empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FAX);

                // Null and empty both fall through; the stored result in both cases is
                // string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Fallback for cleared input.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the FirstName value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_FIRST_NAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FIRST_NAME)]
        public string FirstName
        {
            // Reads FIRST_NAME with null mapped to string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FIRST_NAME);

                // Database null check before the string conversion.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes FIRST_NAME; case and whitespace are preserved.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FIRST_NAME);

                // Example: FirstName = " Ann " keeps its spaces because the string is non-empty;
                // only null or "" are replaced.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Stores string.Empty when the first name is cleared.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the House value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_HOUSE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE)]
        public string House
        {
            // Reads HOUSE as text, so values such as 12a or 7-9 survive without numeric
            // conversion.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);

                // An unset HOUSE is returned as string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores the house value verbatim when non-empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);

                // IsNullOrEmpty decides the branch; a single space counts as content.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Null or empty input stores string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Internet value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_INTERNET)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INTERNET)]
        public string Internet
        {
            // Reads INTERNET, converting a database null to string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INTERNET);

                // Null guard before ValueString is consulted.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes INTERNET; no URL parsing or checking happens here.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INTERNET);

                // Non-empty text is stored directly and the setter returns.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Cleared input is stored as string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the JobDescription value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_JOB_DESCRIPTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_JOB_DESCRIPTION)]
        public string JobDescription
        {
            // Reads JOB_DESCRIPTION, with string.Empty standing in for a database null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_JOB_DESCRIPTION);

                // Checks for the stored-null case first.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes JOB_DESCRIPTION unchanged when it has content.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_JOB_DESCRIPTION);

                // Null and "" are treated the same; both reach the empty-string assignment below.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Fallback write of string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Name value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME)]
        public string Name
        {
            // Reads NAME; an unset name comes back as string.Empty, which callers can test with a
            // length check instead of a null check.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);

                // Database null is caught here.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores NAME as given unless it is null or empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);

                // Example: Name = "Smith" stores Smith; Name = null stores an empty string and a
                // later read returns that empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Ensures NAME is never written as null through this property.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Narrative value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // Reads NARRATIVE, mapping database null to string.Empty; the text is returned whole,
            // with no length limit applied here.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // Null test first, then ValueString for stored text.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes NARRATIVE as given when non-empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // A narrative of only whitespace is non-empty and is therefore stored unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Null or empty input stores string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the PersonalID value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PERSONAL_ID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PERSONAL_ID)]
        public string PersonalID
        {
            // Reads PERSONAL_ID as text, so leading zeros are kept; a database null becomes
            // string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PERSONAL_ID);

                // Guard for an unset PERSONAL_ID.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores PERSONAL_ID verbatim; no format check is made in this setter.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PERSONAL_ID);

                // Non-empty input is written and the setter returns early.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Cleared input becomes string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the PhoneMobile value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PHONE_MOBILE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PHONE_MOBILE)]
        public string PhoneMobile
        {
            // Reads PHONE_MOBILE, returning string.Empty when the attribute holds a database null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_MOBILE);

                // Null case handled before ValueString is used.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes PHONE_MOBILE as text, keeping any spaces, dashes or plus sign the caller
            // supplies.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_MOBILE);

                // Only null or "" skip the direct write.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Stores string.Empty for a cleared mobile number.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the PhoneOffice value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PHONE_OFFICE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PHONE_OFFICE)]
        public string PhoneOffice
        {
            // Reads PHONE_OFFICE with the same null-to-empty rule as the other phone attributes.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_OFFICE);

                // Stored null short-circuits to string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes PHONE_OFFICE unchanged when non-empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_OFFICE);

                // Example: PhoneOffice = "" and PhoneOffice = null both store string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Fallback write for cleared input.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the PhonePrivate value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PHONE_PRIVATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PHONE_PRIVATE)]
        public string PhonePrivate
        {
            // Reads PHONE_PRIVATE; a database null yields string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_PRIVATE);

                // Null guard ahead of ValueString.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores PHONE_PRIVATE as given when it has content.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PHONE_PRIVATE);

                // IsNullOrEmpty selects between the direct write and the empty-string fallback.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Cleared input stored as string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the PostalCode value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_POSTAL_CODE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSTAL_CODE)]
        public string PostalCode
        {
            // Reads POSTAL_CODE as text, so codes with letters or leading zeros such as 01234 are
            // returned unchanged.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSTAL_CODE);

                // An unset POSTAL_CODE reads as string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes POSTAL_CODE verbatim; no country-specific format is checked here.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSTAL_CODE);

                // Non-empty input is stored and the setter returns.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Null or empty input becomes string.Empty.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the Street value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_STREET)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STREET)]
        public string Street
        {
            // Reads STREET, with string.Empty in place of a database null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STREET);

                // Null check before converting the stored value.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Stores STREET unchanged when non-empty.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STREET);

                // Example: Street = "Main St" is written as is, while Street = null writes an
                // empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Fallback for cleared input.
                attribute.Value = string.Empty;
            }
        }
        /// <summary>
        /// Gets or sets the UserFlag value.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            // Reads USER_FLAG as a string, not a bool; an unset flag comes back as string.Empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                // Database null handled here before ValueString.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Writes USER_FLAG as text; values are stored as given, with no mapping to true or
            // false.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                // Null and empty input take the fallback; anything else is written directly.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                    return;
                }

                // Last scalar setter; like the others it stores string.Empty rather than null when
                // cleared.
                attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireAnodes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Anode> ConcessionaireAnodes
        {
            // Lazily builds the anodes that name this contact as concessionaire. The private field
            // doubles as the cache, so only the first read does any work and every later read
            // hands back the same collection instance.
            get
            {
                // A null field means not yet loaded; this getter never sets it back to null, so
                // changes made to WW_ANODE rows after the first read are not picked up by reading
                // this property again.
                if (this.collectionConcessionaireAnodes == null)
                {
                    // The mode is checked only on the first read; if IsMemoryMode changes
                    // afterwards, the collection chosen here is still the one returned.
                    if (this.IsMemoryMode)
                    {
                        // In memory mode no lookup is made and FID is not consulted: the caller
                        // gets an empty Anode collection bound to this contact's Connection.
                        this.collectionConcessionaireAnodes = new FeatureItemCollection<Anode>(this.Connection);
                    }
                    else
                    {
                        // Example: for a contact whose FID is 42, this asks FeatureItem.Get for
                        // WW_ANODE items keyed by column FID_CONCESSIONAIRE against 42, typed as
                        // Anode.
                        this.collectionConcessionaireAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(this.Connection, "WW_ANODE", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireAnodes;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerAnodes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Anode> InstallerAnodes
        {
            // Same lazy pattern as ConcessionaireAnodes but for the installer role; the two
            // properties keep separate cache fields, so loading one does not load the other.
            get
            {
                if (this.collectionInstallerAnodes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerAnodes = new FeatureItemCollection<Anode>(this.Connection);
                    }
                    else
                    {
                        // Differs from the concessionaire anode lookup only in the key column
                        // FID_INSTALLER; the table WW_ANODE and the FeatureItem.Get helper stay
                        // the same.
                        this.collectionInstallerAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(this.Connection, "WW_ANODE", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerAnodes;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceAnodes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Anode> MaintenanceAnodes
        {
            // Returns the anodes linked to this contact through the maintenance role, loading them
            // on first access and then serving the cached field.
            get
            {
                if (this.collectionMaintenanceAnodes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceAnodes = new FeatureItemCollection<Anode>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; an anode whose FID_MAINTENANCE and
                        // FID_INSTALLER both hold this FID would turn up in both collections, each
                        // cached separately.
                        this.collectionMaintenanceAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(this.Connection, "WW_ANODE", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceAnodes;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorAnodes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Anode> OperatorAnodes
        {
            // Get-only property: callers add or remove anodes on the returned collection itself,
            // since there is no setter to replace it.
            get
            {
                if (this.collectionOperatorAnodes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorAnodes = new FeatureItemCollection<Anode>(this.Connection);
                    }
                    else
                    {
                        // Uses FID_OPERATOR as the key column; with FID 7 the request is for
                        // WW_ANODE items whose FID_OPERATOR matches 7.
                        this.collectionOperatorAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(this.Connection, "WW_ANODE", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorAnodes;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerAnodes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Anode> OwnerAnodes
        {
            // Owner-role anodes, cached after first access exactly like the other four anode
            // collections.
            get
            {
                if (this.collectionOwnerAnodes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // Memory-mode starting point: an empty collection on this contact's
                        // Connection, with nothing fetched; its contents are whatever callers add
                        // afterwards.
                        this.collectionOwnerAnodes = new FeatureItemCollection<Anode>(this.Connection);
                    }
                    else
                    {
                        // Fifth and last WW_ANODE lookup, passing FID_OWNER, the final role column
                        // used throughout this class.
                        this.collectionOwnerAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(this.Connection, "WW_ANODE", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerAnodes;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireAnodeTestStations
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE_TEST_STATION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<AnodeTestStation> ConcessionaireAnodeTestStations
        {
            // Lazily gathers the anode test stations that name this contact as concessionaire; the
            // first read fills the private field and every later read returns that same
            // collection.
            get
            {
                if (this.collectionConcessionaireAnodeTestStations == null)
                {
                    // Memory mode skips the lookup entirely, so on that path the contact's FID
                    // plays no part.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireAnodeTestStations = new FeatureItemCollection<AnodeTestStation>(this.Connection);
                    }
                    else
                    {
                        // Reads WW_ANODE_TEST_STATION through FeatureItem.Get, the same helper
                        // used for the anode collections, keyed on FID_CONCESSIONAIRE.
                        this.collectionConcessionaireAnodeTestStations = FeatureItem.Get<AnodeTestStation, FeatureItemCollection<AnodeTestStation>>(this.Connection, "WW_ANODE_TEST_STATION", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireAnodeTestStations;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerAnodeTestStations
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE_TEST_STATION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<AnodeTestStation> InstallerAnodeTestStations
        {
            // Installer-role anode test stations, loaded on first read and cached in their own
            // field, independent of the concessionaire list.
            get
            {
                if (this.collectionInstallerAnodeTestStations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerAnodeTestStations = new FeatureItemCollection<AnodeTestStation>(this.Connection);
                    }
                    else
                    {
                        // Only the role column changes here, to FID_INSTALLER; the table and the
                        // helper match the concessionaire variant.
                        this.collectionInstallerAnodeTestStations = FeatureItem.Get<AnodeTestStation, FeatureItemCollection<AnodeTestStation>>(this.Connection, "WW_ANODE_TEST_STATION", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerAnodeTestStations;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceAnodeTestStations
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE_TEST_STATION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<AnodeTestStation> MaintenanceAnodeTestStations
        {
            // Maintenance-role anode test stations; because the field is the cache, reading the
            // property a second time makes no further Get call.
            get
            {
                if (this.collectionMaintenanceAnodeTestStations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceAnodeTestStations = new FeatureItemCollection<AnodeTestStation>(this.Connection);
                    }
                    else
                    {
                        // Example: a contact with FID 15 requests WW_ANODE_TEST_STATION items
                        // whose FID_MAINTENANCE is 15.
                        this.collectionMaintenanceAnodeTestStations = FeatureItem.Get<AnodeTestStation, FeatureItemCollection<AnodeTestStation>>(this.Connection, "WW_ANODE_TEST_STATION", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceAnodeTestStations;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorAnodeTestStations
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE_TEST_STATION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<AnodeTestStation> OperatorAnodeTestStations
        {
            // Operator-role anode test stations, following the same load-once, serve-cached
            // behaviour as the other roles.
            get
            {
                if (this.collectionOperatorAnodeTestStations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorAnodeTestStations = new FeatureItemCollection<AnodeTestStation>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR; the result comes back typed as
                        // FeatureItemCollection<AnodeTestStation>.
                        this.collectionOperatorAnodeTestStations = FeatureItem.Get<AnodeTestStation, FeatureItemCollection<AnodeTestStation>>(this.Connection, "WW_ANODE_TEST_STATION", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorAnodeTestStations;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerAnodeTestStations
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ANODE_TEST_STATION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<AnodeTestStation> OwnerAnodeTestStations
        {
            // Owner-role anode test stations; the property is read-only, so the collection object
            // itself is what callers edit.
            get
            {
                if (this.collectionOwnerAnodeTestStations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerAnodeTestStations = new FeatureItemCollection<AnodeTestStation>(this.Connection);
                    }
                    else
                    {
                        // Fifth role column, FID_OWNER, against the same WW_ANODE_TEST_STATION
                        // table.
                        this.collectionOwnerAnodeTestStations = FeatureItem.Get<AnodeTestStation, FeatureItemCollection<AnodeTestStation>>(this.Connection, "WW_ANODE_TEST_STATION", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerAnodeTestStations;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireCasings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CASING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Casing> ConcessionaireCasings
        {
            // Concessionaire-role casings, resolved on first read: an empty collection in memory
            // mode, otherwise the WW_CASING items found for this contact.
            get
            {
                // The null test makes the load happen once per Contact instance; a new Contact
                // created for the same feature starts with null fields and loads again.
                if (this.collectionConcessionaireCasings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireCasings = new FeatureItemCollection<Casing>(this.Connection);
                    }
                    else
                    {
                        // Uses FeatureItem.Get with WW_CASING and FID_CONCESSIONAIRE; for FID 42
                        // it targets casings whose FID_CONCESSIONAIRE is 42.
                        this.collectionConcessionaireCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(this.Connection, "WW_CASING", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireCasings;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerCasings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CASING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Casing> InstallerCasings
        {
            // Installer-role casings, lazily loaded into their own cache field and then returned
            // unchanged on later reads.
            get
            {
                if (this.collectionInstallerCasings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerCasings = new FeatureItemCollection<Casing>(this.Connection);
                    }
                    else
                    {
                        // Same call shape as the concessionaire casing lookup, with FID_INSTALLER
                        // as the key column.
                        this.collectionInstallerCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(this.Connection, "WW_CASING", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerCasings;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceCasings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CASING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Casing> MaintenanceCasings
        {
            // Maintenance-role casings; reading this property in memory mode gives an empty list
            // no matter what WW_CASING holds.
            get
            {
                if (this.collectionMaintenanceCasings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceCasings = new FeatureItemCollection<Casing>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; the typed collection comes back as
                        // FeatureItemCollection<Casing>.
                        this.collectionMaintenanceCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(this.Connection, "WW_CASING", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceCasings;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorCasings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CASING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Casing> OperatorCasings
        {
            // Operator-role casings, built once on first access and then served from the field.
            get
            {
                if (this.collectionOperatorCasings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorCasings = new FeatureItemCollection<Casing>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR is the column compared against this contact's FID for the
                        // WW_CASING lookup.
                        this.collectionOperatorCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(this.Connection, "WW_CASING", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorCasings;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerCasings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_CASING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Casing> OwnerCasings
        {
            // Owner-role casings; like every collection here, there is no setter, only this lazy
            // getter.
            get
            {
                if (this.collectionOwnerCasings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerCasings = new FeatureItemCollection<Casing>(this.Connection);
                    }
                    else
                    {
                        // Passes FID_OWNER; with FID 3 it fetches WW_CASING items whose owner
                        // column holds 3.
                        this.collectionOwnerCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(this.Connection, "WW_CASING", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerCasings;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireCovers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Cover> ConcessionaireCovers
        {
            // Lazily resolves the covers that record this contact as concessionaire and caches the
            // result for the life of this wrapper.
            get
            {
                if (this.collectionConcessionaireCovers == null)
                {
                    // In memory mode the lookup is skipped and an empty collection on this
                    // contact's Connection is cached instead.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireCovers = new FeatureItemCollection<Cover>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_COVER through FeatureItem.Get on FID_CONCESSIONAIRE,
                        // comparing it with this contact's FID.
                        this.collectionConcessionaireCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(this.Connection, "WW_COVER", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireCovers;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerCovers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Cover> InstallerCovers
        {
            // Installer-role covers; the first access decides the content and later accesses reuse
            // the same collection.
            get
            {
                if (this.collectionInstallerCovers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerCovers = new FeatureItemCollection<Cover>(this.Connection);
                    }
                    else
                    {
                        // Swaps in FID_INSTALLER as the key column for the WW_COVER lookup.
                        this.collectionInstallerCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(this.Connection, "WW_COVER", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerCovers;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceCovers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Cover> MaintenanceCovers
        {
            // Maintenance-role covers, lazily loaded into their own cache field on first read.
            get
            {
                if (this.collectionMaintenanceCovers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceCovers = new FeatureItemCollection<Cover>(this.Connection);
                    }
                    else
                    {
                        // Example: FID 42 requests WW_COVER items whose FID_MAINTENANCE equals 42.
                        this.collectionMaintenanceCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(this.Connection, "WW_COVER", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceCovers;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorCovers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Cover> OperatorCovers
        {
            // Operator-role covers; this list is separate from the owner list even when both roles
            // point at the same contact.
            get
            {
                if (this.collectionOperatorCovers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorCovers = new FeatureItemCollection<Cover>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR with the FeatureItem.Get helper, like the other
                        // cover lookups.
                        this.collectionOperatorCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(this.Connection, "WW_COVER", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorCovers;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerCovers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Cover> OwnerCovers
        {
            // Owner-role covers, cached after the first read and never reloaded by this getter.
            get
            {
                if (this.collectionOwnerCovers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerCovers = new FeatureItemCollection<Cover>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup on WW_COVER, the last of the five cover collections.
                        this.collectionOwnerCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(this.Connection, "WW_COVER", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerCovers;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireDischarges
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Discharge> ConcessionaireDischarges
        {
            // Concessionaire-role discharges; same lazy cache pattern as above, but the lookup
            // branch goes through UtilityFeatureItem.Get instead of FeatureItem.Get.
            get
            {
                if (this.collectionConcessionaireDischarges == null)
                {
                    // Tested before any lookup, so a memory-mode contact never reaches the
                    // UtilityFeatureItem.Get call below.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireDischarges = new FeatureItemCollection<Discharge>(this.Connection);
                    }
                    else
                    {
                        // UtilityFeatureItem.Get receives the same four arguments as the
                        // FeatureItem.Get calls elsewhere: Connection, table WW_DISCHARGE, role
                        // column FID_CONCESSIONAIRE and this FID.
                        this.collectionConcessionaireDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(this.Connection, "WW_DISCHARGE", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireDischarges;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerDischarges
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Discharge> InstallerDischarges
        {
            // Installer-role discharges, loaded once per Contact instance and then returned from
            // the cache field.
            get
            {
                if (this.collectionInstallerDischarges == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerDischarges = new FeatureItemCollection<Discharge>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_INSTALLER; all five discharge collections go through
                        // UtilityFeatureItem.Get.
                        this.collectionInstallerDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(this.Connection, "WW_DISCHARGE", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerDischarges;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceDischarges
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Discharge> MaintenanceDischarges
        {
            // Maintenance-role discharges; a second read returns the exact collection object
            // produced by the first.
            get
            {
                if (this.collectionMaintenanceDischarges == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceDischarges = new FeatureItemCollection<Discharge>(this.Connection);
                    }
                    else
                    {
                        // With FID 42 this asks for WW_DISCHARGE items whose FID_MAINTENANCE is
                        // 42.
                        this.collectionMaintenanceDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(this.Connection, "WW_DISCHARGE", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceDischarges;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorDischarges
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Discharge> OperatorDischarges
        {
            // Operator-role discharges, cached in their own field after the first access.
            get
            {
                if (this.collectionOperatorDischarges == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorDischarges = new FeatureItemCollection<Discharge>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR is compared against this contact's FID for the WW_DISCHARGE
                        // lookup.
                        this.collectionOperatorDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(this.Connection, "WW_DISCHARGE", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorDischarges;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerDischarges
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Discharge> OwnerDischarges
        {
            // Owner-role discharges; a read-only property over a collection that callers can still
            // modify.
            get
            {
                if (this.collectionOwnerDischarges == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerDischarges = new FeatureItemCollection<Discharge>(this.Connection);
                    }
                    else
                    {
                        // Final discharge lookup, keyed on FID_OWNER through
                        // UtilityFeatureItem.Get.
                        this.collectionOwnerDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(this.Connection, "WW_DISCHARGE", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerDischarges;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireDisposalTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<DisposalTank> ConcessionaireDisposalTanks
        {
            // Concessionaire-role disposal tanks: empty in memory mode, otherwise fetched once
            // through UtilityFeatureItem.Get and then cached.
            get
            {
                if (this.collectionConcessionaireDisposalTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // The empty collection is created on this contact's Connection, the same
                        // object the lookup branch would pass to Get.
                        this.collectionConcessionaireDisposalTanks = new FeatureItemCollection<DisposalTank>(this.Connection);
                    }
                    else
                    {
                        // Reads WW_DISPOSAL_TANK keyed on FID_CONCESSIONAIRE against this
                        // contact's FID.
                        this.collectionConcessionaireDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(this.Connection, "WW_DISPOSAL_TANK", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireDisposalTanks;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerDisposalTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<DisposalTank> InstallerDisposalTanks
        {
            // Installer-role disposal tanks, lazily loaded on first read and then served from the
            // field.
            get
            {
                if (this.collectionInstallerDisposalTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerDisposalTanks = new FeatureItemCollection<DisposalTank>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; a contact with FID 9 targets tanks whose installer
                        // column holds 9.
                        this.collectionInstallerDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(this.Connection, "WW_DISPOSAL_TANK", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerDisposalTanks;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceDisposalTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<DisposalTank> MaintenanceDisposalTanks
        {
            // Maintenance-role disposal tanks; no refresh happens after the first load within this
            // Contact instance.
            get
            {
                if (this.collectionMaintenanceDisposalTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceDisposalTanks = new FeatureItemCollection<DisposalTank>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(this.Connection, "WW_DISPOSAL_TANK", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceDisposalTanks;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorDisposalTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<DisposalTank> OperatorDisposalTanks
        {
            // Operator-role disposal tanks, cached in their own field independent of the other
            // four roles.
            get
            {
                if (this.collectionOperatorDisposalTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorDisposalTanks = new FeatureItemCollection<DisposalTank>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR is the only argument that differs from the neighbouring
                        // disposal tank lookups.
                        this.collectionOperatorDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(this.Connection, "WW_DISPOSAL_TANK", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorDisposalTanks;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerDisposalTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<DisposalTank> OwnerDisposalTanks
        {
            // Owner-role disposal tanks, loaded lazily and returned from the cache thereafter.
            get
            {
                if (this.collectionOwnerDisposalTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerDisposalTanks = new FeatureItemCollection<DisposalTank>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, the last disposal tank role.
                        this.collectionOwnerDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(this.Connection, "WW_DISPOSAL_TANK", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerDisposalTanks;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireFiltrationBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILTRATION_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<FiltrationBed> ConcessionaireFiltrationBeds
        {
            // Concessionaire-role filtration beds; unlike the disposal tanks before it, this table
            // is read through FeatureItem.Get.
            get
            {
                if (this.collectionConcessionaireFiltrationBeds == null)
                {
                    // First-access branch: memory mode yields an empty list and makes no lookup.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireFiltrationBeds = new FeatureItemCollection<FiltrationBed>(this.Connection);
                    }
                    else
                    {
                        // WW_FILTRATION_BED with FID_CONCESSIONAIRE; FID 42 selects beds whose
                        // concessionaire column is 42.
                        this.collectionConcessionaireFiltrationBeds = FeatureItem.Get<FiltrationBed, FeatureItemCollection<FiltrationBed>>(this.Connection, "WW_FILTRATION_BED", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireFiltrationBeds;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerFiltrationBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILTRATION_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<FiltrationBed> InstallerFiltrationBeds
        {
            // Installer-role filtration beds, loaded and cached on the first read of this
            // property.
            get
            {
                if (this.collectionInstallerFiltrationBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerFiltrationBeds = new FeatureItemCollection<FiltrationBed>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER variant of the filtration bed lookup, otherwise identical
                        // to the concessionaire call.
                        this.collectionInstallerFiltrationBeds = FeatureItem.Get<FiltrationBed, FeatureItemCollection<FiltrationBed>>(this.Connection, "WW_FILTRATION_BED", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerFiltrationBeds;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceFiltrationBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILTRATION_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<FiltrationBed> MaintenanceFiltrationBeds
        {
            // Maintenance-role filtration beds; thanks to the cached field, repeated reads in a
            // loop cost one lookup rather than many.
            get
            {
                if (this.collectionMaintenanceFiltrationBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceFiltrationBeds = new FeatureItemCollection<FiltrationBed>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE via FeatureItem.Get.
                        this.collectionMaintenanceFiltrationBeds = FeatureItem.Get<FiltrationBed, FeatureItemCollection<FiltrationBed>>(this.Connection, "WW_FILTRATION_BED", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceFiltrationBeds;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorFiltrationBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILTRATION_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<FiltrationBed> OperatorFiltrationBeds
        {
            // Operator-role filtration beds, following the same lazy, cache-once pattern.
            get
            {
                if (this.collectionOperatorFiltrationBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorFiltrationBeds = new FeatureItemCollection<FiltrationBed>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_FILTRATION_BED.
                        this.collectionOperatorFiltrationBeds = FeatureItem.Get<FiltrationBed, FeatureItemCollection<FiltrationBed>>(this.Connection, "WW_FILTRATION_BED", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorFiltrationBeds;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerFiltrationBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILTRATION_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<FiltrationBed> OwnerFiltrationBeds
        {
            // Owner-role filtration beds; get-only, so changes go through the returned collection.
            get
            {
                if (this.collectionOwnerFiltrationBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerFiltrationBeds = new FeatureItemCollection<FiltrationBed>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the filtration bed roles.
                        this.collectionOwnerFiltrationBeds = FeatureItem.Get<FiltrationBed, FeatureItemCollection<FiltrationBed>>(this.Connection, "WW_FILTRATION_BED", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerFiltrationBeds;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireFittings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Fitting> ConcessionaireFittings
        {
            // Concessionaire-role fittings, resolved lazily; this group returns to
            // UtilityFeatureItem.Get for its lookups.
            get
            {
                // A null field is the only trigger for loading; an empty collection once assigned
                // still counts as loaded and is not fetched again.
                if (this.collectionConcessionaireFittings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireFittings = new FeatureItemCollection<Fitting>(this.Connection);
                    }
                    else
                    {
                        // WW_FITTING keyed on FID_CONCESSIONAIRE; for FID 42 that means fittings
                        // whose concessionaire column is 42.
                        this.collectionConcessionaireFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(this.Connection, "WW_FITTING", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireFittings;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerFittings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Fitting> InstallerFittings
        {
            // Installer-role fittings, cached after the first access and reused afterwards.
            get
            {
                if (this.collectionInstallerFittings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerFittings = new FeatureItemCollection<Fitting>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this WW_FITTING lookup.
                        this.collectionInstallerFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(this.Connection, "WW_FITTING", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerFittings;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceFittings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Fitting> MaintenanceFittings
        {
            // Maintenance-role fittings, empty in memory mode and fetched once otherwise.
            get
            {
                if (this.collectionMaintenanceFittings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceFittings = new FeatureItemCollection<Fitting>(this.Connection);
                    }
                    else
                    {
                        // FID_MAINTENANCE lookup through UtilityFeatureItem.Get.
                        this.collectionMaintenanceFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(this.Connection, "WW_FITTING", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceFittings;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorFittings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Fitting> OperatorFittings
        {
            // Operator-role fittings, cached in their own field after first read.
            get
            {
                if (this.collectionOperatorFittings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorFittings = new FeatureItemCollection<Fitting>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR against this contact's FID.
                        this.collectionOperatorFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(this.Connection, "WW_FITTING", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorFittings;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerFittings
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Fitting> OwnerFittings
        {
            // Owner-role fittings; callers edit the returned collection because the property has
            // no setter.
            get
            {
                if (this.collectionOwnerFittings == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerFittings = new FeatureItemCollection<Fitting>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER variant of the fitting lookup.
                        this.collectionOwnerFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(this.Connection, "WW_FITTING", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerFittings;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireGreaseTraps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GreaseTrap> ConcessionaireGreaseTraps
        {
            // Concessionaire-role grease traps: the first read picks either an empty memory-mode
            // collection or a UtilityFeatureItem.Get result, and that choice sticks for this
            // instance.
            get
            {
                if (this.collectionConcessionaireGreaseTraps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // An empty, typed GreaseTrap collection on this contact's Connection, with
                        // no items loaded.
                        this.collectionConcessionaireGreaseTraps = new FeatureItemCollection<GreaseTrap>(this.Connection);
                    }
                    else
                    {
                        // WW_GREASE_TRAP keyed on FID_CONCESSIONAIRE.
                        this.collectionConcessionaireGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(this.Connection, "WW_GREASE_TRAP", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireGreaseTraps;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerGreaseTraps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GreaseTrap> InstallerGreaseTraps
        {
            // Installer-role grease traps, lazily loaded and then cached.
            get
            {
                if (this.collectionInstallerGreaseTraps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerGreaseTraps = new FeatureItemCollection<GreaseTrap>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER lookup; FID 5 targets grease traps whose installer column
                        // holds 5.
                        this.collectionInstallerGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(this.Connection, "WW_GREASE_TRAP", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerGreaseTraps;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceGreaseTraps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GreaseTrap> MaintenanceGreaseTraps
        {
            // Maintenance-role grease traps, cached once loaded and returned unchanged on later
            // reads.
            get
            {
                if (this.collectionMaintenanceGreaseTraps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceGreaseTraps = new FeatureItemCollection<GreaseTrap>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(this.Connection, "WW_GREASE_TRAP", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceGreaseTraps;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorGreaseTraps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GreaseTrap> OperatorGreaseTraps
        {
            // Operator-role grease traps, following the shared lazy pattern.
            get
            {
                if (this.collectionOperatorGreaseTraps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorGreaseTraps = new FeatureItemCollection<GreaseTrap>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR is matched against this contact's FID.
                        this.collectionOperatorGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(this.Connection, "WW_GREASE_TRAP", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorGreaseTraps;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerGreaseTraps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GreaseTrap> OwnerGreaseTraps
        {
            // Owner-role grease traps, loaded on first access.
            get
            {
                if (this.collectionOwnerGreaseTraps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerGreaseTraps = new FeatureItemCollection<GreaseTrap>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER; last of the grease trap collections.
                        this.collectionOwnerGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(this.Connection, "WW_GREASE_TRAP", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerGreaseTraps;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireGritChambers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GritChamber> ConcessionaireGritChambers
        {
            // Concessionaire-role grit chambers, loaded lazily through UtilityFeatureItem.Get
            // outside memory mode and cached in their field.
            get
            {
                if (this.collectionConcessionaireGritChambers == null)
                {
                    // The mode test comes before the lookup, so memory-mode contacts never take
                    // the query branch.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireGritChambers = new FeatureItemCollection<GritChamber>(this.Connection);
                    }
                    else
                    {
                        // WW_GRIT_CHAMBER keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(this.Connection, "WW_GRIT_CHAMBER", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireGritChambers;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerGritChambers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GritChamber> InstallerGritChambers
        {
            // Installer-role grit chambers, loaded once per Contact instance.
            get
            {
                if (this.collectionInstallerGritChambers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerGritChambers = new FeatureItemCollection<GritChamber>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this grit chamber lookup.
                        this.collectionInstallerGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(this.Connection, "WW_GRIT_CHAMBER", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerGritChambers;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceGritChambers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GritChamber> MaintenanceGritChambers
        {
            // Maintenance-role grit chambers, served from the field after the first load.
            get
            {
                if (this.collectionMaintenanceGritChambers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceGritChambers = new FeatureItemCollection<GritChamber>(this.Connection);
                    }
                    else
                    {
                        // With FID 42, selects grit chambers whose FID_MAINTENANCE is 42.
                        this.collectionMaintenanceGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(this.Connection, "WW_GRIT_CHAMBER", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceGritChambers;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorGritChambers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GritChamber> OperatorGritChambers
        {
            // Operator-role grit chambers, lazily loaded and cached.
            get
            {
                if (this.collectionOperatorGritChambers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorGritChambers = new FeatureItemCollection<GritChamber>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR through UtilityFeatureItem.Get.
                        this.collectionOperatorGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(this.Connection, "WW_GRIT_CHAMBER", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorGritChambers;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerGritChambers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<GritChamber> OwnerGritChambers
        {
            // Owner-role grit chambers; read-only property over a mutable collection.
            get
            {
                if (this.collectionOwnerGritChambers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerGritChambers = new FeatureItemCollection<GritChamber>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup, final grit chamber role.
                        this.collectionOwnerGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(this.Connection, "WW_GRIT_CHAMBER", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerGritChambers;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireHouseConnectors
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<HouseConnector> ConcessionaireHouseConnectors
        {
            // Concessionaire-role house connectors, lazily loaded and cached like every collection
            // in this class.
            get
            {
                // Once set, this field is returned as is; the getter has no path that resets it to
                // null.
                if (this.collectionConcessionaireHouseConnectors == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireHouseConnectors = new FeatureItemCollection<HouseConnector>(this.Connection);
                    }
                    else
                    {
                        // WW_HOUSE_CONNECTOR through UtilityFeatureItem.Get, keyed on
                        // FID_CONCESSIONAIRE.
                        this.collectionConcessionaireHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(this.Connection, "WW_HOUSE_CONNECTOR", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireHouseConnectors;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerHouseConnectors
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<HouseConnector> InstallerHouseConnectors
        {
            // Installer-role house connectors, loaded on first read and kept in their own field.
            get
            {
                if (this.collectionInstallerHouseConnectors == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerHouseConnectors = new FeatureItemCollection<HouseConnector>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column; the rest of the call matches the
                        // concessionaire version.
                        this.collectionInstallerHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(this.Connection, "WW_HOUSE_CONNECTOR", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerHouseConnectors;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceHouseConnectors
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<HouseConnector> MaintenanceHouseConnectors
        {
            // Maintenance-role house connectors; empty in memory mode, otherwise fetched once.
            get
            {
                if (this.collectionMaintenanceHouseConnectors == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceHouseConnectors = new FeatureItemCollection<HouseConnector>(this.Connection);
                    }
                    else
                    {
                        // FID_MAINTENANCE key; FID 11 requests connectors whose maintenance column
                        // is 11.
                        this.collectionMaintenanceHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(this.Connection, "WW_HOUSE_CONNECTOR", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceHouseConnectors;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorHouseConnectors
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<HouseConnector> OperatorHouseConnectors
        {
            // Operator-role house connectors, cached after the first access.
            get
            {
                if (this.collectionOperatorHouseConnectors == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorHouseConnectors = new FeatureItemCollection<HouseConnector>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR against this contact's FID.
                        this.collectionOperatorHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(this.Connection, "WW_HOUSE_CONNECTOR", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorHouseConnectors;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerHouseConnectors
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<HouseConnector> OwnerHouseConnectors
        {
            // Owner-role house connectors, get-only and lazily filled.
            get
            {
                if (this.collectionOwnerHouseConnectors == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerHouseConnectors = new FeatureItemCollection<HouseConnector>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER variant of the house connector lookup.
                        this.collectionOwnerHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(this.Connection, "WW_HOUSE_CONNECTOR", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerHouseConnectors;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireLagoons
        /// </summary>
        [NotNull]
        [ChildRelation("WW_LAGOON", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Lagoon> ConcessionaireLagoons
        {
            // Concessionaire-role lagoons, read once and then served from the cache field for the
            // rest of this instance's life.
            get
            {
                if (this.collectionConcessionaireLagoons == null)
                {
                    // Memory mode yields an empty lagoon collection; the lookup branch is not
                    // taken.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireLagoons = new FeatureItemCollection<Lagoon>(this.Connection);
                    }
                    else
                    {
                        // WW_LAGOON keyed on FID_CONCESSIONAIRE via UtilityFeatureItem.Get.
                        this.collectionConcessionaireLagoons = UtilityFeatureItem.Get<Lagoon, FeatureItemCollection<Lagoon>>(this.Connection, "WW_LAGOON", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireLagoons;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerLagoons
        /// </summary>
        [NotNull]
        [ChildRelation("WW_LAGOON", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Lagoon> InstallerLagoons
        {
            // Installer-role lagoons, lazily loaded and cached.
            get
            {
                if (this.collectionInstallerLagoons == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerLagoons = new FeatureItemCollection<Lagoon>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for the lagoon lookup.
                        this.collectionInstallerLagoons = UtilityFeatureItem.Get<Lagoon, FeatureItemCollection<Lagoon>>(this.Connection, "WW_LAGOON", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerLagoons;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceLagoons
        /// </summary>
        [NotNull]
        [ChildRelation("WW_LAGOON", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Lagoon> MaintenanceLagoons
        {
            // Maintenance-role lagoons, loaded on first read only.
            get
            {
                if (this.collectionMaintenanceLagoons == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceLagoons = new FeatureItemCollection<Lagoon>(this.Connection);
                    }
                    else
                    {
                        // FID_MAINTENANCE lookup; with FID 42, lagoons whose maintenance column is
                        // 42.
                        this.collectionMaintenanceLagoons = UtilityFeatureItem.Get<Lagoon, FeatureItemCollection<Lagoon>>(this.Connection, "WW_LAGOON", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceLagoons;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorLagoons
        /// </summary>
        [NotNull]
        [ChildRelation("WW_LAGOON", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Lagoon> OperatorLagoons
        {
            // Operator-role lagoons, kept in their own field separate from the other roles.
            get
            {
                if (this.collectionOperatorLagoons == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorLagoons = new FeatureItemCollection<Lagoon>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR through UtilityFeatureItem.Get.
                        this.collectionOperatorLagoons = UtilityFeatureItem.Get<Lagoon, FeatureItemCollection<Lagoon>>(this.Connection, "WW_LAGOON", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorLagoons;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerLagoons
        /// </summary>
        [NotNull]
        [ChildRelation("WW_LAGOON", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Lagoon> OwnerLagoons
        {
            // Owner-role lagoons, cached after first access.
            get
            {
                if (this.collectionOwnerLagoons == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerLagoons = new FeatureItemCollection<Lagoon>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup, last of the lagoon roles.
                        this.collectionOwnerLagoons = UtilityFeatureItem.Get<Lagoon, FeatureItemCollection<Lagoon>>(this.Connection, "WW_LAGOON", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerLagoons;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireManholes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Manhole> ConcessionaireManholes
        {
            // Concessionaire-role manholes, lazily loaded via UtilityFeatureItem.Get and cached in
            // their field.
            get
            {
                if (this.collectionConcessionaireManholes == null)
                {
                    // Consulted only while the field is null, so the mode at the moment of first
                    // access decides the result.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireManholes = new FeatureItemCollection<Manhole>(this.Connection);
                    }
                    else
                    {
                        // WW_MANHOLE keyed on FID_CONCESSIONAIRE; FID 42 selects manholes whose
                        // concessionaire column is 42.
                        this.collectionConcessionaireManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(this.Connection, "WW_MANHOLE", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireManholes;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerManholes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Manhole> InstallerManholes
        {
            // Installer-role manholes, loaded once and reused.
            get
            {
                if (this.collectionInstallerManholes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerManholes = new FeatureItemCollection<Manhole>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this manhole lookup.
                        this.collectionInstallerManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(this.Connection, "WW_MANHOLE", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerManholes;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceManholes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Manhole> MaintenanceManholes
        {
            // Maintenance-role manholes, cached after the first read.
            get
            {
                if (this.collectionMaintenanceManholes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceManholes = new FeatureItemCollection<Manhole>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(this.Connection, "WW_MANHOLE", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceManholes;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorManholes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Manhole> OperatorManholes
        {
            // Operator-role manholes, following the same load-once pattern.
            get
            {
                if (this.collectionOperatorManholes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorManholes = new FeatureItemCollection<Manhole>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR matched against this contact's FID.
                        this.collectionOperatorManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(this.Connection, "WW_MANHOLE", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorManholes;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerManholes
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Manhole> OwnerManholes
        {
            // Owner-role manholes; get-only, with callers editing the returned collection.
            get
            {
                if (this.collectionOwnerManholes == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerManholes = new FeatureItemCollection<Manhole>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup, last of the manhole roles.
                        this.collectionOwnerManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(this.Connection, "WW_MANHOLE", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerManholes;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireMarkers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Marker> ConcessionaireMarkers
        {
            // Concessionaire-role markers; this group goes back to FeatureItem.Get for its
            // lookups.
            get
            {
                if (this.collectionConcessionaireMarkers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // Empty Marker collection on this contact's Connection for memory mode,
                        // with nothing fetched.
                        this.collectionConcessionaireMarkers = new FeatureItemCollection<Marker>(this.Connection);
                    }
                    else
                    {
                        // WW_MARKER keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireMarkers;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerMarkers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Marker> InstallerMarkers
        {
            // Installer-role markers, lazily loaded and cached.
            get
            {
                if (this.collectionInstallerMarkers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerMarkers = new FeatureItemCollection<Marker>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; FID 8 asks for markers whose installer column holds
                        // 8.
                        this.collectionInstallerMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerMarkers;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceMarkers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Marker> MaintenanceMarkers
        {
            // Maintenance-role markers, loaded once per Contact instance.
            get
            {
                if (this.collectionMaintenanceMarkers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceMarkers = new FeatureItemCollection<Marker>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through FeatureItem.Get.
                        this.collectionMaintenanceMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceMarkers;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorMarkers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Marker> OperatorMarkers
        {
            // Operator-role markers, cached in their own field after first access.
            get
            {
                if (this.collectionOperatorMarkers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorMarkers = new FeatureItemCollection<Marker>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_MARKER.
                        this.collectionOperatorMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorMarkers;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerMarkers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Marker> OwnerMarkers
        {
            // Owner-role markers, lazily filled and then reused.
            get
            {
                if (this.collectionOwnerMarkers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerMarkers = new FeatureItemCollection<Marker>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the marker roles.
                        this.collectionOwnerMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerMarkers;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireMeters
        /// </summary>
        [NotNull]
        [ChildRelation("WW_METER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Meter> ConcessionaireMeters
        {
            // Concessionaire-role meters, fetched through UtilityFeatureItem.Get on first read
            // unless the contact is in memory mode.
            get
            {
                if (this.collectionConcessionaireMeters == null)
                {
                    // Memory mode leaves the meter list empty and skips the lookup.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireMeters = new FeatureItemCollection<Meter>(this.Connection);
                    }
                    else
                    {
                        // WW_METER keyed on FID_CONCESSIONAIRE; FID 42 means meters whose
                        // concessionaire column is 42.
                        this.collectionConcessionaireMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(this.Connection, "WW_METER", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireMeters;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerMeters
        /// </summary>
        [NotNull]
        [ChildRelation("WW_METER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Meter> InstallerMeters
        {
            // Installer-role meters, loaded once and cached.
            get
            {
                if (this.collectionInstallerMeters == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerMeters = new FeatureItemCollection<Meter>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for the meter lookup.
                        this.collectionInstallerMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(this.Connection, "WW_METER", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerMeters;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceMeters
        /// </summary>
        [NotNull]
        [ChildRelation("WW_METER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Meter> MaintenanceMeters
        {
            // Maintenance-role meters; subsequent reads return the cached collection without
            // another call.
            get
            {
                if (this.collectionMaintenanceMeters == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceMeters = new FeatureItemCollection<Meter>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(this.Connection, "WW_METER", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceMeters;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorMeters
        /// </summary>
        [NotNull]
        [ChildRelation("WW_METER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Meter> OperatorMeters
        {
            // Operator-role meters, lazily loaded.
            get
            {
                if (this.collectionOperatorMeters == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorMeters = new FeatureItemCollection<Meter>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR matched against this contact's FID.
                        this.collectionOperatorMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(this.Connection, "WW_METER", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorMeters;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerMeters
        /// </summary>
        [NotNull]
        [ChildRelation("WW_METER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Meter> OwnerMeters
        {
            // Owner-role meters, cached after first access.
            get
            {
                if (this.collectionOwnerMeters == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerMeters = new FeatureItemCollection<Meter>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup, last of the meter roles.
                        this.collectionOwnerMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(this.Connection, "WW_METER", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerMeters;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireNeutralizers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Neutralizer> ConcessionaireNeutralizers
        {
            // Concessionaire-role neutralizers, resolved lazily through UtilityFeatureItem.Get and
            // cached in their field.
            get
            {
                // The null field is what marks the collection as unloaded; after assignment it
                // stays set for this instance.
                if (this.collectionConcessionaireNeutralizers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireNeutralizers = new FeatureItemCollection<Neutralizer>(this.Connection);
                    }
                    else
                    {
                        // WW_NEUTRALIZER keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(this.Connection, "WW_NEUTRALIZER", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireNeutralizers;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerNeutralizers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Neutralizer> InstallerNeutralizers
        {
            // Installer-role neutralizers, loaded on first read.
            get
            {
                if (this.collectionInstallerNeutralizers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerNeutralizers = new FeatureItemCollection<Neutralizer>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; FID 6 targets neutralizers whose installer column
                        // holds 6.
                        this.collectionInstallerNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(this.Connection, "WW_NEUTRALIZER", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerNeutralizers;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceNeutralizers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Neutralizer> MaintenanceNeutralizers
        {
            // Maintenance-role neutralizers, cached once loaded.
            get
            {
                if (this.collectionMaintenanceNeutralizers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceNeutralizers = new FeatureItemCollection<Neutralizer>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(this.Connection, "WW_NEUTRALIZER", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceNeutralizers;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorNeutralizers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Neutralizer> OperatorNeutralizers
        {
            // Operator-role neutralizers, independent of the other role collections.
            get
            {
                if (this.collectionOperatorNeutralizers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorNeutralizers = new FeatureItemCollection<Neutralizer>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_NEUTRALIZER.
                        this.collectionOperatorNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(this.Connection, "WW_NEUTRALIZER", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorNeutralizers;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerNeutralizers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Neutralizer> OwnerNeutralizers
        {
            // Owner-role neutralizers; read-only property.
            get
            {
                if (this.collectionOwnerNeutralizers == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerNeutralizers = new FeatureItemCollection<Neutralizer>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the neutralizer roles.
                        this.collectionOwnerNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(this.Connection, "WW_NEUTRALIZER", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerNeutralizers;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireOilWaterSeps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<OilWaterSep> ConcessionaireOilWaterSeps
        {
            // Concessionaire-role oil-water separators, loaded lazily via UtilityFeatureItem.Get
            // and cached afterwards.
            get
            {
                if (this.collectionConcessionaireOilWaterSeps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // Memory-mode branch: an empty OilWaterSep collection on this contact's
                        // Connection.
                        this.collectionConcessionaireOilWaterSeps = new FeatureItemCollection<OilWaterSep>(this.Connection);
                    }
                    else
                    {
                        // WW_OIL_WATER_SEP keyed on FID_CONCESSIONAIRE.
                        this.collectionConcessionaireOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(this.Connection, "WW_OIL_WATER_SEP", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireOilWaterSeps;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerOilWaterSeps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<OilWaterSep> InstallerOilWaterSeps
        {
            // Installer-role separators, loaded once per Contact instance.
            get
            {
                if (this.collectionInstallerOilWaterSeps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerOilWaterSeps = new FeatureItemCollection<OilWaterSep>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this lookup.
                        this.collectionInstallerOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(this.Connection, "WW_OIL_WATER_SEP", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerOilWaterSeps;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceOilWaterSeps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<OilWaterSep> MaintenanceOilWaterSeps
        {
            // Maintenance-role separators, cached after first read.
            get
            {
                if (this.collectionMaintenanceOilWaterSeps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceOilWaterSeps = new FeatureItemCollection<OilWaterSep>(this.Connection);
                    }
                    else
                    {
                        // FID_MAINTENANCE key; with FID 42 the request is for separators whose
                        // maintenance column is 42.
                        this.collectionMaintenanceOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(this.Connection, "WW_OIL_WATER_SEP", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceOilWaterSeps;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorOilWaterSeps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<OilWaterSep> OperatorOilWaterSeps
        {
            // Operator-role separators, following the shared lazy pattern.
            get
            {
                if (this.collectionOperatorOilWaterSeps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorOilWaterSeps = new FeatureItemCollection<OilWaterSep>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OPERATOR through UtilityFeatureItem.Get.
                        this.collectionOperatorOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(this.Connection, "WW_OIL_WATER_SEP", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorOilWaterSeps;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerOilWaterSeps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<OilWaterSep> OwnerOilWaterSeps
        {
            // Owner-role separators, get-only and lazily filled.
            get
            {
                if (this.collectionOwnerOilWaterSeps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerOilWaterSeps = new FeatureItemCollection<OilWaterSep>(this.Connection);
                    }
                    else
                    {
                        // FID_OWNER lookup, last of the separator roles.
                        this.collectionOwnerOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(this.Connection, "WW_OIL_WATER_SEP", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerOilWaterSeps;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireOutfalls
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Outfall> ConcessionaireOutfalls
        {
            // Concessionaire-role outfalls, lazily fetched through UtilityFeatureItem.Get and then
            // cached.
            get
            {
                if (this.collectionConcessionaireOutfalls == null)
                {
                    // Checked once, on the first read, before any lookup is attempted.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireOutfalls = new FeatureItemCollection<Outfall>(this.Connection);
                    }
                    else
                    {
                        // WW_OUTFALL keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(this.Connection, "WW_OUTFALL", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireOutfalls;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerOutfalls
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Outfall> InstallerOutfalls
        {
            // Installer-role outfalls, loaded once and reused.
            get
            {
                if (this.collectionInstallerOutfalls == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerOutfalls = new FeatureItemCollection<Outfall>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for the outfall lookup.
                        this.collectionInstallerOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(this.Connection, "WW_OUTFALL", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerOutfalls;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceOutfalls
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Outfall> MaintenanceOutfalls
        {
            // Maintenance-role outfalls, cached after the first access.
            get
            {
                if (this.collectionMaintenanceOutfalls == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceOutfalls = new FeatureItemCollection<Outfall>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; FID 42 selects outfalls whose maintenance
                        // column is 42.
                        this.collectionMaintenanceOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(this.Connection, "WW_OUTFALL", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceOutfalls;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorOutfalls
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Outfall> OperatorOutfalls
        {
            // Operator-role outfalls, kept in their own cache field.
            get
            {
                if (this.collectionOperatorOutfalls == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorOutfalls = new FeatureItemCollection<Outfall>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup through UtilityFeatureItem.Get.
                        this.collectionOperatorOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(this.Connection, "WW_OUTFALL", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorOutfalls;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerOutfalls
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Outfall> OwnerOutfalls
        {
            // Owner-role outfalls, lazily loaded.
            get
            {
                if (this.collectionOwnerOutfalls == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerOutfalls = new FeatureItemCollection<Outfall>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the outfall roles.
                        this.collectionOwnerOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(this.Connection, "WW_OUTFALL", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerOutfalls;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionairePumps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Pump> ConcessionairePumps
        {
            // Concessionaire-role pumps, resolved on first read and cached for later reads.
            get
            {
                if (this.collectionConcessionairePumps == null)
                {
                    // Memory mode yields an empty pump list with no lookup.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionairePumps = new FeatureItemCollection<Pump>(this.Connection);
                    }
                    else
                    {
                        // WW_PUMP keyed on FID_CONCESSIONAIRE through UtilityFeatureItem.Get.
                        this.collectionConcessionairePumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(this.Connection, "WW_PUMP", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionairePumps;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerPumps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Pump> InstallerPumps
        {
            // Installer-role pumps, loaded once and then served from the field.
            get
            {
                if (this.collectionInstallerPumps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerPumps = new FeatureItemCollection<Pump>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; FID 4 asks for pumps whose installer column holds 4.
                        this.collectionInstallerPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(this.Connection, "WW_PUMP", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerPumps;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenancePumps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Pump> MaintenancePumps
        {
            // Maintenance-role pumps, cached after the first read.
            get
            {
                if (this.collectionMaintenancePumps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenancePumps = new FeatureItemCollection<Pump>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE against this contact's FID.
                        this.collectionMaintenancePumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(this.Connection, "WW_PUMP", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenancePumps;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorPumps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Pump> OperatorPumps
        {
            // Operator-role pumps, following the same lazy pattern.
            get
            {
                if (this.collectionOperatorPumps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorPumps = new FeatureItemCollection<Pump>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_PUMP.
                        this.collectionOperatorPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(this.Connection, "WW_PUMP", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorPumps;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerPumps
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Pump> OwnerPumps
        {
            // Owner-role pumps; get-only, so callers change the returned collection.
            get
            {
                if (this.collectionOwnerPumps == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerPumps = new FeatureItemCollection<Pump>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the pump roles.
                        this.collectionOwnerPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(this.Connection, "WW_PUMP", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerPumps;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireSections
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Section> ConcessionaireSections
        {
            // Concessionaire-role sections; the only group in this class whose lookup goes through
            // SoftSplitUtilityLineFeatureItem.Get.
            get
            {
                if (this.collectionConcessionaireSections == null)
                {
                    // As with the other collections, memory mode bypasses the lookup helper
                    // entirely.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireSections = new FeatureItemCollection<Section>(this.Connection);
                    }
                    else
                    {
                        // SoftSplitUtilityLineFeatureItem.Get takes the same argument list as the
                        // other helpers: Connection, WW_SECTION, FID_CONCESSIONAIRE and this FID.
                        this.collectionConcessionaireSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(this.Connection, "WW_SECTION", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireSections;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerSections
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Section> InstallerSections
        {
            // Installer-role sections, lazily loaded and cached.
            get
            {
                if (this.collectionInstallerSections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerSections = new FeatureItemCollection<Section>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column, still through
                        // SoftSplitUtilityLineFeatureItem.Get.
                        this.collectionInstallerSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(this.Connection, "WW_SECTION", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerSections;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceSections
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Section> MaintenanceSections
        {
            // Maintenance-role sections, fetched once per Contact instance.
            get
            {
                if (this.collectionMaintenanceSections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceSections = new FeatureItemCollection<Section>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; with FID 42 the request is for WW_SECTION
                        // items whose maintenance column is 42.
                        this.collectionMaintenanceSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(this.Connection, "WW_SECTION", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceSections;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorSections
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Section> OperatorSections
        {
            // Operator-role sections, cached in their own field.
            get
            {
                if (this.collectionOperatorSections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorSections = new FeatureItemCollection<Section>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup through SoftSplitUtilityLineFeatureItem.Get.
                        this.collectionOperatorSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(this.Connection, "WW_SECTION", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorSections;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerSections
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Section> OwnerSections
        {
            // Owner-role sections, lazily filled and reused.
            get
            {
                if (this.collectionOwnerSections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerSections = new FeatureItemCollection<Section>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the section roles.
                        this.collectionOwnerSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(this.Connection, "WW_SECTION", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerSections;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireSepticTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SEPTIC_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SepticTank> ConcessionaireSepticTanks
        {
            // Concessionaire-role septic tanks, back on UtilityFeatureItem.Get, loaded on first
            // read and cached.
            get
            {
                if (this.collectionConcessionaireSepticTanks == null)
                {
                    // The first-read mode test decides between an empty list and a fetched one.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireSepticTanks = new FeatureItemCollection<SepticTank>(this.Connection);
                    }
                    else
                    {
                        // WW_SEPTIC_TANK keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireSepticTanks = UtilityFeatureItem.Get<SepticTank, FeatureItemCollection<SepticTank>>(this.Connection, "WW_SEPTIC_TANK", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireSepticTanks;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerSepticTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SEPTIC_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SepticTank> InstallerSepticTanks
        {
            // Installer-role septic tanks, loaded once and reused.
            get
            {
                if (this.collectionInstallerSepticTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerSepticTanks = new FeatureItemCollection<SepticTank>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this septic tank lookup.
                        this.collectionInstallerSepticTanks = UtilityFeatureItem.Get<SepticTank, FeatureItemCollection<SepticTank>>(this.Connection, "WW_SEPTIC_TANK", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerSepticTanks;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceSepticTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SEPTIC_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SepticTank> MaintenanceSepticTanks
        {
            // Maintenance-role septic tanks, cached after first access.
            get
            {
                if (this.collectionMaintenanceSepticTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceSepticTanks = new FeatureItemCollection<SepticTank>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; FID 42 selects tanks whose maintenance column
                        // is 42.
                        this.collectionMaintenanceSepticTanks = UtilityFeatureItem.Get<SepticTank, FeatureItemCollection<SepticTank>>(this.Connection, "WW_SEPTIC_TANK", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceSepticTanks;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorSepticTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SEPTIC_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SepticTank> OperatorSepticTanks
        {
            // Operator-role septic tanks, lazily loaded.
            get
            {
                if (this.collectionOperatorSepticTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorSepticTanks = new FeatureItemCollection<SepticTank>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup through UtilityFeatureItem.Get.
                        this.collectionOperatorSepticTanks = UtilityFeatureItem.Get<SepticTank, FeatureItemCollection<SepticTank>>(this.Connection, "WW_SEPTIC_TANK", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorSepticTanks;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerSepticTanks
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SEPTIC_TANK", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SepticTank> OwnerSepticTanks
        {
            // Owner-role septic tanks; read-only property over a mutable collection.
            get
            {
                if (this.collectionOwnerSepticTanks == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerSepticTanks = new FeatureItemCollection<SepticTank>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the septic tank roles.
                        this.collectionOwnerSepticTanks = UtilityFeatureItem.Get<SepticTank, FeatureItemCollection<SepticTank>>(this.Connection, "WW_SEPTIC_TANK", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerSepticTanks;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireSites
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<WWSite> ConcessionaireSites
        {
            // Concessionaire-role sites, typed as WWSite and read from WW_SITE through
            // FeatureItem.Get on first access.
            get
            {
                if (this.collectionConcessionaireSites == null)
                {
                    if (this.IsMemoryMode)
                    {
                        // Memory mode gives an empty WWSite collection on this contact's
                        // Connection.
                        this.collectionConcessionaireSites = new FeatureItemCollection<WWSite>(this.Connection);
                    }
                    else
                    {
                        // WW_SITE keyed on FID_CONCESSIONAIRE; the item type is WWSite even though
                        // the property and field names use Sites.
                        this.collectionConcessionaireSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(this.Connection, "WW_SITE", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireSites;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerSites
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<WWSite> InstallerSites
        {
            // Installer-role sites, loaded once and then served from the field.
            get
            {
                if (this.collectionInstallerSites == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerSites = new FeatureItemCollection<WWSite>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; FID 2 targets sites whose installer column holds 2.
                        this.collectionInstallerSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(this.Connection, "WW_SITE", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerSites;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceSites
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<WWSite> MaintenanceSites
        {
            // Maintenance-role sites, cached after the first read.
            get
            {
                if (this.collectionMaintenanceSites == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceSites = new FeatureItemCollection<WWSite>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through FeatureItem.Get.
                        this.collectionMaintenanceSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(this.Connection, "WW_SITE", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceSites;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorSites
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<WWSite> OperatorSites
        {
            // Operator-role sites, independent of the other role lists.
            get
            {
                if (this.collectionOperatorSites == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorSites = new FeatureItemCollection<WWSite>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_SITE.
                        this.collectionOperatorSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(this.Connection, "WW_SITE", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorSites;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerSites
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<WWSite> OwnerSites
        {
            // Owner-role sites, lazily filled.
            get
            {
                if (this.collectionOwnerSites == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerSites = new FeatureItemCollection<WWSite>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the site roles.
                        this.collectionOwnerSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(this.Connection, "WW_SITE", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerSites;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireSludgeBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SLUDGE_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SludgeBed> ConcessionaireSludgeBeds
        {
            // Concessionaire-role sludge beds, read through FeatureItem.Get on first access and
            // cached.
            get
            {
                if (this.collectionConcessionaireSludgeBeds == null)
                {
                    // Memory mode skips the lookup and leaves the sludge bed list empty.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireSludgeBeds = new FeatureItemCollection<SludgeBed>(this.Connection);
                    }
                    else
                    {
                        // WW_SLUDGE_BED keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireSludgeBeds = FeatureItem.Get<SludgeBed, FeatureItemCollection<SludgeBed>>(this.Connection, "WW_SLUDGE_BED", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireSludgeBeds;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerSludgeBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SLUDGE_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SludgeBed> InstallerSludgeBeds
        {
            // Installer-role sludge beds, loaded once per Contact instance.
            get
            {
                if (this.collectionInstallerSludgeBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerSludgeBeds = new FeatureItemCollection<SludgeBed>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this lookup.
                        this.collectionInstallerSludgeBeds = FeatureItem.Get<SludgeBed, FeatureItemCollection<SludgeBed>>(this.Connection, "WW_SLUDGE_BED", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerSludgeBeds;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceSludgeBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SLUDGE_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SludgeBed> MaintenanceSludgeBeds
        {
            // Maintenance-role sludge beds, cached after the first read.
            get
            {
                if (this.collectionMaintenanceSludgeBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceSludgeBeds = new FeatureItemCollection<SludgeBed>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; FID 42 selects beds whose maintenance column
                        // is 42.
                        this.collectionMaintenanceSludgeBeds = FeatureItem.Get<SludgeBed, FeatureItemCollection<SludgeBed>>(this.Connection, "WW_SLUDGE_BED", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceSludgeBeds;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorSludgeBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SLUDGE_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SludgeBed> OperatorSludgeBeds
        {
            // Operator-role sludge beds, following the shared lazy pattern.
            get
            {
                if (this.collectionOperatorSludgeBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorSludgeBeds = new FeatureItemCollection<SludgeBed>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup through FeatureItem.Get.
                        this.collectionOperatorSludgeBeds = FeatureItem.Get<SludgeBed, FeatureItemCollection<SludgeBed>>(this.Connection, "WW_SLUDGE_BED", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorSludgeBeds;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerSludgeBeds
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SLUDGE_BED", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<SludgeBed> OwnerSludgeBeds
        {
            // Owner-role sludge beds, get-only.
            get
            {
                if (this.collectionOwnerSludgeBeds == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerSludgeBeds = new FeatureItemCollection<SludgeBed>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the sludge bed roles.
                        this.collectionOwnerSludgeBeds = FeatureItem.Get<SludgeBed, FeatureItemCollection<SludgeBed>>(this.Connection, "WW_SLUDGE_BED", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerSludgeBeds;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireTreatmentPlants
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<TreatmentPlant> ConcessionaireTreatmentPlants
        {
            // Concessionaire-role treatment plants, fetched through UtilityFeatureItem.Get on
            // first read and cached thereafter.
            get
            {
                // Loading is gated solely by this null test; once assigned, the same collection is
                // returned every time.
                if (this.collectionConcessionaireTreatmentPlants == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(this.Connection);
                    }
                    else
                    {
                        // WW_TREATMENT_PLANT keyed on FID_CONCESSIONAIRE.
                        this.collectionConcessionaireTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(this.Connection, "WW_TREATMENT_PLANT", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireTreatmentPlants;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerTreatmentPlants
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<TreatmentPlant> InstallerTreatmentPlants
        {
            // Installer-role treatment plants, lazily loaded.
            get
            {
                if (this.collectionInstallerTreatmentPlants == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER key; FID 10 targets plants whose installer column holds
                        // 10.
                        this.collectionInstallerTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(this.Connection, "WW_TREATMENT_PLANT", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerTreatmentPlants;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceTreatmentPlants
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<TreatmentPlant> MaintenanceTreatmentPlants
        {
            // Maintenance-role treatment plants, cached after first access.
            get
            {
                if (this.collectionMaintenanceTreatmentPlants == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE through UtilityFeatureItem.Get.
                        this.collectionMaintenanceTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(this.Connection, "WW_TREATMENT_PLANT", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceTreatmentPlants;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorTreatmentPlants
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<TreatmentPlant> OperatorTreatmentPlants
        {
            // Operator-role treatment plants, kept in their own field.
            get
            {
                if (this.collectionOperatorTreatmentPlants == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup on WW_TREATMENT_PLANT.
                        this.collectionOperatorTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(this.Connection, "WW_TREATMENT_PLANT", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorTreatmentPlants;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerTreatmentPlants
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<TreatmentPlant> OwnerTreatmentPlants
        {
            // Owner-role treatment plants, lazily filled and reused.
            get
            {
                if (this.collectionOwnerTreatmentPlants == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_OWNER, last of the treatment plant roles.
                        this.collectionOwnerTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(this.Connection, "WW_TREATMENT_PLANT", "FID_OWNER", this.FID);
                    }
                }

                return this.collectionOwnerTreatmentPlants;
            }
        }

        /// <summary>
        /// Gets or sets the ConcessionaireValves
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Valve> ConcessionaireValves
        {
            // Concessionaire-role valves, the last table group, loaded lazily through
            // UtilityFeatureItem.Get and cached.
            get
            {
                if (this.collectionConcessionaireValves == null)
                {
                    // Memory mode yields an empty valve collection without any lookup.
                    if (this.IsMemoryMode)
                    {
                        this.collectionConcessionaireValves = new FeatureItemCollection<Valve>(this.Connection);
                    }
                    else
                    {
                        // WW_VALVE keyed on FID_CONCESSIONAIRE against this FID.
                        this.collectionConcessionaireValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(this.Connection, "WW_VALVE", "FID_CONCESSIONAIRE", this.FID);
                    }
                }

                return this.collectionConcessionaireValves;
            }
        }

        /// <summary>
        /// Gets or sets the InstallerValves
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Valve> InstallerValves
        {
            // Installer-role valves, loaded once and then served from the field.
            get
            {
                if (this.collectionInstallerValves == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInstallerValves = new FeatureItemCollection<Valve>(this.Connection);
                    }
                    else
                    {
                        // FID_INSTALLER is the key column for this valve lookup.
                        this.collectionInstallerValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(this.Connection, "WW_VALVE", "FID_INSTALLER", this.FID);
                    }
                }

                return this.collectionInstallerValves;
            }
        }

        /// <summary>
        /// Gets or sets the MaintenanceValves
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Valve> MaintenanceValves
        {
            // Maintenance-role valves, cached after the first read.
            get
            {
                if (this.collectionMaintenanceValves == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMaintenanceValves = new FeatureItemCollection<Valve>(this.Connection);
                    }
                    else
                    {
                        // Keyed on FID_MAINTENANCE; FID 42 selects valves whose maintenance column
                        // is 42.
                        this.collectionMaintenanceValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(this.Connection, "WW_VALVE", "FID_MAINTENANCE", this.FID);
                    }
                }

                return this.collectionMaintenanceValves;
            }
        }

        /// <summary>
        /// Gets or sets the OperatorValves
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Valve> OperatorValves
        {
            // Operator-role valves, following the same lazy pattern.
            get
            {
                if (this.collectionOperatorValves == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatorValves = new FeatureItemCollection<Valve>(this.Connection);
                    }
                    else
                    {
                        // FID_OPERATOR lookup through UtilityFeatureItem.Get.
                        this.collectionOperatorValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(this.Connection, "WW_VALVE", "FID_OPERATOR", this.FID);
                    }
                }

                return this.collectionOperatorValves;
            }
        }

        /// <summary>
        /// Gets or sets the OwnerValves
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.ZeroOrMany)]
        public FeatureItemCollection<Valve> OwnerValves
        {
            // Owner-role valves, the last of the 125 collection properties; get-only and cached
            // like the rest.
            get
            {
                if (this.collectionOwnerValves == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOwnerValves = new FeatureItemCollection<Valve>(this.Connection);
                    }
                    else
                    {
                        this.collectionOwnerValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(this.Connection, "WW_VALVE", "FID_OWNER", this.FID);
                    }
                }

                // Returns the cached field, which both branches above assign on the first read.
                return this.collectionOwnerValves;
            }
        }

        /// <summary>
        /// Indicates whether the specified feature class is a valid <see cref="Contact"/> feature class.
        /// </summary>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        /// <returns>
        /// True if valid, false otherwise.
        /// </returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive and culture-independent: a class named
            // ww_contact or WW_Contact is rejected, and only exactly WW_CONTACT passes.
            // featureClass is dereferenced directly, so a null argument is not handled here.
            return FEATURE_CLASS_NAME.Equals(featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Indicates whether the given feature is a valid <see cref="Contact"/> feature.
        /// </summary>
        /// <param name="feature">
        /// The feature.
        /// </param>
        /// <returns>
        /// True if valid, false otherwise.
        /// </returns>
        public static bool IsValidFeature(Feature feature)
        {
            // Null is reported as invalid rather than thrown, so callers can pass a possibly
            // missing feature straight in.
            if (feature == null)
            {
                // Logged at debug level only; the false result is the caller's sole signal.
                logger.Debug("argument is null");
                return false;
            }

            // Logs the feature's FID and class before the name check, using the static logger
            // shared by every Contact.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same exact, ordinal name test as IsValidFeatureClass, applied to the feature's own
            // class; a feature of any other class returns false.
            return FEATURE_CLASS_NAME.Equals(feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
