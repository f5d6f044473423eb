using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Exception
{
    /// <summary>
    /// Exceptions which are thrown in the core libraries inherit from this base exception.
    /// This exception class provides utilities which are common or uses them (e.g. MessageProperty)
    /// </summary>
    [Serializable]
    public abstract class IndustryModelException : System.Exception
    {
        /// <summary>
        /// When true then the message property was looked for.
        /// This make sure only perform the lookup only once.
        /// </summary>
        private bool searchedMessageProperty = false;

        /// <summary>
        /// Cache of the message property
        /// </summary>
        private PropertyInfo messageProperty;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <remarks>
        /// Message property nad inner exceptions will be set to <c>null</c>
        /// </remarks>
        protected IndustryModelException()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="message">The message which corresponds to this excption (e.g. which property of the resource {@see MessageProperty} should be used for displaying to the user </param>
        /// <remarks>
        /// Inner exceptions will be set to <c>null</c>
        /// </remarks>
        protected IndustryModelException(
            [NotNull] string message
           )
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="message">The message which corresponds to this excption (e.g. which property of the resource {@see MessageProperty} should be used for displaying to the user </param>
        /// <param name="innerException">The exeption which caused this exception</param>
        protected IndustryModelException(
            [NotNull] string message,
            [CanBeNull] System.Exception innerException
           )
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance whose message is <paramref name="message"/> formatted with the parameters
        /// </summary>
        /// <param name="message">The message pattern (e.g. the text of a resource property with placeholders)</param>
        /// <param name="parameters">The values for the placeholders of the message</param>
        protected IndustryModelException(
            [NotNull] string message,
            [NotNull] params object[] parameters
           )
            : base(string.Format(message, parameters))
        {
        }

        /// <summary>
        /// Creates a new instance whose message is <paramref name="message"/> formatted with the parameters
        /// </summary>
        /// <param name="message">The message pattern (e.g. the text of a resource property with placeholders)</param>
        /// <param name="innerException">The exeption which caused this exception</param>
        /// <param name="parameters">The values for the placeholders of the message</param>
        protected IndustryModelException(
            [NotNull] string message,
            [CanBeNull] System.Exception innerException,
            [NotNull] params object[] parameters
           )
            : base(string.Format(message, parameters), innerException)
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="info">For internal use by the serialization framework</param>
        /// <param name="context">For internal use by the serialization framework</param>
        protected IndustryModelException(
            [NotNull] SerializationInfo info,
            StreamingContext context
           )
            : base(info, context)
        {
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="info">Represents the serialization data</param>
        /// <param name="context">Describes the source and destination of the serialization stream.</param>
        /// <exception cref="ArgumentNullException">If <c>info</c> is <c>null</c></exception>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context
           )
        {
            // The base class would also reject a null info, but checking here first gives the
            // error a clear parameter name before any base work runs.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Only the base state is serialized. The cached message property is not written, so a
            // deserialized instance searches again on first access.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Return the message which originates from the base exception (.NET's) 
        /// </summary>
        [NotNull]
        protected string SystemExceptionMessage
        {
            get
            {
                // This bypasses any override of Message in a derived class, so subclasses can
                // build their own Message from the raw .NET text.
                return base.Message;
            }
        }

        /// <summary>
        /// Returns a fixed response for the exception. Exceptions which do not override this will always return null.
        /// </summary>
        [CanBeNull]
        protected internal virtual Response? FixedResponse
        {
            get
            {
                // A null here means "no fixed response". IsDatabaseOperationException then falls
                // through to the IDatabaseOperationException type test.
                return null;
            }
        }

        /// <summary>
        /// Returns additional inner exceptions to test. Exceptions which do not override this will always return null.
        /// </summary>
        [CanBeNull]
        protected internal virtual System.Exception[] InnerExceptionsToTest
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the resource property whose text produced the <c>Message</c> of this exception. The lookup is performed only once.
        /// <c>null</c> is returned when no resource property or more than one resource property matches the message.
        /// </summary>
        [CanBeNull]
        [IndustryModelExceptionExtraInfo(typeof(FormatProviders.MemberInfoFormatProvider))]
        public PropertyInfo MessageProperty
        {
            get
            {
                // The flag is separate from the cached value so that a null result is also cached
                // and the costly reflection search is not repeated. Concurrent first reads may
                // both search; both store the same outcome.
                if (!searchedMessageProperty)
                {
                    messageProperty = FindMessageProperty();
                    searchedMessageProperty = true;
                }
                return messageProperty;
            }
        }

        /// <summary>
        /// Looks for the resource property matching the <c>Message</c>. First the module of the method in the first stack frame of the exception is searched,
        /// then the module of <c>GetType()</c> when it differs. Returns <c>null</c> when the message is longer than 200 characters, when no unique
        /// property was found or when the lookup fails.
        /// </summary>
        [CanBeNull]
        private PropertyInfo FindMessageProperty()
        {
            try
            {
                //
                // Do not look for properties in case that the 'Message' is suspecious long because otherwise 
                // the regexp matching takes too long and thus would appear to be a hang. 
                // We expect here keys matching to patterns with parametrer and 200 should be sufficient.
                //
                string message = this.Message;

                // Example: a 250-character message returns null here without any resource being
                // scanned.
                if (message.Length > 200)
                {
                    return null;
                }
                //
                // First look for the resource in the module of the method in the first stack frame of the exception.
                // In case that nothing is found there the module of <c>GetType()</c> is inspected.
                //
                PropertyInfo matchedResourceProeprty = null;
                // Building the stack trace from this exception uses the throw site. An exception
                // that was never thrown has no frames, GetFrame(0) yields null, and the catch
                // below turns that into a null result.
                StackTrace stackTrace = new StackTrace(this);

                Module resourceModule = stackTrace.GetFrame(0).GetMethod().Module;

                // A true return means a duplicate was found and matchedResourceProeprty was reset
                // to null. The type module is then not searched, so an ambiguous match stays null.
                if (!FindMessagePropertyInModule(resourceModule, message, ref matchedResourceProeprty))
                {
                    Module typeModule = this.GetType().Module;

                    // This avoids scanning the same module twice, which would make every match
                    // look like a duplicate.
                    if (!resourceModule.Equals(typeModule))
                    {
                        FindMessagePropertyInModule(typeModule, message, ref matchedResourceProeprty);
                    }
                }

                // If the first module had exactly one match, it is kept while the type module is
                // also searched. A further match there counts as a duplicate and clears it.
                return matchedResourceProeprty;
            }
            catch
            {
            }

            // Any reflection failure, such as a type load error or a resource getter that throws,
            // ends up here as null.
            return null;
        }

        /// <summary>
        /// Searches for potential message properties in the resource types (".Properties.Resources" and ".My.Resources") of the specified module.
        /// Only static non-public properties with a single accessor returning a string are considered.
        /// </summary>
        /// <param name="module">The module in which to search of message properties.</param>
        /// <param name="message">The message which is actually expected be matched.</param>
        /// <param name="matchedProperty">Receives a matching property. When a second property matches, it is set to <c>null</c> and <c>true</c> is returned.
        /// </param>
        /// <returns>Returns <c>true</c> when more than one matching property was found, otherwise <c>false</c></returns>
        private static bool FindMessagePropertyInModule(
            [NotNull] Module module,
            [NotNull] string message,
            [CanBeNull] ref PropertyInfo matchedProperty
           )
        {
            // GetTypes can throw ReflectionTypeLoadException. That is only caught in
            // FindMessageProperty, which then returns null.
            foreach (Type type in module.GetTypes())
            {
                //
                // Only treat types of the Resources.
                //

                if (type.FullName.EndsWith(".Properties.Resources", StringComparison.Ordinal)
                    || type.FullName.EndsWith(".My.Resources", StringComparison.Ordinal))
                {
                    //
                    // Iterate all properties (static and non-public) which are not re-definitions of base classes
                    //
                    foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        //
                        // Look for a getter with the signature: static string Property {get;}.
                        //
                        MethodInfo[] accessors = propertyInfo.GetAccessors(true);
                        // Requiring exactly one accessor excludes properties with a setter.
                        if (accessors.Length == 1)
                        {
                            MethodInfo methodInfo = accessors[0];
                            if (methodInfo.ReturnType.Equals(typeof(string))
                                && methodInfo.GetParameters().Length == 0)
                            {
                                // Invoking the getter reads the resource string for the current UI
                                // culture, so matching only works when the message was formatted
                                // in that same culture.
                                string resource = methodInfo.Invoke(null, null) as string;
                                if (resource != null)
                                {
                                    //
                                    // Create the regular expression once per property if possible and store the potential matche in matchedProperty
                                    //
                                    Regex regex = CreateRegexp(resource);
                                    if (regex != null)
                                    {
                                        Match match = regex.Match(message);
                                        // Requiring the match length to equal the message length
                                        // makes this a whole-message match without anchors. A
                                        // match that is shorter or starts later is rejected.
                                        if (match.Success && match.Length == message.Length)
                                        {
                                            if (null != matchedProperty)
                                            {
                                                //MessagePropery is no unique, so return null.
                                                matchedProperty = null;
                                                // Returning on the second match stops the scan
                                                // early. Later resources are then not inspected.
                                                return true;
                                            }
                                            matchedProperty = propertyInfo;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a regular expression from the specified format string. Regular expression special characters are escaped, "{{" and "}}" become
        /// literal braces and each placeholder like "{0}" is replaced by "(.*)". <c>null</c> is returned when the braces are unbalanced or
        /// when 3 or less literal characters would end up in the expression.
        /// </summary>
        /// <param name="stringToFormat">Format string which the message potentially matches</param>
        /// <returns>A regular expression instance or <c>null</c> when the resource string is not suited.</returns>
        [CanBeNull]
        private static Regex CreateRegexp(
            [NotNull] string stringToFormat
           )
        {
            // The extra 8 characters allow for escapes and "(.*)" expansions before the builder
            // has to grow.
            StringBuilder regularExpression = new StringBuilder(stringToFormat.Length + 8);

            //
            // iterationLength counts the literal characters written to the regular expression; placeholders are not counted.
            //
            int iterationLength = 0;
            int o = 0;
            // isInE is true while inside a placeholder. Characters there, such as the index or
            // format in "{0:N2}", are dropped.
            bool isInE = false;
            while (o < stringToFormat.Length)
            {
                char c = stringToFormat[o];
                switch (c)
                {
                        // escape characters for regular expression
                    case '$':
                    case '(':
                    case ')':
                    case '*':
                    case '+':
                    case '.':
                    case '?':
                    case '[':
                    // Characters like '{', '}' and ']' are not in this list. Braces are handled
                    // below; a lone ']' is literal in .NET regex.
                    case '\\':
                    case '^':
                    case '|':
                        if (!isInE)
                        {
                            regularExpression.Append('\\');
                            regularExpression.Append(c);
                            iterationLength++;
                        }
                        break;
                    case '{':
                        if (o + 1 < stringToFormat.Length && stringToFormat[o + 1] == '{')
                        {
                            if (!isInE)
                            {
                                regularExpression.Append("\\{");
                                iterationLength++;
                            }
                            // This skips the second brace of the escaped pair.
                            o++;
                        }
                        else
                        {
                            //
                            // We have encountered too many pairs of brackets, "{{0}})"
                            //
                            if (isInE)
                            {
                                // A single '{' while already inside a placeholder, as in "{a{",
                                // means the braces are unbalanced.
                                return null;
                            }
                            //
                            // We are here in a regualar scenario entering a "{" which came from eg. "{0}"
                            //
                            isInE = true;
                        }
                        break;

                    case '}':
                        if (o + 1 < stringToFormat.Length && stringToFormat[o + 1] == '}')
                        {
                            if (!isInE)
                            {
                                regularExpression.Append("\\}");
                                iterationLength++;
                            }
                            o++;
                        }
                        else
                        {
                            if (!isInE)
                            {
                                //
                                // we have encountered too many pair of brackets.
                                //
                                return null;
                            }
                            // 
                            // we are here in a regular scenario where we found the closing bracket of "{0}"
                            //
                            regularExpression.Append("(.*)");
                            // Each placeholder becomes a greedy "(.*)". Example: "Row {0} of {1}
                            // failed" becomes "Row (.*) of (.*) failed", counting 12 literal
                            // characters.
                            isInE = false;
                        }
                        break;
                    default:
                        if (!isInE)
                        {
                            regularExpression.Append(c);
                            iterationLength++;
                        }
                        break;
                }
                o++;
            }

            //
            // When isInE is true a '{' was not closed.
            //
            if (isInE)
            {

                return null;
            }

            //
            // Too short resources like "{0}" would match nearly any message, so they are not used.
            //
            if (iterationLength <= 3)
            {
                return null;
            }

            // No timeout is set. The 200-character message limit is what bounds matching time.
            return new Regex(regularExpression.ToString());
        }

        /// <summary>
        /// Tests whether the exception is related to a database operation failure.
        /// </summary>
        /// <remarks>
        /// <c>BackgroundThreadException</c> and <c>TargetInvocationException</c> with an inner exception are unwrapped.
        /// A <c>BulkStatementFailedException</c> counts when all of its contained exceptions count. A <c>DatabaseException</c> counts when its
        /// fixed response includes <c>AbortAction</c>. Otherwise <c>true</c> is returned when the exception is an <see cref="IDatabaseOperationException"/>.
        /// </remarks>
        /// <param name="exception">Exception to test</param>
        /// <returns>Returns <c>true</c> when <c>exception</c> or its inner exceptions are related to a database opeation failure.</returns>
        public static bool IsDatabaseOperationException(
            [NotNull] System.Exception exception
           )
        {
            // Unwrapping happens only when an inner exception exists. A wrapper without one is
            // tested as itself below.
            if (exception.InnerException != null)
            {
                //
                // Some exceptions like BackgroundThreadException and System.Reflection.TargetInvocationException are 
                // faking the real exception that is the real cause
                //
                if (exception as BackgroundThreadException != null || exception as System.Reflection.TargetInvocationException != null)
                {
                    return IsDatabaseOperationException(exception.InnerException);
                }
            }

            Exception.DbException.BulkStatementFailedException bulkStatementFailedException = exception as Exception.DbException.BulkStatementFailedException;
            if (bulkStatementFailedException != null)
            {
                //
                // check if the inner exceptions are database operation exceptions as well                                                                       
                //
                foreach (KeyValuePair<int, System.Exception> iter in bulkStatementFailedException)
                {
                    // A bulk exception with no entries returns true, because every contained
                    // exception vacuously qualifies.
                    if (!IsDatabaseOperationException(iter.Value))
                    {
                        return false;
                    }
                }
                return true;
            }

            if (exception as Exception.DbException.DatabaseException != null)
            {
                Exception.DbException.DatabaseException dbException = exception as Exception.DbException.DatabaseException;
                if (dbException.FixedResponse != null)
                {
                    // An AbortAction response is enough on its own, even if the exception does not
                    // implement IDatabaseOperationException.
                    if (Extensions.Test(dbException.FixedResponse.Value, Response.AbortAction))
                    {
                        return true;
                    }
                }
            }

            return exception as IDatabaseOperationException != null;

        }
    }
    /// <summary>
    /// Attribute with which the <c>FormatProvider</c> can be declared
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class IndustryModelExceptionExtraInfoAttribute : Attribute
    {
        private Type formatProviderType;

        /// <summary>
        /// Creates a new instance. <c>FormatProviderType</c> will return the default format provider
        /// </summary>
        public IndustryModelExceptionExtraInfoAttribute()
            : this(null)
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="formatProviderType"><c>Type</c> of the instance which should be returned by the <c>FormatProvider</c> property</param>
        public IndustryModelExceptionExtraInfoAttribute(Type formatProviderType)
        {
            this.formatProviderType = formatProviderType;
        }

        /// <summary>
        /// Instantiates a <c>FormatProvider</c> instance
        /// </summary>
        public IFormatProvider FormatProvider
        {
            get
            {
                // A new provider is created on every read. If the type is missing, has no
                // parameterless constructor or is not an IFormatProvider, the default provider is
                // used instead.
                if (formatProviderType != null)
                {
                    ConstructorInfo constructorInfo = formatProviderType.GetConstructor(Type.EmptyTypes);
                    if (constructorInfo != null)
                    {
                        // An exception thrown by the provider's constructor is not caught here.
                        IFormatProvider provider = constructorInfo.Invoke(null) as IFormatProvider;
                        if (provider != null)
                        {
                            return provider;
                        }
                    }
                }
                return new FormatProviders.DefaultFormatProvider();
            }
        }
    }
}
