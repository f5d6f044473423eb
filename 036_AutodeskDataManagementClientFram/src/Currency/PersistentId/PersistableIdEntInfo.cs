using System;
using System.Globalization;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId
{
    /// <summary>
    /// The entity a persistable id stands for: its entity class, its id (a version id or a master
    /// id), and whether the pair may be cached. The text form round-trips through
    /// <see cref="FromString"/>.
    /// </summary>
    public sealed class PersistableIdEntInfo : IEquatable<PersistableIdEntInfo>
    {
        private const char Separator = '|';

        public PersistableIdEntInfo(string entityClass, long id, bool isCachable, bool idIsVersionId)
        {
            EntityClass = entityClass;
            Id = id;
            IsCachable = isCachable;
            IdIsVersionId = idIsVersionId;
        }

        public string EntityClass { get; private set; }

        public long Id { get; private set; }

        public bool IsCachable { get; private set; }

        public bool IdIsVersionId { get; private set; }

        /// <summary>
        /// Reads the text form that <see cref="ToString"/> writes; null when the text is not one.
        /// </summary>
        public static PersistableIdEntInfo FromString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            { return null; }
            string[] parts = text.Split(Separator);
            long id;
            bool isCachable, idIsVersionId;
            if (parts.Length != 4 || parts[0].Length == 0
                || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out id)
                || !bool.TryParse(parts[2], out isCachable)
                || !bool.TryParse(parts[3], out idIsVersionId))
            { return null; }
            return new PersistableIdEntInfo(parts[0], id, isCachable, idIsVersionId);
        }

        public override string ToString()
        {
            return string.Join(Separator.ToString(), EntityClass,
                Id.ToString(CultureInfo.InvariantCulture), IsCachable.ToString(), IdIsVersionId.ToString());
        }

        public bool Equals(PersistableIdEntInfo other)
        {
            return other != null && string.Equals(EntityClass, other.EntityClass, StringComparison.Ordinal)
                && Id == other.Id && IsCachable == other.IsCachable && IdIsVersionId == other.IdIsVersionId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PersistableIdEntInfo);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
