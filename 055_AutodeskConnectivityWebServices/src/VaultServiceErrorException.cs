/*
 * Holds a service error that is either parsed from a SOAP fault detail or built from a bare error
 * code. The public six-argument constructor keeps the fault's code, language and detail node. It
 * then deserializes the detail's inner XML through VaultServiceExceptionSerialization into error
 * code, message id, parameters, stack and restrictions. The protected code-only constructor is
 * used by the fixed-code subclasses and by the legacy factory. It fills those members with empty
 * values and leaves the fault fields and the originating exception null.
 */
namespace Autodesk.Connectivity.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Describes a single exception that may occur when calling a service API method.
    /// </summary>
    [Serializable]
    public class VaultServiceErrorException : VaultServiceException
    {
        private readonly Exception m_originatingException;
        private readonly int m_errorCode;
        private readonly string m_messageId;
        private readonly string[] m_parameters;
        private readonly string m_stack;
        private readonly List<Restriction> m_restrictions;
        private readonly XmlQualifiedName m_code;
        private readonly string m_lang;
        private readonly XmlNode m_detail;

        /// <summary>
        /// The originating exception is required. The detail node is read through its InnerXml in
        /// InitFromDetails, so a null detail throws there, and an XML error in the detail
        /// propagates out of this constructor.
        /// </summary>
        public VaultServiceErrorException(Exception originatingException, string message, XmlQualifiedName code, Exception innerException, XmlNode detail, string lang)
            : base(message, innerException)
        {
            if (originatingException == null)
                throw new ArgumentNullException("originatingException");

            this.m_originatingException = originatingException;
            this.m_code = code;
            this.m_lang = lang;
            this.m_detail = detail;
            // Passing the readonly fields as out arguments is allowed only because this runs
            // inside a constructor.
            InitFromDetails(detail, out m_errorCode, out m_messageId, out m_parameters, out m_stack, out m_restrictions);
        }

        /// <summary>
        /// Empty string, empty array and empty list are used rather than null, so Parameters and
        /// Restrictions can always be enumerated and ClearRestrictions can run. Code, Lang, Detail
        /// and OriginatingException stay null.
        /// </summary>
        protected VaultServiceErrorException(int errorCode)
        {
            m_errorCode = errorCode;
            m_messageId = string.Empty;
            m_parameters = new string[0];
            m_stack = string.Empty;
            m_restrictions = new List<Restriction>();
        }

        /// <summary>
        /// Gives outside code a way to build the base type from an error code alone, since the
        /// code-only constructor is protected.
        /// </summary>
        public static VaultServiceErrorException CreateLegacyCustomVaultServiceErrorException(int errorCode) {
            return new VaultServiceErrorException(errorCode);
        }

        public int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
        }

        public string MessageId
        {
            get
            {
                return m_messageId;
            }
        }

        public IEnumerable<string> Parameters
        {
            get
            {
                return m_parameters;
            }
        }

        public string Stack
        {
            get
            {
                return m_stack;
            }
        }

        public IEnumerable<Restriction> Restrictions
        {
            get
            {
                return m_restrictions;
            }
        }

        internal Exception OriginatingException
        {
            get
            {
                return this.m_originatingException;
            }
        }

        /// <summary>
        /// Provides a fully-qualified XML code that describes the SOAP fault
        /// </summary>
        public XmlQualifiedName Code
        {
            get
            {
                return this.m_code;
            }
        }

        /// <summary>
        /// Provide any additional exception details...
        /// </summary>
        public XmlNode Detail
        {
            get
            {
                return this.m_detail;
            }
        }

        /// <summary>
        /// Provides the language for the xml:lang attribute.
        /// </summary>
        public string Lang
        {
            get
            {
                return this.m_lang;
            }
        }

        /// <summary>
        /// Empties the parsed restriction list and also strips the restrictions element from the
        /// detail XML, so Restrictions and Detail agree afterwards. The sl prefix is bound to the
        /// fault namespace, and the restrictions element is removed only when both sldetail and its
        /// restrictions child sit directly under Detail. Only the first matching restrictions
        /// element is removed.
        /// </summary>
        internal void ClearRestrictions()
        {
            m_restrictions.Clear();
            if (Detail != null)
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
                nsmgr.AddNamespace("sl", VaultServiceExceptionSerialization.c_ns);
                XmlNode restrictions = Detail.SelectSingleNode("sl:sldetail", nsmgr);
                XmlNode restriction = Detail.SelectSingleNode("sl:sldetail/sl:restrictions", nsmgr);
                if (restrictions != null && restriction != null)
                {
                    restrictions.RemoveChild(restriction);
                }
            }
        }

        /// <summary>
        /// Converts the deserialized detail into plain values. An absent param list becomes an
        /// empty array, and an absent restrictions element becomes an empty list. Message id and
        /// stack fall back to the empty-string initializers in sldetail when their elements are
        /// missing.
        /// </summary>
        static void InitFromDetails(XmlNode details, out int errorCode, out string messageId, out string[] parameters, out string stack, out List<Restriction> restrictions)
        {
            VaultServiceExceptionSerialization.sldetail deserialized = VaultServiceExceptionSerialization.DeserializeSlDetail(details.InnerXml);
            errorCode = deserialized.errorcode;
            messageId = deserialized.mesgid;
            parameters = deserialized.parameters ?? new string[0];
            stack = deserialized.stack;
            var restrictions_list = deserialized.restrictions;
            if (restrictions_list != null)
            {
                var list = restrictions_list.restrictionList;
                restrictions = list.Select(r => CreateRestrictionFromDetailRestriction(r)).ToList();
            }
            else
            {
                restrictions = new List<Restriction>();
            }
            
        }

        /// <summary>
        /// Param values are taken in document order and their index attribute is ignored. A
        /// restriction with no param elements gets an empty parameter sequence.
        /// </summary>
        private static Restriction CreateRestrictionFromDetailRestriction(VaultServiceExceptionSerialization.slDetailRestriction detailRestriction) {
            int code = detailRestriction.code;
            long entityId = detailRestriction.entityid;
            IEnumerable<string> restriction_params =
                detailRestriction.paramList?.Select(p => p.value) ??
                Enumerable.Empty<string>();
            return new Restriction(code, entityId, restriction_params);
        }

        public sealed class Restriction
        {
            private readonly int m_code;
            private readonly long m_entityId;
            private readonly List<string> m_parameters;

            /// <summary>
            /// Copies the parameters into its own list, which also runs the lazy Select built in
            /// CreateRestrictionFromDetailRestriction at this point. Later changes to the source
            /// sequence then do not show through Parameters.
            /// </summary>
            public Restriction(int code, long entityId, IEnumerable<string> parameters)
            {
                if (parameters == null)
                    throw new ArgumentNullException("parameters");

                this.m_code = code;
                this.m_entityId = entityId;
                this.m_parameters = new List<string>(parameters);
            }

            public int Code
            {
                get
                {
                    return this.m_code;
                }
            }

            public long EntityId
            {
                get
                {
                    return this.m_entityId;
                }
            }

            public IEnumerable<string> Parameters
            {
                get
                {
                    return this.m_parameters;
                }
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
