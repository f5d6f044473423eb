using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Tools.Localization;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// Value object for one matching problem: an error code plus optional format arguments,
	/// compared by value so equal errors can be told apart from distinct ones.
	/// </summary>
	public class DataMatchingError : IEquatable<DataMatchingError>
	{
		private DataMatchingErrorCode code;
		private string[] argumentsForMessage;

		private DataMatchingError(DataMatchingErrorCode code)
		{
			this.code = code;
		}

		/// <summary>
		/// The arguments are kept as given and only formatted when Description is read, so they
		/// must line up with the placeholders in the resource text for this code.
		/// </summary>
		private DataMatchingError(DataMatchingErrorCode code, params string[] argumentsForDescription)
		{
			this.code = code;
			this.argumentsForMessage = argumentsForDescription;
		}

		public DataMatchingErrorCode ErrorCode
		{
			get
			{
				return code;
			}
		}

		public string Description
		{
			get
			{
				// Fallback to general description if we haven't provided more specific descriptions for more specific error codes...
				var baseDesciption = EnumLocalize.GetEnumDescription(code, Properties.Resources.ResourceManager);
				// A code with no resource text falls back to the generic internal-error message
				// instead of returning null.
				if (baseDesciption == null)
				{
					return Properties.Resources.DataMatchingInternalError;
				}
				else if (argumentsForMessage == null)
				{
					return baseDesciption;
				}
				else
				{
					// Only codes created with arguments are formatted; a code made without them
					// returns its resource text unformatted, so any placeholders in it stay as
					// they are.
					return string.Format(baseDesciption, argumentsForMessage);
				}
			}
		}

		/// <summary>
		/// Two errors are equal only when the codes match and both argument arrays are null or hold
		/// the same strings in the same order.
		/// </summary>
		public bool Equals(DataMatchingError other)
		{
			if (other == null || this.code != other.code)
			{
				return false;
			}
			if (argumentsForMessage == null)
			{
				if (other.argumentsForMessage != null)
				{
					return false;
				}
			}
			else
			{
				if (other.argumentsForMessage == null)
				{
					return false;
				}
				if (argumentsForMessage.Length != other.argumentsForMessage.Length)
				{
					return false;
				}
				for (int i = 0; i < argumentsForMessage.Length; i++)
				{
					if (!string.Equals(argumentsForMessage[i], other.argumentsForMessage[i]))
					{
						return false;
					}
				}
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DataMatchingError);
		}

		/// <summary>
		/// XOR of the argument hashes ignores order, which is allowed because equal errors still
		/// get equal hashes; a null argument element would throw here.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = (int)code;
			if (argumentsForMessage != null)
			{
				for (int i = 0; i < argumentsForMessage.Length; i++)
				{
					hash ^= argumentsForMessage[i].GetHashCode();
				}
			}
			return hash;
		}

		#region Internal factory methods for error objects

		internal static DataMatchingError AttributeValuesConflicting()
		{
			return new DataMatchingError(DataMatchingErrorCode.AttributeValuesConflicting);
		}

		/// <summary>
		/// The arguments are passed FID first, then the class caption, matching the {0}/{1} order
		/// of the message.
		/// </summary>
		internal static DataMatchingError CanNotFindImportFeature(FeatureClass fc, long fid)
		{
			// "Import and Main are not the same. Can't match them up. FID: {0}, FC: {1}"
			return new DataMatchingError(DataMatchingErrorCode.CanNotFindImportFeature, fid.ToString(), fc.Caption);
		}

		internal static DataMatchingError CanNotFindMainFeatureClass(FeatureClass fc)
		{
			// "Can't match these features because there is no asset to find in Main file. FC: {0}"
			return new DataMatchingError(DataMatchingErrorCode.CanNotFindMainFeatureClass, fc.Caption);
		}

		internal static DataMatchingError CanNotLoadMainFeature(long fid)
		{
			// "Can't load imported feature with FID {0} from main."
			return new DataMatchingError(DataMatchingErrorCode.CanNotLoadMainFeature, fid.ToString());
		}

		internal static DataMatchingError CanNotMatchThisFeatureClass(FeatureClass fc)
		{
			// "Can't match these features because we don't have a matching algorithm for them. FC: {0}"
			return new DataMatchingError(DataMatchingErrorCode.CanNotMatchThisFeatureClass, fc.Caption);
		}

		internal static DataMatchingError DifferentNumberOfSoftSplits(int importCount, int mainCount)
		{
			// "Can't match features because there are a different amount of soft splits in import and main. Import amount: {0}. Main amount: {1}"
			return new DataMatchingError(DataMatchingErrorCode.DifferentNumberOfSoftSplits, importCount.ToString(), mainCount.ToString());
		}

		internal static DataMatchingError ErrorWhileMatchingParentFeature()
		{
			// "Could not match child with appropriate parent feature."
			return new DataMatchingError(DataMatchingErrorCode.ErrorWhileMatchingParentFeature);
		}

		internal static DataMatchingError FoundManholesButNotSection()
		{
			// "Found manholes with matching UNIT_OF_MEASURE in main file, but no section. Unable to safely link manholes."
			return new DataMatchingError(DataMatchingErrorCode.FoundManholesButNotSection);
		}

		internal static DataMatchingError InternalError()
		{
			// "The matching process has non recoverable error. Matching process aborted."
			return new DataMatchingError(DataMatchingErrorCode.InternalError);
		}

		internal static DataMatchingError MatchingAttributeIsNull(Attribute attribute, Feature feature)
		{
			// "Matching attribute {0} is null: feature {1} on FC: {2}"
			return new DataMatchingError(
				DataMatchingErrorCode.MatchingAttributeIsNull,
				attribute.Name,
				feature.FID.ToString(),
				feature.FeatureClass.Caption);
		}

		internal static DataMatchingError MatchingUnknownFeatureClassHeuristically(FeatureClass fc)
		{
			// "Don't know exactly how to find match for {0}, will fall back to heuristic match"
			return new DataMatchingError(DataMatchingErrorCode.MatchingUnknownFeatureClassHeuristically, fc.Caption);
		}

		internal static DataMatchingError MultipleManholesFoundWithMatchingName()
		{
			// "Multiple manholes found with matching UNIT_OF_MEASURE in main file. Unable to safely link manholes."
			return new DataMatchingError(DataMatchingErrorCode.MultipleManholesFoundWithMatchingName);
		}

		internal static DataMatchingError MultipleMatchingFeatures()
		{
			// "Multiple matching features for import feature"
			return new DataMatchingError(DataMatchingErrorCode.MultipleMatchingFeatures);
		}

		/// <summary>
		/// Arguments are the parent's FID and its class caption.
		/// </summary>
		internal static DataMatchingError ParentNewAndNotInImport(Feature parent)
		{
			return new DataMatchingError(DataMatchingErrorCode.ParentNewAndNotInImport, parent.FID.ToString(), parent.FeatureClass.Caption);
		}

		internal static DataMatchingError UnableToFindMatchingSoftSplit()
		{
			// "Unable to find matching soft split on main network geometry."
			return new DataMatchingError(DataMatchingErrorCode.UnableToFindMatchingSoftSplit);
		}

		/// <summary>
		/// Arguments are the class caption first, then the FID.
		/// </summary>
		internal static DataMatchingError UnableToFindUtilityGeometryFeature(Feature feature)
		{
			//"Could not match anchor point up to the utility geometry layer. Failed to find geometry feature"
			return new DataMatchingError(DataMatchingErrorCode.UnableToFindUtilityGeometryFeature, feature.FeatureClass.Caption, feature.FID.ToString());
		}

		internal static DataMatchingError ValueIsInvalid(Attribute attribute, Feature feature)
		{
			// "Attribute {0} is an invalid value. Feature {1} on FC: {2}"
			return new DataMatchingError(
				DataMatchingErrorCode.ValueIsInvalid,
				attribute.Name,
				feature.FID.ToString(),
				feature.FeatureClass.Caption);
		}

		internal static DataMatchingError ValueIsNull(Attribute attribute, Feature feature)
		{
			// "Attribute {0} is null. Feature {1} on FC: {2}"
			return new DataMatchingError(
				DataMatchingErrorCode.ValueIsNull,
				attribute.Name,
				feature.FID.ToString(),
				feature.FeatureClass.Caption);
		}

		#endregion
	}
}
