using System;
using Autodesk.Map.IM.Data.DAL.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Sys;

/// <summary>
/// Document settings for SqLite
/// </summary>
public class SqLiteDocumentSettings : DAL.Sys.Common.CommonDocumentSettings
{
	/// <summary>
	/// Initializes a new instance of the SqLiteDocumentSettings class.
	/// </summary>
	/// <param name="connection"></param>
	public SqLiteDocumentSettings(Provider.Connection connection)
		: base(connection)
	{
	}

	/// <summary>
	/// Creates object for the IDatabaseSettings used in this IDocumentSettings
	/// </summary>
	/// <param name="connection"></param>
	/// <returns>a new instance of the corresponding IDatabaseSettings class</returns>
	protected override IDatabaseSettings CreateDatabaseSettings(Provider.Connection connection)
	{
		// Each settings object creates its own SQLite database settings for the given connection.
		return new SqLiteDatabaseSettings(connection);
	}

	/// <summary>
	/// Creates object for the ISpatialSettings used in this IDocumentSettings
	/// </summary>
	/// <returns>a new instance of the corresponding ISpatialSettings class</returns>
	protected override ISpatialSettings CreateSpatialSettings(TBConnection? tbConnection)
	{
		// Without a connection, the spatial settings fall back to the defaults of the
		// parameterless constructor, including a tolerance of 0.0005.
		if (tbConnection == null)
		{
			return new SqLiteSpatialSettings();
		}

		return new SqLiteSpatialSettings(tbConnection);
	}

	/// <summary>
	/// Gets or sets the SqLiteDatabaseSettings
	/// </summary>
	public SqLiteDatabaseSettings? SqLiteDatabaseSettings
	{
		get => DatabaseSettings as SqLiteDatabaseSettings;
		set => DatabaseSettings = value;
	}

	/// <summary>
	/// Gets or sets the SqLiteSpatialSettings
	/// </summary>
	public SqLiteSpatialSettings? SqLiteSpatialSettings
	{
		get => SpatialSettings as SqLiteSpatialSettings;
		set => SpatialSettings = value;
	}

	/// <summary>
	/// Sets tblInformation Value
	/// </summary>
	/// <param name="infoName">A String containing the requested TB Information item</param>
	/// <param name="stringValue">the actual setting to write</param>
	/// <param name="numericValue">the actual setting to write</param>
	/// <returns>True/False</returns>
	public override bool SetValueFromTbInfo(string infoName, string stringValue, double? numericValue)
	{
		// SqLite specific
		switch (infoName)
		{
			case "DEFAULT_DIMENSION":
				// A missing value gives two dimensions; a numeric value is truncated to an int, so
				// 3.7 becomes 3.
				SqLiteSpatialSettings!.Dimension = numericValue == null ? 2 : (int)numericValue.Value;
				// Any recognised spatial key marks the settings as found, even when the stored
				// value was null and a default was used.
				SqLiteSpatialSettings.NoSpatialSettingsFound = false;
				return true;
			case "DEFAULT_SPATIAL_TOLERANCE":
				// A missing tolerance falls back to 0.0005, the same value as the property's
				// declared default.
				SqLiteSpatialSettings!.SpatialTolerance = numericValue == null ? 0.0005 : numericValue.Value;
				SqLiteSpatialSettings.NoSpatialSettingsFound = false;
				return true;
			case "DEFAULT_SRID":
				// An SRID of null or 0 means no coordinate system, so no structure lookup is done.
				if (numericValue == null || numericValue.Value == 0)
				{
					SqLiteSpatialSettings!.CoordinateSystem = null;
				}
				else
				{
					// A structure support object is created only for a nonzero SRID, to resolve it
					// to a coordinate system.
					DAL.Structure.IStructureSupport structureSupport = new Structure.SqLiteStructureSupport(Connection);

					SqLiteSpatialSettings!.CoordinateSystem = structureSupport.GetCoordinateSystem((int)numericValue.Value);
				}
				SqLiteSpatialSettings.NoSpatialSettingsFound = false;
				return true;
		}

		// Default Transparent
		return base.SetValueFromTbInfo(infoName, stringValue, numericValue);
	}

	/// <summary>
	/// Casts the passed <paramref name="documentSettings"/> to a SqLiteDocumentSettings
	/// </summary>
	/// <param name="documentSettings">The <see cref="IDocumentSettings"/> to cast</param>
	/// <returns>The casted SqLiteDocumentSettings or null if <paramref name="documentSettings"/> is null</returns>
	/// <exception cref="ArgumentException">Throws exception if <paramref name="documentSettings"/> is not of type SqLiteDocumentSettings</exception>
	public static SqLiteDocumentSettings GetSqLiteDocumentSettings([NotNull] IDocumentSettings documentSettings)
	{
		// A null argument returns null and does not throw; only a non-null object of another type
		// throws.
		SqLiteDocumentSettings? castSettings = documentSettings as SqLiteDocumentSettings;

		if (documentSettings != null && castSettings == null)
		{
			throw new ArgumentException("IDocumentSettings is not of type SqLiteDocumentSettings");
		}
		return castSettings;
	}
}
