using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using GetContextMenuArgs = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.GetContextMenuArgs;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// The context menus of the copy-design views (in no part; written from its callers, the
    /// docked views): for the references or definitions that a right-click selects, the
    /// copy-design actions that the model offers, each run on the model.
    /// </summary>
    internal partial class CopyDesignContextMenus
    {
        /// <summary>The ids of the standard items, by which a view removes the ones it doesn't offer.</summary>
        internal static class MenuItemIds
        {
            public const string Copy = "CopyDesign.Copy";
            public const string CopyTo = "CopyDesign.CopyTo";
            public const string CopyBranch = "CopyDesign.CopyBranch";
            public const string Reuse = "CopyDesign.Reuse";
            public const string ReuseBranch = "CopyDesign.ReuseBranch";
            public const string Exclude = "CopyDesign.Exclude";
            public const string Remove = "CopyDesign.Remove";
        }

        private readonly CopyDesignModel m_model;
        private readonly List<CopyDesignReference> m_references;
        private readonly List<CopyDesignEntityDefinition> m_definitions;

        private CopyDesignContextMenus(CopyDesignModel model, IEnumerable<CopyDesignReference> references, IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            m_model = model;
            m_references = references?.ToList();
            m_definitions = definitions.Where(d => d != null).Distinct().ToList();
        }

        /// <summary>
        /// Menus for selected reference rows: with the reference intent the actions apply to the
        /// references, else to their child definitions.
        /// </summary>
        public static CopyDesignContextMenus CreateForReferenceSelectionSets(CopyDesignSettings settings, Control owner, CopyDesignModel model,
            GetContextMenuArgs e, bool isReferenceOperationIntent, bool includeLibraries, IEnumerable<IEntity> content, CancellationTokenSource cts)
        {
            List<CopyDesignReference> references = selected(e).OfType<ReferenceEntity>().Select(r => r.Reference).ToList();
            return new CopyDesignContextMenus(model, isReferenceOperationIntent ? references : null, references.Select(r => r.Child));
        }

        /// <summary>Menus for selected definition rows.</summary>
        public static CopyDesignContextMenus CreateForDefinitionSelectionSets(CopyDesignSettings settings, Control owner, CopyDesignModel model,
            GetContextMenuArgs e, bool includeLibraries, IEnumerable<IEntity> content, CancellationTokenSource cts)
        {
            return new CopyDesignContextMenus(model, null, selected(e).OfType<DefinitionEntity>().Select(d => d.Definition))
            {
                m_owner = owner,
                m_content = content?.OfType<DefinitionEntity>().Select(d => d.Definition).ToList()
            };
        }

        private static IEnumerable<IEntity> selected(GetContextMenuArgs e)
        {
            if (e.SelectedEntities != null && e.SelectedEntities.Any())
            {
                return e.SelectedEntities;
            }
            return e.ClickedEntity == null ? Enumerable.Empty<IEntity>() : new[] { e.ClickedEntity };
        }

        /// <summary>
        /// Adds the standard actions to the menu: copy, copy branch, reuse, reuse branch, exclude
        /// (checked when every definition is excluded) and remove.
        /// </summary>
        public void AppendStandardMenuItems(GetContextMenuArgs e, ObservableProperty<IEnumerable<ReferenceEntity>> selectedReferences, bool isMainView)
        {
            e.AddMenu(CreateCopyMenuItem(), true);
            e.AddMenu(createItem(MenuItemIds.CopyBranch, Resource.CopyBranchMenuText, () => m_model.CopyBranchDefinitions(m_definitions)));
            e.AddMenu(CreateReuseMenuItem());
            e.AddMenu(createItem(MenuItemIds.ReuseBranch, Resource.ReuseBranchMenuText, () =>
            {
                if (m_references != null)
                {
                    m_model.RevertBranchReferences(m_references);
                }
                else
                {
                    m_model.RevertBranchDefinitions(m_definitions);
                }
            }));
            e.AddMenu(CreateExcludeMenuItem(), true);
            e.AddMenu(CreateRemoveMenuItem());
        }

        /// <summary>Copies the definitions where they are used.</summary>
        public MenuItem CreateCopyMenuItem()
        {
            return createItem(MenuItemIds.Copy, Resource.CopyMenuText, () => m_model.CopyDefinitions(m_definitions));
        }

        /// <summary>Reuses the originals: the references (reference intent) or the definitions go back to them.</summary>
        public MenuItem CreateReuseMenuItem()
        {
            return createItem(MenuItemIds.Reuse, Resource.ReuseMenuText, () =>
            {
                if (m_references != null)
                {
                    m_model.RevertReferences(m_references);
                }
                else
                {
                    m_model.RevertDefinitions(m_definitions);
                }
            });
        }

        /// <summary>Excludes the definitions from editing, or takes them back in when all are excluded.</summary>
        public MenuItem CreateExcludeMenuItem()
        {
            MenuItem exclude = createItem(MenuItemIds.Exclude, Resource.ExcludeMenuText, () => m_model.SetDoNotEditDefinitions(m_definitions, !allExcluded()));
            Action<MenuItem, MenuItem.MenuItemState> update = exclude.OnUpdate;
            exclude.OnUpdate = (item, state) =>
            {
                update(item, state);
                state.IsChecked = m_definitions.Count > 0 && allExcluded();
            };
            return exclude;
        }

        /// <summary>Removes the references (reference intent) or the definitions from their parents.</summary>
        public MenuItem CreateRemoveMenuItem()
        {
            return createItem(MenuItemIds.Remove, Resource.RemoveMenuText, () =>
            {
                if (m_references != null)
                {
                    m_model.RemoveReferences(m_references);
                }
                else
                {
                    m_model.RemoveDefinitions(m_definitions);
                }
            });
        }

        /// <summary>
        /// Copies the definitions into the folder (a drop on a folder of the folder view); with no
        /// folder they are copied where they are used.
        /// </summary>
        public MenuItem CreateCopyToMenuItem(string destinationFolderPath)
        {
            return createItem(MenuItemIds.CopyTo, Resource.CopyToMenuText, () => m_model.CopyDefinitionsTo(m_definitions, destinationFolderPath));
        }

        private bool allExcluded()
        {
            return m_definitions.All(d => d.IsDoNotEdit);
        }

        /// <summary>An item enabled while the selection holds definitions; an error of the model is shown.</summary>
        private MenuItem createItem(string id, string text, Action action)
        {
            var item = new MenuItem(text,
                (menuItem, state) =>
                {
                    state.IsVisible = true;
                    state.IsEnabled = m_definitions.Count > 0;
                },
                (menuItem, state) =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
                    }
                });
            item.ID = id;
            return item;
        }
    }
}
