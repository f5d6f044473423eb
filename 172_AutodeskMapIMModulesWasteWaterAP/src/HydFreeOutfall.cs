using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Aggregator=Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// This name must equal FEATURE_CLASS_NAME, since both the class checks and the mapping
    /// identify the feature class by this string.
    /// </summary>
    [ FeatureItem("WW_HYD_FREE_OUTFALL") ]
    public class HydFreeOutfall : FeatureItem
    {

        /// <summary>
        /// The logger is shared by all instances and is only used by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydFreeOutfall));
        /// <summary>
        /// Name of the feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_FREE_OUTFALL";

        /// <summary>
        /// Name of the constant water level attribute.
        /// </summary>
        public const string ATTRIBUTE_CONSTANT_WATER_LEVEL = "CONSTANT_WATER_LEVEL";
        /// <summary>
        /// Name of the computed net foreign key attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";
        /// <summary>
        /// Name of the feature foreign key attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        /// <summary>
        /// Name of the boundary condition identifier attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_BOUNDARY_CONDITION = "ID_BOUNDARY_CONDITION";
        /// <summary>
        /// Name of the free outfall type identifier attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_FREE_OUTFALL_TYPE = "ID_HYD_FREE_OUTFALL_TYPE";
        /// <summary>
        /// Name of the object type identifier attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        /// <summary>
        /// Name of the name number attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// Name of the narrative attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Gets or sets the <see cref="ConstantWaterLevel"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("CONSTANT_WATER_LEVEL") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "CONSTANT_WATER_LEVEL") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public double? ConstantWaterLevel
        {
            get
            {
                // The attribute is fetched by name on every access. This constant must match a
                // column of the feature class, or the lookup fails.
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_CONSTANT_WATER_LEVEL );
                // An unset column reads as null, not 0.0.
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_CONSTANT_WATER_LEVEL );
				// A null value clears the column to a database null. Unlike the string properties
				// below, an unset level stays distinguishable from zero.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="ComputedNetFID"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("FID_COMPUTED_NET") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "FID_COMPUTED_NET") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? ComputedNetFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_COMPUTED_NET );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_COMPUTED_NET );
				// Passing null removes the link to the computed net, after which ComputedNet
				// returns null.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="FeatureFID"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("FID_FEATURE") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "FID_FEATURE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? FeatureFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_FEATURE );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_FEATURE );
				// Changing or clearing this key changes what every parent relation below returns,
				// because they all resolve through it.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="BoundaryConditionID"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("ID_BOUNDARY_CONDITION") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "ID_BOUNDARY_CONDITION") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? BoundaryConditionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_BOUNDARY_CONDITION );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_BOUNDARY_CONDITION );
				// Null clears the column to a database null rather than storing 0.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="HydFreeOutfallTypeID"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("ID_HYD_FREE_OUTFALL_TYPE") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "ID_HYD_FREE_OUTFALL_TYPE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? HydFreeOutfallTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_HYD_FREE_OUTFALL_TYPE );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_HYD_FREE_OUTFALL_TYPE );
				// Null clears the column to a database null rather than storing 0.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="HydObjectTypeID"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("ID_HYD_OBJECT_TYPE") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "ID_HYD_OBJECT_TYPE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? HydObjectTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_HYD_OBJECT_TYPE );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_ID_HYD_OBJECT_TYPE );
				// Null clears the column to a database null rather than storing 0.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="NameNumber"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        [ CanBeNull ]
        [ FeatureAttribute("NAME_NUMBER") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "NAME_NUMBER") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_NAME_NUMBER );
                // A database null is returned as an empty string, so callers never get null here
                // despite the CanBeNull mark. They cannot tell a null column from an empty one.
                if( attribute.IsDBNull ) { return string.Empty; }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_NAME_NUMBER );
                // Null and empty input are both stored as an empty string, never as a database
                // null. Assigning null and reading it back gives "" rather than null.
                if ( !string.IsNullOrEmpty( value) ) { attribute.Value = value; } else { attribute.Value = string.Empty; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Narrative"/> attribute stored in the ww_hyd_free_outfall table.
        /// </summary>
        [ CanBeNull ]
        [ FeatureAttribute("NARRATIVE") ]
        [ AttributeValidationRule("WW_HYD_FREE_OUTFALL", "NARRATIVE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_NARRATIVE );
                // As with NameNumber, a database null comes back as an empty string, so checking
                // for null alone misses unset narratives.
                if( attribute.IsDBNull ) { return string.Empty; }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_NARRATIVE );
                // Null or empty input is written as an empty string, so this setter cannot clear
                // the column to a database null.
                if ( !string.IsNullOrEmpty( value) ) { attribute.Value = value; } else { attribute.Value = string.Empty; }
            }
        }

        /// <summary>
        /// Gets the <see cref="ComputedNet"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_COMPUTED_NET", "FID", ATTRIBUTE_FID_COMPUTED_NET) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public ComputedNet ComputedNet
        {
            get
            {
                // With no computed net key there is nothing to look up, so null is returned
                // without touching the connection.
                if( !ComputedNetFID.HasValue ) { return null; }
                // The lookup goes to WW_COMPUTED_NET by FID on every access, with no caching.
                return Aggregator.ComputedNet.Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="AccumulationBasin"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_ACC_BASIN", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public AccumulationBasin AccBasin
        {
            get
            {
                // Every parent relation from here down reads the same FID_FEATURE value, and
                // nothing records which table it belongs to. Each getter simply looks that number
                // up in its own table. For example, with FeatureFID 42, AccBasin looks up FID 42
                // in WW_ACC_BASIN and Pump looks up FID 42 in WW_PUMP.
                if( !FeatureFID.HasValue ) { return null; }
                // No result is cached, so each read of this property queries again. Callers that
                // use it repeatedly should keep the returned object.
                return Aggregator.AccumulationBasin.Get<AccumulationBasin>(Connection, "WW_ACC_BASIN", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Basin"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_BASIN", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Basin Basin
        {
            get
            {
                // This reads FeatureFID and looks it up in WW_BASIN on every access. The returned
                // value does not prove that the key actually refers to a basin.
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Basin.Get<Basin>(Connection, "WW_BASIN", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Discharge"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_DISCHARGE", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Discharge Discharge
        {
            get
            {
                // This looks up the shared FeatureFID in WW_DISCHARGE and queries again on each
                // access.
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Discharge.Get<Discharge>(Connection, "WW_DISCHARGE", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="DisposalTank"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_DISPOSAL_TANK", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public DisposalTank DisposalTank
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.DisposalTank.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="EmulsionSplit"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_EMULSION_SPLIT", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public EmulsionSplit EmulsionSplit
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.EmulsionSplit.Get<EmulsionSplit>(Connection, "WW_EMULSION_SPLIT", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="FrenchDrains"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_FRENCH_DRAINS", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public FrenchDrains FrenchDrains
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.FrenchDrains.Get<FrenchDrains>(Connection, "WW_FRENCH_DRAINS", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Manhole"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Manhole Manhole
        {
            get
            {
                // This looks up the shared FeatureFID in WW_MANHOLE. It returns null only when the
                // key is unset, as checked here.
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Manhole.Get<Manhole>(Connection, "WW_MANHOLE", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="MiscPlant"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_MISC_PLANT", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public MiscPlant MiscPlant
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.MiscPlant.Get<MiscPlant>(Connection, "WW_MISC_PLANT", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Outfall"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_OUTFALL", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Outfall Outfall
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Outfall.Get<Outfall>(Connection, "WW_OUTFALL", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Pump"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_PUMP", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Pump Pump
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Pump.Get<Pump>(Connection, "WW_PUMP", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Restrictor"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_RESTRICTOR", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Restrictor Restrictor
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Restrictor.Get<Restrictor>(Connection, "WW_RESTRICTOR", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Screen"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_SCREEN", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Screen Screen
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Screen.Get<Screen>(Connection, "WW_SCREEN", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Section"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_SECTION", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Section Section
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Section.Get<Section>(Connection, "WW_SECTION", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="WWSite"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_SITE", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public WWSite Site
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.WWSite.Get<WWSite>(Connection, "WW_SITE", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Starch"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_STARCH", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Starch Starch
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Starch.Get<Starch>(Connection, "WW_STARCH", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Strainer"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_STRAINER", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Strainer Strainer
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Strainer.Get<Strainer>(Connection, "WW_STRAINER", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="TreatmentPlant"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_TREATMENT_PLANT", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public TreatmentPlant TreatmentPlant
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.TreatmentPlant.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Gets the <see cref="Valve"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_VALVE", "FID", ATTRIBUTE_FID_FEATURE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public Valve Valve
        {
            get
            {
                if( !FeatureFID.HasValue ) { return null; }
                return Aggregator.Valve.Get<Valve>(Connection, "WW_VALVE", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Marked so that the framework can reset the cached collection to null, which forces the
        /// next access to reload it.
        /// </summary>
        [ ClearFeatureCacheField ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
        /// <summary>
        /// Gets the <see cref="ImportedFeatures"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Not nullable.
        /// </remarks>
        [ NotNull ]
        [ ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // The collection is built on first access and then reused. The
                // ClearFeatureCacheField mark on the backing field is what allows it to be reset.
                // Without a reset, rows added in the database after the first read do not appear.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode the collection starts empty and is not loaded from the
                    // database. Only items added during this session appear.
                    if (IsMemoryMode)
                    {
                      collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    } else {
                      // On the database path, imported features are matched on their FID_FEATURE
                      // column against this object's FID. The two other child collections match on
                      // FID_HYD_FEATURE instead, so the column names are not interchangeable.
                      collectionImportedFeatures = Aggregator.ImportedFeature.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", ATTRIBUTE_FID_FEATURE, FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }

        [ ClearFeatureCacheField ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;
        /// <summary>
        /// Gets the <see cref="SingleDischargers"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Not nullable.
        /// </remarks>
        [ NotNull ]
        [ ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                // This is loaded once and cached in the field marked with ClearFeatureCacheField,
                // so later database changes are only seen after that cache is cleared.
                if (collectionSingleDischargers == null)
                {
                    // In memory mode this is a fresh empty collection that is not backed by a
                    // query.
                    if (IsMemoryMode)
                    {
                      collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    } else {
                      // Single dischargers point back to this outfall through FID_HYD_FEATURE, not
                      // FID_FEATURE.
                      collectionSingleDischargers = Aggregator.SingleDischarger.Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                    }
                }
                return collectionSingleDischargers;
            }
        }

        [ ClearFeatureCacheField ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;
        /// <summary>
        /// Gets the <see cref="SubDrainAreas"/> related to the current instance of <see cref="HydFreeOutfall"/>.
        /// </summary>
        /// <remarks>
        /// Not nullable.
        /// </remarks>
        [ NotNull ]
        [ ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                // This is built lazily on first access and reused until the cached field is
                // cleared.
                if (collectionSubDrainAreas == null)
                {
                    // In memory mode no query runs and the collection starts empty.
                    if (IsMemoryMode)
                    {
                      collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    } else {
                      // Sub drain areas are also matched through FID_HYD_FEATURE against this
                      // object's FID.
                      collectionSubDrainAreas = Aggregator.SubDrainArea.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                    }
                }
                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// Create a new instance of <see cref="HydFreeOutfall"/> from a given <see cref="Feature"/>.
        /// </summary>
        /// <remarks>
        /// This method is for framework use only. Please do not use it in client applications.
        /// </remarks>
        /// <param name="feature">The feature.</param>
        [ SuppressMessage("Microsoft.Design", "CA1062:Validateargumentsofpubliclyvisiblemethods") ]
        public HydFreeOutfall([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Checks if the feature class of the given <see cref="FeatureClass"/> matches the modeling object.
        /// </summary>
        /// <param name="featureClass">The feature class to be checked.</param>
        /// <returns>True if the check succeeds.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The match is ordinal, so it is case-sensitive and culture-independent.
            // "ww_hyd_free_outfall" would not match, even though the property docs write the table
            // name in lower case.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validate if the <paramref name="feature"/> is a valid one
        /// </summary>
        /// <param name="feature">The feature to be checked.</param>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid rather than causing an exception, so this can
            // be used as a filter.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The same ordinal, case-sensitive name comparison as in IsValidFeatureClass is used
            // here.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
