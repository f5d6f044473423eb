/*
 * Gives lazy access to a sewer section, its start and end manholes and their covers, and writes
 * back only the ones that were read and changed. The getters record each access in a flag, and the
 * Update methods check that flag first, so a feature that was never read is not fetched or saved.
 * Covers fall back to the manhole's geometry feature when no cover is supplied. Covers are saved
 * with geometry, while manholes and the section are saved without it. Priorities is a map held
 * alongside for callers and is not used here.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Delegates;

using Section = Autodesk.Map.IM.Modules.WasteWater.API.Section;
using NodeFeature = Autodesk.Map.IM.Modules.WasteWater.API.NodeFeature;


namespace Autodesk.Map.IM.Modules.WasteWater;


internal class ComputeSectionAttributeData
{
    readonly Lazy<Section> section;

    /// <summary>
    /// Set only by the matching getter and read only by the matching Update method; once set it
    /// stays set.
    /// </summary>
    bool sectionAccessed = false;

    readonly Lazy<NodeFeature> startManhole;

    bool startManholeAccessed = false;

    readonly Lazy<NodeFeature> endManhole;

    bool endManholeAccessed = false;

    readonly Lazy<Feature> startCover;

    bool startCoverAccessed = false;

    readonly Lazy<Feature> endCover;

    bool endCoverAccessed = false;

    HashMap<ComputeSectionAttribute, ComputeSectionAttributePriority> priorities;

    internal ComputeSectionAttributeData(
        Lazy<Section> section,
        Lazy<NodeFeature> startManhole,
        Lazy<NodeFeature> endManhole,
        Lazy<Feature> startCover,
        Lazy<Feature> endCover)
    {
        // A null argument becomes an accessor that yields null, so the getters can always call
        // Invoke and simply return null for that feature.
        this.section = section ?? new Lazy<Section>(() => null);
        this.startManhole = startManhole ?? new Lazy<NodeFeature>(() => null);
        this.endManhole = endManhole ?? new Lazy<NodeFeature>(() => null);
        this.startCover = startCover ?? new Lazy<Feature>(() => null);
        this.endCover = endCover ?? new Lazy<Feature>(() => null);
    }

    internal Feature EndCover
    {
        get
        {
            // The flag is set before the lookup, so a read that returns null still counts as an
            // access.
            endCoverAccessed = true;
            Feature endCover = this.endCover.Invoke();
            if (endCover != null)
                return endCover;
            else
            {
                // With no cover given, the end manhole's point geometry feature stands in as the
                // cover, so UpdateEndCover then saves that feature, geometry included.
                NodeFeature endManhole = this.endManhole.Invoke();
                if (endManhole != null)
                    return endManhole.UtilityPoint.GeomFeature;
                else
                    return null;
            }
        }
    }

    internal Feature StartCover
    {
        get
        {
            startCoverAccessed = true;
            Feature startCover = this.startCover.Invoke();
            if (startCover != null)
                return startCover;
            else
            {
                NodeFeature startManhole = this.startManhole.Invoke();
                if (startManhole != null)
                    return startManhole.UtilityPoint.GeomFeature;
                else
                    return null;
            }
        }
    }

    internal Feature EndManhole
    {
        get
        {
            endManholeAccessed = true;
            NodeFeature endManhole = this.endManhole.Invoke();
            // Returns the manhole's attribute feature, not its geometry feature used by EndCover.
            if (endManhole != null)
                return endManhole.AttrFeature;
            else
                return null;
        }
    }

    internal Feature StartManhole
    {
        get
        {
            startManholeAccessed = true;
            NodeFeature startManhole = this.startManhole.Invoke();
            if (startManhole != null)
                return startManhole.AttrFeature;
            else
                return null;
        }
    }

    internal Feature Section
    {
        get
        {
            sectionAccessed = true;
            Section section = this.section.Invoke();
            if (section != null)
                return section.AttrFeature;
            else
                return null;
        }
    }

    /// <summary>
    /// No default is set, so this is null until a caller assigns a map.
    /// </summary>
    internal HashMap<ComputeSectionAttribute, ComputeSectionAttributePriority> Priorities
    {
        get => priorities;
        set => priorities = value;
    }

    internal void UpdateStartManhole()
    {
        // Skipping unread manholes means the accessor is not invoked just to check for changes.
        if (startManholeAccessed)
        {
            Feature startManhole = StartManhole;
            if (startManhole != null && startManhole.Modified)
            {
                // updateGeometry is false, so only attributes are written; Modified is cleared
                // afterwards so a second call does not save again.
                startManhole.FeatureClass.UpdateFeature(ref startManhole, readGeometryAfterUpdate: false, updateGeometry: false);
                startManhole.Modified = false;
            }
        }
    }

    internal void UpdateEndManhole()
    {
        if (endManholeAccessed)
        {
            Feature endManhole = EndManhole;
            if (endManhole != null && endManhole.Modified)
            {
                endManhole.FeatureClass.UpdateFeature(ref endManhole, readGeometryAfterUpdate: false, updateGeometry: false);
                endManhole.Modified = false;
            }
        }
    }

    /// <summary>
    /// Reads through StartCover, so a missing cover resolves to the start manhole's geometry
    /// feature here as well.
    /// </summary>
    internal void UpdateStartCover()
    {
        if (startCoverAccessed)
        {
            Feature startCover = StartCover;
            if (startCover != null && startCover.Modified)
            {
                // Unlike manholes and the section, covers are saved with updateGeometry true.
                startCover.FeatureClass.UpdateFeature(ref startCover, readGeometryAfterUpdate: false, updateGeometry: true);
                startCover.Modified = false;
            }
        }
    }

    internal void UpdateEndCover()
    {
        if (endCoverAccessed)
        {
            Feature endCover = EndCover;
            if (endCover != null && endCover.Modified)
            {
                endCover.FeatureClass.UpdateFeature(ref endCover, readGeometryAfterUpdate: false, updateGeometry: true);
                endCover.Modified = false;
            }
        }
    }

    /// <summary>
    /// Like the other Update methods it runs only after Section was read and only when the feature
    /// reports Modified.
    /// </summary>
    internal void UpdateSection()
    {
        if (sectionAccessed)
        {
            Feature section = Section;
            if (section != null && section.Modified)
            {
                section.FeatureClass.UpdateFeature(ref section, readGeometryAfterUpdate: false, updateGeometry: false);
                section.Modified = false;
            }
        }
    }
}
