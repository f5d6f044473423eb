namespace Autodesk.Connectivity.WebServices.WCF.BehaviorSvc
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;

    using Autodesk.Connectivity.WebServices;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [MessageContract(WrapperName = "AddEmailTemplate", WrapperNamespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", IsWrapped = true)]
    internal class AddEmailTemplateRequest
    {
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 0)]
        public string name;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 1)]
        public string description;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 2)]
        public string subject;

        [XmlElement(DataType = "base64Binary")]
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 3)]
        public byte[] template;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AddEmailTemplateRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AddEmailTemplateRequest(string name, string description, string subject, byte[] template)
        {
            this.name = name;
            this.description = description;
            this.subject = subject;
            this.template = template;
        }
    }

    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [MessageContract(WrapperName = "AddEmailTemplateResponse", WrapperNamespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", IsWrapped = true)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal class AddEmailTemplateResponse
    {
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 0)]
        public EmailTemplate AddEmailTemplateResult;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AddEmailTemplateResponse()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AddEmailTemplateResponse(EmailTemplate AddEmailTemplateResult)
        {
            this.AddEmailTemplateResult = AddEmailTemplateResult;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [MessageContract(WrapperName = "UpdateEmailTemplate", WrapperNamespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", IsWrapped = true)]
    internal class UpdateEmailTemplateRequest
    {
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 0)]
        public long id;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 1)]
        public string name;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 2)]
        public string description;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 3)]
        public string subject;

        [XmlElement(DataType = "base64Binary")]
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 4)]
        public byte[] template;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public UpdateEmailTemplateRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public UpdateEmailTemplateRequest(long id, string name, string description, string subject, byte[] template)
        {
            this.id = id;
            this.name = name;
            this.description = description;
            this.subject = subject;
            this.template = template;
        }
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [MessageContract(WrapperName = "UpdateEmailTemplateResponse", WrapperNamespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", IsWrapped = true)]
    internal class UpdateEmailTemplateResponse
    {
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Behavior/12/09/2024/", Order = 0)]
        public EmailTemplate UpdateEmailTemplateResult;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public UpdateEmailTemplateResponse()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public UpdateEmailTemplateResponse(EmailTemplate UpdateEmailTemplateResult)
        {
            this.UpdateEmailTemplateResult = UpdateEmailTemplateResult;
        }
    }

    internal sealed class BehaviorServiceClientWrapper : WebServiceClientWrapper<BehaviorServiceClient, BehaviorService>, IBehaviorServiceWebServiceInternal
    {
        public BehaviorServiceClientWrapper(Func<BehaviorServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        public EmailTemplate AddEmailTemplate(string name, string description, string subject, byte[] template)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.AddEmailTemplate(name, description, subject, template);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.CheckRolePermissions(svcMethods);
            }
        }

        public void DeleteEmailTemplate(long id)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.DeleteEmailTemplate(id);
            }
        }

        public EmailTemplate[] GetAllEmailTemplates()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAllEmailTemplates();
            }
        }

        public BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetBehaviorConfigurationsByNames(entityClassId, behClassNames);
            }
        }

        public EmailTemplate GetEmailTemplateById(long id)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetEmailTemplateById(id);
            }
        }

        public void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.UpdateBehaviorAssignmentTypes(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
            }
        }

        public EmailTemplate UpdateEmailTemplate(long id, string name, string description, string subject, byte[] template)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdateEmailTemplate(id, name, description, subject, template);
            }
        }
    }
}
