/*
 * Keeps forms, their window state and their customization as byte arrays in three dictionaries
 * keyed by form name. Every load restores a new object from the bytes, so changes to a loaded form
 * stay out of storage until it is saved again. It reports write access, a non-global scope and no
 * read-only forms.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilder;

/// <summary>A document's form storage kept in memory, as the host hands one to the form builder.</summary>
internal sealed class MemoryUiStorage : UiStorage
{
    /// <summary>
    /// Each value is the SaveToByteArray output of the form saved under that key.
    /// </summary>
    private readonly Dictionary<string, byte[]> forms = new Dictionary<string, byte[]>();
    private readonly Dictionary<string, byte[]> states = new Dictionary<string, byte[]>();
    private readonly Dictionary<string, byte[]> customizations = new Dictionary<string, byte[]>();

    public bool IsGlobal => false;
    public bool HaveWriteAccess => true;
    public bool ContainsForms => forms.Count > 0;
    public ICollection<string> FormNames => forms.Keys;
    public void DeleteFormSpecification(string formName) => forms.Remove(formName);
    public void DeleteOldFormSpecification(NameChange nameChange) => forms.Remove(nameChange.OldName);
    public void DeleteAll() => forms.Clear();
    public bool FormSpecificationExists(string formName) => forms.ContainsKey(formName);
    public bool IsReadOnly(string formName) => false;
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a name that was never saved.
    /// </summary>
    public FormSpecification LoadFormSpecification(string formName) => UiElementSpec.RestoreFromByteArray<FormSpecification>(forms[formName]);
    /// <summary>
    /// Stored under the spec's current Name, replacing any form already saved under that name.
    /// </summary>
    public void SaveFormSpecification(FormSpecification formSpec) => forms[formSpec.Name] = formSpec.SaveToByteArray();
    /// <summary>
    /// Returns a new list that callers may change. Passing null excludes nothing, since no
    /// dictionary key is null.
    /// </summary>
    public ICollection<string> UsedNames(string nameToExclude) => new List<string>(forms.Keys).FindAll(n => n != nameToExclude);
    /// <summary>
    /// Copies the bytes to the new key before removing the old one, so renaming onto an existing
    /// name overwrites that form. The Name stored inside the bytes is left as it was.
    /// </summary>
    public void Rename(string oldFormName, string newFormName) { forms[newFormName] = forms[oldFormName]; forms.Remove(oldFormName); }
    public void SaveFormState(FormSpecification formSpec, FormStatePersist formSize) => states[formSpec.Name] = formSize.SaveToByteArray();
    /// <summary>
    /// With nothing saved, a new default FormStatePersist is returned rather than null.
    /// </summary>
    public FormStatePersist LoadFormState(FormSpecification formSpec) => states.TryGetValue(formSpec.Name, out var b) ? FormStatePersist.RestoreFromByteArray(b) : new FormStatePersist();
    public void ResetFormState(FormSpecification formSpec) => states.Remove(formSpec.Name);
    public void SaveCustomization(FormSpecification formSpec, Autodesk.iLogic.UiBuilderCore.Storage.CustomizationStorage customizationPersist) => customizations[formSpec.Name] = customizationPersist.SaveToByteArray();
    public void SaveCustomization(FormSpecification formSpec, byte[] bytes) => customizations[formSpec.Name] = bytes;
    /// <summary>
    /// Returns false when nothing is stored; otherwise it returns the result of restoring into the
    /// given object.
    /// </summary>
    public bool LoadCustomization(FormSpecification formSpec, Autodesk.iLogic.UiBuilderCore.Storage.CustomizationStorage customizationPersist) => customizations.TryGetValue(formSpec.Name, out var b) && customizationPersist.RestoreFromByteArray(b);
    /// <summary>
    /// An empty array, not null, stands for no customization.
    /// </summary>
    public byte[] LoadCustomization(FormSpecification formSpec) => customizations.TryGetValue(formSpec.Name, out var b) ? b : new byte[0];
    public void DeleteCustomization(FormSpecification formSpec) => customizations.Remove(formSpec.Name);
    public void ResetStateAndCustomization(FormSpecification formSpec) { states.Remove(formSpec.Name); customizations.Remove(formSpec.Name); }
}
