using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
    #region StructureUpdateException
    /// <summary>
    /// A generic exception for structure (e.g. table and column definition) update failures.
    /// </summary>
	[Serializable]
    public class StructureUpdateException : IndustryModelException
    {
        /// <inheritdoc />
        public StructureUpdateException([NotNull] string message)
            : base(message)
        {}

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/TwoParamCtor/*' />
        public StructureUpdateException([NotNull] string message, [CanBeNull] System.Exception innerException)
            : base(message, innerException)
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        protected StructureUpdateException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region TopicAlreadyExistsException
    /// <summary>
    /// Exception sent when a topic with the same name already exists. 
    /// </summary>
	[Serializable]
    public sealed class TopicAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public TopicAlreadyExistsException([NotNull] string topicName)
            : base(string.Format(Resources.errorTopicAlreadyExists1, topicName))
        { }
        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private TopicAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region TopicNotExistsException
    /// <summary>
    /// Exception is thrown when a topic did not exist in a place that it should have existed.
    /// </summary>
	[Serializable]
    public sealed class TopicNotExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public TopicNotExistsException([NotNull] string topicName)
            : base(string.Format(Resources.errorTopicNotExist1, topicName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private TopicNotExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region FeatureClassAlreadyExistsException
    /// <summary>
    /// Exception sent when a feature class with the same name already exists. 
    /// </summary>
	[Serializable]
    public sealed class FeatureClassAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public FeatureClassAlreadyExistsException([NotNull] string fcName)
            : base(string.Format(Resources.errorFeatureClassAlreadyExists1, fcName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private FeatureClassAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region FeatureClassNotExistsException

    /// <summary>
    /// Exception is thrown when a feature class did not exist in a place that it should have existed.
    /// </summary>
	[Serializable]
    public sealed class FeatureClassNotExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public FeatureClassNotExistsException([NotNull] string fcName)
            : base(string.Format(Resources.errorFeatureClassNotExist1, fcName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private FeatureClassNotExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region TableAlreadyExistsException
    /// <summary>
    /// Exception is thrown when the table already exists.
    /// </summary>
	[Serializable]
    public sealed class TableAlreadyExistsException : StructureUpdateException
    {
        /// <summary>
        /// Internal, so these exceptions can only be created inside this library.
        /// </summary>
        internal TableAlreadyExistsException([NotNull] string tableName)
            : base(String.Format(Resources.errorTableAlreadyexists1, tableName))
        { }
        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private TableAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region TableNotExistsException

    /// <summary>
    /// Exception is thrown when the table doesn't exist.
    /// </summary>
	[Serializable]
    public sealed class TableNotExistsException : StructureUpdateException
    {
        /// <summary>
        /// Internal, like TableAlreadyExistsException. The message is built from a resource
        /// template with the table name as its only argument.
        /// </summary>
        internal TableNotExistsException([NotNull] string tableName )
            : base(String.Format(Resources.errorTableNotExist1, tableName))
        { }
        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private TableNotExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region WrongFeatureClassTypeException
    /// <summary>
    /// The feature Class is of the wrong type.
    /// </summary>
	[Serializable]
    public sealed class WrongFeatureClassTypeException : StructureUpdateException
    {
        /// <inheritdoc />
        public WrongFeatureClassTypeException([NotNull] string fcName, FeatureClassType type, FeatureClassType expectedType)
            : base(string.Format(Resources.errorFeatureClassWrongType3, fcName, type, expectedType))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private WrongFeatureClassTypeException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region DomainAlreadyExistsException
    /// <summary>
    /// Exception sent when a domain with the same name already exists. 
    /// </summary>
	[Serializable]
    public sealed class DomainAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public DomainAlreadyExistsException([NotNull] string domainName)
            : base(string.Format(Resources.errorDomainAlreadyExists1, domainName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private DomainAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region DomainNotExistsException

    /// <summary>
    /// Exception is thrown when a domain did not exist in a place that it should have existed.
    /// </summary>
	[Serializable]
    public sealed class DomainNotExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public DomainNotExistsException([NotNull] string domainName)
            : base(string.Format(Resources.errorDomainNotExist1, domainName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private DomainNotExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region DomainEntryAlreadyExistsException
    /// <summary>
    /// Exception sent when an entry with the same id already exist in the domain. 
    /// </summary>
	[Serializable]
    public sealed class DomainEntryAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public DomainEntryAlreadyExistsException([NotNull] string domainName, long id)
            : base(string.Format(Resources.errorDomainContainsEntry2, domainName, id))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private DomainEntryAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region RelationAlreadyExistsException

    /// <summary>
    /// Exception sent when a relation with the same name and style between child class and parent class alreadyExists.
    /// </summary>
	[Serializable]
    public sealed class RelationAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public RelationAlreadyExistsException([NotNull] string childFCName, [NotNull] string childAttrName, [NotNull] string parentFCName)
            : base(string.Format(Resources.errorRelationFromToExists3, childFCName, childAttrName, parentFCName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private RelationAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region RelationNotExistsException

    /// <summary>
    /// Exception sent when a relation with the given name have not yet defined for any topology.
    /// </summary>
	[Serializable]
    public sealed class RelationNotExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public RelationNotExistsException([NotNull] string childFCName, [NotNull] string childAttrName, [NotNull] string parentFCName)
            : base(string.Format(provider: System.Globalization.CultureInfo.CurrentCulture, 
			  format: Resources.errorRelationFromNotExists, 
			  arg0: childFCName, arg1: childAttrName, arg2: parentFCName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private RelationNotExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region TopologyOfWrongTypeExistsException
    /// <summary>
    /// Exception sent when a topology with the same name already exist and unable to create another
    /// topology because of different type. 
    /// </summary>
    [Serializable]
    public sealed class TopologyOfWrongTypeExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public TopologyOfWrongTypeExistsException([NotNull] string topologyName)
            : base(string.Format(Resources.errorTopologyAlreadyExists1, topologyName))
        { }
        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private TopologyOfWrongTypeExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion

    #region LabelDefAlreadyExistsException

    /// <summary>
    /// Exception sent when a label with the same name for the particular FC already defined.
    /// </summary>
	[Serializable]
    public sealed class LabelDefAlreadyExistsException : StructureUpdateException
    {
        /// <inheritdoc />
        public LabelDefAlreadyExistsException([NotNull] string name, [NotNull] string fcName)
            : base(string.Format(Resources.errorLabelExists2, name, fcName))
        { }

        /// <include file='..\..\doc_includes\SerializableStructors.xml' path='SerializableStructors/Ctors/SerializableCtor/*' />
        private LabelDefAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
    #endregion 
}
