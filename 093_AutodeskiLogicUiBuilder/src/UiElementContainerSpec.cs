/*
 * Gives group-like element specs an ordered list of child specs and walks that tree for the whole
 * form. The walks push parameter updates, rename parameters, rules and form buttons, collect
 * names, find picture sources, remove elements and report which kinds of controls the tree holds.
 * Every walk recurses depth-first into child containers in list order. ContentsFont and
 * ContentsTextLocation are what the children receive through FontForChildren and
 * TextLocationForChildren. ApplyAppearance sets the group's own font and falls back to the parent
 * control's group font when none is chosen.
 */
using System.Collections.Generic;

using DevExpress.XtraLayout;
using System.Windows.Forms;
using System;

namespace Autodesk.iLogic.UiBuilder
{
    public abstract class UiElementContainerSpec: UiElementSpec
    {
        public FontDescription ContentsFont { get; set; }
        public DevExpress.Utils.Locations ContentsTextLocation { get; set; } // default is Left

        /// <summary>
        /// Items hands out this list itself, so callers that add or remove through Items change the
        /// container directly.
        /// </summary>
        private List<UiElementSpec> m_specItems = new List<UiElementSpec>();

        protected UiElementContainerSpec()
        {
            ContentsFont = new FontDescription();
            ContentsTextLocation = DevExpress.Utils.Locations.Left;
        }

        public List<UiElementSpec> Items
        {
            get { return m_specItems; }
        }

        public void Add( UiElementSpec item )
        {
            m_specItems.Add(item);
        }

        public void ClearItems()
        {
            m_specItems.Clear();
        }

        public int ItemCount
        {
            get { return m_specItems.Count; }
        }

        public virtual void UpdateValues( FormSpecificationWithConnector connector, string parameterName )
        {
            foreach (UiElementSpec spec in m_specItems)
            {
                // Every child gets its disabled check, containers included, before the value
                // update below.
                spec.CheckIfShouldBeDisabled(parameterName, connector);

                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    containerSpec.UpdateValues(connector, parameterName);
                }
                else
                {
                    UpdatableElement updatableElement = spec as UpdatableElement;
                    // Containers recurse instead of being updated themselves; a leaf updates only
                    // if it reports a dependency, and an empty parameterName makes a LabelSpec
                    // update regardless.
                    if (updatableElement != null && updatableElement.DependsOnParameter(parameterName))
                    {
                        updatableElement.UpdateValue(connector);
                    }
                }
            }
        }

        public override bool RenameParameter( string oldName, string newName )
        {
            bool changed = base.RenameParameter(oldName, newName);
            foreach (UiElementSpec spec in m_specItems)
            {
                // The non-short-circuit |= keeps visiting every child after the first change, so
                // all matches are renamed.
                changed |= spec.RenameParameter(oldName, newName);
            }
            return changed;
        }

        public override bool RenameRule( string oldName, string newName )
        {
            // Unlike RenameParameter, this starts from false and skips the base, so only
            // descendants count.
            bool changed = false;
            foreach (UiElementSpec spec in m_specItems)
            {
                changed |= spec.RenameRule(oldName, newName);
            }
            return changed;
        }

        public virtual void ApplyAppearance(LayoutControlGroup group )
        {
            // With no font of its own, the group takes the font of its parent's group appearance;
            // a group with no parent and no font is left untouched.
            if (Font.IsDefault)
            {
                if (group.Parent != null)
                {
                    // adds to the default font for our UI client DevExpress control
                    LayoutControlAppearance.SetFont(group, group.Parent.AppearanceGroup.Font);
                }
            }
            else if (Font != null && Font.Font != null)
            {
                LayoutControlAppearance.SetFont(group, Font.Font);
            }
        }

        public PictureSourceSpec FindPictureSourceSpec( string name )
        {
            foreach (UiElementSpec spec in m_specItems)
            {
                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    PictureSourceSpec foundSpec = containerSpec.FindPictureSourceSpec(name);
                    if (foundSpec != null)
                        return foundSpec;
                }
                else
                {
                    PictureSourceSpec pictureSourceSpec = spec as PictureSourceSpec;
                    // Only non-container specs are matched, case-insensitively in the current
                    // culture, and the first match in depth-first order wins; for example, a
                    // search for "logo" finds a picture source named "Logo".
                    if (pictureSourceSpec != null && string.Equals(pictureSourceSpec.Name, name, StringComparison.CurrentCultureIgnoreCase))
                        return pictureSourceSpec;
                }
            }
            return null;
        }

        internal void InitializeRegistryNames(ItemNameRegistry nameRegistry)
        {
            // Registers this container's name and then the name of every descendant, nested
            // containers included.
            nameRegistry.AddName(Name);
            foreach (UiElementSpec spec in m_specItems)
            {
                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    containerSpec.InitializeRegistryNames(nameRegistry);
                }
                else
                {
                    nameRegistry.AddName(spec.Name);
                }
            }
        }

        public void RenameFormButtons(NameChange nameChange)
        {
            foreach (UiElementSpec spec in m_specItems)
            {
                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    containerSpec.RenameFormButtons(nameChange);
                }
                else
                {
                    FormButtonControlSpec formButtonSpec = spec as FormButtonControlSpec;
                    // Every button with the old name is renamed, at any depth; containers are not
                    // renamed even if they share the name.
                    if (formButtonSpec != null && formButtonSpec.Name == nameChange.OldName)
                    {
                        formButtonSpec.Name = nameChange.NewName;
                    }
                }
            }
        }

        public void GetFormButtonNames( FormButtonControlSpec exclude, ICollection<string> names)
        {
            foreach (UiElementSpec spec in m_specItems)
            {
                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    containerSpec.GetFormButtonNames(exclude, names);
                }
                else
                {
                    FormButtonControlSpec formButtonSpec = spec as FormButtonControlSpec;
                    // exclude is compared by reference, so a button being edited can leave its own
                    // name out; names are appended, and the collection is not cleared first.
                    if (formButtonSpec != null && formButtonSpec != exclude)
                    {
                        names.Add(formButtonSpec.Name);
                    }
                }
            }
        }

        public bool HasPropertyControls
        {
            get
            {
                foreach (UiElementSpec spec in m_specItems)
                {
                    UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                    if (containerSpec != null)
                    {
                        // A container without such controls does not end the search; the loop goes
                        // on to later siblings.
                        if (!containerSpec.HasPropertyControls)
                            continue;

                        return true;
                    }
                    else
                    {
                        iPropertyControlSpec iParameterSpec = spec as iPropertyControlSpec;
                        if (iParameterSpec != null)
                            return true;
                    }
                }
                return false;
            }
        }

        protected internal bool HasRuleButtonWithApply
        { 
            get
            {
                foreach (UiElementSpec spec in m_specItems)
                {
                    UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                    if (containerSpec != null)
                    {
                        if (!containerSpec.HasRuleButtonWithApply)
                            continue;

                        return true;
                    }
                    else
                    {
                        iLogicRuleControlSpec iRuleSpec = spec as iLogicRuleControlSpec;
                        // Only rule buttons flagged as apply buttons count; FormSpecification
                        // reads this to decide whether the form changes the model immediately.
                        if (iRuleSpec != null && iRuleSpec.IsApplyButton)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The largest number of items any row in the subtree holds; 0 when there is no row.
        /// </summary>
        public int GetMaximumElementCountInAnyRow()
        {
            // A row counts all its direct items, containers among them; for example, a row of two
            // items whose column holds a row of four gives max(2, 4) = 4.
            int max = this is ControlRowSpec ? ItemCount : 0;
            foreach (UiElementSpec spec in m_specItems)
            {
                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                    max = Math.Max(max, containerSpec.GetMaximumElementCountInAnyRow());
            }
            return max;
        }

        public bool Remove( UiElementSpec specToRemove )
        {
            foreach (UiElementSpec spec in m_specItems)
            {
                // Returns right after removing, so the list is not enumerated after it changes;
                // only the first reference found depth-first is removed.
                if (spec == specToRemove)
                    return m_specItems.Remove(specToRemove);

                UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                if (containerSpec != null)
                {
                    if (containerSpec.Remove(specToRemove))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by bottom container on form close or Eject, so that all visible are 'normal' and none are hidden.
        /// </summary>
        public void UnhideAll(LayoutControl layout)
        {
            try
            {
                // Column heading buttons that are hidden get removed from the collection, so copy the collection
                List<BaseLayoutItem> itemsToRestore = new List<BaseLayoutItem>();
                foreach (BaseLayoutItem layoutItem in layout.HiddenItems)
                {
                    // Only hidden items tagged as predefined-button items are restored here.
                    if (layoutItem.Tag != null && FormPredefinedButtons.IsButtonTag(layoutItem.Tag.ToString()))
                    {
                        itemsToRestore.Add(layoutItem);
                    }
                }
                foreach (BaseLayoutItem layoutItem in itemsToRestore)
                {
                    try
                    {
                        // Each restore failure is swallowed on its own so the other items still
                        // get restored.
                        layoutItem.RestoreFromCustomization();
                    }
                    catch (Exception)
                    {
                        // do nothing: just don't crash the method
                    }
                }

                foreach (UiElementSpec spec in m_specItems)
                {
                    // Restores this child's own item if the user hid it, then recurses so that
                    // nested elements are unhidden too.
                    if (spec.BaseLayoutItem != null && spec.BaseLayoutItem.IsHidden)
                    {
                        LayoutGroup itemAsGroup = BaseLayoutItem as LayoutGroup;
                        if (itemAsGroup != null)
                        {
                            spec.BaseLayoutItem.RestoreFromCustomization(itemAsGroup);
                        }
                        else
                        {
                            spec.BaseLayoutItem.RestoreFromCustomization();
                        }
                    }
                    UiElementContainerSpec containerSpec = spec as UiElementContainerSpec;
                    if (containerSpec != null)
                    {
                        containerSpec.UnhideAll(layout);
                    }
                }

            }
            catch (Exception)
            {
                // just in case
            }
        }

        public override void SetFont( System.Drawing.Font font )
        {
            base.SetFont(font);
        }

        internal override System.Drawing.Font FontForChildren
        {
            // Children read the contents font, not the container's own Font, which ApplyAppearance
            // uses for the group itself.
            get { return ContentsFont.Font; }
        }

        internal override DevExpress.Utils.Locations TextLocationForChildren
        {
            get { return ContentsTextLocation; }
        }
    }
}
