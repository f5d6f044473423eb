#region Using Directives

using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;

#endregion

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
	/// <summary>This class provides a library to convert MisaLor unit codes to a measurement independent unit code.</summary>
	/// <devdoc>This class is used to convert the unit codes specific to MisaLor Server 
	/// from to the measurement independent unit code.</devdoc>
	public class MisaLorUnitCodeConverter : IUnitCodeConverter
	{
		/// <summary>MisaLor platform independent converter to the constant</summary>
		private readonly IUnitCodeConverter privateConverter = new UnitCodeConverter();

		/// <summary>Converts from a MisaLor measurable code to a linear length code.</summary>
		/// <param name="apiSpecificLengthCode">The MisaLor length unit code.</param>
		/// <returns>The <see cref="MeasuringUnit"/> specified or <see cref="MeasuringUnit.Unknown"/> 
		/// if MisaLor length unit code is not known.</returns>
		public MeasuringUnit ConvertFromLinearLengthUnitCode(int apiSpecificLengthCode)
		{
			// Every conversion delegates to the platform independent UnitCodeConverter. The only
			// MisaLor-specific behaviour in this class is the exception mapping in
			// GetUnitCodeType.
			return privateConverter.ConvertFromLinearLengthUnitCode(apiSpecificLengthCode);
		}

		/// <summary>Converts to the MisaLor specific length unit code.</summary>
		/// <param name="tbLengthUnitCode">The <see cref="MeasuringUnit"/> to convert.</param>
		/// <returns>The MisaLor length unit code specified.</returns>
		public int ConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode)
		{
			return privateConverter.ConvertToLinearLengthUnitCode(tbLengthUnitCode);
		}

		/// <summary>Tries the converting from a MisaLor specific linear unit code to a measurement independent unit code.</summary>
		/// <param name="apiSpecificLengthCode">The MisaLor linear unit code to convert.</param>
		/// <param name="tbLengthUnitCode">If the method returns <b>true</b>, receives the equivalent <see cref="MeasuringUnit"/> enum.</param>
		/// <returns><b>true</b> if the conversion succeeds; otherwise, <b>false</b>.</returns>
		public bool TryConvertFromLinearLengthUnitCode(int apiSpecificLengthCode, 
		                                               out MeasuringUnit tbLengthUnitCode)
		{
			// Results and failures of the inner converter pass through unchanged, including the
			// out value.
			return privateConverter.TryConvertFromLinearLengthUnitCode(apiSpecificLengthCode, out tbLengthUnitCode);
		}

		/// <summary>Tries the converting from a measurement independent linear unit code to a MisaLor API specific code.</summary>
		/// <param name="tbLengthUnitCode">The <see cref="MeasuringUnit"/> to convert.</param>
		/// <param name="apiSpecificLinearLengthUnitCode">If the method returns <b>true</b>, receives the MisaLor API specific unit code.</param>
		/// <returns><b>true</b> if the conversion succeeds; otherwise, <b>false</b>.</returns>
		public bool TryConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode, 
		                                             out int apiSpecificLinearLengthUnitCode)
		{
			return privateConverter.TryConvertToLinearLengthUnitCode(tbLengthUnitCode, out apiSpecificLinearLengthUnitCode);
		}        

		/// <summary>Gets the units code type for MisaLor units code.</summary>
		/// <devdoc>
		/// This method returns a units code type MisaLor Server can support.
		/// </devdoc>
		/// <param name="apiSpecificUnitCode">The MisaLor unit code.</param>
		/// <returns>The actual unit code type of MisaLor Server for the given unit code.</returns>
		public MeasuringUnitType GetUnitCodeType(int apiSpecificUnitCode)
		{
			try
			{
				// An MgException is rewrapped as CoordinateSystemException, so callers such as
				// CoordinateSystem.Unit see the same exception family as from the other MisaLor
				// calls. Exceptions of any other type pass through untouched.
				return privateConverter.GetUnitCodeType(apiSpecificUnitCode);
			}
			catch (MgException e)
			{
				throw new CoordinateSystemException("MisaLor Platform exception: " + e.GetExceptionMessage(), e);
			}
		}
	}
}
