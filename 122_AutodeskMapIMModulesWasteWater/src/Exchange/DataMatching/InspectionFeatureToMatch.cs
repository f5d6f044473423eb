using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// A feature that is either used in an inspection and is in it's own table that would benefit
	/// from being matched with it's counterpart in main. Or that is used for a inspection, but is a leaf in the network, so there is no use in actually matching with the counter part in main.
	/// </summary>
	internal class InspectionFeatureToMatch : UnmatchableFeatureToMatch
	{
		#region Fields

		private readonly IDictionary<long, long> oldGroupIdToNewGroupId;

		#endregion

		#region Ctor

		/// <summary>
		/// Passes null as the second base argument; the argument checks run only after the base
		/// constructor has already used the feature.
		/// </summary>
		public InspectionFeatureToMatch([NotNull] Feature feature, [NotNull] IDictionary<long, long> oldGroupIdToNewGroupId) : base(feature, null)
		{
			if (feature == null)
			{
				throw new ArgumentNullException("feature");
			}
			if (oldGroupIdToNewGroupId == null)
			{
				throw new ArgumentNullException("oldGroupIdToNewGroupId");
			}

			this.oldGroupIdToNewGroupId = oldGroupIdToNewGroupId;
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// INSPECTION_GROUP is handled by SetValuesOfSpecialAttributes instead of being copied like
		/// an ordinary attribute.
		/// </summary>
		protected override Autodesk.Map.IM.Collections.Generic.HashSet<string> GetSpecialAttributesForMatching()
		{
			return new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.Ordinal) {"INSPECTION_GROUP"};
		}

		/// <summary>
		/// Maps the import inspection group to a group ID in main, sharing one new ID among all
		/// features of the same import group.
		/// </summary>
		protected override void SetValuesOfSpecialAttributes(Feature f, IDictionary<long, long> fidMapping)
		{
			var attribute = this.Feature.Attributes["INSPECTION_GROUP"];
			var mainGroupAttribute = f.Attributes["INSPECTION_GROUP"];
			if (attribute == null || mainGroupAttribute == null)
			{
				// A feature class without INSPECTION_GROUP is left unchanged.
				return;
			}
			if (!attribute.IsDBNull)
			{
				long key = attribute.ValueLong;
				long inspectionGroupInMain;
				// The dictionary is shared through the constructor, so the first feature of a
				// group reserves the ID and later features reuse it; a null import group leaves
				// the main value untouched.
				if (!oldGroupIdToNewGroupId.TryGetValue(key, out inspectionGroupInMain))
				{
					// Need to create new entry in main db via the one that's in import...
					inspectionGroupInMain = f.FeatureClass.Connection.GetNextID("WW_INSPECTION_GROUP_S");
					oldGroupIdToNewGroupId.Add(key, inspectionGroupInMain);
				}
				mainGroupAttribute.Value = inspectionGroupInMain;
			}
		}

		#endregion
	}
}
