/*
 * Represents one record of a section as a set of zones plus a tree of groups, and totals their
 * heights. The constructor requires the parent Records to have a ParentSection with a ParentGroup.
 * It builds a new Group from that parent group's definition, then adds one child Group per nested
 * group definition under it.
 */
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Forms.Report.Definition;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    internal class Record
    {
        private Records mParentRecords;
        private Zones mZones;
        private Groups mGroups;
        private Group mGroup;

        public Record(Records parentRecords)
        {
            // Zones receives this record before the other fields are assigned.
            mZones = new Zones(this);
            mParentRecords = parentRecords;
            mGroup = new Group(parentRecords.ParentSection.ParentGroup, parentRecords.ParentSection.ParentGroup.Definition);

            mGroups = new Groups(mGroup);
            foreach (Definition.Group groupDefinition in parentRecords.ParentSection.ParentGroup.Definition.Groups)
            {
                var group = new Group(mGroup, groupDefinition);
                Groups.Add(group);
            }
        }

        public Groups Groups
        {
            get
            {
                Groups result;
                result = mGroups;
                return result;
            }
        }

        public Records ParentRecords
        {
            get
            {
                Records result;
                result = mParentRecords;
                return result;
            }
        }

        public Zones Zones
        {
            get
            {
                Zones result;
                result = mZones;
                return result;
            }
        }

        /// <summary>
        /// Adds every zone height, then every child group height; checked addition throws
        /// OverflowException instead of wrapping, and a record with neither gives 0.
        /// </summary>
        public int AreaHeight
        {
            get
            {
                int height;
                height = 0;
                foreach (Zone zone in Zones)
                {
                    height = checked(height + zone.AreaHeight);
                }
                foreach (Group group in Groups)
                {
                    height = checked(height + group.AreaHeight);
                }
                return height;
            }
        }

    }
}
