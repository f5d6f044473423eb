/*
 * Adds entity-level properties to Vault property handling and fills in or reshapes their values.
 * GetCustomPropertyDefinitions builds new definitions: entity type, icon, paths, description, link
 * target path, an attachment flag, and a date-only and time-only twin for each system DateTime
 * property. It records those twins in two instance lists. DecoratePropertyDefinitions changes the
 * data type, searchability, dependencies and retrieval algorithm of existing glyph, thumbnail,
 * attachment and name definitions. PreGetPropertyValues writes values taken straight from entity
 * objects, while PostGetPropertyValues reads values already in resultValues and rewrites or
 * derives from them. The twin lists are shared state, so post-processing only sees twins built by
 * the latest GetCustomPropertyDefinitions call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;
using ACW=Autodesk.Connectivity.WebServices;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    /// <summary>
    /// Implements the provider interface: two methods shape property definitions and two fill
    /// property values, all of them looking definitions up by system name.
    /// </summary>
    internal class EntityPropertyExtensions: Interfaces.IPropertyExtensionProvider
    {
        #region Core Properties

        /// <summary>
        /// Suffixes appended to a DateTime system property's SystemName to name its twins, for
        /// example a source named "Created" gives "Created!dateonly" and "Created!timeonly".
        /// </summary>
        private const string TIME_ONLY_EXTENSION = "!timeonly";
        private const string DATE_ONLY_EXTENSION = "!dateonly";

        /// <summary>
        /// Filled by GetCustomPropertyDefinitions and read by PostGetPropertyValues, which only
        /// converts values for definitions held here.
        /// </summary>
        List<PropertyDefinition> m_dateOnlyPropDefs = new List<PropertyDefinition>();
        List<PropertyDefinition> m_timeOnlyPropDefs = new List<PropertyDefinition>();

        #endregion Core Properties

        #region EntityPropertyExtention Implementation

        /// <summary>
        /// Always returns null; each definition built below carries its own entity-class
        /// associations instead.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a fresh list on every call and also rebuilds both twin lists as a side effect, so
        /// its result and those lists stay in step.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            List<PropertyDefinition> propDefs = new List<PropertyDefinition>();

            // since these property definitions are for all entity classes, we will need these EntityClass-to-Prop Def associations twice.
            // Note: this looks pretty slow, but I checked in the debugger and this is called only once after VDF resets its state (in response to a user logging into VDF).
            // Thereafter VDF caches this list (until the next time state is reset), so this will most likely only get called once per user session.
            List<PropertyDefinitionToEntityClassAssociation> entityClasses = new List<PropertyDefinitionToEntityClassAssociation>();
            // Only user-presentable entity classes are associated, so definitions built from this
            // list never apply to other classes. The same list instance is shared by every
            // definition that takes it.
            foreach (EntityClass curEC in vltConn.ConfigurationManager.GetEntityClasses())
            {
                if (curEC.IsUserPresentable)
                    entityClasses.Add(new PropertyDefinitionToEntityClassAssociation(curEC));
            }

            #region Entity Properties

            // The value is the EntityClass object itself, set in PreGetPropertyValues;
            // client-computed and not cached, so it comes from the entity on each request.
            PropertyDefinition propDefEntityType = new PropertyDefinition(0, entityClasses, "EntityType", Resource.propDefEntityTypeDisplayName, PropertyDefinition.PropertyDataType.Object);
            propDefEntityType.SetDoNotCache(true, null);
            propDefEntityType.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, null);
            propDefs.Add(propDefEntityType);

            // Holds EntityClass.Id as a string, set per entity in PreGetPropertyValues.
            PropertyDefinition propDefEntityTypeId = new PropertyDefinition(0, entityClasses, "EntityTypeID", Resource.propDefEntityTypeIDDisplayName, PropertyDefinition.PropertyDataType.String);
            propDefEntityTypeId.SetDoNotCache(true, null);
            propDefEntityTypeId.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, null);
            propDefs.Add(propDefEntityTypeId);

            // Client-computed like EntityType but without SetDoNotCache, so icon values may be
            // cached.
            PropertyDefinition propDefEntityIcon = new PropertyDefinition(0, entityClasses, "EntityIcon", Resource.propDefEntityIconDisplayName, PropertyDefinition.PropertyDataType.ImageInfo);
            propDefEntityIcon.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, null);
            propDefs.Add(propDefEntityIcon);

            // Standard retrieval, yet PreGetPropertyValues also fills it from the parent folder's
            // FullName when the entity has link info.
            PropertyDefinition propDefEntityPath = new PropertyDefinition(0, entityClasses, "EntityPath", Resource.propDefEntityPathDisplayName, PropertyDefinition.PropertyDataType.String);
            propDefEntityPath.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);
            propDefs.Add(propDefEntityPath);

            // Parent folder path plus entity name, built in PreGetPropertyValues.
            PropertyDefinition propDefFullPath = new PropertyDefinition(0, entityClasses, "FullPath", Resource.propDefFullPathDisplayName, PropertyDefinition.PropertyDataType.String);
            propDefFullPath.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);
            propDefs.Add(propDefFullPath);

            // The flag exists only when NumManualAttachments does, and it takes that property's
            // entity classes rather than the presentable list, so it applies exactly where an
            // attachment count exists.
            if (existingPropDefs.ContainsKey("NumManualAttachments"))
            {
                // create a new HasAttachments property to wrap the NumManualAttachments property
                PropertyDefinition propDefNumAttach = existingPropDefs["NumManualAttachments"];
                // The "Entity!" prefix is the name PostGetPropertyValues looks up to compute the
                // flag.
                PropertyDefinition propDefAttachments = new PropertyDefinition(0, propDefNumAttach.AssociatedEntityClasses, "Entity!HasAttachments", Resource.propDefAttachmentsDisplayName, PropertyDefinition.PropertyDataType.Bool);
                // PostGetPropertyValues walks this dependency list to decide true or false.
                propDefAttachments.AddDependency(propDefNumAttach);
                propDefAttachments.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);
                propDefs.Add(propDefAttachments);
            }

            // Neither a retrieval algorithm nor a cache setting is set here, and nothing in this
            // class assigns its value.
            PropertyDefinition propDefLinkPath = new PropertyDefinition(0, entityClasses, "LinkTargetPath", Resource.propDefLinkPathDisplayName, PropertyDefinition.PropertyDataType.String);
            propDefs.Add(propDefLinkPath);

            // Cleared before rebuilding; without this, a second call would leave twins from the
            // earlier call in the lists and PostGetPropertyValues would process stale definitions.
            m_dateOnlyPropDefs.Clear();
            m_timeOnlyPropDefs.Clear();
            // Twins are made only for properties that are both DateTime and system; user DateTime
            // properties get none.
            foreach (PropertyDefinition curExistingPropDef in existingPropDefs.Values)
            {
                //Create date/time only properties
                if (curExistingPropDef.DataType == VDF.Vault.Currency.Properties.PropertyDefinition.PropertyDataType.DateTime
                    && curExistingPropDef.IsSystem == true)
                {
                    // The twin keeps the DateTime data type; only its value is truncated later.
                    // Its display name formats the source display name into a resource template.
                    PropertyDefinition propDefDateOnly = new PropertyDefinition(0, curExistingPropDef.AssociatedEntityClasses, curExistingPropDef.SystemName + DATE_ONLY_EXTENSION, string.Format(Resource.dateOnlyCustomProperty, curExistingPropDef.DisplayName), curExistingPropDef.DataType);
                    // This must stay the first dependency, since PostGetPropertyValues reads the
                    // source values through Dependencies.First().
                    propDefDateOnly.AddDependency(curExistingPropDef);
                    // Copied from the source so the twin's IsDynamic matches the property it
                    // derives from.
                    propDefDateOnly.IsDynamic = curExistingPropDef.IsDynamic;
                    propDefDateOnly.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);

                    propDefs.Add(propDefDateOnly);
                    m_dateOnlyPropDefs.Add(propDefDateOnly);

                    // Built the same way as the date-only twin; only the suffix, display template
                    // and target list differ.
                    PropertyDefinition propDefTimeOnly = new PropertyDefinition(0, curExistingPropDef.AssociatedEntityClasses, curExistingPropDef.SystemName + TIME_ONLY_EXTENSION, string.Format(Resource.timeOnlyCustomProperty, curExistingPropDef.DisplayName), curExistingPropDef.DataType);
                    propDefTimeOnly.AddDependency(curExistingPropDef);
                    propDefTimeOnly.IsDynamic = curExistingPropDef.IsDynamic;
                    propDefTimeOnly.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);

                    propDefs.Add(propDefTimeOnly);
                    m_timeOnlyPropDefs.Add(propDefTimeOnly);
                }
            }

            

            // for Explorer
            PropertyDefinition propDefEntityDescription = new PropertyDefinition(0, entityClasses, "EntityDescription", Resource.propDefEntityDescriptionDisplayName, PropertyDefinition.PropertyDataType.String);
            // Client-computed and not cached like EntityType, though nothing in this class assigns
            // its value.
            propDefEntityDescription.SetDoNotCache(true, null);
            propDefEntityDescription.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, null);
            propDefs.Add(propDefEntityDescription);
            #endregion Entity Properties
            // Holds five fixed definitions, then LinkTargetPath and EntityDescription, plus the
            // attachment flag if present and two twins per system DateTime property.
            return propDefs;

        }

        /// <summary>
        /// Mutates existing definitions in place rather than returning new ones; each looked-up
        /// definition is checked for null before it is changed.
        /// </summary>
        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // Fetched once up front because several blocks below use these and the Name loop
            // touches CategoryGlyph again.
            PropertyDefinition propDefCategoryGlyph = existingPropDefs["CategoryGlyph"];
            PropertyDefinition propDefCategoryGlyphVer = existingPropDefs["CategoryGlyph(Ver)"];
            PropertyDefinition propDefThumbnail = existingPropDefs["Thumbnail"];
            PropertyDefinition propDefNumManualAttachments = existingPropDefs["NumManualAttachments"];
            PropertyDefinition propDefStateGlyph = existingPropDefs["StateGlyph"];
            PropertyDefinition propDefStateGlyphVer = existingPropDefs["StateGlyph(Ver)"];

            if (propDefCategoryGlyph != null)
            {
                // Switched to ImageInfo because PostGetPropertyValues replaces the retrieved value
                // with a category image, so it can no longer be searched.
                propDefCategoryGlyph.DataType = PropertyDefinition.PropertyDataType.ImageInfo;
                propDefCategoryGlyph.IsSearchable = false;
                // The dependency makes CategoryName available in resultValues, where
                // PostGetPropertyValues reads it to find the category.
                if (existingPropDefs.ContainsKey("CategoryName")) // to paint it, we need to know the name!
                    propDefCategoryGlyph.AddDependency(existingPropDefs["CategoryName"]);
            }
            if (propDefCategoryGlyphVer != null)
            {
                // Same treatment as CategoryGlyph, for the version-level pair.
                propDefCategoryGlyphVer.DataType = PropertyDefinition.PropertyDataType.ImageInfo;
                propDefCategoryGlyphVer.IsSearchable = false;

                if (existingPropDefs.ContainsKey("CategoryName(Ver)")) // to paint it, we need to know the name!
                    propDefCategoryGlyphVer.AddDependency(existingPropDefs["CategoryName(Ver)"]);
            }

            if (propDefStateGlyph != null)
            {
                // lifecycle state will now always return a null - we'll construct it from properties on our own
                propDefStateGlyph.DataType = PropertyDefinition.PropertyDataType.ImageInfo;
                // PostGetPropertyValues reads the raw StateGlyph value as a number and then
                // overwrites it with an ImageInfo, so searching on it is switched off.
                propDefStateGlyph.IsSearchable = false;
                // The state name is needed alongside the numeric value to pick the glyph.
                if (existingPropDefs.ContainsKey("State")) // to paint it, we need to know the name!
                    propDefStateGlyph.AddDependency(existingPropDefs["State"]);
            }

            if (propDefStateGlyphVer != null)
            {
                // lifecycle state will now always return a null - we'll construct it from properties on our own
                propDefStateGlyphVer.DataType = PropertyDefinition.PropertyDataType.ImageInfo;
                // Same treatment as StateGlyph, for the version-level pair.
                propDefStateGlyphVer.IsSearchable = false;
                if (existingPropDefs.ContainsKey("State(Ver)")) // to paint it, we need to know the name!
                    propDefStateGlyphVer.AddDependency(existingPropDefs["State(Ver)"]);
            }

            // fake properties should all use client-side computation!
            string[] clientComputed = new string[] { "Name", "CategoryName", "CategoryGlyph" };
            // CategoryGlyph was already given a type and dependency above; this loop also makes it
            // client-computed and uncached, along with Name and CategoryName.
            foreach (string curPropName in clientComputed)
            {
                PropertyDefinition curDefinition = existingPropDefs[curPropName];
                if (curDefinition != null)
                {
                    curDefinition.SetDoNotCache(true, null);
                    curDefinition.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, null);
                }
            }

            // do we know how web services generates thumbnails?!
            if (propDefThumbnail != null)
            {
                // Only the retrieval algorithm changes; the data type stays as it was.
                propDefThumbnail.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.RequiresOwnThread, null);
            }

            if (propDefNumManualAttachments != null)
            {
                // Declared as ImageInfo because PostGetPropertyValues replaces each numeric count
                // with an image plus text.
                propDefNumManualAttachments.DataType = PropertyDefinition.PropertyDataType.ImageInfo;
            }
        }

        /// <summary>
        /// Sets values from data on the entity objects themselves and only for definitions present
        /// in propDefs; a definition absent from the request is null and skipped.
        /// </summary>
        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Need and entity class icon, but not all entities are IEntityImageProviders.
            PropertyDefinition propDefEntityIcon = propDefs["EntityIcon"];
            // Looked up once outside the loop so each entity only needs cheap null checks.
            PropertyDefinition propDefEntityType = propDefs["EntityType"];
            PropertyDefinition propDefEntityTypeId = propDefs["EntityTypeID"];
            PropertyDefinition propDefEntityName = propDefs["Name"];
            PropertyDefinition propDefEntityPath = propDefs["EntityPath"];
            PropertyDefinition propDefFullPath = propDefs["FullPath"];
            PropertyDefinition propDefPropThumbnail = propDefs["Thumbnail"];

            // if we don't need to fill one of the windows in, don't bother going further
            if (propDefEntityType == null &&
                propDefEntityTypeId == null &&
                propDefEntityName == null &&
                propDefEntityPath == null &&
                propDefEntityIcon == null &&
                propDefPropThumbnail == null &&
                propDefFullPath == null
                )
                    return;

            // Each entity is handled independently; a value is written only when its definition
            // was requested and the data exists.
            foreach (IEntity entity in entities)
            {
                if (propDefEntityIcon != null && entity is IEntityImageProvider)
                {
                    // Icons are always the small size; an entity returning no image gets no icon
                    // value.
                    ImageInfo iconSm = (entity as IEntityImageProvider).GetImage(ShellIconSize.Small_16);
                    if (iconSm != null)
                        resultValues.SetValue(entity, propDefEntityIcon, iconSm);
                }

                if (propDefPropThumbnail != null && entity is IEntityImageProvider)
                {
                    // The size comes from settings for this property. The image is converted to
                    // bytes and wrapped as an Icon-type ThumbnailInfo, and the source is then
                    // disposed once its bytes are copied.
                    ImageInfo thumbnail = (entity as IEntityImageProvider).GetImage(settings.GetPropertyIconSize(propDefPropThumbnail.SystemName));
                    if (thumbnail != null)
                    {
                        resultValues.SetValue(entity, propDefPropThumbnail, new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, ImageUtils.ImageToBytes(thumbnail.Image)));

                        //we are converting the image info into byte array
                        thumbnail.Dispose();
                    }
                }

                // The EntityClass object itself becomes the value, and only when it is not null.
                if (propDefEntityType != null)
                {
                    EntityClass entityClass = entity.EntityClass;
                    if (entityClass != null)
                        resultValues.SetValue(entity, propDefEntityType, entityClass);
                }

                if (propDefEntityTypeId != null)
                    resultValues.SetValue(entity, propDefEntityTypeId, entity.EntityClass.Id);

                // Name is client-computed (set in DecoratePropertyDefinitions), so it is filled
                // from EntityName here.
                if (propDefEntityName != null)
                    resultValues.SetValue(entity, propDefEntityName, entity.EntityName);

                // Needs both link info and a Folder parent; otherwise no path is written.
                if (propDefEntityPath != null
                    && entity.LinkInfo != null)
                {
                    Folder parent = entity.LinkInfo.Parent as Folder;

                    if (parent != null)
                        resultValues.SetValue(entity, propDefEntityPath, parent.FullName);

                }

                if (propDefFullPath != null
                    && entity.LinkInfo != null)
                {
                    Folder parent = entity.LinkInfo.Parent as Folder;

                    if (parent != null)
                    {
                        // A cloaked entity or parent gives the cloaked-data resource text.
                        // Otherwise, with parent "$/Designs" and name "Part1.ipt", the value is
                        // "$/Designs/Part1.ipt".
                        string strVaultPath = (entity.IsCloaked || parent.IsCloaked) ? Resource.CloakedData : parent.FullName + "/" + entity.EntityName;
                        resultValues.SetValue(entity, propDefFullPath, strVaultPath);
                    }
                }
            }
        }

        /// <summary>
        /// Works on values already present in resultValues: it derives the date and time twins,
        /// then turns names, counts and raw thumbnails into display values.
        /// </summary>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Only twins built by the latest GetCustomPropertyDefinitions call are seen, and only
            // those requested in propDefs are computed.
            foreach (PropertyDefinition propDefDateOnly in m_dateOnlyPropDefs)
            {
                if (propDefs.ContainsKey(propDefDateOnly.SystemName))
                {
                    //Get original property values
                    foreach (PropertyValue propVal in resultValues.GetValues(propDefDateOnly.Dependencies.First()).Values)
                    {

                        // A null source value leaves MinValue, and a MinValue date is also
                        // skipped, so in both cases the twin gets no value.
                        DateTime val = DateTime.MinValue;
                        if (propVal.Value != null)
                        {
                            val = Convert.ToDateTime(propVal.Value);
                        }

                        if (val != DateTime.MinValue)
                        {
                            // Drops the time of day, keeping midnight of the same day.
                            val = val.Date;
                            resultValues.SetValue(propVal.Entity, propDefDateOnly, val);
                        }
                    }
                }
            }

            foreach (PropertyDefinition propDefTimeOnly in m_timeOnlyPropDefs)
            {
                if (propDefs.ContainsKey(propDefTimeOnly.SystemName))
                {
                    //Get original property values
                    foreach (PropertyValue propVal in resultValues.GetValues(propDefTimeOnly.Dependencies.First()).Values)
                    {

                        DateTime val = DateTime.MinValue;
                        if (propVal.Value != null)
                        {
                            val = Convert.ToDateTime(propVal.Value);
                        }

                        if (val != DateTime.MinValue)
                        {
                            // Keeps only hour and minute on January 1 of year 1, so 14:35:50
                            // becomes 14:35:00 and seconds are lost.
                            val = new DateTime(1, 1, 1, val.Hour, val.Minute, 0);
                            resultValues.SetValue(propVal.Entity, propDefTimeOnly, val);
                        }
                    }
                }
            }

            // Need a category icon, but not all entities are IEntityImageProviders.
            PropertyDefinition propDefCategoryGlyph = propDefs["CategoryGlyph"];
            // Absent definitions come back null. The early exit below tests only the glyph,
            // thumbnail and attachment definitions, not the name or state ones.
            PropertyDefinition propDefCategoryGlyphVer = propDefs["CategoryGlyph(Ver)"];
            PropertyDefinition propDefCategoryName = propDefs["CategoryName"];
            PropertyDefinition propDefCategoryNameVer = propDefs["CategoryName(Ver)"];
            PropertyDefinition propDefStateGlyph = propDefs["StateGlyph"];
            PropertyDefinition propDefStateGlyphVer = propDefs["StateGlyph(Ver)"];
            PropertyDefinition propDefState = propDefs["State"];
            PropertyDefinition propDefStateVer = propDefs["State(Ver)"];
            PropertyDefinition propDefPropThumbnail = propDefs["Thumbnail"];
            PropertyDefinition propDefHasAttachments = propDefs["Entity!HasAttachments"];
            PropertyDefinition propDefNumManualAttachments = propDefs["NumManualAttachments"];

            // if we don't need to fill one of the windows in, don't bother going further
            if (propDefCategoryGlyph == null &&
                propDefCategoryGlyphVer == null &&
                propDefPropThumbnail == null &&
                propDefHasAttachments == null &&
                propDefNumManualAttachments == null &&
                propDefStateGlyph == null &&
                propDefStateGlyphVer == null
                )
                return;

            // For each entity the blocks run in order. HasAttachments must run before
            // NumManualAttachments is overwritten, or its dependency would hold an ImageInfo
            // instead of a double and the flag would be false.
            foreach (IEntity entity in entities)
            {
                // and associate the icon.
                if (propDefCategoryGlyph != null && propDefCategoryName != null)
                {
                    // The name is present because DecoratePropertyDefinitions made the glyph
                    // depend on it; a missing name leaves the glyph unset.
                    string strCategoryName = (string)resultValues.GetValue(entity, propDefCategoryName);
                    if (strCategoryName != null)
                    {
                        // The lookup is scoped to the entity's class Id, so the same category name
                        // under a different class finds a different category or none.
                        EntityCategory cat = vltConn.CategoryManager.FindCategory(entity.EntityClass.Id, strCategoryName, true);
                        if (cat != null)
                        {
                            ImageInfo glyph = vltConn.CategoryManager.GetCategoryGlyph(cat);
                            // A clone is stored so each entity holds its own image object.
                            resultValues.SetValue(entity, propDefCategoryGlyph, glyph.Clone());
                        }
                    }
                }

                if (propDefCategoryGlyphVer != null && propDefCategoryNameVer != null)
                {
                    string strCategoryNameVer = (string)resultValues.GetValue(entity, propDefCategoryNameVer);
                    if (strCategoryNameVer != null)
                    {
                        EntityCategory catVer = vltConn.CategoryManager.FindCategory(entity.EntityClass.Id, strCategoryNameVer, true);
                        if (catVer != null)
                        {
                            ImageInfo glyph = vltConn.CategoryManager.GetCategoryGlyph(catVer);
                            // Version-level counterpart, using the version category name.
                            resultValues.SetValue(entity, propDefCategoryGlyphVer, glyph.Clone());
                        }
                    }
                }

                if (propDefStateGlyph != null && propDefState != null)
                {
                    string strStateName = (string)resultValues.GetValue(entity, propDefState);
                    
                    // A null or empty state name leaves the raw numeric glyph value in place.
                    if (!string.IsNullOrEmpty(strStateName))
                    {
                        // The raw glyph value must be a boxed double here, or the cast throws; it
                        // is rounded to int and combined with the state name to pick the image.
                        ImageInfo glyph = LifeCycleStateUtils.GetStateGlyph(Convert.ToInt32((double)resultValues.GetValue(entity, propDefStateGlyph)), strStateName);
                        resultValues.SetValue(entity, propDefStateGlyph, glyph.Clone());
                    }
                }

                if (propDefStateGlyphVer != null && propDefStateVer != null)
                {
                    string strStateNameVer = (string)resultValues.GetValue(entity, propDefStateVer);

                    if (!string.IsNullOrEmpty(strStateNameVer))
                    {
                        // Version-level counterpart with the same double-to-int rule.
                        ImageInfo glyph = LifeCycleStateUtils.GetStateGlyph(Convert.ToInt32((double)resultValues.GetValue(entity, propDefStateGlyphVer)), strStateNameVer);
                        resultValues.SetValue(entity, propDefStateGlyphVer, glyph.Clone());
                    }
                }

                if (propDefPropThumbnail != null)
                {
                    object thumbnail = resultValues.GetValue(entity, propDefPropThumbnail);
                    // Only raw byte arrays are converted. Icon thumbnails written earlier as
                    // ThumbnailInfo are not byte arrays, so they are left as they are.
                    if (thumbnail != null && thumbnail is byte[])
                    {
                        // Converts the returned metafile bytes to a compressed image, stored as a
                        // Thumbnail-type ThumbnailInfo.
                        byte[] wmfFormat = ImageUtils.MetafileToCompressedFormat(thumbnail as byte[]);
                        ThumbnailInfo compressedThumbnail = new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Thumbnail, wmfFormat);
                        resultValues.SetValue(entity, propDefPropThumbnail, compressedThumbnail);
                    }
                }

                if (propDefHasAttachments != null)
                {
                    // True if any dependency holds a double above zero: 3.0 gives true, while 0.0
                    // or null gives false. Non-double values leave the current result unchanged.
                    bool val = false;
                    foreach (PropertyDefinition curDef in propDefHasAttachments.Dependencies)
                    {
                        object temp = resultValues.GetValue(entity, curDef);
                        if (temp != null && temp is Double)
                            val = ((temp != null) && (((double)temp) > 0));
                        if (val == true)
                            break;
                    }
                    // Entity!HasAttachments is created in GetCustomPropertyDefinitions with the
                    // entity classes of NumManualAttachments and a dependency on it.
                    resultValues.SetValue(entity, propDefHasAttachments, val);
                }

                if (propDefNumManualAttachments != null)
                {
                    // A count of 2.0 becomes an image with text "2" and the attachments icon.
                    // Zero, negative or null gives "none" with a blank image. A non-null value
                    // must be a boxed double or the cast throws.
                    double numAttachments = 0;
                    object tmp = resultValues.GetValue(entity, propDefNumManualAttachments);
                    if (tmp != null)
                        numAttachments = (double)tmp;
                    if (numAttachments > 0)
                    {
                        ImageInfo attachImageInfo = new ImageInfo(numAttachments.ToString(), FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.Attachments));
                        resultValues.SetValue(entity, propDefNumManualAttachments, attachImageInfo);
                    }
                    else
                    {
                        ImageInfo attachImageInfo = new ImageInfo("none", FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.BlankImage));
                        resultValues.SetValue(entity, propDefNumManualAttachments, attachImageInfo);
                    }
                }
            }
        }
        #endregion Interface Implementation
    }
}
