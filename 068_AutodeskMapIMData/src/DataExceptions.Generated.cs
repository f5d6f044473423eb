/*
 * Defines the exceptions that the data layer throws for failed lookups, malformed input, read-only
 * or job-enabled feature classes, missing privileges and failed data checks. Most classes derive
 * from IndustryModelException and build their message by filling a localized resource template
 * with the offending value through string.Format. Each class also has a serialization constructor
 * that hands SerializationInfo to its base. Some classes keep extra values (names, captions,
 * privileges, GUI types) as fields or properties, and a few override FixedResponse to fix one
 * Response value for every instance.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Data
{
    [Serializable]
    public class WrongFeatureClassTypeException : IndustryModelException
    {
        /// <summary>
        /// Takes no details, so every instance carries the same resource text.
        /// </summary>
        public WrongFeatureClassTypeException()
            : base(Properties.Resources.ExceptionTextWrongFeatureClassType)
        {
        }

        /// <summary>
        /// Unlike most serialization constructors below, this one is public; it only forwards info
        /// and context to the base.
        /// </summary>
        public WrongFeatureClassTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [System.Serializable]
    public class WrongTopologyTypeException : IndustryModelException
    {
        /// <summary>
        /// Same pattern as WrongFeatureClassTypeException: a fixed resource message and no extra
        /// state.
        /// </summary>
        public WrongTopologyTypeException()
            : base(Properties.Resources.ExceptionTextWrongTopologyType)
        {
        }

        public WrongTopologyTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureClassNameAlreadyUsedException : IndustryModelException
    {
        /// <summary>
        /// Reads featureclass.Name while the base arguments are built, before the body runs, so
        /// callers must pass a non-null feature class.
        /// </summary>
        internal FeatureClassNameAlreadyUsedException(FeatureClass featureclass)
            : base(string.Format(Properties.Resources.Msg_FeatureClassNameAlreadyUsed, featureclass.Name))
        {
        }

        protected FeatureClassNameAlreadyUsedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureNotFoundException : IndustryModelException
    {
        /// <summary>
        /// The numeric id is written into the template by string.Format with the current culture,
        /// so digit grouping follows the template's format item.
        /// </summary>
        public FeatureNotFoundException(long fid)
            : base(string.Format(Properties.Resources.Msg_FeatureNotFound, fid))
        {
        }

        protected FeatureNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureClassNotFoundException : IndustryModelException
    {
        /// <summary>
        /// Every instance reports Response.Fatal, whichever of the three constructors built it.
        /// </summary>
        protected override Exception.Response? FixedResponse => Exception.Response.Fatal;

        public FeatureClassNotFoundException(string featureClassName)
            : base(string.Format(Properties.Resources.Msg_FeatureClassNotFound, featureClassName))
        {
        }

        /// <summary>
        /// A null Caption falls back to Name, but an empty Caption is used as is, so a caption of
        /// "" yields a message with a blank name.
        /// </summary>
        public FeatureClassNotFoundException(FeatureClass featureClass)
            : base(string.Format(Properties.Resources.Msg_FeatureClassNotFound, featureClass.Caption ?? featureClass.Name))
        {
        }

        /// <summary>
        /// Uses the separate "with ID" template, so lookups by number and lookups by name produce
        /// different texts.
        /// </summary>
        public FeatureClassNotFoundException(long id)
            : base(string.Format(Properties.Resources.Msg_FeatureClassWithIDNotFound, id))
        {
        }

        protected FeatureClassNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class MissingLabelTextException : IndustryModelException
    {
        /// <summary>
        /// The internal constructor takes no cause; the public one below also records the inner
        /// exception that led to the missing text.
        /// </summary>
        internal MissingLabelTextException()
            : base(Properties.Resources.Msg_MissingLabelText)
        {
        }

        public MissingLabelTextException(System.Exception innerEx)
            : base(Properties.Resources.Msg_MissingLabelText, innerEx)
        {
        }

        protected MissingLabelTextException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class MoreThanOneMappingEntryForAColumnException : IndustryModelException
    {
        /// <summary>
        /// Fixed text; it carries no column name, so callers must add any context themselves.
        /// </summary>
        public MoreThanOneMappingEntryForAColumnException()
            : base(Properties.Resources.Msg_MoreThanOneMappingEntryForAColumn)
        {
        }

        protected MoreThanOneMappingEntryForAColumnException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class MoreThanOneMappingEntryForATableException : IndustryModelException
    {
        public MoreThanOneMappingEntryForATableException()
            : base(Properties.Resources.Msg_MoreThanOneMappingEntryForATable)
        {
        }

        protected MoreThanOneMappingEntryForATableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidParameterCountException : IndustryModelException
    {
        /// <summary>
        /// The message is passed through unchanged, with no resource template, so the caller
        /// supplies the full text.
        /// </summary>
        internal InvalidParameterCountException(string message)
            : base(message)
        {
        }

        public InvalidParameterCountException(string message, System.Exception innerEx)
            : base(message, innerEx)
        {
        }

        protected InvalidParameterCountException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DataCheckFailedException : IndustryModelException
    {
        /// <summary>
        /// Set only by the public constructor and read by the Message override to name the failed
        /// check.
        /// </summary>
        private string dataCheckName;

        public string DataCheckName
        {
            get { return dataCheckName; }
        }

        /// <summary>
        /// The base gets an empty message because Message is overridden and builds the text on each
        /// read from the check name and the inner exception.
        /// </summary>
        public DataCheckFailedException(string dataCheckName, System.Exception innerEx) :
            base(string.Empty, innerEx)
        {
            this.dataCheckName = dataCheckName;
        }

        public override string Message
        {
            get
            {
                // Reads InnerException.Message directly, so the getter needs an inner exception to
                // be present.
                string inner = InnerException.Message;
                if (InnerException is Exception.DbException.DatabaseException)
                {
                    int pos = inner.IndexOf("ORA-06512", System.StringComparison.Ordinal);
                    if (pos != -1)
                    {
                        inner = inner.Substring(0, pos);
                    }
                }

                // The check name is format argument 0 and the trimmed inner text is argument 1.
                return string.Format(Properties.Resources.ExceptionTextDataCheckFailed, DataCheckName, inner);
            }
        }

        protected DataCheckFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class PositionFinderWrongGuiTypeException : IndustryModelException
    {
        /// <summary>
        /// Holds the GUI type that was found, next to the expected one below; both are readonly and
        /// set by every constructor.
        /// </summary>
        private readonly PositionFinderEntry.GUITypeEnum _currentGuiType;
        private readonly PositionFinderEntry.GUITypeEnum _expectedGuiType;

        /// <summary>
        /// This constructor calls the parameterless base constructor, so the exception carries no
        /// custom message.
        /// </summary>
        internal PositionFinderWrongGuiTypeException(PositionFinderEntry.GUITypeEnum currentGuiType, PositionFinderEntry.GUITypeEnum expectedGuiType)
        {
            _currentGuiType = currentGuiType;
            _expectedGuiType = expectedGuiType;
        }

        internal PositionFinderWrongGuiTypeException(PositionFinderEntry.GUITypeEnum currentGuiType, PositionFinderEntry.GUITypeEnum expectedGuiType, string message)
            : base(message)
        {
            _currentGuiType = currentGuiType;
            _expectedGuiType = expectedGuiType;
        }

        private PositionFinderWrongGuiTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The values are read back as Int64 and turned into the enum with Enum.ToObject, which
            // works whatever the enum's underlying type is; the keys must match those written in
            // GetObjectData.
            this._currentGuiType = (PositionFinderEntry.GUITypeEnum)Enum.ToObject(typeof(PositionFinderEntry.GUITypeEnum),info.GetInt64("_currentGuiType"));
            this._expectedGuiType = (PositionFinderEntry.GUITypeEnum)Enum.ToObject(typeof(PositionFinderEntry.GUITypeEnum),info.GetInt64("_expectedGuiType"));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each enum is stored as a long under its field name before the base data is added;
            // renaming a key here requires the same change in the serialization constructor.
            info.AddValue("_currentGuiType", (long)_currentGuiType);
            info.AddValue("_expectedGuiType", (long)_expectedGuiType);
            base.GetObjectData(info, context);
        }

        public PositionFinderEntry.GUITypeEnum CurrentGuiType
        {
            get { return _currentGuiType; }
        }

        public PositionFinderEntry.GUITypeEnum ExpectedGuiType
        {
            get { return _expectedGuiType; }
        }
    }

    [Serializable]
    [System.Obsolete("Class moved to Autodesk.Map.IM.Forms.Desktop", error: true)]
    public sealed class StatusFormException : BackgroundThreadException
    {
        internal StatusFormException(System.Exception inner) : base(inner)
        {
        }

        private StatusFormException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DataModelCodeMalformedException : IndustryModelException
    {
        /// <summary>
        /// The malformed code text is written into the template unchanged.
        /// </summary>
        internal DataModelCodeMalformedException(string code)
            : base(string.Format(Properties.Resources.DataModelCodeMalformed, code))
        {
        }

        protected DataModelCodeMalformedException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class VersionNumberMalformedException : IndustryModelException
    {
        internal VersionNumberMalformedException(string number)
            : base(string.Format(Properties.Resources.VersionNumberMalformed, number))
        {
        }

        protected VersionNumberMalformedException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class ReadAfterInsertException : IndustryModelException
    {
        /// <summary>
        /// The table name and fid are format arguments 0 and 1, in that order.
        /// </summary>
        internal ReadAfterInsertException(string tableName, long fid)
            : base(string.Format(Properties.Resources.ReadAfterInsert, tableName, fid))
        {
        }

        protected ReadAfterInsertException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureClassIsReadOnlyException : IndustryModelException, Exception.IDatabaseOperationException, Exception.IConfigurationRelatedException
    {
        /// <summary>
        /// Both fields are copied from the feature class in the constructor, so they keep the
        /// values it had when the exception was raised.
        /// </summary>
        private string caption;
        private string name;

        /// <summary>
        /// The base arguments are evaluated before the body, so the null test inside them only
        /// avoids a dereference; the body then throws ArgumentNullException. An empty or null
        /// Caption makes the message use Name instead.
        /// </summary>
        public FeatureClassIsReadOnlyException(FeatureClass featureclass)
            : base(featureclass != null
                       ? string.Format(Properties.Resources.ExceptionTextFcIsReadOnly,
                                       string.IsNullOrEmpty(featureclass.Caption)
                                           ? featureclass.Name
                                           : featureclass.Caption)
                       : string.Empty)
        {
            if (featureclass == null)
                throw new System.ArgumentNullException("featureclass");
            this.name = featureclass.Name;
            this.caption =  featureclass.Caption;
        }

        protected FeatureClassIsReadOnlyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string Caption
        {
            get { return caption; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    [Serializable]
    public abstract class InsufficientPrivilegesException : IndustryModelException, Exception.IDatabaseOperationException, Exception.IConfigurationRelatedException
    {
        /// <summary>
        /// Delegates with a null inner exception; ObjectName and Privileges stay null on this path.
        /// </summary>
        [Exception.DelegationMethod]
        protected InsufficientPrivilegesException(string message) :
            this(message, null)
        {
        }

        protected InsufficientPrivilegesException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }

        [Exception.DelegationMethod]
        protected InsufficientPrivilegesException(string message, string objectName, System.Collections.Generic.ICollection<PrivilegeType> privileges) :
            this(message, null, objectName, privileges)
        {
        }

        /// <summary>
        /// A null or empty object name is rejected with ArgumentNullException, including the empty
        /// string "". The privilege collection is stored by reference, without a copy.
        /// </summary>
        protected InsufficientPrivilegesException(string message, System.Exception innerException, string objectName, System.Collections.Generic.ICollection<PrivilegeType> privileges) :
            base(message, innerException)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                throw new System.ArgumentNullException("objectName");
            }
            // Properties have private setters, so only constructors of this class assign them.
            ObjectName = objectName;
            Privileges = privileges;
        }

        protected InsufficientPrivilegesException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        [Exception.IndustryModelExceptionExtraInfo]
        public string ObjectName { get; private set; }

        [Exception.IndustryModelExceptionExtraInfo]
        public System.Collections.Generic.ICollection<PrivilegeType> Privileges { get; private set; }
    }

    [Serializable]
    public class FeatureClassInsufficientPrivilegesException : InsufficientPrivilegesException
    {
        /// <summary>
        /// Caption and name are taken from the feature class after the base constructor has run.
        /// </summary>
        private readonly string caption;

        private readonly string name;

        /// <summary>
        /// Delegates with a null inner exception.
        /// </summary>
        public FeatureClassInsufficientPrivilegesException(FeatureClass featureclass, System.Collections.Generic.ICollection<PrivilegeType> privileges) :
            this(null, featureclass, privileges)
        {
        }

        /// <summary>
        /// The message uses Caption, or Name when Caption is empty. Name also becomes the base
        /// ObjectName, so a feature class whose Name is empty makes the base constructor throw
        /// ArgumentNullException for objectName.
        /// </summary>
        public FeatureClassInsufficientPrivilegesException(System.Exception innerException, FeatureClass featureclass, System.Collections.Generic.ICollection<PrivilegeType> privileges)
            : base(featureclass != null
                       ? string.Format(Properties.Resources.ExceptionTextFcInsufficientPrivileges,
                                       string.IsNullOrEmpty(featureclass.Caption)
                                           ? featureclass.Name
                                           : featureclass.Caption)
                       : string.Empty,
                   innerException,
                   featureclass != null ? featureclass.Name : string.Empty,
                   privileges)
        {
            if (featureclass == null)
            {
                throw new System.ArgumentNullException("featureclass");
            }

            name = featureclass.Name;
            caption = featureclass.Caption;
        }

        protected FeatureClassInsufficientPrivilegesException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        public string Caption
        {
            get { return caption; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    [Serializable]
    public class DomainInsufficientPrivilegesException : InsufficientPrivilegesException
    {
        /// <summary>
        /// Same layout as FeatureClassInsufficientPrivilegesException, with a Domain in place of a
        /// feature class.
        /// </summary>
        private readonly string caption;

        private readonly string name;

        public DomainInsufficientPrivilegesException(Domain domain, System.Collections.Generic.ICollection<PrivilegeType> privileges) :
            this(null, domain, privileges)
        {
        }

        /// <summary>
        /// The message uses the domain's Caption, or Name when Caption is empty, and Name is passed
        /// on as the object name, which must not be empty.
        /// </summary>
        public DomainInsufficientPrivilegesException(System.Exception innerException, Domain domain, System.Collections.Generic.ICollection<PrivilegeType> privileges)
            : base(domain != null
                       ? string.Format(Properties.Resources.ExceptionTextDomainInsufficientPrivileges,
                                       string.IsNullOrEmpty(domain.Caption)
                                           ? domain.Name
                                           : domain.Caption)
                       : string.Empty,
                   innerException,
                   domain != null ? domain.Name : string.Empty,
                   privileges)
        {
            if (domain == null)
            {
                throw new System.ArgumentNullException("domain");
            }

            name = domain.Name;
            caption = domain.Caption;
        }

        protected DomainInsufficientPrivilegesException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        public string Caption
        {
            get { return caption; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    [Serializable]
    public class GuestUserInsufficientPrivilegesException : IndustryModelException, Exception.IDatabaseOperationException, Exception.IConfigurationRelatedException
    {
        /// <summary>
        /// Delegates with a null inner exception.
        /// </summary>
        [Exception.DelegationMethod]
        public GuestUserInsufficientPrivilegesException(string action) :
            this(null, action)
        {
        }

        /// <summary>
        /// A null or empty action gives an empty message instead of a formatted one; the action
        /// itself is stored unchanged in Action either way.
        /// </summary>
        public GuestUserInsufficientPrivilegesException(System.Exception innerException, string action)
            : base(string.IsNullOrEmpty(action)
                       ? string.Empty
                       : string.Format(Properties.Resources.GuestUserInsufficientPrivileges, action),
                   innerException)
        {
            Action = action;
        }

        protected GuestUserInsufficientPrivilegesException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        [Exception.IndustryModelExceptionExtraInfo]
        public string Action { get; private set; }
    }

    [Serializable]
    public class FeatureClassJobEnableStateException : IndustryModelException
    {
        private readonly string caption;
        private readonly string name;

        /// <summary>
        /// jobEnabled picks between two templates: true selects the "job enabled" text and false
        /// the "job disabled" text. Only Caption is formatted in, with no fallback to Name.
        /// </summary>
        public FeatureClassJobEnableStateException(FeatureClass featureclass, bool jobEnabled) :
            base(featureclass != null ? string.Format(jobEnabled
                ? Properties.Resources.ExceptionTextFeatureClassJobEnabledException
                : Properties.Resources.ExceptionTextFeatureClassJobDisabledException, featureclass.Caption) : string.Empty)
        {
            if (featureclass == null)
            {
                throw new System.ArgumentNullException("featureclass");
            }

            this.name = featureclass.Name;
            this.caption = featureclass.Caption;
        }

        protected FeatureClassJobEnableStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public string Caption
        {
            get { return caption; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    [Serializable]
    public class FeatureClassNotJobEnabledException : IndustryModelException
    {
        public FeatureClassNotJobEnabledException(string fcName)
            : base(string.Format(Properties.Resources.ExceptionTextJobFeatureClassNotJobEnabled, fcName))
        {
        }

        protected FeatureClassNotJobEnabledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class JobFeatureClassDisableNotPossibleException : IndustryModelException
    {
        /// <summary>
        /// Keeps a reference to the feature class object itself, not just copies of its name and
        /// caption.
        /// </summary>
        readonly FeatureClass featureClass;

        /// <summary>
        /// The message formats Caption only; a null feature class gives an empty base message and
        /// then ArgumentNullException in the body.
        /// </summary>
        public JobFeatureClassDisableNotPossibleException(FeatureClass featureclass) : base(featureclass!= null ? string.Format(Properties.Resources.ExceptionTextJobFeatureClassDisableNotPossibleException, featureclass.Caption) : string.Empty)
        {
            if (featureclass == null)
            {
                throw new System.ArgumentNullException("featureclass");
            }
            this.featureClass = featureclass;
        }

        protected JobFeatureClassDisableNotPossibleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public FeatureClass FeatureClass
        {
            get { return featureClass; }
        }
    }

    [Serializable]
    public class InvalidTopologyDefinitionException : IndustryModelException
    {
        /// <summary>
        /// Internal, so only this assembly can raise it; the message is fixed resource text.
        /// </summary>
        internal InvalidTopologyDefinitionException() : base(Properties.Resources.TopologyDefinitionInvalid)
        {
        }

        protected InvalidTopologyDefinitionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidUtilityTopologyException : IndustryModelException
    {
        public InvalidUtilityTopologyException()
            : base(Properties.Resources.ExceptionTextInvalidUtilityTopology)
        {
        }

        protected InvalidUtilityTopologyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidPasswordException : IndustryModelException
    {
        public InvalidPasswordException()
            : base(Properties.Resources.ExceptionTextInvalidPassword)
        {
        }

        protected InvalidPasswordException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidUsernameException : IndustryModelException
    {
        /// <summary>
        /// Formats the invalid name into the built-in resource template.
        /// </summary>
        public InvalidUsernameException(string invalidUsername)
            : base(string.Format(Properties.Resources.ExceptionTextInvalidUser, invalidUsername))
        {
        }

        /// <summary>
        /// If the supplied message contains "{0}", the username is formatted into it; otherwise the
        /// message becomes the bare username and the supplied text is dropped. For example, ("bob",
        /// "User {0} unknown") gives "User bob unknown", while ("bob", "Unknown user") gives "bob".
        /// localizedErrorMessage must be non-null because Contains is called on it.
        /// </summary>
        public InvalidUsernameException(string invalidUsername, string localizedErrorMessage)
            : base(localizedErrorMessage.Contains("{0}") ?
                       string.Format(localizedErrorMessage, invalidUsername) : invalidUsername)
        {
        }

        protected InvalidUsernameException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidFeatureClassDefinitionException : IndustryModelException
    {
        public InvalidFeatureClassDefinitionException()
            : base(Properties.Resources.ExceptionTextInvalidFeatureClassDefinition)
        {
        }

        protected InvalidFeatureClassDefinitionException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidFIDException : IndustryModelException
    {
        /// <summary>
        /// Every instance reports Response.Fatal.
        /// </summary>
        protected override Exception.Response? FixedResponse => Exception.Response.Fatal;

        public InvalidFIDException(long fid) :
            base(string.Format(Properties.Resources.ExceptionTextInvalidFID, fid))
        {
        }

        protected InvalidFIDException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class IllegalTableNameException : IndustryModelException
    {
        /// <summary>
        /// The rejected name is written into the template unchanged.
        /// </summary>
        public IllegalTableNameException(string illegalTablename)
            : base(
                string.Format(Properties.Resources.ExceptionTextInvalidTableName,
                              illegalTablename))
        {
        }

        protected IllegalTableNameException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class PrimaryKeyNotFoundException : IMException
    {
        /// <summary>
        /// Formats with CurrentCulture explicitly, which matches the culture string.Format would
        /// use without a provider.
        /// </summary>
        public PrimaryKeyNotFoundException(string objectName)
            : base(
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextPrimaryKeyNotFound,
                    objectName))
        {
        }

        private PrimaryKeyNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Always reports PrimaryKeyNotDefined, so code that switches on IMExceptionType can tell
        /// this case apart.
        /// </summary>
        public override IMExceptionType Type
        {
            get
            {
                return IMExceptionType.PrimaryKeyNotDefined;
            }
        }
    }

    [Serializable]
    public sealed class PrimaryKeyNotInQueryException : IMException
    {
        public PrimaryKeyNotInQueryException(string sqlStatement)
            : base(
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextPrimaryKeyNotInQuery))
        {
        }

        private PrimaryKeyNotInQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class IncrementRangeIsFullException : IndustryModelException
    {
        /// <summary>
        /// The message is fixed resource text and the cause travels only as the inner exception.
        /// </summary>
        public IncrementRangeIsFullException(System.Exception innerex)
            : base(Properties.Resources.ExceptionTextIncrementRangeIsFull, innerex)
        {
        }

        private IncrementRangeIsFullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DocumentNotFoundException : IndustryModelException
    {
        /// <summary>
        /// The document name is formatted into the template with CurrentCulture.
        /// </summary>
        public DocumentNotFoundException(string documentName)
            : base(
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextDocumentNotFound,
                    documentName))
        {
        }

        protected DocumentNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DocumentViewNotFoundException : IndustryModelException
    {
        public DocumentViewNotFoundException(string documentViewId)
            : base(
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextDocumentViewNotFound,
                    documentViewId))
        {
        }

        protected DocumentViewNotFoundException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Every instance reports Response.Recalculate instead of Fatal.
        /// </summary>
        protected override Exception.Response? FixedResponse => Exception.Response.Recalculate;
    }

    [Serializable]
    public class DomainNotFoundException : IndustryModelException
    {
        /// <summary>
        /// Holds the requested name; a null argument is stored as an empty string, so DomainName
        /// never returns null after construction.
        /// </summary>
        private readonly string domainName;

        /// <summary>
        /// string.Format writes a null domainName as empty text, so the message and DomainName
        /// agree for null input.
        /// </summary>
        public DomainNotFoundException(string domainName)
            : base(string.Format(Properties.Resources.ExceptionTextDomainNotFound,
                                 domainName))
        {
            this.domainName = domainName ?? string.Empty;
        }

        protected DomainNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string DomainName
        {
            get { return domainName; }
        }
    }

    [Serializable]
    public class InvalidAttributeNameException : IndustryModelException
    {
        public InvalidAttributeNameException(string attributeName)
            : base(
                string.Format(Properties.Resources.ExceptionTextInvalidAttributeName,
                              attributeName))
        {
        }

        protected InvalidAttributeNameException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public class AttributeNotFoundException : IndustryModelException
    {
        /// <summary>
        /// attributeName is format argument 0 and tableName is argument 1, the reverse of the
        /// parameter order.
        /// </summary>
        public AttributeNotFoundException([NotNull] string tableName, [NotNull] string attributeName)
            : base(
                string.Format(Properties.Resources.ExceptionTextAttributeNotFoundOnTheTable,
                              attributeName, tableName))
        {
        }

        protected AttributeNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidGuidException : IndustryModelException
    {
        /// <summary>
        /// guid, attribute and table fill format arguments 0, 1 and 2 in that order.
        /// </summary>
        public InvalidGuidException(string guid, string attribute, string table)
            : base(string.Format(Properties.Resources.ExceptionTextInvalidGuidException, guid, attribute, table))
        {
        }

        protected InvalidGuidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class PositionFinderIDAlreadyExistsException : IndustryModelException
    {
        /// <summary>
        /// The already used id is formatted into the template.
        /// </summary>
        public PositionFinderIDAlreadyExistsException(long id)
            : base(string.Format(Properties.Resources.ExceptionTextPositionFinderIDAlreadyExists, id))
        {
        }

        protected PositionFinderIDAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class PositionFinderEntryNotFoundException : IndustryModelException
    {
        public PositionFinderEntryNotFoundException(string name)
            : base(string.Format(Properties.Resources.ExceptionTextPositionFinderEntryNotFound, name))
        {
        }

        protected PositionFinderEntryNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class WorkspaceNameAlreadyExistsException : IndustryModelException
    {
        public WorkspaceNameAlreadyExistsException(string name)
            : base(string.Format(Properties.Resources.ExceptionTextWorkspaceNameAlreadyExists, name))
        {
        }

        protected WorkspaceNameAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DocumentMustHaveOneDocumentViewException : IndustryModelException
    {
        /// <summary>
        /// The Guid is written in its default hyphenated "D" form, since string.Format calls
        /// Guid.ToString().
        /// </summary>
        public DocumentMustHaveOneDocumentViewException(string documentName, System.Guid documentViewId)
            :
                base(string.Format(Properties.Resources.ExceptionTextDocumentMustHaveOneDocumentView, documentName,
                                   documentViewId))
        {
        }

        protected DocumentMustHaveOneDocumentViewException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class ViewportNotFoundException : IndustryModelException
    {
        /// <summary>
        /// The viewport text is formatted into the template unchanged.
        /// </summary>
        public ViewportNotFoundException(string viewport)
            : base(String.Format(Properties.Resources.ExceptionTextViewportNotFound, viewport))
        {
        }

        protected ViewportNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class WorkspaceDocumentViewNotFoundException : IndustryModelException
    {
        /// <summary>
        /// The Guid is written in its default hyphenated form.
        /// </summary>
        public WorkspaceDocumentViewNotFoundException(System.Guid documentViewId)
            :
                base(String.Format(Properties.Resources.ExceptionTextWorkspaceDocumentViewNotFound, documentViewId))
        {
        }

        protected WorkspaceDocumentViewNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
