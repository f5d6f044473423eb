/*
 * Static helper that exports to DWF by running an add-in plugin with the file name as its only
 * argument.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.ApplicationParts;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;

internal class NativeExportImpl
{
	public static void ExportAsDwf(Document document, string fileName)
	{
		string[] pluginArgs = new string[1];
		pluginArgs[0] = fileName;
		global::Autodesk.Pelvotor.Api.Application.Plugins.ExecuteAddInPlugin("NativeExportPluginAdaptor_LcDwfExporterPlugin_Export.Navisworks", pluginArgs);
	}

	/// <summary>
	/// The private constructor prevents instances.
	/// </summary>
	private NativeExportImpl()
	{
	}
}
