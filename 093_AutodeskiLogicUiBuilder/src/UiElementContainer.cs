/*
 * Holds a container element's children as UiElement wrappers alongside its UiElementContainerSpec,
 * keeping both lists in step on add, remove and clear. The constructor builds a wrapper for every
 * child spec through UiElementFactory, so nested containers build their own subtrees. Several
 * operations walk the tree recursively: passing parameter changes to enabling checks and value
 * updates, registering names, renaming form buttons and unhiding layout items. Children inherit
 * the container's contents font and text location through the FontForChildren and
 * TextLocationForChildren overrides.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;
using DevExpress.Utils;
using DevExpress.XtraEditors;


namespace Autodesk.iLogic.UiBuilder
{
    public abstract class UiElementContainer : UiElement
    {
        /// <summary>
        /// Created on the first read of ContentsFont and reused after that, so all callers share
        /// one wrapper over the spec's contents font.
        /// </summary>
        FontDescriptionWrapper contentsFont = null;

        List<UiElement> m_elements = new List<UiElement>();
        UiElementContainerSpec uiElementContainerSpec;

        public FontDescriptionWrapper ContentsFont
        {
            get
            {
                if (this.contentsFont == null)
                {
                    this.contentsFont = new FontDescriptionWrapper(this.uiElementContainerSpec.ContentsFont);
                }

                return this.contentsFont;
            }
        }
        public Locations ContentsTextLocation
        {
            get => this.uiElementContainerSpec.ContentsTextLocation;
            set => this.uiElementContainerSpec.ContentsTextLocation = value;
        }


        // Converts the UiElementSpec version of the containerSpec into a UiElement version of the m_elements
        public UiElementContainer(UiElementContainerSpec uiElementContainerSpec) : base(uiElementContainerSpec)
        {
            this.uiElementContainerSpec = uiElementContainerSpec;
            // AddSpecItems uses AddElementOnly because these specs are already in the container
            // spec; calling Add would add them a second time.
            AddSpecItems(this, uiElementContainerSpec);
        }

        private static void AddSpecItems(UiElementContainer containerWrapper, UiElementContainerSpec containerSpec)
        {
            foreach (var childSpec in containerSpec.Items)
            {
                containerWrapper.AddElementOnly(UiElementFactory.CreateElement(childSpec));
            }
        }

        public IList<UiElement> Items
        {
            get { return this.m_elements; }
        }

        internal void AddElementOnly(UiElement item)
        {
            // Only the wrapper list is updated here; use Add to keep the spec in step.
            this.m_elements.Add(item);
        }

        public void Add(UiElement item)
        {
            AddElementOnly(item);
            this.uiElementContainerSpec.Add(item.UiElementSpec);
        }


        public bool Remove(UiElement specToRemove)
        {
            // This container's spec is removed before the search starts. As the search recurses,
            // each nested container does the same for its own spec.
            this.uiElementContainerSpec.Remove(specToRemove.UiElementSpec);
            foreach (var item in this.m_elements)
            {
                if (item == specToRemove)
                {
                    // The first match ends the search, and the result reports whether List.Remove
                    // found the item.
                    return this.m_elements.Remove(specToRemove);
                }

                var container = item as UiElementContainer;
                if (container != null)
                {
                    if (container.Remove(specToRemove))
                    {
                        return true;
                    }
                }
            }
            // False means no wrapper in this subtree matched.
            return false;
        }


        public void ClearItems()
        {
            this.m_elements.Clear();
            this.uiElementContainerSpec.ClearItems();
        }

        public int ItemCount
        {
            get
            {
                return this.m_elements.Count;
            }
        }

        public virtual void UpdateValues(FormSpecificationWithConnector connector, string parameterName)
        {
            foreach (var child in this.m_elements)
            {
                // Every child, containers included, gets the enabling check before any recursion
                // into it.
                child.CheckIfShouldBeDisabled(parameterName, connector);

                var container = child as UiElementContainer;
                if (container != null)
                {
                    container.UpdateValues(connector, parameterName);
                }
                else
                {
                    var updatable = child as UpdatableElement;
                    if (updatable != null)
                    {
                        // Leaf children refresh their value only when they depend on the changed
                        // parameter.
                        if (updatable.DependsOnParameter(parameterName))
                        {
                            updatable.UpdateValue(connector);
                        }
                    }
                }
            }
        }

        public virtual void ApplyAppearance(LayoutControlGroup group)
        {
            // A default font takes the parent group's font. An explicit font is applied only when
            // it resolves to a Font.
            if (this.Font.IsDefault)
            {
                if (group.Parent != null)
                {
                    LayoutControlAppearance.SetFont(group, (group.Parent as LayoutControlGroup).AppearanceGroup.Font);
                }
            }
            else if (this.Font.Font is not null)
            {
                LayoutControlAppearance.SetFont(group, this.Font.Font);
            }
        }

        public PictureSource FindPictureSourceSpec(string name)
        {
            // A new PictureSource wraps the found spec on each call; null means no spec matched
            // the name.
            var pictureSourceSpec = uiElementContainerSpec.FindPictureSourceSpec(name);
            if (pictureSourceSpec is not null)
            {
                return new PictureSource(pictureSourceSpec);
            }
            return null;
        }

        internal void InitializeRegistryNames(ItemNameRegistry nameRegistry)
        {
            // The container registers its own name first, then its leaf children's names. Nested
            // containers register theirs through the recursive call.
            nameRegistry.AddName(this.Name);
            foreach (var child in this.m_elements)
            {
                var childContainer = child as UiElementContainer;
                if (childContainer != null)
                {
                    childContainer.InitializeRegistryNames(nameRegistry);
                    continue;
                }

                nameRegistry.AddName(child.Name);
            }
        }

        public void RenameFormButtons(NameChange nameChange)
        {
            foreach (var child in this.m_elements)
            {
                var childContainer = child as UiElementContainer;
                if (childContainer != null)
                {
                    childContainer.RenameFormButtons(nameChange);
                    continue;
                }
                var button = child as FormButtonControl;
                if (button != null)
                {
                    // The name match is exact and case-sensitive, and every matching button in the
                    // subtree is renamed.
                    if (button.Name == nameChange.OldName)
                    {
                        button.Name = nameChange.NewName;
                    }
                }
            }
        }

        public void GetFormButtonNames(FormButtonControl exclude, ICollection<string> names)
        {
            // A null exclude is passed on to the spec as null.
            this.uiElementContainerSpec.GetFormButtonNames(exclude?.FormButtonControlSpec, names);
        }

        public bool HasPropertyControls
        {
            get
            {
                return uiElementContainerSpec.HasPropertyControls;
            }
        }

        protected bool HasRuleButtonWithApply
        {
            get
            {
                return uiElementContainerSpec.HasRuleButtonWithApply;
            }
        }

        public void UnhideAll(DevExpress.XtraLayout.LayoutControl layout)
        {
            try
            {
                // Hidden items are collected first and restored in a second loop, so HiddenItems
                // is not changed while it is being enumerated.
                List<BaseLayoutItem> on = new List<BaseLayoutItem>();
                foreach (BaseLayoutItem item in layout.HiddenItems)
                {
                    // This pass restores only items tagged as predefined form buttons.
                    if (item.Tag != null && FormPredefinedButtons.IsButtonTag(item.Tag.ToString()))
                    {
                        on.Add(item);
                    }
                }
                foreach (BaseLayoutItem item in on)
                {
                    try
                    {
                        item.RestoreFromCustomization();
                    }
                    catch (Exception) { /* Don't fail for missing or changed tags */ }
                }

                //We need to also unhide items that were never hidden but whose parents were hidden
                foreach (UiElement itemDefinition in Items)
                {
                    // Only this container's direct children are checked here. Deeper elements are
                    // reached through the recursive call below, which passes the same layout.
                    if (itemDefinition.BaseLayoutItem != null && itemDefinition.BaseLayoutItem.IsHidden)
                    {
                        // RestoreFromCustomization throws an exception if the item
                        // it's called on is nested, so pass the parent group when there is one.
                        LayoutGroup parent = this.BaseLayoutItem as LayoutGroup;
                        if (parent != null)
                        {
                            itemDefinition.BaseLayoutItem.RestoreFromCustomization(parent);
                        }
                        else
                        {
                            itemDefinition.BaseLayoutItem.RestoreFromCustomization();
                        }
                    }
                    var childContainer = itemDefinition as UiElementContainer;
                    if (childContainer != null)
                    {
                        childContainer.UnhideAll(layout);
                    }
                }
            }
            // An exception that propagates out of this method can be difficult to trace back as it occurs
            // in a function that is a significant distance from Initialize.
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Children take their font from the contents font, not the container's own font.
        /// GetFontForChildren falls back to the default font when it is not set.
        /// </summary>
        internal override System.Drawing.Font FontForChildren
        {
            get
            {
                return this.ContentsFont.Font;
            }
        }

        internal override Locations TextLocationForChildren
        {
            get
            {
                return this.ContentsTextLocation;
            }
        }

        internal System.Drawing.Font GetFontForChildren()
        {
            return this.FontForChildren ?? FontDescriptionWrapper.DefaultFont;
        }
    }
}
