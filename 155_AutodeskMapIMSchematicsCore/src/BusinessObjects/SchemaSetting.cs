using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Schematics.Core.Properties;
using log4net;
using DLSchemaSetting = Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

/// <summary>
/// One setting key with all the database rows stored for it: rows for a schema type (the defaults)
/// and rows for single plans. <see cref="Setting"/> is the row that applies: without a plan the
/// row of the current schema type; with a plan the plan's own row, else a new plan row copied from
/// the row of the plan's type, stored when the setting is saved. Null where no row applies.
/// </summary>
public class SchemaSetting : BaseBO
{
	private static readonly ILog logger = LogManager.GetLogger(typeof(SchemaSetting));

	private readonly List<DLSchemaSetting> settings = new List<DLSchemaSetting>();

	private readonly SchemaPlan schemaPlan;

	private SchemaTypes schemaType;

	private string key;

	/// <summary>
	/// The plan row made from a type row, until it is stored.
	/// </summary>
	private DLSchemaSetting planSetting;

	public SchemaSetting(BaseBOList<BaseBO> boList, SchemaPlan schemaPlan, DLSchemaSetting setting)
		: base(boList)
	{
		this.schemaPlan = schemaPlan ?? throw new ArgumentNullException(Resources.SchemaPlanNullException);
		schemaType = schemaPlan.SchemaType;
		AddSetting(setting);
		// the plan's settings follow its schema type
		schemaPlan.PropertyChanged += OnSchemaPlanChanged;
	}

	public SchemaSetting(BaseBOList<BaseBO> boList, SchemaTypes schemaType, DLSchemaSetting setting)
		: base(boList)
	{
		this.schemaType = schemaType;
		AddSetting(setting);
	}

	/// <summary>
	/// A new setting of the given schema type, with a new row for that type.
	/// </summary>
	public SchemaSetting(BaseBOList<BaseBO> boList, SchemaTypes schemaType)
		: this(boList, schemaType, new DLSchemaSetting(null, (int)schemaType, null, null, null, null, null, null))
	{
	}

	/// <summary>
	/// Adds another row stored under this setting's key.
	/// </summary>
	internal void AddSetting(DLSchemaSetting setting)
	{
		settings.Add(setting);
		if (key == null)
		{
			key = setting.Key;
		}
	}

	/// <summary>
	/// The plan this setting belongs to, or null for a setting of a schema type.
	/// </summary>
	public SchemaPlan SchemaPlan => schemaPlan;

	public SchemaTypes SchemaType
	{
		get { return schemaType; }
		set
		{
			if (schemaType == value)
			{
				return;
			}
			schemaType = value;
			FirePropertyChanged("SchemaType");
		}
	}

	/// <summary>
	/// The row that applies to the current schema type or plan, or null.
	/// </summary>
	public DLSchemaSetting Setting
	{
		get
		{
			DLSchemaSetting typeSetting = null;
			long? planID = PlanID;
			foreach (DLSchemaSetting setting in settings)
			{
				if (schemaPlan != null && planID.HasValue && setting.SchemaPlanID == planID)
				{
					return setting;
				}
				if (!setting.SchemaPlanID.HasValue && setting.SchemaType == (int)schemaType)
				{
					typeSetting = setting;
				}
			}
			if (schemaPlan == null || typeSetting == null)
			{
				return schemaPlan == null ? typeSetting : null;
			}
			if (planSetting == null || planSettingType != schemaType)
			{
				planSetting = new DLSchemaSetting(planID, null, typeSetting.Key, typeSetting.Caption, typeSetting.Value,
					typeSetting.SettingType, typeSetting.UnitTypeID, typeSetting.Description);
				planSettingType = schemaType;
				New = true;
			}
			return planSetting;
		}
	}

	private SchemaTypes planSettingType;

	/// <summary>
	/// The ID of the plan once it is stored.
	/// </summary>
	private long? PlanID
	{
		get
		{
			if (schemaPlan?.DLSchemaPlan == null || schemaPlan.DLSchemaPlan.ID < 0)
			{
				return null;
			}
			return schemaPlan.DLSchemaPlan.ID;
		}
	}

	public string Key
	{
		get { return key; }
		set
		{
			if (key == value)
			{
				return;
			}
			CreateMemento("Key", Key, value);
			key = value;
			ApplicableSetting.Key = value;
			FirePropertyChanged("Key");
		}
	}

	public string Caption
	{
		get { return Setting?.Caption; }
		set
		{
			if (Caption == value)
			{
				return;
			}
			CreateMemento("Caption", Caption, value);
			ApplicableSetting.Caption = value;
			FirePropertyChanged("Caption");
		}
	}

	public string Description
	{
		get { return Setting?.Description; }
		set
		{
			if (Description == value)
			{
				return;
			}
			CreateMemento("Description", Description, value);
			ApplicableSetting.Description = value;
			FirePropertyChanged("Description");
		}
	}

	public string Value
	{
		get { return Setting?.Value; }
		set
		{
			if (Value == value)
			{
				return;
			}
			CreateMemento("Value", Value, value);
			ApplicableSetting.Value = value;
			FirePropertyChanged("Value");
		}
	}

	/// <summary>
	/// The type of the value, stored by its full name and assembly name; null where none is
	/// stored or it cannot be resolved.
	/// </summary>
	public Type SettingType
	{
		get
		{
			string typeName = Setting?.SettingType;
			return typeName == null ? null : Type.GetType(typeName, throwOnError: false);
		}
		set
		{
			if (SettingType == value)
			{
				return;
			}
			CreateMemento("SettingType", SettingType, value);
			ApplicableSetting.SettingType = value == null ? null : value.FullName + ", " + value.Assembly.GetName().Name;
			FirePropertyChanged("SettingType");
		}
	}

	public MeasuringUnitType UnitType
	{
		get { return (MeasuringUnitType)(Setting?.UnitTypeID ?? 0); }
		set
		{
			if (UnitType == value)
			{
				return;
			}
			CreateMemento("UnitType", UnitType, value);
			ApplicableSetting.UnitTypeID = (int)value;
			FirePropertyChanged("UnitType");
		}
	}

	/// <summary>
	/// The applying row, which a value is written to; a setting with none is in no state to take a value.
	/// </summary>
	private DLSchemaSetting ApplicableSetting
	{
		get
		{
			return Setting ?? throw new InvalidOperationException(Resources.ObjectInInvalidStateException);
		}
	}

	private void OnSchemaPlanChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "SchemaType")
		{
			SchemaType = schemaPlan.SchemaType;
		}
	}

	/// <summary>
	/// A plan row made before its plan was stored gets the plan's ID.
	/// </summary>
	internal override void ResumeValues()
	{
		DLSchemaSetting setting = Setting;
		if (schemaPlan != null && setting != null && !setting.SchemaPlanID.HasValue && PlanID.HasValue)
		{
			setting.SchemaPlanID = PlanID;
		}
	}

	/// <summary>
	/// Writes the applying row; a setting with none, or a database error, returns false.
	/// </summary>
	protected override bool Update()
	{
		DLSchemaSetting setting = Setting;
		if (setting == null)
		{
			return false;
		}
		try
		{
			if (setting.IsModified)
			{
				setting.Update();
			}
			return true;
		}
		catch (DatabaseException ex)
		{
			logger.Warn(ex.Message, ex);
			return false;
		}
	}
}
