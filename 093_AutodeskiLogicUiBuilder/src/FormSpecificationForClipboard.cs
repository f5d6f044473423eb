using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;

namespace Autodesk.iLogic.UiBuilder;

/// <summary>
/// Serializable object containing everything needed to store or restore a form for the Ctrl+V/Ctrl+C clipboard.
/// </summary>
public class FormSpecificationForClipboard
{
    /// <summary>
    /// Compact single-line JSON; deserialization uses the same options, so the property names match
    /// on both sides.
    /// </summary>
    private static readonly JsonSerializerOptions s_clipboardJsonOptions = new JsonSerializerOptions
    {
        WriteIndented = false,
    };

    /// <summary>
    /// Default constructor for object deserialization.
    /// </summary>
    public FormSpecificationForClipboard()
    {
    }

    /// <param name="storage">Used to load saved form state and user customization.</param>
    /// <param name="buttonSpec">The form button whose form is copied.</param>
    public FormSpecificationForClipboard(UiStorage storage, FormButtonControlSpec buttonSpec)
    {
        // Loads the form, its customization and its state by way of the button name, so all four
        // blobs describe the same form.
        string buttonName = buttonSpec.Name;

        FormButtonData = buttonSpec.SaveToByteArray();
        FormSpecification formSpec = storage.LoadFormSpecification(buttonName);
        // Byte arrays are written as base64 strings by System.Text.Json, which
        // ClipboardJsonHasFormPayload relies on when it checks for string values.
        FormData = formSpec.SaveToByteArray();
        CustomizationData = storage.LoadCustomization(formSpec);
        FormStatePersist formState = storage.LoadFormState(formSpec);
        StateData = formState.SaveToByteArray();
    }
    
    /// <summary>
    /// Serialized form data.
    /// </summary>
    public byte[] FormData { get; set; }

    /// <summary>
    /// Serialized data that identifies which form button to show on (the form button name is part of the data).
    /// </summary>
    public byte[] FormButtonData { get; set; }

    /// <summary>
    /// Serialized form user customization data.
    /// </summary>
    public byte[] CustomizationData { get; set; }

    /// <summary>
    /// Serialized form state data - current tab pages, window location etc.
    /// </summary>
    public byte[] StateData { get; set; }

    /// <summary>
    /// The restored form specification.
    /// </summary>
    [JsonIgnore]
    public FormSpecification FormSpecification => UiElementSpec.RestoreFromByteArray<FormSpecification>(FormData);

    /// <summary>
    /// The restored form button specification.
    /// </summary>
    [JsonIgnore]
    public FormButtonControlSpec FormButtonSpec => UiElementSpec.RestoreFromByteArray<FormButtonControlSpec>(FormButtonData);

    /// <summary>
    /// Saves form state and user customization.
    /// </summary>
    /// <param name="storage">Form state and user customization are stored here.</param>
    /// <param name="formSpec">The form specification.</param>
    public void SaveStateAndCustomization(UiStorage storage, FormSpecification formSpec)
    {
        // A missing or empty state blob skips the save, so the stored state stays as it was.
        byte[] stateData = StateData ?? Array.Empty<byte>();
        if (stateData.Length > 0)
        {
            FormStatePersist formState = FormStatePersist.RestoreFromByteArray(stateData);
            storage.SaveFormState(formSpec, formState);
        }

        byte[] customizationData = CustomizationData ?? Array.Empty<byte>();
        // Customization only saves when it is longer than 4 bytes; 4 bytes or fewer are treated as
        // nothing to save.
        if (customizationData.Length > 4)
        {
            storage.SaveCustomization(formSpec, customizationData);
        }
    }

    /// <summary>Serialize this object to JSON, for system clipboard text.</summary>
    public string ToJsonString()
    {
        return JsonSerializer.Serialize(this, s_clipboardJsonOptions);
    }

    /// <summary>
    /// Only a quick filter on the outer braces; whether the text is real JSON is decided by the
    /// parser.
    /// </summary>
    static bool CouldBeJsonObject(string trimmed)
    {
        if (string.IsNullOrWhiteSpace(trimmed))
        {
            return false;
        }
        return trimmed.StartsWith('{') && trimmed.EndsWith('}');
    }

    /// <summary>
    /// Clipboard claimed a form spec JSON payload ({ } with non-empty <c>FormData</c> and
    /// <c>FormButtonData</c> strings), not merely UTF-8 text that deserializes through the custom reader.
    /// </summary>
    public static bool ClipboardJsonHasFormPayload(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return false;
        }

        string trimmed = json.Trim();
        if (!CouldBeJsonObject(trimmed))
        {
            return false;
        }

        // Comments in the JSON are skipped; invalid JSON counts as no payload instead of throwing.
        try
        {
            using JsonDocument document = JsonDocument.Parse(trimmed, new JsonDocumentOptions
            {
                CommentHandling = JsonCommentHandling.Skip,
            });

            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                return false;
            }

            if (!HasNonEmptyStringProperty(document.RootElement, nameof(FormData)))
            {
                return false;
            }

            return HasNonEmptyStringProperty(document.RootElement, nameof(FormButtonData));
        }
        catch (JsonException)
        {
            return false;
        }
    }
    
    /// <summary>
    /// Missing, non-string, null or empty values all count as absent.
    /// </summary>
    static bool HasNonEmptyStringProperty(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out JsonElement prop))
        {
            return false;
        }
        if (prop.ValueKind != JsonValueKind.String)
        {
            return false;
        }
        return !string.IsNullOrEmpty(prop.GetString());
    }

    /// <returns>Deserialized object, or <c>null</c> if the text is not recognized as a form spec payload.</returns>
    public static FormSpecificationForClipboard? TryDeserializeFromJson(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        string trimmed = json.Trim();
        if (!CouldBeJsonObject(trimmed))
        {
            return null;
        }

        try
        {
            // Any failure, including bad base64, gives null rather than an exception.
            FormSpecificationForClipboard? result = JsonSerializer.Deserialize<FormSpecificationForClipboard>(trimmed, s_clipboardJsonOptions);
            if (result == null || !result.IsValid())
            {
                return null;
            }
            return result;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Both the form and its button data are needed to restore; customization and state are
    /// optional.
    /// </summary>
    bool IsValid()
    {
        return
            (FormButtonData?.Length ?? 0) > 0 &&
            (FormData?.Length ?? 0) > 0;
    }
}
