using System;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;
    using JetBrains.Annotations;

    using System.Collections.Generic;

    /// <summary>
    /// a <see cref="CommonTranslatedExpression"/> that can only be part of a field list.
    /// it can have property placeholders with aliases.
    /// </summary>
    public class FinalizedCommonTranslatedExpression : CommonTranslatedExpression, IEquatable<FinalizedCommonTranslatedExpression>
    {
        /// <summary>
        /// the text of this expression
        /// </summary>
        private readonly string text;

        /// <summary>
        /// the placeholders
        /// </summary>
        private readonly Placeholder[] placeholders;

        /// <summary>
        /// the create transformation
        /// </summary>
        private readonly CreateClientSideTransformation[] createTransformation;

        /// <summary>
        /// the client-side aggregate
        /// </summary>
        private readonly CommonTranslatedExpression clientSideAggregate;

        /// <summary>
        /// the name.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="FinalizedCommonTranslatedExpression"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="placeholders">The placeholders.</param>
        /// <param name="createTransformation">The create transformation.</param>
        /// <param name="isClientSideAggregateFunction">if set to <c>true</c> [is client side aggregate function].</param>
        /// <param name="name">The name.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="dotNetType">Type of the dot net.</param>
        /// <param name="metaData">The meta data.</param>
        public FinalizedCommonTranslatedExpression([CanBeNull] string text, [CanBeNull] Placeholder[] placeholders, [CanBeNull] CreateClientSideTransformation[] createTransformation, bool isClientSideAggregateFunction, [NotNull] string name, DbDataType? parameterType, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData)
        {
            // The name is required because Name returns it unchecked; text, placeholders and
            // transformations may all be null.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.text = text;
            this.placeholders = placeholders;
            // An empty transformation array is stored as null, so callers of CreateTransformation
            // see null rather than an empty collection whenever there is nothing to apply.
            this.createTransformation = (createTransformation == null) || (createTransformation.Length == 0) ? null : createTransformation;
            // A client-side aggregate function acts as its own aggregate, which makes
            // IsAggregateFunction true and lets ClientSideAggregate return this instance.
            this.clientSideAggregate = isClientSideAggregateFunction ? this : null;
            this.name = name;
            this.ParameterType = parameterType;
            this.DotNetType = dotNetType;
            this.MetaData = metaData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinalizedCommonTranslatedExpression"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="placeholders">The placeholders.</param>
        /// <param name="createTransformation">The create transformation.</param>
        /// <param name="clientSideAggregate">The client side aggregate.</param>
        /// <param name="name">The name.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="dotNetType">Type of the dot net.</param>
        /// <param name="metaData">The meta data.</param>
        public FinalizedCommonTranslatedExpression([CanBeNull] string text, [CanBeNull] Placeholder[] placeholders, [CanBeNull] CreateClientSideTransformation[] createTransformation, CommonTranslatedExpression clientSideAggregate, [NotNull] string name, DbDataType? parameterType, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.text = text;
            this.placeholders = placeholders;
            this.createTransformation = (createTransformation == null) || (createTransformation.Length == 0) ? null : createTransformation;
            // Here the aggregate is supplied from outside and may be null, in which case the
            // expression is not an aggregate function.
            this.clientSideAggregate = clientSideAggregate;
            this.name = name;
            this.ParameterType = parameterType;
            this.DotNetType = dotNetType;
            this.MetaData = metaData;
        }

        /// <summary>
        /// Gets the text of this expression.
        /// </summary>
        public string Text
        {
            get
            {
                // A null text reads as an empty string, but Equals and GetHashCode still compare
                // the stored null.
                return this.text ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the placeholders.
        /// </summary>
        public ICollection<Placeholder> Placeholders
        {
            get
            {
                if (this.placeholders == null)
                {
                    return NoPlaceholders;
                }
                else
                {
                    // Each read wraps the stored array in a read-only view, so callers cannot
                    // change the placeholders of this instance.
                    return new Autodesk.Map.IM.Collections.Generic.ReadOnlyCollection<Placeholder, Placeholder[]>(this.placeholders);
                }
            }
        }

        /// <summary>
        /// Gets the create transformation.
        /// </summary>
        public ICollection<CreateClientSideTransformation> CreateTransformation
        {
            // Null when no transformations were given, because the constructors turn an empty
            // array into null.
            get { return this.createTransformation; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an aggregate function.
        /// </summary>
        public bool IsAggregateFunction
        {
            get { return this.clientSideAggregate != null; }
        }

        /// <summary>
        /// Gets the client side aggregate.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">This expression is not a client-side aggregate function.</exception>
        public CommonTranslatedExpression ClientSideAggregate
        {
            get
            {
                CommonTranslatedExpression result = this.clientSideAggregate;
                if (result == null)
                {
                    // Check IsAggregateFunction first; reading this on a non-aggregate expression
                    // throws.
                    throw new InvalidOperationException();
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the name of this expression.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets or sets the operator name.
        /// </summary>
        [CanBeNull]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the precedence.
        /// </summary>
        public int Precedence { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance needs information.
        /// </summary>
        public override bool NeedInformation
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a finalized form of this expression.
        /// </summary>
        /// <returns>
        /// this.Finalize()
        /// </returns>
        public override FinalizedCommonTranslatedExpression Finalize()
        {
            return this;
        }

        /// <summary>
        /// are we equal to so-and-so else.
        /// </summary>
        /// <param name="other">The other one.</param>
        /// <returns>whether this and <paramref name="other"/> are known to be equal</returns>
        public virtual bool Equals(FinalizedCommonTranslatedExpression other)
        {
            // This uses reference equality on the declared type, which catches the same instance
            // and two nulls before the field comparison.
            if (this == other)
            {
                return true;
            }

            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Name, operator, precedence, aggregate, types and metadata are not part of equality;
            // only text, placeholders and transformations are compared.
            if (!string.Equals(this.text, other.text))
            {
                return false;
            }

            // A null array and an empty array count as equal, so an expression with no
            // placeholders equals one holding an empty array.
            if ((this.placeholders == null) || (this.placeholders.Length == 0))
            {
                if ((other.placeholders != null) && (other.placeholders.Length != 0))
                {
                    return false;
                }
            }
            else
            {
                if ((other.placeholders == null) || (other.placeholders.Length != this.placeholders.Length))
                {
                    return false;
                }

                // Placeholders are compared in order, so the same set in a different order is not
                // equal.
                for (int i = 0; i < this.placeholders.Length; i++)
                {
                    if (!this.placeholders[i].Equals(other.placeholders[i]))
                    {
                        return false;
                    }
                }
            }

            // The same null-or-empty rule applies to transformations, although the constructors
            // already store empty arrays as null.
            if ((this.createTransformation == null) || (this.createTransformation.Length == 0))
            {
                if ((other.createTransformation != null) && (other.createTransformation.Length != 0))
                {
                    return false;
                }
            }
            else
            {
                if ((other.createTransformation == null) || (other.createTransformation.Length != this.createTransformation.Length))
                {
                    return false;
                }

                for (int i = 0; i < this.createTransformation.Length; i++)
                {
                    if (!this.createTransformation[i].Equals(other.createTransformation[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="object"/> is equal to this instance;
        /// otherwise, false.
        /// </returns>
        public override bool Equals(object other)
        {
            return this.Equals(other as FinalizedCommonTranslatedExpression);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            if (this.text != null)
            {
                // The hash uses only the text, which keeps it consistent with Equals, since equal
                // instances always have equal text.
                return this.text.GetHashCode();
            }
            return 0;
        }

        /// <summary>
        /// staticmost empty array of placeholders
        /// </summary>
        private static readonly Placeholder[] NoPlaceholders = new Placeholder[0];
    }
}
