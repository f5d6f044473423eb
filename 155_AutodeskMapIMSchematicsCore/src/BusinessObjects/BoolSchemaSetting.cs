using DLSchemaSetting = Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// A setting whose value is a boolean, stored as its text.
/// </summary>
public class BoolSchemaSetting : SchemaSetting
{
	public BoolSchemaSetting(BaseBOList<BaseBO> boList, SchemaPlan schemaPlan, DLSchemaSetting setting)
		: base(boList, schemaPlan, setting)
	{
	}

	public BoolSchemaSetting(BaseBOList<BaseBO> boList, SchemaTypes schemaType, DLSchemaSetting setting)
		: base(boList, schemaType, setting)
	{
	}

	/// <summary>
	/// The value as a boolean; a value that is no boolean reads as false.
	/// </summary>
	public bool BoolValue
	{
		get
		{
			bool value;
			return bool.TryParse(Value, out value) && value;
		}
		set { Value = value.ToString(); }
	}
}
