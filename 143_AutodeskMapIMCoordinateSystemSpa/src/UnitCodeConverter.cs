/*
 * Translates unit codes between the spatial reference API's AcMapUnitCode integers and
 * MeasuringUnit values in both directions, and classifies a code as an angle or a length. Each Try
 * method calls its matching Convert method and reports failure through a sentinel:
 * MeasuringUnit.Unknown one way, 0 the other. The mapping is not one-to-one, because several codes
 * collapse onto one MeasuringUnit. The reverse direction then picks a single code, so a round trip
 * can return a different code than it started with.
 */
using System;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Gis.Map.SpatialReferenceMgd;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
	/// <summary>
	/// The code converter is used to convert unit code between two CS APIs.
	/// </summary>
	internal class UnitCodeConverter : IUnitCodeConverter
	{
		#region IUnitCodeConverter Members

		///<inheritdoc />
		public bool TryConvertFromLinearLengthUnitCode(int apiSpecificLengthCode, out MeasuringUnit tbLengthUnitCode)
		{
			// The out value is set even on failure, when it holds MeasuringUnit.Unknown.
			tbLengthUnitCode = ConvertFromLinearLengthUnitCode(apiSpecificLengthCode);
			return tbLengthUnitCode != MeasuringUnit.Unknown;
		}

		///<inheritdoc />
		public MeasuringUnit ConvertFromLinearLengthUnitCode(int apiSpecificLengthCode)
		{
			// Integers that are not named members of AcMapUnitCode give Unknown before any cast is
			// made.
			if (!System.Enum.IsDefined(typeof(AcMapUnitCode), apiSpecificLengthCode))
			{
				return MeasuringUnit.Unknown;
			}

			switch ((AcMapUnitCode)apiSpecificLengthCode)
			{
				// Both acFoot_US and acFoot map to Foot, but Foot converts back to acFoot_US. A
				// round trip of acFoot therefore yields acFoot_US.
				case AcMapUnitCode.acFoot_US:
					return MeasuringUnit.Foot;
				case AcMapUnitCode.acYard_US:
					return MeasuringUnit.Yard;
				case AcMapUnitCode.acInternational_Nautical_Mile:
					return MeasuringUnit.NauticalMile;
				case AcMapUnitCode.acKilometer:
					return MeasuringUnit.Kilometer;
				case AcMapUnitCode.acMeter:
					return MeasuringUnit.Meter;
				case AcMapUnitCode.acFoot:
					return MeasuringUnit.Foot;
				case AcMapUnitCode.acInch_US:
					return MeasuringUnit.Inch;
				case AcMapUnitCode.acDecimeter:
					return MeasuringUnit.Decimeter;
				case AcMapUnitCode.acCentimeter:
					return MeasuringUnit.Centimeter;
				case AcMapUnitCode.acMillimeter:
					return MeasuringUnit.Millimeter;
				case AcMapUnitCode.acSurvey_Mile:
					return MeasuringUnit.SurveyMile;
				// A link code maps to SurveyChain, and SurveyChain converts back to acLink, so
				// this pair round-trips unchanged.
				case AcMapUnitCode.acLink:
					return MeasuringUnit.SurveyChain;
				case AcMapUnitCode.acIndian_Yard:
					return MeasuringUnit.IndianYard;
				case AcMapUnitCode.acFoot_Clarke:
					return MeasuringUnit.ClarkeFoot;
				case AcMapUnitCode.acLink_Clarke:
					return MeasuringUnit.ClarkeLink;
				// acIndian_Yard and both dated Indian yard codes collapse to IndianYard. The
				// reverse direction returns only acIndian_Yard, and the Indian foot codes behave
				// the same way with acFoot_Indian.
				case AcMapUnitCode.acYard_Indian_1937:
					return MeasuringUnit.IndianYard;
				case AcMapUnitCode.acYard_Indian_1962:
					return MeasuringUnit.IndianYard;
				case AcMapUnitCode.acFoot_Indian_1937:
					return MeasuringUnit.IndianFoot;
				case AcMapUnitCode.acFoot_Indian_1962:
					return MeasuringUnit.IndianFoot;
				case AcMapUnitCode.acFoot_Indian:
					return MeasuringUnit.IndianFoot;
				case AcMapUnitCode.acLink_Benoit:
					return MeasuringUnit.BenoitLink;
				case AcMapUnitCode.acLink_Sears:
					return MeasuringUnit.SearsLink;
				// A Benoit chain becomes the generic Chain, and Chain converts back to
				// acChain_Benoit.
				case AcMapUnitCode.acChain_Benoit:
					return MeasuringUnit.Chain;
				case AcMapUnitCode.acChain_Sears:
					return MeasuringUnit.SearsChain;
				// acRod and acPerch share one result, and Rod converts back only to acRod.
				case AcMapUnitCode.acRod:
				case AcMapUnitCode.acPerch:
					return MeasuringUnit.Rod;
				case AcMapUnitCode.acYard_Clarke:
					return MeasuringUnit.ClarkeYard;
				case AcMapUnitCode.acFoot_Sear_1922_Truncated:
					return MeasuringUnit.SearsFoot;
				case AcMapUnitCode.acYard_Sear_1922_Truncated:
					return MeasuringUnit.SearsYard;
				// Angular, unitless and unknown codes are not linear lengths, so they fall through
				// with any other unlisted member to Unknown.
				case AcMapUnitCode.acUnitless:
				case AcMapUnitCode.acUnknown:
				case AcMapUnitCode.acDegree:
				case AcMapUnitCode.acGrad:
				case AcMapUnitCode.acMinute:
				case AcMapUnitCode.acRadian:
				default:
					return MeasuringUnit.Unknown;
			}
		}

		///<inheritdoc />
		public bool TryConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode, out int apiSpecificLinearLengthUnitCode)
		{
			apiSpecificLinearLengthUnitCode = ConvertToLinearLengthUnitCode(tbLengthUnitCode);
			// A result of 0 is the code returned for any unit with no mapping. The method then
			// returns false, and the out value holds 0.
			return apiSpecificLinearLengthUnitCode != 0;
		}

		///<inheritdoc />
		public int ConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode)
		{
			// Every MeasuringUnit produced by ConvertFromLinearLengthUnitCode other than Unknown
			// has a case here, so converting a code forward and back always yields a valid code.
			switch (tbLengthUnitCode)
			{
				case MeasuringUnit.Centimeter:
					return (int)AcMapUnitCode.acCentimeter;
				case MeasuringUnit.Foot:
					return (int)AcMapUnitCode.acFoot_US;
				case MeasuringUnit.Yard:
					return (int)AcMapUnitCode.acYard_US;
				case MeasuringUnit.NauticalMile:
					return (int)AcMapUnitCode.acInternational_Nautical_Mile;
				case MeasuringUnit.Kilometer:
					return (int)AcMapUnitCode.acKilometer;
				case MeasuringUnit.Meter:
					return (int)AcMapUnitCode.acMeter;
				case MeasuringUnit.Inch:
					return (int)AcMapUnitCode.acInch_US;
				case MeasuringUnit.Decimeter:
					return (int)AcMapUnitCode.acDecimeter;
				case MeasuringUnit.Millimeter:
					return (int)AcMapUnitCode.acMillimeter;
				case MeasuringUnit.SurveyMile:
					return (int)AcMapUnitCode.acSurvey_Mile;
				case MeasuringUnit.SurveyChain:
					return (int)AcMapUnitCode.acLink;
				case MeasuringUnit.IndianYard:
					return (int)AcMapUnitCode.acIndian_Yard;
				case MeasuringUnit.ClarkeFoot:
					return (int)AcMapUnitCode.acFoot_Clarke;
				case MeasuringUnit.ClarkeLink:
					return (int)AcMapUnitCode.acLink_Clarke;
				case MeasuringUnit.IndianFoot:
					return (int)AcMapUnitCode.acFoot_Indian;
				case MeasuringUnit.BenoitLink:
					return (int)AcMapUnitCode.acLink_Benoit;
				case MeasuringUnit.SearsLink:
					return (int)AcMapUnitCode.acLink_Sears;
				case MeasuringUnit.Chain:
					return (int)AcMapUnitCode.acChain_Benoit;
				case MeasuringUnit.SearsChain:
					return (int)AcMapUnitCode.acChain_Sears;
				case MeasuringUnit.Rod:
					return (int)AcMapUnitCode.acRod;
				case MeasuringUnit.ClarkeYard:
					return (int)AcMapUnitCode.acYard_Clarke;
				case MeasuringUnit.SearsFoot:
					return (int)AcMapUnitCode.acFoot_Sear_1922_Truncated;
				case MeasuringUnit.SearsYard:
					return (int)AcMapUnitCode.acYard_Sear_1922_Truncated;
				// Unknown and any unit not listed above, such as an angular unit, end here.
				default:
					return 0;
			}
		}

		///<inheritdoc />
		public MeasuringUnitType GetUnitCodeType(int apiSpecificUnitCode)
		{
			// The same guard as in ConvertFromLinearLengthUnitCode turns an undefined integer into
			// Unknown, and the cast below is reached only for named members.
			if (!System.Enum.IsDefined(typeof(AcMapUnitCode), apiSpecificUnitCode))
			{
				return MeasuringUnitType.Unknown;
			}

			// Classification is delegated to CoordinateSystemUtility.UnitType. Its angular and
			// linear results map to Angle and Length.
			var unitType = CoordinateSystemUtility.UnitType((AcMapUnitCode)apiSpecificUnitCode);
			switch (unitType)
			{
				case AcMapUnitType.AngularUnits:
					return MeasuringUnitType.Angle;
				case AcMapUnitType.LinearUnits:
					return MeasuringUnitType.Length;
				// Unitless gets the same answer as the default branch, so callers cannot tell it
				// apart from an unrecognised type.
				case AcMapUnitType.Unitless:
					return MeasuringUnitType.Unknown;
				default:
					return MeasuringUnitType.Unknown;
			}
		}

		#endregion
	}
}
