/*
 * Replaces the icon and thumbnail property values of folders and files with embedded images chosen
 * by each entity's TypeTag property value. The constructor fills an instance map from upper-case
 * tag strings to Civil3DImage descriptors. DecoratePropertyDefinitions ties the EntityIcon and
 * Thumbnail definitions to TypeTag. After the values are fetched, PostGetPropertyValues reads each
 * entity's TypeTag, looks up its descriptor and overwrites the icon or thumbnail. The descriptor
 * picks a resource id, and the static getImage turns that id into a bitmap, keeping one shared
 * instance per id under a lock and handing each caller its own clone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions.Civil3D
{
    /// <summary>
    /// Provider that holds no per-call state: the only instance field is the tag-to-descriptor map
    /// built once in the constructor and only read afterwards, while the bitmaps themselves live in
    /// the static m_ResourceImages shared by every instance.
    /// </summary>
    internal class Civil3DPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Separator placed between a base display name and a status word, so a deleted entry's
        /// name is built as base name + " " + Civil3dResource.ID_DELETED.
        /// </summary>
        const string Whitespace = " ";
        /// <summary>
        /// System name of the property whose value selects the image; used as a key into the passed
        /// definition dictionaries and for GetPropertyDefinitionBySystemName on the connection.
        /// </summary>
        const string TypeTagPropertyName = "TypeTag";

        /// <summary>
        /// Maps a normalized tag string to its descriptor. Every key is a C3DObjectTypes constant,
        /// all upper case with no surrounding spaces, which is the form getImageForTag produces
        /// with ToUpper().Trim(); a key written any other way could never be matched. Values hold
        /// resource ids and a display name, not loaded images.
        /// </summary>
        Dictionary<string, Civil3DImage> m_imageCache = new Dictionary<string, Civil3DImage>();


        /// <summary>
        /// Registers every known tag. Folder tags use the five-argument Civil3DImage constructor
        /// and so get distinct locked images; document tags use the three-argument one and come in
        /// triples (plain, _DELETED, _NOT_SHARED), each with its own small and large image and a
        /// display name extended by a status word. Assignment goes through the indexer, so
        /// registering the same key twice keeps only the later entry.
        /// </summary>
        public Civil3DPropertyExtensions()
        {
            //Root Folder
            m_imageCache[C3DObjectTypes.AeccFolderProject] = new Civil3DImage(Civil3dResource.AECCUIL_STR_PROJECT,
                                                                                      C3DResourceImageIds.project,
                                                                                      C3DResourceImageIds.project_locked,
                                                                                      C3DResourceImageIds.ProjectFolder_128x128,
                                                                                      C3DResourceImageIds.ProjectFolder_128x128_Locked);

            // Folder entry: small and large images, each with a locked counterpart that GetImage
            // uses when the folder's Locked flag is set.
            m_imageCache[C3DObjectTypes.AeccFolderCivil3DData] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_CIVIL_3D_DATA,
                                                                                      C3DResourceImageIds.civil_3d_data,
                                                                                      C3DResourceImageIds.civil_3d_data_locked,
                                                                                      C3DResourceImageIds.C3DDataFolder_128x128,
                                                                                      C3DResourceImageIds.C3DDataFolder_128x128_Locked);

            // Same pattern as the other folder entries: small id, small locked id, 128x128 id,
            // 128x128 locked id, in that order, matching the five-argument constructor's parameter
            // order.
            m_imageCache[C3DObjectTypes.AeccFolderPoints] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_POINTS,
                                                                                 C3DResourceImageIds.point,
                                                                                 C3DResourceImageIds.point_locked,
                                                                                 C3DResourceImageIds.PointsFolder_128x128,
                                                                                 C3DResourceImageIds.PointsFolder_128x128_Locked);

            // The argument order matters: swapping the small and large ids would show a 128x128
            // bitmap where the icon is expected and the small one as thumbnail.
            m_imageCache[C3DObjectTypes.AeccFolderSurveyDatabase] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_SURVEY_DATABASE,
                                                                                         C3DResourceImageIds.survey_database,
                                                                                         C3DResourceImageIds.survey_database_locked,
                                                                                         C3DResourceImageIds.SurveyFolder_128x128,
                                                                                         C3DResourceImageIds.SurveyFolder_128x128_Locked);

            // Generic alignments folder; its four images are reused unchanged by the centerline
            // alignments folder below.
            m_imageCache[C3DObjectTypes.AeccFolderAlignments] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_ALIGNMENTS,
                                                                                     C3DResourceImageIds.alignment,
                                                                                     C3DResourceImageIds.alignment_locked,
                                                                                     C3DResourceImageIds.AlignmentsFolder_128x128,
                                                                                     C3DResourceImageIds.AlignmentsFolder_128x128_Locked);

            // Shares every image id with the generic alignments folder, so the two folder kinds
            // differ only in the display name returned with the image.
            m_imageCache[C3DObjectTypes.AeccFolderAlignmentsCenterLine] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_CENTERLINE_ALIGNMENTS,
                                                                                                C3DResourceImageIds.alignment,
                                                                                                C3DResourceImageIds.alignment_locked,
                                                                                                C3DResourceImageIds.AlignmentsFolder_128x128,
                                                                                                C3DResourceImageIds.AlignmentsFolder_128x128_Locked);

            // The miscellaneous alignments folder draws on the utility alignment images, the same
            // small id the AECCDBALIGNMENTMISC document entry uses.
            m_imageCache[C3DObjectTypes.AeccFolderAlignmentsMiscellaneous] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_MISCELLANEOUS_ALIGNMENTS,
                                                                                                  C3DResourceImageIds.alignment_utility,
                                                                                                  C3DResourceImageIds.alignment_utility_locked,
                                                                                                  C3DResourceImageIds.UtilitiesAlignmentsFolder_128x128,
                                                                                                  C3DResourceImageIds.UtilitiesAlignmentsFolder_128x128_Locked);

            // Offset alignments folder; its small id alignment_offset is also the small id of the
            // AECCDBALIGNMENTOFFSET document entry.
            m_imageCache[C3DObjectTypes.AeccFolderAlignmentsOffset] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_OFFSET_ALIGNMENTS,
                                                                                           C3DResourceImageIds.alignment_offset,
                                                                                           C3DResourceImageIds.alignment_offset_locked,
                                                                                           C3DResourceImageIds.OffsetAlignmentsFolder_128x128,
                                                                                           C3DResourceImageIds.OffsetAlignmentsFolder_128x128_Locked);

            // Curb return alignments folder; as with the other alignment sub-folders, the small
            // icon matches the corresponding document type's small icon.
            m_imageCache[C3DObjectTypes.AeccFolderAlignmentsCurbReturn] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_CURB_RETURN_ALIGNMENTS,
                                                                                               C3DResourceImageIds.alignment_curb_return,
                                                                                               C3DResourceImageIds.alignment_curb_return_locked,
                                                                                               C3DResourceImageIds.CurbReturnAlignmentsFolder_128x128,
                                                                                               C3DResourceImageIds.CurbReturnAlignmentsFolder_128x128_Locked);

            // Rail alignments folder, registered last among the alignment folders; order of
            // registration has no effect on lookups because each key is distinct.
            m_imageCache[C3DObjectTypes.AeccFolderAlignmentsRail] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_RAIL_ALIGNMENTS,
                                                                                         C3DResourceImageIds.alignment_rail,
                                                                                         C3DResourceImageIds.alignment_rail_locked,
                                                                                         C3DResourceImageIds.RailAlignmentsFolder_128x128,
                                                                                         C3DResourceImageIds.RailAlignmentsFolder_128x128_Locked);


            // The profiles folder reuses the profile_design small icon also given to
            // AECCDBVALIGNMENT documents, with its own 128x128 folder images.
            m_imageCache[C3DObjectTypes.AeccFolderProfiles] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_PROFILES,
                                                                                   C3DResourceImageIds.profile_design,
                                                                                   C3DResourceImageIds.profile_design_locked,
                                                                                   C3DResourceImageIds.Profile_128x128,
                                                                                   C3DResourceImageIds.Profile_128x128_Locked);

            // Pipe network folder entry; its small locked id is pipe_network_locked, resolved in
            // getImage like any other id.
            m_imageCache[C3DObjectTypes.AeccFolderPipeNetworks] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_PIPE_NETWORKS,
                                                                                       C3DResourceImageIds.pipe_network,
                                                                                       C3DResourceImageIds.pipe_network_locked,
                                                                                       C3DResourceImageIds.PipeNetworkFolder_128x128,
                                                                                       C3DResourceImageIds.PipeNetworkFolder_128x128_Locked);

            // View frame group folder entry with locked variants for both sizes.
            m_imageCache[C3DObjectTypes.AeccFolderViewFrameGroups] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_VIEW_FRAME_GROUPS,
                                                                                          C3DResourceImageIds.view_frame_group,
                                                                                          C3DResourceImageIds.view_frame_group_locked,
                                                                                          C3DResourceImageIds.VFGFolder_128x128,
                                                                                          C3DResourceImageIds.VFGFolder_128x128_Locked);

            // Surfaces folder; its small icon is the TIN surface icon, the same one
            // AECCDBSURFACETIN documents use.
            m_imageCache[C3DObjectTypes.AeccFolderSurfaces] = new Civil3DImage(Civil3dResource.AECCB_STR_VAULT_FOLDER_SURFACES,
                                                                                   C3DResourceImageIds.surface_tin,
                                                                                   C3DResourceImageIds.surface_tin_locked,
                                                                                   C3DResourceImageIds.SurfacesFolder_128x128,
                                                                                   C3DResourceImageIds.SurfacesFolder_128x128_Locked);

            //Document / Vault Decendents
            m_imageCache[C3DObjectTypes.AeccDbAlignment] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_CENTERLINE,
                                                                                C3DResourceImageIds.alignment,
                                                                                C3DResourceImageIds.File_128_Alignment);

            // Deleted variant: display name is the centerline alignment name plus " " plus the
            // deleted word, with dedicated deleted bitmaps at both sizes.
            m_imageCache[C3DObjectTypes.AeccDbAlignment_Deleted] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_CENTERLINE + Whitespace + Civil3dResource.ID_DELETED,
                                                                                        C3DResourceImageIds.alignment_deleted,
                                                                                        C3DResourceImageIds.File_128_Alignment_Deleted);

            // Not-shared variant, built the same way as the deleted one but with
            // Civil3dResource.ID_NOT_SHARED as the suffix and the not-shared bitmaps.
            m_imageCache[C3DObjectTypes.AeccDbAlignment_Not_Shared] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_CENTERLINE + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                           C3DResourceImageIds.alignment_not_shared,
                                                                                           C3DResourceImageIds.File_128_Alignment_NotShared);

            // The MISC tag is shown with the utility alignment name and images; from here on every
            // document type repeats the plain, deleted, not-shared triple.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentMisc] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_UTILITY,
                                                                                    C3DResourceImageIds.alignment_utility,
                                                                                    C3DResourceImageIds.File_128_Alignment_Utility);

            // Deleted utility alignment; no locked ids, so even a locked request returns these
            // unlocked bitmaps.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentMisc_Deleted] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_UTILITY + Whitespace + Civil3dResource.ID_DELETED,
                                                                                            C3DResourceImageIds.alignment_utility_deleted,
                                                                                            C3DResourceImageIds.File_128_Alignment_Utility_Deleted);

            // Not-shared utility alignment; key AECCDBALIGNMENTMISC_NOT_SHARED, matched only when
            // the tag value normalizes to exactly this string.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentMisc_Not_Shared] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_UTILITY + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                               C3DResourceImageIds.alignment_utility_not_shared,
                                                                                               C3DResourceImageIds.File_128_Alignment_Utility_NotShared);

            // Offset alignment; its name comes from an AECCB_ resource string rather than the
            // AECCL_ ones used for centerline and utility alignments.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentOffset] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_OFFSET,
                                                                                      C3DResourceImageIds.alignment_offset,
                                                                                      C3DResourceImageIds.File_128_Alignment_Offset);

            // Deleted offset alignment, display name formed from the offset name, the space
            // separator and the deleted word.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentOffset_Deleted] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_OFFSET + Whitespace + Civil3dResource.ID_DELETED,
                                                                                              C3DResourceImageIds.alignment_offset_deleted,
                                                                                              C3DResourceImageIds.File_128_Alignment_Offset_Deleted);

            // Not-shared offset alignment with its own small and large not-shared bitmaps.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentOffset_Not_Shared] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_OFFSET + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                                 C3DResourceImageIds.alignment_offset_not_shared,
                                                                                                 C3DResourceImageIds.File_128_Alignment_Offset_NotShared);

            // Curb return alignment; the large image id is File_128_Alignment_Curb while the small
            // id keeps the longer curb_return name.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentCurbReturn] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_CURB_RETURN,
                                                                                          C3DResourceImageIds.alignment_curb_return,
                                                                                          C3DResourceImageIds.File_128_Alignment_Curb);

            // Deleted curb return alignment; the same naming split between small and large ids
            // applies.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentCurbReturn_Deleted] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_CURB_RETURN + Whitespace + Civil3dResource.ID_DELETED,
                                                                                                  C3DResourceImageIds.alignment_curb_return_deleted,
                                                                                                  C3DResourceImageIds.File_128_Alignment_Curb_Deleted);

            // Not-shared curb return alignment.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentCurbReturn_Not_Shared] = new Civil3DImage(Civil3dResource.AECCB_STR_ATOM_ALIGN_TYPE_CURB_RETURN + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                                     C3DResourceImageIds.alignment_curb_return_not_shared,
                                                                                                     C3DResourceImageIds.File_128_Alignment_Curb_NotShared);

            // Rail alignment triple, registered after curb return; the C3DObjectTypes constants
            // list it last among document types.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentRail] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_RAIL,
                                                                                    C3DResourceImageIds.alignment_rail,
                                                                                    C3DResourceImageIds.File_128_Alignment_Rail);

            // Deleted rail alignment.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentRail_Deleted] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_RAIL + Whitespace + Civil3dResource.ID_DELETED,
                                                                                            C3DResourceImageIds.alignment_rail_deleted,
                                                                                            C3DResourceImageIds.File_128_Alignment_Rail_Deleted);

            // Not-shared rail alignment.
            m_imageCache[C3DObjectTypes.AeccDbAlignmentRail_Not_Shared] = new Civil3DImage(Civil3dResource.AECCL_STR_ALIGN_TYPE_RAIL + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                               C3DResourceImageIds.alignment_rail_not_shared,
                                                                                               C3DResourceImageIds.File_128_Alignment_Rail_NotShared);

            // The VALIGNMENT tag is presented with the profile display name and the profile_design
            // small icon.
            m_imageCache[C3DObjectTypes.AeccDbVAlignment] = new Civil3DImage(Civil3dResource.AECCUIL_STR_PROFILE,
                                                                                 C3DResourceImageIds.profile_design,
                                                                                 C3DResourceImageIds.file_128_Profile);

            // Deleted profile; large ids for profiles start with lower-case file_128, which must
            // match the enum member names exactly.
            m_imageCache[C3DObjectTypes.AeccDbVAlignment_Deleted] = new Civil3DImage(Civil3dResource.AECCUIL_STR_PROFILE + Whitespace + Civil3dResource.ID_DELETED,
                                                                                          C3DResourceImageIds.profile_design_deleted,
                                                                                          C3DResourceImageIds.file_128_Profile_Deleted);

            // Not-shared profile.
            m_imageCache[C3DObjectTypes.AeccDbVAlignment_Not_Shared] = new Civil3DImage(Civil3dResource.AECCUIL_STR_PROFILE + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                             C3DResourceImageIds.profile_design_not_shared,
                                                                                             C3DResourceImageIds.file_128_Profile_NotShared);

            // TIN surface triple; its small id surface_tin is shared with the surfaces folder
            // entry.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceTin] = new Civil3DImage(Civil3dResource.AECCUIL_STR_TIN_SURFACE,
                                                                                 C3DResourceImageIds.surface_tin,
                                                                                 C3DResourceImageIds.File_128_Surface_Tin);

            // Deleted TIN surface.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceTin_Deleted] = new Civil3DImage(Civil3dResource.AECCUIL_STR_TIN_SURFACE + Whitespace + Civil3dResource.ID_DELETED,
                                                                                          C3DResourceImageIds.surface_tin_deleted,
                                                                                          C3DResourceImageIds.File_128_Surface_Tin_Deleted);

            // Not-shared TIN surface.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceTin_Not_Shared] = new Civil3DImage(Civil3dResource.AECCUIL_STR_TIN_SURFACE + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                             C3DResourceImageIds.surface_tin_not_shared,
                                                                                             C3DResourceImageIds.File_128_Surface_Tin_NotShared);

            // Grid surface triple; surface_grid has no locked id in the enum, which is consistent
            // with the three-argument constructor used for all document types.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceGrid] = new Civil3DImage(Civil3dResource.AECCUIL_STR_GRID_SURFACE,
                                                                                  C3DResourceImageIds.surface_grid,
                                                                                  C3DResourceImageIds.File_128_Surface_Grid);

            // Deleted grid surface.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceGrid_Deleted] = new Civil3DImage(Civil3dResource.AECCUIL_STR_GRID_SURFACE + Whitespace + Civil3dResource.ID_DELETED,
                                                                                           C3DResourceImageIds.surface_grid_deleted,
                                                                                           C3DResourceImageIds.File_128_Surface_Grid_Deleted);

            // Not-shared grid surface.
            m_imageCache[C3DObjectTypes.AeccDbSurfaceGrid_Not_Shared] = new Civil3DImage(Civil3dResource.AECCUIL_STR_GRID_SURFACE + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                              C3DResourceImageIds.surface_grid_not_shared,
                                                                                              C3DResourceImageIds.File_128_Surface_Grid_NotShared);

            // Pipe network triple; its small icon is the same pipe_network id as the pipe network
            // folder entry.
            m_imageCache[C3DObjectTypes.AeccDbNetwork] = new Civil3DImage(Civil3dResource.AECCUIN_STR_PIPE_NETWORK,
                                                                              C3DResourceImageIds.pipe_network,
                                                                              C3DResourceImageIds.File_128_PipeNetwork);

            // Deleted pipe network.
            m_imageCache[C3DObjectTypes.AeccDbNetwork_Deleted] = new Civil3DImage(Civil3dResource.AECCUIN_STR_PIPE_NETWORK + Whitespace + Civil3dResource.ID_DELETED,
                                                                                       C3DResourceImageIds.pipe_network_deleted,
                                                                                       C3DResourceImageIds.File_128_PipeNetwork_Deleted);

            // Not-shared pipe network.
            m_imageCache[C3DObjectTypes.AeccDbNetwork_Not_Shared] = new Civil3DImage(Civil3dResource.AECCUIN_STR_PIPE_NETWORK + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                          C3DResourceImageIds.pipe_network_not_shared,
                                                                                          C3DResourceImageIds.File_128_PipeNetwork_NotShared);

            // View frame group triple; the display name comes from a property-palette resource
            // string rather than a UI string.
            m_imageCache[C3DObjectTypes.AeccDbViewFrameGroup] = new Civil3DImage(Civil3dResource.AECCPP_STR_DISPLAYNAME_AECCDBVIEWFRAMEGROUP,
                                                                                     C3DResourceImageIds.view_frame_group,
                                                                                     C3DResourceImageIds.File_128_VFG);

            // Deleted view frame group.
            m_imageCache[C3DObjectTypes.AeccDbViewFrameGroup_Deleted] = new Civil3DImage(Civil3dResource.AECCPP_STR_DISPLAYNAME_AECCDBVIEWFRAMEGROUP + Whitespace + Civil3dResource.ID_DELETED,
                                                                                              C3DResourceImageIds.view_frame_group_deleted,
                                                                                              C3DResourceImageIds.File_128_VFG_Deleted);

            // Not-shared view frame group, the last registration; after this the map is complete
            // and is never modified again.
            m_imageCache[C3DObjectTypes.AeccDbViewFrameGroup_Not_Shared] = new Civil3DImage(Civil3dResource.AECCPP_STR_DISPLAYNAME_AECCDBVIEWFRAMEGROUP + Whitespace + Civil3dResource.ID_NOT_SHARED,
                                                                                                 C3DResourceImageIds.view_frame_group_not_shared,
                                                                                                 C3DResourceImageIds.File_128_VFG_NotShared);
        }

        #region IPropertyExtensionProvider Members

        /// <summary>
        /// Entity class ids this provider is applied to; a new two-element array is built on every
        /// read, so callers may keep or change it.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get { return new string[] { "FILE", "FLDR" }; }
        }

        /// <summary>
        /// Contributes no property definitions of its own and returns null; this provider only
        /// alters the values of existing definitions.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            return null;
        }

        /// <summary>
        /// Links EntityIcon and Thumbnail to TypeTag. Without TypeTag nothing is changed; each of
        /// the other two is decorated only if present, so one may be linked while the other is
        /// absent.
        /// </summary>
        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            PropertyDefinition iconPropDef = existingPropDefs["EntityIcon"];
            PropertyDefinition thumbnailPropDef = existingPropDefs["Thumbnail"];
            PropertyDefinition typeTagPropDef = existingPropDefs[TypeTagPropertyName];

            // Checked first because both AddDependency calls need a definition to depend on.
            if (typeTagPropDef == null) { return; }

            if (iconPropDef != null)
            {
                // Registers TypeTag as something the icon depends on; PostGetPropertyValues reads
                // the TypeTag value for every entity to choose the icon.
                iconPropDef.AddDependency(typeTagPropDef);
                // Only the icon definition is switched to the Standard retrieval algorithm, with a
                // null second argument; the thumbnail keeps whatever algorithm it already had.
                iconPropDef.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Standard, null);
            }

            if (thumbnailPropDef != null)
            {
                // The thumbnail also depends on TypeTag, since its image is chosen from the same
                // tag value as the icon.
                thumbnailPropDef.AddDependency(typeTagPropDef);
            }
        }

        /// <summary>
        /// Intentionally empty: nothing needs preparing, because the images are chosen only from
        /// values that exist after retrieval.
        /// </summary>
        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
        }

        /// <summary>
        /// Runs after the standard values are filled in and overwrites them per entity. An entity
        /// keeps its existing icon and thumbnail when its TypeTag is null, empty or not a string,
        /// when it is neither a Folder nor a FileIteration, or when its tag has no entry in the
        /// map.
        /// </summary>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Icon and thumbnail definitions are taken from propDefs, so only those the caller
            // asked for are written.
            PropertyDefinition iconPropDef = propDefs["EntityIcon"];
            PropertyDefinition thumbnailPropDef = propDefs["Thumbnail"];
            // TypeTag is resolved through the connection's PropertyManager by system name, so this
            // step does not depend on propDefs containing it.
            PropertyDefinition typeTagPropDef = vltConn.PropertyManager.GetPropertyDefinitionBySystemName(TypeTagPropertyName);
            // Nothing to write when neither the icon nor the thumbnail was requested.
            if ((iconPropDef == null) && (thumbnailPropDef == null)) { return; }
            // Without a TypeTag definition no tag value can be read, so every entity keeps its
            // current values.
            if (typeTagPropDef == null) { return; }

            foreach (IEntity entity in entities)
            {
                // The as-cast yields null for any non-string value, which the following
                // IsNullOrEmpty test then skips like a missing tag.
                string typeTagValue = resultValues.GetValue(entity, typeTagPropDef) as string;
                if (!string.IsNullOrEmpty(typeTagValue))
                {
                    if (iconPropDef != null)
                    {
                        // false selects the small image for the icon, e.g. a locked
                        // AECCFOLDERPOINTS folder resolves to point_locked.
                        ImageInfo imageInfo = getImageInfoForEntity(entity, typeTagValue, false);
                        if (imageInfo != null)
                        {
                            // The ImageInfo itself becomes the property value, so it is not
                            // disposed here; the result set holds it.
                            resultValues.SetValue(entity, iconPropDef, imageInfo);
                        }
                    }

                    if (thumbnailPropDef != null)
                    {
                        // true selects the 128x128 image for the thumbnail; this is a second,
                        // separate ImageInfo from the one stored as the icon.
                        ImageInfo imageInfo = getImageInfoForEntity(entity, typeTagValue, true);
                        if (imageInfo != null)
                        {
                            // The thumbnail is stored as a byte array built by
                            // ImageUtils.ImageToBytes and tagged as an Icon-type thumbnail, not as
                            // the ImageInfo.
                            resultValues.SetValue(entity, thumbnailPropDef, new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, ImageUtils.ImageToBytes(imageInfo.Image)));
                            // Disposed because only the bytes from the previous line are kept; the
                            // icon's ImageInfo is a different object and is unaffected.
                            imageInfo.Dispose();
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Only folders and file iterations are handled; any other entity returns null, which the
        /// caller treats as no change. The locked flag comes only from folders, so files are always
        /// asked for unlocked images, matching their descriptors, which carry no locked ids.
        /// </summary>
        private ImageInfo getImageInfoForEntity(IEntity entity, string typeTagValue, bool largeImage)
        {
            Folder f = entity as Folder;
            FileIteration fi = entity as FileIteration;
            if (f == null && fi == null)
                return null;

            // For a FileIteration, f is null and isLocked is false without touching any file
            // state.
            bool isLocked = f == null ? false : f.Locked;
            return getImageForTag(typeTagValue, largeImage, isLocked);
        }


        /// <summary>
        /// Looks up the descriptor for a raw tag value. The value is upper-cased and trimmed first,
        /// so " aeccDbNetwork " becomes "AECCDBNETWORK" and matches. An unknown tag returns null.
        /// propertyValue must not be null; the only caller passes a non-empty string.
        /// </summary>
        private ImageInfo getImageForTag(string propertyValue, bool largeIcon, bool locked)
        {
            ImageInfo retVal = null;

            // ToUpper without arguments uses the current culture's casing rules; the keys are
            // plain ASCII upper case.
            string propertyValueKey = propertyValue.ToUpper().Trim();

            Civil3DImage img = null;
            if (m_imageCache.TryGetValue(propertyValueKey, out img))
            {
                // The descriptor decides between small, large, locked and unlocked; this method
                // only passes the flags through.
                retVal = img.GetImage(largeIcon, locked);
            }
            return retVal;
        }

        #region Civil 3D Image Helper
        /// <summary>
        /// Returns a new clone of the bitmap for a resource id, or null for None or an id without a
        /// case. The first request for an id reads it from Civil3dResource and stores it in
        /// m_ResourceImages; later requests clone the stored instance. The whole method runs under
        /// a lock on the shared dictionary, so concurrent calls cannot add the same key twice,
        /// which Dictionary.Add would reject with an exception.
        /// </summary>
        internal static Image getImage(C3DResourceImageIds resourceImage)
        {
            Image img = null;
            lock (m_ResourceImages)
            {
                if (m_ResourceImages.TryGetValue(resourceImage, out img))
                {
                    // A clone is returned so the caller owns it and may dispose it without
                    // touching the stored instance that later calls clone from.
                    return (Image)img.Clone();
                }

                // Maps each enum member to the Civil3dResource property of the same name; a member
                // added to the enum without a case here falls to default and yields null.
                switch (resourceImage)
                {
                    case C3DResourceImageIds.project:
                        img = Civil3dResource.project;
                        break;
                    case C3DResourceImageIds.project_locked:
                        img = Civil3dResource.project_locked;
                        break;
                    case C3DResourceImageIds.ProjectFolder_128x128:
                        img = Civil3dResource.ProjectFolder_128x128;
                        break;
                    case C3DResourceImageIds.ProjectFolder_128x128_Locked:
                        img = Civil3dResource.ProjectFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.civil_3d_data:
                        img = Civil3dResource.civil_3d_data;
                        break;
                    case C3DResourceImageIds.civil_3d_data_locked:
                        img = Civil3dResource.civil_3d_data_locked;
                        break;
                    case C3DResourceImageIds.C3DDataFolder_128x128:
                        img = Civil3dResource.C3DDataFolder_128x128;
                        break;
                    case C3DResourceImageIds.C3DDataFolder_128x128_Locked:
                        img = Civil3dResource.C3DDataFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.point:
                        img = Civil3dResource.point;
                        break;
                    case C3DResourceImageIds.point_locked:
                        img = Civil3dResource.point_locked;
                        break;
                    case C3DResourceImageIds.PointsFolder_128x128:
                        img = Civil3dResource.PointsFolder_128x128;
                        break;
                    case C3DResourceImageIds.PointsFolder_128x128_Locked:
                        img = Civil3dResource.PointsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.survey_database:
                        img = Civil3dResource.survey_database;
                        break;
                    case C3DResourceImageIds.survey_database_locked:
                        img = Civil3dResource.survey_database_locked;
                        break;
                    case C3DResourceImageIds.SurveyFolder_128x128:
                        img = Civil3dResource.SurveyFolder_128x128;
                        break;
                    case C3DResourceImageIds.SurveyFolder_128x128_Locked:
                        img = Civil3dResource.SurveyFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.alignment:
                        img = Civil3dResource.alignment;
                        break;
                    case C3DResourceImageIds.alignment_locked:
                        img = Civil3dResource.alignment_locked;
                        break;
                    case C3DResourceImageIds.AlignmentsFolder_128x128:
                        img = Civil3dResource.AlignmentsFolder_128x128;
                        break;
                    case C3DResourceImageIds.AlignmentsFolder_128x128_Locked:
                        img = Civil3dResource.AlignmentsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.alignment_utility:
                        img = Civil3dResource.alignment_utility;
                        break;
                    case C3DResourceImageIds.alignment_utility_locked:
                        img = Civil3dResource.alignment_utility_locked;
                        break;
                    case C3DResourceImageIds.UtilitiesAlignmentsFolder_128x128:
                        img = Civil3dResource.UtilitiesAlignmentsFolder_128x128;
                        break;
                    case C3DResourceImageIds.UtilitiesAlignmentsFolder_128x128_Locked:
                        img = Civil3dResource.UtilitiesAlignmentsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.alignment_offset:
                        img = Civil3dResource.alignment_offset;
                        break;
                    case C3DResourceImageIds.alignment_offset_locked:
                        img = Civil3dResource.alignment_offset_locked;
                        break;
                    case C3DResourceImageIds.OffsetAlignmentsFolder_128x128:
                        img = Civil3dResource.OffsetAlignmentsFolder_128x128;
                        break;
                    case C3DResourceImageIds.OffsetAlignmentsFolder_128x128_Locked:
                        img = Civil3dResource.OffsetAlignmentsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.alignment_curb_return:
                        img = Civil3dResource.alignment_curb_return;
                        break;
                    case C3DResourceImageIds.alignment_curb_return_locked:
                        img = Civil3dResource.alignment_curb_return_locked;
                        break;
                    case C3DResourceImageIds.CurbReturnAlignmentsFolder_128x128:
                        img = Civil3dResource.CurbReturnAlignmentsFolder_128x128;
                        break;
                    case C3DResourceImageIds.CurbReturnAlignmentsFolder_128x128_Locked:
                        img = Civil3dResource.CurbReturnAlignmentsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.alignment_rail:
                        img = Civil3dResource.alignment_rail;
                        break;
                    case C3DResourceImageIds.alignment_rail_locked:
                        img = Civil3dResource.alignment_rail_locked;
                        break;
                    case C3DResourceImageIds.RailAlignmentsFolder_128x128:
                        img = Civil3dResource.RailAlignmentsFolder_128x128;
                        break;
                    case C3DResourceImageIds.RailAlignmentsFolder_128x128_Locked:
                        img = Civil3dResource.RailAlignmentsFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.profile_design:
                        img = Civil3dResource.profile_design;
                        break;
                    case C3DResourceImageIds.profile_design_locked:
                        img = Civil3dResource.profile_design_locked;
                        break;
                    case C3DResourceImageIds.Profile_128x128:
                        img = Civil3dResource.Profile_128x128;
                        break;
                    case C3DResourceImageIds.Profile_128x128_Locked:
                        img = Civil3dResource.Profile_128x128_Locked;
                        break;
                    case C3DResourceImageIds.pipe_network:
                        img = Civil3dResource.pipe_network;
                        break;
                    case C3DResourceImageIds.pipe_network_locked:
                        img = Civil3dResource.pipe_network;
                        break;
                    case C3DResourceImageIds.PipeNetworkFolder_128x128:
                        img = Civil3dResource.PipeNetworkFolder_128x128;
                        break;
                    case C3DResourceImageIds.PipeNetworkFolder_128x128_Locked:
                        img = Civil3dResource.PipeNetworkFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.view_frame_group:
                        img = Civil3dResource.view_frame_group;
                        break;
                    case C3DResourceImageIds.view_frame_group_locked:
                        img = Civil3dResource.view_frame_group_locked;
                        break;
                    case C3DResourceImageIds.VFGFolder_128x128:
                        img = Civil3dResource.VFGFolder_128x128;
                        break;
                    case C3DResourceImageIds.VFGFolder_128x128_Locked:
                        img = Civil3dResource.VFGFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.surface_tin:
                        img = Civil3dResource.surface_tin;
                        break;
                    case C3DResourceImageIds.surface_tin_locked:
                        img = Civil3dResource.surface_tin_locked;
                        break;
                    case C3DResourceImageIds.SurfacesFolder_128x128:
                        img = Civil3dResource.SurfacesFolder_128x128;
                        break;
                    case C3DResourceImageIds.SurfacesFolder_128x128_Locked:
                        img = Civil3dResource.SurfacesFolder_128x128_Locked;
                        break;
                    case C3DResourceImageIds.File_128_Alignment:
                        img = Civil3dResource.File_128_Alignment;
                        break;
                    case C3DResourceImageIds.alignment_deleted:
                        img = Civil3dResource.alignment_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Deleted:
                        img = Civil3dResource.File_128_Alignment_Deleted;
                        break;
                    case C3DResourceImageIds.alignment_not_shared:
                        img = Civil3dResource.alignment_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_NotShared:
                        img = Civil3dResource.File_128_Alignment_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Utility:
                        img = Civil3dResource.File_128_Alignment_Utility;
                        break;
                    case C3DResourceImageIds.alignment_utility_deleted:
                        img = Civil3dResource.alignment_utility_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Utility_Deleted:
                        img = Civil3dResource.File_128_Alignment_Utility_Deleted;
                        break;
                    case C3DResourceImageIds.alignment_utility_not_shared:
                        img = Civil3dResource.alignment_utility_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Utility_NotShared:
                        img = Civil3dResource.File_128_Alignment_Utility_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Offset:
                        img = Civil3dResource.File_128_Alignment_Offset;
                        break;
                    case C3DResourceImageIds.alignment_offset_deleted:
                        img = Civil3dResource.alignment_offset_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Offset_Deleted:
                        img = Civil3dResource.File_128_Alignment_Offset_Deleted;
                        break;
                    case C3DResourceImageIds.alignment_offset_not_shared:
                        img = Civil3dResource.alignment_offset_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Offset_NotShared:
                        img = Civil3dResource.File_128_Alignment_Offset_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Curb:
                        img = Civil3dResource.File_128_Alignment_Curb;
                        break;
                    case C3DResourceImageIds.alignment_curb_return_deleted:
                        img = Civil3dResource.alignment_curb_return_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Curb_Deleted:
                        img = Civil3dResource.File_128_Alignment_Curb_Deleted;
                        break;
                    case C3DResourceImageIds.alignment_curb_return_not_shared:
                        img = Civil3dResource.alignment_curb_return_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Curb_NotShared:
                        img = Civil3dResource.File_128_Alignment_Curb_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Rail:
                        img = Civil3dResource.File_128_Alignment_Rail;
                        break;
                    case C3DResourceImageIds.alignment_rail_deleted:
                        img = Civil3dResource.alignment_rail_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Rail_Deleted:
                        img = Civil3dResource.File_128_Alignment_Rail_Deleted;
                        break;
                    case C3DResourceImageIds.alignment_rail_not_shared:
                        img = Civil3dResource.alignment_rail_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Alignment_Rail_NotShared:
                        img = Civil3dResource.File_128_Alignment_Rail_NotShared;
                        break;
                    case C3DResourceImageIds.file_128_Profile:
                        img = Civil3dResource.file_128_Profile;
                        break;
                    case C3DResourceImageIds.profile_design_deleted:
                        img = Civil3dResource.profile_design_deleted;
                        break;
                    case C3DResourceImageIds.file_128_Profile_Deleted:
                        img = Civil3dResource.file_128_Profile_Deleted;
                        break;
                    case C3DResourceImageIds.profile_design_not_shared:
                        img = Civil3dResource.profile_design_not_shared;
                        break;
                    case C3DResourceImageIds.file_128_Profile_NotShared:
                        img = Civil3dResource.file_128_Profile_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Tin:
                        img = Civil3dResource.File_128_Surface_Tin;
                        break;
                    case C3DResourceImageIds.surface_tin_deleted:
                        img = Civil3dResource.surface_tin_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Tin_Deleted:
                        img = Civil3dResource.File_128_Surface_Tin_Deleted;
                        break;
                    case C3DResourceImageIds.surface_tin_not_shared:
                        img = Civil3dResource.surface_tin_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Tin_NotShared:
                        img = Civil3dResource.File_128_Surface_Tin_NotShared;
                        break;
                    case C3DResourceImageIds.surface_grid:
                        img = Civil3dResource.surface_grid;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Grid:
                        img = Civil3dResource.File_128_Surface_Grid;
                        break;
                    case C3DResourceImageIds.surface_grid_deleted:
                        img = Civil3dResource.surface_grid_deleted;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Grid_Deleted:
                        img = Civil3dResource.File_128_Surface_Grid_Deleted;
                        break;
                    case C3DResourceImageIds.surface_grid_not_shared:
                        img = Civil3dResource.surface_grid_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_Surface_Grid_NotShared:
                        img = Civil3dResource.File_128_Surface_Grid_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_PipeNetwork:
                        img = Civil3dResource.File_128_PipeNetwork;
                        break;
                    case C3DResourceImageIds.pipe_network_deleted:
                        img = Civil3dResource.pipe_network_deleted;
                        break;
                    case C3DResourceImageIds.File_128_PipeNetwork_Deleted:
                        img = Civil3dResource.File_128_PipeNetwork_Deleted;
                        break;
                    case C3DResourceImageIds.pipe_network_not_shared:
                        img = Civil3dResource.pipe_network_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_PipeNetwork_NotShared:
                        img = Civil3dResource.File_128_PipeNetwork_NotShared;
                        break;
                    case C3DResourceImageIds.File_128_VFG:
                        img = Civil3dResource.File_128_VFG;
                        break;
                    case C3DResourceImageIds.view_frame_group_deleted:
                        img = Civil3dResource.view_frame_group_deleted;
                        break;
                    case C3DResourceImageIds.File_128_VFG_Deleted:
                        img = Civil3dResource.File_128_VFG_Deleted;
                        break;
                    case C3DResourceImageIds.view_frame_group_not_shared:
                        img = Civil3dResource.view_frame_group_not_shared;
                        break;
                    case C3DResourceImageIds.File_128_VFG_NotShared:
                        img = Civil3dResource.File_128_VFG_NotShared;
                        break;
                    // None, and any id without a case, leaves img null.
                    default:
                        break;
                }

                // Returns before caching, so nothing is stored for a missing image and a later
                // request for the same id runs the switch again.
                if (img == null)
                    return null;

                //Cache the image
                m_ResourceImages.Add(resourceImage, img);
                // The freshly loaded instance stays in the cache and only a clone leaves this
                // method, the same ownership rule as the cache-hit path.
                return (Image)img.Clone();
            }
        }

        /// <summary>
        /// Shared by all provider instances and used as the lock object in getImage; entries are
        /// added on first use and never removed, so at most one stored bitmap exists per resource
        /// id.
        /// </summary>
        static Dictionary<C3DResourceImageIds, Image> m_ResourceImages = new Dictionary<C3DResourceImageIds, Image>();

        /// <summary>
        /// Tag strings used as keys of m_imageCache. Each must already be upper case and
        /// untrimmable, because getImageForTag normalizes the incoming value, never the keys.
        /// </summary>
        public class C3DObjectTypes
        {
            /// <summary>
            /// Document types come in triples: the plain tag plus _DELETED and _NOT_SHARED suffixed
            /// variants, each registered as its own key.
            /// </summary>
            public const string AeccDbAlignment = "AECCDBALIGNMENT";
            public const string AeccDbAlignment_Deleted = "AECCDBALIGNMENT_DELETED";
            public const string AeccDbAlignment_Not_Shared = "AECCDBALIGNMENT_NOT_SHARED";

            public const string AeccDbAlignmentMisc = "AECCDBALIGNMENTMISC";
            public const string AeccDbAlignmentMisc_Deleted = "AECCDBALIGNMENTMISC_DELETED";
            public const string AeccDbAlignmentMisc_Not_Shared = "AECCDBALIGNMENTMISC_NOT_SHARED";

            public const string AeccDbAlignmentOffset = "AECCDBALIGNMENTOFFSET";
            public const string AeccDbAlignmentOffset_Deleted = "AECCDBALIGNMENTOFFSET_DELETED";
            public const string AeccDbAlignmentOffset_Not_Shared = "AECCDBALIGNMENTOFFSET_NOT_SHARED";

            public const string AeccDbAlignmentCurbReturn = "AECCDBALIGNMENTCURBRETURN";
            public const string AeccDbAlignmentCurbReturn_Deleted = "AECCDBALIGNMENTCURBRETURN_DELETED";
            public const string AeccDbAlignmentCurbReturn_Not_Shared = "AECCDBALIGNMENTCURBRETURN_NOT_SHARED";

            public const string AeccDbVAlignment = "AECCDBVALIGNMENT";
            public const string AeccDbVAlignment_Deleted = "AECCDBVALIGNMENT_DELETED";
            public const string AeccDbVAlignment_Not_Shared = "AECCDBVALIGNMENT_NOT_SHARED";

            public const string AeccDbSurfaceTin = "AECCDBSURFACETIN";
            public const string AeccDbSurfaceTin_Deleted = "AECCDBSURFACETIN_DELETED";
            public const string AeccDbSurfaceTin_Not_Shared = "AECCDBSURFACETIN_NOT_SHARED";

            public const string AeccDbSurfaceGrid = "AECCDBSURFACEGRID";
            public const string AeccDbSurfaceGrid_Deleted = "AECCDBSURFACEGRID_DELETED";
            public const string AeccDbSurfaceGrid_Not_Shared = "AECCDBSURFACEGRID_NOT_SHARED";

            public const string AeccDbNetwork = "AECCDBNETWORK";
            public const string AeccDbNetwork_Deleted = "AECCDBNETWORK_DELETED";
            public const string AeccDbNetwork_Not_Shared = "AECCDBNETWORK_NOT_SHARED";

            public const string AeccDbViewFrameGroup = "AECCDBVIEWFRAMEGROUP";
            public const string AeccDbViewFrameGroup_Deleted = "AECCDBVIEWFRAMEGROUP_DELETED";
            public const string AeccDbViewFrameGroup_Not_Shared = "AECCDBVIEWFRAMEGROUP_NOT_SHARED";

            public const string AeccDbAlignmentRail = "AECCDBALIGNMENTRAIL";
            public const string AeccDbAlignmentRail_Deleted = "AECCDBALIGNMENTRAIL_DELETED";
            public const string AeccDbAlignmentRail_Not_Shared = "AECCDBALIGNMENTRAIL_NOT_SHARED";


            //Non-Document Object Types
            //The Folders
            public const string AeccFolderProject = "AECCFOLDERPROJECT";
            /// <summary>
            /// Folder tags have no deleted or not-shared variants; each is a single key, registered
            /// with locked images.
            /// </summary>
            public const string AeccFolderCivil3DData = "AECCFOLDERCIVIL3DDATA";
            public const string AeccFolderPoints = "AECCFOLDERPOINTS";
            public const string AeccFolderSurveyDatabase = "AECCFOLDERSURVEYDATABASE";
            public const string AeccFolderAlignments = "AECCFOLDERALIGNMENTS";
            public const string AeccFolderAlignmentsCenterLine = "AECCFOLDERALIGNMENTSCENTERLINE";
            public const string AeccFolderAlignmentsMiscellaneous = "AECCFOLDERALIGNMENTSMISCELLANEOUS";
            public const string AeccFolderAlignmentsOffset = "AECCFOLDERALIGNMENTSOFFSET";
            public const string AeccFolderAlignmentsCurbReturn = "AECCFOLDERALIGNMENTSCURBRETURN";
            public const string AeccFolderProfiles = "AECCFOLDERPROFILES";
            public const string AeccFolderPipeNetworks = "AECCFOLDERPIPENETWORKS";
            public const string AeccFolderViewFrameGroups = "AECCFOLDERVIEWFRAMEGROUPS";
            public const string AeccFolderSurfaces = "AECCFOLDERSURFACES";
            public const string AeccFolderAlignmentsRail = "AECCFOLDERALIGNMENTSRAIL";
        }

        /// <summary>
        /// Describes how one tag is shown: a display name plus up to four resource ids. Bitmaps are
        /// not loaded until GetImage calls getImage, and ids are held instead of images so each
        /// call gets a fresh clone.
        /// </summary>
        class Civil3DImage
        {
            C3DResourceImageIds m_small;
            C3DResourceImageIds m_smallLocked;
            C3DResourceImageIds m_large;
            C3DResourceImageIds m_largeLocked;

            /// <summary>
            /// Returned as the text part of every ImageInfo, whichever size or lock variant is
            /// chosen.
            /// </summary>
            string m_displayName;

            /// <summary>
            /// Full form used for folder tags, where each size has its own locked id.
            /// </summary>
            public Civil3DImage(string displayName, C3DResourceImageIds small, C3DResourceImageIds smallLocked, C3DResourceImageIds large, C3DResourceImageIds largeLocked)
            {
                m_displayName = displayName;
                m_small = small;
                m_smallLocked = smallLocked;
                m_large = large;
                m_largeLocked = largeLocked;
            }

            /// <summary>
            /// Short form used for document tags; both locked ids are set to None so GetImage
            /// always falls through to the unlocked images.
            /// </summary>
            public Civil3DImage(string displayName, C3DResourceImageIds small, C3DResourceImageIds large)
            {
                m_displayName = displayName;
                m_small = small;
                m_smallLocked = C3DResourceImageIds.None;
                m_large = large;
                m_largeLocked = C3DResourceImageIds.None;
            }

            /// <summary>
            /// Chooses the image: a locked request first tries the locked id of the requested size,
            /// and if that id is None or its bitmap cannot be loaded, falls back to the unlocked id
            /// of that size. For example a document tag asked for small and locked has smallLocked
            /// None and returns its small image, while a locked folder asked for large returns its
            /// large locked image.
            /// </summary>
            public ImageInfo GetImage(bool large, bool locked)
            {
                lock (this)
                {
                    string retStr = m_displayName;
                    Image retImg = null;

                    //Check for locked icon
                    if ((locked == true) && (large == true) && (m_largeLocked != C3DResourceImageIds.None))
                        retImg = Civil3DPropertyExtensions.getImage(m_largeLocked);
                    else if ((locked == true) && (large == false) && (m_smallLocked != C3DResourceImageIds.None))
                        retImg = Civil3DPropertyExtensions.getImage(m_smallLocked);

                    // Reached for every unlocked request and for every locked one whose locked
                    // image was unavailable.
                    if (retImg == null)
                    {
                        if (large == true)
                            retImg = Civil3DPropertyExtensions.getImage(m_large);
                        else
                            retImg = Civil3DPropertyExtensions.getImage(m_small);
                    }

                    // Each call builds a new ImageInfo around a newly cloned bitmap, so the caller
                    // owns the result; the Image may be null when getImage had no bitmap for the
                    // id.
                    return new ImageInfo(retStr, retImg);
                }
            }

        }

        /// <summary>
        /// Names of embedded bitmaps. None is the zero value and means no image; every other member
        /// has a matching case in getImage and a Civil3dResource property of the same name.
        /// </summary>
        internal enum C3DResourceImageIds
        {
            /// <summary>
            /// Sentinel stored by the three-argument Civil3DImage constructor for absent locked
            /// variants; getImage has no case for it and returns null.
            /// </summary>
            None = 0,
            project,
            project_locked,
            ProjectFolder_128x128,
            ProjectFolder_128x128_Locked,
            civil_3d_data,
            civil_3d_data_locked,
            C3DDataFolder_128x128,
            C3DDataFolder_128x128_Locked,
            point,
            point_locked,
            PointsFolder_128x128,
            PointsFolder_128x128_Locked,
            survey_database,
            survey_database_locked,
            SurveyFolder_128x128,
            SurveyFolder_128x128_Locked,
            alignment,
            alignment_locked,
            AlignmentsFolder_128x128,
            AlignmentsFolder_128x128_Locked,
            alignment_utility,
            alignment_utility_locked,
            UtilitiesAlignmentsFolder_128x128,
            UtilitiesAlignmentsFolder_128x128_Locked,
            alignment_offset,
            alignment_offset_locked,
            OffsetAlignmentsFolder_128x128,
            OffsetAlignmentsFolder_128x128_Locked,
            alignment_curb_return,
            alignment_curb_return_locked,
            CurbReturnAlignmentsFolder_128x128,
            CurbReturnAlignmentsFolder_128x128_Locked,
            alignment_rail,
            alignment_rail_locked,
            RailAlignmentsFolder_128x128,
            RailAlignmentsFolder_128x128_Locked,
            profile_design,
            profile_design_locked,
            Profile_128x128,
            Profile_128x128_Locked,
            pipe_network,
            pipe_network_locked,
            PipeNetworkFolder_128x128,
            PipeNetworkFolder_128x128_Locked,
            view_frame_group,
            view_frame_group_locked,
            VFGFolder_128x128,
            VFGFolder_128x128_Locked,
            surface_tin,
            surface_tin_locked,
            SurfacesFolder_128x128,
            SurfacesFolder_128x128_Locked,
            File_128_Alignment,
            alignment_deleted,
            File_128_Alignment_Deleted,
            alignment_not_shared,
            File_128_Alignment_NotShared,
            File_128_Alignment_Utility,
            alignment_utility_deleted,
            File_128_Alignment_Utility_Deleted,
            alignment_utility_not_shared,
            File_128_Alignment_Utility_NotShared,
            File_128_Alignment_Offset,
            alignment_offset_deleted,
            File_128_Alignment_Offset_Deleted,
            alignment_offset_not_shared,
            File_128_Alignment_Offset_NotShared,
            File_128_Alignment_Curb,
            alignment_curb_return_deleted,
            File_128_Alignment_Curb_Deleted,
            alignment_curb_return_not_shared,
            File_128_Alignment_Curb_NotShared,
            File_128_Alignment_Rail,
            alignment_rail_deleted,
            File_128_Alignment_Rail_Deleted,
            alignment_rail_not_shared,
            File_128_Alignment_Rail_NotShared,
            file_128_Profile,
            profile_design_deleted,
            file_128_Profile_Deleted,
            profile_design_not_shared,
            file_128_Profile_NotShared,
            File_128_Surface_Tin,
            surface_tin_deleted,
            File_128_Surface_Tin_Deleted,
            surface_tin_not_shared,
            File_128_Surface_Tin_NotShared,
            surface_grid,
            File_128_Surface_Grid,
            surface_grid_deleted,
            File_128_Surface_Grid_Deleted,
            surface_grid_not_shared,
            File_128_Surface_Grid_NotShared,
            File_128_PipeNetwork,
            pipe_network_deleted,
            File_128_PipeNetwork_Deleted,
            pipe_network_not_shared,
            File_128_PipeNetwork_NotShared,
            File_128_VFG,
            view_frame_group_deleted,
            File_128_VFG_Deleted,
            view_frame_group_not_shared,
            File_128_VFG_NotShared
        }
        #endregion
    }
}
