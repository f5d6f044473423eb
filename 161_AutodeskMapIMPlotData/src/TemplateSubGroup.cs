/*
 * Represents a plot template sub-group that can be reordered among its siblings, deleted together
 * with its contents, and given a stored priority. Move either sends the group to the end after
 * compacting the parent's sub-group priorities, or takes a priority from the parent that places it
 * before a given sibling. Either way it goes through the Priority setter, which writes the
 * attribute, updates the feature and caches the value. Delete works depth-first, removing child
 * templates and nested sub-groups before this group's own feature.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Model;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class TemplateSubGroup : TemplateGroup, IPlotTemplateSubGroup
    {
        /// <summary>
        /// Cached priority; null until the first read or write, so the attribute is read at most
        /// once while writes keep it current.
        /// </summary>
        private long? priority;

        internal TemplateSubGroup(IPlotConnection plotConnection, Feature templateGroupFeature, IPlotTemplateGroup parentGroup) : base(plotConnection, templateGroupFeature, parentGroup) { }

        public void Move(IPlotTemplateSubGroup moveBefore)
        {
            // check prerequisites
            TemplateGroup parent = this.Parent as TemplateGroup;
            // This is also null when a parent is set but is not a TemplateGroup, because the as
            // cast fails.
            if (parent == null)
            {
                throw new InvalidOperationException("This IPlotTemplateSubGroup instance does not have a parent set - cannot move it within its parent group");
            }

            if (moveBefore == null)
            {
                // move to very last position
                long nextPrio = parent.GetNextPriority(parent.CompactPriorities(PlotLibraryGroup.LibraryHandlingType.HandleTemplateSubGroups, false));
                this.Priority = nextPrio;
            }
            else
            {
                if (moveBefore.Parent == null)
                {
                    throw new ArgumentException("Parameter does not have a parent set - cannot take it as a reference", "moveBefore");
                }

                // The reference must share this group's parent, so a group cannot be moved into
                // another group this way.
                if (!moveBefore.Parent.Equals(parent))
                {
                    throw new ArgumentException("Parameter is not a sibling of this template group", "moveBefore");
                }

                // The parent computes a priority that sorts this group just before moveBefore.
                this.Priority = parent.GetTemplateSubGroupInsertionPriority(moveBefore);
            }
        }

        public void Delete()
        {
            ICollection<IPlotLibraryItem> children = this.Children;
            // Other kinds of children are skipped; only templates and sub-groups are deleted here.
            foreach (IPlotLibraryItem child in children)
            {
                if (child is IPlotTemplate)
                {
                    IPlotTemplate template = child as IPlotTemplate;
                    template.Delete();
                }
                else if (child is IPlotTemplateSubGroup)
                {
                    IPlotTemplateSubGroup subGroup = child as IPlotTemplateSubGroup;
                    subGroup.Delete();
                }
            }

            try
            {
                // If the feature no longer exists, the catch below treats the delete as already
                // done.
                this.Refresh();
                // A false result becomes UpdateFailedException, which is not caught here and
                // reaches the caller.
                if (!Feature.FeatureClass.DeleteFeature(Feature.FID))
                {
                    throw new UpdateFailedException();
                }
            }
            catch (LibraryItemDoesNotExistException)
            {
                // this is fine
            }
        }

        public override long Priority
        {
            get
            {
                if (Parent == null)
                {
                    throw new InvalidOperationException();
                }

                if (!priority.HasValue)
                {
                    // lazy loading
                    Autodesk.Map.IM.Data.Attribute attr = ReadAttribute(StringTable.PRIORITY);
                    // A missing priority attribute reads as 0, which is also the lowest valid
                    // value.
                    if (null == attr)
                    {
                        // default value
                        priority = 0;
                    }
                    else
                    {
                        priority = attr.ValueLong;
                    }
                }

                return priority.Value;
            }
            set
            {
                // The range check runs before the parent check, so for example -1 throws
                // ArgumentOutOfRangeException even when no parent is set.
                if (value < 0 || value > DMConst.MaxItemPriority)
                {
                    throw new ArgumentOutOfRangeException("value", "Parameter must not be less than 0 and not greater than DMConst.MaxItemPriority");
                }

                if (Parent == null)
                {
                    throw new InvalidOperationException();
                }

                WriteAttribute(StringTable.PRIORITY, value);
                ConditionalUpdate();
                // The cache changes only after the write and update succeed, so a throwing update
                // leaves the old cached value.
                priority = value;
            }
        }
    }
}
