/*
 * Merges codes of the WW_MARKER_TYPE_TBD domain. It first recodes the feature values in each
 * related child class: 3 becomes 2, while 4 and 5 become 3. It then removes domain entries 3 and 5
 * and moves entry 4 to key 3. UpdateCondition lets this run only while the domain still has an
 * entry 5.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	[StructureUpdateDocument(StructureUpdateDocumentType.None)]
	public class Version10012 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(1, 0, 12);
			}
		}

		public override string Commentary
		{
			get
			{
				return Resources.Version10012Description;
			}
		}

		public override bool UpdateCondition
		{
			get
			{
				Domain domain;
				domain = TBConnection.Domains["WW_MARKER_TYPE_TBD"];
				// Entry 5 is removed by UpdateStructure and never re-added, so after one run this
				// returns false and the merge is not applied twice.
				return (domain != null && domain.Entries.Contains(5));
			}
		}

		public override void UpdateStructure()
		{
			System.Collections.Generic.List<Relation> relations;
			Domain domain;
			DomainEntry domainEntry;
			domain = TBConnection.Domains["WW_MARKER_TYPE_TBD"];
			relations = TBConnection.Relations[domain.Name, true, false];
			foreach (Relation relation in relations)
			{
				if (relation.ChildFeatureClass != null)
				{
					FeatureList flist;

					// Only children holding code 3, 4 or 5 are loaded, and the filter is built
					// from the child column name of each relation.
					flist = relation.ChildFeatureClass.GetFeatures(false, relation.ChildColumnName + " IN (3, 4, 5)");
					for (int n = 0, count = flist.Count; n < count; n++)
					{
						Feature child;
						long v;

						child = flist[n];
						v = (long)(child.Attributes[relation.ChildColumnName].ValueLong);
						// Because the filter admits only 3, 4 and 5, the else branch covers 4 and
						// 5. For example, a child with 3 gets 2, and children with 4 or with 5
						// both get 3.
						if (3L == v)
						{
							// Ease area handle as point
							v = 2;
						}
						else
						{
							// Open area has new id
							v = 3;
						}
						child.Attributes[relation.ChildColumnName].Value = v;
						relation.ChildFeatureClass.UpdateFeature(ref child);
					}
				}
			}
			// Features are recoded before the domain changes. Entry 3 is removed before entry 4's
			// texts are re-added under key 3, so key 3 is free when AddDomainEntry runs.
			domainEntry = domain.Entries[3];
			if (domainEntry != null)
			{
				domain.Entries.Remove(domainEntry);
			}
			domainEntry = domain.Entries[5];
			if (domainEntry != null)
			{
				domain.Entries.Remove(domainEntry);
			}
			domainEntry = domain.Entries[4];
			if (domainEntry != null)
			{
				// Copies value, short value, commentary and active flag of entry 4 to key 3, then
				// drops entry 4.
				AddDomainEntry(domain.Name, 3, domainEntry.Value, domainEntry.ShortValue, domainEntry.Commentary, domainEntry.Active);
				domain.Entries.Remove(domainEntry);
			}
		}
	}
}
