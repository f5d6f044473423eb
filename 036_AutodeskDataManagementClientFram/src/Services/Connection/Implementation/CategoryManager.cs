using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AWS = Autodesk.Connectivity.WebServices;
using VDF = Autodesk.DataManagement.Client.Framework;
using Restriction = Autodesk.DataManagement.Client.Framework.Currency.Restriction;
using System.Drawing.Drawing2D;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{

    /// <summary>
    /// CategoryManager is used to manage entity categories.
    /// </summary>
    internal class CategoryManager : ICategoryManager
    {
        private VDF.Vault.Currency.Connections.Connection m_conn;

        private CategoryManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CategoryManager class.
        /// </summary>
        /// <param name="conn">A Vault connection object.</param>
        public CategoryManager(VDF.Vault.Currency.Connections.Connection conn)
        {
            m_conn = conn;
        }

        /// <summary>
        /// Returns all categories of the vault.
        /// </summary>
        /// <returns>An enumeration of categories</returns>
        public IEnumerable<EntityCategory> GetAvailableCategories()
        {
            return GetAvailableCategories(string.Empty, false);
        }

        /// <summary>
        /// Filter categories by entity class.
        /// </summary>
        /// <param name="eclassId">The entity class identifier.</param>
        /// <returns>An enumeration of filtered entiy categories.</returns>
        public IEnumerable<EntityCategory> GetAvailableCategories(string eclassId)
        {
            return GetAvailableCategories(eclassId, false);
        }

        /// <summary>
        /// Filters the categories by entity class and enabled state.
        /// </summary>
        /// <param name="eclassId">The entity class identifier.</param>
        /// <param name="enabledOnly">if set to <c>true</c> only return entity categories that are enabled.</param>
        /// <returns>
        /// An enumeration of filtered entiy categories.
        /// </returns>
        public IEnumerable<EntityCategory> GetAvailableCategories(string eclassId, bool enabledOnly)
        {
            List<EntityCategory> categories = new List<EntityCategory>();
            foreach (EntityCategory cat in getCategoryCache(false).Values)
            {
                if (string.IsNullOrEmpty(eclassId) ||
                    cat.AssociatedEntityClass.Id.Equals(eclassId))
                {
                    if (!enabledOnly || cat.IsEnabled)
                    {
                        // Callers get a copy, so changing the returned object never alters the
                        // cached entry shared by everyone on this server.
                        categories.Add(new EntityCategory(cat));
                    }
                }
            }
            return categories;
        }

        /// <summary>
        /// Find Entity Category by category id.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns>The corresponding entity category if found, otherwiase returns null.</returns>
        public EntityCategory FindCategory(long categoryId)
        {
            // The empty category is matched before the zero check, so whatever ID it carries is
            // always answered without touching the cache.
            if (categoryId == EntityCategory.EmptyCategory.ID)
                return EntityCategory.EmptyCategory;

            // Zero is treated as no category and returns null without loading or reloading the
            // cache.
            if (categoryId == 0) return null;

            // Lookup the category in the cache
            var categoryCache = getCategoryCache(false);
            var value = default(EntityCategory);

            // A cache miss here can mean the category was created elsewhere after the cache was
            // filled, so one forced reload is tried before giving up.
            categoryCache.TryGetValue(categoryId, out value);

            // if it's not found in the cache, reload the cache and retry.
            if (value == null)
                getCategoryCache(true).TryGetValue(categoryId, out value);

            // If it's still unknown, bail and return null otherwise return the entity category
            return value != null ? new EntityCategory(value) : null;
        }

        /// <summary>
        /// Finds the entity category by its system name or display name.
        /// </summary>
        /// <param name="entityClassId">The entity class identifier.</param>
        /// <param name="categoryName">Name of the category's system name.</param>
        /// <param name="useDisplayName">True to match the category display name.</param>
        /// <returns>Returns null if not found.</returns>
        public EntityCategory FindCategory(string entityClassId, string categoryName, bool useDisplayName)
        {
            // Only the exact empty string maps to the empty category; a null name falls through
            // and is looked up like any other.
            if (categoryName == string.Empty)
                return EntityCategory.EmptyCategory;

            // Find the matching category - use system name.
            var categoryCache = getCategoryCache(false);
            var category = default(EntityCategory);

            foreach (var cat in categoryCache.Values)
            {
                if (entityClassId == null || cat.AssociatedEntityClass.Id.Equals(entityClassId))
                {
                    // The first pass matches either the system name or the display name and
                    // ignores useDisplayName, so the two passes can pick different categories.
                    if (cat.SystemName == categoryName || cat.Name == categoryName)
                    {
                        category = cat;
                        break;
                    }
                }
            }

            // Didn't find it, so try reloading the cache.
            if (category == null)
            {
                // The reload pass keeps the entity class filter and matches only the name chosen
                // by useDisplayName.
                foreach (EntityCategory cat in getCategoryCache(true).Values)
                {
                    if (entityClassId != null && !cat.AssociatedEntityClass.Id.Equals(entityClassId))
                        continue;
                    if (useDisplayName && cat.Name == categoryName)
                    {
                        category = cat;
                        break;
                    }
                    else if (!useDisplayName && cat.SystemName == categoryName)
                    {
                        category = cat;
                        break;
                    }
                }

            }

            return category != null ? new EntityCategory(category) : null;
        }

        /// <summary>
        /// Finds the entity category by its display name.
        /// </summary>
        /// <param name="entityClassId">The entity class identifier.</param>
        /// <param name="categoryName">Name of the category display.</param>
        /// <returns>Returns null if not found.</returns>
        public EntityCategory FindCategoryByDisplayName(string entityClassId, string categoryName)
        {
            if (categoryName == string.Empty)
                return EntityCategory.EmptyCategory;

            // Find the matching category - use display name.
            var categoryCache = getCategoryCache(false);
            var category = GetCategory(entityClassId, categoryName, categoryCache.Values);

            if(category == null)
            {
                categoryCache = getCategoryCache(true);
                category = GetCategory(entityClassId, categoryName, categoryCache.Values);
            }
            if (category != null)
            {
                category = new EntityCategory(category);
            }
            return category;
        }

        /// <summary>
        /// Returns the cached instance itself, not a copy; callers must copy it before handing it
        /// out. A null entityClassId matches every class.
        /// </summary>
        private EntityCategory GetCategory(string entityClassId, string name, ICollection<EntityCategory> entityCategories)
        {
            foreach (var cat in entityCategories)
            {
                if (entityClassId == null || cat.AssociatedEntityClass.Id.Equals(entityClassId))
                {
                    if (cat.Name == name)
                    {
                        return cat;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the glyph (icon) that represents the entity category.
        /// </summary>
        /// <param name="category">The entity category.</param>
        /// <returns>The glyph image.</returns>
        public ImageInfo GetCategoryGlyph(EntityCategory category)
        {
            // Locking on the static key string serialises glyph creation across all managers, so
            // two threads never build or insert the same colour at once.
            lock (m_glyphImageCacheKey)
            {
                var vaultCacheService = Runtime.Instance.Services.Get<IVaultCacheService>();
                if (!vaultCacheService.Contains(m_conn, m_glyphImageCacheKey, ECacheScope.PerVault))
                {
                    vaultCacheService.Insert(m_conn, m_glyphImageCacheKey, ECacheScope.PerVault,
                        new Dictionary<Color, ImageInfo>());
                }
                var cache = vaultCacheService.Get(m_conn, m_glyphImageCacheKey, ECacheScope.PerVault)
                    as Dictionary<Color, ImageInfo>;

                // Glyphs are cached by colour only, so categories sharing a colour share one
                // bitmap; the clone gets its own tag and description to carry the name.
                if (cache != null && cache.ContainsKey(category.Color))
                {
                    var retValue = (ImageInfo)cache[category.Color].Clone();
                    retValue.Tag = string.Format("{0}:{1}", category.Color.ToArgb(), category.Name);
                    retValue.Description = category.Name;
                    return retValue;
                }

                // The icon is 16 by 16 pixels; the rounded square runs from 1 to 14 with radius 3,
                // leaving a transparent border.
                var image = new Bitmap(16, 16);
                var g = Graphics.FromImage(image);
                g.Clear(Color.Transparent);

                var color = category.Color;
                GraphicsPath path = createGraphicPath(1, 1, 13, 13, 3);
                var solidBrush = new SolidBrush(color);
                g.FillPath(solidBrush, path);
                // The outline is a tone of the fill colour, darkened then lightened, so each icon
                // keeps its hue but has a visible edge.
                var p = new Pen(ControlPaint.Light(ControlPaint.Dark(color)));
                g.DrawPath(p, path);

                ImageInfo info = new ImageInfo(string.Format("{0}:{1}", category.Color.ToArgb(), category.Name), image, category.Name);
                // The first caller for a colour gets the cached instance itself; later callers get
                // clones.
                if (cache != null)
                {
                    cache[category.Color] = info;
                }
                return info;
            }
        }

        /// <summary>
        /// Adds a new category.
        /// </summary>
        /// <param name="eclass">The entity class to associate the category with.</param>
        /// <param name="name">The category name.</param>
        /// <param name="color">The category color.</param>
        /// <param name="description">The category description.</param>
        /// <param name="isDefault">True if the category is the default for the entity class.</param>
        /// <param name="isEnabled">True to make the category available.</param>
        /// <returns>The newly created entity category.</returns>
        public EntityCategory AddCategory(EntityClass eclass, string name, Color color, string description, bool isDefault, bool isEnabled)
        {
            // Define the category availability.
            AWS.BehaviorAssignmentType type = isDefault ? AWS.BehaviorAssignmentType.Default : AWS.BehaviorAssignmentType.Assignable;
            // Disabled wins over default: a category that is both default and disabled is sent as
            // unavailable.
            if (isEnabled == false)
                type = AWS.BehaviorAssignmentType.Disabled;

            // A fresh GUID is used as the system name, so two categories with the same display
            // name never clash on it.
            var id = System.Guid.NewGuid().ToString("D");
            var conv = color.ToArgb();
            var category = WebServiceManager.CategoryService.AddCategory(eclass.Id, id, name, conv, description, type);

            // Get the full class reference.
            var cls = m_conn.ConfigurationManager.GetEntityClass(category.EntClassIdArray[0]);
            var entCategory = new EntityCategory(category.Id, Color.FromArgb(category.Color), category.SysName,
                                                         category.Name, category.Descr, cls,
                                                         isDefault, isEnabled);

            // Add new Entity Category to the Cache
            getCategoryCache(false)[entCategory.ID] = entCategory;

            return new EntityCategory(entCategory);
        }

        /// <summary>
        /// Updates the category metadata.
        /// </summary>
        /// <param name="updatedCategory">The updated category.</param>
        /// <returns>The updated entity category.</returns>
        public EntityCategory UpdateCategory(EntityCategory updatedCategory)
        {
            // Define the category availability.
            AWS.BehaviorAssignmentType type = updatedCategory.IsDefault ? AWS.BehaviorAssignmentType.Default : AWS.BehaviorAssignmentType.Assignable;
            // As in AddCategory, a disabled category is sent as unavailable even when it is marked
            // default.
            if (updatedCategory.IsEnabled == false)
                type = AWS.BehaviorAssignmentType.Disabled;

            var conv = updatedCategory.Color.ToArgb();
            var category = WebServiceManager.CategoryService.UpdateCategory(updatedCategory.ID, updatedCategory.Name, conv,
                                                            updatedCategory.Description, type);

            // Get the full class reference.
            var cls = m_conn.ConfigurationManager.GetEntityClass(category.EntClassIdArray[0]);
            var entCategory = new EntityCategory(category.Id, Color.FromArgb(category.Color), category.SysName,
                                                 category.Name, category.Descr, cls,
                                                 updatedCategory.IsDefault, updatedCategory.IsEnabled);

            // Add new Entity Category to the Cache
            getCategoryCache(false)[entCategory.ID] = entCategory;

            return new EntityCategory(entCategory);
        }

        /// <summary>
        /// Copies the specified category.
        /// </summary>
        /// <param name="sourceId">The source identifier.</param>
        /// <param name="name">The name of the new category.</param>
        /// <param name="color">The color of the new category.</param>
        /// <param name="description">The description of the new category.</param>
        /// <param name="isEnabled">True to make the category available.</param>
        /// <returns>The newly created entity category.</returns>
        public EntityCategory CopyCategory(long sourceId, string name, Color color, string description, bool isEnabled)
        {
            // A copy is never made the default; isDefault is always false in the cached entry.
            var type = isEnabled ? AWS.BehaviorAssignmentType.Assignable : AWS.BehaviorAssignmentType.Disabled;
            var conv = color.ToArgb();
            var category = WebServiceManager.CategoryService.CopyCategoryConfiguration(sourceId, name, conv, description, type).Cat;

            // Get the full class reference.
            var cls = m_conn.ConfigurationManager.GetEntityClass(category.EntClassIdArray[0]);
            var entCategory = new EntityCategory(category.Id, Color.FromArgb(category.Color), category.SysName,
                                                 category.Name, category.Descr, cls, false, isEnabled);

            // Add new Entity Category to the Cache
            getCategoryCache(false)[entCategory.ID] = entCategory;

            return new EntityCategory(entCategory);
        }

        /// <summary>
        /// Deletes the specified category.
        /// </summary>
        /// <param name="category">The category to delete.</param>
        /// <param name="restrictions">Errors that occur during deletion.</param>
        /// <returns>True if the category is deleted.</returns>
        public bool DeleteCategory(EntityCategory category, out List<Restriction> restrictions)
        {
            restrictions = new List<Restriction>();
            bool deleted = false;

            // Only restriction codes 1, 2 and 3 are turned into messages; any other code adds
            // nothing and does not block deletion.
            AWS.BhvDelRestric[] del = WebServiceManager.CategoryService.GetCategoryDeleteRestrictionsById(category.ID);
            if (del != null)
            {
                foreach (var d in del)
                {
                    switch (d.Code)
                    {
                        case 1:
                            restrictions.Add(new Restriction(category.Name, Resource.DeleteRestrictReason_Used, false));
                            break;
                        case 2:
                            restrictions.Add(new Restriction(category.Name, Resource.DeleteRestrictReason_Assigned, false));
                            break;
                        case 3:
                            restrictions.Add(new Restriction(category.Name, Resource.DeleteRestrictReason_Default, false));
                            break;
                    }
                }
            }

            // The cache entry is removed only after the server delete returns; if that call
            // throws, the cache still holds the category.
            if (restrictions.Count == 0)
            {
                // Delete the category if there are no restrictions.
                WebServiceManager.CategoryService.DeleteCategory(category.ID);
                var cache = getCategoryCache(false);
                EntityCategory value = null;

                cache.TryRemove(category.ID, out value);
                deleted = true;
            }

            return deleted;
        }

        /// <summary>
        /// Sets the category as the default for the entity class.
        /// </summary>
        /// <param name="newDefaultCategory">The new default category.</param>
        /// <param name="oldDefaultCategory">The old default category.</param>
        public void SetDefaultCategory(EntityCategory newDefaultCategory, EntityCategory oldDefaultCategory)
        {
            if (oldDefaultCategory != null)
            {
                // Both a old and a new newDefaultCategory.
                WebServiceManager.BehaviorService.UpdateBehaviorAssignmentTypes(
                    newDefaultCategory.AssociatedEntityClass.Id, BehaviorClassName.Categories,
                    AWS.AllowNoBehavior.DefaultCanBeNone,
                    new[] { oldDefaultCategory.ID, newDefaultCategory.ID },
                    new[] { AWS.BehaviorAssignmentType.Assignable, AWS.BehaviorAssignmentType.Default },
                    false);
            }
            else
            {
                // Only the new newDefaultCategory - no changes to the old.
                WebServiceManager.BehaviorService.UpdateBehaviorAssignmentTypes(
                    newDefaultCategory.AssociatedEntityClass.Id, BehaviorClassName.Categories,
                    AWS.AllowNoBehavior.DefaultCanBeNone, new[] { newDefaultCategory.ID },
                    new[] { AWS.BehaviorAssignmentType.Default }, false);
            }

            // Set new value in memory
            newDefaultCategory.IsDefault = true;
            // A default category must be enabled, so the in-memory flags are set to match what was
            // sent to the server.
            newDefaultCategory.IsEnabled = true;

            if (oldDefaultCategory != null)
            {
                oldDefaultCategory.IsDefault = false;
                oldDefaultCategory.IsEnabled = true;
            }

            // Update the Categories cache as well.
            var cache = getCategoryCache(false);
            // Copies are stored so later changes to the caller's objects do not leak into the
            // shared cache.
            cache[newDefaultCategory.ID] = new EntityCategory(newDefaultCategory);
            if (oldDefaultCategory != null)
                cache[oldDefaultCategory.ID] = new EntityCategory(oldDefaultCategory);
        }
        
        /// <summary>
        /// Forces the category cache to refresh the next time it's used.
        /// </summary>
        /// <param name="conn">The connection object.</param>
        internal static void clearCategoryCache(VDF.Vault.Currency.Connections.Connection conn)
        {
            // Locks are taken in the same order as elsewhere, categories first, so clearing and
            // loading cannot deadlock.
            lock (CategoriesCacheKey)
            {
                lock (PropertyCategoriesCacheKey)
                {
                    Library.Cache.Remove(conn, CategoriesCacheKey, ECacheScope.PerVault);
                    Library.Cache.Remove(conn, PropertyCategoriesCacheKey, ECacheScope.PerVault);
                }
            }
        }


        internal static string CategoriesCacheKey = "Categories";
        internal static string PropertyCategoriesCacheKey = "PropertyCategories";
        private static string m_glyphImageCacheKey = "CategoryGlyphCache";

        /// <summary>
        /// Returns a dictionary of categories and the associated entity class.
        /// </summary>
        /// <param name="reload">Set this to true to ignore any currently cached data and re-pull from server.</param>
        /// <returns>A collection of all the categories and the associated entity class.</returns>
        private ConcurrentDictionary<long, EntityCategory> getCategoryCache(bool reload)
        {
            // The lock covers check, load and insert, so only one thread fetches categories from
            // the server at a time.
            lock (CategoriesCacheKey)
            {
                if (reload)
                {
                    Library.Cache.Remove(m_conn, CategoriesCacheKey, ECacheScope.PerVault);
                }

                ConcurrentDictionary<long, EntityCategory> cache;
                if (Library.Cache.Contains(m_conn, CategoriesCacheKey, ECacheScope.PerVault))
                {
                    cache = Library.Cache.Get(m_conn, CategoriesCacheKey, ECacheScope.PerVault)
                        as ConcurrentDictionary<long, EntityCategory>;
                }
                else
                {
                    cache = new ConcurrentDictionary<long, EntityCategory>();
                    var catCfgs = WebServiceManager.CategoryService.GetCategoryConfigurationsByBehaviorNames(
                        string.Empty, false, new[] { BehaviorClassName.Categories });

                    var bhvCfgsArray = WebServiceManager.BehaviorService.GetBehaviorConfigurationsByNames(string.Empty, new[] { BehaviorClassName.Categories });

                    var categoryBehaviorAssignment = new ConcurrentDictionary<long, AWS.Bhv>();

                    // Only the first behaviour configuration is read; categories with no
                    // assignment in it default to enabled and not default.
                    if (bhvCfgsArray != null && bhvCfgsArray.Length != 0)
                    {
                        foreach (var behavior in bhvCfgsArray[0].BhvArray)
                        {
                            categoryBehaviorAssignment[behavior.Id] = behavior;
                        }
                    }

                    if (catCfgs != null)
                    {
                        foreach (var catCfg in catCfgs)
                        {
                            // Categories without an entity class are skipped, since every cached
                            // entry needs a class.
                            if (catCfg.Cat.EntClassIdArray.Length >= 1)
                            {
                                var cls = m_conn.ConfigurationManager.GetEntityClass(catCfg.Cat.EntClassIdArray[0]);

                                var isDefault = false;
                                var isEnabled = true;

                                if (categoryBehaviorAssignment.ContainsKey(catCfg.Cat.Id))
                                {
                                    isDefault = categoryBehaviorAssignment[catCfg.Cat.Id].AssignTyp ==
                                                AWS.BehaviorAssignmentType.Default;
                                    isEnabled = categoryBehaviorAssignment[catCfg.Cat.Id].AssignTyp !=
                                                AWS.BehaviorAssignmentType.Disabled;
                                }

                                var color = Color.FromArgb(catCfg.Cat.Color);
                                
                                cache.TryAdd(catCfg.Cat.Id,
                                    new EntityCategory(catCfg.Cat.Id, color, catCfg.Cat.SysName,
                                                        catCfg.Cat.Name, catCfg.Cat.Descr, cls,
                                                        isDefault, isEnabled));
                            }
                        }
                    }

                    // The cache has no fixed expiry; it lasts as long as the sliding expiry for
                    // the connection allows.
                    Library.Cache.Insert(m_conn, CategoriesCacheKey, ECacheScope.PerVault, cache, null,
                                         VDF.Internal.Cache.NoAbsoluteExpiration, VaultCacheService.GetVaultConnectionCacheExpiration());
                }
                return cache;

            }
        }

        private Dictionary<long, Dictionary<string, List<EntityCategory>>> GetPropertyCategoryCache()
        {
            // This dictionary maps property definition id, then entity class id, to the categories
            // that carry that property.
            Dictionary<long, Dictionary<string, List<EntityCategory>>> propCategories = new Dictionary<long, Dictionary<string, List<EntityCategory>>>();

            lock (CategoriesCacheKey)
            lock (PropertyCategoriesCacheKey)
            {
                if (Library.Cache.Contains(m_conn, PropertyCategoriesCacheKey, ECacheScope.PerVault))
                {
                    propCategories = Library.Cache.Get(m_conn, PropertyCategoriesCacheKey, ECacheScope.PerVault) as Dictionary<long, Dictionary<string, List<EntityCategory>>>;
                }
                else
                {
                    var catCfgs = m_conn.WebServiceManager.CategoryService.GetCategoryConfigurationsByBehaviorNames(
                    string.Empty, false, new[] { BehaviorClassName.UserDefinedProperties });

                    if (catCfgs != null)
                    {
                        foreach (var catCfg in catCfgs)
                        {
                            foreach (var bhvCfg in catCfg.BhvCfgArray)
                            {
                                if (bhvCfg.BhvArray != null)
                                {
                                    foreach (var bhv in bhvCfg.BhvArray)
                                    {
                                        if (!propCategories.ContainsKey(bhv.Id))
                                        {
                                            propCategories[bhv.Id] = new Dictionary<string, List<EntityCategory>>();
                                        }
                                        foreach (var entClass in catCfg.Cat.EntClassIdArray ?? new string[0])
                                        {
                                            if (!propCategories[bhv.Id].ContainsKey(entClass))
                                            {
                                                propCategories[bhv.Id][entClass] = new List<EntityCategory>();
                                            }
                                            // FindCategory may reload the category cache and take
                                            // its lock while this lock is held, which is why
                                            // clearing takes both locks in that order.
                                            propCategories[bhv.Id][entClass].Add(m_conn.CategoryManager.FindCategory(catCfg.Cat.Id));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    Library.Cache.Insert(m_conn, PropertyCategoriesCacheKey, ECacheScope.PerVault, propCategories, null,
                        VDF.Internal.Cache.NoAbsoluteExpiration, VaultCacheService.GetVaultConnectionCacheExpiration());
                }
            }
            return propCategories;
        }

        /// <summary>
        /// Returns the cached list itself, or null when the property or class has no categories;
        /// callers must not change it.
        /// </summary>
        public IEnumerable<EntityCategory> GetAssociatedCategories(long propDefId, string entityClassId)
        {
            var propCategories = GetPropertyCategoryCache();

            List<EntityCategory> retVal;

            if (propCategories.ContainsKey(propDefId) &&
                propCategories[propDefId].TryGetValue(entityClassId, out retVal))
            {
                return retVal;
            }

            return null;
        }
        
        /// <summary>
        /// Traces a rounded rectangle clockwise from the top-left, four sides each followed by a
        /// quarter arc of the given radius.
        /// </summary>
        private GraphicsPath createGraphicPath(float X, float Y, float width, float height, float radius)
        {
            GraphicsPath path = new GraphicsPath();

            path.AddLine(X + radius, Y, X + width - (radius * 2), Y);
            path.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);

            path.AddLine(X + width, Y + radius, X + width, Y + height - (radius * 2));
            path.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);

            path.AddLine(X + width - (radius * 2), Y + height, X + radius, Y + height);
            path.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);

            path.AddLine(X, Y + height - (radius * 2), X, Y + radius);
            path.AddArc(X, Y, radius * 2, radius * 2, 180, 90);

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Gets the web service manager for the connection and throws an exception if it's null.
        /// </summary>
        private WebServiceManager WebServiceManager
        {
            get { return m_conn.GetWebServiceManagerOrThrow(); }
        }
    }
}
