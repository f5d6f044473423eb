/*
 * Carries an application error as an exception that records an error kind, a numeric code, an
 * optional SQL command text, and optionally a server-supplied message with its own parameters.
 * Constructors taking an IMExceptionType look up a resource text through GetMessageFromType and
 * pass it, with the parameters, to the base class. Constructors taking a number or a plain message
 * mark the kind as UndefinedError instead. SetJavaExceptionDetails can later overwrite the kind,
 * caller, number, server message, parameters and offset on an existing instance, after which
 * Number and Message report the server values. GetObjectData and the serialization constructor
 * write and read the same seven "IMException."-prefixed keys, so the two must change together.
 */
using JetBrains.Annotations;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception
{
    /// <summary>
    /// represents errors that occur within the general application
    /// </summary>
    [Serializable]
    public class IMException : IndustryModelException
    {
        /// <summary>
        /// regex string to find the oracle error code
        /// </summary>
        protected const string OraCodeRegExString = @"ORA-(?<nr>\d{5}):\s*";

        /// <summary>
        /// Storage of the caller.
        /// </summary>
        private IMExceptionCaller _caller;

        /// <summary>
        /// Storage of the exception number.
        /// </summary>
        private long _number;

        /// <summary>
        /// offset of bad sql-code (not yet implemented)
        /// </summary>
        private int _offset;

        /// <summary>
        /// Storage of the exception type.
        /// </summary>
        private IMExceptionType _type;

        /// <summary>
        /// the message send by the TB3 Server
        /// </summary>
        private string _TB3ServerMessage;

        /// <summary>
        /// the command text
        /// </summary>
        private string _commandText;

        /// <summary>
        /// parameters for the message send by Tb3 Server
        /// </summary>
        private string[] _parameters;

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="message"> Message that describes the current exception. </param>
        protected IMException([NotNull] string message)
            : base(message)
        {
            // The plain-message constructor leaves _number at 0 and _commandText null. Because the
            // kind is UndefinedError, Number falls through to that stored 0 rather than to an enum
            // value.
            _type = IMExceptionType.UndefinedError;
            // Every constructor here sets the caller to TB3Client. Only SetJavaExceptionDetails or
            // deserialization can store another caller.
            _caller = IMExceptionCaller.TB3Client;
        }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="type"> IM Exception type. </param>
        public IMException(IMExceptionType type)
            : this(type, string.Empty) { }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="type"> IM Exception type. </param>
        /// <param name="parameter"> Parameter of exception message. </param>
        public IMException(IMExceptionType type, [NotNull] string parameter)
            : this(type, new[] { parameter }) { }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="type"> IM Exception type. </param>
        /// <param name="parameters"> Parameters of exception message. </param>
        public IMException(IMExceptionType type, [NotNull] string[] parameters)
            : this(type, parameters, null) { }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="type"> IM Exception type. </param>
        /// <param name="parameter"> Parameter of exception message. </param>
        /// <param name="commandText"> the last commandText </param>
        public IMException(IMExceptionType type, [NotNull] string parameter, [CanBeNull] string commandText)
            : this(type, new[] { parameter }, commandText) { }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="type"> IM Exception type. </param>
        /// <param name="parameters"> Parameters of exception message. </param>
        /// <param name="commandText"> the last commandText </param>
        public IMException(IMExceptionType type, [NotNull] string[] parameters, [CanBeNull] string commandText)
            : base(GetMessageFromType(type), parameters)
        {
            // Storing a kind other than UndefinedError makes Number return the enum's integer
            // value. _number is never assigned on this path and stays 0.
            _type = type;
            // A null commandText is kept as null here. The inner-exception constructor differs and
            // substitutes an empty string.
            _commandText = commandText;
            // _parameters stays null on this path, because the parameters went only to the base
            // constructor. The Message override formats only parameters set by
            // SetJavaExceptionDetails or restored by deserialization.
            _caller = IMExceptionCaller.TB3Client;
        }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="number"> Number of the exception. </param>
        /// <param name="message"> Message that describes the current exception. </param>
        public IMException(int number, [NotNull] string message)
            : this(number, message, (string)null) { }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="number"> Number of the exception. </param>
        /// <param name="message"> Message that describes the current exception. </param>
        /// <param name="commandText"> the used commandText </param>
        public IMException(int number, [NotNull] string message, [CanBeNull] string commandText)
            : base(message)
        {
            // With UndefinedError as the kind, Number returns the number stored below. For
            // example, new IMException(942, "text") reports 942 from Number.
            _type = IMExceptionType.UndefinedError;
            // Null is accepted and kept, so CommandText can return null for exceptions built here.
            _commandText = commandText;
            _caller = IMExceptionCaller.TB3Client;
            // The int argument widens into the long field. Number returns it unchanged as long as
            // the kind stays UndefinedError.
            _number = number;
        }

        /// <summary>
        /// ctor for the Exception
        /// 
        /// </summary>
        /// <param name="message"> Message that describes the current exception. </param>
        /// <param name="innerException"> The exception that is the cause of the current exception. </param>
        /// <param name="commandText"> the used commandText </param>
        protected IMException([NotNull] string message, [CanBeNull] System.Exception innerException, [CanBeNull] string commandText)
            : base(message, innerException)
        {
            // A null inner exception is rejected with ArgumentNullException, so instances built
            // through this constructor always carry a cause.
            if (innerException == null)
            {
                throw new ArgumentNullException("innerException");
            }

            // Normalizing a null command text to an empty string means CommandText starts non-null
            // for exceptions built this way. A later null assignment through the setter still
            // replaces it.
            if (commandText == null)
            {
                commandText = string.Empty;
            }

            // As with the plain-message constructor, the kind is UndefinedError and _number stays
            // 0. Number therefore returns 0 until SetJavaExceptionDetails supplies a number.
            _type = IMExceptionType.UndefinedError;
            _commandText = commandText;
            _caller = IMExceptionCaller.TB3Client;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IMException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected IMException(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // A null info is rejected with ArgumentNullException. When info is present, each key
            // read below must exist, or SerializationInfo throws a SerializationException.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Each key is the class name plus the field name, exactly as GetObjectData writes it;
            // renaming either side breaks reading data written by the other. The enum fields come
            // back as Int32 and are cast, so their stored numeric values must keep their meaning.
            _caller = (IMExceptionCaller)info.GetInt32(nameof(IMException) + "." + "_caller");
            // _number is written as a long and must be read with GetInt64 to match.
            _number = info.GetInt64(nameof(IMException) + "." + "_number");
            // _offset round-trips as an int.
            _offset = info.GetInt32(nameof(IMException) + "." + "_offset");
            // The restored kind decides what Number reports: a restored UndefinedError makes
            // Number use the _number read just above.
            _type = (IMExceptionType)info.GetInt32(nameof(IMException) + "." + "_type");
            // The server message can come back null, since GetObjectData writes it even when null.
            // A null or empty value makes Message use the base text.
            _TB3ServerMessage = info.GetString(nameof(IMException) + "." + "_TB3ServerMessage");
            // The command text is restored as written, null included, regardless of which
            // constructor first created the exception.
            _commandText = info.GetString(nameof(IMException) + "." + "_commandText");
            // The "as" cast leaves _parameters null when a null array was stored, which makes
            // Message skip formatting.
            _parameters = info.GetValue(nameof(IMException) + "." + "_parameters", typeof(string[])) as string[];
        }

        /// <summary>
        ///   The IM exception number.
        /// </summary>
        public virtual long Number
        {
            // Number gives the enum value priority over _number. A type-based exception reports
            // (int)_type, and only UndefinedError falls back to the stored number.
            get
            {
                // For example, new IMException(IMExceptionType.FileNotFound) reports the integer
                // value of FileNotFound, while new IMException(942, "text") reports 942 because
                // its kind is UndefinedError.
                if (_type != IMExceptionType.UndefinedError)
                {
                    // The enum is cast to int and then widened to long. _number is ignored on this
                    // path even when it holds a value.
                    return (int)_type;
                }
                else
                {
                    // This branch is reached by the number-based, plain-message and
                    // inner-exception constructors, and after SetJavaExceptionDetails, which
                    // resets the kind so that its errorNumber shows here.
                    return _number;
                }
            }
        }

        /// <summary>
        ///   Offset of bad sql-code (not yet implemented).
        /// </summary>
        public int Offset
        {
            // Only SetJavaExceptionDetails and deserialization assign _offset. Every constructor
            // leaves it at 0.
            get { return _offset; }
        }

        /// <summary>
        /// Returns the Type of the current exception.
        /// </summary>
        /// <returns>
        /// The Type of the current exception.
        /// </returns>
        public virtual IMExceptionType Type
        {
            // Number reads the _type field directly, not this virtual property. A subclass that
            // overrides Type does not change what the base Number returns.
            get { return _type; }
        }

        /// <summary>
        /// The command which was used to trigger this exception
        /// </summary>
        /// <value>
        /// The command text.
        /// </value>
        [CanBeNull]
        [IndustryModelExceptionExtraInfo]
        public string CommandText
        {
            // This returns whatever the constructor or setter stored, which may be null on most
            // construction paths.
            get { return _commandText; }
            // The setter does no normalization, so assigning null here undoes the empty-string
            // substitution of the inner-exception constructor. The value set here is what
            // GetObjectData serializes.
            set { _commandText = value; }
        }

        /// <summary>
        /// Gets the caller.
        /// </summary>
        /// <value>
        /// The caller.
        /// </value>
        [Obsolete("Caller is not used anymore.", false)]
        public IMExceptionCaller Caller
        {
            // This returns TB3Client unless SetJavaExceptionDetails or deserialization stored
            // another caller. No other member of this class reads the value.
            get { return _caller; }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [NotNull]
        public override string Message
        {
            // A non-empty server message replaces the base message entirely; it is not appended to
            // it.
            get
            {
                // The getter starts from the base class message, which was built from the text
                // passed to the base constructor. For type-based constructors that text is the
                // resource chosen by GetMessageFromType.
                var message = base.Message;

                // An empty server message counts as absent. Passing an empty string to
                // SetJavaExceptionDetails therefore keeps the base message.
                if (!string.IsNullOrEmpty(_TB3ServerMessage))
                {
                    // message from server has precedence over message based on type
                    message = _TB3ServerMessage;

                    // Without parameters, the server message is returned verbatim, with any braces
                    // left unformatted.
                    if (_parameters != null)
                    {
                        // The string[] is passed as the format argument array, so each element
                        // fills one placeholder. For example, a server message "Table {0} not
                        // found" with parameters ["ROADS"] yields "Table ROADS not found".
                        // string.Format throws FormatException when a placeholder index is not
                        // below the parameter count or the braces are unbalanced, and that
                        // exception surfaces from this getter.
                        message = string.Format(CultureInfo.CurrentCulture, message, _parameters);
                    }
                }
                // The result is either the unchanged base message or the server message, formatted
                // when parameters exist. The two are never combined.
                return message;
            }
        }


        /// <summary>
        /// Gets the server side parameters.
        /// </summary>
        /// <value>
        /// The server side parameters.
        /// </value>
        [CanBeNull]
        protected string[] ServerSideParameters
        {
            // This returns the field's array reference itself, so changes a subclass makes to its
            // elements show up in what Message formats.
            get { return _parameters; }
        }

        /// <summary>
        /// Fills in the SerializationInfo with the extra data of the current object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(
           SerializationInfo info,
           StreamingContext context)
        {
            // A null info is rejected before any value is added, so the base call at the end only
            // runs with a valid info.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Each key pairs with one Get call in the serialization constructor. _caller and _type
            // are added as enum values here and read back as Int32 there.
            info.AddValue(nameof(IMException) + "." + "_caller", _caller);

            // Stored as a long; the reader's GetInt64 must stay in step with this type.
            info.AddValue(nameof(IMException) + "." + "_number", _number);

            // Offset is written as an int and read back with GetInt32.
            info.AddValue(nameof(IMException) + "." + "_offset", _offset);

            // The kind must round-trip, because it decides whether Number reports the enum value
            // or _number.
            info.AddValue(nameof(IMException) + "." + "_type", _type);

            // A null server message is written as null and restored as null.
            info.AddValue(nameof(IMException) + "." + "_TB3ServerMessage", _TB3ServerMessage);

            // The command text is saved whatever its origin, so a value assigned through the
            // setter survives serialization.
            info.AddValue(nameof(IMException) + "." + "_commandText", _commandText);

            // The explicit string[] type matches the type the serialization constructor asks for
            // in GetValue, and it still applies when the array is null.
            info.AddValue(nameof(IMException) + "." + "_parameters", _parameters, typeof(string[]));

            // The base class adds its own data after these seven entries. The serialization
            // constructor relies on base(info, context) to read that part back.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Set exception details from java tags.
        /// </summary>
        /// <param name="caller">Caller.</param>
        /// <param name="errorNumber">Error number.</param>
        /// <param name="serverMessage">Server message.</param>
        /// <param name="parameters">Message parameters.</param>
        /// <param name="offset">Error offset.</param>
        public void SetJavaExceptionDetails(IMExceptionCaller caller, long errorNumber, [CanBeNull] string serverMessage, [CanBeNull] string[] parameters, int offset)
        {
            // Resetting the kind to UndefinedError makes Number return the errorNumber below
            // instead of any enum value set by a constructor. The base message from construction
            // stays, but Message prefers the server message when it is non-empty.
            _type = IMExceptionType.UndefinedError;
            // This overwrites the TB3Client value that every constructor stored.
            _caller = caller;
            // errorNumber is a long, so codes outside the int range fit here, unlike in the
            // int-based constructor.
            _number = errorNumber;
            // A null or empty serverMessage leaves Message returning the base message.
            _TB3ServerMessage = serverMessage;
            // The array is stored by reference. A non-null array makes Message run string.Format
            // over serverMessage.
            _parameters = parameters;
            // Besides deserialization, this is the only place that sets _offset. CommandText is
            // not touched by this method and keeps its earlier value.
            _offset = offset;
        }

        /// <summary>
        /// get the message from type
        /// </summary>
        /// <param name="type"> exception type </param>
        /// <value> the message </value>
        [NotNull]
        private static string GetMessageFromType(IMExceptionType type)
        {
            // Every path through the switch assigns message, including the default branch for
            // kinds without their own case.
            string message;
            // Each case label must be a distinct constant, so two enum members that share an
            // underlying value could not both be listed. UndefinedError has no case and falls to
            // default.
            switch (type)
            {
                // Most cases read a resource named after the enum member. Where the names differ,
                // as with TopologyNotfound below, searching by the enum name will not find the
                // resource.
                case IMExceptionType.FeatureClassNotFound:
                    message = Properties.Resources.FeatureClassNotFound;
                    break;

                case IMExceptionType.FileNotFound:
                    message = Properties.Resources.FileNotFound;
                    break;

                case IMExceptionType.IllegalFeatureClassDefinition:
                    message = Properties.Resources.IllegalFeatureClassDefinition;
                    break;

                case IMExceptionType.IllegalFeatureClassName:
                    message = Properties.Resources.IllegalFeatureClassName;
                    break;

                case IMExceptionType.IllegalFID:
                    message = Properties.Resources.IllegalFID;
                    break;

                case IMExceptionType.IllegalLabelDefinition:
                    message = Properties.Resources.IllegalLabelDefinition;
                    break;

                case IMExceptionType.IllegalLineStringGeometry:
                    message = Properties.Resources.IllegalLineStringGeometry;
                    break;

                case IMExceptionType.IllegalPointGeometry:
                    message = Properties.Resources.IllegalPointGeometry;
                    break;

                case IMExceptionType.IllegalTopicName:
                    message = Properties.Resources.IllegalTopicName;
                    break;

                case IMExceptionType.IllegalWorkspaceDefinition:
                    message = Properties.Resources.IllegalWorkspaceDefinition;
                    break;

                // Here the enum member is spelled TopologyNotfound, but the resource is
                // TopologyNotFound.
                case IMExceptionType.TopologyNotfound:
                    message = Properties.Resources.TopologyNotFound;
                    break;

                case IMExceptionType.UnknownFeatureClassType:
                    message = Properties.Resources.UnknownFeatureClassType;
                    break;

                case IMExceptionType.UnknownIntersectionType:
                    message = Properties.Resources.UnknownIntersectionType;
                    break;

                case IMExceptionType.UnknownTopologyType:
                    message = Properties.Resources.UnknownTopologyType;
                    break;

                case IMExceptionType.UnknownDataType:
                    message = Properties.Resources.UnknownDataType;
                    break;

                case IMExceptionType.UnknownGeometry:
                    message = Properties.Resources.UnknownGeometry;
                    break;

                case IMExceptionType.UnsupportedGeometry:
                    message = Properties.Resources.UnsupportedGeometry;
                    break;

                case IMExceptionType.WrongFeatureClassType:
                    message = Properties.Resources.WrongFeatureClassType;
                    break;

                case IMExceptionType.WrongGeometryType:
                    message = Properties.Resources.WrongGeometryType;
                    break;

                case IMExceptionType.WrongPrimaryKeyType:
                    message = Properties.Resources.WrongPrimaryKeyType;
                    break;

                case IMExceptionType.IllegalInfoValue:
                    message = Properties.Resources.IllegalInfoValue;
                    break;

                // This kind reads LabelFCMustHaveValidParentFC, a resource whose name does not
                // match the enum member.
                case IMExceptionType.LabelFeatureClassWithoutParentFeatureClass:
                    message = Properties.Resources.LabelFCMustHaveValidParentFC;
                    break;

                // IllegalRelation reads the IllegalRelationDefinition resource.
                case IMExceptionType.IllegalRelation:
                    message = Properties.Resources.IllegalRelationDefinition;
                    break;

                // UniqueIdentiferNotFound reads RowToUpdateUniqueIdentifier, another mismatched
                // name.
                case IMExceptionType.UniqueIdentiferNotFound:
                    message = Properties.Resources.RowToUpdateUniqueIdentifier;
                    break;

                // IllegalDomainName reads IllegalDomainTableName.
                case IMExceptionType.IllegalDomainName:
                    message = Properties.Resources.IllegalDomainTableName;
                    break;

                // Both NotExactOne… kinds map to resources ending in TopologyDefinition rather
                // than InAreaTopology.
                case IMExceptionType.NotExactOnePointTopologyDefInAreaTopology:
                    message = Properties.Resources.NotExactOnePointTopologyDefinition;
                    break;

                case IMExceptionType.NotExactOneLineTopologyDefInAreaTopology:
                    message = Properties.Resources.NotExactOneLineTopologyDefinition;
                    break;

                case IMExceptionType.NodeNotFound:
                    message = Properties.Resources.NodeNotFound;
                    break;

                case IMExceptionType.IllegalTableName:
                    message = Properties.Resources.IllegalTableName;
                    break;

                // TB_VAL_RESULT_TMP_AlreadExists reads DatabasetableDoesAlreadyExist.
                case IMExceptionType.TB_VAL_RESULT_TMP_AlreadExists:
                    message = Properties.Resources.DatabasetableDoesAlreadyExist;
                    break;

                // The two NotAllFeaturesWereFound… kinds read the shorter
                // NotAllFeaturesInImportDatabase and NotAllFeaturesInSourceDatabase resources.
                case IMExceptionType.NotAllFeaturesWereFoundInTheImportDatabase:
                    message = Properties.Resources.NotAllFeaturesInImportDatabase;
                    break;

                case IMExceptionType.NotAllFeaturesWereFoundInTheSourceDatabase:
                    message = Properties.Resources.NotAllFeaturesInSourceDatabase;
                    break;

                // TheGivenJOBIDIsInvalid reads JobIDMustExist.
                case IMExceptionType.TheGivenJOBIDIsInvalid:
                    message = Properties.Resources.JobIDMustExist;
                    break;

                // Several workspace and document kinds in this run read resources with longer or
                // different names, such as WorkspaceWithIDIsNotAccessible and
                // WorkspaceWasNotFound.
                case IMExceptionType.WorkspaceNotAccessible:
                    message = Properties.Resources.WorkspaceWithIDIsNotAccessible;
                    break;

                case IMExceptionType.WorkspaceNotFound:
                    message = Properties.Resources.WorkspaceWasNotFound;
                    break;

                case IMExceptionType.DocumentViewNotFound:
                    message = Properties.Resources.DocumentViewWasNotFound;
                    break;

                case IMExceptionType.DocumentAlreadyInWorkspace:
                    message = Properties.Resources.DocumentAlreadyInWorkspace;
                    break;

                // DocumentViewAlreadyExists reads DocumentViewExists, and DocumentNotFound reads
                // DocumentWasNotFound.
                case IMExceptionType.DocumentViewAlreadyExists:
                    message = Properties.Resources.DocumentViewExists;
                    break;

                case IMExceptionType.DocumentNotFound:
                    message = Properties.Resources.DocumentWasNotFound;
                    break;

                case IMExceptionType.DocumentAlreadyExists:
                    message = Properties.Resources.DocumentAlreadyExists;
                    break;

                case IMExceptionType.DocumentViewHasNoDocumentID:
                    message = Properties.Resources.DocumentViewHasNoDocumentID;
                    break;

                // WorkspaceDocumentViewNotFound reads RelationBetweenWSAndDVNotFound.
                case IMExceptionType.WorkspaceDocumentViewNotFound:
                    message = Properties.Resources.RelationBetweenWSAndDVNotFound;
                    break;

                case IMExceptionType.ViewportNotFound:
                    message = Properties.Resources.ViewportNotFound;
                    break;

                // DocumentMustHaveOneDocumentView reads DocumentAtLeastOneDocumentView.
                case IMExceptionType.DocumentMustHaveOneDocumentView:
                    message = Properties.Resources.DocumentAtLeastOneDocumentView;
                    break;

                // IllegalFeatureClassType reads FeatureClassNotRasterFeatureClass.
                case IMExceptionType.IllegalFeatureClassType:
                    message = Properties.Resources.FeatureClassNotRasterFeatureClass;
                    break;

                // InterlisWrongSurfaceGeometry reads SurfaceGeometryInTableInvalid.
                case IMExceptionType.InterlisWrongSurfaceGeometry:
                    message = Properties.Resources.SurfaceGeometryInTableInvalid;
                    break;

                case IMExceptionType.WorkspaceNameAlreadyExists:
                    message = Properties.Resources.WorkspaceNameAlreadyExists;
                    break;

                case IMExceptionType.PublicWorkspaceCanOnlyBeUpdatedByAdmin:
                    message = Properties.Resources.PublicWorkspaceCanOnlyBeUpdatedByAdmin;
                    break;

                case IMExceptionType.PublicWorkspaceCanOnlyBeDeletedByAdmin:
                    message = Properties.Resources.PublicWorkspaceCanOnlyBeDeletedByAdmin;
                    break;

                case IMExceptionType.WorkspaceGroupNotFound:
                    message = Properties.Resources.WorkspaceGroupNotFound;
                    break;

                case IMExceptionType.PublicDocumentViewCanOnlyBeDeletedByAdmin:
                    message = Properties.Resources.PublicDocumentViewCanOnlyBeDeletedByAdmin;
                    break;

                case IMExceptionType.PublicDocumentViewCanOnlyBeUpdatedByAdmin:
                    message = Properties.Resources.PublicDocumentViewCanOnlyBeUpdatedByAdmin;
                    break;

                // From here up to IllegalGuid, each case reads a resource with exactly the enum
                // member's name. Adding a kind in this run therefore means adding a resource with
                // that same name.
                case IMExceptionType.MathIdenticalPointsStraightLine:
                    message = Properties.Resources.MathIdenticalPointsStraightLine;
                    break;

                case IMExceptionType.MathIdenticalPointsArc:
                    message = Properties.Resources.MathIdenticalPointsArc;
                    break;

                case IMExceptionType.MathRadiusNull:
                    message = Properties.Resources.MathRadiusNull;
                    break;

                case IMExceptionType.MathRadiusTooSmall:
                    message = Properties.Resources.MathRadiusTooSmall;
                    break;

                case IMExceptionType.CstrctNotEnoughInformation:
                    message = Properties.Resources.CstrctNotEnoughInformation;
                    break;

                case IMExceptionType.MathNegativeTolerance:
                    message = Properties.Resources.MathNegativeTolerance;
                    break;

                case IMExceptionType.InnerRingMustLieInside:
                    message = Properties.Resources.InnerRingMustLieInside;
                    break;

                case IMExceptionType.ParentHasNoLabelsDefined:
                    message = Properties.Resources.ParentHasNoLabelsDefined;
                    break;

                case IMExceptionType.LabelDefDoesNotBelongToLabel:
                    message = Properties.Resources.LabelDefDoesNotBelongToLabel;
                    break;

                // The …Import kinds have their own resources, separate from
                // WorkspaceNameAlreadyExists and DocumentViewAlreadyExists above.
                case IMExceptionType.WorkspaceAlreadyExistsImport:
                    message = Properties.Resources.WorkspaceAlreadyExistsImport;
                    break;

                case IMExceptionType.DocumentViewAlreadyExistsImport:
                    message = Properties.Resources.DocumentViewAlreadyExistsImport;
                    break;

                case IMExceptionType.CurrentlyOpenWorkspaceCanNotBeDropped:
                    message = Properties.Resources.CurrentlyOpenWorkspaceCanNotBeDropped;
                    break;

                case IMExceptionType.MathDistanceFromStartAndEndPointToCenterDifferent:
                    message = Properties.Resources.MathDistanceFromStartAndEndPointToCenterDifferent;
                    break;

                case IMExceptionType.CstrctErrorWithCoordinateOfPoint:
                    message = Properties.Resources.CstrctErrorWithCoordinateOfPoint;
                    break;

                case IMExceptionType.CstrctErrorWithOffset:
                    message = Properties.Resources.CstrctErrorWithOffset;
                    break;

                case IMExceptionType.CstrctErrorWithRadius:
                    message = Properties.Resources.CstrctErrorWithRadius;
                    break;

                case IMExceptionType.CstrctErrorWithTangent:
                    message = Properties.Resources.CstrctErrorWithTangent;
                    break;

                case IMExceptionType.CstrctOverflowException:
                    message = Properties.Resources.CstrctOverflowException;
                    break;

                case IMExceptionType.CstrctFormatException:
                    message = Properties.Resources.CstrctFormatException;
                    break;

                case IMExceptionType.CstrctArgumentException:
                    message = Properties.Resources.CstrctArgumentException;
                    break;

                case IMExceptionType.CstrctUndefinedPoint:
                    message = Properties.Resources.CstrctUndefinedPoint;
                    break;

                case IMExceptionType.CstrctInfinitePoint:
                    message = Properties.Resources.CstrctInfinitePoint;
                    break;

                case IMExceptionType.MathWrongParameterType:
                    message = Properties.Resources.MathWrongParameterType;
                    break;

                case IMExceptionType.MathMethodNotImplemented:
                    message = Properties.Resources.MathMethodNotImplemented;
                    break;

                case IMExceptionType.MathDivisionByZero:
                    message = Properties.Resources.MathDivisionByZero;
                    break;

                case IMExceptionType.MathOverflowException:
                    message = Properties.Resources.MathOverflowException;
                    break;

                case IMExceptionType.MathUndefinedNumber:
                    message = Properties.Resources.MathUndefinedNumber;
                    break;

                case IMExceptionType.MathInfiniteNumber:
                    message = Properties.Resources.MathInfiniteNumber;
                    break;

                case IMExceptionType.MathIdenticalPoints:
                    message = Properties.Resources.MathIdenticalPoints;
                    break;

                case IMExceptionType.CstrctUndefinedNumber:
                    message = Properties.Resources.CstrctUndefinedNumber;
                    break;

                case IMExceptionType.MathNullParameter:
                    message = Properties.Resources.MathNullParameter;
                    break;

                case IMExceptionType.MathNullVector:
                    message = Properties.Resources.MathNullVector;
                    break;

                case IMExceptionType.CstrctInfiniteNumber:
                    message = Properties.Resources.CstrctInfiniteNumber;
                    break;

                // The Explorer-prefixed kinds are spread through the switch rather than grouped.
                // Each still reads its same-named resource.
                case IMExceptionType.ExplorerNotRegisteredNodeType:
                    message = Properties.Resources.ExplorerNotRegisteredNodeType;
                    break;

                case IMExceptionType.MathMatrixNotSymmetric:
                    message = Properties.Resources.MathMatrixNotSymmetric;
                    break;

                case IMExceptionType.MathMatrixSingular:
                    message = Properties.Resources.MathMatrixSingular;
                    break;

                case IMExceptionType.MathIndexOutOfRangeException:
                    message = Properties.Resources.MathIndexOutOfRangeException;
                    break;

                case IMExceptionType.MathIncompatibleDimensions:
                    message = Properties.Resources.MathIncompatibleDimensions;
                    break;

                case IMExceptionType.MathBudgeNull:
                    message = Properties.Resources.MathBudgeNull;
                    break;

                case IMExceptionType.MathBudgeTooBigOrToSmall:
                    message = Properties.Resources.MathBudgeTooBigOrToSmall;
                    break;

                case IMExceptionType.MathSigmaMultipleOf2Pi:
                    message = Properties.Resources.MathSigmaMultipleOf2Pi;
                    break;

                case IMExceptionType.MathSigmaNull:
                    message = Properties.Resources.MathSigmaNull;
                    break;

                case IMExceptionType.ExplorerStatementNotFound:
                    message = Properties.Resources.ExplorerStatementNotFound;
                    break;

                case IMExceptionType.ExplorerStmtStmtNotFound:
                    message = Properties.Resources.ExplorerStmtStmtNotFound;
                    break;

                case IMExceptionType.ExplorerDefStmtNotFound:
                    message = Properties.Resources.ExplorerDefStmtNotFound;
                    break;

                case IMExceptionType.MathInappropriateArcs:
                    message = Properties.Resources.MathInappropriateArcs;
                    break;

                case IMExceptionType.MathUndefinedStartingPoint:
                    message = Properties.Resources.MathUndefinedStartingPoint;
                    break;

                case IMExceptionType.MathUndefinedCenter:
                    message = Properties.Resources.MathUndefinedCenter;
                    break;

                case IMExceptionType.MathPointsOnALine:
                    message = Properties.Resources.MathPointsOnALine;
                    break;

                case IMExceptionType.ExplorerNewChildStatementAlreadyParent:
                    message = Properties.Resources.ExplorerNewChildStatementAlreadyParent;
                    break;

                case IMExceptionType.ExplorerCategoryNotFound:
                    message = Properties.Resources.ExplorerCategoryNotFound;
                    break;

                case IMExceptionType.ExplorerDefinitionNotFound:
                    message = Properties.Resources.ExplorerDefinitionNotFound;
                    break;

                case IMExceptionType.ExplorerNewChildCategoryAlreadyParent:
                    message = Properties.Resources.ExplorerNewChildCategoryAlreadyParent;
                    break;

                case IMExceptionType.ExplorerStmtTypeNotFound:
                    message = Properties.Resources.ExplorerStmtTypeNotFound;
                    break;

                case IMExceptionType.ExplorerCatTypeNotFound:
                    message = Properties.Resources.ExplorerCatTypeNotFound;
                    break;

                case IMExceptionType.ExplorerNodeTypeNotFound:
                    message = Properties.Resources.ExplorerNodeTypeNotFound;
                    break;

                case IMExceptionType.ExplorerGroupDefNotFound:
                    message = Properties.Resources.ExplorerGroupDefNotFound;
                    break;

                case IMExceptionType.ExplorerGroupNotFound:
                    message = Properties.Resources.ExplorerGroupNotFound;
                    break;

                case IMExceptionType.CstrctIdenticalArcs:
                    message = Properties.Resources.CstrctIdenticalArcs;
                    break;

                case IMExceptionType.CstrctXMLValidationError:
                    message = Properties.Resources.CstrctXMLValidationError;
                    break;

                case IMExceptionType.ExplorerCategoryIDAlreadyExists:
                    message = Properties.Resources.ExplorerCategoryIDAlreadyExists;
                    break;

                case IMExceptionType.ExplorerDefinitionIDAlreadyExists:
                    message = Properties.Resources.ExplorerDefinitionIDAlreadyExists;
                    break;

                case IMExceptionType.ExplorerNodeTypeIDAlreadyExists:
                    message = Properties.Resources.ExplorerNodeTypeIDAlreadyExists;
                    break;

                case IMExceptionType.ExplorerStatementIDAlreadyExists:
                    message = Properties.Resources.ExplorerStatementIDAlreadyExists;
                    break;

                case IMExceptionType.ExplorerStmtRecursiveError:
                    message = Properties.Resources.ExplorerStmtRecursiveError;
                    break;

                case IMExceptionType.ExploreStatementRecursive:
                    message = Properties.Resources.ExploreStatementRecursive;
                    break;

                case IMExceptionType.CstrctInsertFeatureFailed:
                    message = Properties.Resources.CstrctInsertFeatureFailed;
                    break;

                case IMExceptionType.CstrctChildFeatureUndefined:
                    message = Properties.Resources.CstrctChildFeatureUndefined;
                    break;

                case IMExceptionType.PositionFinderEntryNotFound:
                    message = Properties.Resources.PositionFinderEntryNotFound;
                    break;

                case IMExceptionType.PositionFinderIDAlreadyExists:
                    message = Properties.Resources.PositionFinderIDAlreadyExists;
                    break;

                case IMExceptionType.JobErrorInSetState:
                    message = Properties.Resources.JobErrorInSetState;
                    break;

                case IMExceptionType.JobTypeNotFound:
                    message = Properties.Resources.JobTypeNotFound;
                    break;

                // Each Register-prefixed kind reads its own same-named resource.
                case IMExceptionType.RegisterArgumentNullException:
                    message = Properties.Resources.RegisterArgumentNullException;
                    break;

                case IMExceptionType.RegisterWin32Exception:
                    message = Properties.Resources.RegisterWin32Exception;
                    break;

                case IMExceptionType.RegisterObjectDisposedException:
                    message = Properties.Resources.RegisterObjectDisposedException;
                    break;

                case IMExceptionType.RegisterScriptNotFound:
                    message = Properties.Resources.RegisterScriptNotFound;
                    break;

                case IMExceptionType.RegisterAssemblyCouldNotBeCompiled:
                    message = Properties.Resources.RegisterAssemblyCouldNotBeCompiled;
                    break;

                case IMExceptionType.RegisterWhileReadingFile:
                    message = Properties.Resources.RegisterWhileReadingFile;
                    break;

                case IMExceptionType.RegisterDLLDoesNotImplementInterface:
                    message = Properties.Resources.RegisterDLLDoesNotImplementInterface;
                    break;

                case IMExceptionType.RegisterNoScriptDefined:
                    message = Properties.Resources.RegisterNoScriptDefined;
                    break;

                case IMExceptionType.RegisterNotSupportedLanguage:
                    message = Properties.Resources.RegisterNotSupportedLanguage;
                    break;

                case IMExceptionType.DomainEntryNotFound:
                    message = Properties.Resources.DomainEntryNotFound;
                    break;

                case IMExceptionType.JobTypeCantBeDeleted:
                    message = Properties.Resources.JobTypeCantBeDeleted;
                    break;

                case IMExceptionType.JobFeatureClassNotInSelectedJob:
                    message = Properties.Resources.JobFeatureClassNotInSelectedJob;
                    break;

                case IMExceptionType.JobFeatureClassStateNotOpen:
                    message = Properties.Resources.JobFeatureClassStateNotOpen;
                    break;

                case IMExceptionType.JobFCVersionDisabledNonSystemSelectedJob:
                    message = Properties.Resources.JobFCVersionDisabledNonSystemSelectedJob;
                    break;

                case IMExceptionType.ViewportCanNotBeRemovedInUseByDV:
                    message = Properties.Resources.ViewportCanNotBeRemovedInUseByDV;
                    break;

                case IMExceptionType.ViewportCanNotBeSetNotAvailableForDV:
                    message = Properties.Resources.ViewportCanNotBeSetNotAvailableForDV;
                    break;

                // The MiscellaneousOffset kinds come in left and right pairs. Each side has its
                // own enum member and its own resource, so no text here is shared between the two
                // sides.
                case IMExceptionType.MiscellaneousOffsetTooManyIntersections:
                    message = Properties.Resources.MiscellaneousOffsetTooManyIntersections;
                    break;

                case IMExceptionType.MiscellaneousOffsetTooFewIntersections:
                    message = Properties.Resources.MiscellaneousOffsetTooFewIntersections;
                    break;

                case IMExceptionType.MiscellaneousOffsetTooManyIntersectionsLineOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetTooManyIntersectionsLineOnTheRight;
                    break;

                case IMExceptionType.MiscellaneousOffsetTooFewIntersectionsLineOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetTooFewIntersectionsLineOnTheRight;
                    break;

                case IMExceptionType.MiscellaneousOffsetTooManyIntersectionsLineOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetTooManyIntersectionsLineOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetTooFewIntersectionsLineOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetTooFewIntersectionsLineOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetMinimalRadiusIsSmallerThanOffsetOnTheRight;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetMinimalLengthOfSegmentElementIsSmallerThanOffsetOnTheRight;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetMinimalLengthOfArcElementIsSmallerThanOffsetOnTheRight;
                    break;

                case IMExceptionType.MiscellaneousOffsetMaximumOffsetDueToBendsOnTheLeft:
                    message = Properties.Resources.MiscellaneousOffsetMaximumOffsetDueToBendsOnTheLeft;
                    break;

                case IMExceptionType.MiscellaneousOffsetMaximumOffsetDueToBendsOnTheRight:
                    message = Properties.Resources.MiscellaneousOffsetMaximumOffsetDueToBendsOnTheRight;
                    break;

                // The Graphic-prefixed kinds each read their same-named resource.
                case IMExceptionType.GraphicTooFewVerticesInLS:
                    message = Properties.Resources.GraphicTooFewVerticesInLS;
                    break;

                case IMExceptionType.GraphicIntegrityViolated:
                    message = Properties.Resources.GraphicIntegrityViolated;
                    break;

                case IMExceptionType.GraphicPolygonNotClosed:
                    message = Properties.Resources.GraphicPolygonNotClosed;
                    break;

                case IMExceptionType.GraphicPolygonCrossesItself:
                    message = Properties.Resources.GraphicPolygonCrossesItself;
                    break;

                case IMExceptionType.GraphicInvalidVertexToBeRemoved:
                    message = Properties.Resources.GraphicInvalidVertexToBeRemoved;
                    break;

                case IMExceptionType.IllegalGuid:
                    message = Properties.Resources.IllegalGuid;
                    break;

                // OracleOverflowError breaks the naming pattern and reads the OverflowError
                // resource.
                case IMExceptionType.OracleOverflowError:
                    message = Properties.Resources.OverflowError;
                    break;

                // ExplorerMissingValueInSQLStatement reads DocumentExplorerStatementNotComplete.
                case IMExceptionType.ExplorerMissingValueInSQLStatement:
                    message = Properties.Resources.DocumentExplorerStatementNotComplete;
                    break;

                // From here to the end of the switch, each case again reads a resource with the
                // enum member's own name.
                case IMExceptionType.IllegalAttributeName:
                    message = Properties.Resources.IllegalAttributeName;
                    break;

                case IMExceptionType.ApplicationModulesDataModelUpdateFailed:
                    message = Properties.Resources.ApplicationModulesDataModelUpdateFailed;
                    break;

                case IMExceptionType.FeatureClassInJob:
                    message = Properties.Resources.FeatureClassInJob;
                    break;

                case IMExceptionType.FeatureClassInJobType:
                    message = Properties.Resources.FeatureClassInJobType;
                    break;

                case IMExceptionType.FeatureClassInTopology:
                    message = Properties.Resources.FeatureClassInTopology;
                    break;

                case IMExceptionType.TopologyInJobType:
                    message = Properties.Resources.TopologyInJobType;
                    break;

                case IMExceptionType.PrimaryKeyNotDefined:
                    message = Properties.Resources.PrimaryKeyNotDefined;
                    break;

                case IMExceptionType.DataIsReadOnly:
                    message = Properties.Resources.DataIsReadOnly;
                    break;

                case IMExceptionType.JobNotOnlyOneInitialState:
                    message = Properties.Resources.JobNotOnlyOneInitialState;
                    break;

                case IMExceptionType.JobDataNotFound:
                    message = Properties.Resources.JobDataNotFound;
                    break;

                case IMExceptionType.JobIsLocked:
                    message = Properties.Resources.JobIsLocked;
                    break;

                case IMExceptionType.JobWrongJobTransitionConfiguration:
                    message = Properties.Resources.JobWrongJobTransitionConfiguration;
                    break;

                case IMExceptionType.JobNoTransitionBetweenStatesFound:
                    message = Properties.Resources.JobNoTransitionBetweenStatesFound;
                    break;

                case IMExceptionType.VersionNotFound:
                    message = Properties.Resources.VersionNotFound;
                    break;

                case IMExceptionType.VersionIDAlreadyExists:
                    message = Properties.Resources.VersionIDAlreadyExists;
                    break;

                case IMExceptionType.JobFeatureClassNotJobEnabled:
                    message = Properties.Resources.JobFeatureClassNotJobEnabled;
                    break;

                case IMExceptionType.UnsupportedDataType:
                    message = Properties.Resources.UnsupportedDataType;
                    break;

                case IMExceptionType.JobHirachicalViewNoDataFoundForPointInTime:
                    message = Properties.Resources.JobHirachicalViewNoDataFoundForPointInTime;
                    break;

                case IMExceptionType.JobFeatureClassDisableNotPossible:
                    message = Properties.Resources.JobFeatureClassDisableNotPossible;
                    break;

                case IMExceptionType.PrimaryKeyNotListedInSql:
                    message = Properties.Resources.PrimaryKeyNotListedInSql;
                    break;

                case IMExceptionType.TopologyDefinitionInvalid:
                    message = Properties.Resources.TopologyDefinitionInvalid;
                    break;

                case IMExceptionType.TopologyInvalidStartNode:
                    message = Properties.Resources.TopologyInvalidStartNode;
                    break;

                case IMExceptionType.TracingInvalidTemplate:
                    message = Properties.Resources.TracingInvalidTemplate;
                    break;

                case IMExceptionType.InitFailedSeeLogFiles:
                    message = Properties.Resources.InitFailedSeeLogFiles;
                    break;
                case IMExceptionType.FileNameNotAllowed:
                    message = Properties.Resources.FileNameNotAllowed;
                    break;
                case IMExceptionType.FeatureNotFound:
                    message = Properties.Resources.FeatureNotFound;
                    break;
                case IMExceptionType.WrongTopologyType:
                    message = Properties.Resources.WrongTopologyType;
                    break;
                case IMExceptionType.FeatureRuleNotApplicableToFClass:
                    message = Properties.Resources.FeatureRuleNotApplicableToFClass;
                    break;
                case IMExceptionType.JobErrorConflictOnMergeForward:
                    message = Properties.Resources.JobErrorConflictOnMergeForward;
                    break;
                case IMExceptionType.IllegalUserName:
                    message = Properties.Resources.IllegalUserName;
                    break;
                case IMExceptionType.IllegalNumberOfDimensions:
                    message = Properties.Resources.IllegalNumberOfDimensions;
                    break;
                // The License-prefixed kinds each have their own resource, so the different
                // license failures stay distinguishable by message.
                case IMExceptionType.LicenseAdlmInitializedFailed:
                    message = Properties.Resources.LicenseAdlmInitializedFailed;
                    break;
                case IMExceptionType.LicenseCheckoutFailed:
                    message = Properties.Resources.LicenseCheckoutFailed;
                    break;
                case IMExceptionType.LicenseCheckinFailed:
                    message = Properties.Resources.LicenseCheckinFailed;
                    break;
                case IMExceptionType.LicenseReadRegistryFailed:
                    message = Properties.Resources.LicenseReadRegistryFailed;
                    break;
                case IMExceptionType.LicenseWriteRegistryFailed:
                    message = Properties.Resources.LicenseWriteRegistryFailed;
                    break;
                case IMExceptionType.WrongWorkspace:
                    message = Properties.Resources.WrongWorkspace;
                    break;
                // The default branch covers UndefinedError and any enum value without a case,
                // returning the UnknownError text instead of failing. A new IMExceptionType
                // therefore needs a case here, or its exceptions show this generic text.
                default:
                    message = Properties.Resources.UnknownError;
                    break;
            }

            // The chosen text goes unchanged to the base constructor together with the parameters.
            // This method neither formats nor checks it.
            return message;
        }
    }
}
