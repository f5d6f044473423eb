/*
 * Carries the inputs for creating one asset instance: an instance identifier, the asset Guid, a
 * read-only parameter map, instance properties, a representation format, a target folder and an
 * optional NPLS model. IInstanceGenerator takes one of these per instance, or a list of them for a
 * batch.
 */
using System;
using System.Collections.ObjectModel;
using Autodesk.Factory.Core.Data.FactoryDataModel;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    public sealed class AssetInstanceServiceOptions
    {
        public string InstanceID { get; set; }
        public Guid AssetID { get; set; }
        public ReadOnlyDictionary<string, string> Parameters { get; set; }
        public IRepresentationFormat Format { get; set; }
        public string InstanceFileTargetFolder { get; set; }
        public FactoryAssetInstancePropertyModel Properties { get; set; }
        public AssetNPLSModel NPLSModel { get; set; }
        /// <summary>
        /// Defaults are empty strings, an empty Guid and no parameters. Properties and NPLSModel
        /// stay null. Format points at the shared static Inventor object, so changing its settable
        /// SubType through here changes it for every holder of that field.
        /// </summary>
        public AssetInstanceServiceOptions()
        {
            InstanceID = String.Empty;
            AssetID = Guid.Empty;
            Parameters = null;
            Format = FactoryApiWellKnownFormats.InventorFormat;
            InstanceFileTargetFolder = string.Empty;
        }


	    /// <summary>
	    /// Stores each argument as given with no checks, so nulls pass straight through. When
	    /// nplsModel is omitted, it stays null.
	    /// </summary>
	    public AssetInstanceServiceOptions(string instanceID, Guid id, ReadOnlyDictionary<string, string> parameters, FactoryAssetInstancePropertyModel properties, IRepresentationFormat format, string instanceTargetFolder, AssetNPLSModel nplsModel = null)
	    {
		    InstanceID = instanceID;
		    AssetID = id;
		    Parameters = parameters;
		    Properties = properties;
		    Format = format;
		    InstanceFileTargetFolder = instanceTargetFolder;
		    NPLSModel = nplsModel;
	    }
    }
}
