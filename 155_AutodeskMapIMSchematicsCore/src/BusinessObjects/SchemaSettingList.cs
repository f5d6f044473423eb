/*
 * Builds a list of schema setting business objects from the connection's stored settings. Stored
 * rows are grouped by key into one object per key, and only objects whose Setting is not null
 * appear in the list. Each grouped object is subscribed to OnSettingChanged, so a SchemaType
 * change can add it to or drop it from the visible list. Save and Delete write through to the
 * connection's SchemaSettings and keep the list up to date. Key lookups go through the dictionary
 * and match keys exactly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Schematics.Core.Properties;
using log4net;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects;

public class SchemaSettingList<T> : BaseBOList<BaseBO> where T : SchemaSetting
{
	private static readonly ILog logger = LogManager.GetLogger(typeof(SchemaSettingList<T>));

	/// <summary>
	/// Null when the list is built from a connection alone; settings are then created with
	/// SchemaTypes.Undef.
	/// </summary>
	private SchemaPlan schemaPlan;

	/// <summary>
	/// One entry per setting key, including entries hidden from the list because their Setting is
	/// null.
	/// </summary>
	private Dictionary<string, SchemaSetting> settingsDict = new Dictionary<string, SchemaSetting>();

	internal SchemaSettingList(TBConnection connection)
		: base(connection)
	{
	}

	public SchemaSettingList(SchemaPlan schemaPlan)
	{
		if (schemaPlan == null)
		{
			throw new ArgumentNullException(Resources.SchemaPlanNullException);
		}
		this.schemaPlan = schemaPlan;
		base.Connection = schemaPlan.Connection;
	}

	public override BaseBO CreateBO()
	{
		// Settings enter only through stored rows or Save, never through CreateBO.
		throw new NotSupportedException();
	}

	protected internal override void Initialize()
	{
		foreach (Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting setting in Connection.SchemaSettings)
		{
			// The first row for a key creates the business object; later rows with the same key
			// are merged into it through AddSetting.
			if (!settingsDict.ContainsKey(setting.Key))
			{
				SchemaSetting s = CreateSchemaSetting(setting);
				settingsDict.Add(setting.Key, s);
				s.PropertyChanged += OnSettingChanged;
			}
			else
			{
				settingsDict[setting.Key].AddSetting(setting);
			}
		}
		foreach (SchemaSetting value in settingsDict.Values)
		{
			// Objects with a null Setting stay in the dictionary but out of the list until a
			// SchemaType change brings them in.
			if (value.Setting != null)
			{
				Add(value);
			}
		}
	}

	private SchemaSetting CreateSchemaSetting(Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting setting)
	{
		Type type = null;
		if (setting.SettingType != null)
		{
			// An unknown or unloadable type name gives null instead of throwing, which leads to
			// the plain SchemaSetting fallback.
			type = Type.GetType(setting.SettingType, throwOnError: false);
		}
		if (type == null)
		{
			if (schemaPlan != null)
			{
				return new SchemaSetting(this, schemaPlan, setting);
			}
			return new SchemaSetting(this, SchemaTypes.Undef, setting);
		}
		// Enum types map to EnumSchemaSetting, bool maps to BoolSchemaSetting, and every other
		// type maps to a plain SchemaSetting.
		if (type.IsEnum)
		{
			if (schemaPlan != null)
			{
				return new EnumSchemaSetting(this, schemaPlan, setting);
			}
			return new EnumSchemaSetting(this, SchemaTypes.Undef, setting);
		}
		if (type.Equals(typeof(bool)))
		{
			if (schemaPlan != null)
			{
				return new BoolSchemaSetting(this, schemaPlan, setting);
			}
			return new BoolSchemaSetting(this, SchemaTypes.Undef, setting);
		}
		if (schemaPlan != null)
		{
			return new SchemaSetting(this, schemaPlan, setting);
		}
		return new SchemaSetting(this, SchemaTypes.Undef, setting);
	}

	protected internal override bool Save(BaseBO newBO)
	{
		if (!(newBO is T setting) || setting.Setting == null)
		{
			return false;
		}
		// A missing key or caption is reported with NullReferenceException rather than with a
		// false return.
		if (string.IsNullOrEmpty(setting.Key) || string.IsNullOrEmpty(setting.Caption))
		{
			throw new NullReferenceException();
		}
		// A setting tied to a schema plan must already carry a plan ID before it can be stored.
		if (setting.SchemaPlan != null && !setting.Setting.SchemaPlanID.HasValue)
		{
			throw new NullReferenceException();
		}
		try
		{
			Connection.SchemaSettings.Add(setting.Setting);
			setting.New = false;
			// If the key is already present, the new object is added to the list but not to the
			// dictionary, so key lookups still return the earlier object.
			if (!settingsDict.ContainsKey(setting.Key))
			{
				settingsDict.Add(setting.Key, setting);
				setting.PropertyChanged += OnSettingChanged;
			}
			if (!Contains(setting))
			{
				lock(this)
				{
					Initializing = true;
					Add(setting);
					Initializing = false;
				}
			}
			return true;
		}
		catch (DatabaseException ex)
		{
			logger.Warn(ex.Message, ex);
			return false;
		}
	}

	protected internal override bool Delete(BaseBO oldBO)
	{
		if (!(oldBO is T setting) || setting.Setting == null)
		{
			return false;
		}
		try
		{
			// Only the list entry is removed; the dictionary entry and its change subscription
			// remain, so the key can still be found while its Setting is not null.
			Connection.SchemaSettings.Remove(setting.Setting);
			if (Contains(setting))
			{
				lock(this)
				{
					Initializing = true;
					Remove(setting);
					Initializing = false;
				}
			}
			return true;
		}
		catch (DatabaseException ex)
		{
			logger.Warn(ex.Message, ex);
			return false;
		}
	}

	internal void SetSchemaType(SchemaTypes type)
	{
		foreach (string key in settingsDict.Keys)
		{
			settingsDict[key].SchemaType = type;
		}
	}

	private void OnSettingChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only SchemaType changes made while Initializing is false are handled; raising the flag
		// during Add or Remove keeps this handler from acting on its own changes.
		if (!Initializing && e.PropertyName.Equals("SchemaType") && sender is SchemaSetting setting)
		{
			lock(this)
			{
				Initializing = true;
				if (setting.Setting != null && !Contains(setting))
				{
					Add(setting);
				}
				else if (setting.Setting == null && Contains(setting))
				{
					Remove(setting);
				}
				Initializing = false;
			}
		}
	}

	public bool TryGetValue(string settingsKey, out T value)
	{
		if (string.IsNullOrEmpty(settingsKey))
		{
			throw new ArgumentNullException();
		}
		// A key whose object has a null Setting counts as absent, the same as a missing key.
		if (!settingsDict.TryGetValue(settingsKey, out var settings) || settings.Setting == null)
		{
			value = null;
			return false;
		}
		value = (T)settings;
		return true;
	}

	public T this[string settingKey]
	{
		get
		{
			if (string.IsNullOrEmpty(settingKey))
			{
				throw new ArgumentNullException();
			}
			// Uses the same rule as TryGetValue, but throws KeyNotFoundException instead of
			// returning false.
			if (!settingsDict.TryGetValue(settingKey, out var schemaplanSetting) || schemaplanSetting.Setting == null)
			{
				throw new KeyNotFoundException();
			}
			return (T)schemaplanSetting;
		}
	}
}
