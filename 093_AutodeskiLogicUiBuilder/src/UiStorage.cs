/*
 * Defines the storage contract for forms, keyed by form name. It covers loading, saving, deleting
 * and renaming form specifications, and it also stores saved form state and customization data for
 * each specification.
 */
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilderCore.Storage;

namespace Autodesk.iLogic.UiBuilder
{
    public interface UiStorage
    {
        bool IsGlobal { get; }
        bool HaveWriteAccess { get; }
        bool ContainsForms { get; }
        void DeleteFormSpecification(string formName);
        /// <summary>
        /// Unlike DeleteFormSpecification, this takes a NameChange rather than a plain form name.
        /// </summary>
        void DeleteOldFormSpecification(NameChange nameChange);
        void DeleteAll();
        bool FormSpecificationExists(string formName);
        bool IsReadOnly(string formName);
        FormSpecification LoadFormSpecification(string formName);
        void SaveFormSpecification(FormSpecification formSpec);
        ICollection<string> UsedNames(string nameToExclude);
        ICollection<string> FormNames { get; }
        void Rename(string oldFormName, string newFormName);
        /// <summary>
        /// The parameter named formSize carries the whole FormStatePersist value.
        /// </summary>
        void SaveFormState(FormSpecification formSpec, FormStatePersist formSize);
        FormStatePersist LoadFormState(FormSpecification formSpec);
        void ResetFormState(FormSpecification formSpec);
        void SaveCustomization(FormSpecification formSpec, CustomizationStorage customizationPersist);
        void SaveCustomization(FormSpecification formSpec, byte[] bytes);
        /// <summary>
        /// Customization has two overloads: one goes through a CustomizationStorage argument and
        /// returns a bool, and the other returns the data as a byte array.
        /// </summary>
        bool LoadCustomization(FormSpecification formSpec, CustomizationStorage customizationPersist);
        byte[] LoadCustomization(FormSpecification formSpec);
        void DeleteCustomization(FormSpecification formSpec);
        void ResetStateAndCustomization(FormSpecification formSpec);
    }
}
