using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if the relation given is not valid
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class InvalidRelationException : IndustryModelException
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRelationException"/> class.
        /// </summary>
        public InvalidRelationException()
            : base(Resources.ExceptionTextInvalidRelation)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="InvalidRelationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected InvalidRelationException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the fixed response. Override this property in a derived class in order to prohibit values from being passed
        /// to the <see cref="InvalidRelationException(Relation)"/> constructor.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                // This exception always reports CustomerActionRequired, whatever is passed to its
                // constructors.
                return Response.AbortAction;
            }
        }

        /// <summary>
        /// Gets the relation.
        /// </summary>
        [UsedImplicitly]
                      [PublicAPI]
        [CanBeNull]
        public Relation Relation { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRelationException"/> class.
        /// </summary>
        /// <param name="relation">The relation.</param>
        [PublicAPI]
        public InvalidRelationException([CanBeNull] Relation relation)
            : this(relation, null)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRelationException"/> class.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="innerException">The inner exception.</param>
        [PublicAPI]
        public InvalidRelationException([CanBeNull] Relation relation, [CanBeNull] System.Exception innerException)
            : base(relation == null ? Resources.ExceptionTextInvalidRelation : String.Format("The relation (ID:{0}) is not valid: {1}.{2} <-> {3}.{4}", relation.ID, relation.ParentTableName, relation.ParentColumnName, relation.ChildTableName, relation.ChildColumnName), innerException)
        {
            // The relation is kept for callers even when null; in that case the message falls back
            // to the generic resource text, because building the detailed text would dereference
            // the relation.
            Relation = relation;
        }
    }
}
