using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Tools.Localization;
using DLSchemaSetting = Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// A setting whose value is a member of an enumeration (its SettingType), stored as the member's
/// name or number.
/// </summary>
public class EnumSchemaSetting : SchemaSetting
{
	public EnumSchemaSetting(BaseBOList<BaseBO> boList, SchemaPlan schemaPlan, DLSchemaSetting setting)
		: base(boList, schemaPlan, setting)
	{
	}

	public EnumSchemaSetting(BaseBOList<BaseBO> boList, SchemaTypes schemaType, DLSchemaSetting setting)
		: base(boList, schemaType, setting)
	{
	}

	/// <summary>
	/// The members of the enumeration with their localized captions.
	/// </summary>
	public IList<KeyValuePair<Enum, string>> EnumItems
	{
		get { return EnumLocalize.GetList(SettingType); }
	}

	/// <summary>
	/// The member the value names, or null where the value names none.
	/// </summary>
	public object EnumValue
	{
		get
		{
			try
			{
				return Enum.Parse(SettingType, Value);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
