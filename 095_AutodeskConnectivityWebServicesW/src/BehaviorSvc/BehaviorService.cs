/*
 * Defines the wrapped SOAP message shapes for adding and updating e-mail templates, and a wrapper
 * that forwards the behavior service's calls. Each request class carries its arguments as public
 * fields whose Order values fix their sequence inside the wrapper element, and each response class
 * holds the single result element. The message classes only hold data and call nothing. The
 * wrapper sends each operation through a scope created for this instance, forwards arguments
 * unchanged to Service, and disposes the scope when the call returns or throws.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.BehaviorSvc
{
    #region AddEmailTemplate request and response classes necessary for WCF support but not part of WSDL
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="AddEmailTemplate", WrapperNamespace="http://AutodeskDM/Services/Behavior/12/08/2025/", IsWrapped=true)]
    internal partial class AddEmailTemplateRequest
    {

        /// <summary>
        /// Order values start at 0 and fix the element sequence inside the AddEmailTemplate
        /// wrapper: name, description, subject, then template. Renumbering or reordering them
        /// changes the message that goes on the wire.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=0)]
        public string name;

        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=1)]
        public string description;

        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=2)]
        public string subject;

        /// <summary>
        /// The XmlElement DataType marks the byte array for base64 text encoding when the XML
        /// serializer writes it, rather than one element per byte.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=3)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] template;

        /// <summary>
        /// The empty constructor leaves every field null so a serializer can create the object and
        /// fill the fields afterwards. The EditorBrowsable and Browsable settings keep it out of
        /// IntelliSense and property grids.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public AddEmailTemplateRequest()
        {
        }

        /// <summary>
        /// Parameters follow the body-member order, so new AddEmailTemplateRequest("n", "d", "s",
        /// bytes) puts "n" at Order 0 and bytes at Order 3.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public AddEmailTemplateRequest(string name, string description, string subject, byte[] template)
        {
            // Values are stored exactly as given with no null or length checks. The template field
            // takes the array reference, so later changes to that array show up in the request.
            this.name = name;
            this.description = description;
            this.subject = subject;
            this.template = template;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="AddEmailTemplateResponse", WrapperNamespace="http://AutodeskDM/Services/Behavior/12/08/2025/", IsWrapped=true)]
    internal partial class AddEmailTemplateResponse
    {
        /// <summary>
        /// This is the only body member. Its element name defaults to the field name, so renaming
        /// the field changes which response element is bound.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=0)]
        public Autodesk.Connectivity.WebServices.EmailTemplate AddEmailTemplateResult;

        /// <summary>
        /// Used when a response is built by deserialization; AddEmailTemplateResult stays null
        /// until filled.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public AddEmailTemplateResponse()
        {
        }

        /// <summary>
        /// Stores the given EmailTemplate reference without copying it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public AddEmailTemplateResponse(Autodesk.Connectivity.WebServices.EmailTemplate AddEmailTemplateResult)
        {
            this.AddEmailTemplateResult = AddEmailTemplateResult;
        }
    }
    #endregion
    #region UpdateEmailTemplate request and response classes necessary for WCF support but not part of WSDL
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="UpdateEmailTemplate", WrapperNamespace="http://AutodeskDM/Services/Behavior/12/08/2025/", IsWrapped=true)]
    internal partial class UpdateEmailTemplateRequest
    {

        /// <summary>
        /// id sits at Order 0, ahead of the four fields the add request also carries, so every
        /// later Order is one higher than in AddEmailTemplateRequest.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=0)]
        public long id;

        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=1)]
        public string name;

        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=2)]
        public string description;

        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=3)]
        public string subject;

        /// <summary>
        /// As in the add request, template is written as base64 text.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=4)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] template;

        /// <summary>
        /// Leaves id at 0 and the other fields null until a serializer fills them.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public UpdateEmailTemplateRequest()
        {
        }

        /// <summary>
        /// Argument order matches Order 0 to 4: an id of 42 goes out first, and template goes out
        /// last at Order 4.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public UpdateEmailTemplateRequest(long id, string name, string description, string subject, byte[] template)
        {
            // No validation happens here; an id of 0 or a negative id is sent as is.
            this.id = id;
            this.name = name;
            this.description = description;
            this.subject = subject;
            this.template = template;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="UpdateEmailTemplateResponse", WrapperNamespace="http://AutodeskDM/Services/Behavior/12/08/2025/", IsWrapped=true)]
    internal partial class UpdateEmailTemplateResponse
    {
        /// <summary>
        /// Same shape as AddEmailTemplateResponse, with the field named after the update operation
        /// so it binds to that operation's result element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", Order=0)]
        public Autodesk.Connectivity.WebServices.EmailTemplate UpdateEmailTemplateResult;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public UpdateEmailTemplateResponse()
        {
        }

        /// <summary>
        /// Stores the given template reference unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public UpdateEmailTemplateResponse(Autodesk.Connectivity.WebServices.EmailTemplate UpdateEmailTemplateResult)
        {
            this.UpdateEmailTemplateResult = UpdateEmailTemplateResult;
        }
    }
    #endregion

    /// <summary>
    /// Adapts the internal behavior interface to the WCF client. It declares no fields, so all
    /// shared state comes from the base class.
    /// </summary>
    internal sealed class BehaviorServiceClientWrapper : WebServiceClientWrapper<BehaviorServiceClient, BehaviorService>,
                                                        IBehaviorServiceWebServiceInternal
    {
        /// <summary>
        /// The client factory goes unchanged to the base class.
        /// </summary>
        public BehaviorServiceClientWrapper(Func<BehaviorServiceClient> serviceCreator)
            :
                base(serviceCreator)
        {}

        /// <summary>
        /// Returns whatever EmailTemplate the service sends back. Null arguments are not checked
        /// here and are passed along.
        /// </summary>
        public EmailTemplate AddEmailTemplate(string name, string description, string subject, Byte[] template)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.AddEmailTemplate(name, description, subject, template);
            }
        }
        /// <summary>
        /// The Boolean array comes straight from the service; this method does not check that its
        /// length matches svcMethods.
        /// </summary>
        public Boolean[] CheckRolePermissions(String[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }
        /// <summary>
        /// No result is returned; a failed delete is visible only as an exception thrown out of the
        /// using block.
        /// </summary>
        public void DeleteEmailTemplate(long id)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                Service.DeleteEmailTemplate(id);
            }
        }
        public EmailTemplate[] GetAllEmailTemplates()
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.GetAllEmailTemplates();
            }
        }
        /// <summary>
        /// entityClassId and the name array are forwarded untouched; an empty array is sent as is.
        /// </summary>
        public BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, String[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.GetBehaviorConfigurationsByNames(entityClassId, behClassNames);
            }
        }
        public EmailTemplate GetEmailTemplateById(long id)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.GetEmailTemplateById(id);
            }
        }
        /// <summary>
        /// All six arguments go through unchanged, including disableAllThenApply. Nothing here
        /// checks that behaviorIds and behaviorAssignTypes have the same length.
        /// </summary>
        public void UpdateBehaviorAssignmentTypes(String entityClassId, String behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                Service.UpdateBehaviorAssignmentTypes(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
            }
        }
        /// <summary>
        /// The id and the four content fields are passed in the same order that
        /// UpdateEmailTemplateRequest lays them out.
        /// </summary>
        public EmailTemplate UpdateEmailTemplate(long id, string name, string description, string subject, Byte[] template)
        {
            using (WebServiceClientOperationWrapper.Create<BehaviorServiceClient, BehaviorService>(this))
            {
                return Service.UpdateEmailTemplate(id, name, description, subject, template);
            }
        }
    }
}
