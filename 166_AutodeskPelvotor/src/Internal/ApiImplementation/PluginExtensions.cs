using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	public class PluginExtensions
	{
		/// <summary>
		/// Adds a Custom Plugin to a specific package.
		/// </summary>		
		/// <param name="name">Name of the plug-in.</param>
		/// <param name="developerId">The DEV account this plug-in is created for.</param>
		/// <param name="displayName">Name of the plug-in which will be seen by user.</param>		
		/// <param name="toolTip">Tooltip which will be seen by the user when opening the plug-in.</param>
		/// <param name="options">Specifies options for this plugin.</param>
		/// <param name="plugin">Custom plugin object.</param>
		/// <param name="interfaces">Collection of OEM interface implementations that the plugin supports.</param>
		/// <remarks>
		/// <para>
		/// In order to add an OEM plugin, you need a CustomPlugin object for the plugin and then specify what commands are implemented by the plugin.
		/// You can choose to register CustomPlugin derived object that you implemented or the base CustomPlugin class 
		/// that provides the containing application with information about external data sources and container.
		/// </para>
		/// <para>
		/// By choosing CustomPlugin base class you promise that you just provide the right interfaces in the interfaces collection. 
		/// You don't need to implement anything else.
		/// </para>
		/// <para>
		/// In order to add an OEM Plugin: <br/>
		/// If using a CustomPlugin derived class, make sure you have a default constructor that has no parameters on it.<br/>
		/// 1. Create a new CustomPlugin definition or choose the CustomPlugin base class; <br/>
		/// 2. Call AddCustomPlugin, specifying the name, package identifier, display name, and plugin definition. Set the PluginOptions appropriately; <br/>
		/// 3. Add CustomPlugin interfaces that your custom plugin supports; <br/>
		/// </para>
		/// </remarks>
		public static void AddCustomPlugin(
			String name, 
			String developerId, 			
			String displayName, 			
			String toolTip, 
			PluginOptions options, 
			CustomPlugin plugin,
			Collection<InterfaceAttribute> interfaces)
		{
			CustomPluginRecord record;

			// The record is built before any interface is processed, so each interface attribute
			// is applied to a fully built record.
			record = new CustomPluginRecord(
				name, 
				developerId, 				
				displayName, 
				toolTip,
				options,
				plugin
				);

			// A null interfaces collection is allowed and registers the plugin with no interface
			// attributes.
			if (interfaces!=null)
			{
				foreach (InterfaceAttribute interfaceAttr in interfaces)
				{					
					// Attributes are applied in collection order; duplicates are passed on as
					// given, with no check here.
					record.ProcessCustomAttribute(interfaceAttr);
				}
			}		

			// Registration comes last, so the record becomes visible in Application.Plugins only
			// after all its interfaces are applied.
			Application.Plugins.AddRecord(record);		
		}		
	}
}
