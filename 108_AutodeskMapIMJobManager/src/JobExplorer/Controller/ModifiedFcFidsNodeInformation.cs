/*
 * Builds the job-explorer category node for features a job changed, with one child node per
 * feature id. The category and its children report their pairs only through GetModifiedFcFidPairs.
 * A child's tooltip asks JobConflict for the feature's job operation in the selected job and picks
 * an inserted, updated or deleted message. For updates, ReadChanges compares the current feature
 * with its old version and adds one line per changed value.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.JobManager.Properties;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
	internal class ModifiedFcFidsNodeInformation : FeatureClassWithFidsCategoryNodeInformation, IJobExplorerNode
	{
    public class ModifiedFcFidNodeInformation : FcFidPairNodeInformation, IJobExplorerNode
		{

			/// <summary>
			/// Highlight and zoom are switched on or off by the creating category, depending on
			/// whether the class is an attribute table.
			/// </summary>
			internal ModifiedFcFidNodeInformation(FeatureClass fc, long fid, string text, bool enableHoghlightZoom)
				: base(new FcFidPair(fc, fid), text, enableHoghlightZoom)
			{
			}

            public void GetModifiedFcFidPairs(IList<FcFidPair> list)
            {
                GetFcFidPairs(list);
            }

            public void GetLockedFcFidPairs(IList<FcFidPair> list)
            {
            }

            public string LoadTooltipText(TBConnection connection)
			{
				string tooltipText = string.Empty;
				Job job = connection.Jobs.Selected;
				// If no conflict feature comes back, the tooltip stays an empty string.
				JobConflictFeature feature = JobConflict.CheckModifiedFeature(job, FcFidPair.Fid, FcFidPair.FeatureClass);

				if (feature != null)
				{
					switch (feature.JobOperation)
					{
						case JobOperation.Inserted:
							tooltipText = string.Format(CultureInfo.CurrentCulture, Resources.JEToolTipFeatureInserted, feature.Feature.GetStringForUser(), job.Name);
							break;
						case JobOperation.Updated:
							string changedAttributes = null;
                            // With no old version there is nothing to compare, so the updated
                            // message goes out without a change list.
                            Feature oldFeature = feature.GetOldFeature();
							if (oldFeature != null)
							{
								changedAttributes = ReadChanges(feature.Feature, oldFeature);
							}
								
							string text = string.Format(CultureInfo.CurrentCulture, Resources.JEToolTipFeatureUpdated, feature.Feature.GetStringForUser(), job.Name);
							
							if (!string.IsNullOrEmpty(changedAttributes))
							{
								text = string.Format(CultureInfo.CurrentCulture, Resources.JEToolTipFeatureUpdatedAddList, text, changedAttributes);
							}

							tooltipText = text;

							break;
						case JobOperation.Deleted:
							tooltipText = string.Format(CultureInfo.CurrentCulture, Resources.JEToolTipFeatureDeleted, feature.Feature.GetStringForUser(), job.Name);
							break;
						default:
							// Any other operation falls back to the node's ToString text.
							tooltipText = ToString();
							break;
					}
				}

				return tooltipText;
			}
        }

		public ModifiedFcFidsNodeInformation(FeatureClass fc, ICollection<long> fids)
			: base(fc, fids, !fc.IsAttributeTable)
		{
		}

		/// <summary>
		/// The base class calls this once per fid, so each modified feature gets its own
		/// tooltip-capable child.
		/// </summary>
		protected override INodeInformation CreateChildNode(FeatureClass fc, long fid, string representation, bool enableHighlightZoom)
		{
			return new ModifiedFcFidNodeInformation(fc, fid, representation, enableHighlightZoom);
		}

		/// <summary>
		/// Returns null when nothing differs, which the caller treats the same as an empty list.
		/// </summary>
		[CanBeNull]
		private static string ReadChanges([NotNull] Feature newFeature, [NotNull] Feature oldFeature)
		{
			List<string> strList = new List<string>();
			foreach (Attribute attribute in newFeature.Attributes)
			{
				// Key columns and JOB_VERSION are skipped, so they are never reported as changes.
				if (attribute.IsPrimaryKey || attribute.Name == "JOB_VERSION")
				{
					continue;
				}

				// Geometry attributes compare the features' Geometry properties: non-null uses
				// Equals, null counts as changed only when the old one is not null, and both null
				// counts as unchanged.
				if (attribute.Type == DataType.Geometry)
				{
					bool geometryChanged = false;
					if (newFeature.Geometry != null)
					{
						if (!newFeature.Geometry.Equals(oldFeature.Geometry))
						{
							geometryChanged = true;
						}
					}
					else if (oldFeature.Geometry != null)
					{
						geometryChanged = true;
					}

					if (geometryChanged)
					{
						strList.Add(Resources.JEToolTipFeatUpdGeomChanged);
					}
				}
				else if (oldFeature.Attributes.Contains(attribute.Name))
				{
					bool valueChanged = false;
					Attribute oldAttribute = oldFeature.Attributes[attribute.Name];
					// DBNull is handled the same way as null geometry; only a non-null new value
					// is compared with Equals.
					if (!attribute.IsDBNull)
					{
						if (!attribute.Value.Equals(oldAttribute.Value))
						{
							valueChanged = true;
						}
					}
					else if (!oldAttribute.IsDBNull)
					{
						valueChanged = true;
					}

					if (valueChanged)
					{
						// For example, NAME changing from "A" to "B" gives one line with NAME, A
						// and B; a DBNull side shows the undefined-value text instead.
						string str = string.Format(
							CultureInfo.CurrentCulture,
							Resources.JEToolTipFeatUpdAttrChanged,
							attribute.Name,
							(oldAttribute.IsDBNull ? Resources.JEToolTipFeatUpdValueUndefined : oldAttribute.Value.ToString()),
							(attribute.IsDBNull ? Resources.JEToolTipFeatUpdValueUndefined : attribute.Value.ToString()));
						strList.Add(str);
					}
				}
			}

			if (strList.Count > 0)
			{
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < strList.Count; i++)
				{
					var a = strList[i];
					stringBuilder.Append(a);
					// A newline goes between entries only, so three changes give two line breaks
					// and no trailing one.
					if (i < strList.Count - 1)
					{
						stringBuilder.Append(Environment.NewLine);
					}
				}

				return stringBuilder.ToString();
			}

			return null;
		}

        public void GetModifiedFcFidPairs(IList<FcFidPair> list)
        {
            GetFcFidPairs(list);
        }

        public void GetLockedFcFidPairs(IList<FcFidPair> list)
        {
        }

        /// <summary>
        /// The category has no tooltip of its own; tooltips come from its children.
        /// </summary>
        public string LoadTooltipText(TBConnection connection)
        {
            return null;
        }

    }
}
