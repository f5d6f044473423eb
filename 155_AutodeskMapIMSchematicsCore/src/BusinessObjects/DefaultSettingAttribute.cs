using System;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// A setting that a layouter or schematics plug-in needs, with its default value; Facade's
/// RegisterSettings stores it for the schema type named when the database does not hold it yet.
/// Caption and description are resource keys of the declaring type's assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DefaultSettingAttribute : Attribute
{
	public DefaultSettingAttribute(string key, string captionKey, string value, Type settingType)
	{
		Key = key;
		CaptionKey = captionKey;
		Value = value;
		SettingType = settingType;
	}

	public string Key { get; }

	public string CaptionKey { get; }

	public string Value { get; }

	public Type SettingType { get; }

	public SchemaTypes SchemaType { get; set; }

	public MeasuringUnitType UnitType { get; set; }

	public string DescriptionKey { get; set; }
}
