/*
 * Maps an XML file onto plain objects that list extensions to load, each with interface and type
 * names, processor and .NET runtime targets, key-value settings and folder-lookup entries. Load
 * deserializes the file with XmlSerializer, then stamps its path and directory on the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Extensibility.Framework
{
	// Configuration Settings
	// General Description: Configures different extensions and how they are mapped/loaded
	// Configuration Element: ExtensionSettings
	[XmlType("configuration")]
	public class VcetConfiguration
	{
		[XmlElement("connectivity.ExtensionSettings3")]
		public VcetExtensionSettings ExtensionSettings;

		/// <summary>
		/// Not serialized and set only by Load, so an instance created any other way leaves it
		/// null.
		/// </summary>
		[XmlIgnore]
		public string File { get; private set; }

		[XmlIgnore]
		public string Folder { get; private set; }

		internal static VcetConfiguration Load(string filePath)
		{
			VcetConfiguration config = null;

			// The StreamReader constructor throws if the file is missing, and Deserialize throws
			// on malformed XML. Neither exception is caught here.
			using (StreamReader reader = new StreamReader(filePath))
			{
				XmlSerializer ser = new XmlSerializer(typeof(VcetConfiguration));
				config = (VcetConfiguration)ser.Deserialize(reader);
			}

			config.File = filePath;
			// For a bare file name, GetDirectoryName yields an empty string.
			config.Folder = Path.GetDirectoryName(filePath);
			return config;
		}
	}

	[XmlType("connectivity.ExtensionSettings3")]
	public class VcetExtensionSettings
	{
		[XmlElement("extension")]
		public List<VcetExtension> Extension;
	}

	[XmlType("extension")]
	public class VcetExtension
	{
		[XmlAttribute("interface")]
		public string Interface;

		[XmlAttribute("type")]
		public string Type;

		/// <summary>
		/// The attribute text must match an enum member name exactly, such as x64. If the attribute
		/// is absent, the field keeps its first member.
		/// </summary>
		[XmlAttribute("runtime")]
		public Runtime Runtime;

		[XmlAttribute("dotNameRuntime")]
		public DotNameRuntime DotNameRuntime;

		[XmlElement("setting")]
		public List<VcetSetting> Setting;

		[XmlElement("resolveFolder")]
		public List<VcetResolveFolder> ResolveFolder;
	}

	[XmlType("resolveFolder")]
	public class VcetResolveFolder
	{
		[XmlAttribute("lookup")]
		public VcetLookupType LookupType;

		[XmlAttribute("regkey")]
		public string Regkey;

		[XmlAttribute("regname")]
		public string Regname;

		[XmlAttribute("path")]
		public string Path;

		/// <summary>
		/// Stays false when the attribute is absent.
		/// </summary>
		[XmlAttribute("appendToPath")]
		public bool AppendToPath;
	}

	public enum VcetLookupType
	{
		Unknown,
		Registry,
		ExplorerClient,
		RelativeToExtension,
	}

	public enum Runtime
	{
		Any,
		x86,
		x64,
	}

	public enum DotNameRuntime
	{
		Any,
		Framework,
		Core,
	}

	[XmlType("setting")]
	public class VcetSetting
	{
		[XmlAttribute("key")]
		public string Key;

		[XmlAttribute("value")]
		public string Value;
	}

}
