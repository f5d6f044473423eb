using System;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Specifies a field selection in a query.
    /// </summary>
    public abstract class AbstractField : AbstractExpression
    {
        /// <summary>
        /// Gets a value indicating whether the name of the table is present in this instance.
        /// </summary>
        public abstract bool TableNameKnown
        {
            get;
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public abstract string TableName
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the table is present as an instance, otherwise, only the name is present.
        /// </summary>
        public abstract bool TableInstanceKnown
        {
            get;
        }

        /// <summary>
        /// Gets the table or null if not present.
        /// </summary>
        public abstract AbstractQueryTable Table
        {
            get;
        }

        /// <summary>
        /// Gets the name of the table alias.
        /// </summary>
        public abstract string TableAlias
        {
            get;
        }

        /// <summary>
        /// Gets the column name.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Translates the expression into an implementation specific form.
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="context">The translation context</param>
        /// <returns>The translated expression</returns>
        public override ITranslatedExpression Translate(IExpressionTranslator translator, ITranslationContext context)
        {
            return translator.TranslateField(context, this);
        }

        /// <summary>
        /// Internal implementation of equality test.
        /// </summary>
        /// <param name="other">The other instance. May have a different type!</param>
        /// <returns>true of both are equal; otherwise false.</returns>
        protected override bool InternalEquals(AbstractExpression other)
        {
            AbstractField field = other as AbstractField;
            // Column names compare ordinally, so a difference in case makes fields unequal. The
            // alias and the table instance take no part.
            if (field == null || !string.Equals(Name, field.Name, StringComparison.Ordinal))
            {
                return false;
            }
            // A field without a table name only equals another field without one. A qualified and
            // an unqualified reference to the same column are therefore different.
            if (!TableNameKnown)
            {
                return !field.TableNameKnown;
            }
            return field.TableNameKnown && string.Equals(TableName, field.TableName, StringComparison.Ordinal);
        }

        /// <summary>
        /// The internal implementation of GetHashCode.
        /// </summary>
        /// <returns>The hash code</returns>
        protected override int InternalGetHashCode()
        {
            int hashCode = StringComparer.Ordinal.GetHashCode(Name);
            // TableName is hashed only when known, mirroring InternalEquals, so equal fields
            // always hash alike.
            if (TableNameKnown)
            {
                hashCode ^= StringComparer.Ordinal.GetHashCode(TableName);
            }
            return hashCode;
        }
    }
}
