using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Delegates;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Sys;

/// <summary>
/// Holds several spatial settings for SqLite
/// </summary>
public class SqLiteSpatialSettings : DAL.Sys.Common.CommonSpatialSettings
{
	#region Fields

	private bool noSpatialSettingsFound;
	private Func<double> spatialTolerance;
	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the SqLiteSpatialSettings class with an invalid TbConnection
	/// </summary>
	public SqLiteSpatialSettings()
	{
		// Without a connection, the tolerance is a fixed constant.
		spatialTolerance = () => 0.0005;
	}

	/// <summary>
	/// Initializes a new instance of the SqLiteSpatialSettings class
	/// </summary>
	/// <param name="tbConnection">An instance of tbConnection</param>
	public SqLiteSpatialSettings([NotNull] TBConnection tbConnection)
		: base(tbConnection)
	{
		if (tbConnection == null) throw new ArgumentNullException(nameof(tbConnection));

		// The tolerance is read lazily from the connection and then cached, so later changes on
		// the connection are not seen until the setter replaces the delegate.
		spatialTolerance = new Func<double>(() => tbConnection.DefaultSpatialTolerance).GetCached();
	}

	/// <summary>
	/// Initializes a new instance of SpatialSettings as a copy of an existing one
	/// </summary>
	/// <remarks>Must be called by inheriting classes to enable a customized clone</remarks>
	/// <param name="settingsToClone">the existing instance to copy from</param>
	[BlameCallerForException(typeof(ArgumentNullException))]
#pragma warning disable CC0022 // Should dispose object
	protected SqLiteSpatialSettings([NotNull] SqLiteSpatialSettings settingsToClone)
#pragma warning restore CC0022 // Should dispose object
		: base(settingsToClone)
	{
		noSpatialSettingsFound = settingsToClone.noSpatialSettingsFound;
		// The delegate is shared, not evaluated, so a clone keeps reading the same cached source
		// until its own setter is used.
		spatialTolerance = settingsToClone.spatialTolerance;
	}
	#endregion

	#region Methods

	/// <summary>
	/// Returns a deep copy of this object.
	/// </summary>
	/// <returns>Deep copy of this instance.</returns>
	public override object Clone()
	{
		return new SqLiteSpatialSettings(this);
	}
	#endregion

	#region Properties

	/// <summary>
	/// Gets/sets whether spatial settings has been found
	/// </summary>
	internal bool NoSpatialSettingsFound { get => noSpatialSettingsFound; set => noSpatialSettingsFound = value; }

	/// <summary>
	/// Gets or sets the spatial tolerance
	/// </summary>
	[DAL.Sys.SpatialSettingProperty.Attribute(nameof(Properties.Resources.DbSettingsSpatialTolerance), typeof(Properties.Resources), Row = 0, Position = 1, DefaultValue = 0.0005)]
	[RangeDoubleValidationRule(0, 1e12, EqualsMaximumIsValid = false, ErrorMessageKey = "ErrorToleranceInvalidRange")]
	public double SpatialTolerance
	{
		get => spatialTolerance.Invoke();
		// Setting captures the value in a new delegate, which replaces any connection-backed
		// lookup.
		set => spatialTolerance = () => value;
	}

	#endregion
}
