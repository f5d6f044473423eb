/*
 * Describes a numbering scheme as an abstract base whose subclasses supply the fields, entity
 * class, ID, name and active flag, and builds previews from values the caller supplies per field.
 * GetPreview and GetFieldPreviews both send each field through GetPreviewForField, so a field with
 * no supplied value reaches its Preview call with null. Identity rests only on PersistentID,
 * compared without regard to case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public abstract class NumberingScheme
    {
        /// <summary>
        /// Subclasses that don't override PersistentID all report this value, so Equals treats any
        /// two of them as equal and GetHashCode gives them the same hash.
        /// </summary>
        public static readonly string DefaultPersistentID = "-1";

        public abstract IEnumerable<NumberingSchemeField> Fields { get; }
        public abstract EntityClass EntityClass { get; }
        public abstract long ID { get; }
        public virtual string PersistentID { get { return DefaultPersistentID; } }
        public abstract string Name { get; }
        public abstract bool IsActive { get; }

        public override bool Equals(object obj)
        {
            var otherScheme = obj as NumberingScheme;
            if (otherScheme == null)
            {
                return false;
            }

            // Equality ignores case, as GetHashCode below does.
            return PersistentID.Equals(otherScheme.PersistentID, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(PersistentID);
        }

        public virtual string GetPreview(IDictionary<NumberingSchemeField, string> fieldToValues)
        {
            var previews = Fields.Select(f => GetPreviewForField(f, fieldToValues));

            // A null separator joins the previews with nothing between them, in Fields order:
            // previews "AB", "-" and "001" give "AB-001".
            return string.Join(null, previews);
        }

        /// <summary>
        /// ToDictionary throws if Fields yields the same field twice, and GetFieldPreviews below
        /// has the same rule.
        /// </summary>
        public Dictionary<NumberingSchemeField, string> GetFieldDefaultValues()
        {
            //Only return values which are present
            return Fields.Where(f => f.DefaultValue != null).ToDictionary(f => f, f => f.DefaultValue);
        }

        public virtual Dictionary<NumberingSchemeField, string> GetFieldPreviews(IDictionary<NumberingSchemeField, string> fieldToValues)
        {
            return Fields.ToDictionary(f => f, f => GetPreviewForField(f, fieldToValues));
        }

        public override string ToString()
        {
            return Name;
        }

        private string GetPreviewForField(NumberingSchemeField field, IDictionary<NumberingSchemeField, string> fieldToValues)
        {
            string suppliedValue;

            // When the field has no entry, TryGetValue sets suppliedValue to null, and that null
            // is what Preview receives.
            fieldToValues.TryGetValue(field, out suppliedValue);

            return field.Preview(suppliedValue);
        }
    }
}
