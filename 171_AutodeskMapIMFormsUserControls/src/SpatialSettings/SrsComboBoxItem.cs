using JetBrains.Annotations;
using System.Globalization;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings;

/// <summary>
/// An item of the combo box for selecting a SRS.
/// </summary>
public class SrsComboBoxItem
{
    /// <summary>
    /// Creates a new entry for the SRS combo box with a valid SRS from the database info.
    /// </summary>
    /// <param name="coordinateSystem">A <see cref="CoordinateSystemDetails"/> instance.</param>
    public SrsComboBoxItem([NotNull]CoordinateSystemDetails coordinateSystem)
        : this(coordinateSystem, string.Format(CultureInfo.CurrentCulture, Resources.GeomControlSridComboText, coordinateSystem.CoordinateSystem.Name, coordinateSystem.CoordinateSystem.Id))
    {
    }

    /// <summary>
    /// Creates a new entry for the SRS combo box with a text only entry containing no SRS description. The entry
    /// will be identified by <see cref="CoordinateSystemDetails"/> and may have no details.
    /// </summary>
    /// <param name="text"></param>
    /// <remarks>
    /// This constructor is useful to create not CSDetail related entries like "Loading" and "NoSRS" for the combobox
    /// in the UI. Most of the consumers will expect the SRS/'.CoordinateSystem' to be <c>null</c> there.
    /// </remarks>
    public SrsComboBoxItem([NotNull]string text)
        : this(null, text)
    {
    }

    /// <summary>
    /// Display text for real systems is built from the name and id through a resource format in the
    /// current culture.
    /// </summary>
    private SrsComboBoxItem([CanBeNull]CoordinateSystemDetails coordinateSystem, [NotNull] string text)
    {
        // coordinateSystem may be null
        this.coordinateSystem = coordinateSystem;
        this.text = text;
    }


    /// <summary>
    /// Gets a <see cref="CoordinateSystemDetails" /> instance the combo box entry is associated with.
    /// May be <c>null</c> for
    /// text only entries, e.g. "(No Spatial Reference System)" or "(Loading currently supported coordinate systems)".
    /// </summary>
    [CanBeNull]
    public CoordinateSystemDetails CoordinateSystem => coordinateSystem;

    /// <summary>
    /// Gets the text to be shown in the SRS combo box.
    /// </summary>
    /// <remarks>
    /// The text is created individually by the type of entry (valid SRS vs. text only e.g. for loading state).
    /// </remarks>
    [NotNull]
    public string Display => text;

    /// <summary>
    /// The value is null only for text-only entries such as the placeholder rows.
    /// </summary>
    [CanBeNull]
    private readonly CoordinateSystemDetails coordinateSystem;
    [NotNull]
    private readonly string text;
}
